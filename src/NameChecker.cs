/*
 * Manages the player's name. It loads the name from PlayerPrefs or, when Google Play is linked,
 * from the linked-account row; otherwise it shows the registration content. CheckName validates
 * input before RegistName stores the name and creates the server rows. playerName and registered
 * are static, so they outlast this component.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NameChecker : MonoBehaviour
{
    [System.Serializable]
    public class ProfanityWord
    {
        public string word;
    }

    /// <summary>
    /// Loaded only when the registration content is shown; CheckProfanity relies on that.
    /// </summary>
    private ProfanityWord[] profanityList;
    public List<LeaderboardManager.DataArray> playerDataList = null;
    public List<LeaderboardManager.DataArray> nameList = null;
    public List<LeaderboardManager.DataArray> achievementList = null;
    public List<LeaderboardManager.DataArray> linkedName = null;

    public static bool registered = false;
    public Text errorText;
    public Text nameText;
    public Canvas welcomeCanvas;
    public GameObject content;

    AchievementController controller;
    public bool playerLink;

    public static NameChecker instance;
    static string playerName = null;

    void Start()
    {
        instance = this;
        controller = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();

        if (!registered)
        {
            StartCoroutine(SQLManager.instance.CoGetNameList());
        }

        if (PlayerPrefs.HasKey("playerName"))
        {
            playerName = PlayerPrefs.GetString("playerName");
        }

        if (PlayerPrefs.HasKey("playerLink"))
        {
            playerLink = System.Convert.ToBoolean(PlayerPrefs.GetInt("playerLink"));
        }

        InitializeName();
    }

    public void InitializeName()
    {
        // The linked account's row comes with CoGetLinkAccount, which calls this again.
        if (LoginManager.linked && linkedName.Count > 0)
        {
            // A zero here leads either to linking the local name or to asking for a name; any
            // other value takes the stored name from linkedName[1].
            if (System.Convert.ToInt32(linkedName[0].data[0]) == 0)
            {
                // A single space is what CheckName stores after a server error, so such a name is
                // not linked.
                if (playerName != null && playerName != " " && !playerLink)
                {
                    StartCoroutine(SQLManager.instance.CoSetLinkAccount(Social.localUser.id, playerName));
                    playerLink = true;
                    PlayerPrefs.SetInt("playerLink",1);
                }
                else
                {
                    profanityList = JsonArray<ProfanityWord>.GetJsonArray("JsonData/SwearWords");
                    content.SetActive(true);
                }
            }
            else
            {
                registered = true;
                playerName = linkedName[1].data[0];
                playerLink = true;
                PlayerPrefs.SetString("playerName", playerName);
                PlayerPrefs.SetInt("playerLink", 1);

                SetName(playerName);

                content.SetActive(false);
                PlayerPrefs.Save();
            }
        }
        else if (!registered)
        {
            // Without a link, a saved name marks a returning player, who is registered and whose
            // server data is loaded.
            if (PlayerPrefs.HasKey("playerName"))
            {
                registered = true;
                playerName = PlayerPrefs.GetString("playerName");
                playerLink = System.Convert.ToBoolean(PlayerPrefs.GetInt("playerLink"));

                SetName(playerName);

                content.SetActive(false);
                PlayerPrefs.Save();
            }
            else
            {
                profanityList = JsonArray<ProfanityWord>.GetJsonArray("JsonData/SwearWords");
                content.SetActive(true);
            }
        }
        else
        {
            content.SetActive(false);
        }
    }

    public void SetName(string playerName)
    {
        StartCoroutine(SQLManager.instance.CoGetPlayer(playerName));
        StartCoroutine(SQLManager.instance.CoGetAchievement(playerName));
        StartCoroutine(SQLManager.instance.CoGetScore(playerName));
    }

    public void CheckName(InputField input)
    {
        // Checks run in order and stop at the first failure. Names are compared in uppercase, so
        // "Bob" and "BOB" count as the same name.
        if (input.text == string.Empty)
        {
            errorText.text = "Name cannot be empty!";
            errorText.gameObject.SetActive(true);
        }
        else if (input.text.Contains(" "))
        {
            errorText.text = "Space is not allowed!";
            errorText.gameObject.SetActive(true);
        }
        else if (CheckProfanity(input.text.ToUpper()))
        {
            errorText.text = "Profanity is not allowed!";
            errorText.gameObject.SetActive(true);
        }
        else if (CheckNameList(input.text.ToUpper()))
        {
            errorText.text = "This name is already in use!";
            errorText.gameObject.SetActive(true);
        }
        else if (SQLManager.instance.errorText == null)
        {
            RegistName(input);
        }
        else
        {
            // On a server error the name becomes a single space and the name list is fetched
            // again.
            playerName = " ";
            StartCoroutine(SQLManager.instance.CoGetNameList());
        }
    }

    public void RegistName(InputField input)
    {
        playerName = input.text.ToUpper();

        PlayerPrefs.SetString("playerName", playerName);
        StartCoroutine(SQLManager.instance.CoSetPlayer(playerName, "false", 0));

        if (LoginManager.linked)
        {
            playerLink = true;
            PlayerPrefs.SetInt("playerLink", 1);
            StartCoroutine(SQLManager.instance.CoSetLinkAccount(Social.localUser.id, playerName));

            // Only a linked new player resets the local game and achievement data.
            GameManager.instance.ResetData();
            controller.ResetData();
        }
        else
        {
            playerLink = false;
            PlayerPrefs.SetInt("playerLink", 0);
        }

        nameText.text = playerName;
        welcomeCanvas.gameObject.SetActive(true);
        content.gameObject.SetActive(false);


        // The new player gets one server achievement row for each controller entry and 18 score
        // slots, all starting at 0.
        for (int i = 0; i < controller.achievements.Length; i++)
        {
            StartCoroutine(SQLManager.instance.CoSetAchievement(playerName, i, 0, "false"));
        }

        for (int i = 0; i < 18; i++)
        {
            StartCoroutine(SQLManager.instance.CoSetScore(playerName, i, 0));
        }
    }

    public bool CheckProfanity(string name)
    {
        foreach (ProfanityWord entry in profanityList)
        {
            // Substring match in uppercase: a name containing any listed word anywhere fails.
            if (name.Contains(entry.word.ToUpper()))
            {
                return true;
            }
        }

        return false;
    }

    public bool CheckNameList(string name)
    {
        //start 1 to neglect column
        for (int i = 1; i < nameList.Count; i++)
        {
            if (name == nameList[i].data[0])
            {
                return true;
            }
        }

        return false;
    }

    public void UpdateAchievement()
    {
        controller.LoadAchievements(achievementList);
    }

    public void UpdatePlayerData()
    {
        // Row 1, column 0 is the spelling flag and column 1 the basic score; Convert throws if
        // they are not a boolean string and an integer.
        GameManager.instance.SetSpelling(System.Convert.ToBoolean(playerDataList[1].data[0]));

        GameManager.SetBasicScore(System.Convert.ToInt32(playerDataList[1].data[1]));

        UpdateAchievement();

        GameManager.instance.Refresh();
    }

    public void RegisterFinish()
    {
        // Once registered is set, later InitializeName calls keep the content hidden.
        registered = true;
        welcomeCanvas.gameObject.SetActive(false);

        GameManager.instance.ShowMessage("Connect your Google Play account to record high scores and be eligible for the leaderboard!");
    }

    public string GetPlayerName()
    {
        return playerName;
    }
}
