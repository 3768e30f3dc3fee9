// Stand-ins for UnityEngine's runtime services: Time, Input, Screen, Application, Debug, Handheld,
// PlayerPrefs (a file in the host's data folder), Resources (TextAssets from the Resources folder
// beside the program), JsonUtility, the inspector attributes' companions and KeyCode.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        static double now, real;
        static float scale = 1f;

        public static float time => (float)now;
        internal static double timeAsDouble => now;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)real;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * scale;
            now += deltaTime;
            real += frame;
        }

        internal static void Reset()
        {
            now = real = 0;
            scale = 1f;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseDown;

        public static string inputString { get; private set; } = string.Empty;
        public static Vector3 mousePosition { get; private set; }

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>
        /// Only the left button (0) ever reads as down here, while Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>Sets the input of the next frame; the host calls it, as the device would.</summary>
        public static void SetFrame(string typed, KeyCode? key, Vector3? click)
        {
            inputString = typed ?? string.Empty;
            if (key.HasValue) keysDown.Add(key.Value);
            if (click.HasValue)
            {
                mouseDown = true;
                mousePosition = click.Value;
            }
        }

        internal static void Clear()
        {
            inputString = string.Empty;
            keysDown.Clear();
            mouseDown = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size and dpi are fixed portrait values here, where Unity reports the device's
        /// screen.
        /// </summary>
        public static int width { get; } = 1080;
        public static int height { get; } = 1920;
        public static float dpi { get; } = 420f;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "typing-game");
        public static bool quitRequested { get; private set; }

        public static void OpenURL(string url) => Console.WriteLine("[OpenURL] " + url);

        /// <summary>
        /// OpenURL above and Quit only print. Quit also sets quitRequested, while Unity ends the
        /// player.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            Console.WriteLine("[Application.Quit]");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message)
        {
            Engine.CountError();
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Handheld
    {
        public static int vibrations;

        public static void Vibrate() => vibrations++;
    }

    /// <summary>Keeps each key in a JSON file in Application.persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>
        /// Unity writes PlayerPrefs to disk on Save or on quit, but this stub writes the file on
        /// every set.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key) => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : string.Empty;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/PATH.* from beside the program; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? string.Empty);
            if (!Directory.Exists(folder)) return null;
            foreach (var file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
                if (typeof(T).IsAssignableFrom(typeof(TextAsset))) return (T)(Object)new TextAsset(File.ReadAllText(file));
            return null;
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// IncludeFields adds public fields but not private [SerializeField] ones, and public
        /// properties are written too, unlike Unity's JsonUtility.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Mouse0
    }
}
