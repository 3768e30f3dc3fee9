/*
 * When a floor enters this trigger outside a boss stage, it tries the left spawner and falls back
 * to the right, so at most one spawns.
 */
using UnityEngine;

public class SideSpawnerMain : MonoBehaviour
{
    public SideSpawner left;
    public SideSpawner right;

    public void Spawn()
    {
        if(!left.Spawn())
        {
            right.Spawn();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Floor") && !WordManager.bossStage)
        {
            Spawn();
        }
    }
}
