// Stand-in for the Unity engine's services: time, input, screen and camera, scenes (Application),
// Resources, PlayerPrefs kept in a file, logging, sound, animation, sprites, 2D colliders and IMGUI.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Screen is fixed at 1136 by 640 in this stub, while Unity reports the real window size.
    /// </summary>
    public static class Time
    {
        internal static double now, realNow;
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)now; } }
    }

    public enum KeyCode { None, Return, Escape, Alpha0 }

    /// <summary>Down and Up hold for the one frame after the host presses or releases.</summary>
    public static class Input
    {
        internal static bool held, down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can be held in this stub; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get { return 1136; } }
        public static int height { get { return 640; } }
    }

    /// <summary>An orthographic camera looking down the z axis, unrotated.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / HalfWidth * Screen.width / 2 + Screen.width / 2f,
                (p.y - c.y) / orthographicSize * Screen.height / 2 + Screen.height / 2f, p.z - c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (s.x - Screen.width / 2f) / (Screen.width / 2f) * HalfWidth,
                c.y + (s.y - Screen.height / 2f) / (Screen.height / 2f) * orthographicSize, c.z + s.z);
        }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = "";
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>The scene is loaded at the end of the current frame.</summary>
        public static void LoadLevel(int index) { EngineHost.loadRequest = index; }
        public static void LoadLevel(string name) { EngineHost.loadRequest = name; }
        public static void Quit() { EngineHost.QuitRequested = true; }
        /// <summary>
        /// This stub only logs the URL, while Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("open url: " + url); }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        /// <summary>A prefab the host registered under path, else the text file Resources/path.txt.</summary>
        public static Object Load(string path, Type type)
        {
            Object found = EngineHost.Prefab(path);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (found == null && File.Exists(file))
                found = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            return found != null && type.IsInstanceOfType(found) ? found : null;
        }
    }

    public class WWW
    {
        public string text { get; private set; }
        public string error { get; private set; }
        /// <summary>Reads the file at once; error is null, or the reason it could not be read.</summary>
        public WWW(string url)
        {
            // The file is read at once in this stub, while Unity's WWW loads over time and is read
            // once isDone.
            try { text = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { error = e.Message; }
        }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FileName))
                    foreach (string[] f in File.ReadAllLines(FileName).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                        values[Uri.UnescapeDataString(f[1])] = f[0] == "i" ? (object)int.Parse(f[2]) : Uri.UnescapeDataString(f[2]);
                return values;
            }
        }
        static void Set(string key, object value)
        {
            Values[key] = value;
            File.WriteAllLines(FileName, values.Select(p => (p.Value is int ? "i\t" : "s\t")
                + Uri.EscapeDataString(p.Key) + "\t" + (p.Value is int ? p.Value.ToString() : Uri.EscapeDataString((string)p.Value))));
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); File.Delete(FileName); }
    }

    public static class Debug
    {
        /// <summary>
        /// This stub is always a debug build, while Unity is one only in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class AudioClip : Object
    {
        public float length = 1;
    }

    /// <summary>Plays in unscaled time: isPlaying until the clip's length has passed, or until Stop when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        [NonSerialized] internal AudioClip playing;
        [NonSerialized] double until = -1;

        public bool isPlaying { get { return until > Time.realNow; } }
        public void Play()
        {
            if (clip == null) return;
            playing = clip;
            until = loop ? double.MaxValue : Time.realNow + clip.length;
        }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            playing = oneShot;
            until = Math.Max(until, Time.realNow + oneShot.length);
        }
        public void Stop() { until = -1; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public string lastTrigger;
        /// <summary>
        /// This stub only records the trigger name; no state machine runs, unlike Unity.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        /// <summary>
        /// Clear stops the effect in this stub, while Unity's Clear removes particles and leaves
        /// the system playing.
        /// </summary>
        public void Clear() { isPlaying = false; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public bool enabled = true;
        public Sprite sprite;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            foreach (var pair in new[] { (layer1, layer2), (layer2, layer1) })
                if (ignore) ignored.Add(pair); else ignored.Remove(pair);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        internal Collision2D(Collider2D collider) { this.collider = collider; }
    }

    /// <summary>A button is true in the OnGUI pass after the host clicked its label.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        /// <summary>
        /// The rectangle is ignored in this stub, which lays the button out as GUILayout does,
        /// unlike Unity, which draws it at that rectangle.
        /// </summary>
        public static bool Button(Rect position, string text) { return GUILayout.Button(text); }
    }

    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            EngineHost.guiDrawn.Add(text);
            return EngineHost.guiClicked == text;
        }
    }
}
