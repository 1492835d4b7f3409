// Unity engine stand-in: time, input, screen, application, player prefs, logging, JSON, WWW, scenes and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        static float s_timeScale = 1f;
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = Math.Max(0f, value); } }
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }

        internal static void Reset() { s_timeScale = 1f; deltaTime = 0f; time = 0f; unscaledTime = 0f; frameCount = 0; }
        /// <summary>
        /// Every frame advances by the fixed Engine.FrameTime times timeScale, not by measured
        /// wall-clock time as in Unity; unscaledTime, and with it realtimeSinceStartup, moves only
        /// when a frame begins.
        /// </summary>
        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = Engine.FrameTime * s_timeScale;
            time += deltaTime;
            unscaledTime += Engine.FrameTime;
        }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public static class Input
    {
        static bool s_held, s_wasHeld;
        static readonly HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked: GetMouseButtonDown and GetMouseButtonUp give false for any
        /// other button, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_held && !s_wasHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !s_held && s_wasHeld; }
        public static bool GetKeyDown(KeyCode key) { return s_keys.Contains(key); }

        /// <summary>Host side: the pointer for the coming frame.</summary>
        public static void SetMouse(Vector3 position, bool held) { mousePosition = position; s_held = held; }
        /// <summary>Host side: a key pressed for the coming frame.</summary>
        public static void PressKey(KeyCode key) { s_keys.Add(key); }

        internal static void EndFrame() { s_wasHeld = s_held; s_keys.Clear(); }
        internal static void Reset() { s_held = s_wasHeld = false; s_keys.Clear(); mousePosition = Vector3.zero; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 whatever the host window, where Unity reports the real
        /// screen.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.GetTempPath();
        /// <summary>Every address the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();

        /// <summary>
        /// No browser opens: the address is only recorded in OpenedURLs and logged.
        /// </summary>
        public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("Application.OpenURL: " + url); }
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
            foreach (var go in Engine.Objects) Object.DestroyImmediate(go);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values = new Dictionary<string, JsonElement>();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            s_values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();
        }
        /// <summary>
        /// Each set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        static void Set(string key, object value) { s_values[key] = JsonSerializer.SerializeToElement(value); Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values)); }
        public static void DeleteKey(string key) { if (s_values.Remove(key)) Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            JsonElement e;
            return s_values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            JsonElement e;
            return s_values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }
    }

    public static class Debug
    {
        static void Write(string level, object message)
        {
            Engine.Log.WriteLine(level + (message == null ? "Null" : message.ToString()));
        }
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message)
        {
            Engine.Errors.Add(message == null ? "Null" : message.ToString());
            Write("Error: ", message);
        }
        public static void LogException(Exception exception) { Engine.LogException(exception); }
    }

    public static class JsonUtility
    {
        // Unity's rules: public fields and [SerializeField] private fields, no properties.
        static readonly JsonSerializerOptions s_options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } }
        };

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            info.CreateObject = () => Activator.CreateInstance(info.Type, true);
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                    var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    FieldInfo field = f;
                    p.Get = o => field.GetValue(o);
                    p.Set = (o, v) => field.SetValue(o, v);
                    info.Properties.Add(p);
                }
        }

        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(s_options) { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json)) return default(T);
            return JsonSerializer.Deserialize<T>(json, s_options);
        }
    }

    /// <summary>Real HTTP. Every request goes to the base address of the WWW_SERVER setting, path and query kept; without
    /// the setting, to this machine's server stand-in.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<KeyValuePair<string, string>> m_task;

        public string url { get; private set; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Redirect(url));
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            }
            m_task = Send(request);
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            if (string.IsNullOrEmpty(server)) server = "http://127.0.0.1:8787";
            var u = new Uri(url);
            return server.TrimEnd('/') + u.PathAndQuery;
        }

        static async Task<KeyValuePair<string, string>> Send(HttpRequestMessage request)
        {
            try
            {
                using (var response = await s_client.SendAsync(request))
                {
                    string body = await response.Content.ReadAsStringAsync();
                    string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                    return new KeyValuePair<string, string>(body, error);
                }
            }
            catch (Exception ex) { return new KeyValuePair<string, string>("", ex.Message); }
        }

        public bool isDone { get { return m_task.IsCompleted; } }
        public override bool keepWaiting { get { return !m_task.IsCompleted; } }
        public string text { get { return isDone ? m_task.Result.Key : ""; } }
        /// <summary>
        /// bytes re-encodes the text as UTF-8 rather than giving the raw response body as Unity
        /// does, so a binary download does not come through unchanged.
        /// </summary>
        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
        public string error { get { return isDone ? m_task.Result.Value : null; } }
        /// <summary>
        /// Dispose does nothing here; a request still running is not aborted.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s).Replace("%20", "+"); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These attributes keep none of their arguments, so no header text, spacing, range or required
    /// type can be read back from them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public int order { get; set; } public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_index;
        public string name { get { return Engine.SceneName(m_index); } }
        public int buildIndex { get { return m_index; } }
        public bool IsValid() { return m_index >= 0; }
    }

    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string sceneName) { Engine.RequestScene(Engine.SceneIndex(sceneName)); }
        public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
        public static Scene GetActiveScene() { return new Scene { m_index = Engine.s_activeScene }; }
    }
}

namespace UnityEngine.Networking { internal static class Placeholder { } }
