/*
 * Tracks whether a spawn point is occupied. While the enemy referenced by enemyRef stays inside
 * this trigger, locked is true; it goes false once that enemy leaves or its object is destroyed.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public bool locked;

    public WordDisplay enemyRef;

    // Update is called once per frame
    void Update()
    {
        // Unity's overloaded null check is also true for a destroyed object, so a killed enemy
        // frees the point.
        if (enemyRef == null)
        {
            locked = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (enemyRef != null)
            if (other.gameObject.CompareTag("Enemy"))
            {
                // Only the enemy recorded in enemyRef unlocks the point; other tagged enemies
                // passing through leave it unchanged.
                if (other.gameObject == enemyRef.gameObject)
                {
                    locked = false;
                    enemyRef = null;
                }
            }
    }
    private void OnTriggerStay(Collider other)
    {
        if (enemyRef != null)
            if (other.gameObject.CompareTag("Enemy"))
            {
                if (other.gameObject.Equals(enemyRef.gameObject))
                {
                    locked = true;
                }
            }
    }
}
