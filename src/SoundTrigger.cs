/*
 * Plays the summary sound once after played is cleared and canPlay is set, then resets both flags
 * so it waits to be armed again.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    public SoundManager soundManager;
    public bool canPlay;
    public bool played = true;

    void Start()
    {
        
    }

	void Update()
	{
        if(!played && canPlay)
        {
            soundManager.SummarySound();
            played = true;
            canPlay = false;
        }
	}
}
