/*
 * Drives a running game through the Game test harness to check three rewards. The combo multiplier
 * rises at 50 and 100 correct keys. A special reward spawned at the boss chest gives a timed
 * special power. A drone appears near thirty seconds and scores 500 when tapped.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests
{
    [Fact]
    public void FiftyAndAHundredCorrectKeysGiveCoolThenGood()
    {
        using var game = Game.Enter();
        var words = game.Find<WordManager>();
        // Types successive words one character at a time, taking from each word only enough
        // characters to bring wordCount up to keys. At 49 with a five-letter word next, only its
        // first letter is typed.
        void TypeUntil(int keys)
        {
            while (words.wordCount < keys)
            {
                var word = game.NextWord();
                foreach (var c in word.Take(keys - words.wordCount)) game.Do("type " + c);
            }
        }
        TypeUntil(49);
        Assert.Equal("x1", game.Text("Combo/Counter"));
        TypeUntil(50);
        Assert.Equal(("x2", "Cool!", 2f), (game.Text("Combo/Counter"), game.Text("Reward/Text"), ScoreManager.comboMultiplier));
        Assert.Equal("SlideIn", Game.Anim("Reward").currentState);
        TypeUntil(100);
        Assert.Equal(("x3", "Good!", 3f), (game.Text("Combo/Counter"), game.Text("Reward/Text"), ScoreManager.comboMultiplier));
        Assert.Equal(100, words.highCombo);
    }

    [Fact]
    public void ASpecialRewardBeforeTheBossIsClearedRunsSpecial()
    {
        using var game = Game.Enter(menu: new[] { "call GameManager.SyllabusA", "call GameManager.SyllabusB 0", "call GameManager.SpellSelect" });
        while (GameManager.stage == 1) game.Do("type " + game.NextWord());
        // The boss chest read next is only fetched once the boss flag is up, waiting at most 10.
        game.WaitUntil(() => WordManager.bossUp, 10);
        var chest = game.Find<WordManager>().bossChest;
        // Spawns the special reward directly under the chest instead of earning it.
        Object.Instantiate(chest.specialReward, chest.transform);
        game.Do("wait 1");
        Assert.True(WordManager.specialPower);
        // Survives in half steps, at most 40 times, until speed reaches 5, so a slow change does
        // not fail the test early.
        for (int i = 0; i < 40 && Movement.speed != 5f; i++) game.Survive(0.5f);
        Assert.Equal(5f, Movement.speed);
        Assert.True(WordManager.specialPower);
        game.Do("wait 4.1");
        Assert.False(WordManager.specialPower);
        Assert.Equal(0.1f, Movement.speed);
    }

    [Fact]
    public void ADroneComesAboutThirtySecondsInAndATapScores500()
    {
        using var game = Game.Enter();
        // After 27 there must be no drone and after 31 there must be one, which pins its arrival
        // between them.
        game.Survive(27);
        Assert.Null(GameObject.Find("Drone(Clone)"));
        game.Survive(4);
        Assert.NotNull(GameObject.Find("Drone(Clone)"));
        var score = game.Find<ScoreManager>().score;
        game.Do("tap Drone(Clone)", "wait 1.6");
        Assert.Equal(score + 500, game.Find<ScoreManager>().score);
        Assert.Equal("500", game.Text("Fairy/Text"));
        Assert.Null(GameObject.Find("Drone(Clone)"));
    }
}
