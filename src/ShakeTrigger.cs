/*
 * Drives the end-screen banner effects. At start it picks which of two buttons to show from
 * GameManager.GetSpelling, and it plays the shake, score sound and confetti on request.
 */
using UnityEngine;

public class ShakeTrigger : MonoBehaviour
{
    public RectTransform canvasTransform;
    public ParticleSystem confetti;
    private Vector3 originalPos;
    public Animator shakeWindow;
    public SoundManager soundManager;
    public bool canPlay;
    public bool played = true;
    public bool shaked = true;
    public float duration;
    public GameObject premiumButton;
    public GameObject continueButton;

    void Start()
    {
        originalPos = canvasTransform.localPosition;
        if((premiumButton != null) && (continueButton != null))
        {
            if(GameManager.GetSpelling())
            {
                premiumButton.SetActive(true);
                continueButton.SetActive(false);
            }
            else
            {
                premiumButton.SetActive(false);
                continueButton.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Plays at most once per arming: ScoreManager.Over sets canPlay on a new high score, and this
    /// clears it after the shake.
    /// </summary>
    public void Shake()
    {
        if(canPlay)
        {
            soundManager.ChopSound();
            shakeWindow.CrossFade("Shake", 0.5f);
            played = true;
            canPlay = false;
        }
    }

    public void PlayScore()
    {
        soundManager.ScoreSound();
    }

    public void Confetti()
    {
        confetti.Play();
    }
}
