/*
 * Moves a word enemy each frame unless the game is paused. A normal enemy heads toward the player
 * for one second, then stops homing and drifts along +z, while a boss glides to a fixed point.
 * Start finds the player, word manager and spawner by tag and faces the player once.
 */
using UnityEngine;
using System.Collections;

public class Sing : MonoBehaviour
{
	public float speed;
    public WordDisplay wordDisplay;
	public bool isBoss;
    public bool stopped;
    private Transform target;
	private WordManager wordManager;
	private Spawner spawner;
    private WaitForSeconds wait1 = new WaitForSeconds(1f);
    private WaitForSeconds wait4 = new WaitForSeconds(4f);

    void Start()
	{
		target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
		wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
    	transform.LookAt(target);

        if(!isBoss)
            StartCoroutine(Move());
	}

    IEnumerator Move()
    {
        yield return wait1;
        speed = -10f;
        stopped = true;
        Fireball();
    }

    /// <summary>
    /// Fireball and Shoot reschedule each other every four seconds until the object is destroyed,
    /// when OnDestroy stops them.
    /// </summary>
    IEnumerator Shoot()
    {
        yield return wait4;
        Fireball();
    }

    public void Fireball()
    {
        StartCoroutine(Shoot());
    }

	void Update()
    {
        if(!wordManager.GetIsPaused())
        {
            // Bosses move even while frozen, dead or after game over; everything halts while
            // paused.
            if((!WordManager.freeze && !wordDisplay.isDead && !wordManager.GetOver() && !wordDisplay.isFreezed) || wordDisplay.isBoss)
            {
                float moveSpeed = speed * WordDisplay.fallSpeed * Time.deltaTime;

                if(!wordDisplay.isBoss)
                {
                    if(!stopped)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, target.position, moveSpeed);
                    }
                    else
                    {
                        // Once stopped, speed and fallSpeed are ignored and the enemy moves 10
                        // units per second along +z.
                        transform.position += new Vector3(0f, 0f, 10f * Time.deltaTime);
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(40, 10, 0), moveSpeed);
                }
            }
        }
    }

	void OnDestroy()
	{
		StopAllCoroutines();
	}
}
