/*
 * A tappable bonus drone that drifts toward target at 20 units per second for up to 10 seconds.
 * Tapping it gives 500 points and plays a popup on the Fairy-tagged canvas. It can leave through
 * its Kill timer, through game over or through a tap, and each of these asks the spawner for the
 * next drone before destroying itself, so one is queued after every removal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Drone : MonoBehaviour
{
    public Vector3 target;
    float speed;

    WordManager wordManager;
    Spawner spawner;
    ScoreManager scoreManager;
    SoundManager soundManager;

    Transform canvas;

    bool pressed;

    WaitForSeconds wait2 = new WaitForSeconds(2);
    WaitForSeconds wait3 = new WaitForSeconds(3);
    WaitForSeconds wait5 = new WaitForSeconds(5);
    WaitForSeconds wait10 = new WaitForSeconds(10);

    // Use this for initialization
    void Start()
    {
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        scoreManager = GameObject.FindGameObjectWithTag("ScoreManager").GetComponent<ScoreManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
        soundManager = GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>();

        canvas = GameObject.FindGameObjectWithTag("Fairy").transform;

        speed = 40;
        // After LookAt, a 180° turn about y makes the object's forward axis point away from
        // target.
        transform.LookAt(target);
        transform.Rotate(new Vector3(0, 180, 0));
        StartCoroutine(Kill());
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy takes effect at the end of the frame, so this branch runs once before the object
        // is gone.
        if (wordManager.GetOver())
        {
            spawner.SpawnDrone();
            Destroy(gameObject);
        }

        // Movement stops once the drone is pressed, so it hovers in place during the 0.1-second
        // delay before removal.
        if (!wordManager.GetIsPaused() && !wordManager.GetOver() && !pressed && !WordManager.freeze)
        {            
            // 40 × 0.5 gives 20 units per second.
            float step = (speed * 0.5f) * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target, step);
        }
    }

    /// <summary>
    /// Sets the drone's lifetime: an untapped drone lasts 10 seconds.
    /// </summary>
    IEnumerator Kill()
    {
        speed = 40;
        yield return wait10;
        spawner.SpawnDrone();

        Destroy(gameObject);
    }

    /// <summary>
    /// Nothing starts it.
    /// </summary>
    IEnumerator Move()
    {
        speed = 50;
        yield return wait2;

        speed = 0;
        yield return wait3;

        speed =   15;
        target = new Vector3(-40, transform.position.y, transform.position.z);
        yield return wait5;

        if (!pressed)
        {
            spawner.SpawnDrone();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Needs a collider to receive mouse or touch. The pressed flag keeps a second tap from scoring
    /// again before the delayed Destroy.
    /// </summary>
    private void OnMouseDown()
    {
        if(!wordManager.GetIsPaused() && !wordManager.GetOver() && !pressed)
        {
            pressed = true;
            soundManager.TapSound();

            wordManager.ShowParticle(transform.position);

            // The single Fairy-tagged canvas is reused for every drone: its text is set, it moves
            // to the tap point and its animation replays.
            canvas.GetComponentInChildren<UnityEngine.UI.Text>().text = "500";
            canvas.position = transform.position;
            canvas.GetComponent<Animator>().Play("Fairy");

            scoreManager.IncrementScore(500, 1f);
            spawner.SpawnDrone();
            Destroy(gameObject, 0.1f);
        }
    }
}
