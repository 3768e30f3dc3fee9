// Builds the game scenes "Test" and "Test_Tutorial" in code: the player's rig that moves along the
// floors, the doors, the spawner with its enemy prefabs, the managers, the HUD, the pause, quit and
// summary panels, and the effects that the scripts look up by tag. Art and sound are blank.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Floor pieces are instantiated turned -90 degrees about x, so their local y runs
    /// along the world's -z and their local z along the world's y.</summary>
    static readonly Quaternion FloorTurn = Quaternion.Euler(-90, 0, 0);

    /// <summary>
    /// Wires the whole game scene in one pass, mostly by assigning fields between components. The
    /// order matters wherever a line reads an object built earlier: the keyboard's anchors read
    /// score.hearts[0] and the Target, and the word floor's Border copies the first Border's
    /// shields and player renderer, so those must exist before they are read.
    /// </summary>
    static void Game()
    {
        // Services and data.
        var sql = Obj("SQLManager").AddComponent<SQLManager>();
        // Points at the same serverUrl that Menu gives its SQLManager, so both scenes talk to one
        // server.
        sql.baseUrl = serverUrl;
        sql.loadingCanvas = Obj("Connecting", null, false);
        sql.messageCanvas = Obj("ConnectionMessage", null, false);
        Label("Text", sql.messageCanvas.transform);
        Obj("AdMobAds").AddComponent<AdMobAds>();
        Obj("JsonData").AddComponent<JsonData>();
        Obj("WordGenerator").AddComponent<WordGenerator>();
        Spells();
        LoadingScreen();

        var sound = Sound();

        // Effects found by tag.
        Tagged(Obj("Finish"), "Finish").AddComponent<ParticleSystem>();
        Tagged(Obj("Lightning"), "Lightning").AddComponent<ParticleSystem>();
        Obj("FloorCanvas").AddComponent<Animator>();

        // The player's rig, moving along the floors: child 5 is hidden at game over.
        var rig = Obj("PlayerRig");
        // Every rig child below takes a local position, so it moves with the rig. The Border sits
        // 5 ahead, the camera 30 up and 40 behind, the side spawners at 60, the doors at 100, the
        // Spawner at 120 and the Target 5 up.
        rig.transform.position = new Vector3(40, 0, 108);
        var movement = rig.AddComponent<Movement>();
        var player = Tagged(Obj("Player", rig.transform), "Player");
        var playerAnimator = player.AddComponent<Animator>();
        // The player's box is solid (not a trigger) and 4 by 10 by 4. The Border's box ahead of it
        // is an 80-wide trigger, wide enough to span all three doors at x = -15, 0 and 15.
        Box(player, new Vector3(4, 10, 4), false);
        movement.animator = playerAnimator;
        var borderObject = Obj("Border", rig.transform);
        borderObject.transform.localPosition = new Vector3(0, 0, 5);
        Box(borderObject, new Vector3(80, 20, 4), true);
        var border = borderObject.AddComponent<Border>();
        var camera = Tagged(Obj("Main Camera", rig.transform), "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0, 30, -40);
        // Pitching 20 degrees down about x, from 30 up and 40 back, aims the camera ahead and down
        // at the player.
        camera.transform.localRotation = Quaternion.Euler(20, 0, 0);
        camera.AddComponent<CameraShake>().camTransform = camera.transform;
        var doors = Obj("Doors", rig.transform);
        var spawnerObject = Tagged(Obj("Spawner", rig.transform), "Spawner");
        spawnerObject.transform.localPosition = new Vector3(0, 0, 120);
        // The rig's children are created as Player, Border, Main Camera, Doors, Spawner, Trail,
        // Target and SideSpawners. Trail is therefore the child at index 5 that is hidden at game
        // over, and adding a child before it would shift that index.
        Obj("Trail", rig.transform).AddComponent<ParticleSystem>();
        var target = Tagged(Obj("Target", rig.transform), "Target");
        target.AddComponent<LightningTarget>();
        target.transform.localPosition = new Vector3(0, 5, 0);

        var managerObject = Tagged(Obj("WordManager"), "WordManager");
        var words = managerObject.AddComponent<WordManager>();
        var timer = managerObject.AddComponent<WordTimer>();
        managerObject.AddComponent<WordInput>().wordManager = words;
        words.tts = managerObject.AddComponent<TextToSpeech>();
        timer.wordManager = words;
        // Both collections start empty, with no delay entries and no words.
        timer.wordDelay = new WordTimer.DelayTime[0];
        words.words = new List<Word>();
        words.soundManager = sound;
        words.movement = movement;
        words.player = playerAnimator;
        words.bgm = sound.bgmSource;
        words.sfx = Source("SFX", managerObject.transform);
        // Builds three door SpawnPoints, whose array index matches their position left to right.
        // For i = 0, 1 and 2, the x is -15 + 15 * i, giving -15, 0 and 15 relative to the Doors
        // object.
        words.doors = Enumerable.Range(0, 3).Select(i =>
        {
            var door = Obj("Door" + i, doors.transform);
            door.transform.localPosition = new Vector3(-15 + 15 * i, 0, 100);
            Box(door, new Vector3(12, 20, 12), true);
            return door.AddComponent<SpawnPoint>();
        }).ToArray();
        movement.wordManager = words;
        border.wordManager = words;
        border.soundManager = sound;
        // The renderer is added to the Player object itself; the word floor's Border later shares
        // this same renderer.
        border.player = player.AddComponent<SkinnedMeshRenderer>();
        var shields = Obj("Shields");
        // Shields is not a child of the rig; Follow points it at the player's transform instead,
        // and both Borders use its two particle systems.
        shields.AddComponent<Follow>().target = player.transform;
        border.blueShield = Obj("Blue", shields.transform).AddComponent<ParticleSystem>();
        border.redShield = Obj("Red", shields.transform).AddComponent<ParticleSystem>();

        var spawner = spawnerObject.AddComponent<Spawner>();
        timer.spawner = spawner;
        spawner.wordManager = words;
        spawner.soundManager = sound;
        spawner.spawnParticle = Obj("SpawnParticle", spawnerObject.transform).AddComponent<ParticleSystem>();
        // SideGar holds the left animator at index 0 and the right one at index 1.
        spawner.SideGar = new[] { Obj("SideGarLeft").AddComponent<Animator>(), Obj("SideGarRight").AddComponent<Animator>() };
        words.spawner = spawner;

        // The managers' HUD.
        var canvas = Ui("Canvas", null).transform;
        var hud = Ui("HUD", canvas).transform;
        var score = Tagged(Ui("ScoreManager", null), "ScoreManager").AddComponent<ScoreManager>();
        words.scoreManager = score;
        border.scoreManager = score;
        score.wordManager = words;
        score.soundManager = sound;
        Tagged(Ui("ScoreIcon", hud), "Score");
        score.scoreDisplay = Label("Score", hud);
        score.healthText = Label("Hearts", hud);
        score.distanceText = Label("Distance", hud);
        // Creates three heart pictures, Heart0 to Heart2; the keyboard later anchors to hearts[0].
        score.hearts = Enumerable.Range(0, 3).Select(i => Picture("Heart" + i, hud)).ToArray();
        score.progress = Ui("Progress", hud).AddComponent<Slider>();
        score.currentStage = Label("CurrentStage", score.progress.transform, "0");
        score.nextStage = Label("NextStage", score.progress.transform, "2");
        score.stageNumber = Label("StageNumber", hud);
        score.gainHealthParticle = Obj("HealthParticle", score.transform).AddComponent<ParticleSystem>();
        score.gainHealthParticle2 = Obj("HealthParticle2", score.transform).AddComponent<ParticleSystem>();
        // One colour per difficulty: the first two are white and the third is red.
        score.difficultiesColor = new[] { Color.white, Color.white, Color.red };
        words.combos = Label("Combo", hud);
        // An alpha of 0 starts the combo label invisible, while its child counter already reads
        // "x1".
        words.combos.color = new Color(1, 1, 1, 0);
        words.wordCounter = Label("Counter", words.combos.transform, "x1");
        words.multiplierText = Label("Multiplier", hud, "1.0 x");
        words.goldText = Label("Gold", hud);
        words.goldAnim = words.goldText.gameObject.AddComponent<Animator>();
        var reward = Ui("Reward", hud);
        reward.AddComponent<Animator>();
        words.rewardText = Label("Text", reward.transform);
        words.comboFire = Picture("ComboFire", hud);
        words.fire = Arts("Fire", 2);
        words.comboFire.sprite = words.fire[0];
        // Each name is looked up with Type.GetField, which finds only public fields, and the value
        // is written by reflection. A name with no public field on WordManager makes GetField
        // return null, and the SetValue call then throws NullReferenceException. The field must
        // also accept an Animator.
        foreach (var field in new[] { "xMark", "alertFlash", "alertBanner", "stageBanner", "powerUpParticle", "flash", "flashMask", "comboCounter", "multiplierCounter", "Shadow", "bossKill" })
            typeof(WordManager).GetField(field).SetValue(words, Ui(field, hud).AddComponent<Animator>());
        words.timeClock = Ui("TimeClock", hud, false).AddComponent<Animator>();
        words.timeGear = Ui("TimeGear", hud, false).AddComponent<Animator>();
        words.timeGear.gameObject.AddComponent<AudioSource>();
        words.freezeImage1 = Picture("Frost1", hud);
        words.freezeImage2 = Picture("Frost2", hud);
        words.freezeImage3 = Picture("Frost3", hud);
        words.snowParticle = Obj("Snow");
        words.explosionParticle = Obj("Explosion").AddComponent<ParticleSystem>();
        words.explosionParticle.gameObject.AddComponent<AudioSource>();

        // Power-ups: bomb, freeze, and the four spell slots shown in syllabus mode.
        Btn("Bomb", hud, words, "Bomb");
        words.freezeButton = Btn("Freeze", hud, words, "Freeze");
        // The three arrays are index-aligned, one entry per spell slot: the button, its "x" label
        // and its amount label.
        words.powerUp = new Button[4];
        words.powerUpX = new Text[4];
        score.powerText = new Text[4];
        for (int i = 0; i < 4; i++)
        {
            // Because i is passed by value at the call, each slot's button keeps its own index (0
            // to 3) for PowerSkill.
            words.powerUp[i] = Btn("PowerUp" + i, hud, words, "PowerSkill", i);
            // The four spell slots start hidden.
            words.powerUp[i].gameObject.SetActive(false);
            score.powerText[i] = Label("Amount", words.powerUp[i].transform);
            words.powerUpX[i] = Label("X", words.powerUp[i].transform, "x");
        }
        Btn("Pause", hud, words, "PauseGame");

        // The achievement banner (frame, icon, name) and pop.
        words.achievementBanner = Ui("AchievementBanner", canvas, false);
        Picture("Frame", words.achievementBanner.transform);
        Picture("Icon", words.achievementBanner.transform);
        Label("Name", words.achievementBanner.transform);
        words.achievementPop = Ui("AchievementPop", canvas).AddComponent<Animator>();
        Label("Text", words.achievementPop.transform);

        // Speech bubble for the boss sentence, the fairy's score popup.
        words.speechCanv = Panel("Speech", canvas, false);
        var bubble = Ui("Bubble", words.speechCanv.transform);
        words.speechText = Label("Text", bubble.transform);
        words.fairyCanvas = Panel("Fairy", canvas, true);
        Tagged(words.fairyCanvas.gameObject, "Fairy").AddComponent<Animator>();
        Label("Text", words.fairyCanvas.transform);

        // Letters typed so far fly to the centre; each is a WordVisual.
        words.wordVisualContainer = Ui("TypedLetters", hud).transform;
        var visual = Ui("WordVisual", null);
        visual.AddComponent<WordVisual>().text = Label("Text", visual.transform);
        visual.AddComponent<Animator>().AddEvent("Kill", "Kill", 0.2f);
        Engine.MakePrefab(visual);
        words.wordVisualPrefab = visual;

        // Keyboard: 26 keys, each with its highlight.
        var keyboard = Ui("Keyboard", hud).AddComponent<Keyboard>();
        words.keyboard = keyboard;
        keyboard.buttonList = new List<Image>();
        for (char c = 'A'; c <= 'Z'; c++)
        {
            var key = Ui("Key" + c, keyboard.transform);
            key.AddComponent<Image>();
            key.AddComponent<Button>();
            var press = key.AddComponent<ButtonPress>();
            press.alphabet = char.ToLower(c);
            press.wordManager = words;
            Label("Text", key.transform, c.ToString());
            var highlight = Picture("Highlight", key.transform);
            highlight.enabled = false;
            keyboard.buttonList.Add(highlight);
        }
        (keyboard.target, keyboard.score, keyboard.multiplier, keyboard.progress, keyboard.pause, keyboard.heart) =
            (target.transform, score.scoreDisplay.transform, words.multiplierText.transform, score.progress.transform, hud, score.hearts[0].transform);
        (keyboard.ratio4To3, keyboard.ratio3To2, keyboard.ratio16To10, keyboard.ratio16To9, keyboard.ratio18To9) = (1.33f, 1.5f, 1.6f, 1.77f, 2f);

        // Pause and quit panels.
        words.pauseMenu = Panel("PauseMenu", canvas, false);
        Btn("Resume", words.pauseMenu.transform, words, "PauseGame");
        // Restart leaves the pause first.
        On(Btn("Restart", words.pauseMenu.transform, words, "PauseGame"), words, "Restart");
        Btn("Quit", words.pauseMenu.transform, words, "Quit");
        words.quitConfirm = Panel("QuitConfirm", canvas, false);
        Label("Text", words.quitConfirm.transform, "Back to the menu?");
        Btn("Yes", words.quitConfirm.transform, words, "BackToMenu");
        // "No" calls the same Quit method as the pause menu's Quit button.
        Btn("No", words.quitConfirm.transform, words, "Quit");

        // Game-over summaries: 0 for the basic, tutorial and spelling modes, 1 for syllabus mode.
        words.overScreen = new[] { Summary("Summary", canvas, words, score, sound, false), Summary("SyllabusSummary", canvas, words, score, sound, true) };

        // Floors.
        var floors = Tagged(Obj("FloorManager"), "FloorManager").AddComponent<FloorManager>();
        words.floorManager = floors;
        floors.scoreManager = score;
        floors.Floors = new List<GameObject>();
        // The lighting array lists the forest light at index 0 and the mountain light at index 1,
        // matching the order of the prefab sets below.
        floors.lighting = new[] { Obj("ForestLight"), Obj("MountainLight") };
        floors.testPrefab = new[] { FloorPiece("Forest") };
        floors.testPrefab2 = new[] { FloorPiece("ForestSide") };
        floors.mountPrefab = new[] { FloorPiece("Mountain") };
        floors.mountPrefab2 = new[] { FloorPiece("MountainSide") };
        // Arrays set in a scene are distinct objects, even with the same pieces.
        floors.floorPrefab = floors.testPrefab.ToArray();
        floors.floorPrefab2 = floors.testPrefab2.ToArray();
        floors.wallPrefab = Prefab(Obj("Wall"));

        var sides = Obj("SideSpawners", rig.transform);
        // The side spawners sit 60 ahead of the rig, between the Border at 5 and the doors at 100.
        // Left and Right are then placed at x -40 and 40 relative to this object.
        sides.transform.localPosition = new Vector3(0, 0, 60);
        Box(sides, new Vector3(4, 4, 4), true);
        var sideMain = sides.AddComponent<SideSpawnerMain>();
        sideMain.left = Side("Left", sides.transform, -40, words);
        sideMain.right = Side("Right", sides.transform, 40, words);

        // Enemies, in EnemyName's order, and the fire they shoot.
        var fire = Fire("FireWord", false);
        var arrow = Fire("ArrowWord", true);
        // Speeds are Dragon 20, Archer 5, Orc 10 and Gargoyle 10. The Orc reuses the Gargoyle
        // script, so only its name, speed and array slot distinguish it.
        spawner.enemyPrefab = new[]
        {
            Enemy<Dragon>("Dragon", 20, fire),
            Enemy<Archer>("Archer", 5, arrow),
            Enemy<Gargoyle>("Orc", 10, null),
            Enemy<Gargoyle>("Gargoyle", 10, null),
        };
        // Index 3 is the "Gargoyle" prefab, not the Orc at index 2 that shares its script. Only
        // this one enters "Fall" and fires "Fell" at 0.3, so reordering the array moves this
        // behaviour to another enemy.
        spawner.enemyPrefab[3].GetComponent<Animator>().entryState = "Fall";
        spawner.enemyPrefab[3].GetComponent<Animator>().AddEvent("Fall", "Fell", 0.3f);
        spawner.elitePrefab = Enemy<Tangram>("Elite", 8, null);
        var boss = Enemy<Gargoyle>("Boss", 5, null);
        // Overwrites the "Enemy" tag that Enemy set, so scripts looking for "Enemy" by tag do not
        // find the boss.
        boss.tag = "Boss";
        boss.AddComponent<AudioSource>();
        var bossScript = boss.AddComponent<Boss>();
        (bossScript.walkDuration, bossScript.animationSpeed) = (1f, 1f);
        spawner.bossPrefab = boss;
        spawner.dronePrefab = Drone();
        words.droneParticle = Prefab(Obj("DroneParticle"));
        words.droneParticle.AddComponent<ParticleSystem>();

        // The syllabus boss chest and its rewards: a heart, gold, nothing, and the special power.
        var chest = Ui("BossChest", canvas).AddComponent<BossChest>();
        words.bossChest = chest;
        // The event time 0 puts "Vomit" at the very start of the ChestVomit state.
        chest.gameObject.AddComponent<Animator>().AddEvent("ChestVomit", "Vomit", 0f);
        chest.background = Picture("Background", chest.transform);
        chest.glow = Obj("Glow", chest.transform, false).AddComponent<ParticleSystem>();
        // Select passes each index to ChestReward, so the rewards get ids 0, 1 and 2, and the
        // special reward gets id 3.
        chest.reward = Enumerable.Range(0, 3).Select(ChestReward).ToArray();
        chest.specialReward = ChestReward(3);

        // The falling words of letters (WordSpawner and Container), and the floor where they land.
        var wordCanvas = Ui("WordCanvas", canvas);
        var wordFloor = Obj("WordFloor", wordCanvas.transform);
        // The word floor is placed in world space at (430, -30, 0). It is a 900 by 40 by 200
        // trigger with a second Border, which copies the managers and shields of the first.
        wordFloor.transform.position = new Vector3(430, -30, 0);
        Box(wordFloor, new Vector3(900, 40, 200), true);
        var landing = wordFloor.AddComponent<Border>();
        (landing.soundManager, landing.wordManager, landing.scoreManager) = (sound, words, score);
        (landing.blueShield, landing.redShield, landing.player) = (border.blueShield, border.redShield, border.player);
        var wordSpawner = Obj("WordSpawner").AddComponent<WordSpawner>();
        words.wordSpawner = wordSpawner;
        wordSpawner.wordCanvas = wordCanvas.transform;
        wordSpawner.containerPrefab = Container();
        // Both spawner fields refer to the same container prefab.
        wordSpawner.wordPrefab = wordSpawner.containerPrefab;

        Obj("TargetMarker").AddComponent<UnityStandardAssets.SceneUtils.PlaceTargetWithMouse>();

        // Achievements and their window.
        var achievementObject = Tagged(Obj("AchievementController"), "AchievementController");
        var controller = Achievements(achievementObject);
        var window = achievementObject.AddComponent<AchievementWindow>();
        window.window = Ui("AchievementWindow", canvas, false);
        // Creates one entry label per achievement, Entry0, Entry1 and so on, so the count follows
        // controller.achievements.
        window.entries = controller.achievements.Select((a, i) => Label("Entry" + i, window.window.transform)).ToArray();
        Btn("Close", window.window.transform, words, "OpenAchievement");
    }

    /// <summary>
    /// GetField(name) finds only public fields. With ?., a type that has no field of that name is
    /// left unchanged with no error. A field that exists but has an incompatible type makes
    /// SetValue throw an ArgumentException; a speed passed as a boxed float, for example, needs a
    /// float field.
    /// </summary>
    static void SetField(object target, string name, object value) => target.GetType().GetField(name)?.SetValue(target, value);

    /// <summary>
    /// Returns the same object, so the tag can be set inline inside a creation chain.
    /// </summary>
    static GameObject Tagged(GameObject go, string tag)
    {
        go.tag = tag;
        return go;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static GameObject Prefab(GameObject go)
    {
        Engine.MakePrefab(go);
        return go;
    }

    /// <summary>The loading screen with SceneManage, kept across scenes; a later copy removes itself.</summary>
    static LoadingTransition LoadingScreen()
    {
        // The background picture and the "Loading" text start at alpha 0, so nothing shows until
        // the transition raises them. Game discards the returned transition, while Menu stores it
        // on GameManager.
        var loadingObject = Tagged(Ui("Loading", null), "Loading");
        var transition = loadingObject.AddComponent<LoadingTransition>();
        transition.caster = loadingObject.AddComponent<GraphicRaycaster>();
        transition.loadingImages = new[] { Picture("Background", loadingObject.transform) };
        transition.loadingImages[0].color = new Color(1, 1, 1, 0);
        transition.loadingText = new[] { Label("LoadingText", loadingObject.transform, "Loading") };
        transition.loadingText[0].color = new Color(1, 1, 1, 0);
        transition.loadingSlider = Ui("LoadingBar", loadingObject.transform).AddComponent<Slider>();
        transition.tutorial = new GameObject[0];
        var spinner = Picture("Spinner", loadingObject.transform);
        var spin = spinner.gameObject.AddComponent<loading>();
        spin.loadingText = spinner;
        // The spinner gets 30 frames from Arts.
        spin.sprite = Arts("Spinner", 30);
        loadingObject.AddComponent<SceneManage>().loadingTransition = transition;
        return transition;
    }

    /// <summary>A summary panel; its high-score banner shakes, counts and throws confetti when shown.</summary>
    static Canvas Summary(string name, Transform canvas, WordManager words, ScoreManager score, SoundManager sound, bool syllabus)
    {
        // Both modes share the five buttons; the two continue buttons both call CallAds. The
        // syllabus branch returns early, so the stars, the high-score banner with its
        // ShakeTrigger, and the hiding of the premium button apply only to the basic summary.
        var panel = Panel(name, canvas, false);
        var t = panel.transform;
        var animator = panel.gameObject.AddComponent<Animator>();
        panel.gameObject.AddComponent<SoundTrigger>().soundManager = sound;
        var premium = Btn("Continue", t, words, "CallAds");
        var watch = Btn("WatchAdToContinue", t, words, "CallAds");
        Btn("Restart", t, words, "Restart");
        Btn("Menu", t, words, "BackToMenu");
        Btn("Achievements", t, words, "OpenAchievement");
        if (syllabus)
        {
            score.difficultiesText = Label("Difficulty", t);
            (score.word1Text, score.word2Text, score.word3Text) = (Label("Word1", t), Label("Word2", t), Label("Word3", t));
            (score.score1Text, score.score2Text, score.score3Text) = (Label("Score1", t), Label("Score2", t), Label("Score3", t));
            score.endDistanceText = Label("Distance", t);
            score.multiplierText = Label("Multiplier", t);
            score.totalText = Label("Total", t);
            return panel;
        }
        score.endScore = Label("Score", t);
        score.accText = Label("Accuracy", t);
        score.comboText = Label("TopCombo", t);
        score.endText = Label("Praise", t);
        score.starImage = Enumerable.Range(0, 5).Select(i => Picture("Star" + i, t)).ToArray();
        // All five stars start disabled.
        foreach (var star in score.starImage) star.enabled = false;
        var banner = Ui("HighScore", t, false);
        Label("Text", banner.transform, "New high score!");
        var bannerAnimator = banner.AddComponent<Animator>();
        bannerAnimator.entryState = "HighScore";
        // The events run in time order within the HighScore state: PlayScore at 0.5, Shake at 1
        // and Confetti at 1.2.
        bannerAnimator.AddEvent("HighScore", "PlayScore", 0.5f);
        bannerAnimator.AddEvent("HighScore", "Shake", 1f);
        bannerAnimator.AddEvent("HighScore", "Confetti", 1.2f);
        var trigger = banner.AddComponent<ShakeTrigger>();
        // The panel's transform is cast to RectTransform; a plain Transform would make this cast
        // throw an InvalidCastException.
        trigger.canvasTransform = (RectTransform)t;
        trigger.shakeWindow = animator;
        trigger.soundManager = sound;
        trigger.confetti = Obj("Confetti", banner.transform).AddComponent<ParticleSystem>();
        trigger.premiumButton = premium.gameObject;
        trigger.continueButton = watch.gameObject;
        premium.gameObject.SetActive(false);
        score.scoreBanner = banner;
        score.trigger = trigger;
        return panel;
    }

    /// <summary>A floor piece, turned as FloorManager turns it, with the sensor at its far end
    /// that removes it once the player has passed.</summary>
    static GameObject FloorPiece(string name)
    {
        var piece = Tagged(Obj(name), "Floor");
        // The size is in local axes. After FloorTurn, local y runs along the world's z and local z
        // along its y, so the 60 by 50 by 2 box covers 60 in x, 50 in depth and is 2 thick
        // vertically.
        Box(piece, new Vector3(60, 50, 2), false);
        piece.AddComponent<Plane>();
        var sensor = Obj("Sensor", piece.transform);
        // Inverse(FloorTurn) is a +90 degree turn about x, which maps (0, 0, 25) to local (0, -25,
        // 0). Once the piece is turned, local -y points along the world's +z. The sensor therefore
        // lands 25 ahead of the centre, at the far edge of the 50-deep floor.
        sensor.transform.localPosition = Quaternion.Inverse(FloorTurn) * new Vector3(0, 0, 25);
        Box(sensor, new Vector3(80, 12, 4), true);
        sensor.AddComponent<Sensor>();
        return Prefab(piece);
    }

    static SideSpawner Side(string name, Transform parent, float x, WordManager words)
    {
        var side = Obj(name, parent);
        side.transform.localPosition = new Vector3(x, 0, 0);
        // Each side spawner is a 12 by 20 by 12 trigger, the same size as a door, offset sideways
        // by x.
        Box(side, new Vector3(12, 20, 12), true);
        Obj("Particle", side.transform).AddComponent<ParticleSystem>();
        var spawner = side.AddComponent<SideSpawner>();
        spawner.wordManager = words;
        return spawner;
    }

    /// <summary>The parts of an enemy (or fire) that WordDisplay uses: the word canvas with its text
    /// as child 0, particles, the body, and an Animator and collider on the root.</summary>
    static WordDisplay Display(GameObject go)
    {
        // The word canvas is created first, so it comes before the particle and body children of
        // the object.
        var wordCanvas = Ui("WordCanvas", go.transform);
        var display = go.AddComponent<WordDisplay>();
        display.text = Label("Word", wordCanvas.transform);
        display.deadParticle = Obj("Dead", go.transform).AddComponent<ParticleSystem>();
        display.deadParticle2 = Obj("Dead2", go.transform).AddComponent<ParticleSystem>();
        display.deadParticle3 = Obj("Dead3", go.transform).AddComponent<ParticleSystem>();
        display.hitParticle = Obj("Hit", go.transform).AddComponent<ParticleSystem>();
        display.body = new[] { Obj("Body", go.transform) };
        // Starts with an empty projectile array. The AudioSource comes from Sound, named after the
        // enemy or fire object.
        display.projectilePrefab = new GameObject[0];
        display.audio = Sound(go.name);
        go.AddComponent<Animator>();
        // Gives the root a solid 8 by 12 by 8 box collider.
        Box(go, new Vector3(8, 12, 8), false);
        return display;
    }

    static GameObject Enemy<T>(string name, float speed, GameObject projectile) where T : MonoBehaviour
    {
        var go = Tagged(Obj(name), "Enemy");
        var display = Display(go);
        var mover = go.AddComponent<T>();
        // These fields are set by name through SetField, so a script type without one of them
        // simply keeps its default. The projectile field gets null for the Orc, Gargoyle, Elite
        // and Boss.
        SetField(mover, "speed", speed);
        SetField(mover, "wordDisplay", display);
        SetField(mover, "projectilePrefab", projectile);
        SetField(mover, "crack", Obj("Crack", go.transform).AddComponent<ParticleSystem>());
        return Prefab(go);
    }

    static GameObject Fire(string name, bool isArrow)
    {
        var go = Tagged(Obj(name), "Projectile");
        var display = Display(go);
        // Marks the display as fire, which is what separates the FireWord and ArrowWord displays
        // from an enemy's; isArrow then separates the two from each other.
        display.isFire = true;
        var ball = go.AddComponent<Fireball>();
        ball.speed = 20;
        ball.wordDisplay = display;
        ball.isArrow = isArrow;
        ball.ball = go.transform;
        // Builds two sets of four textures and two materials.
        ball.texture1 = Enumerable.Range(0, 4).Select(i => new Texture()).ToArray();
        ball.texture2 = Enumerable.Range(0, 4).Select(i => new Texture()).ToArray();
        (ball.material1, ball.material2) = (new Material(), new Material());
        return Prefab(go);
    }

    static GameObject Drone()
    {
        var go = Obj("Drone");
        Box(go, new Vector3(10, 6, 10), false);
        go.AddComponent<Drone>();
        return Prefab(go);
    }

    /// <summary>A chest reward: it comes out of the chest and gives itself when its animation ends.</summary>
    static GameObject ChestReward(int id)
    {
        var go = Ui("Reward" + id, null);
        go.AddComponent<ChestReward>().id = id;
        // Only id 1, the gold reward, gets a CoinReward.
        if (id == 1) go.AddComponent<CoinReward>();
        var animator = go.AddComponent<Animator>();
        animator.entryState = "Spawn";
        // GiveReward fires halfway (0.5) through the Spawn state, which the reward enters first.
        animator.AddEvent("Spawn", "GiveReward", 0.5f);
        return Prefab(go);
    }

    /// <summary>A falling word: letters in bubbles, each letter with its sprite and skeleton.</summary>
    static GameObject Container()
    {
        var go = Tagged(Ui("WordContainer", null), "Word");
        Box(go, new Vector3(100, 100, 400), true);
        var container = go.AddComponent<Container>();
        // Creates one entry for each letter a to z. For i = 0 the letter is 'a', with three
        // sprites named "Lettera"; for i = 25 it is 'z' with "Letterz". Each entry calls
        // Art("Skeleton") for its skeleton.
        container.spriteMap = Enumerable.Range(0, 26).Select(i => new Container.AlphabetSprite { alphabet = (char)('a' + i), sprite = Arts("Letter" + (char)('a' + i), 3), skeleton = Art("Skeleton") }).ToArray();
        // Starts with empty alphabet-to-object and fall-speed tables; the bubble gets four
        // sprites.
        container.alphabetMap = new Container.AlphabetToGameObject[0];
        container.fallSpeed = new Container.FallingSpeed[0];
        container.bubble = Arts("Bubble", 4);
        var letter = Ui("Letter", null);
        letter.AddComponent<Image>();
        Label("Text", letter.transform);
        // The letter prefab's children come in a fixed order: Text, then Sprite, then Skeleton,
        // the last two each with an Animator.
        Picture("Sprite", letter.transform).gameObject.AddComponent<Animator>();
        Picture("Skeleton", letter.transform).gameObject.AddComponent<Animator>();
        container.letterPrefab = Prefab(letter);
        var lightning = Obj("LightningBolt");
        // The lightning, the bubble particle and the letter are each made into prefabs of their
        // own before the container itself.
        lightning.AddComponent<DigitalRuby.LightningBolt.LightningBoltScript>();
        container.lightningPrefab = Prefab(lightning);
        var bubble = Obj("Bubble");
        bubble.AddComponent<ParticleSystem>();
        var bubbleParticle = bubble.AddComponent<BubbleParticle>();
        bubbleParticle.animator = bubble.AddComponent<Animator>();
        bubbleParticle.attractor = bubble.AddComponent<particleAttractorLinear>();
        container.particlePrefab = Prefab(bubble);
        return Prefab(go);
    }
}
