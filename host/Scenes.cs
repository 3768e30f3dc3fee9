// The scene builders' shared parts: the scene names, the button wiring that `call` presses, and
// helpers that make objects, UI and blank art and sound.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>A button's persistent listener: TARGET.METHOD(ARGS), as the inspector would set it.</summary>
    public class Wire
    {
        public Button button;
        public UnityEngine.Object target;
        public string method;
        /// <summary>
        /// The arguments the listener passes. Matches compares them as invariant-culture strings,
        /// so a float 1.5f matches the typed word "1.5" and an int 3 matches "3".
        /// </summary>
        public object[] args;

        /// <summary>
        /// The type is compared by the target's runtime class name, not a base or interface. With
        /// no given words any argument list matches, so "call T.M" finds the first wire to T.M
        /// whatever it passes. With given words, both the count and each string must be equal.
        /// </summary>
        public bool Matches(string type, string name, string[] given) =>
            target.GetType().Name == type && method == name &&
            (given.Length == 0 || given.SequenceEqual(args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture))));
    }

    /// <summary>
    /// Scene builders fill this list as they wire buttons, and Session.Call searches it in order.
    /// Register empties it for each session, and On drops wires whose Button has been destroyed,
    /// since a destroyed Object tests false.
    /// </summary>
    public static readonly List<Wire> Wires = new List<Wire>();
    static string serverUrl;

    /// <summary>
    /// Lower execution orders come first in Engine's sorted list of behaviours. After a scene
    /// build, SQLManager (-100) wakes, starts and updates before AdMobAds (-90), and both run
    /// before every script left at the default 0. "Test" and "Test_Tutorial" share the Game
    /// builder.
    /// </summary>
    public static void Register(string baseUrl)
    {
        serverUrl = baseUrl;
        Wires.Clear();
        Engine.SetExecutionOrder(typeof(SQLManager), -100);
        Engine.SetExecutionOrder(typeof(AdMobAds), -90);
        Engine.RegisterScene("Test_Menu", Menu);
        Engine.RegisterScene("TextToSpeech", TextToSpeechScreen);
        Engine.RegisterScene("Test", Game);
        Engine.RegisterScene("Test_Tutorial", Game);
    }

    /// <summary>Adds to the button a call of the public method, as a persistent listener does.</summary>
    static Button On(Button button, UnityEngine.Object target, string method, params object[] args)
    {
        // Pruning here keeps wires from earlier scene loads from piling up, and keeps Call from
        // ever matching a button that no longer exists.
        Wires.RemoveAll(w => !w.button);
        Wires.Add(new Wire { button = button, target = target, method = method, args = args });
        // The method is resolved once, when the scene is built, from the runtime types of the
        // arguments. A missing or misspelt method therefore throws MissingMethodException during
        // the build, not at the press. Every argument must be non-null, because GetType is called
        // on each.
        var m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null)
            ?? throw new MissingMethodException(target.GetType().Name, method);
        button.onClick.AddListener(() =>
        {
            // Reflection wraps the method's exception in TargetInvocationException. Logging the
            // inner one counts it in Engine.Errors and lets the click return normally, as Unity
            // logs a failing listener and carries on.
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
        });
        return button;
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the child's local position, rotation and scale rather than its world
        // ones.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        // RectTransform is given at creation, so the object never has a plain Transform that UI
        // components would need replaced.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Each panel is its own Canvas, so the panel can be shown or hidden on its own through its
    /// active flag.
    /// </summary>
    static Canvas Panel(string name, Transform parent, bool active) => Ui(name, parent, active).AddComponent<Canvas>();

    static Text Label(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Ui(name, parent, active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static Image Picture(string name, Transform parent, bool active = true)
    {
        var image = Ui(name, parent, active).AddComponent<Image>();
        // The sprite takes the object's name, so every picture has distinct blank art with no
        // asset behind it.
        image.sprite = Art(name);
        return image;
    }

    static Button Btn(string name, Transform parent, UnityEngine.Object target, string method, params object[] args)
    {
        var go = Ui(name, parent);
        go.AddComponent<Image>();
        Label("Text", go.transform, name);
        return On(go.AddComponent<Button>(), target, method, args);
    }

    static Sprite Art(string name) => new Sprite(name);

    /// <summary>
    /// For example, Arts("Fire", 3) gives sprites named Fire0, Fire1 and Fire2.
    /// </summary>
    static Sprite[] Arts(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();

    static AudioClip Sound(string name) => new AudioClip(name, 0.5f);

    static AudioSource Source(string name, Transform parent) => Obj(name, parent).AddComponent<AudioSource>();

    /// <summary>Gives every AudioClip and AudioClip[] field of the component blank clips.</summary>
    static void Sounds(Component c, int arraySize)
    {
        // Only public instance fields are filled, and fields of any other type are left alone.
        // With arraySize 3, an AudioClip[] field named hits gets clips hits0, hits1 and hits2.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Sound(f.Name));
            else if (f.FieldType == typeof(AudioClip[])) f.SetValue(c, Enumerable.Range(0, arraySize).Select(i => Sound(f.Name + i)).ToArray());
        }
    }

    /// <summary>The SoundManager, tagged, with its sources and blank clips.</summary>
    static SoundManager Sound()
    {
        var soundObject = Obj("SoundManager");
        soundObject.tag = "SoundManager";
        soundObject.AddComponent<AudioSource>();
        var sound = soundObject.AddComponent<SoundManager>();
        // Clips are filled before the sources are assigned. Sounds only touches AudioClip fields,
        // so the order matters only for readability.
        Sounds(sound, 3);
        sound.bgmSource = Source("BGM", soundObject.transform);
        sound.particleSource = Source("Particles", soundObject.transform);
        sound.bombSource = Source("Bomb", soundObject.transform);
        // There are five star sources, named Star0 to Star4, one AudioSource each under the
        // SoundManager object.
        sound.starSource = Enumerable.Range(0, 5).Select(i => Source("Star" + i, soundObject.transform)).ToArray();
        return sound;
    }

    static readonly string[] SpellNames = { "Slow Time", "Push Back", "Freeze", "Kill One", "Heal", "Eraser", "Cut Back", "Fly Away", "Bomb Away", "Pay Day" };

    /// <summary>The SpellManager with the ten spells, in PowerSkill's order; kept across scenes.</summary>
    static SpellManager Spells()
    {
        var spells = Obj("SpellManager").AddComponent<SpellManager>();
        // Each spell's id is its index in SpellNames, so reordering the names renumbers the
        // spells. Every spell starts with an amount of 1.
        spells.spellList = SpellNames.Select((n, i) => new Spell { name = n, id = i, amount = 1, sprite = Art(n) }).ToList();
        return spells;
    }

    /// <summary>The achievements in the order Tutorial.LoadAchievement reads them, with their goals.</summary>
    static AchievementController Achievements(GameObject go)
    {
        var controller = go.AddComponent<AchievementController>();
        // The order is the achievement id. AchievementController.LoadAchievements indexes the
        // array by the id in each server row, and Keep stores progress by the same index.
        // Inserting or moving an entry would therefore attach saved progress to the wrong
        // achievement.
        var goals = new (string name, int goal)[]
        {
            ("The First Step", 1), ("Waaagggghhhh", 10), ("More Waaagggghhhh", 10), ("Victory Road", 10),
            ("Dragon Slayer", 1), ("How Bad Can I Be?", 1), ("Knowledge Is Power", 5000), ("Combo Wombo", 200),
        };
        // Value and isCompleted are left at their defaults here. AchievementController.Awake then
        // copies them from its static progress arrays.
        controller.achievements = goals.Select(g => new Achievement { name = g.name, goal = g.goal, icon = Art(g.name) }).ToArray();
        return controller;
    }
}
