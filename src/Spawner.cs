/*
 * Creates enemies, elites, a boss, fire effects and a drone around this spawner, and returns each
 * instance's WordDisplay to the caller. Start launches the drone coroutine, which waits, polls the
 * WordManager's pause and stage flags, and then places one drone on a randomly chosen side. The
 * enemy spawn methods play the shared spawnParticle at the spawn point before instantiating.
 * GetPooledObject searches per-type lists for an inactive object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public GameObject[] enemyPrefab;
    public GameObject bossPrefab;
    public GameObject elitePrefab;
    public GameObject dronePrefab;
    public Animator[] SideGar;

    public bool gotDrone;

    public ParticleSystem spawnParticle;

    public WordManager wordManager;

    public SoundManager soundManager;

    private List<GameObject> orc;
    private List<GameObject> gargoyle;
    private List<GameObject> dragon;
    private List<GameObject> archer;
    private List<GameObject> elite;
    private GameObject boss;
    private GameObject drone;

    /// <summary>
    /// Cached wait objects are reused for every yield instead of being allocated on each wait.
    /// </summary>
    readonly WaitForSeconds wait08 = new WaitForSeconds(.8f);
    readonly WaitForSeconds wait10 = new WaitForSeconds(10);
    readonly WaitForSeconds wait30 = new WaitForSeconds(30);
    private void Start()
    {
        SpawnDrone();
    }
    public void SpawnDrone()
    {
        gotDrone = false;
        StartCoroutine(Drone());


    }
    IEnumerator Drone()
    {
        if (!gotDrone)
        {
            yield return wait30;
            // Rechecks every 10 seconds, so the drone appears only once the game is unpaused, not
            // frozen, not over and out of the boss stage.
            while (wordManager.GetIsPaused() || WordManager.freeze || wordManager.GetOver() || WordManager.bossStage)
            {
                yield return wait10;
            }
            drone = Instantiate(dronePrefab);
            drone.transform.SetParent(transform);
            // The integer overload excludes the maximum, so rand is 0 or 1 and one of the two
            // branches always runs.
            int rand = Random.Range(0, 2);
            if (rand == 0)
            {
                drone.transform.localPosition = new Vector3(70, 21, 40);
                // The flight target's z is 100 units behind the spawner's world position, while
                // the start position is local to the spawner.
                drone.GetComponent<Drone>().target = new Vector3(120, 150, transform.position.z - 100);
            }
            else if (rand == 1)
            {
                drone.transform.localPosition = new Vector3(-80, 21, 40);
                drone.GetComponent<Drone>().target = new Vector3(-30, 150, transform.position.z - 100);
                // The left-side drone is turned 180 degrees about the vertical axis to face the
                // opposite direction from the right-side one.
                drone.transform.Rotate(new Vector3(0, 180, 0));
            }
            gotDrone = true;
        }

    }
    public WordDisplay SpawnFire(GameObject firePrefab, Vector3 pos)
    {
        Vector3 rotate = new Vector3(90, -180, 0);
        // Subtracting (2, -7, 10) moves the fire 2 left, 7 up and 10 back; for example, pos (30,
        // 0, 50) gives (28, 7, 40).
        var fire = Instantiate(firePrefab, pos - new Vector3(2, -7, 10), Quaternion.Euler(rotate));
        return fire.GetComponent<WordDisplay>();
    }
    public WordDisplay SpawnEnemy(int i)
    {
        // The integer Range gives an x from 23 to 51 inclusive; y and z come from the spawner.
        Vector3 spawnPos = new Vector3(Random.Range(23, 52), transform.position.y, transform.position.z);
        spawnParticle.transform.position = spawnPos;
        spawnParticle.Play();

        return SpawnEnemy(spawnPos, i);
    }
    
    public WordDisplay SpawnEnemy(Vector3 pos, int i)
    {
        Vector3 rotate = new Vector3(0, 180, 0);

        // The effect plays 5 units above and 10 units behind the spawn position, while the enemy
        // itself appears 3 units below it.
        spawnParticle.transform.position = pos + Vector3.up * 5 + Vector3.back * 10;
        spawnParticle.Play();

        var enemy = Instantiate(enemyPrefab[i], pos - Vector3.up * 3, Quaternion.Euler(rotate));
        return enemy.GetComponent<WordDisplay>();
    }
    public void PlayDragon()
    {
        // Picks SideGar[0] or SideGar[1] at random.
        SideGar[Random.Range(0, 2)].Play("SideGar");
    }

    public WordDisplay SpawnElite(Vector3 pos)
    {
        Vector3 rotate = new Vector3(0, 180, 0);

        spawnParticle.transform.position = pos + Vector3.up * 5;
        spawnParticle.Play();

        var enemy = Instantiate(elitePrefab, pos - Vector3.up * 3, Quaternion.Euler(rotate));

        return enemy.GetComponent<WordDisplay>();
    }
    public WordDisplay SpawnBoss()
    {
        Vector3 rotate = new Vector3(0, 180, 0);

        var enemy = Instantiate(bossPrefab, transform.position, Quaternion.Euler(rotate));
        return enemy.GetComponent<WordDisplay>();
    }

    /// <summary>
    /// Returns the first inactive object in the list for the EnemyName value i, or null if every
    /// object is active or i matches no case. Archer and dragon test only their own active flag;
    /// the other types use activeInHierarchy, which is also false when a parent is inactive.
    /// </summary>
    public GameObject GetPooledObject(int i)
    {
        if (i == (int)EnemyName.archer)
        {
            for (int j = 0; j < archer.Count; j++)
            {
                if (!archer[j].activeSelf)
                {
                    return archer[j];
                }
            }

        }
        else if (i == (int)EnemyName.dragon)
        {
            for (int j = 0; j < dragon.Count; j++)
            {
                if (!dragon[j].activeSelf)
                {
                    return dragon[j];
                }
            }

        }
        else if (i == (int)EnemyName.orc)
        {
            for (int j = 0; j < orc.Count; j++)
            {
                if (!orc[j].activeInHierarchy)
                {
                    return orc[j];
                }
            }
        }
        else if (i == (int)EnemyName.gargoyle)
        {
            for (int j = 0; j < gargoyle.Count; j++)
            {
                if (!gargoyle[j].activeInHierarchy)
                {
                    return gargoyle[j];
                }
            }
        }
        else if (i == (int)EnemyName.elite)
        {
            for (int j = 0; j < elite.Count; j++)
            {
                if (!elite[j].activeInHierarchy)
                {
                    return elite[j];
                }
            }
        }
        return null;
    }
}
