// Stand-in for the Unity engine (a plain stand-in, not a rebuilt engine): application, screen, input,
// logging, prefs, resources, web requests, layers and the Java plugin bridge, with host-settable values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's application, screen, logging, prefs, resource, web, layer, gizmo, location
    /// and Java plugin services. Device effects are recorded in public lists or flags for the host
    /// to inspect, and level loads and log lines go to Host.
    /// </summary>
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public static class Application
    {
        /// <summary>The URLs OpenURL was asked to open, in order.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Both paths default to the system temp folder, unlike Unity, which gives folders of the
        /// application's own.
        /// </summary>
        public static string persistentDataPath = Path.GetTempPath();
        public static string dataPath = Path.GetTempPath();
        public static int targetFrameRate = -1;
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";

        internal static void Reset()
        {
            OpenedUrls.Clear();
            QuitRequested = false;
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            loadedLevel = 0;
            loadedLevelName = "";
        }

        public static void LoadLevel(int index)
        {
            Host.RequestLoad(index);
        }

        public static void LoadLevel(string name)
        {
            Host.RequestLoad(Host.IndexOf(name));
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return Host.RequestLoad(index);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Host.RequestLoad(Host.IndexOf(name));
        }

        public static void OpenURL(string url)
        {
            // Only recorded and logged; unlike Unity, nothing is opened.
            OpenedUrls.Add(url);
            Debug.Log("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            // Only raises the flag and logs; unlike Unity's player, the program does not exit.
            QuitRequested = true;
            Debug.Log("[Application] Quit");
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        /// <summary>
        /// The fullscreen argument is ignored; Unity changes the display mode with it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log(message == null ? "Null" : message.ToString(), false);
        }

        public static void LogWarning(object message)
        {
            Host.Log("Warning: " + message, false);
        }

        public static void LogError(object message)
        {
            Host.Log("Error: " + message, true);
        }

        public static void LogException(Exception exception)
        {
            Host.Log("Exception: " + exception, true);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>For the host: every pref as it stands.</summary>
        public static Dictionary<string, object> All()
        {
            return new Dictionary<string, object>(values);
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        readonly string content;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text;
            data = Encoding.UTF8.GetBytes(text);
        }

        internal TextAsset(byte[] data)
        {
            this.data = data;
            content = Encoding.UTF8.GetString(data);
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }

    public static class Resources
    {
        /// <summary>Loads a file from the Resources folder beside the game, by name without extension.</summary>
        public static Object Load(string path)
        {
            // Reads from a folder beside the program, and any matching file, whatever its
            // extension, comes back as a TextAsset of its raw bytes; Unity loads built assets of
            // their own types.
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(folder))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(folder, Path.GetFileName(path) + ".*"))
            {
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public class WWWForm
    {
        readonly StringBuilder body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0)
            {
                body.Append('&');
            }
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int value)
        {
            AddField(fieldName, value.ToString());
        }

        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(body.ToString()); }
        }
    }

    /// <summary>A web request done at once when made: http(s) through HttpClient, file:// from disk.</summary>
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        byte[] data = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }

        public WWW(string url) : this(url, (byte[])null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form.data)
        {
        }

        /// <summary>
        /// The request finishes inside the constructor and blocks the caller, so isDone is already
        /// true and progress is fixed at 1; in Unity, WWW runs in the background.
        /// </summary>
        WWW(string url, byte[] postData)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    string path = "/" + url.Substring(5).TrimStart('/');
                    if (File.Exists(path))
                    {
                        data = File.ReadAllBytes(path);
                    }
                    else
                    {
                        error = "Couldn't open file " + path;
                    }
                }
                else
                {
                    HttpResponseMessage response;
                    if (postData == null)
                    {
                        response = client.GetAsync(url).GetAwaiter().GetResult();
                    }
                    else
                    {
                        ByteArrayContent content = new ByteArrayContent(postData);
                        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                        response = client.PostAsync(url, content).GetAwaiter().GetResult();
                    }
                    data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            isDone = true;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            // The version is ignored and nothing is cached, unlike Unity.
            return new WWW(url);
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data); }
        }

        public byte[] bytes
        {
            get { return data; }
        }

        public float progress
        {
            get { return 1f; }
        }

        public AssetBundle assetBundle
        {
            get { return null; }
        }

        public void Dispose()
        {
        }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

        public int value;

        internal static void Reset()
        {
            layers.Clear();
            layers["Default"] = 0;
            layers["TransparentFX"] = 1;
            layers["Ignore Raycast"] = 2;
            layers["Water"] = 4;
            layers["UI"] = 5;
        }

        /// <summary>A name not yet known gets the next free layer from 8 up.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers.Count == 0)
            {
                Reset();
            }
            // Unity returns -1 for a layer name it does not know; here the name is given a new
            // layer instead. For example, with only the defaults, Math.Max(7, 5) + 1 = 8.
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = Math.Max(7, Max()) + 1;
                layers[layerName] = layer;
            }
            return layer;
        }

        static int Max()
        {
            int max = 0;
            foreach (int v in layers.Values)
            {
                max = Math.Max(max, v);
            }
            return max;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Gizmos
    {
        /// <summary>What was drawn, as text; the editor-only drawing is recorded only.</summary>
        public static readonly List<string> Drawn = new List<string>();
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Drawn.Add("WireSphere " + center + " " + radius + " " + color);
        }
    }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    public class LocationService
    {
        public LocationInfo lastData;

        /// <summary>
        /// Empty, so lastData never changes, unlike Unity, which starts the device's location
        /// updates.
        /// </summary>
        public void Start(float desiredAccuracyInMeters, float updateDistanceInMeters)
        {
        }
    }

    /// <summary>Stands in for the device's Java plugin: records and logs each static call.</summary>
    public class AndroidJavaClass
    {
        public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();
        readonly string className;

        public AndroidJavaClass(string className)
        {
            this.className = className;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Calls.Add((className, methodName, args));
            Debug.Log("[AndroidJavaClass] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            // Always the type's default, where Unity returns the Java method's result.
            return default(T);
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
