/*
 * Drives the main menu. It holds game settings as statics so they survive scene loads: mode,
 * grade, style, volumes, vibration, high scores, gold and the premium flag. Menu canvases are
 * shown or hidden to edit them. Awake registers the single instance and brings the UI in line with
 * that state through Refresh and RefreshOption. Button handlers set mode and grade and open the
 * matching panel; Play and TutorialMode then load a game scene that reads those statics back.
 * Prices, purchases and server scores come in through SetupPrice, Buy and LoadScore, which refresh
 * or overwrite that shared state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour{
    public GameObject tutorialButton;
    public LoadingTransition loadingTransition;
    public AchievementWindow controller;

    public SoundManager soundManager;
    public SpellEquip SyllabusEquip;
    public SyllabusUI syllabusUI;

    public AudioSource bgm, sfx;

    public Canvas MainMenu;
    public Canvas PremiumMenu;
    public Canvas Difficulty;
    public Canvas Option;
    public Canvas BasicPlay;
    public Canvas SyllabusPlay;
    public Canvas SyllabusDiff;
    public Canvas SyllabusLock;
    public Canvas SpellingPlay;
    public Canvas SpellingLock;
    public Canvas loadingScreen;
    public Canvas quitConfirm;
    public Canvas Credit;
    public Canvas messagePanel;

    public Button syllabusButton;
    public Button buySyllabusButton;
    public Button spellingButton;
    public Button buySpellingButton;
    public Button leftButton;
    public Button rightButton;
    public Button bgmOn;
    public Button bgmOff;
    public Button sfxOn;
    public Button sfxOff;
    public Button vibOn;
    public Button vibOff;
    public Button buyButton;

    public Image ageImage;
    public Sprite[] ageSprite;
    private Text gradeText;

    public Text syllabusText;
    public Text spellingText;
    public Text tutorialText;
    public Text socialText;

    public Text messageText;

    public Text syllabusScore;
    public Text spellingScore;

    public Text insText;

    public RectTransform spinner;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy only while it still points at this object, so
    /// destroying an older menu does not unset a newer one.
    /// </summary>
    public static GameManager instance;

    /// <summary>
    /// Bounds for Left and Right: grade wraps within syllabusMin..syllabusMax, both ends inclusive.
    /// </summary>
    private int syllabusMin;
    private int syllabusMax = 7;

    public static string[] difficultiesStr = new string[]{"easy", "normal", "hard"};
    /// <summary>
    /// mode picks the menu branch as set by the handlers below: 0 spelling bee, 1 syllabus, 2
    /// basic, 3 tutorial. grade is the column into level and otherHighscore. payday is added to
    /// every AddGold award.
    /// </summary>
    public static int mode = 2, grade = 0, stage = 1, style = 1, payday = 0;

    /// <summary>
    /// Static so the chosen volumes outlive scene loads; RefreshOption applies them to the audio
    /// sources.
    /// </summary>
    public static float bgmVolume = 0.2f, sfxVolume = 0.8f;

    private static int playerGold = 0;

    private static int basicHighscore = 0;
    /// <summary>
    /// Rows are mode 0 (spelling bee) and mode 1 (syllabus); columns are grades 0 to 8.
    /// </summary>
    private static int[,] otherHighscore = new int[2,9];

    /// <summary>
    /// Paired by index; each maxLen entry is at least its minLen entry.
    /// </summary>
    public static int[] minLen = new int[]{1, 1, 3, 4, 4, 6, 6, 8, 8, 10};
    public static int[] maxLen = new int[]{2, 3, 4, 6, 6, 8, 8, 10, 10, 11};
    /// <summary>
    /// Grade labels indexed [mode, grade]. The spelling-bee row ends with an empty entry, which
    /// SpellingBee never reaches because it caps grade at 7.
    /// </summary>
    private static string[,] level = new string[,]{{"1", "2", "3", "4", "5", "6", "7", "8", ""}, {"1", "2", "3", "4", "5", "6", "7", "8", "9"}};

    /// <summary>
    /// These two are set only by BuySyllabus and BuySpellingBee. Refresh and SpellingBee read
    /// spellingUnlocked, a separate flag.
    /// </summary>
    static bool syllabusUnlock = false, spellingUnlock = false;
    static bool spellingUnlocked = false;
    public static bool inGame = false;
    public static bool vibrateOn = true;

    /// <summary>
    /// Price text shown on the buy button while premium is not owned; set by SetupPrice.
    /// </summary>
    static string price = "";

    private bool quitPanelUp, optionPanelUp, playPanelUp, leadPanelUp, msgPanelUp;

    public List<LeaderboardManager.DataArray> scoreList;

    void Awake(){
        instance = this;
        payday = 0;

        // The loading transition is optional: it is looked up only when an object tagged Loading
        // exists.
        if(GameObject.FindGameObjectWithTag("Loading") != null){
            loadingTransition = GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingTransition>();
        }

        // Unlike the loading object, the achievement controller is looked up without a null check.
        controller = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementWindow>();
        // Runs in Awake so buttons and audio match the static state before the first frame.
        Refresh();
        RefreshOption();
    }

    void OnDestroy(){
        if(instance == this) instance = null;
    }

    void Start(){
        socialText.text = "Google Play";
        // Gold comes from the PlayerPrefs key "playerGold", defaulting to 0.
        playerGold = PlayerPrefs.GetInt("playerGold", 0);
    }

    /// <summary>
    /// Sets each mode button's look from the unlock flags. A button expects four children: two
    /// animated images (0 and 1), a label (2) and an overlay (3) shown only while locked. Locked
    /// buttons are tinted 40% grey with their animations stopped.
    /// </summary>
    public void Refresh(){

        if(Tutorial.freeUnlocked){
            tutorialButton.SetActive(false);
        }else{
            tutorialButton.SetActive(true);
            // Shows tutorial progress out of six, e.g. "3/6".
            tutorialText.text = Tutorial.GetCount() + "/6";
        }


        if(Tutorial.syllabusUnlocked){
            syllabusButton.interactable = true;
            syllabusButton.transform.GetChild(0).GetComponent<Image>().color = new Color(1f,1f,1f);
            syllabusButton.transform.GetChild(0).GetComponent<Animator>().enabled = true;

            syllabusButton.transform.GetChild(1).GetComponent<Image>().color = new Color(1f,1f,1f);
            syllabusButton.transform.GetChild(1).GetComponent<Animator>().enabled = true;

            syllabusButton.transform.GetChild(2).GetComponent<Text>().color = new Color(1f,1f,1f);
            syllabusButton.transform.GetChild(3).gameObject.SetActive(false);
        }else{
            syllabusButton.transform.GetChild(0).GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
            syllabusButton.transform.GetChild(0).GetComponent<Animator>().enabled = false;

            syllabusButton.transform.GetChild(1).GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
            syllabusButton.transform.GetChild(1).GetComponent<Animator>().enabled = false;

            syllabusButton.transform.GetChild(2).GetComponent<Text>().color = new Color(0.4f,0.4f,0.4f);
            syllabusButton.transform.GetChild(3).gameObject.SetActive(true);
        }

        if(spellingUnlocked){
            spellingButton.interactable = true;
            spellingButton.transform.GetChild(0).GetComponent<Image>().color = new Color(1f,1f,1f);
            spellingButton.transform.GetChild(0).GetComponent<Animator>().enabled = true;

            spellingButton.transform.GetChild(1).GetComponent<Image>().color = new Color(1f,1f,1f);
            spellingButton.transform.GetChild(1).GetComponent<Animator>().enabled = true;

            spellingButton.transform.GetChild(2).GetComponent<Text>().color = new Color(1f,1f,1f);
            spellingButton.transform.GetChild(3).gameObject.SetActive(false);

            // With premium owned, the buy button is disabled and reads PURCHASED; otherwise it
            // shows the stored price.
            buyButton.interactable = false;
            buyButton.GetComponentInChildren<Text>().text = "PURCHASED";

        }else{
            spellingButton.transform.GetChild(0).GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
            spellingButton.transform.GetChild(0).GetComponent<Animator>().enabled = false;

            spellingButton.transform.GetChild(1).GetComponent<Image>().color = new Color(0.4f,0.4f,0.4f);
            spellingButton.transform.GetChild(1).GetComponent<Animator>().enabled = false;

            spellingButton.transform.GetChild(2).GetComponent<Text>().color = new Color(0.4f,0.4f,0.4f);
            spellingButton.transform.GetChild(3).gameObject.SetActive(true);

            buyButton.interactable = true;
            buyButton.GetComponentInChildren<Text>().text = price;
        }

        // Called last, so a purchase flagged just before it suppresses the banner request.
        LoadAds();
    }

    /// <summary>
    /// Stores the price and refreshes so the buy button label picks it up at once.
    /// </summary>
    public void SetupPrice(string prices){
        price = prices;
        Refresh();
    }

    public void LoadAds(){
        // A banner is requested only when the ad object exists, the player has no premium, and no
        // banner is loaded yet.
        if((AdMobAds.instance != null) && !GameManager.spellingUnlocked && !AdMobAds.bannerLoaded){
            AdMobAds.instance.LoadAds();
        }
    }

    public void ShowMessage(string str){
        // Toggles, so a second call hides the panel; the text is replaced either way.
        msgPanelUp = !msgPanelUp;
        messageText.text = str;
        messagePanel.gameObject.SetActive(msgPanelUp);
    }

    public void Quit(){
        // Toggles the quit confirmation and plays the open or close sound to match.
        quitPanelUp = !quitPanelUp;
        if(quitPanelUp) soundManager.ButtonSound();
        else soundManager.CloseSound();
        quitConfirm.gameObject.SetActive(quitPanelUp);
    }

    public void Exit(){
        Application.Quit();
    }

    public void ClearScore(){
        // Deletes every PlayerPrefs key, including playerGold, not just scores.
        PlayerPrefs.DeleteAll();
    }

    public void Play(){
        // Removes the banner before loading the scene "Test"; inGame marks that a game is running.
        AdMobAds.instance.RemoveBanner();
        inGame = true;
        StartCoroutine(SceneManage.instance.LoadScene("Test"));
    }

    public void TutorialMode(){
        AdMobAds.instance.RemoveBanner();
        // Mode 3 marks the tutorial. The button is disabled so the tutorial cannot be started
        // twice while the scene loads.
        mode = 3;
        tutorialButton.GetComponent<Button>().interactable = false;
        inGame = true;
        StartCoroutine(SceneManage.instance.LoadScene("Test_Tutorial"));
    }

    public void Premium(){
        soundManager.ButtonSound();
        playPanelUp = true;

        PremiumMenu.gameObject.SetActive(true);
    }

    public void ProcessPurchase(){
        // Purchasing needs a linked account; otherwise the message panel says why.
        if(LoginManager.linked)
            GetComponent<Purchaser>().BuyNonConsumable();
        else ShowMessage("Connect your Google Play account to purchase!");
    }

    /// <summary>
    /// Grants premium and does nothing when not linked. It sets the flag locally and sends it to
    /// the server under the current player name. It then refreshes the buttons, drops the banner
    /// and closes open panels through Back.
    /// </summary>
    public void Buy(){
        if(LoginManager.linked){
            spellingUnlocked = true;
            StartCoroutine(SQLManager.instance.CoSetPremium(NameChecker.instance.GetPlayerName(), "true"));

            Refresh();
            AdMobAds.instance.RemoveBanner();
            Back();
        }
    }

    public void Basic(){
        playPanelUp = true;
        mode = 2;
        style = 2;
        BasicPlay.gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens the syllabus panel for grades 0 to 8 when the tutorial has unlocked syllabus;
    /// otherwise it opens the lock panel. The label and high score shown are those of the first
    /// grade in range.
    /// </summary>
    public void Syllabus1(){
        playPanelUp = true;
        if(Tutorial.syllabusUnlocked){
            mode = 1; style = 2;
            syllabusMin = 0;
            syllabusMax = 8;
            ageImage.sprite = ageSprite[0];

            SyllabusPlay.gameObject.SetActive(true);
            grade = syllabusMin;
            gradeText = syllabusText;
            gradeText.text = level[mode, syllabusMin];
            syllabusScore.text = otherHighscore[mode, syllabusMin].ToString();
        }else{
            SyllabusLock.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Syllabus2 and Syllabus3 skip the unlock check, use style 1 and narrow the grade range, to
    /// 2..5 and 6..8, each with its own age picture.
    /// </summary>
    public void Syllabus2(){
        playPanelUp = true;
        mode = 1; style = 1;
        syllabusMin = 2;
        syllabusMax = 5;
        ageImage.sprite = ageSprite[1];

        SyllabusPlay.gameObject.SetActive(true);
        grade = syllabusMin;
        gradeText = syllabusText;
        gradeText.text = level[mode, syllabusMin];
        syllabusScore.text = otherHighscore[mode, syllabusMin].ToString();
    }

    public void Syllabus3(){
        playPanelUp = true;
        mode = 1; style = 1;
        syllabusMin = 6;
        syllabusMax = 8;
        ageImage.sprite = ageSprite[2];

        SyllabusPlay.gameObject.SetActive(true);
        grade = syllabusMin;
        gradeText = syllabusText;
        gradeText.text = level[mode, syllabusMin];
        syllabusScore.text = otherHighscore[mode, syllabusMin].ToString();
    }

    /// <summary>
    /// Spelling bee uses row 0 of level and otherHighscore, grades 0 to 7. Without premium the lock
    /// panel opens instead.
    /// </summary>
    public void SpellingBee(){
        playPanelUp = true;
        if(spellingUnlocked){
            mode = 0; style = 0;
            syllabusMin = 0;
            syllabusMax = 7;

            SpellingPlay.gameObject.SetActive(true);
            grade = syllabusMin;
            gradeText = spellingText;
            gradeText.text = level[mode, syllabusMin];
            spellingScore.text = otherHighscore[mode, syllabusMin].ToString();
        }else{
            SpellingLock.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Swaps the main menu for the premium panel and flips the interactable states of the syllabus
    /// and buy buttons.
    /// </summary>
    public void BuySyllabus(){
        syllabusUnlock = true;

        MainMenu.gameObject.SetActive(false);
        PremiumMenu.gameObject.SetActive(true);

        syllabusButton.interactable = true;
        buySyllabusButton.interactable = false;
        PremiumMenu.GetComponentInChildren<Text>().text = "You have unlocked Syllabus mode !";
    }

    public void BuySpellingBee(){
        spellingUnlock = true;

        MainMenu.gameObject.SetActive(false);
        PremiumMenu.gameObject.SetActive(true);

        spellingButton.interactable = true;
        buySpellingButton.interactable = false;
        PremiumMenu.GetComponentInChildren<Text>().text = "You have unlocked Spelling Bee mode !";
    }

    /// <summary>
    /// Closes every sub-panel and resets mode and grade to basic defaults, so a later Play without
    /// a new choice starts in basic mode at grade 0.
    /// </summary>
    public void Back(){
        playPanelUp = false;
        mode = 2;
        grade = 0;

        soundManager.CloseSound();

        BasicPlay.gameObject.SetActive(false);
        SyllabusPlay.gameObject.SetActive(false);
        SyllabusDiff.gameObject.SetActive(false);
        SyllabusEquip.gameObject.SetActive(false);
        SyllabusLock.gameObject.SetActive(false);
        SpellingPlay.gameObject.SetActive(false);
        SpellingLock.gameObject.SetActive(false);
        PremiumMenu.gameObject.SetActive(false);
        Credit.gameObject.SetActive(false);
        messagePanel.gameObject.SetActive(false);
        msgPanelUp = false;
    }

    public void Next(){
        MainMenu.gameObject.SetActive(false);
        Difficulty.gameObject.SetActive(false);
    }

    /// <summary>
    /// Steps to the previous grade and wraps to syllabusMax below syllabusMin; with range 2..5,
    /// Left from 2 goes to 5. gradeText is assigned only by Syllabus1/2/3 and SpellingBee, so one
    /// of them must run first.
    /// </summary>
    public void Left(){
        grade--;
        if(grade < syllabusMin) grade = syllabusMax;
        gradeText.text = level[mode, grade];

        // In syllabus mode the age picture follows the grade band (0–1, 2–5, 6–8). Any other mode
        // updates the spelling score instead.
        if(mode == 1){
            if(grade <= 1 && grade >= 0){
                ageImage.sprite = ageSprite[0];
            }else if(grade <= 5 && grade >= 2){
                ageImage.sprite = ageSprite[1];
            }else if(grade <= 8 && grade >= 6){
                ageImage.sprite = ageSprite[2];
            }

            syllabusScore.text = otherHighscore[mode, grade].ToString();
        } else{
            spellingScore.text = otherHighscore[mode, grade].ToString();
        }
    }

    /// <summary>
    /// Mirrors Left: above syllabusMax it wraps to syllabusMin, so in range 6..8, Right from 8 goes
    /// to 6.
    /// </summary>
    public void Right(){
        grade++;
        if(grade > syllabusMax) grade = syllabusMin;
        gradeText.text = level[mode, grade];

        if(mode == 1){
            if(grade <= 1 && grade >= 0){
                ageImage.sprite = ageSprite[0];
            }else if(grade <= 5 && grade >= 2){
                ageImage.sprite = ageSprite[1];
            }else if(grade <= 8 && grade >= 6){
                ageImage.sprite = ageSprite[2];
            }

            syllabusScore.text = otherHighscore[mode, grade].ToString();
        } else{
            spellingScore.text = otherHighscore[mode, grade].ToString();
        }
    }

    public void OptionMenu(){
        optionPanelUp = true;
        Option.gameObject.SetActive(true);
    }

    public void AchievementMenu(){
        controller.Open();
    }

    public void OpenLeaderboard(){
        leadPanelUp = true;
        GetComponent<LeaderboardManager>().OpenLeaderboard();
    }

    public void CloseLeaderboard(){
        leadPanelUp = false;
        GetComponent<LeaderboardManager>().CloseLeaderboard();
    }

    public void Ok(){
        soundManager.CloseSound();
        optionPanelUp = false;

        Option.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the stored volumes to the audio sources and shows exactly one icon of each on/off
    /// pair. An icon reads on when its volume is above zero or vibration is enabled.
    /// </summary>
    public void RefreshOption(){
        bgm.volume = bgmVolume;
        sfx.volume = sfxVolume;

        if(sfxVolume > 0){
            sfxOn.gameObject.SetActive(true);
            sfxOff.gameObject.SetActive(false);
        }else{
            sfxOn.gameObject.SetActive(false);
            sfxOff.gameObject.SetActive(true);
        }

        if(bgmVolume > 0){
            bgmOn.gameObject.SetActive(true);
            bgmOff.gameObject.SetActive(false);
        }else{
            bgmOn.gameObject.SetActive(false);
            bgmOff.gameObject.SetActive(true);
        }

        if(vibrateOn){
            vibOn.gameObject.SetActive(true);
            vibOff.gameObject.SetActive(false);
        }else{
            vibOn.gameObject.SetActive(false);
            vibOff.gameObject.SetActive(true);
        }
    }

    public void CreditPanel(){
        soundManager.ButtonSound();
        playPanelUp = true;
        Credit.gameObject.SetActive(true);
    }

    public void RateUs(){
        soundManager.ButtonSound();
        // Opens the game's store listing through the market URI scheme.
        Application.OpenURL("market://details?id=com.Telrera.SpellMaster"); 
    }


    public void SFXVol(){
        // Toggles between mute and a fixed level. Only the audio source is updated here; the icon
        // pair is set by RefreshOption.
        if(sfxVolume > 0)
            sfxVolume = 0;
        else
            sfxVolume = 0.8f;

        sfx.volume = sfxVolume;
    }

    public void BGMVol(){
        // Unmuting sets 0.4, not the starting 0.2.
        if(bgmVolume > 0)
            bgmVolume = 0;
        else
            bgmVolume = 0.4f;

        bgm.volume = bgmVolume;
    }

    public void VibrationToggle(){
        vibrateOn = !vibrateOn;
    }

    public static int GetBasicScore(){
        return basicHighscore;
    }

    /// <summary>
    /// Indexed by the current mode and grade, so callers need mode 0 or 1 and a grade in 0..8.
    /// </summary>
    public static int GetOtherScore(){
        return otherHighscore[mode, grade];
    }

    public static bool GetSpelling(){
        return spellingUnlocked;
    }


    public static void SetBasicScore(int score){
        basicHighscore = score;
    }

    public static void SetOtherScore(int score){
        otherHighscore[mode, grade] = score;
    }

    public void SetSpelling(bool premium){
        spellingUnlocked = premium;
    }

    /// <summary>
    /// The first entry's first value is a gate: the rest are read only when it is above zero. Each
    /// later entry holds an id and a score. The id splits into row id / 9 and column id % 9, so id
    /// 10 writes its score to [1, 1] (syllabus, grade 1).
    /// </summary>
    public void LoadScore(){
        if(Convert.ToInt32(scoreList[0].data[0]) > 0){
            for(int i = 1; i < scoreList.Count; i++){
                int scoreId = Convert.ToInt32(scoreList[i].data[0]);
                otherHighscore[scoreId / 9, scoreId % 9] = Convert.ToInt32(scoreList[i].data[1]);
            }
        }
    }

    /// <summary>
    /// Clears scores and premium in memory only; gold and PlayerPrefs stay as they are.
    /// </summary>
    public void ResetData(){
        basicHighscore = 0;
        spellingUnlocked = false;

        for(int j = 0; j < 2; j++){
            for(int i = 0; i < 9; i++){
                otherHighscore[j,i] = 0;
            }
        }
    }

    /// <summary>
    /// First step of syllabus entry: opens the difficulty panel at grade 0. SyllabusB then takes
    /// the chosen difficulty.
    /// </summary>
    public void SyllabusA(){
        playPanelUp = true;
        if(Tutorial.syllabusUnlocked){
            mode = 1; style = 2;
            SyllabusDiff.gameObject.SetActive(true);
            grade = 0;
        }else{
            SyllabusLock.gameObject.SetActive(true);
        }
    }

    public void SyllabusB(int difficulty){
        grade = difficulty;

        // The letter range grows by three per difficulty: difficulty 0 gives 3 to 5 letters,
        // difficulty 1 gives 6 to 8.
        insText.text = "Master the basics with words from " + (3+grade*3) + " letters to " + (5+grade*3) + " letters!";
        syllabusUI.SetDisplay();
        SyllabusPlay.gameObject.SetActive(true);
        SyllabusDiff.gameObject.SetActive(false);
    }

    public void SpellSelect(){
        AdMobAds.instance.RemoveBanner();
        // The equip display is refreshed before it is shown, so it matches the current state.
        SyllabusEquip.RefreshDisplay();
        SyllabusPlay.gameObject.SetActive(false);
        SyllabusEquip.gameObject.SetActive(true);
    }

    /// <summary>
    /// Positive awards are multiplied by five, others pass through unchanged, and payday is added
    /// either way. With payday 0, AddGold(10) adds 50 and AddGold(-3) subtracts 3.
    /// </summary>
    public static void AddGold(int amount){
        if(amount > 0)
            amount *= 5;

        playerGold += amount + payday;
    }

    public static int GetGold(){
        return playerGold;
    }

    public void Cheat(){
        // Goes through the normal award path, so it adds 5000 gold plus payday.
        AddGold(1000);
    }
}
