using UnityEngine;
using Facebook.Unity;

public class FBManager : MonoBehaviour
{
    private void Awake()
    {
        // Init is asynchronous, so activation is sent from the callback once it succeeds.
        if (!FB.IsInitialized)
        {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);

        }
        else
        {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();

        }
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();


        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        // Pauses the game while the SDK hides Unity and restores normal speed when it shows again.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }
}
