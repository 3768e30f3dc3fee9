// Builds the menu scene "Test_Menu" and the "TextToSpeech" screen in code: the objects that their
// scripts use, with tags, child order, arrays, prefabs, data and button wiring; art and sound are
// blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds the menu scene: a camera, the services, and GameManager with the store and
    /// leaderboard on its object. Then come the main menu and one panel per mode and option, the
    /// registration flow, the spell shop, the achievements and the video ad.
    /// </summary>
    static void Menu()
    {
        var camera = Obj("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        var canvas = Ui("Canvas", null).transform;

        // Services.
        var sql = Obj("SQLManager").AddComponent<SQLManager>();
        sql.baseUrl = serverUrl;
        // Unlike the game scene, the connection panels here are UI under the canvas. The message
        // panel also has an OK button that calls Close on the SQLManager.
        sql.loadingCanvas = Ui("Connecting", canvas, false);
        Label("Text", sql.loadingCanvas.transform, "Loading...");
        sql.messageCanvas = Ui("ConnectionMessage", canvas, false);
        Label("Text", sql.messageCanvas.transform);
        Btn("OK", sql.messageCanvas.transform, sql, "Close");
        Obj("AdMobAds").AddComponent<AdMobAds>();
        Obj("FBManager").AddComponent<FBManager>();

        var sound = Sound();

        // The spell data is kept because the shop's slots read lockCost[0] to lockCost[3], so it
        // needs at least four costs.
        var spells = Spells();

        // The game manager, with the store and the leaderboard on its object.
        var managerObject = Obj("GameManager");
        var game = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<Purchaser>();
        var board = managerObject.AddComponent<LeaderboardManager>();
        game.soundManager = sound;
        game.bgm = sound.bgmSource;
        game.sfx = Source("SFX", managerObject.transform);
        game.scoreList = new List<LeaderboardManager.DataArray>();
        game.loadingTransition = LoadingScreen();

        var main = Panel("MainMenu", canvas, true);
        game.MainMenu = main;
        var title = Label("Title", main.transform, "Spell the words, cast the lightning");
        var star = Picture("Star", main.transform);
        star.gameObject.AddComponent<StarTrigger>().audioSource = Source("StarSound", star.transform);
        Btn("Basic", main.transform, game, "Basic");
        // Only Syllabus and SpellingBee get the icon, glow and lock children through ModeButton.
        // The other mode buttons are plain buttons.
        game.syllabusButton = ModeButton("Syllabus", main.transform, game, "SyllabusA");
        Btn("Syllabus1", main.transform, game, "Syllabus1");
        Btn("Syllabus2", main.transform, game, "Syllabus2");
        Btn("Syllabus3", main.transform, game, "Syllabus3");
        game.spellingButton = ModeButton("SpellingBee", main.transform, game, "SpellingBee");
        var tutorial = Btn("Tutorial", main.transform, game, "TutorialMode");
        game.tutorialButton = tutorial.gameObject;
        // GetComponentInChildren searches the button itself and then its children, so this finds
        // the first Text in the Tutorial button's hierarchy.
        game.tutorialText = tutorial.GetComponentInChildren<Text>();
        var premiumButton = Btn("Premium", main.transform, game, "Premium");
        Btn("Leaderboard", main.transform, game, "OpenLeaderboard");
        Btn("Achievements", main.transform, game, "AchievementMenu");
        Btn("Options", main.transform, game, "OptionMenu");
        Btn("Credits", main.transform, game, "CreditPanel");
        Btn("RateUs", main.transform, game, "RateUs");
        Btn("Quit", main.transform, game, "Quit");
        game.buySyllabusButton = Ui("BuySyllabus", main.transform, false).AddComponent<Button>();
        game.buySpellingButton = Ui("BuySpellingBee", main.transform, false).AddComponent<Button>();

        var login = Obj("LoginManager").AddComponent<LoginManager>();
        game.socialText = Btn("SignIn", main.transform, login, "SignIn").GetComponentInChildren<Text>();
        // Both SignIn and Disconnect call login.SignIn. Only the sign-in text and the disconnect
        // object are stored.
        login.disconnectButton = Btn("Disconnect", main.transform, login, "SignIn").gameObject;
        Obj("UIManager").AddComponent<UIManager>().myBtn_Premium = premiumButton.gameObject;

        // Mode panels.
        game.BasicPlay = Panel("BasicPlay", canvas, false);
        Label("BasicHighScore", game.BasicPlay.transform).gameObject.AddComponent<GetScore>().mode = 2;
        Btn("Play", game.BasicPlay.transform, game, "Play");
        Btn("Back", game.BasicPlay.transform, game, "Back");

        game.SyllabusDiff = Panel("SyllabusDiff", canvas, false);
        // Creates one button per entry in GameManager.difficultiesStr, each passing its index to
        // SyllabusB, so the number of buttons follows that array's length.
        for (int i = 0; i < GameManager.difficultiesStr.Length; i++) Btn(GameManager.difficultiesStr[i], game.SyllabusDiff.transform, game, "SyllabusB", i);
        Btn("Back", game.SyllabusDiff.transform, game, "Back");

        game.SyllabusPlay = Panel("SyllabusPlay", canvas, false);
        var syllabusPanel = game.SyllabusPlay.transform;
        var syllabusUI = syllabusPanel.gameObject.AddComponent<SyllabusUI>();
        syllabusUI.titleText = Label("Difficulty", syllabusPanel);
        syllabusUI.buttonTextShadow = syllabusUI.titleText.gameObject.AddComponent<Shadow>();
        game.syllabusUI = syllabusUI;
        game.syllabusText = Label("Grade", syllabusPanel);
        game.syllabusScore = Label("HighScore", syllabusPanel);
        game.insText = Label("Instructions", syllabusPanel);
        game.ageImage = Picture("Age", syllabusPanel);
        game.ageSprite = Arts("Age", 3);
        // Only the syllabus panel's Left and Right buttons are stored on GameManager. The spelling
        // panel's pair calls the same methods but is not kept.
        game.leftButton = Btn("Left", syllabusPanel, game, "Left");
        game.rightButton = Btn("Right", syllabusPanel, game, "Right");
        Btn("Spells", syllabusPanel, game, "SpellSelect");
        Btn("Back", syllabusPanel, game, "Back");

        game.SyllabusLock = Panel("SyllabusLock", canvas, false);
        Label("Text", game.SyllabusLock.transform, "Finish the tutorial to unlock Syllabus mode");
        Btn("Back", game.SyllabusLock.transform, game, "Back");

        game.SpellingPlay = Panel("SpellingPlay", canvas, false);
        game.spellingText = Label("Grade", game.SpellingPlay.transform);
        game.spellingScore = Label("HighScore", game.SpellingPlay.transform);
        Btn("Left", game.SpellingPlay.transform, game, "Left");
        Btn("Right", game.SpellingPlay.transform, game, "Right");
        Btn("Play", game.SpellingPlay.transform, game, "Play");
        Btn("Back", game.SpellingPlay.transform, game, "Back");

        game.SpellingLock = Panel("SpellingLock", canvas, false);
        Label("Text", game.SpellingLock.transform, "Spelling Bee is a premium mode");
        Btn("Unlock", game.SpellingLock.transform, game, "Premium");
        Btn("Back", game.SpellingLock.transform, game, "Back");

        game.PremiumMenu = Panel("PremiumMenu", canvas, false);
        Label("Text", game.PremiumMenu.transform, "Unlock Spelling Bee and remove the ads");
        game.buyButton = Btn("Buy", game.PremiumMenu.transform, game, "ProcessPurchase");
        Btn("Back", game.PremiumMenu.transform, game, "Back");

        game.Difficulty = Panel("Difficulty", canvas, false);
        game.loadingScreen = Panel("LoadingScreen", canvas, false);

        game.Option = Panel("Option", canvas, false);
        var option = game.Option.transform;
        // Each On and Off pair calls the same method. Toggle then adds RefreshOption, which runs
        // after the setting has been applied.
        game.bgmOn = Toggle("MusicOn", option, game, "BGMVol");
        game.bgmOff = Toggle("MusicOff", option, game, "BGMVol");
        game.sfxOn = Toggle("SoundOn", option, game, "SFXVol");
        game.sfxOff = Toggle("SoundOff", option, game, "SFXVol");
        game.vibOn = Toggle("VibrationOn", option, game, "VibrationToggle");
        game.vibOff = Toggle("VibrationOff", option, game, "VibrationToggle");
        Btn("ClearScore", option, game, "ClearScore");
        Btn("Ok", option, game, "Ok");

        game.Credit = Panel("Credit", canvas, false);
        var credits = Ui("Content", game.Credit.transform);
        Label("Text", credits.transform, "Credits");
        // The content must have a RectTransform for this cast; Credit scrolls that content.
        game.Credit.gameObject.AddComponent<Credit>().ScrollRectContent = (RectTransform)credits.transform;
        Btn("Close", game.Credit.transform, game, "Back");

        game.quitConfirm = Panel("QuitConfirm", canvas, false);
        Label("Text", game.quitConfirm.transform, "Quit the game?");
        Btn("Yes", game.quitConfirm.transform, game, "Exit");
        Btn("No", game.quitConfirm.transform, game, "Quit");

        game.messagePanel = Panel("MessagePanel", canvas, false);
        game.messageText = Label("Message", game.messagePanel.transform);
        // OK calls ShowMessage with an empty string.
        Btn("OK", game.messagePanel.transform, game, "ShowMessage", string.Empty);

        game.spinner = (RectTransform)Ui("Spinner", canvas, false).transform;

        // Leaderboard, with its row prefab and the player's own row.
        board.leaderboardArrayList = new List<LeaderboardManager.DataArray>();
        board.leaderboardCanvas = Ui("Leaderboard", canvas, false);
        board.leaderboardHolder = Ui("Rows", board.leaderboardCanvas.transform).AddComponent<LayoutGroup>();
        // The player's own row and the row prefab are built by the same Row helper, with different
        // components.
        board.playerRow = Row<PlayerData>("PlayerRow", board.leaderboardCanvas.transform);
        Btn("Close", board.leaderboardCanvas.transform, game, "CloseLeaderboard");
        var rowPrefab = Row<LeaderboardClone>("LeaderboardRow", null);
        Engine.MakePrefab(rowPrefab.gameObject);
        board.leaderboardClonePrefab = rowPrefab.transform;

        // Registration.
        var names = Obj("NameChecker").AddComponent<NameChecker>();
        names.playerDataList = new List<LeaderboardManager.DataArray>();
        names.nameList = new List<LeaderboardManager.DataArray>();
        names.achievementList = new List<LeaderboardManager.DataArray>();
        names.linkedName = new List<LeaderboardManager.DataArray>();
        names.content = Ui("Register", canvas, false);
        Label("Prompt", names.content.transform, "Enter your name");
        var field = Ui("NameField", names.content.transform).AddComponent<InputField>();
        field.gameObject.AddComponent<InputValidation>();
        names.errorText = Label("Error", names.content.transform, string.Empty, false);
        // OK passes the name field itself to CheckName.
        Btn("OK", names.content.transform, names, "CheckName", field);
        names.welcomeCanvas = Panel("Welcome", canvas, false);
        Label("Text", names.welcomeCanvas.transform, "Welcome,");
        names.nameText = Label("Name", names.welcomeCanvas.transform);
        Btn("OK", names.welcomeCanvas.transform, names, "RegisterFinish");

        // The spell shop.
        var equip = Ui("SpellEquip", canvas, false).AddComponent<SpellEquip>();
        game.SyllabusEquip = equip;
        var shop = equip.transform;
        equip.goldText = Label("Gold", shop);
        var slots = Ui("Slots", shop).AddComponent<GridLayoutGroup>();
        equip.spellSlot = new SpellSlot[4];
        // Builds four locked slots, each costing lockCost[i] and knowing its id and the shop.
        for (int i = 0; i < 4; i++)
        {
            var slot = Ui("Slot" + i, slots.transform).AddComponent<SpellSlot>();
            slot.id = i;
            slot.cost = spells.lockCost[i];
            slot.spellEquip = equip;
            slot.spellSprite = Picture("Spell", slot.transform, false);
            slot.locker = Btn("Locker", slot.transform, slot, "OnLock").gameObject;
            equip.spellSlot[i] = slot;
        }
        var books = Ui("Books", shop).AddComponent<GridLayoutGroup>();
        // Builds ten books for the inventory; the five Reward pictures further down are separate
        // and belong to the chest animation.
        equip.spellbooks = new SpellItem[10];
        for (int i = 0; i < 10; i++)
        {
            var book = Ui("Book" + i, books.transform).AddComponent<SpellItem>();
            book.id = i;
            book.spellEquip = equip;
            book.spellImage = Picture("Image", book.transform);
            book.amountText = Label("Amount", book.transform);
            book.highlight = Ui("Highlight", book.transform, false);
            book.dragImage = Picture("Drag", book.transform, false);
            equip.spellbooks[i] = book;
        }
        Btn("Chest", shop, equip, "OnChest");
        equip.purchaseScreen = Ui("PurchaseScreen", shop, false);
        Label("Text", equip.purchaseScreen.transform, "Open a chest of five spells for 25 gold?");
        equip.purchasedButton = Btn("Buy", equip.purchaseScreen.transform, equip, "BuySkill");
        // Close calls SetActive(false) directly on the purchase screen's own object; the unlock
        // screen's Close does the same.
        Btn("Close", equip.purchaseScreen.transform, equip.purchaseScreen, "SetActive", false);
        equip.unlockScreen = Ui("UnlockScreen", shop, false);
        equip.unlockText = Label("Text", equip.unlockScreen.transform);
        equip.unlockButton = Btn("Unlock", equip.unlockScreen.transform, equip, "Unlock");
        Btn("Close", equip.unlockScreen.transform, equip.unlockScreen, "SetActive", false);
        equip.rewardScreen = Ui("RewardScreen", shop);
        equip.reward = equip.rewardScreen.AddComponent<Animator>();
        equip.books = Enumerable.Range(0, 5).Select(i => Picture("Reward" + i, equip.rewardScreen.transform)).ToArray();
        Btn("Play", shop, game, "Play");
        Btn("Back", shop, game, "Back");

        var scale = main.gameObject.AddComponent<TitleScale>();
        scale.target = title.transform;
        scale.slotLayout = slots;
        scale.bookLayout = books;
        (scale.ratio4To3, scale.ratio3To2, scale.ratio16To10, scale.ratio16To9, scale.ratio18To9) = (1.33f, 1.5f, 1.6f, 1.77f, 2f);

        // Achievements, their window and the Tutorial that they unlock.
        var achievementObject = Obj("AchievementController");
        achievementObject.tag = "AchievementController";
        var controller = Achievements(achievementObject);
        var window = achievementObject.AddComponent<AchievementWindow>();
        window.window = Ui("AchievementWindow", canvas, false);
        window.entries = controller.achievements.Select((a, i) => Label("Entry" + i, window.window.transform)).ToArray();
        // Close calls the same AchievementMenu method that the main menu's Achievements button
        // calls.
        Btn("Close", window.window.transform, game, "AchievementMenu");
        achievementObject.AddComponent<Tutorial>();

        // The fake video ad, kept across scenes.
        var ads = Ui("VideoAds", null).AddComponent<VideoAds>();
        // SetPrivate requires each name to be a non-public instance field on VideoAds.
        SetPrivate(ads, "transparentBlocker", Ui("Blocker", ads.transform));
        SetPrivate(ads, "raycaster", ads.gameObject.AddComponent<GraphicRaycaster>());
        var video = Ui("FakeVideo", ads.transform, false);
        SetPrivate(ads, "fakeVideoBg", video);
        Label("Text", video.transform, "Video ad");
        var close = Ui("Close", video.transform).AddComponent<Button>();
        Label("Text", close.transform, "Close");
        SetPrivate(ads, "fakeVideoButton", close);
    }

    /// <summary>A mode button with the children that GameManager.Refresh colours: two animated
    /// images, the label and the lock.</summary>
    static Button ModeButton(string name, Transform parent, GameManager game, string method)
    {
        var button = On(Ui(name, parent).AddComponent<Button>(), game, method);
        Picture("Icon", button.transform).gameObject.AddComponent<Animator>();
        Picture("Glow", button.transform).gameObject.AddComponent<Animator>();
        Label("Text", button.transform, name);
        Ui("Lock", button.transform);
        return button;
    }

    /// <summary>An option toggle: the setting, then RefreshOption to swap the On and Off buttons.</summary>
    static Button Toggle(string name, Transform parent, GameManager game, string method)
    {
        var button = Btn(name, parent, game, method);
        button.onClick.AddListener(game.RefreshOption);
        return button;
    }

    /// <summary>
    /// The component is handled through dynamic, so each T must have rankText, nameText, scoreText,
    /// rankBg and rankBackground members. A missing member makes the assignment throw a
    /// RuntimeBinderException at run time.
    /// </summary>
    static T Row<T>(string name, Transform parent) where T : Component
    {
        var row = Ui(name, parent);
        var t = row.AddComponent<T>();
        dynamic d = t;
        d.rankText = Label("Rank", row.transform);
        d.nameText = Label("Name", row.transform);
        d.scoreText = Label("Score", row.transform);
        d.rankBg = Picture("RankBackground", row.transform);
        d.rankBackground = Arts("Rank", 3);
        return t;
    }

    /// <summary>
    /// BindingFlags.NonPublic with Instance finds private fields declared on the type itself, but
    /// not private fields of its base classes. If no field matches, GetField returns null and
    /// SetValue throws a NullReferenceException.
    /// </summary>
    static void SetPrivate(object target, string field, object value) =>
        target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);

    /// <summary>The `test` screen: type a text, choose language, speed and pitch, and speak it.</summary>
    static void TextToSpeechScreen()
    {
        var canvas = Ui("Canvas", null).transform;
        var screen = Obj("TextToSpeech");
        screen.AddComponent<TextToSpeech>();
        var t = screen.AddComponent<test>();
        t.inputText = Ui("InputText", canvas).AddComponent<InputField>();
        // The labels start at "1" to match the sliders' starting value.
        t.speed = Label("Speed", canvas, "1");
        t.pitch = Label("Pitch", canvas, "1");
        t.speedSlider = Ui("SpeedSlider", canvas).AddComponent<Slider>();
        t.pitchSlider = Ui("PitchSlider", canvas).AddComponent<Slider>();
        // The values are set before the listeners are added, so setting them to 1 does not call
        // ChangeSpeed or ChangePitch.
        t.speedSlider.value = t.pitchSlider.value = 1;
        // The listeners ignore the slider value v; each Change method reads whatever it needs
        // itself.
        t.speedSlider.onValueChanged.AddListener(v => t.ChangeSpeed());
        t.pitchSlider.onValueChanged.AddListener(v => t.ChangePitch());
        Btn("UK", canvas, t, "ChangeLanguageUK");
        Btn("US", canvas, t, "ChangeLanguageUS");
        Btn("Speak", canvas, t, "Speak");
    }
}
