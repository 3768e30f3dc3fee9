/*
 * Tracks a run's score, lost hearts, word-count progress and distance, and draws them on the HUD
 * and the end-of-run summary. Scoring calls raise newScore at once, while AddScore animates the
 * shown score after a delay. CheckScore and UpdateThreshold move the stage and its ten-word
 * progress window. Over computes accuracy, stars and high-score saving, then starts count-up
 * animations. Restart resets a whole run, and Continue resets only hearts and combo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it is shared across instances; Restart and Continue set it back to 1.
	/// </summary>
	public static float comboMultiplier = 1f;
    /// <summary>
    /// Counts lost hearts, not remaining ones: 0 is full health and 3 is none, so the label shows 3
    /// minus this.
    /// </summary>
    public int health;
    /// <summary>
    /// The value on screen, which lags behind newScore while AddScore animates; newScore is the
    /// real total that Over reads.
    /// </summary>
    public int score;
    public int newScore;

    /// <summary>
    /// Counts for three word lengths, not incremented in this class; Over multiplies each by its
    /// word length and Restart zeroes them.
    /// </summary>
    public static int[] sylScore = new int[3];

    private int distance;
    public int wordCount;
    public int lastWordCount;
    public Slider progress;
    public Text scoreDisplay;
    public Text endScore;
    public Text endText;
    public Text[] powerText;
    public Text currentStage;
    public Text nextStage;
    public Text stageNumber;
    public Text accText;
    public Text comboText;
    public Text healthText;
    public Text distanceText;
    public GameObject scoreBanner;
    public ShakeTrigger trigger;
    public Image[] starImage;
    public Image[] hearts;
    public WordManager wordManager;
    public SoundManager soundManager;
    public ParticleSystem gainHealthParticle;
    public ParticleSystem gainHealthParticle2;
    string[] starMessages = new string[5]{"Incredible !", "Amazing !", "Fantastic !", "Spectacular !", "Extraordinary !"};

    private Coroutine adding;
    private WaitForSeconds wait05 = new WaitForSeconds(0.5f);
    private WaitForSeconds wait1 = new WaitForSeconds(1f);
    private WaitForSeconds wait2_5 = new WaitForSeconds(2.5f);
    private Color black = new Color(0f, 0f, 0f);

    public int prevStage = 1;
    private int bossMultiplier = 1;
    public int nextWordCount = 10;
    /// <summary>
    /// Static so other scripts can read the rating Over sets; it is 1 to 5 after Over and 0 after
    /// Restart or Continue.
    /// </summary>
    public static int star;
    public Color[] difficultiesColor;
    private int highScore;

    [Header("Syllabus")]
    public Text difficultiesText;
    public Text word1Text;
    public Text word2Text;
    public Text word3Text;
    public Text score1Text;
    public Text score2Text;
    public Text score3Text;
    public Text endDistanceText;
    public Text multiplierText;
    public Text totalText;

    void Start()
    {
        health = 0;
        score = 0;
        distance = 0;
        Refresh();
        CheckScore();
        LoadPlayerProgress();
        StartCoroutine(CountDistance());
    }

	/// <summary>
	/// Redraws score, heart count and spell charges from the current fields. Hearts below health
	/// fade out and the rest fade in: with health 1, heart 0 fades out, hearts 1 and 2 fade in, and
	/// the label reads 2.
	/// </summary>
	public void Refresh()
	{
		scoreDisplay.text = score.ToString();
        healthText.text = (3-health).ToString();

        for(int i = 0; i < health; i++)
        {
            StartCoroutine(Fade(hearts[i], false));
        }

        for(int i = 2; i >= health; i--)
        {
            StartCoroutine(Fade(hearts[i], true));
        }

        for(int i = 0; i < 4; i++)
        {
            // Slots holding -1 are empty and keep their old text.
            if(SpellManager.instance.activeSpell[i] != -1)
            {
                powerText[i].text = SpellManager.instance.GetSpellFromSlot(i).amount.ToString();
            }
        }
	}

	/// <summary>
	/// The stage advances when wordCount reaches 10, 20, 30 and so on. Once it is ahead of
	/// prevStage a boss starts, and prevStage catches up only in UpdateThreshold.
	/// </summary>
	public void CheckScore()
    {
        if(wordCount >= 10)
        {
            if(wordCount % 10 == 0)
            {
                GameManager.stage++;
            }
        }

        if(prevStage < GameManager.stage)
            wordManager.StartBoss();
    }

    public void UpdateThreshold()
    {
        // Shows the stage just finished before prevStage is overwritten, then slides the progress
        // window up by ten: the first call moves it from 0 to 10 to 10 to 20.
        stageNumber.text = prevStage.ToString();
        prevStage = GameManager.stage;
        currentStage.text = (GameManager.stage-1).ToString();
        nextStage.text = (GameManager.stage+1).ToString();
        lastWordCount = nextWordCount;
        progress.value = 0f;
        nextWordCount += 10;
    }

    /// <summary>
    /// Snapshots newScore when started, so overlapping calls each animate their own range. After a
    /// one-second wait it counts from target minus amount up to target over half a second; with
    /// newScore 300 and amount 100 the label runs 200 to 300.
    /// </summary>
    public IEnumerator AddScore(int amount)
    {
        int targetScore = newScore;
        yield return wait1;
        int start = targetScore - amount;
        for(float timer = 0; timer < 0.5f; timer += Time.deltaTime)
        {
            float fraction = timer / 0.5f;
            score = (int)Mathf.Lerp(start, targetScore, fraction);
            Refresh();
            yield return null;
        }
        score = targetScore;
        Refresh();
    }

    IEnumerator IncrementProgress()
    {
        // Fraction through the current window: with lastWordCount 10, nextWordCount 20 and
        // wordCount 15 the slider reads 0.5.
        progress.value = (float)(wordCount - lastWordCount) / (float)(nextWordCount - lastWordCount);
        yield return null;
    }

    public void IncrementScore(int amount, float multiplier)
    {
        // The product is truncated, so 15 times 1.5 adds 22.
        newScore += (int)(amount * multiplier);
        StartCoroutine(AddScore((int)(amount * multiplier)));
        StartCoroutine(IncrementProgress());
    }

    /// <summary>
    /// Restores one heart when any is lost, fading in the heart at the new health index: health 2
    /// becomes 1 and hearts[1] reappears.
    /// </summary>
    public void GainHealth()
    {
        if(health > 0)
        {
            health--;
            gainHealthParticle.Play();
            gainHealthParticle2.Play();
            soundManager.HpGainSound();
            StartCoroutine(Fade(hearts[health], true));
            healthText.text = (3-health).ToString();
        }
    }

    public void IncrementHealth(int amount)
    {
        health += amount;
        if(health > 3)
            health = 3;
        Refresh();
        wordManager.CheckHealth();
    }

    /// <summary>
    /// Steps alpha by 0.1 each frame from its current value until it passes 1.1 or -0.1, so a full
    /// fade takes about eleven frames; the colour is forced to white.
    /// </summary>
    IEnumerator Fade(Image target, bool fadeIn)
    {
        if(fadeIn)
        {
            float alpha = target.color.a;
            while (alpha < 1.1)
            {
                target.color = new Color(1, 1, 1, alpha);
                yield return null;
                alpha += 0.1f;
            }
        }
        else
        {
            float alpha = target.color.a;
            while (alpha > -0.1)
            {
                target.color = new Color(1, 1, 1, alpha);  
                yield return null;
                alpha -= 0.1f;
            }
        }
    }

    /// <summary>
    /// After the delay, counts the label from 0 up to value over one second. It shows truncated
    /// whole numbers, or with acc two decimals and a percent sign, then writes the exact value.
    /// </summary>
    IEnumerator SummaryDisplay(Text target, float value, float interval, bool acc)
    {
        // Lets the summary panel appear before counting starts.
        yield return wait2_5;

        float temp = 0;
        float start = 0;

        for(float timer = 0; timer < 1; timer += Time.deltaTime)
        {
            float fraction = timer / 1f;
            if(!acc)
            {
                temp = (int)Mathf.Lerp(start, value, fraction);
                target.text = temp.ToString();
            }
            else
            {
                temp = Mathf.Lerp(start, value, fraction);
                target.text = temp.ToString("F2") + "%";
            }
            yield return null;
        }

        if(!acc)
        {
            target.text = value.ToString();
        }
        else
        {
            target.text = value.ToString("F2") + "%";
        }
    }

    public void Over()
    {
        float accuracy;

        // Correct over typed words as a percentage; no typed words gives 0 rather than dividing by
        // zero.
        if(wordManager.typedCount == 0)
            accuracy = 0;
        else
            accuracy = ((float)wordManager.correctCount / (float)wordManager.typedCount) * 100f;

        if(GameManager.mode == 1)
        {
            // Word lengths rise by three per grade: grade 1 gives 6, 7 and 8 letters.
            int[] wordLength = new int[3] { 3+GameManager.grade*3, 4+GameManager.grade*3, 5+GameManager.grade*3 };
            int[] wordScore = new int[3] { sylScore[0] * wordLength[0], sylScore[1] * wordLength[1], sylScore[2] * wordLength[2] };
            int total = 0;

            // Only Syllabus A's grades 0 to 2 have a difficulty to show.
            if(GameManager.grade < GameManager.difficultiesStr.Length)
            {
                difficultiesText.text = GameManager.difficultiesStr[GameManager.grade];
                difficultiesText.color = difficultiesColor[GameManager.grade];
            }
            word1Text.text = wordLength[0].ToString() + " LETTER WORD";
            word2Text.text = wordLength[1].ToString() + " LETTER WORD";
            word3Text.text = wordLength[2].ToString() + " LETTER WORD";
            score1Text.text = wordScore[0].ToString();
            score2Text.text = wordScore[1].ToString();
            score3Text.text = wordScore[2].ToString();
            multiplierText.text = "X" + bossMultiplier.ToString();
            endDistanceText.text = distance.ToString();

            for (int i = 0; i < 3; i++)
            {
                total += wordScore[i];
            }

            // For example, counts 2, 1, 0 at grade 0 give 6 + 4 + 0 = 10; times distance 40 and
            // multiplier 2 that is 800. This total is only displayed and does not change newScore.
            total *= distance * bossMultiplier;
            totalText.text = total.ToString();

            SpellManager.instance.SaveSpell();
        }
        // Every mode keeps its high score: modes 2 and up on the leaderboard, the others under
        // their score id.
        {
            // A new best shows the banner and arms ShakeTrigger; it is saved only when
            // LoginManager.linked is set.
            if(newScore > highScore)
            {
                scoreBanner.SetActive(true);
                trigger.canPlay = true;
                highScore = newScore;
                if(LoginManager.linked)
                {
                    SavePlayerProgress();
                    // The score id packs mode and grade as mode*9 + grade, so mode 1 grade 4 is
                    // 13.
                    if(GameManager.mode >= 2)
                        StartCoroutine(SQLManager.instance.CoSetLeaderboard(NameChecker.instance.GetPlayerName(), highScore));
                    else
                        StartCoroutine(SQLManager.instance.CoSetScore(NameChecker.instance.GetPlayerName(), GameManager.mode*9 + GameManager.grade, highScore));
                }
            }
            else
                scoreBanner.GetComponent<ShakeTrigger>().canPlay = false;
        }

        PlayerPrefs.SetInt("playerGold", GameManager.GetGold());
        StartCoroutine(SummaryDisplay(endScore, newScore, 1, false));
        StartCoroutine(SummaryDisplay(accText, accuracy, 0.01f, true));
        StartCoroutine(SummaryDisplay(comboText, wordManager.highCombo, 1, false));

        if(GameManager.mode != 3)
        {
            // Under 20000 earns one star, 20000 two, 40000 three, 65000 four, and 100000 or more
            // five, so 50000 earns three; mode 3 always earns five.
            if(newScore >= 20000)
            {
                if(newScore >= 40000)
                {
                    if(newScore >= 65000)
                    {
                        if(newScore >= 100000)
                            star = 5;
                        else
                            star = 4;
                    }
                    else
                        star = 3;
                }
                else
                    star = 2;
            }
            else
                star = 1;
        }
        else
            star = 5;
        // star is 1 to 5 here, so it picks from the five entries in starMessages.
        endText.text = starMessages[star-1];

        for(int i = 0; i < star; i++)
        {
            starImage[i].enabled = true;
        }
    }

    /// <summary>
    /// Returns every run field and the shared statics to their starting values, including the
    /// ten-word progress window, and fades all three hearts back in.
    /// </summary>
    public void Restart()
    {
        foreach(Image image in starImage)
        {
            image.enabled = false;
        }

        health = 0;
        score = 0;
        newScore = 0;
        distance = 0;
        prevStage = 1;
        wordCount = 0;
        nextWordCount = 10;
        lastWordCount = 0;
        progress.value = 0;
        currentStage.text = "0";
        nextStage.text = "2";
        star = 0;
        comboMultiplier = 1;
        bossMultiplier = 1;
        scoreBanner.SetActive(false);

        for(int i = 0; i < 3; i++)
        {
            StartCoroutine(Fade(hearts[i], true));
            sylScore[i] = 0;
        }
        Refresh();
    }

    /// <summary>
    /// Unlike Restart, this keeps score, distance, stage and word progress; it refills only the
    /// hearts and clears stars, combo and the banner.
    /// </summary>
    public void Continue()
    {
        foreach(Image image in starImage)
        {
            image.enabled = false;
        }

        health = 0;
        star = 0;
        comboMultiplier = 1;
        scoreBanner.SetActive(false);

        for(int i = 0; i < 3; i++)
        {
            StartCoroutine(Fade(hearts[i], true));
        }
        Refresh();
    }

    /// <summary>
    /// Picks the same store that SavePlayerProgress writes for this mode, so reads and writes stay
    /// paired.
    /// </summary>
    void LoadPlayerProgress() 
    {
        if(GameManager.mode >= 2)
            highScore = GameManager.GetBasicScore();
        else
            highScore = GameManager.GetOtherScore();
    }

    void SavePlayerProgress()
    {
        if(GameManager.mode >= 2)
            GameManager.SetBasicScore(highScore);
        else
            GameManager.SetOtherScore(highScore);
    }

    void SaveScore()
    {
        if(GameManager.mode == 0)   //Spelling score
            PlayerPrefs.SetInt("spelling" + GameManager.grade, highScore);
        else    //Syllabus score
            PlayerPrefs.SetInt("syllabus" + GameManager.grade, highScore);
    }

    public void AddBossMultiplier(int amount)
    {
        bossMultiplier += amount;
    }

    public void FlyAway()
    {
        distance += 25;
    }

    void UpdateDistance()
    {
        if (distanceText == null)
            return;

        // From 1000 up it shows thousands with one decimal, so 1234 becomes 1.2k.
        if (distance < 1000)
            distanceText.text = distance.ToString();
        else
            distanceText.text = ((float)distance / 1000).ToString(".0") + "k";
    }

    /// <summary>
    /// Runs for the object's lifetime, adding one every half second while GameManager.inGame is
    /// set, which is two per second of play.
    /// </summary>
    IEnumerator CountDistance()
    {
        while (true)
        {
            yield return wait05;
            if (GameManager.inGame)
            {
                distance++;
                UpdateDistance();
            }
        }
    }
}
