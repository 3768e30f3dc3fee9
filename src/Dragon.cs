/*
 * A dragon enemy that homes on the Player-tagged object until it comes within 95 units or its
 * 3.5-second approach timer runs out. After that it stops and starts a fire cycle: every three
 * seconds or so it asks WordManager to launch a fire-word projectile. The cycle holds while the
 * game is paused or frozen and ends when the game is over. A boss instead glides toward the fixed
 * point (40, 10, 0) and gets no timer. It reads shared static flags on WordManager and clears
 * dragonUp when destroyed.
 */
using UnityEngine;
using System.Collections;
public class Dragon : MonoBehaviour
{
    public float speed;
    public WordDisplay wordDisplay;
    public bool isBoss = false;
    public bool stopped = false;
    public bool isDead = false;
    public GameObject projectilePrefab;

    Transform target;
    WordManager wordManager;
    Spawner spawner;

    /// <summary>
    /// These WaitForSeconds objects are cached and reused on each yield instead of being created
    /// every time.
    /// </summary>
    WaitForSeconds wait2 = new WaitForSeconds(2);
    WaitForSeconds wait3 = new WaitForSeconds(3);
    WaitForSeconds wait4 = new WaitForSeconds(4);
    WaitForSeconds wait3_5 = new WaitForSeconds(3.5f);

    // Use this for initialization
    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
    }

    /// <summary>
    /// Only a non-boss gets the approach timer; a boss never stops on its own.
    /// </summary>
    public void StartMoving()
    {
        if (!isBoss) StartCoroutine(DragonMove());
    }

    /// <summary>
    /// Limits the approach to 3.5 seconds. When the timer ends the dragon halts wherever it is and
    /// fires at once.
    /// </summary>
    IEnumerator DragonMove()
    {
        yield return wait3_5;
        speed = -10;

        // A dragon that came within 95 units first already shoots from Update.
        if (stopped) yield break;
        stopped = true;

        StartCoroutine(Fireball());
    }

    IEnumerator ArcherMove()
    {
        yield return wait2;
    }

    /// <summary>
    /// Fireball and Shoot start each other, which makes the loop continue until the coroutines are
    /// stopped or the game is over.
    /// </summary>
    IEnumerator Shoot()
    {
        yield return wait3;
        
        // Holds in 4-second steps while the game is paused but not over, or while anything is
        // frozen. A paused game that is already over passes straight through and then does not
        // fire.
        while ((wordManager.GetIsPaused() && !wordManager.GetOver()) || WordManager.freeze || wordDisplay.isFreezed)
        {
            yield return wait4;
        }

        if (!wordManager.GetOver()) StartCoroutine(Fireball());
    }

    IEnumerator Fireball()
    {     
        // During a boss stage or a freeze the attack is skipped, but Shoot is still scheduled, so
        // the cycle stays alive.
        if (!WordManager.bossStage && !WordManager.freeze && !wordDisplay.isFreezed)
        {
            GetComponent<Animator>().Play("Attack");
            wordManager.AddFireWord(projectilePrefab, transform.position);
        }
        StartCoroutine(Shoot());

        yield return null;
    }


    // Update is called once per frame
    void Update()
    {
        // Death only stops the fire cycle, and Update keeps running afterwards.
        if (isDead) StopAllCoroutines();

        if (!wordManager.GetIsPaused())
        {
            // A boss keeps moving even when frozen, dead or after the game is over, as long as the
            // game is not paused.
            if ((!WordManager.freeze && !wordDisplay.isDead && !wordManager.GetOver() && !wordDisplay.isFreezed) || wordDisplay.isBoss)
            {
                // The step is scaled by the shared WordDisplay.fallSpeed, so all dragons speed up
                // or slow down together.
                float step = speed * WordDisplay.fallSpeed * Time.deltaTime;

                transform.LookAt(target);

                if (!wordDisplay.isBoss)
                {
                    if (!stopped && Vector3.Distance(target.position, transform.position) >= 95f)
                    {   
                        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
                    }
                    else if (!stopped)
                    {
                        stopped = true;

                        StartCoroutine(Shoot());
                    }
                    else
                    {
                        // Subtracting a negative z offset pushes a stopped dragon 0.1 units along
                        // +z on every frame, independent of frame time.
                        transform.position -= new Vector3(0, 0, -0.1f);
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(40, 10, 0), step);
                }
            }
        }
    }

    /// <summary>
    /// Clears the shared flag so that WordManager no longer treats a dragon as present.
    /// </summary>
    private void OnDestroy()
    {
        WordManager.dragonUp = false;
        StopAllCoroutines();
    }
}
