/*
 * Marks its WordDisplay as a boss, then repeats a short camera shake and its audio clip once per
 * walkDuration seconds. This footstep beat runs while loop is true and isDead is false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss : MonoBehaviour {
    public bool loop = true;
    public float walkDuration;
    private Animator animator;
    public float animationSpeed;
    private WordManager wordManager;
    private AudioSource audioSource;
    public bool isDead;
    private WaitForSeconds walkWait;
    
    void Start() {
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();
        animator = GetComponentInChildren<Animator>();
        animator.speed = animationSpeed;
        walkWait = new WaitForSeconds(walkDuration);
        audioSource = GetComponent<AudioSource>();
        GetComponent<WordDisplay>().isBoss = true;
        audioSource.volume = GameManager.sfxVolume;
        StartMoving();
    }
        
    public void StartMoving() {
        StartCoroutine(WalkShake());
    }
        
    IEnumerator WalkShake() {
        // Both flags are read only when a wait ends, so clearing either stops the beat at the next
        // wake-up without another shake.
        while (loop && !isDead) {
            CameraShake.shakeDuration = 0.2f;
            if (audioSource != null) audioSource.Play();
            yield return walkWait;
        }
    }
}
