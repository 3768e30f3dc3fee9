/*
 * Runs one typing-game session: it spawns enemies at free doors, pairs each with a word, and
 * routes every keystroke to either a normal word or a multi-part boss or elite word. Correct keys
 * build a combo that raises the score multiplier, and a mistype resets the combo and drops typing
 * focus. The typing state is shared across the class: `words` holds the normal words, `activeWord`
 * and `hasActiveWord` mark the word being typed, and `bossWord` with `bossWordActive` marks the
 * boss or elite word. Stage flow runs as coroutines: boss alert, stage clear, game over, continue
 * and restart. Power-ups set static flags or time scale and restore them after a fixed wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class WordManager : MonoBehaviour
{
    /// <summary>
    /// Cached waits avoid allocating a new WaitForSeconds on every yield.
    /// </summary>
    WaitForSeconds wait05 = new WaitForSeconds(0.5f);
    WaitForSeconds wait08 = new WaitForSeconds(0.8f);
    WaitForSeconds wait1 = new WaitForSeconds(1f);
    WaitForSeconds wait3 = new WaitForSeconds(3f);
    WaitForSeconds wait4 = new WaitForSeconds(4f);
    WaitForSeconds wait1_5 = new WaitForSeconds(1.5f);
    WaitForSeconds wait1_2 = new WaitForSeconds(1.2f);
    WaitForSeconds wait2_2 = new WaitForSeconds(2.2f);
    WaitForSeconds wait2_5 = new WaitForSeconds(2.5f);
    /// <summary>
    /// Used by `BombAway` and `PayDay`. `WaitForSeconds` counts scaled time, so these effects last
    /// longer in real time while `Time.timeScale` is below 1.
    /// </summary>
    WaitForSeconds wait60 = new WaitForSeconds(60f);

    /// <summary>
    /// Live normal enemy words, in spawn order. Boss and elite words are kept in `bossWord`
    /// instead. `GetNearestEnemy` and `GetFurthestEnemy` read `words[0]` directly, so they need
    /// this list to be non-empty.
    /// </summary>
    public List<Word> words;
    public TextToSpeech tts;
    /// <summary>
    /// `GetPos` claims the first unlocked door in array order. Within this class, doors are
    /// unlocked again only by `Continue` and `Restart`.
    /// </summary>
    public SpawnPoint[] doors;

    public GameObject achievementBanner;
    public GameObject snowParticle;
    public GameObject droneParticle;
    public ParticleSystem explosionParticle;
    /// <summary>
    /// Text shown in the speech bubble. The static `AddSpace` appends to it, and it is emptied
    /// whenever the bubble is hidden.
    /// </summary>
    public static string speech = string.Empty;

    public Keyboard keyboard;
    public WordSpawner wordSpawner;
    public ScoreManager scoreManager;
    public SoundManager soundManager;
    public FloorManager floorManager;
    public Spawner spawner;
    public Movement movement;
    public BossChest bossChest;

    public Text combos;
    public Text rewardText;
    public Text speechText;
    public Text multiplierText;
    public Text goldText;
    public Button freezeButton;
    public Image comboFire;

    public Image freezeImage1;
    public Image freezeImage2;
    public Image freezeImage3;

    public AudioSource bgm;
    public AudioSource sfx;

    public Animator xMark;
    public Animator alertFlash;
    public Animator alertBanner;
    public Animator stageBanner;
    public Animator powerUpParticle;
    public Animator flash;
    public Animator flashMask;
    public Animator comboCounter;
    public Animator multiplierCounter;
    public Animator timeClock;
    public Animator timeGear;
    public Animator achievementPop;
    public Animator Shadow;

    public Animator player;
    public Animator bossKill;
    public Animator goldAnim;

    /// <summary>
    /// Static copies of the instance's canvas and text, set in `Awake` so the static `AddSpace` can
    /// reach them. `AddSpace` therefore works only after this component has woken.
    /// </summary>
    public static Canvas speechCanvas;
    public static Text speechTex;
    public Canvas fairyCanvas;
    public Canvas speechCanv;

    public Canvas pauseMenu;
    public Canvas[] overScreen;
    public Canvas quitConfirm;

    public Button[] powerUp;
    public Text[] powerUpX;

    /// <summary>
    /// The word currently locked for typing. Its value counts only while `hasActiveWord` is true;
    /// `CheckWord(WordDisplay)` and `TypeLetter` can clear the flag without nulling this reference.
    /// </summary>
    Word activeWord;
    /// <summary>
    /// Holds either the boss from `AddBoss` or the elite from `AddElite`. There is one slot, so a
    /// new spawn replaces whatever was there. Every place in this class that sets it to null also
    /// clears `bossWordActive`.
    /// </summary>
    BossWord bossWord;

    SpawnPoint currentDoor;

    bool isPaused = false;
    bool over;

    bool hasActiveWord;
    /// <summary>
    /// While true, `InputLetter` sends every key to `TypeBossLetter`. It is set once the boss
    /// word's first letter is typed through `TypeLetter`.
    /// </summary>
    public bool bossWordActive;
    /// <summary>
    /// Toggled by `Quit`. While the quit panel is up, Escape closes it instead of pausing.
    /// </summary>
    public bool panelUp;
    public bool eliteUp;
    public bool cleared;

    /// <summary>
    /// True for the four-second `StopTimer` window. Word and boss rewards are doubled while it is
    /// set.
    /// </summary>
    public static bool freeze;
    /// <summary>
    /// Incremented on door spawns and elite spawns, and reset to 0 by `Continue`, `Restart` and
    /// `BackToMenu`. `AddWord(Vector3)` and `AddFireWord` do not count here.
    /// </summary>
    public static int enemyCount;
    /// <summary>
    /// Bomb and freeze charges, each starting at 1. `CheckHealth` adds a bomb charge before firing
    /// it automatically.
    /// </summary>
    public static int bombCount = 1;
    public static int freezeCount = 1;
    public static bool bossStage;
    public static bool bossUp;
    public static bool canSpawn;
    public static bool dragonUp;
    public static bool flyaway;
    public static bool specialPower;

    /// <summary>
    /// Current combo, counted in correct keystrokes rather than finished words. `CheckCounter`
    /// turns it into multiplier tiers, and `ResetWordCount` zeroes it.
    /// </summary>
    public int wordCount;
    public int highCombo;
    /// <summary>
    /// `typedCount` counts every keystroke, right or wrong. `totalCount` holds `correctCount` as it
    /// stood at the last game over.
    /// </summary>
    public int typedCount;
    public int correctCount;
    int totalCount;

    /// <summary>
    /// Kills during a freeze, cleared when `StopTimer` ends. `orcKill` and `archerKill` are counted
    /// only in mode 3 and feed the tutorial achievements in `Over`.
    /// </summary>
    int freezeKill;
    int killCount;
    int orcKill;
    int archerKill;

    Coroutine freezeCooldown;
    Coroutine bombCooldown;

    public Text wordCounter;

    AchievementController controller;

    public Sprite[] fire;
    [Header("New stuff")]
    public GameObject wordVisualPrefab;
    public Transform wordVisualContainer;

    /// <summary>
    /// While set by the `BombAway` power, every newly spawned normal word also gets `BombAway`
    /// applied.
    /// </summary>
    private bool bombAway = false;

    void Awake()
    {
        // `Time.timeScale` is global and survives scene loads, so it is reset here in case the
        // previous scene left the game paused.
        Application.targetFrameRate = 60;
        bgm.volume = GameManager.bgmVolume;
        sfx.volume = GameManager.sfxVolume;
        isPaused = false;
        Time.timeScale = 1;
        speechCanvas = speechCanv;
        speechTex = speechText;
        // In mode 3 the freeze button appears only once `Tutorial.timeUnlocked` is set.
        if (GameManager.mode == 3)
        {
            if (Tutorial.timeUnlocked)
            {
                freezeButton.gameObject.SetActive(true);
            }
            else
            {
                freezeButton.gameObject.SetActive(false);
            }
        }

        // Puts the speech bubble's first child back at its base height of y = 15; `AddSpace`
        // raises it from this baseline.
        var pos = speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition;
        speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 15, pos.z);

        // Needs a scene object tagged `AchievementController` that has an `AchievementController`
        // component. If no tagged object exists, `FindGameObjectWithTag` returns null and this
        // line throws.
        controller = GameObject.FindGameObjectWithTag("AchievementController").GetComponent<AchievementController>();
    }
    // Start is called before the first frame update
    void Start()
    {
        UpdateGold();
        // In mode 1, a power-up button is shown for each of the four spell slots that holds a
        // spell, with -1 marking an empty slot. Slot i maps to `powerUp[i]`.
        if (GameManager.mode == 1)
        {
            for (int i = 0; i < 4; i++)
            {
                if (SpellManager.instance.activeSpell[i] != -1)
                {
                    powerUp[i].GetComponent<Image>().sprite = SpellManager.instance.GetSpellFromSlot(i).sprite;
                    powerUp[i].gameObject.SetActive(true);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame, so a banner that finishes loading during play is removed as soon as
        // the game is running.
        if (AdMobAds.bannerLoaded && GameManager.inGame)
        {
            AdMobAds.instance.RemoveBanner();
        }
        // Escape has three meanings. With the quit panel up, it closes the panel. During play, it
        // toggles pause. After game over, it calls `OpenAchievement` only when `GetShowing()`
        // returns true.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!panelUp)
            {
                if (!over)
                {
                    PauseGame();
                }
                else
                {
                    if (controller.GetComponent<AchievementWindow>().GetShowing())
                    {
                        OpenAchievement();
                    }
                }
            }
            else
            {
                Quit();
            }
        }
    }

    /// <summary>
    /// Claims a spawn slot by locking the first free door and recording it in `currentDoor`, then
    /// returns a point 2 units above that door. When every door is locked it returns
    /// `Vector3.zero`, and callers treat that as "no room to spawn".
    /// </summary>
    public Vector3 GetPos()
    {

        Vector3 pos = Vector3.zero;
        foreach (SpawnPoint door in doors)
        {

            if (door.locked == false)
            {
                door.locked = true;
                currentDoor = door;
                return door.transform.position + new Vector3(0, 2, 0);
            }

        }

        return pos;
    }

    /// <summary>
    /// Chooses the enemy type index for `SpawnEnemy`; callers send index 0 through `DelayDragon`
    /// instead. `Random.Range` with int bounds excludes the upper bound, so `Range(0, 2)` gives 0
    /// or 1 and `Range(2, 4)` gives 2 or 3.
    /// </summary>
    public int GetIndex(int len)
    {
        int val;
        if (GameManager.mode == 2)
        {
            int maxLen;
            // `maxLen` is indexed by stage - 1 and capped at index 9 from stage 10 on. For
            // example, stage 12 reads `maxLen[9]` and stage 3 reads `maxLen[2]`. A stage below 1
            // would index out of range.
            if (GameManager.stage >= 10)
            {
                maxLen = GameManager.maxLen[9];
            }
            else
            {
                maxLen = GameManager.maxLen[GameManager.stage - 1];
            }
            // Allows one special pick per `dragonUp` cycle, and only for words no longer than
            // `maxLen`. At stage 7 this gives 0 or 1, and at stages 4–5 it gives 1. Once
            // `dragonUp` is set, later calls fall through to the lower branches.
            if (len <= maxLen && dragonUp == false && GameManager.stage >= 4)
            {
                if (GameManager.stage >= 6)
                {
                    val = Random.Range(0, 2);
                }
                else
                {
                    val = 1;
                }
                dragonUp = true;
            }
            else if (GameManager.stage >= 2)
            {
                val = Random.Range(2, 4);
            }
            else
            {
                val = 2;
            }
        }
        else if (GameManager.mode == 3)
        {
            // In mode 3, the mount check comes first and applies only at stage 2, where a roll of
            // 1 becomes 3, so the result is 0 or 3. With archers unlocked but time locked the
            // result is always 1. With both unlocked it is 1 or 2, and otherwise it is 2.
            if (Tutorial.mountUnlocked && GameManager.stage == 2)
            {
                val = Random.Range(0, 2);
                if (val == 1)
                {
                    val = 3;
                }
            }
            else if (Tutorial.archerUnlocked && !Tutorial.timeUnlocked)
            {
                val = 1;
            }
            else
            {
                if (Tutorial.archerUnlocked)
                {
                    val = Random.Range(1, 3);
                }
                else
                {
                    val = 2;
                }
            }
        }
        else
        {
            // Follows the same rules as mode 2 but with no word-length limit, and the random
            // 2-or-3 pick starts at stage 3 instead of stage 2.
            if (dragonUp == false && GameManager.stage >= 4)
            {
                if (GameManager.stage >= 6)
                {
                    val = Random.Range(0, 2);
                }
                else
                {
                    val = 1;
                }
                dragonUp = true;
            }
            else if (GameManager.stage >= 3)
            {
                val = Random.Range(2, 4);
            }
            else
            {
                val = 2;
            }
        }
        return val;
    }

    /// <summary>
    /// Spawns a normal enemy at a free door; it does nothing if `GetPos` finds no door. The retry
    /// loop keeps drawing until a word's initial is unused, so a first keystroke always picks out
    /// exactly one target. The loop ends only once the generator returns such a word.
    /// </summary>
    public void AddWord()
    {
        var pos = GetPos();
        if (pos != Vector3.zero)
        {
            var str = WordGenerator.GetRandomWord();
            while (CheckInitial(str) == false)
            {
                str = WordGenerator.GetRandomWord();
            }
            var i = GetIndex(str.Length);
            if (i != 0)
            {
                var word = new Word(str, spawner.SpawnEnemy(pos, i));
                words.Add(word);
                enemyCount += 1;
                if (bombAway)
                {
                    word.BombAway();
                }
                // Links the claimed door to the enemy's display.
                currentDoor.enemyRef = word.GetWordDisplay();
            }
            else
            {
                StartCoroutine(DelayDragon(str, pos, i));
            }
        }
    }

    IEnumerator DelayDragon(string str, Vector3 pos, int i)
    {
        // The door claimed by GetPos, before another spawn moves currentDoor.
        var door = currentDoor;
        // Waits 0.8 s after `PlayDragon`, then spawns the enemy 10 units further along z than the
        // door point. The door reference link is made only after the wait.
        spawner.PlayDragon();
        yield return wait08;

        var word = new Word(str, spawner.SpawnEnemy(pos + new Vector3(0, 0, 10), i));
        words.Add(word);
        enemyCount += 1;
        if (bombAway)
        {
            word.BombAway();
        }
        door.enemyRef = word.GetWordDisplay();
    }

    /// <summary>
    /// Spawns an elite at a free door. Its word is a string array, and every part's initial must
    /// differ from the live normal words. It goes into `bossWord`, not `words`, so typing it
    /// follows the boss path.
    /// </summary>
    public void AddElite()
    {
        var pos = GetPos();
        if (pos != Vector3.zero)
        {
            var str = WordGenerator.GetEliteWord();
            while (CheckEliteInitial(str) == false)
            {
                str = WordGenerator.GetEliteWord();
            }
            bossWord = new BossWord(str, spawner.SpawnElite(pos));
            enemyCount += 1;
            eliteUp = true;

            currentDoor.enemyRef = bossWord.GetWordDisplay();
        }
    }

    /// <summary>
    /// Spawns a type 2 or 3 enemy at a position the caller chooses, bypassing doors. It does not
    /// claim a door, does not touch `currentDoor` and does not change `enemyCount`.
    /// </summary>
    public void AddWord(Vector3 pos)
    {

        var str = WordGenerator.GetRandomWord();
        while (CheckInitial(str) == false)
        {
            str = WordGenerator.GetRandomWord();
        }
        var word = new Word(str, spawner.SpawnEnemy(pos, Random.Range(2, 4)));
        words.Add(word);
        if (bombAway)
        {
            word.BombAway();
        }

    }

    /// <summary>
    /// Fire words join `words` and can be typed like any other. `TypeLetter` skips scoring for
    /// displays flagged `isFire`, so finishing one only removes it.
    /// </summary>
    public void AddFireWord(GameObject prefab, Vector3 pos)
    {
        var str = WordGenerator.GetFireWord();
        while (CheckInitial(str) == false)
        {
            str = WordGenerator.GetFireWord();
        }
        var word = new Word(str, spawner.SpawnFire(prefab, pos));
        words.Add(word);
        soundManager.ShotSound();
    }

    /// <summary>
    /// Boss words skip the initial check and spawn without a door. Clearing `canSpawn` stops
    /// further spawning until the clear sequence or a continue resets it.
    /// </summary>
    public void AddBoss()
    {
        bossWord = new BossWord(WordGenerator.GetBossWord(), spawner.SpawnBoss());
        canSpawn = false;
        bossUp = true;
    }

    /// <summary>
    /// Returns false when `str`'s lower-cased first letter matches the first letter of any live
    /// word or any boss or elite initial. The stored letter is compared as it is, without lowering.
    /// For example, "Apple" against a live word "apple" gives 'a' == 'a', so it is rejected. An
    /// empty `str` would throw on `str[0]`.
    /// </summary>
    public bool CheckInitial(string str)
    {
        if (words.Count > 0)
        {
            foreach (Word word in words)
            {
                if (char.ToLower(str[0]) == word.word[0])
                {
                    return false;
                }
            }
        }
        if (bossWord != null)
        {
            foreach (var item in bossWord.GetAllInitial())
            {
                if (char.ToLower(str[0]) == item)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Collects each part's first character, so {"fire","storm"} gives "fs", and rejects the set if
    /// any of those letters starts a live normal word. `bossWord` is not checked because the new
    /// elite replaces it.
    /// </summary>
    public bool CheckEliteInitial(string[] strs)
    {
        var final = string.Empty;
        for (int i = 0; i < strs.Length; i++)
        {
            final += strs[i][0];
        }
        if (words.Count > 0)
        {
            foreach (Word word in words)
            {
                foreach (var item in final)
                {
                    if (char.ToLower(item) == word.word[0])
                    {
                        return false;
                    }
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Single entry point for keystrokes. Once a boss or elite word is locked, normal words cannot
    /// be targeted until it is finished or cleared.
    /// </summary>
    public void InputLetter(char letter)
    {
        if (bossWordActive)
        {
            TypeBossLetter(letter);
        }
        else
        {
            TypeLetter(letter);
        }
    }

    /// <summary>
    /// `TypeLetter` handles three cases: continue the locked word, lock a new normal word by its
    /// next letter, or start the boss or elite word. Any key that matches none of these counts as a
    /// mistype, which resets the combo through `ResetWordCount`. The completion check at the end
    /// runs after whichever case applied.
    /// </summary>
    public void TypeLetter(char letter)
    {
        typedCount += 1;
        if (hasActiveWord)
        {
            if (activeWord.GetNextLetter() == letter)
            {
                activeWord.TypeLetter();
                // Sets the keyboard hint to the next letter; after the last letter `GetNextLetter`
                // supplies whatever value marks the end.
                keyboard.SetNextKey(activeWord.GetNextLetter());
                wordCount += 1;
                CheckCounter();
                // correctCount counts every correct keystroke in the run, and Over reports those
                // since the previous game over for the combo achievement.
                correctCount += 1;
                // The combo label is hidden by setting its alpha to 0 on reset, and it reappears
                // on the first correct key.
                if (combos.color == new Color(1, 1, 1, 0))
                {
                    combos.color = new Color(1, 1, 1, 1);
                }
            }
            else
            {
                xMark.Play("XMark");
                alertFlash.Play("Mistyped");
                soundManager.MisTypeSound();
                ResetWordCount();
            }
        }
        else
        {
            // The first word in list order whose next letter matches is locked. Unique initials
            // from `CheckInitial` make this pick unambiguous for untouched words.
            foreach (Word word in words)
            {
                if (word.GetNextLetter() == letter)
                {
                    activeWord = word;
                    hasActiveWord = true;
                    word.TypeLetter();
                    keyboard.SetNextKey(activeWord.GetNextLetter());
                    wordCount += 1;
                    CheckCounter();
                    correctCount += 1;
                    // Moves the locked word's label 2 units along its local -z. `ResetWordCount`
                    // applies +2 to undo this, so the two must stay paired.
                    word.GetWordDisplay().transform.GetChild(0).transform.Translate(new Vector3(0, 0, -2));
                    if (combos.color == new Color(1, 1, 1, 0))
                    {
                        combos.color = new Color(1, 1, 1, 1);
                    }
                    break;
                }
            }
            if (!hasActiveWord)
            {
                if (bossWord != null)
                {
                    if (bossWord.GetNextLetter() == letter)
                    {
                        bossWord.TypeLetter();
                        keyboard.SetNextKey(bossWord.GetNextLetter());
                        wordCount += 1;
                        CheckCounter();
                        correctCount += 1;
                        if (combos.color == new Color(1, 1, 1, 0))
                        {
                            combos.color = new Color(1, 1, 1, 1);
                        }
                        // From here on, keys go to `TypeBossLetter`.
                        bossWordActive = true;

                        // Handles a boss word that finishes on this very key. Freeze doubles the
                        // reward to 4000. `SpawnWord(2000)` shows 2000 × 2 × multiplier, which
                        // matches the doubled score: at multiplier 3 it shows "12000".
                        if (bossWord.WordTyped())
                        {
                            if (freeze)
                            {
                                scoreManager.IncrementScore(4000, ScoreManager.comboMultiplier);
                                SpawnWord(2000, bossWord.GetWordDisplay().transform.position);
                            }
                            else
                            {
                                scoreManager.IncrementScore(2000, ScoreManager.comboMultiplier);
                            }
                            if (bossUp)
                            {
                                scoreManager.UpdateThreshold();
                                StartCoroutine(Cleared());
                            }
                            bossWord = null;
                            bossWordActive = false;
                            keyboard.SetNextKey('\0');
                        }
                    }
                    else
                    {
                        xMark.Play("XMark");
                        alertFlash.Play("Mistyped");
                        soundManager.MisTypeSound();
                        ResetWordCount();
                    }
                }
                else
                {
                    xMark.Play("XMark");
                    alertFlash.Play("Mistyped");
                    soundManager.MisTypeSound();
                    ResetWordCount();
                }
            }
        }

        // Completion applies to whichever word is locked. It adds to the kill counters and score,
        // removes the word from `words` and clears the keyboard hint. With freeze on, the popup
        // for 500 shows 500 × 2 × multiplier, for example "2000" at x2, matching the 1000-point
        // award.
        if (hasActiveWord && activeWord.WordTyped())
        {
            if(freeze)
            {
                freezeKill += 1;
            }
            hasActiveWord = false;
            if (!activeWord.GetWordDisplay().isFire)
            {
                if (GameManager.mode == 3)
                {
                    if (activeWord.GetWordDisplay().GetComponent<Gargoyle>() != null)
                    {
                        orcKill += 1;
                    }
                    else if (activeWord.GetWordDisplay().GetComponent<Archer>() != null)
                    {
                        archerKill += 1;
                    }
                }

                scoreManager.wordCount += 1;
                scoreManager.CheckScore();
                if (freeze)
                {
                    scoreManager.IncrementScore(1000, ScoreManager.comboMultiplier);
                    SpawnWord(500, activeWord.GetWordDisplay().transform.position);
                }
                else
                {
                    scoreManager.IncrementScore(500, ScoreManager.comboMultiplier);
                }
            }
            words.Remove(activeWord);
            keyboard.SetNextKey('\0');
        }
    }

    /// <summary>
    /// Assumes `bossWord` is not null. That holds because `bossWordActive` is cleared everywhere
    /// `bossWord` is nulled. A mistype resets the boss word's progress but leaves `bossWordActive`
    /// set, so later keys still go to the boss word.
    /// </summary>
    public void TypeBossLetter(char letter)
    {
        typedCount += 1;
        if (bossWord.GetNextLetter() == letter)
        {
            bossWord.TypeLetter();
            keyboard.SetNextKey(bossWord.GetNextLetter());
            wordCount += 1;
            CheckCounter();
            correctCount += 1;
            if (combos.color == new Color(1, 1, 1, 0))
            {
                combos.color = new Color(1, 1, 1, 1);
            }
        }
        else
        {
            xMark.Play("XMark");
            alertFlash.Play("Mistyped");
            soundManager.MisTypeSound();
            ResetWordCount();
        }

        // The check runs after a mistype as well. A finished boss raises the threshold, advances
        // the floor and starts `Cleared`. A finished elite counts as one word toward `CheckScore`
        // instead. In both cases freeze doubles the 2000-point award.
        if (bossWord.WordTyped())
        {
            if (bossUp)
            {
                scoreManager.UpdateThreshold();
                floorManager.SetFloor();
                StartCoroutine(Cleared());
            }
            else
            {
                scoreManager.wordCount += 1;
                scoreManager.CheckScore();
            }
            if (freeze)
            {
                scoreManager.IncrementScore(4000, ScoreManager.comboMultiplier);
                SpawnWord(2000, bossWord.GetWordDisplay().transform.position);
            }
            else
            {
                scoreManager.IncrementScore(2000, ScoreManager.comboMultiplier);
            }
            bossWord = null;
            bossWordActive = false;
            eliteUp = false;
            keyboard.SetNextKey('\0');
        }
    }

    /// <summary>
    /// Shows a floating score 20 units above `pos`. The value shown is `score` × 2 × the current
    /// multiplier; for example, 500 at x3 shows "3000".
    /// </summary>
    public void SpawnWord(int score, Vector3 pos)
    {
        fairyCanvas.GetComponentInChildren<Text>().text = string.Empty + score * 2 * ScoreManager.comboMultiplier;
        fairyCanvas.transform.position = pos + new Vector3(0, 20, 0);
        fairyCanvas.GetComponent<Animator>().Play("Fairy");
    }

    /// <summary>
    /// After 3 s it empties and hides the speech bubble, then allows spawning.
    /// </summary>
    IEnumerator SpellingSpawn()
    {
        yield return wait3;

        speech = string.Empty;
        speechCanvas.gameObject.SetActive(false);
        speechText.text = speech;
        canSpawn = true;
    }

    /// <summary>
    /// Removes the word tied to `wordDisplay` from whichever slot holds it: boss or elite, the
    /// locked word, or an unlocked word. It returns true only in the first two cases. It returns
    /// false when an unlocked word matched or when nothing matched.
    /// </summary>
    public bool CheckWord(WordDisplay wordDisplay)
    {
        if (bossWord != null && bossWord.GetWordDisplay() == wordDisplay)
        {
            bossWordActive = false;
            bossWord.GetWordDisplay().RemoveWord(false);
            bossWord = null;
            eliteUp = false;
            return true;
        }
        else if (hasActiveWord && activeWord.GetWordDisplay() == wordDisplay)
        {
            hasActiveWord = false;
            words.Remove(activeWord);
            wordDisplay.RemoveWord(false);
            keyboard.SetNextKey('\0');
            return true;
        }
        else
        {
            // `break` must follow `Remove`, because continuing a `foreach` over a `List` after
            // changing it throws `InvalidOperationException`.
            foreach (Word word in words)
            {
                if (word.GetWordDisplay() == wordDisplay)
                {
                    words.Remove(word);
                    wordDisplay.RemoveWord(false);
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// This overload matches by `Container` instead of display and plays the star effect before
    /// removal. As with the display version, it returns true only when the locked word was hit.
    /// </summary>
    public bool CheckWord(Container wordContainer)
    {
        if (hasActiveWord && activeWord.GetContainer() == wordContainer)
        {
            hasActiveWord = false;
            words.Remove(activeWord);
            wordContainer.SpawnStar(false);
            wordContainer.RemoveWord();
            return true;
        }
        else
        {
            foreach (Word word in words)
            {
                if (word.GetContainer() == wordContainer)
                {
                    words.Remove(word);
                    wordContainer.SpawnStar(false);
                    wordContainer.RemoveWord();
                    break;
                }
            }
        }
        return false;
    }

    public bool GetIsPaused()
    {
        return isPaused;
    }

    public bool GetOver()
    {
        return over;
    }

    public void PauseGame()
    {
        // Pausing sets the global time scale to 0. This stops scaled-time coroutine waits and
        // time-based movement.
        if (isPaused)
        {
            isPaused = false;
            Time.timeScale = 1;
        }
        else
        {
            isPaused = true;
            Time.timeScale = 0;
        }
        pauseMenu.gameObject.SetActive(isPaused);
    }

    public void Quit()
    {
        // Each call flips the quit confirmation between shown and hidden.
        panelUp = !panelUp;
        quitConfirm.gameObject.SetActive(panelUp);
    }

    /// <summary>
    /// Static fields outlive the scene, so each one this class uses is reset to its starting value
    /// before the menu loads. This includes mode 2, stage 1 and movement speed 0.1.
    /// </summary>
    public void BackToMenu()
    {
        AdMobAds.instance.RemoveBanner();
        bombCount = 1;
        freezeCount = 1;
        enemyCount = 0;
        GameManager.mode = 2;
        GameManager.grade = 0;
        GameManager.stage = 1;
        GameManager.inGame = false;
        Movement.speed = 0.1f;
        freeze = false;
        bossStage = false;
        bossUp = false;
        canSpawn = false;
        Time.timeScale = 1;
        StartCoroutine(SceneManage.instance.LoadScene("Test_Menu"));
    }

    /// <summary>
    /// Resumes after game over on the same stage: enemies are deleted, doors unlocked, and the
    /// combo and boss state cleared. It keeps `highCombo`, `typedCount`, `correctCount`,
    /// `totalCount` and the bomb and freeze charges. Spawning is turned back on here only during a
    /// boss stage.
    /// </summary>
    public void Continue()
    {
        AdMobAds.instance.RemoveBanner();
        foreach (Word word in words)
        {
            // Displays can already be destroyed by this point, so each one is null-checked before
            // `DeleteWord`.
            if (word.GetWordDisplay() != null)
            {
                word.GetWordDisplay().DeleteWord();
            }
        }

        foreach (SpawnPoint door in doors)
        {
            door.locked = false;
        }

        GameManager.inGame = true;
        wordCount = 0;
        enemyCount = 0;
        killCount = 0;
        words.Clear();
        activeWord = null;
        hasActiveWord = false;
        over = false;
        isPaused = false;
        bossUp = false;
        bossWordActive = false;
        eliteUp = false;
        if (bossStage)
        {
            canSpawn = true;
        }
        scoreManager.Continue();
        soundManager.Restart();
        movement.Continue();
        speech = string.Empty;
        speechCanvas.gameObject.SetActive(false);
        speechText.text = speech;
        if (bossWord != null)
        {
            if (bossWord.GetWordDisplay() != null)
            {
                bossWord.GetWordDisplay().DeleteWord();
            }
            bossWord = null;
        }
        wordCounter.text = "x1";
        if (GameManager.mode == 1)
        {
            // `over` is false at this point, so this hides the game-over screen for the current
            // mode (index 1 in mode 1, index 0 otherwise).
            overScreen[1].gameObject.SetActive(over);
        }
        else
        {
            overScreen[0].gameObject.SetActive(over);
        }
        combos.color = new Color(1, 1, 1, 0);
        comboFire.sprite = fire[0];
        keyboard.SetNextKey('\0');
    }

    /// <summary>
    /// Full reset to stage 1. Unlike `Continue`, it also clears the run statistics, the payday flag
    /// and the power charges, re-enables all four power-up buttons, and restarts the floor manager.
    /// </summary>
    public void Restart()
    {
        AdMobAds.instance.RemoveBanner();
        foreach (Word word in words)
        {
            if (word.GetWordDisplay() != null)
            {
                word.GetWordDisplay().DeleteWord();
            }
        }

        foreach (SpawnPoint door in doors)
        {
            door.locked = false;
        }

        GameManager.inGame = true;
        GameManager.stage = 1;
        GameManager.payday = 0;
        wordCount = 0;
        highCombo = 0;
        typedCount = 0;
        correctCount = 0;
        totalCount = 0;
        bombCount = 1;
        freezeCount = 1;
        enemyCount = 0;
        killCount = 0;
        words.Clear();
        activeWord = null;
        hasActiveWord = false;
        over = false;
        isPaused = false;
        bossWordActive = false;
        eliteUp = false;
        powerUp[0].interactable = true;
        powerUp[1].interactable = true;
        powerUp[2].interactable = true;
        powerUp[3].interactable = true;
        bossStage = false;
        canSpawn = false;
        bossUp = false;
        scoreManager.Restart();
        soundManager.Restart();
        movement.Restart();
        floorManager.Restart();
        speech = string.Empty;
        speechCanvas.gameObject.SetActive(false);
        speechText.text = speech;
        if (bossWord != null)
        {
            if (bossWord.GetWordDisplay() != null)
            {
                bossWord.GetWordDisplay().DeleteWord();
            }
            bossWord = null;
        }
        wordCounter.text = "x1";
        if (GameManager.mode == 1)
        {
            overScreen[1].gameObject.SetActive(over);
        }
        else
        {
            overScreen[0].gameObject.SetActive(over);
        }
        combos.color = new Color(1, 1, 1, 0);
        comboFire.sprite = fire[0];
        keyboard.SetNextKey('\0');
    }

    /// <summary>
    /// Raises the multiplier at each 50 correct keystrokes: 50 gives x2, 100 gives x3, and so on up
    /// to 400, which gives x9. Past 400 the multiplier stays at 9. Health is still gained at every
    /// multiple of 50, for example at 450 and 500.
    /// </summary>
    public void CheckCounter()
    {
        switch (wordCount)
        {
            case 50:
                ComboReward(2, "Cool!");
                break;
            case 100:
                ComboReward(3, "Good!");
                break;
            case 150:
                ComboReward(4, "Great!");
                break;
            case 200:
                ComboReward(5, "Wonderful!");
                break;
            case 250:
                ComboReward(6, "Awesome!");
                break;
            case 300:
                ComboReward(7, "Super!");
                break;
            case 350:
                ComboReward(8, "Masterful!");
                break;
            case 400:
                ComboReward(9, "Magical!");
                break;
            default:
                break;
        }
        // Switches to the second fire sprite once the multiplier reaches 2; `ResetWordCount` puts
        // the first sprite back.
        if (ScoreManager.comboMultiplier >= 2 && comboFire.sprite != fire[1])
        {
            comboFire.sprite = fire[1];
        }
        if (wordCount % 50 == 0)
        {
            scoreManager.GainHealth();
        }
        if (wordCount > highCombo)
        {
            highCombo = wordCount;
        }
    }

    /// <summary>
    /// Sets the static multiplier, so every later score increment uses it. The counter reads, for
    /// example, "x4" after "Great!".
    /// </summary>
    public void ComboReward(float multiplier, string text)
    {
        ScoreManager.comboMultiplier = multiplier;
        wordCounter.text = "x" + ScoreManager.comboMultiplier;
        rewardText.text = text;
        rewardText.transform.parent.GetComponent<Animator>().Play("SlideIn");
        soundManager.ComboSound();
    }

    /// <summary>
    /// Mistype handling: the combo returns to x1 and the multiplier text reads "1.0 x". Progress on
    /// the locked word and on the boss word is reset, and the locked word's label gets its +2 z
    /// shift back. Word visuals are destroyed at once rather than animated.
    /// </summary>
    public void ResetWordCount()
    {
        killCount = 0;
        wordCount = 0;
        wordCounter.text = "x1";
        combos.color = new Color(1, 1, 1, 0);
        comboFire.sprite = fire[0];
        ScoreManager.comboMultiplier = 1;
        SetMultiplier(ScoreManager.comboMultiplier);
        if (activeWord != null)
        {
            activeWord.ResetWord();
            activeWord.GetWordDisplay().transform.GetChild(0).transform.Translate(new Vector3(0, 0, 2));
            activeWord = null;
        }
        if (bossWord != null)
        {
            bossWord.ResetWord();
        }
        hasActiveWord = false;
        keyboard.SetNextKey('\0');
        ClearContainer(false);
    }

    /// <summary>
    /// Spends a freeze charge. It turns on double rewards for the four seconds of `StopTimer` and
    /// locks `powerUp[1]` for one second.
    /// </summary>
    public void Freeze()
    {
        if (freezeCount > 0)
        {
            movement.animator.Play("Power");
            freezeCount -= 1;
            freeze = true;
            scoreManager.Refresh();
            StartCoroutine(StopTimer());

            freezeCooldown = StartCoroutine(Cooldown(1));
        }
    }

    /// <summary>
    /// Re-enables the button after one second of scaled time, unless a boss stage has started by
    /// then. In that case the button stays off until `Cleared` or `Restart` re-enables all four.
    /// </summary>
    IEnumerator Cooldown(int num)
    {
        powerUp[num].interactable = false;
        yield return wait1;
        if (!bossStage)
        {
            powerUp[num].interactable = true;
        }
    }

    IEnumerator StopTimer()
    {
        timeClock.gameObject.SetActive(true);
        timeClock.Play("Time");
        timeGear.gameObject.SetActive(true);
        timeGear.GetComponent<AudioSource>().Play();
        timeGear.Play("Time");
        // After four seconds both the freeze flag and the freeze kill count are cleared.
        yield return wait4;
        freezeKill = 0;
        freeze = false;
        timeGear.GetComponent<AudioSource>().Stop();
        timeClock.gameObject.SetActive(false);
        timeGear.gameObject.SetActive(false);
    }

    IEnumerator FadeEffect(bool fadeIn)
    {
        if (fadeIn)
        {
            // Steps alpha by 0.1 per frame. The bound of 1.1 rather than 1 lets the last step,
            // near 1.0, run despite float rounding, for 11 frames in total; the fade-out mirrors
            // this from 1 down to about 0.
            for (float i = 0; i < 1.1f; i += 0.1f)
            {
                freezeImage1.color = new Color(1, 1, 1, i);
                freezeImage2.color = new Color(1, 1, 1, i);
                freezeImage3.color = new Color(1, 1, 1, i);
                yield return null;
            }
        }
        else
        {
            for (float i = 1; i > -0.1f; i -= 0.1f)
            {
                freezeImage1.color = new Color(1, 1, 1, i);
                freezeImage2.color = new Color(1, 1, 1, i);
                freezeImage3.color = new Color(1, 1, 1, i);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Boss entry runs in timed steps. It locks all power-ups and slows movement to 0.08. After two
    /// seconds it removes every normal word and any elite. After four more seconds it sets
    /// `canSpawn`, six seconds after the start.
    /// </summary>
    IEnumerator Alert()
    {
        speech = string.Empty;
        powerUp[0].interactable = false;
        powerUp[1].interactable = false;
        powerUp[2].interactable = false;
        powerUp[3].interactable = false;
        Movement.speed = 0.08f;
        bossKill.Play("FadeIn");
        alertFlash.CrossFade("AlertFlash", 0.2f);
        alertBanner.CrossFade("AlertIn", 0.2f);
        soundManager.DangerSound();
        yield return wait1;
        yield return wait1;
        Shadow.Play("Shadow");
        foreach (Word word in words)
        {
            word.GetWordDisplay().RemoveWord(false);
        }
        if (eliteUp)
        {
            bossWord.GetWordDisplay().RemoveWord(false);
            bossWord = null;
            bossWordActive = false;
            eliteUp = false;
        }
        keyboard.SetNextKey('\0');
        words.Clear();
        yield return wait4;
        canSpawn = true;
    }

    IEnumerator Cleared()
    {
        // The stage-clear sequence takes about 5 s before the branch: a 1 s win pose, a 3 s hold,
        // then 0.5 s of transition. Mode 1 opens the boss chest. A tutorial stage played before
        // the boss is unlocked sets `cleared` and clears the field.
        player.CrossFade("Win", 0.2f);
        stageBanner.CrossFade("StageIn", 0.2f);
        soundManager.WinSound();
        yield return wait1;
        if (GameManager.mode == 1)
        {
            bossChest.OpenChest();
        }
        else if (GameManager.mode == 3 && Tutorial.bossUnlocked == false)
        {
            cleared = true;
            foreach (Word word in words)
            {
                word.GetWordDisplay().RemoveWord(false);
            }
        }
        yield return wait2_5;
        yield return wait05;
        Movement.speed = 0;
        movement.animator.Play("Transition");
        yield return wait05;
        // Either moves on to the next floor or ends the run. Outside the tutorial the game always
        // moves on. In the tutorial it moves on only with the boss and mount unlocked and
        // `prevStage` at most 2; any other tutorial case grants a tutorial achievement and calls
        // `Over`.
        if (GameManager.mode != 3 || (GameManager.mode == 3 && Tutorial.bossUnlocked == true && Tutorial.mountUnlocked == true && scoreManager.prevStage <= 2))
        {
            flash.Play("Flash");
            flashMask.Play("TransIn");
            yield return wait1_5;

            speechCanvas.gameObject.SetActive(true);
            // The bubble's text may have changed while it was inactive, so its layout is rebuilt
            // at once to size it correctly on the frame it appears.
            LayoutRebuilder.ForceRebuildLayoutImmediate(speechCanvas.transform.GetChild(0).GetComponent<RectTransform>());
            // Movement runs at 10 for 2.2 s during the transition, then returns to the normal 0.1.
            // Power-ups come back 2.2 s later, together with the boss multiplier bonus.
            Movement.speed = 10;
            yield return wait2_2;
            speech = string.Empty;
            speechCanvas.gameObject.SetActive(false);
            speechText.text = speech;
            floorManager.SetLight();
            Movement.speed = 0.1f;
            yield return wait2_2;
            scoreManager.AddBossMultiplier(1);
            bossKill.Play("FadeOut");
            bossStage = false;
            bossUp = false;
            powerUp[0].interactable = true;
            powerUp[1].interactable = true;
            powerUp[2].interactable = true;
            powerUp[3].interactable = true;
            if (specialPower)
            {
                StartCoroutine(Special());
            }
        }
        else
        {
            flash.Play("FlashStay");
            flashMask.Play("TransStay");
            yield return wait1_5;
            if (GameManager.mode == 3)
            {
                if (Tutorial.mountUnlocked)
                {
                    if (!Tutorial.freeUnlocked)
                    {
                        controller.UpdateAchievements("How Bad Can I Be?", 1, this);
                    }
                }
                else if (Tutorial.bossUnlocked == true && Tutorial.mountUnlocked == false)
                {
                    controller.UpdateAchievements("Dragon Slayer", 1, this);
                }
            }

            Over();
        }
    }
    /// <summary>
    /// Does nothing while paused, which includes after game over. Outside a boss stage, each normal
    /// word scores 500 at a fixed 0.5 multiplier, and an elite is advanced 15 letters. If those 15
    /// letters finish the elite, it scores 2000 × 0.5. During a boss stage, words are removed
    /// without score and the boss word is left alone.
    /// </summary>
    public void Bomb()
    {
        if (!isPaused)
        {
            if (bombCount > 0)
            {
                movement.animator.Play("Power");
                CameraShake.shakeDuration = 0.5f;
                foreach (Word word in words)
                {
                    if (GameManager.mode == 3)
                    {
                        if (word.GetWordDisplay().GetComponent<Gargoyle>() != null)
                        {
                            orcKill += 1;
                        }
                        else if (word.GetWordDisplay().GetComponent<Archer>() != null)
                        {
                            archerKill += 1;
                        }
                    }
                    word.GetWordDisplay().RemoveWord(false);
                    if (!bossStage)
                    {
                        scoreManager.wordCount += 1;
                        scoreManager.IncrementScore(500, 0.5f);
                        scoreManager.CheckScore();
                    }
                }
                if (!bossStage)
                {
                    if (bossWord != null)
                    {
                        bossWord.typeIndex += 15;
                        if (bossWord.WordTyped())
                        {
                            scoreManager.wordCount += 1;
                            scoreManager.IncrementScore(2000, 0.5f);
                            scoreManager.CheckScore();
                            bossWord = null;
                            bossWordActive = false;
                            eliteUp = false;
                        }
                    }
                }
                words.Clear();
                activeWord = null;
                hasActiveWord = false;
                // This is cleared even when the elite survives. The next key then goes through
                // `TypeLetter`, which can lock the boss word again.
                bossWordActive = false;
                bombCount -= 1;
                keyboard.SetNextKey('\0');
                scoreManager.Refresh();
                explosionParticle.GetComponent<AudioSource>().Play();
                explosionParticle.Play();
            }
        }
    }

    /// <summary>
    /// Health 1 or 2 grants a bomb charge and fires it at once. Health 3 or more ends the run, and
    /// health 0 does nothing. If the game is paused, `Bomb` returns early and the granted charge
    /// stays banked.
    /// </summary>
    public void CheckHealth()
    {
        if (!over)
        {
            if (scoreManager.health == 1 || scoreManager.health == 2)
            {
                bombCount += 1;
                Bomb();
            }
            else if (scoreManager.health >= 3)
            {
                Over();
            }
        }
    }

    public void Over()
    {
        GameManager.inGame = false;
        // Setting `isPaused` without changing the time scale blocks `Bomb` while the world keeps
        // running behind the game-over screen.
        isPaused = true;
        over = true;
        scoreManager.Over();
        if (GameManager.mode == 1)
        {
            overScreen[1].gameObject.SetActive(over);
        }
        else
        {
            overScreen[0].gameObject.SetActive(over);
        }
        // totalCount holds correctCount at the previous game over (0 after Restart), so each game
        // over reports the correct keystrokes since then.
        int newCount = correctCount - totalCount;
        totalCount = correctCount;
        if (!GameManager.GetSpelling())
        {
            if (!AdMobAds.bannerLoaded)
            {
                AdMobAds.instance.LoadAds();
            }
        }
        // The score achievement gets the run's new score. The combo achievement gets the correct
        // keystrokes counted since the last game over.
        controller.UpdateAchievements("Knowledge Is Power", scoreManager.newScore, this);
        controller.UpdateAchievements("Combo Wombo", newCount, this);
        // Tutorial achievements are updated only while the matching tutorial step is still locked.
        if (GameManager.mode == 3)
        {
            if (!Tutorial.fairyUnlocked)
            {
                controller.UpdateAchievements("The First Step", 1, this);
            }
            if (!Tutorial.archerUnlocked)
            {
                controller.UpdateAchievements("Waaagggghhhh", orcKill, this);
            }
            if (!Tutorial.timeUnlocked)
            {
                controller.UpdateAchievements("More Waaagggghhhh", archerKill, this);
            }
            if (!Tutorial.bossUnlocked)
            {
                controller.UpdateAchievements("Victory Road", orcKill + archerKill, this);
            }
        }
    }

    /// <summary>
    /// Outside the tutorial, or once the boss is unlocked, this starts the boss alert and drops
    /// typing focus at once. Otherwise the stage goes straight to the clear sequence.
    /// </summary>
    public void StartBoss()
    {
        if (GameManager.mode != 3 || Tutorial.bossUnlocked)
        {
            bossStage = true;
            StartCoroutine(Alert());   
            activeWord = null;
            hasActiveWord = false;
            keyboard.SetNextKey('\0');
        }
        else
        {
            StartCoroutine(Cleared());
        }
    }

    public void SetMultiplier(float value)
    {
        // The custom format ".0" keeps one decimal place, so 2.5 shows as "2.5 x" and 1 as "1.0
        // x".
        multiplierText.text = value.ToString(".0") + " x";
    }

    public void ShowParticle(Vector3 pos)
    {
        // Each particle is its own instance and is destroyed after 2 s.
        var go = Instantiate(droneParticle, pos, Quaternion.identity);
        go.GetComponent<ParticleSystem>().Play();
        Destroy(go, 2);
    }

    public void UnlockAchievement(Achievement achievement)
    {
        // Relies on the banner's child order: child 1 holds the icon image and child 2 holds the
        // name text.
        achievementBanner.transform.GetChild(1).GetComponent<Image>().sprite = achievement.icon;
        achievementBanner.transform.GetChild(2).GetComponent<Text>().text = achievement.name;
        achievementBanner.SetActive(true);
    }

    public void ShowAchievement(string name)
    {
        achievementPop.GetComponentInChildren<Text>().text = name;
        achievementPop.Play("Expand");
    }

    public void OpenAchievement()
    {
        controller.GetComponent<AchievementWindow>().Open();
    }

    public void CallAds()
    {
        // Spelling mode continues straight away. Otherwise `Continue` is passed to `ShowVideoAds`
        // as a callback.
        if (GameManager.GetSpelling())
        {
            Continue();
        }
        else
        {
            AdMobAds.instance.ShowVideoAds(Continue, null, null);
        }
    }
    public void OnAdsFailed()
    {
    }

    /// <summary>
    /// Appends `str` to the shared speech text and raises the bubble according to `num`: 1 gives y
    /// = 17.5, 2 gives 20.5, 3 gives 22.7, 4 gives 25.5 and 5 gives 28.5. Any other `num` only
    /// appends. `Awake` sets the baseline of 15.
    /// </summary>
    public static void AddSpace(string str, int num)
    {
        speech += str;
        speechTex.text = speech;
        var pos = speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition;
        switch (num)
        {
            case 1:
                speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 17.5f, pos.z);
                break;
            case 2:
                speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 20.5f, pos.z);
                break;
            case 3:
                speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 22.7f, pos.z);
                break;
            case 4:
                speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 25.5f, pos.z);
                break;
            case 5:
                speechCanvas.transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 28.5f, pos.z);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Requires at least one word in `words`. When distances tie, the earlier word in the list is
    /// kept because the comparison is strict. It measures from the player animator's transform.
    /// </summary>
    public WordDisplay GetNearestEnemy()
    {
        var nearest = words[0].GetWordDisplay();
        float dist = Vector3.Distance(nearest.transform.position, player.transform.position);
        for(int i = 0; i < words.Count; i++)
        {
            float temp = Vector3.Distance(words[i].GetWordDisplay().transform.position, player.transform.position);
            if(temp < dist)
            {
                nearest = words[i].GetWordDisplay();
                dist = temp;
            }
        }
        return nearest;
    }

    /// <summary>
    /// Like `GetNearestEnemy`, it needs a non-empty `words` list and keeps the earliest word on a
    /// tie. It returns the `Word` so callers can remove it from the list.
    /// </summary>
    public Word GetFurthestEnemy()
    {
        var furthest = words[0];
        float dist = Vector3.Distance(furthest.GetWordDisplay().transform.position, player.transform.position);
        for (int i = 0; i < words.Count; i++)
        {
            float temp = Vector3.Distance(words[i].GetWordDisplay().transform.position, player.transform.position);
            if (temp > dist)
            {
                furthest = words[i];
                dist = temp;
            }
        }
        return furthest;
    }

    public void UpdateGold()
    {
        // Returns before any other work when the scene has no gold text.
        if (goldText == null)
        {
            return;
        }
        goldAnim.Play("CoinOut");
        goldText.text = GameManager.GetGold().ToString();
    }

    public void SpawnWordVisual(char ch)
    {
        // Adds one visual per character to the container; `ClearContainer` removes them.
        Instantiate(wordVisualPrefab, wordVisualContainer).GetComponent<WordVisual>().SetText(ch);
    }

    public void ClearContainer(bool playAnim)
    {
        // `Destroy` takes effect at the end of the frame, so destroying children while iterating
        // the transform does not disturb the loop.
        foreach (Transform child in wordVisualContainer)
        {
            if (playAnim)
            {
                child.GetComponent<Animator>().Play("Kill");
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Runs only when the slot's spell has charges left. The spell's id selects the effect. After
    /// the switch, every call starts the one-second button cooldown, passes -1 to `AddSpell` for
    /// that id and refreshes the score display, including ids outside 0–9.
    /// </summary>
    public void PowerSkill(int slotId)
    {
        if (SpellManager.instance.GetSpellFromSlot(slotId).amount > 0)
        {
            switch (SpellManager.instance.activeSpell[slotId])
            {
                case 0:
                    StartCoroutine(SlowTime());
                    break;
                case 1:
                    StartCoroutine(PushBack());
                    break;
                case 2:
                    StartCoroutine(FreezeOne());
                    break;
                case 3:
                    StartCoroutine(KillOne());
                    break;
                case 4:
                    scoreManager.GainHealth();
                    break;
                case 5:
                    StartCoroutine(Eraser());
                    break;
                case 6:
                    StartCoroutine(CutBack());
                    break;
                case 7:
                    StartCoroutine(FlyAway());
                    break;
                case 8:
                    StartCoroutine(BombAway());
                    break;
                case 9:
                    StartCoroutine(PayDay());
                    break;
                default:
                    break;
            }
            StartCoroutine(Cooldown(slotId));
            SpellManager.instance.AddSpell(SpellManager.instance.activeSpell[slotId], -1);
            scoreManager.Refresh();
        }

    }

    IEnumerator SlowTime()
    {
        // `WaitForSeconds` counts scaled time, so three seconds at half speed last about six
        // seconds in real time.
        Time.timeScale = 0.5f;
        yield return wait3;
        Time.timeScale = 1f;
    }

    IEnumerator BombAway()
    {
        // Applies to the words already on the field now, and through the flag to every word
        // spawned during the next 60 scaled seconds.
        bombAway = true;
        for (int i = 0; i < words.Count; i++)
        {
            words[i].BombAway();
        }
        yield return wait60;
        bombAway = false;
    }

    IEnumerator PayDay()
    {
        // Sets `GameManager.payday` to 1 for 60 scaled seconds; `Restart` also sets it back to 0.
        GameManager.payday = 1;
        yield return wait60;
        GameManager.payday = 0;
    }

    IEnumerator PushBack()
    {
        for (int i = 0; i < words.Count; i++)
        {
            words[i].PushBack();
        }
        yield return null;
    }

    IEnumerator Eraser()
    {
        // `Eraser()` is applied to all words at once, then once per second. With `count` starting
        // at 1 and the loop breaking after the count passes 60, the body runs 60 times, with 59
        // one-second waits between runs.
        var count = 1;
        while (true)
        {
            for (int i = 0; i < words.Count; i++)
            {
                words[i].Eraser();
            }
            count += 1;
            if (count > 60)
            {
                break;
            }
            yield return wait1;
        }

    }

    IEnumerator FreezeOne()
    {
        // Freezes the word nearest the player and does nothing when the field is empty.
        if (words.Count > 0)
        {
            GetNearestEnemy().isFreezed = true;
        }
        yield return null;
    }

    /// <summary>
    /// Picks the furthest word. If it is the word being typed,
    /// typing focus is dropped first so later input does not hit a removed word.
    /// </summary>
    IEnumerator KillOne()
    {
        if (words.Count > 0)
        {
            var furthest = GetFurthestEnemy();
            if (furthest == activeWord)
            {
                activeWord = null;
                hasActiveWord = false;
            }
            // The word is taken out of the list before its display is removed.
            words.Remove(furthest);
            furthest.GetWordDisplay().RemoveWord(false);
        }
        yield return null;
    }

    IEnumerator CutBack()
    {
        for (int i = 0; i < words.Count; i++)
        {
            words[i].CutBack();
        }
        yield return null;
    }

    IEnumerator FlyAway()
    {
        // Sets movement speed to 5 and raises `flyaway` for one scaled second, then restores the
        // normal speed of 0.1.
        scoreManager.FlyAway();
        Movement.speed = 5;
        flyaway = true;
        yield return wait1;
        Movement.speed = 0.1f;
        flyaway = false;
    }

    /// <summary>
    /// Needs a `WordTimer` on the same GameObject. For four seconds movement speed is 5 and the
    /// timer speed 0.5. At the end every word display is removed, and the timer speed is set to 2
    /// and movement back to 0.1.
    /// </summary>
    IEnumerator Special()
    {
        Movement.speed = 5;
        GetComponent<WordTimer>().SetSpeed(0.5f);
        yield return wait4;
        foreach (Word word in words)
        {
            word.GetWordDisplay().RemoveWord(false);
        }
        specialPower = false;
        GetComponent<WordTimer>().SetSpeed(2);
        Movement.speed = 0.1f;
    }
}
