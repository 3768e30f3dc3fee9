/*
 * Drives a non-boss archer through a repeating cycle. Move walks it toward the Player-tagged
 * transform for two seconds, then halts and waits out pauses and freezes. Fireball then plays the
 * attack, spawns a projectile through WordManager and restarts Move. Update does the per-frame
 * motion, reading the stopped flag that Move sets, and a boss-flagged display heads for a fixed
 * point instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Archer : MonoBehaviour {
    public float speed;
    public WordDisplay wordDisplay;
    public bool isBoss;
    public bool stopped;
    public bool isDead;
    private Transform target;
    public GameObject projectilePrefab;
    private WordManager wordManager;
    private Spawner spawner;
    private WaitForSeconds wait1 = new WaitForSeconds(1);
    private WaitForSeconds wait2 = new WaitForSeconds(2);
    private WaitForSeconds wait4 = new WaitForSeconds(4);
    private WaitForSeconds wait10 = new WaitForSeconds(10);

    // Start is called before the first frame update
    void Start() {
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
        StartMoving();
    }

    public void StartMoving() {
        if (!isBoss) {
            StartCoroutine(Move());
        }
    }

    IEnumerator Move() {
        speed = 5f;
        stopped = false;
        yield return wait2;
        // From here Update slides it 0.1 along +z each frame instead of chasing. In the wait that
        // follows, && binds tighter than ||, so it holds while paused with the game not over, or
        // while any freeze is on, rechecking every 4 s.
        stopped = true;
        while (wordManager.GetIsPaused() && !wordManager.GetOver() || (WordManager.freeze || wordDisplay.isFreezed)) yield return wait4;
        if (!wordManager.GetOver()) StartCoroutine(Fireball());
    }

    IEnumerator Shoot() {
        yield return wait10;
        while (wordManager.GetIsPaused() && !wordManager.GetOver() || (WordManager.freeze || wordDisplay.isFreezed)) yield return wait4;
        if (!wordManager.GetOver()) StartCoroutine(Fireball());
    }

    IEnumerator Fireball() {
        if (!WordManager.bossStage && !WordManager.freeze && !wordDisplay.isFreezed) {
            GetComponent<Animator>().Play("Attack");
            yield return wait1;
            wordManager.AddFireWord(projectilePrefab, transform.position);
            // Restarting Move here keeps the walk-stop-fire cycle going; when this block is
            // skipped no new coroutine starts and the archer stays stopped.
            StartCoroutine(Move());
        }
    }

    // Update is called once per frame
    void Update() {
        if (isDead) StopAllCoroutines();
        if (!wordManager.GetIsPaused()) {
            if ((!WordManager.freeze && !wordDisplay.isDead && !wordManager.GetOver() && !wordDisplay.isFreezed) || wordDisplay.isBoss) {
                // Example: speed 5 with fallSpeed 1 at 60 fps moves about 0.083 units per frame.
                float step = speed * WordDisplay.fallSpeed * Time.deltaTime; // calculate distance to move
                transform.LookAt(target);
                if (!wordDisplay.isBoss) {
                    if (!stopped) transform.position = Vector3.MoveTowards(transform.position, target.position, step);
                    else transform.position -= new Vector3(0, 0, -0.1f);
                } else {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(40f, 10f, 0), step);
                }
            }
        }
    }

    void OnDestroy() {
        WordManager.dragonUp = false;
        StopAllCoroutines();
    }
}
