/*
 * End-to-end tests drive the typing game through the Game harness. Each test enters a scene, sends
 * commands such as "type", "press", "wait" and "call" through Do, or lets time pass with WaitUntil
 * and Survive, and then checks scene objects, HUD texts, static fields of WordManager and
 * GameManager, and the server's JSON file. The static fields (stage, enemyCount, bossUp, speech)
 * are shared between tests, and the assembly runs tests one at a time. Each test disposes its game
 * through using when it ends.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    [Fact]
    public void TypingPicksTheEnemyByItsInitialAndKillsIt()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        var word = game.NextWord();
        Assert.Contains(words.doors, d => d.locked);
        Assert.Equal(1, WordManager.enemyCount);

        // Typing only the initial locks onto the enemy: its display drops that letter, and only
        // the key for the next letter stays enabled.
        game.Do("type " + word[0]);
        Assert.Equal(word.Substring(1).ToUpper(), game.Words().Single().ToUpper());
        // Assumes buttonList runs A to Z, so 'c' gives index 2.
        var next = words.keyboard.buttonList[char.ToUpper(word[1]) - 'A'];
        Assert.True(next.enabled);
        Assert.Equal(1, words.keyboard.buttonList.Count(b => b.enabled));

        // The 1.6 s wait lets the kill finish; one word is then worth 500 points and 5 gold.
        game.Do("type " + word.Substring(1), "wait 1.6");
        Assert.Equal("500", game.Text("HUD/Score"));
        Assert.Equal("5", game.Text("HUD/Gold"));
        Assert.Equal(0, words.keyboard.buttonList.Count(b => b.enabled));

        // The on-screen keys type as the keyboard does.
        var second = game.NextWord();
        // The on-screen keys go through the same path as typing, so the score doubles to 1000 and
        // correctCount counts the letters of both words.
        foreach (var c in second) game.Do("press Key" + char.ToUpper(c));
        game.Do("wait 1.6");
        Assert.Equal("1000", game.Text("HUD/Score"));
        Assert.Equal(word.Length + second.Length, words.correctCount);
        Assert.Equal(0, Engine.Errors);
    }

    [Fact]
    public void AMistypeResetsTheCombo()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        var word = game.NextWord();
        game.Do("type " + word.Substring(0, 2));
        Assert.Equal(2, words.wordCount);
        // Takes the first letter of the alphabet that differs from the third letter, so the key is
        // surely wrong: for "cat", 't' gives 'a'.
        var wrong = "abcdefghijklmnopqrstuvwxyz".First(c => c != word[2]);
        game.Do("type " + wrong);
        // The mistype drops the combo to 0 and shows the full word again, yet typedCount still
        // counts all three keys, the wrong one included.
        Assert.Equal(0, words.wordCount);
        Assert.Equal("XMark", Game.Anim("xMark").currentState);
        Assert.Equal("x1", game.Text("Combo/Counter"));
        Assert.Equal(word.ToUpper(), game.Words().Single().ToUpper());
        Assert.Equal(3, words.typedCount);
    }

    [Fact]
    public void TheLengthRuleOfEveryStage()
    {
        using var game = Game.Enter();
        // Stage mapped to the shortest and longest allowed word; stage 14 is held to the rule of
        // stage 10, and each stage takes 200 draws.
        var rules = new Dictionary<int, (int min, int max)> { [1] = (1, 3), [2] = (1, 5), [3] = (3, 6), [4] = (4, 8), [5] = (4, 10), [6] = (6, 10), [7] = (6, 12), [8] = (8, 12), [9] = (8, 14), [10] = (10, 99), [14] = (10, 99) };
        foreach (var rule in rules)
        {
            GameManager.stage = rule.Key;
            for (int i = 0; i < 200; i++) Assert.InRange(WordGenerator.GetRandomWord().Length, rule.Value.min, rule.Value.max);
        }
    }

    [Fact]
    public void ANewInitialIsNeverOneAlreadyOnScreen()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        // After 6.5 s at least two words are on screen, and no two share an initial.
        game.Do("wait 6.5");
        var live = words.words.Select(w => w.word[0]).ToList();
        Assert.True(live.Count >= 2);
        Assert.Equal(live.Count, live.Distinct().Count());
        foreach (var w in words.words) Assert.False(words.CheckInitial(w.word));
    }

    [Fact]
    public void EnemiesWalkShootFireWordsComeAsElitesAndFromTheSides()
    {
        using var game = Game.Enter(stage: 6);
        var seen = new HashSet<string>();
        var elite = new HashSet<string>();
        var sides = 0;
        var known = new HashSet<WordDisplay>();
        void Look()
        {
            // known.Add is true only for a display not seen before, so each enemy counts once; one
            // spawned left of x 10 or right of x 70 counts as a side spawn.
            foreach (var d in Game.Displays().Where(known.Add))
            {
                seen.Add(d.name.Replace("(Clone)", ""));
                float x = d.transform.position.x;
                if (x < 10 || x > 70) sides++;
            }
            foreach (var d in Game.Displays().Where(d => d.name.StartsWith("Elite") && !d.isDead)) elite.Add(d.text.text);
            // A dead archer or dragon shoots no more.
            Assert.DoesNotContain(Game.Displays(), d => d.isDead && (d.GetComponent<Archer>() || d.GetComponent<Dragon>()) && d.GetComponent<Animator>().currentState == "Attack");
        }
        // Dragons are spared, and archers until one shoots.
        game.Survive(150, Look, spare: d => d.name.StartsWith("Dragon") || d.name.StartsWith("Archer") && !seen.Contains("ArrowWord"));
        var all = new[] { "Boss", "Dragon", "Archer", "Orc", "Gargoyle", "Elite", "FireWord", "ArrowWord" };
        Assert.Empty(all.Except(seen));
        Assert.True(elite.Count >= 2);
        Assert.True(sides > 0);
        // health counts hits taken (1, then 2, in the next test), so 0 means no enemy got through
        // in 150 s.
        Assert.Equal(0, game.Find<ScoreManager>().health);
    }

    [Fact]
    public void ThreeHitsEndTheGameWithASummaryAndANewHighScore()
    {
        using var game = Game.Enter(linked: true);
        var score = game.Find<ScoreManager>();
        var border = game.Find<Border>();
        game.Do("type " + game.NextWord());

        // The first hit leaves two hearts, a blue shield with invulnerability, and a bomb with its
        // explosion.
        game.WaitUntil(() => score.health == 1, 20);
        Assert.Equal("2", game.Text("HUD/Hearts"));
        Assert.True(border.invulnerable && border.blueShield.isPlaying);
        Assert.Equal(1, WordManager.bombCount);
        Assert.True(game.Find<WordManager>().explosionParticle.isPlaying);
        game.WaitUntil(() => score.health == 2, 20);
        Assert.True(border.redShield.isPlaying);
        // The third hit ends the game.
        game.WaitUntil(() => game.Find<WordManager>().GetOver(), 20);

        game.Do("wait 4");
        Assert.Equal(score.score.ToString(), game.Text("Summary/Score"));
        // Only correct keys were typed, so accuracy is 100.00% and the praise is the top one.
        Assert.Equal("100.00%", game.Text("Summary/Accuracy"));
        Assert.Equal(game.Find<WordManager>().highCombo.ToString(), game.Text("Summary/TopCombo"));
        Assert.Equal("Incredible !", game.Text("Summary/Praise"));
        Assert.Equal(1, score.starImage.Count(i => i.enabled));
        Assert.Equal("New high score!", game.Text("Summary/HighScore/Text"));
        // The summary's clip plays its sound, and the music fades out under it.
        var trigger = game.Find<SoundTrigger>();
        (trigger.played, trigger.canPlay) = (false, true);
        game.Do("wait 1");
        Assert.True(game.Find<SoundManager>().bgmSource.volume <= 0.1f);
        Assert.Equal(score.score, GameManager.GetBasicScore());
        // Reads the raw JSON: Premium is written before Score, as the server's Player class
        // declares them.
        Assert.Contains("\"ANN\":{\"Premium\":false,\"Score\":" + score.score, game.ServerFile);
        Assert.Equal(GameManager.GetGold(), PlayerPrefs.GetInt("playerGold"));
        Assert.True(GameManager.GetGold() >= 5);

        // Back in the menu, still signed in, the Basic panel shows the linked player's score as
        // the server now has it.
        game.Seed("SendLeaderboard.php?playername=ANN&score=99999");
        game.Do("call WordManager.BackToMenu", "wait 1");
        // One second into the transition the loading image is opaque; after it ends it is clear
        // again.
        Assert.Equal(1f, GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingTransition>().loadingImages[0].color.a);
        game.Do("wait 4", "call GameManager.Basic");
        Assert.Equal("Test_Menu", Engine.SceneName);
        Assert.Equal("99999", game.Text("BasicPlay/BasicHighScore"));
        Assert.Equal(0, Engine.Errors);
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("Loading").GetComponent<LoadingTransition>().loadingImages[0].color.a);
    }

    [Fact]
    public void ASideSpawnerWhoseEnemyARestartRemovedSpawnsAgain()
    {
        using var game = Game.Enter(stage: 6);
        var sides = game.Find<SideSpawnerMain>();
        // A living enemy within 6 units of a side spawner.
        bool Near(WordDisplay d, SideSpawner s) => !d.isDead && Vector3.Distance(d.transform.position, s.transform.position) < 6;
        SideSpawner side = null;
        // Up to 240 rounds of 0.5 s, sparing enemies near either side spawner until one of them
        // shows an enemy.
        for (int i = 0; i < 240 && side == null; i++)
        {
            game.Survive(0.5f, spare: d => Near(d, sides.left) || Near(d, sides.right));
            side = new[] { sides.left, sides.right }.FirstOrDefault(s => Game.Displays().Any(d => Near(d, s)));
        }
        Assert.NotNull(side);

        game.Do("call WordManager.PauseGame", "call WordManager.Restart");
        // Snapshot after the restart, so only enemies spawned later are counted as new.
        var known = new HashSet<WordDisplay>(Game.Displays());
        var again = 0;
        game.Survive(240, () => again += Game.Displays().Where(known.Add).Count(d => Near(d, side)));
        Assert.True(again > 0);
    }

    [Fact]
    public void TheBossSentenceIsTypedWordByWordIntoTheSpeechBubble()
    {
        using var game = Game.Enter();
        var typed = 0;
        // Counts the words typed until the stage leaves 1; the boss comes after ten.
        for (; GameManager.stage == 1; typed++) game.Do("type " + game.NextWord());
        Assert.Equal(10, typed);
        Assert.Equal("AlertIn", Game.Anim("alertBanner").currentState);
        game.WaitUntil(() => WordManager.bossUp, 10);
        var boss = Game.Displays().Single(d => d.isBoss);
        var sentence = new List<string>();
        while (!boss.isDead)
        {
            // The boss shows one word at a time, so the next word to type is read back from its
            // text.
            var word = boss.text.text.ToLower();
            sentence.Add(word);
            game.Do("type " + word);
        }
        // First two words, a line break, then the next two: for "a b c d e" that is "a b\nc d".
        var expected = string.Join(" ", sentence.Take(2)) + "\n" + string.Join(" ", sentence.Skip(2).Take(2));
        Assert.StartsWith(expected, WordManager.speech);
        game.Do("wait 7");
        // Line breaks are escaped so a failure message shows them.
        Assert.StartsWith(expected.Replace("\n", "\\n"), game.Text("Speech/Bubble/Text").Replace("\n", "\\n"));
        Assert.True(WordManager.bossStage);
        game.Do("wait 4");
        Assert.False(WordManager.bossStage);
        Assert.Equal(("1", "1", "3"), (game.Text("HUD/StageNumber"), game.Text("Progress/CurrentStage"), game.Text("Progress/NextStage")));
        // bossMultiplier is private, so it is read by reflection.
        Assert.Equal(2, (int)typeof(ScoreManager).GetField("bossMultiplier", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game.Find<ScoreManager>()));
        Assert.All(game.Find<WordManager>().powerUp, b => Assert.True(b.interactable));
    }

    [Fact]
    public void FloorsAreAddedAheadRemovedWhenPassedAndChangeWithTheStage()
    {
        using var game = Game.Enter(stage: 3);
        var player = GameObject.FindGameObjectWithTag("Player").transform;
        // All scene objects tagged Floor.
        GameObject[] Floors() => Engine.SceneObjects().Where(g => g.CompareTag("Floor")).ToArray();
        // The nearest floor ahead of the player.
        var first = Floors().Where(f => f.transform.position.z > player.position.z).OrderBy(f => f.transform.position.z).First();
        float farthest = Floors().Max(f => f.transform.position.z);
        Assert.Equal("Forest(Clone)", first.name);
        Assert.True(game.Find<FloorManager>().lighting[0].activeSelf);

        game.WaitUntil(() => WordManager.bossUp, 10);
        game.Survive(16);
        Assert.False(WordManager.bossStage);
        // Passes only if the first floor now compares equal to null, which a UnityEngine.Object
        // does once destroyed.
        Assert.True(first == null);
        Assert.True(Floors().Max(f => f.transform.position.z) > farthest);
        // The farthest floor after the boss is a Mountain one, and the lighting has moved from the
        // first entry to the second.
        Assert.StartsWith("Mountain", Floors().OrderBy(f => f.transform.position.z).Last().name);
        Assert.True(game.Find<FloorManager>().lighting[1].activeSelf);
        Assert.False(game.Find<FloorManager>().lighting[0].activeSelf);
    }
}
