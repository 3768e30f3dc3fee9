/*
 * Plays effects through one shared AudioSource and ducks the background music while they sound.
 * Each effect method records when its clip ends in endTime, and Update lowers the music until then
 * during play. SummarySound sets fading, which stops Update and starts FadeOut on the music;
 * Restart clears the flag and restores the volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Set by every Awake, so the most recently awakened instance wins.
    /// </summary>
    public static SoundManager instance;

    public AudioClip[] audioClip;
    public AudioClip[] typeClip;
    public AudioClip buttonClip, closeClip, playClip, unlockClip, misTypeClip, deathClip, lastClip, lastClip2, powerUpClip, hpGainClip,
    hpLostClip, resultClip, scoreClip, chopClip, crackClip, shotClip, tapClip, fireClip, stepClip, dangerClip, winClip, rewardClip, dragonClip, wizardClip, comboClip;
    private AudioSource source;
    public AudioSource bgmSource, particleSource, bombSource;
    public AudioSource[] starSource;
    /// <summary>
    /// Holds the end time of the latest sound only, so a short clip started after a long one
    /// shortens the ducking.
    /// </summary>
    private float endTime;
    private int typeClipIndex = 0;
    private bool fading = false;

    private WaitForSeconds wait02 = new WaitForSeconds(0.2f);

	void Awake()
	{
		instance = this;
        source = GetComponent<AudioSource>();
    }

    void OnDestroy()
    {
        
    }

    void Start()
    {
        if(bgmSource != null)
            bgmSource.volume = GameManager.bgmVolume;
        if(particleSource != null)
            particleSource.volume = GameManager.sfxVolume;
        if(bombSource != null)
            bombSource.volume = GameManager.sfxVolume;

        // Assumes at least five star sources. They are touched only when the effects volume is
        // zero, which mutes them; otherwise they keep their own volume.
        for(int i = 0; i < 5; i++)
        {
            if(starSource[i] != null && GameManager.sfxVolume == 0)
            starSource[i].volume = GameManager.sfxVolume;
        }

    }

    void Update()
    {
        // Left alone while the summary fades the music out, until Restart.
        if(fading) return;
        // Until the most recent sound ends, music drops to 1/1.3 of its
        // volume so the effect stands out.
        if(GameManager.inGame && (Time.time <= endTime))
            bgmSource.volume = GameManager.bgmVolume/1.3f;
        else
            bgmSource.volume = GameManager.bgmVolume;
    }

    public void ButtonSound()
    {
        source.PlayOneShot(buttonClip, 0.4f);
        endTime = Time.time + buttonClip.length;
    }

    public void CloseSound()
    {
        source.PlayOneShot(closeClip, 0.4f);
        endTime = Time.time + closeClip.length;
    }

    public void PlaySound()
    {
        source.PlayOneShot(playClip);
        endTime = Time.time + playClip.length;
    }

    public void UnlockSound()
    {
        source.PlayOneShot(unlockClip);
        endTime = Time.time + unlockClip.length;
    }

    public void CompleteSound()
    {
        source.PlayOneShot(deathClip, 0.4f);
        endTime = Time.time + deathClip.length;
    }

    public void SummarySound()
    {
        source.PlayOneShot(resultClip, 0.5f);
        // Set before FadeOut starts, because its loop runs only while fading is true and Update
        // would otherwise restore the volume.
        fading = true;
        StartCoroutine(FadeOut(bgmSource, 0.8f));
        endTime = Time.time + resultClip.length;
    }

    public void ScoreSound()
    {
        source.PlayOneShot(scoreClip, 1f);
        endTime = Time.time + scoreClip.length;
    }

    public void ChopSound()
    {
        // Unlike the other effects, this sets the source's own clip and plays it rather than
        // layering a one-shot.
        source.clip = chopClip;
        source.Play();
        endTime = Time.time + chopClip.length;
    }

    public void CrackSound()
    {
        source.PlayOneShot(crackClip);
        endTime = Time.time + crackClip.length;
    }

    public void ShotSound()
    {
        source.PlayOneShot(shotClip);
        endTime = Time.time + shotClip.length;
    }

    public void TapSound()
    {
        source.PlayOneShot(tapClip, 0.3f);
        endTime = Time.time + tapClip.length;
    }

    public void FireSound()
    {
        source.PlayOneShot(fireClip, 0.7f);
        endTime = Time.time + fireClip.length;
    }

    public void TypeSound(float vol)
    {
        // Cycles through the first three type clips, 0, 1, 2 and then 0 again, so typeClip needs
        // at least three entries.
        source.PlayOneShot(typeClip[typeClipIndex], vol);
        endTime = Time.time + typeClip[typeClipIndex].length;
        typeClipIndex++;
        if (typeClipIndex >= 3)
            typeClipIndex = 0;
    }

    IEnumerator EchoSound(AudioClip clip, float vol)
    {
        yield return wait02;
        source.PlayOneShot(clip, vol/2f);
    }

    public void LastSound()
    {
        source.PlayOneShot(lastClip, 1f);
        source.PlayOneShot(lastClip2, 1f);
        // Both clips start together, but ducking follows only lastClip's length.
        endTime = Time.time + lastClip.length;
    }

    public void MisTypeSound()
    {
        source.PlayOneShot(misTypeClip);
        endTime = Time.time + misTypeClip.length;
    }

    public void HitSound()
    {
        source.PlayOneShot(hpLostClip);
        endTime = Time.time + hpLostClip.length;
    }

    public void HpGainSound()
    {
        source.PlayOneShot(hpGainClip);
        endTime = Time.time + hpGainClip.length;
    }

    public void PowerUpSound()
    {
        source.PlayOneShot(powerUpClip);
        endTime = Time.time + powerUpClip.length;
    }

    public void DangerSound()
    {
        source.PlayOneShot(dangerClip, 1f);
        endTime = Time.time + dangerClip.length;
    }

    public void WinSound()
    {
        source.PlayOneShot(winClip, 0.7f);
        endTime = Time.time + winClip.length;
    }

    public void RewardSound()
    {
        source.PlayOneShot(rewardClip, 1f);
        endTime = Time.time + rewardClip.length;
    }

    public void DragonSound()
    {
        source.PlayOneShot(dragonClip);
        endTime = Time.time + dragonClip.length;
    }

    public void WizardSound()
    {
        source.PlayOneShot(wizardClip);
        endTime = Time.time + wizardClip.length;
    }

    public void ComboSound()
    {
        source.PlayOneShot(comboClip, 0.4f);
        endTime = Time.time + comboClip.length;
    }

    public void PlayOne(AudioClip audio)
    {
        source.PlayOneShot(audio);
        endTime = Time.time + audio.length;
    }

    public IEnumerator StopLoop()
    {
        yield return new WaitForSeconds(2f);
        source.loop = false;
    }

    /// <summary>
    /// Each frame lowers volume by startVolume times deltaTime over FadeTime, stopping at 0.1 or
    /// when fading is cleared. From 1 with FadeTime 0.8 it drops 1.25 per second and passes 0.1
    /// after about 0.72 seconds.
    /// </summary>
    public IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (fading && audioSource.volume > 0.1f)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
    }

    /// <summary>
    /// Reenables ducking in Update; a FadeOut still running ends on its next frame because fading
    /// is false.
    /// </summary>
    public void Restart()
    {
        fading = false;
        bgmSource.volume = GameManager.bgmVolume;
    }
}
