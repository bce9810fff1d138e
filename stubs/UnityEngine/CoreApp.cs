// Stands in for Unity: application, time, screen, input, logging, player prefs, resources, GUI
// buttons and URL helpers, each following the stand-in's player loop and host settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Assert (1) and Warning (2) are not defined in this stub; the three values kept have
    /// Unity's numbers.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Log = 3,
        Exception = 4,
    }

    /// <summary>
    /// Only four of Unity's languages exist in this stub.
    /// </summary>
    public enum SystemLanguage
    {
        Chinese, English, ChineseSimplified, ChineseTraditional,
    }

    public enum RuntimePlatform
    {
        LinuxPlayer, IPhonePlayer,
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static void ClearLogHandlers() { logMessageReceived = null; }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            var h = logMessageReceived;
            if (h != null) h(condition, stackTrace, type);
        }

        public static string dataPath { get { return StubHost.dataPath; } }
        public static string persistentDataPath { get { return StubHost.persistentDataPath; } }
        public static bool isEditor { get { return StubHost.isEditor; } }
        public static SystemLanguage systemLanguage { get { return StubHost.systemLanguage; } }
        public static RuntimePlatform platform { get { return StubHost.platform; } }

        public static void Quit()
        {
            // Unity closes the player here, and in the editor ignores the call; this stub only
            // sets a flag that StubHost.Run and the start program's loop check, so code after the
            // call goes on running.
            StubHost.quitRequested = true;
        }

        /// <summary>The device's browser and mail app are not rebuilt: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, as in the editor or a development build of Unity.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(object message, LogType type, string stackTrace)
        {
            string s = message == null ? "Null" : message.ToString();
            StubHost.logs.Add(s);
            if (StubHost.echoLogs) Console.WriteLine(type == LogType.Log ? s : type + ": " + s);
            Application.RaiseLog(s, stackTrace, type);
        }

        public static void Log(object message) { Write(message, LogType.Log, Environment.StackTrace); }
        public static void LogError(object message) { Write(message, LogType.Error, Environment.StackTrace); }

        public static void LogException(Exception ex)
        {
            Write(ex.GetType().Name + ": " + ex.Message, LogType.Exception, ex.StackTrace);
        }
    }

    public static class Time
    {
        /// <summary>Inside FixedUpdate this is the fixed step, as in Unity.</summary>
        public static float deltaTime { get { return StubHost.inFixedUpdate ? fixedDeltaTime : StubHost.deltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get { return StubHost.time; } }
        public static float realtimeSinceStartup { get { return StubHost.time; } }
    }

    public static class Screen
    {
        public static int width { get { return StubHost.screenWidth; } }
        public static int height { get { return StubHost.screenHeight; } }
    }

    public static class Input
    {
        /// <summary>
        /// Only the left button (0) can be down in this stub.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && StubHost.mouseDown; }
    }

    /// <summary>
    /// Kept in a file under Application.persistentDataPath, written on every change, so values last
    /// between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        internal static void Forget() { values = null; loadedFrom = null; }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, string>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (var line in File.ReadAllLines(loadedFrom))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0) values[WebUtility.UrlDecode(line.Substring(0, i))] = WebUtility.UrlDecode(line.Substring(i + 1));
                        }
                    }
                }
                return values;
            }
        }

        static void Set(string key, string v)
        {
            Values[key] = v;
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => WebUtility.UrlEncode(p.Key) + "=" + WebUtility.UrlEncode(p.Value)));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            int r;
            return Values.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out r) ? r : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
    }

    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>
        /// A TextAsset comes from &lt;Application.dataPath&gt;/Resources/&lt;path&gt;.txt; everything
        /// else from the table that the host fills (StubHost.SetAsset).
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            var o = StubHost.LoadAsset(path);
            if (o != null)
            {
                if (type.IsInstanceOfType(o)) return o;
                var go = o as GameObject;
                if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
                return null;
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = Path.Combine(Path.Combine(Application.dataPath, "Resources"), path + ".txt");
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }

        /// <summary>Like the engine, refuses game objects and components with an error.</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            if (assetToUnload is GameObject || assetToUnload is Component)
                Debug.LogError("UnloadAsset takes single assets, not game objects or components: " + assetToUnload.name);
        }

        /// <summary>Nothing to free: the host's asset table holds what is loaded.</summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// Immediate-mode buttons: a button answers true to a click that the host placed inside it
    /// (StubHost.Click) during the next OnGUI pass.
    /// </summary>
    public static class GUI
    {
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        /// <summary>
        /// The label is ignored and nothing is drawn.
        /// </summary>
        public static bool Button(Rect position, string text) { return StubHost.TakeClick(position); }

        public static void BeginGroup(Rect position)
        {
            groups.Push(StubHost.guiOffset);
            StubHost.guiOffset += position.position;
        }

        public static void EndGroup()
        {
            StubHost.guiOffset = groups.Count > 0 ? groups.Pop() : Vector2.zero;
        }
    }

    public class WWW
    {
        /// <summary>Form encoding: spaces become '+', other reserved characters %XX.</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }

        /// <summary>The fields as application/x-www-form-urlencoded bytes.</summary>
        public byte[] data
        {
            get
            {
                return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value))));
            }
        }
    }
}

namespace System.Net
{
    /// <summary>Stands in for Unity's Mono profile, which still holds this interface; .NET lacks it.</summary>
    public interface ICertificatePolicy
    {
        bool CheckValidationResult(ServicePoint srvPoint, System.Security.Cryptography.X509Certificates.X509Certificate certificate, WebRequest request, int certificateProblem);
    }
}
