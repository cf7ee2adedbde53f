// Stand-in for Unity's static services and small types: Time, Input, Screen, Debug, Application, Resources,
// TextAsset, JsonUtility, PlayerPrefs, WWW, the inspector attributes, the immediate-mode GUI (callable, draws
// nothing), and the UnityEngine.SceneManagement / UnityEngine.Networking namespaces.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        internal static void Reset()
        {
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            deltaTime = unscaledDeltaTime = time = unscaledTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    // The host sets the pointer: mousePosition in pixels and SetMouseButton(0, true/false).
    public static class Input
    {
        static readonly bool[] held = new bool[3];
        public static Vector3 mousePosition { get; set; }
        public static void SetMouseButton(int button, bool down) { held[button] = down; }
        public static bool GetMouseButton(int button) { return held[button]; }
        internal static void Reset()
        {
            Array.Clear(held);
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, settable values, unlike Unity, which reports the real display size.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Debug
    {
        public static bool logEnabled = true;
        public static void Log(object message) { if (logEnabled) Console.Out.WriteLine(message); }
        /// <summary>
        /// The context is ignored; Unity uses it to highlight that object from the log entry.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogError(object message) { if (logEnabled) Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { if (logEnabled) Console.Error.WriteLine("Exception: " + exception); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    // Paths are settable by the host; the folders are created when set.
    public static class Application
    {
        static string persistent, cache;
        public static bool isPlaying { get { return true; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string version = "1.0";
        public static string identifier = "com.telretor.application";
        public static string dataPath = AppContext.BaseDirectory.TrimEnd('/');
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string persistentDataPath { get { return persistent; } set { Directory.CreateDirectory(value); persistent = value; } }
        public static string temporaryCachePath { get { return cache; } set { Directory.CreateDirectory(value); cache = value; } }
        static Application()
        {
            string root = Path.Combine(Path.GetTempPath(), "telretor-" + Environment.ProcessId);
            persistentDataPath = Path.Combine(root, "persistent");
            temporaryCachePath = Path.Combine(root, "cache");
        }
        /// <summary>
        /// Only prints the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }
        public TextAsset(string text) { this.text = text; bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] data) { bytes = data; text = Encoding.UTF8.GetString(data); }
    }

    // Loads assets from <app dir>/Resources: text files as TextAsset, images as Texture2D or Sprite (a blank
    // placeholder of the file), audio as AudioClip. Missing assets give null.
    public static class Resources
    {
        public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
        static readonly string[] texts = { ".json", ".txt", ".bytes", ".xml", ".csv" }, images = { ".png", ".jpg", ".jpeg" }, sounds = { ".mp3", ".wav", ".ogg" };

        internal static void Reset() { loaded.Clear(); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object cached)) return cached;
            string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
            if (file == null) return null;
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Object asset = null;
            if (texts.Contains(ext)) asset = new TextAsset(File.ReadAllBytes(file));
            else if (images.Contains(ext))
            {
                Texture2D texture = new Texture2D(64, 64) { name = Path.GetFileName(path) };
                asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f)) : texture;
            }
            else if (sounds.Contains(ext)) asset = WWW.Clip(Path.GetFileName(path), new FileInfo(file).Length);
            if (asset != null && !type.IsInstanceOfType(asset)) asset = null;
            if (asset != null) asset.name = Path.GetFileName(path);
            return loaded[(path, type)] = asset;
        }
        // Every live component of the type, inactive ones included, in an array of that type.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = Engine.Find(type, true).ToList();
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) result.SetValue(found[i], i);
            return (Object[])result;
        }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return (T[])FindObjectsOfTypeAll(typeof(T)); }
    }

    // Public fields and [SerializeField] non-public fields, as Unity's serializer sees them.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } },
        };

        static void Fields(JsonTypeInfo info)
        {
            // Dictionaries and other non-object kinds keep System.Text.Json's default handling, so
            // a dictionary field is read, unlike Unity's JsonUtility, which skips it.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            Type type = info.Type;
            if (!type.IsValueType)
            {
                ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
                info.CreateObject = ctor != null ? () => ctor.Invoke(null) : () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || typeof(Object).IsAssignableFrom(f.FieldType) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type) { return JsonSerializer.Deserialize(json, type, options); }
    }

    // Kept in <persistentDataPath>/playerprefs.json, written on every change; read again when the path changes or on Reload().
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }
        static Store store;
        static string loadedFrom;
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string File_ { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Store Data
        {
            get
            {
                if (store == null || loadedFrom != File_) Reload();
                return store;
            }
        }
        public static void Reload()
        {
            loadedFrom = File_;
            store = File.Exists(loadedFrom) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(loadedFrom), options) : new Store();
        }
        public static void Save() { File.WriteAllText(File_, JsonSerializer.Serialize(Data, options)); }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.TryGetValue(key, out float v) ? v : defaultValue; }
        /// <summary>
        /// There is no SetString or DeleteKey here, unlike Unity's PlayerPrefs.
        /// </summary>
        public static string GetString(string key, string defaultValue = "") { return Data.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { DeleteQuiet(key); Data.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { DeleteQuiet(key); Data.floats[key] = value; Save(); }
        public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key); }
        public static void DeleteAll() { store = new Store(); Save(); }
        static void DeleteQuiet(string key) { Data.ints.Remove(key); Data.floats.Remove(key); Data.strings.Remove(key); }
    }

    // Reads file://, jar:file://...!/assets/X (X under Application.streamingAssetsPath) and http(s)://host/path
    // (as <serverRoot>/path; unset root or missing file: error "404"; no network: an error too). Finishes a few frames after it is made.
    public class WWW : IDisposable
    {
        public static string serverRoot;
        const int Frames = 3;
        readonly int start = Time.frameCount;
        readonly string path;
        string failure;
        byte[] data;
        bool loaded;

        public string url { get; private set; }
        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("jar:file://") && url.Contains("!/assets/"))
                path = Path.Combine(Application.streamingAssetsPath, url.Substring(url.IndexOf("!/assets/") + 9));
            else if (url.StartsWith("file://")) path = "/" + url.Substring(7).TrimStart('/');
            else if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                Uri uri = new Uri(url);
                if (Application.internetReachability == NetworkReachability.NotReachable) failure = "Cannot resolve destination host";
                else if (serverRoot == null) failure = "404";
                else path = Path.Combine(serverRoot, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
            }
            else path = url;
        }

        public bool isDone { get { return Time.frameCount - start >= Frames; } }
        public float progress { get { return Mathf.Clamp01((float)(Time.frameCount - start) / Frames); } }
        public string error { get { Load(); return failure; } }
        public byte[] bytes { get { Load(); return data; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        void Load()
        {
            if (loaded || !isDone) return;
            loaded = true;
            data = new byte[0];
            if (failure != null) return;
            if (File.Exists(path)) data = File.ReadAllBytes(path);
            else failure = url.StartsWith("http") ? "404" : "Couldn't open file " + path;
        }

        // A clip as long as the file would play at 128 kbps, two minutes at the least (the bundled files are placeholders).
        public AudioClip GetAudioClip() { return error == null ? Clip(Path.GetFileName(path), data.Length) : null; }
        internal static AudioClip Clip(string name, long size) { return new AudioClip { name = name, length = Math.Max(size / 16000f, 120f) }; }

        public void Dispose() { }
    }

    /// <summary>
    /// The header text is dropped; Unity keeps it in a header field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// min and max are dropped; Unity's RangeAttribute keeps them as fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { normal.textColor = other.normal.textColor; alignment = other.alignment; fontSize = other.fontSize; }
    }
    public class GUISkin { public GUIStyle label = new GUIStyle(); }
    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin = new GUISkin();
        public static Color color = Color.white;
        /// <summary>
        /// The window function is never called and the rect comes back unchanged, unlike Unity,
        /// which calls it to draw the window's contents.
        /// </summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void DragWindow(Rect position) { }
    }
}

