/*
 * Moves an enemy toward the object tagged Player each frame, and plays a floor-crack effect when
 * Fell is called. Start finds the player, word manager and spawner by tag, so those objects must
 * exist when the enemy appears. Update checks pause, freeze and death flags from WordManager and
 * the attached WordDisplay before each step.
 */
using UnityEngine;

public class Gargoyle : MonoBehaviour{
    public float speed;
    public WordDisplay wordDisplay;
    public bool isBoss, stopped;

    public ParticleSystem crack;

    private Transform target;
    private WordManager wordManager;
    private Spawner spawner;

    void Start(){
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<Spawner>();
    }

    /// <summary>
    /// Shakes the camera for 0.25 s and plays the crack particles and sound. It then moves the
    /// FloorCanvas object to this enemy and plays its Crack animation.
    /// </summary>
    public void Fell(){
        GameObject floor = GameObject.Find("FloorCanvas");

        CameraShake.shakeDuration = 0.25f;
        crack.Play();
        GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>().CrackSound();

        floor.transform.position = transform.position;
        floor.GetComponent<Animator>().Play("Crack");
    }

    void Update(){
        if(!wordManager.GetIsPaused()){
            // A boss keeps moving while frozen, dead or after game over, and heads for the fixed
            // point (40, 10, 0) instead of the player. Pause still stops every enemy. The check
            // reads wordDisplay.isBoss, not this class's isBoss.
            if((!WordManager.freeze && !wordDisplay.isDead && !wordManager.GetOver() && !wordDisplay.isFreezed) || wordDisplay.isBoss){
                // Distance per frame scales with the shared WordDisplay.fallSpeed, so changing it
                // changes every enemy's speed.
                float step = speed * WordDisplay.fallSpeed * Time.deltaTime;
                transform.LookAt(target);

                if(!wordDisplay.isBoss)
                {
                    transform.position = Vector3.MoveTowards(transform.position, target.position, step);
                } else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(40f,10f,0f), step);
                }
            }
        }
    }
}
