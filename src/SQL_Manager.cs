/*
 * Connects a Unity game to a remote web server through PHP endpoints and pushes the parsed results
 * into other managers, alongside a handful of small scene behaviours. SQLManager coroutines build
 * GET query strings that end in an MD5 hash, wait on a WWW request, and record the outcome in
 * shared public fields. The read coroutines split the reply into rows and fields, refill a list on
 * LeaderboardManager, NameChecker or GameManager, and then call that manager's refresh method. The
 * other classes handle screen-ratio layout, moving tangram objects, achievement unlock flags,
 * text-to-speech test controls and a simulated video ad with a completion callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.Networking;

/// <summary>
/// Holds one request state shared by every coroutine: the outcome fields, dataFromServer,
/// splitArray and splitData. Overlapping coroutines therefore overwrite each other's results, and
/// callers should read success or SQLText right after the coroutine they started has finished.
/// </summary>
public class SQLManager : MonoBehaviour
{
    /// <summary>
    /// loadingCanvas stays visible while most read requests are in flight. messageCanvas must have
    /// a Text child, because the connection error message is written into it.
    /// </summary>
    public GameObject loadingCanvas, messageCanvas;
    private float timeLapsed;
    private DateTime appUpdatedTime;

    /// <summary>
    /// success, errorText and SQLText are set only by UpdateOutcome. After each request exactly one
    /// of errorText or SQLText is non-null.
    /// </summary>
    [HideInInspector]
    public bool success = false;
    [HideInInspector]
    public string errorText, SQLText;
    [HideInInspector]
    public string[] splitArray;
    [HideInInspector]
    public string[] splitData;

    /// <summary>
    /// Static, so every SQLManager shares one flag. Close acts only while it is true.
    /// </summary>
    public static bool msgShowing = false;

    const string secretKey = "mySecretKey";
    /// <summary>
    /// Set once in Start. Each coroutine computes its own local hash with the same name, which
    /// hides this field.
    /// </summary>
    string hash;

    public string baseUrl = "https://game-server.example/";
    const string getLeaderboardURL = "GetLeaderboard.php?";
    const string setLeaderboardURL = "SendLeaderboard.php?";
    const string addAccountURL = "AddAccount.php?";

    /// <summary>
    /// Wire format of read replies: rows are separated by rowSeparator and fields within a row by
    /// fieldSeparator.
    /// </summary>
    const string rowSeparator = "||", fieldSeparator = "``";

    /// <summary>
    /// Reset to empty before each read, so a failed request parses as zero rows.
    /// </summary>
    string dataFromServer;
    string[] timeData;

    public static SQLManager instance = null;

    /// <summary>
    /// instance is assigned here in Start and not in Awake, so it stays null for any script that
    /// reads it before this Start has run.
    /// </summary>
    void Start()
    {
        instance = this;
        hash = MD5(secretKey);
    }

    /// <summary>
    /// Returns the lowercase hex MD5 of the UTF-8 bytes of _value. It encodes the 16 hash bytes two
    /// hex digits each, which always gives 32 characters.
    /// </summary>
    public static string MD5(string _value)
    {
        UTF8Encoding ue = new UTF8Encoding();
            byte[] bytes = ue.GetBytes(_value);

            MD5CryptoServiceProvider md5Provider = new MD5CryptoServiceProvider();
            byte[] hash = md5Provider.ComputeHash(bytes);

            string hashString = "";
            for (int i = 0; i < hash.Length; i++)
            {
                // Convert.ToString(byte, 16) drops the leading zero, so padding is needed: a byte
                // of 10 gives "a", and the pad makes it "0a" so every byte takes exactly two
                // characters.
                hashString += Convert.ToString(hash[i], 16).PadLeft(2, '0');
            }
        // The string is already 32 characters by this point, so the outer pad leaves it unchanged.
        return hashString.PadLeft(32, '0');
        
    }

    // Transfers content from www into a more readable format by our scripts
    void UpdateOutcome( WWW post )  
    {
        // A non-empty error marks the request as failed. post.text is used only on success.
        if ( !string.IsNullOrEmpty(post.error) ) 
        {
            success = false;
            errorText = post.error;
            SQLText = null;
        }
        else 
        {
            success = true;
            SQLText = post.text;
            errorText = null;
        }
    }

    public void SaveCurrentTable()
    {
        
    }

    /// <summary>
    /// Estimates the current time by adding the realtime seconds elapsed since timeLapsed to
    /// appUpdatedTime, then shifting by 8 hours. For example, with appUpdatedTime 10:00:00,
    /// timeLapsed 5 and realtimeSinceStartup 65, it returns 10:01:00 plus 8 hours, which is
    /// 18:01:00.
    /// </summary>
    public DateTime GetUTC8DateTime()
    {
        return appUpdatedTime.AddSeconds(Time.realtimeSinceStartup - timeLapsed).AddHours(8);
    }

    /// <summary>
    /// Sends a player's high score as a GET request and records the result through UpdateOutcome;
    /// no UI is shown. Run it with StartCoroutine and read success after it finishes.
    /// </summary>
    public IEnumerator CoSetLeaderboard(string playerName, int highScore)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + setLeaderboardURL + "playername=" + WWW.EscapeURL(playerName) + "&score=" + highScore + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        // Suspends the coroutine until the request completes, whether it succeeds or fails, so the
        // checks below always see a finished request.
        yield return post; // Wait until the download is done

        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.Log("CoSetLeaderboard error: " + post.error);
        }

        // Runs after the log, so both paths update success, errorText and SQLText.
        UpdateOutcome(post);
    }

    /// <summary>
    /// Same pattern as CoSetLeaderboard, sending name, premium flag text and score to a different
    /// endpoint.
    /// </summary>
    public IEnumerator CoSetPlayer(string playerName, string premium, int score)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendPlayer.php?" + "playername=" + WWW.EscapeURL(playerName) + "&premium=" + WWW.EscapeURL(premium) + "&score=" + score + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.Log("CoSetPlayer error: " + post.error);
        }

        UpdateOutcome(post);
    }

    /// <summary>
    /// Unlike the other senders, this one does not log failures; the error is visible only through
    /// errorText.
    /// </summary>
    public IEnumerator CoSetPremium(string playerName, string premium)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendPremium.php?" + "playername=" + WWW.EscapeURL(playerName) + "&premium=" + WWW.EscapeURL(premium) + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        UpdateOutcome(post);
    }

    /// <summary>
    /// Sends progress for one achievement; id selects it, and value and completed are stored as
    /// sent.
    /// </summary>
    public IEnumerator CoSetAchievement(string playerName, int id, int value, string completed)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendAchievement.php?" + "playername=" + WWW.EscapeURL(playerName) + "&id=" + id + "&value=" + value + "&completed=" + WWW.EscapeURL(completed) + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.Log("CoSetAchievement error: " + post.error);
        }

        UpdateOutcome(post);
    }

    /// <summary>
    /// Associates a user id with a player name on the server; CoGetLinkAccount reads this
    /// association back.
    /// </summary>
    public IEnumerator CoSetLinkAccount(string userid, string playername)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendLinkAccount.php?" + "userid=" + WWW.EscapeURL(userid) + "&playername=" + WWW.EscapeURL(playername) + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        if (!string.IsNullOrEmpty(post.error))
        {
            Debug.Log("CoSetLinkAccount error:" + post.error);
        }

        UpdateOutcome(post);
    }

    /// <summary>
    /// Sends one score entry keyed by player name and id.
    /// </summary>
    public IEnumerator CoSetScore(string playerName, int id, int score)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendScore.php?" + "playername=" + WWW.EscapeURL(playerName) + "&id=" + id + "&score=" + score + "&hash=" + hash;

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        UpdateOutcome(post);
    }

    public IEnumerator CoSetSpell(string playerName, string spell)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendScore.php?" + "playername=" + WWW.EscapeURL(playerName);

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        UpdateOutcome(post);
    }

    public IEnumerator CoSetLock(string playerName, string slotState)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendScore.php?" + "playername=" + WWW.EscapeURL(playerName);

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        UpdateOutcome(post);
    }

    public IEnumerator CoSetGold(string playerName, int gold)
    {
        string hash = MD5(secretKey);
        string postUrl = baseUrl + "SendScore.php?" + "playername=" + WWW.EscapeURL(playerName);

        // Post the URL to the site and create a download object to get the result.
        WWW post = new WWW(postUrl);
        yield return post; // Wait until the download is done

        UpdateOutcome(post);
    }

    /// <summary>
    /// Fetches the whole leaderboard, rebuilds LeaderboardManager.instance.leaderboardArrayList and
    /// then calls LoadLeaderboard. The loading canvas covers the wait.
    /// </summary>
    public IEnumerator CoGetLeaderboard()
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + getLeaderboardURL + "&hash=" + hash;
        
        WWW get = new WWW(getUrl);
        // Turned on only after the request has started and turned off as soon as the yield
        // resumes, including on error.
        loadingCanvas.SetActive(true);
        yield return get;
        loadingCanvas.SetActive(false);

        // Without this reset, a failed request would re-parse the previous reply left in the
        // shared field.
        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }

        // Empty rows are dropped, so a trailing separator adds no row. For example, "a``1||b``2||"
        // gives two rows: "a``1" and "b``2".
        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        LeaderboardManager.instance.leaderboardArrayList.Clear();
        for (int i = 0; i < splitArray.Length; i++)
        {
            // Empty fields are kept so column positions stay fixed: "a````3" gives ["a", "", "3"],
            // so the third column is still at index 2.
            splitData = splitArray[i].Split(new string[]{fieldSeparator}, StringSplitOptions.None);
            // The list was cleared just above, so the new entry sits at index i and the indexed
            // writes that follow hit it.
            LeaderboardManager.instance.leaderboardArrayList.Add(new LeaderboardManager.DataArray());
            LeaderboardManager.instance.leaderboardArrayList[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                LeaderboardManager.instance.leaderboardArrayList[i].data.Add(splitData[j]);
            }
        }
        // Called even when the request failed, in which case the list is empty.
        LeaderboardManager.instance.LoadLeaderboard();     
    }

    /// <summary>
    /// Loads one player's rows into NameChecker.playerDataList and then calls UpdatePlayerData. On
    /// failure it also shows messageCanvas and sets msgShowing, so Close can dismiss the message.
    /// </summary>
    public IEnumerator CoGetPlayer(string playername)
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + "GetPlayer.php?playername=" + WWW.EscapeURL(playername) + "&hash=" + hash;
        Debug.Log("<color=whitw>hihi </color>");
        WWW get = new WWW(getUrl);
        loadingCanvas.SetActive(true);
        yield return get;
        loadingCanvas.SetActive(false);

        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }
        else
        {
            Debug.Log(get.error);
            // Shows the raw WWW error text followed by a connection hint.
            messageCanvas.GetComponentInChildren<Text>().text = get.error + ". Please check your internet connection";
            messageCanvas.SetActive(true);
            msgShowing = true;
        }

        // Parsed with the same row and field rules as the leaderboard; an error yields an empty
        // list.
        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        NameChecker.instance.playerDataList.Clear();
        Debug.Log("hihi " + dataFromServer);
        for (int i = 0; i < splitArray.Length; i++)
        {
            splitData = splitArray[i].Split(new string[] {fieldSeparator}, StringSplitOptions.None);
            NameChecker.instance.playerDataList.Add(new LeaderboardManager.DataArray());
            NameChecker.instance.playerDataList[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                NameChecker.instance.playerDataList[i].data.Add(splitData[j]);
            }
        }
        NameChecker.instance.UpdatePlayerData();
    }

    /// <summary>
    /// Refills NameChecker.nameList without a loading canvas and without a follow-up call, so
    /// consumers must read the list themselves after the coroutine ends.
    /// </summary>
    public IEnumerator CoGetNameList()
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + "GetNameList.php?" + "&hash=" + hash;
        
        WWW get = new WWW(getUrl);
        yield return get;

        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }

        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        NameChecker.instance.nameList.Clear();
        for (int i = 0; i < splitArray.Length; i++)
        {
            splitData = splitArray[i].Split(new string[]{fieldSeparator}, StringSplitOptions.None);
            NameChecker.instance.nameList.Add(new LeaderboardManager.DataArray());
            NameChecker.instance.nameList[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                NameChecker.instance.nameList[i].data.Add(splitData[j]);
            }
        }  
    }

    /// <summary>
    /// Loads a player's achievement rows into NameChecker.achievementList and then calls
    /// UpdateAchievement, even when the list is empty.
    /// </summary>
    public IEnumerator CoGetAchievement(string playername)
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + "GetAchievement.php?playername=" + WWW.EscapeURL(playername) + "&hash=" + hash;
        
        WWW get = new WWW(getUrl);
        loadingCanvas.SetActive(true);
        yield return get;
        loadingCanvas.SetActive(false);

        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }

        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        NameChecker.instance.achievementList.Clear();
        for (int i = 0; i < splitArray.Length; i++)
        {
            splitData = splitArray[i].Split(new string[]{fieldSeparator}, StringSplitOptions.None);
            NameChecker.instance.achievementList.Add(new LeaderboardManager.DataArray());
            NameChecker.instance.achievementList[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                NameChecker.instance.achievementList[i].data.Add(splitData[j]);
            }
        }  
        NameChecker.instance.UpdateAchievement();
    }

    /// <summary>
    /// Looks up the names linked to a user id, then calls InitializeName. Like CoGetPlayer, it
    /// shows the error message on failure.
    /// </summary>
    public IEnumerator CoGetLinkAccount(string userid)
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + "GetLinkAccount.php?userid=" + WWW.EscapeURL(userid) + "&hash=" + hash;
        
        WWW get = new WWW(getUrl);
        loadingCanvas.SetActive(true);
        yield return get;
        loadingCanvas.SetActive(false);

        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }
        else
        {
            Debug.Log("<color=white>" + get.error + "</color>");
            messageCanvas.GetComponentInChildren<Text>().text = get.error + ". Please check your internet connection";
            messageCanvas.SetActive(true);
            msgShowing = true;
        }

        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        NameChecker.instance.linkedName.Clear();
        for (int i = 0; i < splitArray.Length; i++)
        {
            splitData = splitArray[i].Split(new string[]{fieldSeparator}, StringSplitOptions.None);
            NameChecker.instance.linkedName.Add(new LeaderboardManager.DataArray());
            NameChecker.instance.linkedName[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                NameChecker.instance.linkedName[i].data.Add(splitData[j]);
            }
        }  
        NameChecker.instance.InitializeName();
    }

    /// <summary>
    /// Fills GameManager.scoreList with the player's score rows and then calls LoadScore.
    /// </summary>
    public IEnumerator CoGetScore(string playername)
    {
        string hash = MD5(secretKey);
        string getUrl = baseUrl + "GetScore.php?playername=" + WWW.EscapeURL(playername) + "&hash=" + hash;
        
        WWW get = new WWW(getUrl);
        loadingCanvas.SetActive(true);
        yield return get;
        loadingCanvas.SetActive(false);

        dataFromServer = string.Empty;
        UpdateOutcome(get);
        if (string.IsNullOrEmpty(get.error))
        {
            dataFromServer = get.text;
        }

        splitArray = dataFromServer.Split(new string[]{rowSeparator}, StringSplitOptions.RemoveEmptyEntries);
        GameManager.instance.scoreList.Clear();
        for (int i = 0; i < splitArray.Length; i++)
        {
            splitData = splitArray[i].Split(new string[]{fieldSeparator}, StringSplitOptions.None);
            GameManager.instance.scoreList.Add(new LeaderboardManager.DataArray());
            GameManager.instance.scoreList[i].data = new List<string>();
            for (int j = 0; j < splitData.Length; j++)
            {
                GameManager.instance.scoreList[i].data.Add(splitData[j]);
            }
        } 
        GameManager.instance.LoadScore(); 
        
    }

    /// <summary>
    /// Dismisses the error message and plays the button sound. It does nothing unless msgShowing is
    /// set, and it needs a scene object tagged "SoundManager".
    /// </summary>
    public void Close()
    {
        if (msgShowing)
        {
            GameObject.FindGameObjectWithTag("SoundManager").GetComponent<SoundManager>().ButtonSound();
            messageCanvas.SetActive(false);
            msgShowing = false;
        }
    }

    
}


/// <summary>
/// Plays its clip once after played is set to false.
/// </summary>
public class StarTrigger : MonoBehaviour
{
    public AudioSource audioSource;
    public bool played = true;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // played is reset whether or not the Image is enabled. A star that is hidden at that
        // moment stays silent until played is cleared again.
        if (!played)
        {
            if (GetComponent<Image>().enabled)
            {
                audioSource.PlayOneShot(audioSource.clip);
            }
            played = true;
        }
    }
}

/// <summary>
/// Shows the title for the current grade.
/// </summary>
public class SyllabusUI : MonoBehaviour
{
    public Text titleText;
    public Shadow buttonTextShadow;
    public Image buttonImage, badgeImage, bgImage;
    public Color[] textColor, shadowColor;
    public Sprite[] buttonSprite, badgeSprite, bgSprite;

    public void SetDisplay()
    {
        // GameManager.grade must be a valid index into difficultiesStr, or this throws.
        titleText.text = GameManager.difficultiesStr[GameManager.grade];
    }

}

/// <summary>
/// Moves the object toward the object tagged "Player" while the game is running.
/// </summary>
public class Tangram : MonoBehaviour
{
    public float speed;
    private Transform target;
    private WordManager wordManager;
    // Start is called before the first frame update
    void Start()
    {
        // Requires objects tagged "Player" and "WordManager"; if either is missing, the
        // GetComponent call throws.
        target = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        wordManager = GameObject.FindGameObjectWithTag("WordManager").GetComponent<WordManager>();

        // Face the target, then turn 90 degrees about Y and move 4 units along local up. Translate
        // works in local space by default, so the offset follows the new rotation.
        transform.LookAt(target);
        transform.Rotate(new Vector3(0.0f, 90.0f, 0.0f));
        transform.Translate(new Vector3(0.0f, 4.0f, 0.0f));
    }

    // Update is called once per frame
    void Update()
    {
        // Movement stops while the game is paused, frozen globally, or over, and while this word
        // is dead or frozen. Every check runs each frame.
        if (!wordManager.GetIsPaused() && !WordManager.freeze && !GetComponent<WordDisplay>().isDead && !wordManager.GetOver() && !GetComponent<WordDisplay>().isFreezed)
        {
            // Distance per frame scales with both the instance speed and the shared
            // WordDisplay.fallSpeed. MoveTowards never passes the target, so the object stops on
            // it.
            float step = speed * WordDisplay.fallSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, step);
        }
        
    }
}

public class TangramRotation : MonoBehaviour
{
    

    // Start is called before the first frame update
    void Start()
    {
        
    }
}


/// <summary>
/// UI handlers that forward slider, input and language choices to a TextToSpeech component on the
/// same object.
/// </summary>
public class test : MonoBehaviour
{
    private TextToSpeech tts;

    public Text speed;
    public Text pitch;

    public InputField inputText;

    public Slider speedSlider;
    public Slider pitchSlider;

    // Start is called before the first frame update
    void Start()
    {
        tts = GetComponent<TextToSpeech>();
    }

    public void ChangeLanguageUK()
    {
        tts.SetLanguage(TextToSpeech.Locale.UK);
    }

    public void ChangeLanguageUS()
    {
        tts.SetLanguage(TextToSpeech.Locale.US);
    }

    public void ChangeSpeed()
    {
        // The label is updated before the value is applied, so both always show the same slider
        // value.
        speed.text = speedSlider.value.ToString();
        tts.SetSpeed(speedSlider.value);
    }

    public void ChangePitch()
    {
        pitch.text = pitchSlider.value.ToString();
        tts.SetPitch(pitchSlider.value);
    }

    public void Speak()
    {
        tts.Speak(inputText.text);
    }

}
/// <summary>
/// Picks a horizontal title scale and, for some ratios, grid sizes, from the screen's
/// height-to-width ratio.
/// </summary>
public class TitleScale : MonoBehaviour
{
    public Transform target;
    public GridLayoutGroup slotLayout, bookLayout;
    
    public float ratio4To3, ratio3To2, ratio16To10, ratio16To9, ratio18To9;

    // Start is called before the first frame update
    void Start()
    {
        // The cast prevents integer division: 1920/1080 as integers would be 1, but as floats it
        // is about 1.78.
        float ratio = (float)Screen.height/Screen.width;
        // The threshold fields must be set in ascending order. Each "<" test sends a ratio equal
        // to a threshold into the next band up.
        if (ratio >= ratio4To3)
        {
            if (ratio < ratio3To2)
            {
                // 3 To 2
                target.localScale = new Vector3(1.32f, 1f, 1f);
                // Only the 3:2 band and the two tallest bands change the grid layouts; the other
                // bands change only the title's x scale.
                slotLayout.padding.top = 15;
                slotLayout.cellSize = new Vector2(180, 200);
                slotLayout.spacing = new Vector2(25,0);
                bookLayout.cellSize = new Vector2(140, 160);
                bookLayout.spacing = new Vector2(40,0);
            }
            else if (ratio < ratio16To10)
            {
                // 16 To 10 (1.6)
                target.localScale = new Vector3(1.18f, 1f, 1f);
            }
            else if (ratio < ratio16To9)
            {
                // 16 To 9 (1.777)
                target.localScale = new Vector3(1.1f, 1f, 1f);
            }
            else if (ratio < ratio18To9)
            {
                // 18 To 9
                target.localScale = new Vector3(1f, 1f, 1f);
                slotLayout.padding.top = 20;
                slotLayout.cellSize = new Vector2(160, 180);
                slotLayout.spacing = new Vector2(20,0);
                bookLayout.cellSize = new Vector2(130, 150);
                bookLayout.spacing = new Vector2(5,0);
            }
            else
            {
                // Catches every ratio at or above ratio18To9, giving the narrowest title and the
                // smallest cells.
                target.localScale = new Vector3(0.9f, 1f, 1f);
                slotLayout.padding.top = 35;
                slotLayout.cellSize = new Vector2(140, 160);
                slotLayout.spacing = new Vector2(10,0);
                bookLayout.cellSize = new Vector2(110, 130);
                bookLayout.spacing = new Vector2(5,0);
            }
            
        }
        else
        {
            // 4 To 3
            target.localScale = new Vector3(1.2f, 1f, 1f);
        }
    }
	
	
}
/// <summary>
/// Static unlock flags driven by achievements.
/// </summary>
public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Every flag starts true, and LoadAchievement only sets flags to true, so nothing in this
	/// class ever locks a feature.
	/// </summary>
	public static bool fairyUnlocked=true, archerUnlocked=true, timeUnlocked=true, bossUnlocked=true, mountUnlocked=true, freeUnlocked=true, syllabusUnlocked=true,eliteUnlocked=true;
	
	/// <summary>
	/// The array index decides which flag a completed achievement sets. Indices above 7 are
	/// ignored, and GameManager.instance.Refresh runs afterwards in every case.
	/// </summary>
	public void LoadAchievement(Achievement[] achievements)
	{
		for (int i = 0; i < achievements.Length; i++)
        {
            if (achievements[i].isCompleted)
            {
                // For example, a completed achievements[3] sets bossUnlocked.
                switch (i)
                {
                    case 0:
                        fairyUnlocked = true;
                        break;
                    case 1:
                        archerUnlocked = true;
                        break;
                    case 2:
                        timeUnlocked = true;
                        break;
                    case 3:
                        bossUnlocked = true;
                        break;
                    case 4:
                        mountUnlocked = true;
                        break;
					case 5:
						freeUnlocked = true;
						break;
					case 6:
						syllabusUnlocked = true;
						break;
					case 7:
						eliteUnlocked = true;
						break;
                }
            }
        }
        GameManager.instance.Refresh();
	}
	
	/// <summary>
	/// Counts the fairy, archer, time, boss and mount flags and adds one, so the result is between
	/// 1 and 6.
	/// </summary>
	public static int GetCount()
	{
		int count = 0;
		if (fairyUnlocked)
			count ++;
		if (archerUnlocked)
			count ++;
		if (timeUnlocked)
			count ++;
		if (bossUnlocked)
			count ++;
		if (mountUnlocked)
			count ++;
		
		return count + 1;
	}
	
}

/// <summary>
/// Static access point that also hides the premium button at start.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance = null;

    public GameObject myBtn_Premium;


    void Awake()
    {
        instance = this;
        // myBtn_Premium must be assigned in the Inspector, or Awake throws.
        myBtn_Premium.SetActive(false);
    }
}
/// <summary>
/// Scene-persistent singleton that simulates a video ad with a full-screen panel and a button.
/// </summary>
public class VideoAds : MonoBehaviour
{
    // Callback for video clip completion
    private Action AdsWatched;

    // Callback for video clip skip
    private Action AdsSkipped;

    // Callback for video clip initialization failure
    private Action AdsFailed;

    [SerializeField] private GameObject transparentBlocker;
    [SerializeField] private GraphicRaycaster raycaster;

    [SerializeField] private GameObject fakeVideoBg;
    [SerializeField] private Button fakeVideoButton;

    // The VideoAds that will be exposed to other classes
    public static VideoAds instance { get; private set; }

    /// <summary>
    /// The first instance survives scene loads. Any later copy destroys its whole GameObject, so
    /// components that share that object are lost too.
    /// </summary>
    void Awake()
    {
        // If no VideoAds exists yet, this becomes the instance
        if (instance == null)
        {
            instance = this;
            // Make this instance persistent across scenes
            DontDestroyOnLoad(this.gameObject);
        }
        // Else, if another VideoAds is already the instance, remove this one
        else if (instance != this)
        {
            // Destroy this instance to enforce the singleton pattern
            Destroy(this.gameObject);
        }
    }

    // Show ads method to be called anywhere
    public bool ShowAds(
        string _adsId,
        Action _AdsWatched
        )
    {
        // Shows the panel and waits for the button; _adsId is not used. It always returns true
        // before the ad is "watched", and _AdsWatched runs only when the button is clicked.
        Debug.Log("Video showads fake");
        this.raycaster.enabled = true;
        fakeVideoBg.SetActive(true);
        // On click, the handler hides the panel, disables the raycaster and removes every listener
        // on the button before invoking the callback. _AdsWatched must be non-null or the click
        // throws.
        fakeVideoButton.onClick.AddListener(() => 
            {
                this.raycaster.enabled = false;
                fakeVideoBg.SetActive(false);
                fakeVideoButton.onClick.RemoveAllListeners();
                _AdsWatched.Invoke();
            }
            );

        return true;
    }


}
