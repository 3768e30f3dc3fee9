/*
 * Drives the menu scene through the Game harness. Each fact builds a fresh Game, which restores
 * the static fields, gets its own temporary data folder, and takes optional saved PlayerPrefs and
 * server calls seeded before start. It then issues session commands such as call, input, drag and
 * wait. Results are checked through visible Text, shown objects, static fields and the server's
 * JSON file. Facts that need a second device create another Game on the first one's ServerUrl, so
 * its requests reach the same server data. The using declarations dispose each Game, which tears
 * the session and engine down and deletes the folder.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{

    [Fact]
    public void StartShowsTheMenuWithTheNameListTheBannerAndThePrice()
    {
        // With no prefs and no seeds this is a first launch with nobody registered, so the
        // Register panel's NameField is expected to be showing.
        using var game = new Game();
        game.Do("wait 0.1");
        Assert.True(AdMobAds.bannerLoaded);
        Assert.Equal("name", NameChecker.instance.nameList[0].data[0]);
        Assert.True(game.Shows("Register/NameField"));
        Assert.Equal("$2.99USD", game.Find<GameManager>().buyButton.GetComponentInChildren<Text>().text);
        Assert.Equal("Google Play", game.Text("MainMenu/SignIn/Text"));
        Assert.False(game.Shows("MainMenu/Premium"));
        // The run is expected to have logged no errors during start-up.
        Assert.Equal(0, Engine.Errors);
    }

    [Fact]
    public void RegisteringRefusesBadNamesThenWritesThePlayerToTheServer()
    {
        using var game = new Game();
        // Each input line sets NameField's text before CheckName validates it. The three refusals
        // cover an empty name, a space inside the name and a listed word, and each leaves its own
        // message in Register/Error.
        game.Do("input NameField ", "call NameChecker.CheckName");
        Assert.Equal("Name cannot be empty!", game.Text("Register/Error"));
        game.Do("input NameField ann lee", "call NameChecker.CheckName");
        Assert.Equal("Space is not allowed!", game.Text("Register/Error"));
        game.Do("input NameField xbullshitx", "call NameChecker.CheckName");
        Assert.Equal("Profanity is not allowed!", game.Text("Register/Error"));

        // A valid name is stored upper-cased, so ann appears as ANN on Welcome. The record lands
        // in server.json with Premium false and Score 0. The checks sample one two-string entry
        // and one numeric entry keyed by number.
        game.Do("input NameField ann", "call NameChecker.CheckName", "wait 0.1");
        Assert.Equal("ANN", game.Text("Welcome/Name"));
        Assert.Contains("\"ANN\":{\"Premium\":false,\"Score\":0", game.ServerFile);
        Assert.Contains("\"7\":[\"0\",\"false\"]", game.ServerFile);
        Assert.Contains("\"17\":0}", game.ServerFile);
        // RegisterFinish closes Welcome and leaves the Google Play connect prompt in MessagePanel.
        game.Do("call NameChecker.RegisterFinish");
        Assert.False(game.Shows("Welcome"));
        Assert.StartsWith("Connect your Google Play account", game.Text("MessagePanel/Message"));

        // On another device the name is taken.
        using var other = new Game(server: game.Session.ServerUrl);
        // The second Game has its own data folder but the first one's server, so the mixed-case
        // Ann collides with the ANN stored above.
        other.Do("input NameField Ann", "call NameChecker.CheckName");
        Assert.Equal("This name is already in use!", other.Text("Register/Error"));
    }

    [Fact]
    public void SigningInLinksTheAccountAndLoadsALinkedPlayer()
    {
        // Registered prefs plus the seeded SendPlayer call give a device where ANN exists both
        // locally and on the server.
        using var game = new Game(prefs: Game.Registered("ANN"), seed: Game.Ann);
        // The first SignIn links the account: linked becomes true, Premium appears in the menu,
        // and server.json maps local-player to ANN under Links.
        game.Do("call LoginManager.SignIn", "wait 0.1");
        Assert.True(LoginManager.linked);
        Assert.True(game.Shows("MainMenu/Premium"));
        Assert.Contains("\"Links\":{\"local-player\":\"ANN\"}", game.ServerFile);
        // SignIn while linked signs out again, clearing linked and hiding Disconnect.
        game.Do("call LoginManager.SignIn");
        Assert.False(LoginManager.linked);
        Assert.False(game.Shows("MainMenu/Disconnect"));

        // A new device signed in to the same account gets ANN's premium, scores and achievements.
        game.Seed("SendPremium.php?playername=ANN&premium=true");
        game.Seed("SendLeaderboard.php?playername=ANN&score=4200");
        game.Seed("SendScore.php?playername=ANN&id=4&score=900");
        game.Seed("SendAchievement.php?playername=ANN&id=6&value=50000&completed=true");
        // Seed asserts that each request returns no error. The fresh device has no prefs, so after
        // SignIn its name, premium, best Basic score, achievement 6 and Spelling Bee score all
        // come from what was seeded on the server.
        using var other = new Game(server: game.Session.ServerUrl);
        other.Do("call LoginManager.SignIn", "wait 0.2");
        Assert.Equal("ANN", NameChecker.instance.GetPlayerName());
        Assert.False(other.Shows("Register"));
        Assert.True(GameManager.GetSpelling());
        Assert.Equal(4200, GameManager.GetBasicScore());
        Assert.True(other.Find<AchievementController>().achievements[6].isCompleted);
        // Spelling Bee opens because premium came over. The grade shown is the zero-based grade
        // plus one (grade 8 shows 9 in the syllabus fact), so four Rights reach grade index 4,
        // which reads the seeded id 4 score of 900.
        other.Do("call GameManager.SpellingBee", "call GameManager.Right", "call GameManager.Right", "call GameManager.Right", "call GameManager.Right");
        Assert.Equal("5", other.Text("SpellingPlay/Grade"));
        Assert.Equal("900", other.Text("SpellingPlay/HighScore"));
        Assert.Equal(0, Engine.Errors);
    }

    [Fact]
    public void OptionsToggleMusicSoundAndVibration()
    {
        using var game = new Game(prefs: Game.Registered("ANN"), seed: Game.Ann);
        // Each toggle flips once from its default: both volumes go to 0, vibration turns off, and
        // the Off icons replace the On ones.
        game.Do("call GameManager.OptionMenu", "call GameManager.BGMVol", "call GameManager.SFXVol", "call GameManager.VibrationToggle");
        Assert.Equal(0f, GameManager.bgmVolume);
        Assert.Equal(0f, GameManager.sfxVolume);
        Assert.False(GameManager.vibrateOn);
        Assert.True(game.Shows("MusicOff") && game.Shows("SoundOff") && game.Shows("VibrationOff"));
        Assert.False(game.Shows("MusicOn"));
        // A second BGMVol press sets music back to 0.4, so the toggle alternates between 0 and
        // that level. Ok then closes the Option panel.
        game.Do("call GameManager.BGMVol", "call GameManager.Ok");
        Assert.Equal(0.4f, GameManager.bgmVolume);
        Assert.False(game.Shows("Option"));
    }

    [Fact]
    public void ModePanelsChooseModeAndGrade()
    {
        // Scores for ids 11 and 15 are seeded so that later syllabus panels have high scores to
        // show.
        using var game = new Game(prefs: Game.Registered("ANN"), seed: new[] { Game.Ann, "SendScore.php?playername=ANN&id=11&score=700", "SendScore.php?playername=ANN&id=15&score=600" });
        game.Do("call GameManager.Basic");
        Assert.True(game.Shows("BasicPlay/Play"));
        Assert.Equal(2, GameManager.mode);
        // SyllabusB takes the grade as its argument. Grade 1 reads as normal with 6-to-8-letter
        // words and sets mode 1.
        game.Do("call GameManager.Back", "call GameManager.SyllabusA", "call GameManager.SyllabusB 1");
        Assert.Equal("normal", game.Text("SyllabusPlay/Difficulty"));
        Assert.Equal("Master the basics with words from 6 letters to 8 letters!", game.Text("SyllabusPlay/Instructions"));
        Assert.Equal((1, 1), (GameManager.mode, GameManager.grade));
        // Left lands on grade 8, which is shown as 9, so Syllabus1 opens at grade 0 and Left wraps
        // to the last grade. Two Rights then go 8 to 0 to 1, which is shown as 2.
        game.Do("call GameManager.Back", "call GameManager.Syllabus1", "call GameManager.Left");
        Assert.Equal("9", game.Text("SyllabusPlay/Grade"));
        Assert.Equal(8, GameManager.grade);
        game.Do("call GameManager.Right", "call GameManager.Right");
        Assert.Equal("2", game.Text("SyllabusPlay/Grade"));
        // Syllabus2 and Syllabus3 each open on a grade whose high score comes from the seeded ids
        // 11 and 15.
        game.Do("call GameManager.Back", "call GameManager.Syllabus2");
        Assert.Equal("700", game.Text("SyllabusPlay/HighScore"));
        game.Do("call GameManager.Back", "call GameManager.Syllabus3");
        Assert.Equal("7", game.Text("SyllabusPlay/Grade"));
        Assert.Equal("600", game.Text("SyllabusPlay/HighScore"));
        // Without premium, Spelling Bee shows its lock instead of the Play panel. Back hides the
        // lock and resets mode to 2 and grade to 0.
        game.Do("call GameManager.Back", "call GameManager.SpellingBee");
        Assert.True(game.Shows("SpellingLock"));
        Assert.False(game.Shows("SpellingPlay"));
        game.Do("call GameManager.Back");
        Assert.Equal((2, 0), (GameManager.mode, GameManager.grade));
        Assert.False(game.Shows("SpellingLock"));
    }

    [Fact]
    public void PremiumIsDeclinedUnlessATestApprovesThePurchase()
    {
        using var game = new Game(prefs: Game.Registered("ANN"), seed: Game.Ann);
        // While unlinked, ProcessPurchase refuses and asks the player to connect Google Play.
        game.Do("call GameManager.SpellingBee", "call GameManager.Premium", "call GameManager.ProcessPurchase");
        Assert.Equal("Connect your Google Play account to purchase!", game.Text("MessagePanel/Message"));
        // ShowMessage dismisses the prompt. Once signed in, the purchase reaches the store, which
        // declines while ApprovePurchases is false, leaving Spelling Bee locked and the banner
        // loaded.
        game.Do("call GameManager.ShowMessage", "call LoginManager.SignIn", "wait 0.1");
        Assert.Contains("[Store] purchase declined", Game.Printed(() => game.Do("call GameManager.ProcessPurchase")));
        Assert.False(GameManager.GetSpelling());
        Assert.True(AdMobAds.bannerLoaded);

        // ApprovePurchases is static, so it is cleared right after this one call to keep later
        // purchases in the process declined.
        UnityPurchasing.ApprovePurchases = true;
        game.Do("call GameManager.ProcessPurchase", "wait 0.1");
        UnityPurchasing.ApprovePurchases = false;
        // The approved purchase unlocks Spelling Bee, removes the banner, relabels the buy button
        // PURCHASED and writes Premium true for ANN on the server.
        Assert.True(GameManager.GetSpelling());
        Assert.False(AdMobAds.bannerLoaded);
        Assert.Equal("PURCHASED", game.Find<GameManager>().buyButton.GetComponentInChildren<Text>().text);
        Assert.Contains("\"ANN\":{\"Premium\":true", game.ServerFile);
        game.Do("call GameManager.SpellingBee");
        Assert.True(game.Shows("SpellingPlay/Play"));
    }

    [Fact]
    public void TheLeaderboardListsFiftyRowsAndThePlayersRank()
    {
        // Sixty players P0 to P59 are seeded with scores from 1000 down to 941, and the local
        // player is P7, the eighth highest.
        using var game = new Game(prefs: Game.Registered("P7"), seed: Enumerable.Range(0, 60).Select(i => "SendPlayer.php?playername=P" + i + "&premium=false&score=" + (1000 - i)).ToArray());
        // Sixty scores go in but 50 rows come out, ordered by descending score. PlayerRow shows
        // P7's rank as 8, which is index 7 plus one.
        game.Do("call GameManager.OpenLeaderboard", "wait 0.1");
        var rows = GameObject.FindGameObjectsWithTag("LeaderboardClone");
        Assert.Equal(50, rows.Length);
        Assert.Equal("P0", rows[0].GetComponent<LeaderboardClone>().nameText.text);
        Assert.Equal("1000", rows[0].GetComponent<LeaderboardClone>().scoreText.text);
        Assert.Equal("8", game.Text("PlayerRow/Rank"));
        // Closing hides the canvas and removes every row found by the LeaderboardClone tag.
        game.Do("call GameManager.CloseLeaderboard", "wait 0.1");
        Assert.False(game.Find<LeaderboardManager>().leaderboardCanvas.activeSelf);
        Assert.Empty(GameObject.FindGameObjectsWithTag("LeaderboardClone"));
    }

    [Fact]
    public void AchievementsCreditsRateUsQuitAndClearScore()
    {
        // Gold 40 is saved in the prefs so that ClearScore has a playerGold key to delete.
        using var game = new Game(prefs: Game.Registered("ANN", gold: 40), seed: Game.Ann);
        // AchievementMenu toggles: the first call opens the window with achievement 6 at 0 of
        // 5000, and the second call closes it.
        game.Do("call GameManager.AchievementMenu");
        Assert.Equal("Knowledge Is Power  0/5000", game.Text("AchievementWindow/Entry6"));
        game.Do("call GameManager.AchievementMenu");
        Assert.False(game.Shows("AchievementWindow"));

        // After one second of game time the credits Content is expected to have scrolled above 40
        // units.
        game.Do("call GameManager.CreditPanel", "wait 1");
        Assert.True(((RectTransform)GameObject.Find("Content").transform).anchoredPosition.y > 40);
        game.Do("call GameManager.Back");
        Assert.False(game.Shows("Credit"));
        // Printed swaps Console.Out while the action runs, so the OpenURL line that RateUs writes
        // can be checked.
        Assert.Contains("[OpenURL] market://details?id=", Game.Printed(() => game.Do("call GameManager.RateUs")));

        game.Do("call GameManager.OptionMenu", "call GameManager.ClearScore");
        Assert.False(PlayerPrefs.HasKey("playerGold"));
        // Quit toggles the confirm dialog open and shut. Exit, pressed with the dialog open, sets
        // Session.Quit.
        game.Do("call GameManager.Ok", "call GameManager.Quit");
        Assert.True(game.Shows("QuitConfirm"));
        game.Do("call GameManager.Quit");
        Assert.False(game.Shows("QuitConfirm"));
        game.Do("call GameManager.Quit", "call GameManager.Exit");
        Assert.True(game.Session.Quit);
    }

    [Fact]
    public void TheSpellShopSellsChestsUnlocksSlotsAndEquipsByDrag()
    {
        // With 100 gold, one chest (25) and the first slot (50) are affordable, and the 25 left
        // over falls short of the next slot's 100.
        using var game = new Game(prefs: Game.Registered("ANN", gold: 100), seed: Game.Ann);
        game.Do("call GameManager.SyllabusA", "call GameManager.SyllabusB 0", "call GameManager.SpellSelect");
        Assert.Equal("100", game.Text("SpellEquip/Gold"));
        // One chest costs 25 gold and adds 15 charges across the ten spells, with exactly five
        // spells getting 2. Gold and each spellN count are also written to PlayerPrefs.
        game.Do("call SpellEquip.OnChest", "call SpellEquip.BuySkill");
        Assert.Equal("75", game.Text("SpellEquip/Gold"));
        var amounts = SpellManager.instance.spellList.Select(s => s.amount).ToArray();
        Assert.Equal(5, amounts.Count(a => a == 2));
        Assert.Equal(15, amounts.Sum());
        Assert.Equal(75, PlayerPrefs.GetInt("playerGold"));
        Assert.Equal(15, Enumerable.Range(0, 10).Sum(i => PlayerPrefs.GetInt("spell" + i)));

        // Slot2 is still locked, so dropping Book3 there leaves it at -1. Slot0 takes Book3 and is
        // then overwritten by Book5.
        game.Do("drag Book3 Slot2");
        Assert.Equal(-1, SpellManager.instance.activeSpell[2]);
        game.Do("drag Book3 Slot0", "drag Book5 Slot0");
        Assert.Equal(5, SpellManager.instance.activeSpell[0]);
        // OnLock opens the prompt for the next locked slot at 50 gold. Unlock spends that, saves
        // slot1 as 1 and hides its Locker.
        game.Do("call SpellSlot.OnLock");
        Assert.Equal("Unlock this slot for 50 gold ?", game.Text("UnlockScreen/Text"));
        // Dropping Book5 on slot1 moves it out of slot 0, so a spell sits in at most one slot.
        game.Do("call SpellEquip.Unlock", "drag Book5 Slot1");
        Assert.Equal("25", game.Text("SpellEquip/Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("slot1"));
        Assert.Equal(new[] { -1, 5, -1, -1 }, SpellManager.instance.activeSpell);
        Assert.False(game.Shows("Slot1/Locker"));

        // The next slot costs more than is left: it can't be unlocked, and its dialog closes.
        game.Do("call SpellSlot.OnLock");
        // The next prompt asks for 100 against 25 gold, so its button is disabled. SetActive False
        // closes the dialog.
        Assert.Equal("Unlock this slot for 100 gold ?", game.Text("UnlockScreen/Text"));
        Assert.False(game.Find<SpellEquip>().unlockButton.interactable);
        game.Do("call GameObject.SetActive False");
        Assert.False(game.Shows("UnlockScreen"));

        // With too little gold the chest can't be bought, and its dialog closes.
        game.Do("call SpellEquip.OnChest", "call SpellEquip.BuySkill", "call SpellEquip.OnChest");
        // The repeated BuySkill spends the last 25 gold, leaving 0, so the reopened chest dialog's
        // purchase button is disabled.
        Assert.False(game.Find<SpellEquip>().purchasedButton.interactable);
        game.Do("call GameObject.SetActive False");
        Assert.False(game.Shows("PurchaseScreen"));
    }

    [Fact]
    public void TheTextToSpeechScreenSpeaksWithTheChosenVoice()
    {
        // The TextToSpeech scene runs without prefs. The inputs set the text and both sliders, and
        // ChangeLanguageUK picks en-GB.
        using var game = new Game(scene: "TextToSpeech");
        game.Do("input InputText hello there", "input SpeedSlider 0.5", "input PitchSlider 1.5", "call test.ChangeLanguageUK");
        Assert.Equal("0.5", game.Text("Speed"));
        // Speak prints one bracketed line holding the language, speed, pitch and text. The Speed
        // label mirrors the slider.
        Assert.Contains("[TTS en-GB speed 0.5 pitch 1.5] hello there", Game.Printed(() => game.Do("call test.Speak")));
    }

    [Fact]
    public void VideoAdsShowsItsFakeVideoUntilItsButtonIsPressed()
    {
        using var game = new Game(prefs: Game.Registered("ANN"), seed: Game.Ann);
        bool watched = false;
        // ShowAds is called directly with a reward callback. It returns true and shows FakeVideo,
        // whose button runs the callback and hides the video.
        Assert.True(VideoAds.instance.ShowAds("reward", () => watched = true));
        Assert.True(game.Shows("FakeVideo"));
        GameObject.Find("FakeVideo").GetComponentInChildren<Button>().onClick.Invoke();
        Assert.True(watched);
        Assert.False(game.Shows("FakeVideo"));
    }

    [Fact]
    public void AnUnreachableServerShowsTheConnectionMessage()
    {
        // The server address points at a loopback port that no request reaches, so start-up shows
        // the connection message. SQLManager.Close hides it.
        using var game = new Game(prefs: Game.Registered("ANN"), server: "http://127.0.0.1:9/");
        game.Do("wait 0.1");
        Assert.Equal("Cannot connect to destination host. Please check your internet connection", game.Text("ConnectionMessage/Text"));
        game.Do("call SQLManager.Close");
        Assert.False(game.Shows("ConnectionMessage"));
    }
}
