// Stand-ins for UnityEngine's services: Time, PlayerPrefs (kept in memory), Resources (the host's
// templates and the TextAssets in Resources/*.json beside the program), JsonUtility, Debug (to the
// console), Application, SceneManager, and WWW/WWWForm doing real HTTP requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        internal static void Reset() { deltaTime = time = 0f; frameCount = 0; timeScale = 1f; }
        internal static void Advance()
        {
            frameCount++;
            // deltaTime is a fixed Engine.FrameStep scaled by timeScale in this stub, while Unity
            // measures it from the real time between frames.
            deltaTime = Engine.FrameStep * timeScale;
            time += deltaTime;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary and are lost when the process ends, unlike Unity,
        /// which saves PlayerPrefs to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object template = Engine.Template(path);
            if (template != null) return template;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
        }
    }

    public static class JsonUtility
    {
        // Public fields by name; absent keys keep their defaults; a value of the wrong type is skipped.
        public static T FromJson<T>(string json)
        {
            var obj = JObject.Parse(json);
            object result = Activator.CreateInstance(typeof(T), true);
            foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                JToken token;
                if (!obj.TryGetValue(f.Name, out token)) continue;
                try { f.SetValue(result, token.ToObject(f.FieldType)); }
                catch (Exception) { }
            }
            return (T)result;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarning(object message) { Log("Warning: " + message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogError(object message) { Log("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>
        /// Draws nothing in this stub, whereas Unity draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
    public enum SystemLanguage { Japanese, Korean, Portuguese, Russian, English, Chinese }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whereas Unity reports the platform the player actually runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Only logs the URL in this stub, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public sealed class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
        }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseCookies = false }) { Timeout = TimeSpan.FromSeconds(10) };
        internal static readonly List<WWW> pending = new List<WWW>();
        public static int Pending { get { return pending.Count; } }
        readonly Task task;
        bool done;

        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        /// <summary>
        /// True only once Settle has run, not as soon as the reply arrives as in Unity.
        /// </summary>
        public bool isDone { get { return done; } }

        // A GET without postData, a POST of the url-encoded form with it; the reply is in by the next frame.
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
            }
            if (headers != null)
                foreach (var h in headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            task = Send(request);
            pending.Add(this);
        }

        async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (var reply = await client.SendAsync(request))
                {
                    text = await reply.Content.ReadAsStringAsync();
                    foreach (var h in reply.Headers.Concat(reply.Content.Headers))
                        responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!reply.IsSuccessStatusCode) error = (int)reply.StatusCode + " " + reply.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
        }

        internal static void Settle()
        {
            foreach (var w in pending.ToList())
            {
                w.task.Wait(TimeSpan.FromSeconds(15));
                w.done = true;
                pending.Remove(w);
            }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
