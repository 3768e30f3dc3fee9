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
    /// the start (what other devices stored), SERVER another server's address.</summary>
    public Game(string scene = "Test_Menu", Dictionary<string, object> prefs = null, string server = null, params string[] seed)
    {
        Statics.Restore();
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
        var go = Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.GetComponent<Text>() != null && (g.name == path || PathOf(g).EndsWith("/" + path)));
        return go?.GetComponent<Text>().text;
    }

    public bool Shows(string path) => Engine.SceneObjects().Any(g => g.activeInHierarchy && (g.name == path || PathOf(g).EndsWith("/" + path)));

    static string PathOf(GameObject go) => go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>The words on screen still to type, as the player reads them.</summary>
    public string[] Words() => Engine.SceneObjects()
        .Select(g => g.GetComponent<WordDisplay>())
        .Where(d => d != null && !d.isDead && d.transform.GetChild(0).gameObject.activeInHierarchy && d.text.text.Length > 0)
        .Select(d => d.text.text.ToLower()).ToArray();

    /// <summary>Types every word on screen, one a frame.</summary>
    public void TypeAll()
    {
        foreach (var word in Words()) Do("type " + word);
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
