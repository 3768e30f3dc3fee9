// One run of the game as the Unity player would run it: the game server stand-in, the scene
// builders, frames of 1/60 s and a player's typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Session : IDisposable
{
    readonly GameServer server;

    public bool Quit { get; private set; }

    public string ServerUrl { get; }

    /// <summary>Starts the server stand-in in DATA/server, unless serverUrl names another address
    /// (the tests use a closed one for an unreachable server).</summary>
    public Session(int seed, string dataFolder, string serverUrl = null)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Application.persistentDataPath = dataFolder;
        if (serverUrl == null) server = new GameServer(System.IO.Path.Combine(dataFolder, "server"));
        ServerUrl = serverUrl ?? server.BaseUrl;
        Scenes.Register(ServerUrl);
    }

    public void Start(string scene)
    {
        Engine.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Runs one command, then one frame (wait runs frames for its time).</summary>
    public void Execute(string line)
    {
        var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0) return;
        string rest = parts.Length > 1 ? parts[1] : string.Empty;
        switch (parts[0])
        {
            case "call": Call(rest); break;
            case "type": Input.SetFrame(rest, null, null); break;
            case "key": Input.SetFrame(null, Enum.Parse<KeyCode>(rest, true), null); break;
            case "press": Press(rest); break;
            case "drag": Drag(rest); break;
            case "tap": Find(rest)?.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); break;
            case "click": Click(rest); break;
            case "input": FillInput(rest); break;
            case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); return;
            case "show": Console.Write(Show()); return;
            case "quit": Quit = true; return;
            default: Console.WriteLine("unknown command: " + parts[0]); return;
        }
        Frame();
    }

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Engine.FrameTime) && !Quit; i++) Frame();
    }

    void Frame()
    {
        Engine.Frame();
        if (Application.quitRequested) Quit = true;
    }

    /// <summary>Presses the active, interactable button that the scene wires to Type.Method (with
    /// those arguments, when given), as a touch would.</summary>
    void Call(string text)
    {
        var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var name = words[0].Split('.');
        var args = words.Skip(1).ToArray();
        var wire = Scenes.Wires.FirstOrDefault(w => w.Matches(name[0], name[1], args) && w.button && w.button.isActiveAndEnabled && w.button.interactable);
        if (wire == null) Console.WriteLine("no active button for " + words[0] + (args.Length > 0 ? " " + string.Join(" ", args) : string.Empty));
        else wire.button.onClick.Invoke();
    }

    void Press(string name)
    {
        var go = Find(name);
        if (go == null) return;
        foreach (var handler in go.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData(EventSystem.current));
    }

    /// <summary>Begins a drag on FROM, drags it, drops it on TO and ends the drag.</summary>
    void Drag(string text)
    {
        var names = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject from = Find(names[0]), to = Find(names[1]);
        if (from == null || to == null) return;
        var data = new PointerEventData(EventSystem.current) { pointerDrag = from };
        foreach (var h in from.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (var h in from.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (var h in to.GetComponents<IDropHandler>()) h.OnDrop(data);
        foreach (var h in from.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    void Click(string text)
    {
        var xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        Input.SetFrame(null, null, new Vector3(xy[0], xy[1], 0));
    }

    /// <summary>Clears the named InputField and types TEXT into it, each character through its
    /// onValidateInput; on a Slider, moves it to that value.</summary>
    void FillInput(string text)
    {
        var parts = text.Split(' ', 2);
        var go = Find(parts[0]);
        if (go == null) return;
        string typed = parts.Length > 1 ? parts[1] : string.Empty;
        var slider = go.GetComponent<Slider>();
        if (slider != null)
        {
            slider.value = float.Parse(typed, CultureInfo.InvariantCulture);
            slider.onValueChanged.Invoke(slider.value);
            return;
        }
        var field = go.GetComponent<InputField>();
        field.text = string.Empty;
        foreach (var c in typed)
        {
            char added = field.onValidateInput != null ? field.onValidateInput(field.text, field.text.Length, c) : c;
            if (added != '\0') field.text += added;
        }
    }

    /// <summary>The active object with that name, or whose path ends with it ("Panel/OK").</summary>
    public static GameObject Find(string name)
    {
        var go = Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Path(g).EndsWith("/" + name)));
        if (go == null) Console.WriteLine("no active object named " + name);
        return go;
    }

    public static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

    /// <summary>Every active Text, by path.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        foreach (var go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled && text.color.a > 0) sb.Append(Path(go)).Append(": ").AppendLine(text.text.Replace("\n", "\\n"));
        }
        return sb.ToString();
    }

    public void Dispose() => server?.Dispose();
}
