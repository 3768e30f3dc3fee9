/*
 * Spawns a word enemy at its own position by chance when no enemy is inside its trigger, and
 * reports whether it did.
 */
using UnityEngine;

public class SideSpawner : MonoBehaviour
{
	public WordManager wordManager;
	private Collider enemyInBound;

    public bool Spawn()
    {
		float spawnMultiplier;

		// No side spawns happen through stage 2. From stage 3 the chance is 5% per stage, so 15%
		// at stage 3 and certain from stage 20.
		if(GameManager.stage <= 2)
			spawnMultiplier = 0;
		else
			spawnMultiplier = 0.05f*GameManager.stage;

		if(!enemyInBound && (Random.value < spawnMultiplier))
        {
			GetComponentInChildren<ParticleSystem>().Play();
			wordManager.AddWord(new Vector3(transform.position.x, transform.position.y, transform.position.z));
            return true;
        }
        return false;
    }

    void OnTriggerStay(Collider other)
    {
        if(other.CompareTag("Enemy"))
		{
			enemyInBound = other;
		}
    }

    void OnTriggerExit(Collider other)
	{
        if(other.CompareTag("Enemy"))
		{
			enemyInBound = null;
		}
	}
}
