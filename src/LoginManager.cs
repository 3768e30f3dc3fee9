/*
 * Sets up Google Play Games sign-in at start and makes one button toggle between signing in and
 * signing out. On success it sets the static linked flag, shows the disconnect and premium buttons
 * and starts SQLManager's linked-account lookup for the local user id.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class LoginManager : MonoBehaviour
{
    public GameObject disconnectButton;
    public static bool linked = false;

    // Use this for initialization
    void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
        .Build();

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        // The true argument asks for a silent sign-in. The button state below reflects
        // authentication at this moment, before the callback may change it.
        PlayGamesPlatform.Instance.Authenticate(SignInCallback, true);

        if (Social.localUser.authenticated == false)
        {
            disconnectButton.SetActive(false);
        }
        else
        {
            disconnectButton.SetActive(true);
        }
    }


    public void SignIn()
    {
        if (!Social.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate(SignInCallback, false);
        }
        else
        {
            PlayGamesPlatform.Instance.SignOut();

            disconnectButton.SetActive(false);

            linked = false;

            UIManager.instance.myBtn_Premium.SetActive(false);
        }
    }

    public void SignInCallback(bool success)
    {
        Debug.Log("<color=white>hihi SignInCallback " + success + "</color>");

        UIManager.instance.myBtn_Premium.SetActive(success);

        if (success)
        {
            disconnectButton.SetActive(true);

            linked = true;

            StartCoroutine(SQLManager.instance.CoGetLinkAccount(Social.localUser.id));
        }
    }
}
