/*
 * Plays whole runs of each mode through Game.Enter, which registers ANN, optionally signs in and
 * sets the stage. It then runs a menu path, presses Play unless the path enters the Tutorial, and
 * waits out the loading screen. Facts then type words, cast power-ups or let enemies through, and
 * check scores, gold, health, flags and server.json. The local helpers build on one another: Die
 * waits for the game to be over, TenWords types until GameManager.stage changes, and ClearTheBoss
 * adds the boss phase. Static fields such as stage, freeze and the Tutorial flags are read and set
 * directly. A setup action runs after each new Game restores the statics.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    /// <summary>Lets the enemies through until the game is over.</summary>
    static void Die(Game game) => game.WaitUntil(() => game.Find<WordManager>().GetOver(), 40);

    /// <summary>Types the words until the stage rises, then the boss's sentence, and waits out the clearing.</summary>
    static void ClearTheBoss(Game game)
    {
        // The boss flag is expected to rise within ten seconds of the stage change. Sixteen
        // seconds of typing every unspared word on screen then clear the boss sentence and the
        // chest.
        TenWords(game);
        game.WaitUntil(() => WordManager.bossUp, 10);
        game.Survive(16);
    }

    static void TenWords(Game game)
    {
        // The stage is read once, and the loop stops at its first change. NextWord polls for up to
        // 20 seconds (80 waits of 0.25) and First throws if no word appears, which fails the test
        // instead of looping forever.
        int stage = GameManager.stage;
        while (GameManager.stage == stage) game.Do("type " + game.NextWord());
    }

    /// <summary>
    /// This menu step opens the syllabus chooser, and a following SyllabusB call picks the grade.
    /// </summary>
    static readonly string Syllabus = "call GameManager.SyllabusA";

    [Fact]
    public void FreezeStopsTheClockAndDoublesScoresAndTheBombClearsTheScreen()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        // The word is read before Freeze so that it can be typed while the enemies stand still.
        var word = game.NextWord();
        // While freeze runs, the clock shows and powerUp[1] is disabled. One second later the
        // single display has not moved, and by then the button is interactable again.
        game.Do("call WordManager.Freeze");
        Assert.True(WordManager.freeze);
        Assert.True(game.Shows("TimeClock"));
        Assert.False(words.powerUp[1].interactable);
        var position = Game.Displays().Single().transform.position;
        game.Do("wait 1");
        Assert.Equal(position, Game.Displays().Single().transform.position);
        Assert.True(words.powerUp[1].interactable);
        // The one word typed under freeze gives 1000. Freeze ends within the next two seconds, and
        // a later Freeze call leaves it off.
        game.Do("type " + word, "wait 1.6");
        Assert.Equal("1000", game.Text("HUD/Score"));
        game.Do("wait 2");
        Assert.False(WordManager.freeze);
        Assert.False(game.Shows("TimeClock"));
        game.Do("call WordManager.Freeze");
        Assert.False(WordManager.freeze);

        // Once two words are up, Bomb removes both and adds 500. bombCount drops to 0, so the next
        // Bomb leaves the single word standing.
        game.WaitUntil(() => words.words.Count == 2, 15);
        game.Do("call WordManager.Bomb", "wait 1.6");
        Assert.Empty(words.words);
        Assert.Equal("1500", game.Text("HUD/Score"));
        Assert.Equal(0, WordManager.bombCount);
        game.WaitUntil(() => words.words.Count == 1, 10);
        game.Do("call WordManager.Bomb");
        Assert.Single(words.words);
    }

    [Fact]
    public void PauseQuitRestartAndBackToTheMenu()
    {
        using var game = Game.Enter();
        // Escape pauses the game. With timeScale at 0, the HUD distance stays the same across a
        // two-second wait, and PauseGame sets timeScale back to 1.
        game.Do("type " + game.NextWord(), "wait 2", "key Escape");
        Assert.True(game.Shows("PauseMenu"));
        Assert.Equal(0f, Time.timeScale);
        var distance = game.Text("HUD/Distance");
        game.Do("wait 2");
        Assert.Equal(distance, game.Text("HUD/Distance"));
        game.Do("call WordManager.PauseGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(game.Shows("PauseMenu"));

        // Restart from the pause menu resets score, stage and the word list, and timeScale is 1
        // once it runs.
        game.Do("call WordManager.PauseGame", "call WordManager.Restart", "wait 1.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("0", game.Text("HUD/Score"));
        Assert.Equal(1, GameManager.stage);
        Assert.Empty(game.Find<WordManager>().words);

        // Escape with the quit confirm up closes only that dialog.
        game.Do("key Escape", "call WordManager.Quit");
        Assert.True(game.Shows("QuitConfirm"));
        game.Do("key Escape");
        Assert.False(game.Shows("QuitConfirm"));
        // BackToMenu loads Test_Menu within five seconds, and timeScale is 1 there.
        game.Do("call WordManager.Quit", "call WordManager.BackToMenu", "wait 5");
        Assert.Equal("Test_Menu", Engine.SceneName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AWatchedAdContinuesTheRunWithItsScore()
    {
        using var game = Game.Enter();
        game.Do("type " + game.NextWord());
        Die(game);
        var score = game.Find<ScoreManager>().score;
        // CallAds after death prints a rewarded-ad line and resumes the run: it is no longer over,
        // Summary is hidden, and health is 0. The score is unchanged two seconds later.
        Assert.Contains("[Ads] rewarded ad shown", Game.Printed(() => game.Do("call WordManager.CallAds")));
        Assert.False(game.Find<WordManager>().GetOver());
        Assert.False(game.Shows("Summary"));
        Assert.Equal(0, game.Find<ScoreManager>().health);
        game.Do("wait 2");
        Assert.Equal(score, game.Find<ScoreManager>().score);
    }

    [Fact]
    public void APremiumPlayerPlaysSpellingBeeAndContinuesWithoutAnAd()
    {
        using var game = new Game(prefs: Game.Registered("ANN"), seed: Game.Ann);
        // Signing in and approving one purchase gives premium, so Spelling Bee opens. One Right
        // selects grade 1.
        game.Do("call LoginManager.SignIn", "wait 0.2", "call GameManager.Premium");
        UnityPurchasing.ApprovePurchases = true;
        game.Do("call GameManager.ProcessPurchase");
        UnityPurchasing.ApprovePurchases = false;
        game.Do("call GameManager.SpellingBee", "call GameManager.Right", "call GameManager.Play", "wait 4");
        Assert.Equal((0, 1), (GameManager.mode, GameManager.grade));
        // Grade 1's words are the spelling2 values of the first listLength entries, where
        // listLength is read from entry 1.
        var grade2 = JsonData.instance.myWordList.Take(JsonData.instance.myWordList[1].listLength).Select(w => w.spelling2);
        var word = game.NextWord();
        Assert.Contains(word, grade2);
        game.Do("type " + word);
        Die(game);
        // The run's score is stored under key 1, matching grade 1, just as id 4 matched grade 4 in
        // the menu fact.
        Assert.Contains("\"1\":" + game.Find<ScoreManager>().score + "}", game.ServerFile);
        Assert.True(game.Shows("Summary/Continue"));
        // A premium player continues without any ad line being printed.
        Assert.DoesNotContain("[Ads]", Game.Printed(() => game.Do("call WordManager.CallAds")));
        Assert.False(game.Find<WordManager>().GetOver());
    }

    [Fact]
    public void SyllabusModeShowsTheSpellsOpensTheChestAndSendsTheGradesScore()
    {
        // Linked so that the score reaches the server. Book4 in Slot0 makes Heal the first
        // power-up and leaves the second hidden.
        using var game = Game.Enter(linked: true, menu: new[] { Syllabus, "call GameManager.SyllabusB 0", "call GameManager.SpellSelect", "drag Book4 Slot0" });
        Assert.Equal((1, 0), (GameManager.mode, GameManager.grade));
        var words = game.Find<WordManager>();
        Assert.True(words.powerUp[0].gameObject.activeSelf);
        Assert.Equal("Heal", words.powerUp[0].GetComponent<Image>().sprite.name);
        Assert.False(words.powerUp[1].gameObject.activeSelf);
        // Easy words are syllabus1 values over the first listLength entries, where entry 8 gives
        // that length.
        var easy = JsonData.instance.myWordList.Take(JsonData.instance.myWordList[8].listLength).Select(w => w.syllabus1).ToList();
        Assert.Contains(game.NextWord(), easy);

        int gold = GameManager.GetGold();
        ClearTheBoss(game);
        Assert.False(WordManager.bossStage);
        Assert.Equal("ChestClose", words.bossChest.GetComponent<Animator>().currentState);
        // The bound 10 * 5 + 5 counts ten words at the 5 gold one word earns (see the Pay Day
        // check) plus 5 more. The >= leaves room for gold won in the boss phase.
        Assert.True(GameManager.GetGold() >= gold + 10 * 5 + 5);
        Assert.Empty(words.bossChest.rewardList);
        // Once the chest closes, its rewardList is empty and only its two fixed children remain.
        Assert.Equal(0, words.bossChest.transform.childCount - 2);

        Die(game);
        game.Do("wait 4");
        var score = game.Find<ScoreManager>();
        Assert.True(game.Shows("SyllabusSummary"));
        Assert.Equal("easy", game.Text("SyllabusSummary/Difficulty"));
        Assert.Equal("3 LETTER WORD", game.Text("SyllabusSummary/Word1"));
        Assert.Equal("X2", game.Text("SyllabusSummary/Multiplier"));
        int total = new[] { "Score1", "Score2", "Score3" }.Sum(t => int.Parse(game.Text("SyllabusSummary/" + t)));
        Assert.True(total > 0);
        // Total is the sum of the three word scores times Distance times the X2 multiplier. For
        // example, scores summing to 120 at distance 3 give 720.
        Assert.Equal(total * int.Parse(game.Text("SyllabusSummary/Distance")) * 2, int.Parse(game.Text("SyllabusSummary/Total")));
        // Syllabus scores are keyed as 9 plus the grade, so grade 0 stores under 9 and grade 3
        // under 12. The pattern accepts a comma or a brace after the number.
        Assert.Matches("\"9\":" + score.score + "[,}]", game.ServerFile);

        // Syllabus 1's fourth grade, which has no difficulty name, ends in its summary too.
        using var fourth = Game.Enter(linked: true, menu: new[] { "call GameManager.Syllabus1", "call GameManager.Right", "call GameManager.Right", "call GameManager.Right", "call GameManager.SpellSelect" });
        // Three Rights from grade 0 reach grade 3, whose summary reads 12 LETTER WORD and whose
        // score lands under key 12.
        fourth.Do("type " + fourth.NextWord());
        Die(fourth);
        fourth.Do("wait 4");
        Assert.Equal("12 LETTER WORD", fourth.Text("SyllabusSummary/Word1"));
        Assert.Matches("\"12\":" + fourth.Find<ScoreManager>().score + "[,}]", fourth.ServerFile);
    }

    [Fact]
    public void EachSpellTakesACharge()
    {
        // Cast overwrites activeSpell[0] and grants one charge each time, so this one slot tries
        // all ten spells in turn.
        using var game = Game.Enter(menu: new[] { Syllabus, "call GameManager.SyllabusB 0", "call GameManager.SpellSelect", "drag Book0 Slot0" });
        var words = game.Find<WordManager>();
        var spells = SpellManager.instance;
        // Ready waits until the first power-up is interactable and at least one word is on screen.
        // Cast then asserts that its charge is spent and the button disabled.
        void Ready() => game.WaitUntil(() => words.powerUp[0].interactable && words.words.Count > 0, 10);
        void Cast(int id)
        {
            Ready();
            spells.activeSpell[0] = id;
            spells.spellList[id].amount = 1;
            game.Do("call WordManager.PowerSkill 0");
            Assert.Equal(0, spells.spellList[id].amount);
            Assert.False(words.powerUp[0].interactable);
        }
        WordDisplay First() => words.words[0].GetWordDisplay();

        // Spell 0 halves timeScale, which is back to 1 after 6.1 seconds.
        Cast(0);
        Assert.Equal(0.5f, Time.timeScale);
        game.Do("wait 6.1");
        Assert.Equal(1f, Time.timeScale);
        var z = First().transform.position.z;
        // Spell 1 moves the first enemy more than 15 units further along z.
        Cast(1);
        Assert.True(First().transform.position.z > z + 15);
        Ready();
        var nearest = words.GetNearestEnemy();
        // Spell 2 freezes the nearest enemy, and spell 3 kills the furthest one and removes it
        // from the list.
        Cast(2);
        Assert.True(nearest.isFreezed);
        Ready();
        var furthest = words.GetFurthestEnemy();
        Cast(3);
        Assert.DoesNotContain(furthest, words.words);
        Assert.True(furthest.GetWordDisplay().isDead);
        // Health counts hearts lost here: it is 0 before any hit and 1 after a landing. Heal,
        // spell 4, sets it back to 0.
        game.WaitUntil(() => game.Find<ScoreManager>().health == 1, 30);
        Cast(4);
        Assert.Equal(0, game.Find<ScoreManager>().health);
        // A word longer than two letters is awaited so that spell 5 has room to shorten it within
        // a second.
        game.WaitUntil(() => words.words.Count > 0 && words.words[0].word.Length > 2, 20);
        var before = words.words[0].word;
        Cast(5);
        game.Do("wait 1.1");
        Assert.True(words.words[0].word.Length < before.Length);
        // Spell 6 swaps the first word for one taken from the first 15 syllabus1 entries.
        Cast(6);
        var shortWords = JsonData.instance.myWordList.Take(15).Select(w => w.syllabus1);
        Assert.Contains(words.words[0].word, shortWords);
        // Spell 7 raises Movement.speed to 5 and sets flyaway. One second later the speed is 0.1.
        Cast(7);
        Assert.Equal(5f, Movement.speed);
        Assert.True(WordManager.flyaway);
        game.Do("wait 1.1");
        Assert.Equal(0.1f, Movement.speed);
        // Spell 8 turns every word into repeats of its own first letter.
        Cast(8);
        Assert.All(words.words, w => Assert.True(w.word.All(c => c == w.word[0])));
        // Spell 9 sets payday to 1, so the next word earns 6 gold instead of 5.
        Cast(9);
        Assert.Equal(1, GameManager.payday);
        int gold = GameManager.GetGold();
        game.Do("type " + words.words[0].word, "wait 0.1");
        Assert.Equal(gold + 6, GameManager.GetGold());

        // A new game starts without the Pay Day bonus.
        game.Do("call WordManager.PauseGame", "call WordManager.Restart", "wait 1.1");
        // After Restart a word earns 5 again, so payday does not survive a new game.
        gold = GameManager.GetGold();
        game.Do("type " + game.NextWord(), "wait 0.1");
        Assert.Equal(gold + 5, GameManager.GetGold());
    }

    /// <summary>
    /// Clears every Tutorial unlock flag. Passed as setup, it runs after Statics.Restore and gives
    /// a player who has unlocked nothing.
    /// </summary>
    static void NewPlayer() => Tutorial.fairyUnlocked = Tutorial.archerUnlocked = Tutorial.timeUnlocked = Tutorial.bossUnlocked =
        Tutorial.mountUnlocked = Tutorial.freeUnlocked = Tutorial.syllabusUnlocked = Tutorial.eliteUnlocked = false;

    [Fact]
    public void TheTutorialSendsOrcsAndItsAchievementsUnlockTheNextSteps()
    {
        // The Tutorial path loads Test_Tutorial with mode 3 and skips Play, and the freeze button
        // stays hidden.
        using var game = Game.Enter(linked: true, setup: NewPlayer, menu: new[] { "call GameManager.TutorialMode" });
        Assert.Equal(("Test_Tutorial", 3), (Engine.SceneName, GameManager.mode));
        Assert.False(game.Find<WordManager>().freezeButton.gameObject.activeSelf);
        var kinds = new HashSet<string>();
        // Every display's name is collected while stage 1 lasts, and the expected set holds only
        // Orc clones.
        while (GameManager.stage == 1)
        {
            var word = game.NextWord();
            kinds.UnionWith(Game.Displays().Select(d => d.name));
            game.Do("type " + word);
        }
        Assert.Equal(new[] { "Orc(Clone)" }, kinds);
        // The Tutorial ends by itself after stage 1 as cleared, with Victory Road shown.
        // server.json records achievements 0, 1 and 3 as completed and 2 as not.
        game.WaitUntil(() => game.Find<WordManager>().GetOver(), 10);
        Assert.True(game.Find<WordManager>().cleared);
        Assert.Equal("Victory Road", game.Text("AchievementBanner/Name"));
        Assert.Equal("Expand", Game.Anim("AchievementPop").currentState);
        Assert.Contains("\"0\":[\"1\",\"true\"],\"1\":[\"10\",\"true\"],\"2\":[\"0\",\"false\"],\"3\":[\"10\",\"true\"]", game.ServerFile);

        // Back in the menu, the next sign-in loads them, and the Tutorial opens its next steps.
        game.Do("call WordManager.BackToMenu", "wait 5");
        // Back in the menu, those achievements unlock the fairy, archer and boss steps, and the
        // Tutorial button reads 4/6.
        Assert.True(Tutorial.fairyUnlocked && Tutorial.archerUnlocked && Tutorial.bossUnlocked);
        Assert.Equal("4/6", game.Text("MainMenu/Tutorial/Text"));
    }

    [Fact]
    public void TheTutorialMixesEnemiesByWhatIsUnlocked()
    {
        using var game = Game.Enter(setup: NewPlayer, menu: new[] { "call GameManager.TutorialMode" });
        var words = game.Find<WordManager>();
        // Picks calls GetIndex(3) a hundred times and keeps the distinct results in order. With no
        // unlocks it gives 2, archer alone gives 1, time adds 2, and mount at stage 2 gives 0 and
        // 3.
        int[] Picks() => Enumerable.Range(0, 100).Select(i => words.GetIndex(3)).Distinct().OrderBy(i => i).ToArray();
        Assert.Equal(new[] { 2 }, Picks());
        Tutorial.archerUnlocked = true;
        Assert.Equal(new[] { 1 }, Picks());
        Tutorial.timeUnlocked = true;
        Assert.Equal(new[] { 1, 2 }, Picks());
        Tutorial.mountUnlocked = true;
        GameManager.stage = 2;
        Assert.Equal(new[] { 0, 3 }, Picks());
    }

    [Fact]
    public void ClearingTheTutorialBossBeforeTheMountGivesDragonSlayer()
    {
        // These flags give a player who has reached the boss but not the mount. Clearing the boss
        // ends the run and completes achievement 4.
        void Boss()
        {
            NewPlayer();
            Tutorial.fairyUnlocked = Tutorial.archerUnlocked = Tutorial.timeUnlocked = Tutorial.bossUnlocked = true;
        }
        using var game = Game.Enter(setup: Boss, menu: new[] { "call GameManager.TutorialMode" });
        ClearTheBoss(game);
        Assert.True(game.Find<WordManager>().GetOver());
        Assert.True(game.Find<AchievementController>().achievements[4].isCompleted);
    }

    [Fact]
    public void AnAchievementEarnedInPlayIsSavedAndCompletesOnce()
    {
        // Ten words and a death reach at least 5000, the target shown for achievement 6 in the
        // menu fact, so it completes with that score.
        using var game = Game.Enter(linked: true);
        TenWords(game);
        Die(game);
        int score = game.Find<ScoreManager>().score;
        Assert.True(score >= 5000);
        Assert.Equal("Knowledge Is Power", game.Text("AchievementBanner/Name"));
        Assert.Equal("Expand", Game.Anim("AchievementPop").currentState);
        Assert.Contains("\"6\":[\"" + score + "\",\"true\"]", game.ServerFile);
        game.Do("call WordManager.OpenAchievement");
        Assert.Equal("Knowledge Is Power  5000/5000  Completed", game.Text("AchievementWindow/Entry6"));

        // A higher score after a continue leaves the completed achievement as it was.
        game.Do("call WordManager.OpenAchievement", "call WordManager.CallAds");
        // OpenAchievement toggles the window shut before the continue. The later, higher score
        // leaves the stored entry at the first score.
        game.Survive(16);
        Die(game);
        Assert.True(game.Find<ScoreManager>().score > score);
        Assert.Contains("\"6\":[\"" + score + "\",\"true\"]", game.ServerFile);
    }

    [Fact]
    public void AFallingWordCostsAHeartWhenItLands()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        // A container from SpawnWord is added by hand under the word cat and has three children.
        var container = words.wordSpawner.SpawnWord();
        words.words.Add(new Word("cat", container));
        Assert.Equal(3, container.transform.childCount);
        // After twenty seconds of typing, no heart has been lost. The falling cat then lands and
        // raises health, the count of hearts lost, to 1.
        game.Survive(20);
        Assert.Equal(0, game.Find<ScoreManager>().health);
        game.WaitUntil(() => game.Find<ScoreManager>().health == 1, 15);
    }

    [Fact]
    public void AClickPlacesTheTargetOnTheSurfaceHit()
    {
        using var game = Game.Enter();
        var marker = GameObject.Find("TargetMarker").transform;
        Assert.Equal(Vector3.zero, marker.position);
        // A click at screen point 540,1000 moves the marker from the origin onto the surface hit.
        // Its y lies between 2.4 and 3.6, and its z lies 10 to 150 units beyond the camera.
        game.Do("click 540 1000");
        var camera = Camera.main.transform.position;
        Assert.InRange(marker.position.y, 2.4f, 3.6f);
        Assert.InRange(marker.position.z, camera.z + 10, camera.z + 150);
    }
}
