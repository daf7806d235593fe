// Stand-in for Unity's runtime services and plain components (Time, Input, Screen, Application,
// PlayerPrefs, Debug, Resources, WWW, Camera, Animator, audio, particles, lights, materials,
// renderers, quality and render settings). Nothing is drawn or played: each holds its values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { None, Escape, Mouse0 }

    public struct Touch
    {
        public Vector2 deltaPosition;
    }

    // Fed by the host for one frame: touches, key-downs and the mouse position.
    public static class Input
    {
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4 }

    public static class Screen
    {
        /// <summary>
        /// This stub fixes the size at 1280 by 720, while Unity reports the actual screen or window
        /// size.
        /// </summary>
        public const int width = 1280, height = 720;
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum SystemLanguage { English, Russian, Korean, Chinese, Spanish, Thai, Japanese, Unknown }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "en": return SystemLanguage.English;
                    case "ru": return SystemLanguage.Russian;
                    case "ko": return SystemLanguage.Korean;
                    case "zh": return SystemLanguage.Chinese;
                    case "es": return SystemLanguage.Spanish;
                    case "th": return SystemLanguage.Thai;
                    case "ja": return SystemLanguage.Japanese;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        public static void OpenURL(string url) { Debug.Log("[OpenURL] " + url); }

        public static void Quit()
        {
            Debug.Log("[Application] Quit");
            Engine.QuitRequested = true;
        }
    }

    // Kept in a file: PREFS_FILE, or prefs.txt beside the program.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        internal static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PREFS_FILE") ?? Path.Combine(AppContext.BaseDirectory, "prefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v;
            return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void DeleteAll() { values = new Dictionary<string, string>(); }
        public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    // Reads Resources/<path>.txt beside the program as a TextAsset.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) && typeof(T) == typeof(TextAsset) ? (T)(Object)new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    // http://HOST/PATH is read from the file HOST/PATH in WWW_ROOT, or www/ beside the program; a
    // missing file is a failed request with an empty text.
    public class WWW : IDisposable
    {
        public string text { get; private set; }
        public Texture2D texture { get; private set; }
        public string error { get; private set; }

        public WWW(string url)
        {
            string root = Environment.GetEnvironmentVariable("WWW_ROOT") ?? Path.Combine(AppContext.BaseDirectory, "www");
            string file = Path.Combine(root, url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3));
            bool found = File.Exists(file);
            text = found ? File.ReadAllText(file) : "";
            texture = found ? new Texture2D() : null;
            error = found ? null : "not found: " + url;
        }

        // A read file holds nothing native to release.
        public void Dispose() { }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;
        public Color backgroundColor;

        // A perspective ray through a screen point; fieldOfView is the vertical angle.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float x = (2f * pos.x / Screen.width - 1f) * tan * Screen.width / Screen.height;
            float y = (2f * pos.y / Screen.height - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    // Keeps its parameters; there are no clips.
    public class Animator : Component
    {
        [NonSerialized] internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
    }

    public class AudioSource : Component
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Light : Component
    {
        public float intensity = 1f;
        public float bounceIntensity = 1f;
    }

    public class Material : Object
    {
        public Texture mainTexture;
        /// <summary>
        /// The body is empty, so the offset is dropped, while Unity sets the texture offset on the
        /// material.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 value) { }
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public static class QualitySettings
    {
        public static int level { get; private set; }
        /// <summary>
        /// applyExpensiveChanges is ignored here and only the index is stored, while Unity applies
        /// the quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
        public static float fogDensity;
        public static float fogEndDistance;
    }
}
