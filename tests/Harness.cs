using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The static state of the game and the stand-ins as the program starts, put back before
/// each test, since every test runs the game in this one process.</summary>
static class Statics
{
    static readonly List<(FieldInfo field, object value)> saved = new List<(FieldInfo, object)>();

    [ModuleInitializer]
    internal static void Snapshot()
    {
        foreach (var assembly in new[] { typeof(GameManager).Assembly, typeof(Engine).Assembly })
            foreach (var type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<')))
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsLiteral) saved.Add((f, Copy(f.GetValue(null))));
    }

    static object Copy(object value) => value is Array a ? a.Clone() : value;

    public static void Restore()
    {
        foreach (var (field, value) in saved) field.SetValue(null, Copy(value));
    }
}

/// <summary>The game started through the host as the player starts it, on its own data folder.</summary>
sealed class Game : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "typing-game-test-" + Guid.NewGuid().ToString("N"));
    public readonly Session Session;

    /// <summary>PREFS are PlayerPrefs saved by an earlier run, SEED calls to the server made before
    /// the start (what other devices stored), SERVER another server's address, SETUP the static
    /// state that an earlier build left (the Tutorial's flags).</summary>
    public Game(string scene = "Test_Menu", Dictionary<string, object> prefs = null, string server = null, Action setup = null, params string[] seed)
    {
        Statics.Restore();
        setup?.Invoke();
        Directory.CreateDirectory(Data);
        if (prefs != null) File.WriteAllText(Path.Combine(Data, "PlayerPrefs.json"), System.Text.Json.JsonSerializer.Serialize(prefs));
        Session = new Session(1, Data, server);
        foreach (var query in seed) Seed(query);
        Session.Start(scene);
    }

    public void Seed(string query) => Xunit.Assert.Null(new WWW(Session.ServerUrl + query).error);

    public void Do(params string[] lines)
    {
        foreach (var line in lines) Session.Execute(line);
    }

    /// <summary>The text of the active Text at that path (or path ending), null when none shows.</summary>
    public string Text(string path)
    {
        var go = Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Text>() != null && (g.name == path || Session.Path(g).EndsWith("/" + path)));
        return go?.GetComponent<Text>().text;
    }

    public bool Shows(string path) => Engine.SceneObjects().Any(g => g.activeInHierarchy && (g.name == path || Session.Path(g).EndsWith("/" + path)));

    public const string Ann = "SendPlayer.php?playername=ANN&premium=false&score=0";

    public static Dictionary<string, object> Registered(string name, int gold = 0) =>
        new Dictionary<string, object> { ["playerName"] = name, ["playerLink"] = 0, ["playerGold"] = gold };

    /// <summary>ANN registered, signed in when LINKED, enters a mode from the menu (Basic unless
    /// MENU names other buttons) and plays it after the loading screen.</summary>
    public static Game Enter(bool linked = false, int stage = 1, Action setup = null, params string[] menu)
    {
        var game = new Game(prefs: Registered("ANN"), setup: setup, seed: Ann);
        if (linked) game.Do("call LoginManager.SignIn", "wait 0.2");
        GameManager.stage = stage;
        game.Do(menu.Length > 0 ? menu : new[] { "call GameManager.Basic" });
        if (!menu.Contains("call GameManager.TutorialMode")) game.Do("call GameManager.Play");
        game.Do("wait 4");
        Xunit.Assert.StartsWith("Test", Engine.SceneName);
        return game;
    }

    /// <summary>What the action prints to standard output.</summary>
    public static string Printed(Action action)
    {
        var writer = new StringWriter();
        var before = Console.Out;
        Console.SetOut(writer);
        try { action(); }
        finally { Console.SetOut(before); }
        return writer.ToString();
    }

    public static WordDisplay[] Displays() => Engine.SceneObjects().Select(g => g.GetComponent<WordDisplay>()).Where(d => d != null).ToArray();

    public static Animator Anim(string name) => GameObject.Find(name).GetComponent<Animator>();

    /// <summary>The words on screen still to type, as the player reads them.</summary>
    public string[] Words() => Displays()
        .Where(d => !d.isDead && d.transform.GetChild(0).gameObject.activeInHierarchy && d.text.text.Length > 0)
        .Select(d => d.text.text.ToLower()).ToArray();

    public string NextWord()
    {
        for (int i = 0; i < 80 && Words().Length == 0; i++) Do("wait 0.25");
        return Words().First();
    }

    /// <summary>Every half second for that long, types every word on screen but the spared enemies'.</summary>
    public void Survive(float seconds, Action each = null, Func<WordDisplay, bool> spare = null)
    {
        for (float t = 0; t < seconds; t += 0.5f)
        {
            Do("wait 0.5");
            each?.Invoke();
            foreach (var d in Displays().Where(d => !d.isDead && d.text.text.Length > 0 && d.transform.GetChild(0).gameObject.activeSelf && !(spare?.Invoke(d) ?? false)))
                Do("type " + d.text.text.ToLower());
        }
    }

    public void WaitUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds && !condition(); t += 0.25f) Do("wait 0.25");
        Xunit.Assert.True(condition());
    }

    public T Find<T>() where T : Component => Engine.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null);

    public string ServerFile => File.ReadAllText(Path.Combine(Data, "server", "server.json"));

    public void Dispose()
    {
        Session.Dispose();
        Engine.Reset();
        try { Directory.Delete(Data, true); } catch (IOException) { }
    }
}
