/*
 * Handles whatever enters the player's trigger collider, with the tag deciding the outcome. Word
 * and Boss contacts always call IncrementHealth, with 1 and 3 respectively. Enemy and Projectile
 * contacts are removed by the special power, or call IncrementHealth(1) unless invulnerable, boss
 * stage, dead or flyaway. In that last case Blink grants a short invulnerable window with shield
 * effects and a flashing player mesh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Border : MonoBehaviour {
    public SoundManager soundManager;
    public WordManager wordManager;
    public ScoreManager scoreManager;
    public ParticleSystem blueShield, redShield;
    public bool invulnerable;
    public SkinnedMeshRenderer player;
    private WaitForSeconds wait1 = new WaitForSeconds(1);
    private WaitForSeconds wait01 = new WaitForSeconds(0.1f);

    private void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.CompareTag("Word")) {
            scoreManager.IncrementHealth(1);
            wordManager.ResetWordCount();
            soundManager.HitSound();
            CameraShake.shakeDuration = 0.5f;
            if (GameManager.vibrateOn) Handheld.Vibrate();
            wordManager.CheckWord(collision.gameObject.GetComponent<Container>());
        }
        if (collision.gameObject.CompareTag("Enemy") || collision.gameObject.CompareTag("Projectile")) {
            if (WordManager.specialPower) {
                collision.GetComponent<WordDisplay>().RemoveWord(true);
            } else if (!invulnerable && !WordManager.bossStage && !collision.GetComponent<WordDisplay>().isDead && !WordManager.flyaway) {
                scoreManager.IncrementHealth(1);
                wordManager.ResetWordCount();
                soundManager.HitSound();
                CameraShake.shakeDuration = 0.5f;
                if (GameManager.vibrateOn) Handheld.Vibrate();
                StartCoroutine(Blink(0.5f));
            }
            // CheckWord runs for every enemy or projectile contact, including those removed by the
            // special power or ignored while invulnerable.
            wordManager.CheckWord(collision.GetComponent<WordDisplay>());
        }
        if (collision.gameObject.CompareTag("Boss")) {
            wordManager.ResetWordCount();
            collision.GetComponent<Animator>().speed = 1;
            collision.GetComponent<Animator>().Play("Eat");
            scoreManager.IncrementHealth(3);
            soundManager.HitSound();
            CameraShake.shakeDuration = 0.5f;
            if (GameManager.vibrateOn) Handheld.Vibrate();
        }
    }

    private IEnumerator Wait(Animator animator) {
        yield return wait1;
        scoreManager.IncrementHealth(3);
        soundManager.HitSound();
        animator.speed = 0.2f;
    }

    private IEnumerator Blink(float duration) {
        // With health 2 the red shield plays, with 3 neither plays, and with any other value the
        // blue one plays.
        if (scoreManager.health == 2) {
            redShield.Play();
        } else if (scoreManager.health != 3) {
            blueShield.Play();
        }
        // Setting invulnerable here makes the enemy branch of OnTriggerEnter skip the hit until
        // the loop below ends.
        invulnerable = true;
        // Each pass waits 0.1 s, so 0.5 lasts five passes.
        while (duration > 0) {
            duration -= 0.1f;
            player.enabled = !player.enabled;
            yield return wait01;
        }
        // Re-enabled explicitly because the toggling can end with the mesh hidden.
        player.enabled = true;
        invulnerable = false;
        redShield.Stop();
        blueShield.Stop();
    }
}
