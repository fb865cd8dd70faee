// Stand-in for the Unity engine's player loop: scenes and prefabs registered by the host, frames, messages,
// coroutines, 2D overlaps, Instantiate and Destroy; and the calls the host uses to feed input and read the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Each frame here lasts exactly 0.02 seconds of real time and 0.02 times timeScale of game
        /// time, unlike Unity, where deltaTime is the measured length of the previous frame.
        /// </summary>
        public const float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Exceptions thrown by the game's messages and coroutines, which the loop logs and survives.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> objects = new List<GameObject>(), batch = new List<GameObject>();
        static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static int frame, prefabDepth, batchDepth;
        static bool atEndOfFrame;
        internal static object loadRequest;
        internal static bool pointerOverUI;
        internal static readonly List<string> guiDrawn = new List<string>();
        internal static string guiClicked;

        // ---- what the host calls ----

        /// <summary>Scenes take build indexes in the order they are registered.</summary>
        public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }
        /// <summary>The prefab is built once, outside the scene, when Resources first asks for it.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build) { prefabBuilders[path] = build; }
        public static void LoadFirstScene() { Load(0); }
        public static IEnumerable<GameObject> Live() { return objects.Where(g => !g.destroyed).ToArray(); }

        /// <summary>Destroys every object and forgets scenes, prefabs, time and input.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Live())
                if (go.transform.parentTransform is null) DestroyNow(go);
            routines.Clear(); doomed.Clear(); contacts.Clear(); scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear();
            Physics2D.ignored.Clear(); Errors.Clear(); guiDrawn.Clear();
            loadRequest = null; QuitRequested = false; frame = 0;
            Time.now = Time.realNow = 0; Time.timeScale = 1; Time.deltaTime = 0;
            Input.held = false; Input.mousePosition = Vector3.zero;
            AudioListener.volume = 1;
        }

        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void PressMouse() { Input.held = Input.down = true; }
        public static void ReleaseMouse() { Input.held = false; Input.up = true; }
        public static void PressKeys(IEnumerable<KeyCode> keys) { Input.keys.UnionWith(keys); }

        /// <summary>Active objects named by path: a name, or parent/name where names repeat.</summary>
        static IEnumerable<GameObject> Find(string path)
        {
            string[] names = path.Split('/');
            return Live().Where(g => g.activeInHierarchy && Matches(g.transform, names, names.Length - 1));
        }
        static bool Matches(Transform t, string[] names, int i)
        {
            return i < 0 || (!(t is null) && t.name == names[i] && Matches(t.parentTransform, names, i - 1));
        }

        /// <summary>Clicks a UI button, else an IMGUI button of that label; returns why it could not, or null.</summary>
        public static string Click(string path)
        {
            GameObject go = Find(path).FirstOrDefault(g => g.GetComponent<Button>() != null);
            if (go == null)
            {
                if (!guiDrawn.Contains(path)) return "no button " + path;
                guiClicked = path;
                return null;
            }
            Button button = go.GetComponent<Button>();
            if (!button.interactable) return path + " is not interactable";
            if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = go;
            pointerOverUI = true;
            button.onClick.Invoke();
            return null;
        }

        public static string TypeInto(string path, string text)
        {
            InputField field = Find(path).Select(g => g.GetComponent<InputField>()).FirstOrDefault(f => f != null);
            if (field == null) return "no input field " + path;
            field.text = text;
            return null;
        }

        /// <summary>The scene's name and what its active UI shows, the IMGUI buttons, the volume and the sounds
        /// playing. A button shows the texts on it, and its parent where its name repeats.</summary>
        public static List<string> Describe()
        {
            var lines = new List<string> { "scene " + Application.loadedLevelName };
            GameObject[] shown = Live().Where(x => x.activeInHierarchy).ToArray();
            foreach (GameObject g in shown)
            {
                Transform parent = g.transform.parentTransform;
                bool onButton = !(parent is null) && parent.GetComponent<Button>() != null;
                string label = string.Join(" ", g.transform.children.Select(t => t.GetComponent<Text>())
                    .Where(t => t != null && t.gameObject.activeSelf && t.text != "").Select(t => t.text));
                Image icon = g.GetComponent<Image>();
                foreach (Component c in g.components)
                {
                    string line = c is Button b ? "button "
                            + (shown.Count(x => x.name == g.name && x.GetComponent<Button>() != null) > 1 ? parent.name + "/" : "") + g.name
                            + (label != "" ? " \"" + label + "\"" : "") + (b.interactable ? "" : " (not interactable)")
                            + (icon != null && icon.sprite != null ? " [" + icon.sprite.name + "]" : "")
                        : c is Text t && t.text != "" && !onButton ? "text " + g.name + ": " + t.text
                        : c is Slider s ? "slider " + g.name + " " + s.value.ToString("0.##")
                        : c is Scrollbar bar ? "scrollbar " + g.name + " " + bar.value.ToString("0.##")
                        : c is InputField f ? "input " + g.name + " \"" + f.text + "\""
                        : c is Image i && g.GetComponent<Button>() == null ? "image " + g.name + " fill " + i.fillAmount.ToString("0.00")
                        : c is AudioSource a && a.isPlaying ? "sound " + a.playing.name
                        : null;
                    if (line != null) lines.Add(line);
                }
            }
            lines.AddRange(guiDrawn.Select(label => "gui button " + label));
            lines.Add("volume " + AudioListener.volume);
            return lines;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !QuitRequested; i++) Step();
        }

        /// <summary>One frame: time, Start, 2D overlaps, Update, coroutines, OnGUI, end of frame, destroys, scene
        /// load; true when it loaded a scene.</summary>
        public static bool Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.now += Time.deltaTime;
            Time.realNow += FrameTime;
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine);
                }
            Physics();
            // Only Update and OnGUI are sent each frame here; Unity also sends FixedUpdate and
            // LateUpdate, which no behaviour receives in this loop.
            Send("Update");
            Resume(false);
            guiDrawn.Clear();
            Send("OnGUI");
            guiClicked = null;
            Resume(true);
            DestroyDoomed();
            Input.down = Input.up = pointerOverUI = false;
            Input.keys.Clear();
            if (loadRequest == null) return false;
            Load(loadRequest);
            return true;
        }

        // ---- scenes, objects and messages ----

        static void Load(object which)
        {
            loadRequest = null;
            int index = which is int i ? i : scenes.FindIndex(s => s.name == (string)which);
            foreach (GameObject go in Live())
                if (go.transform.parentTransform is null && !go.persistent) DestroyNow(go);
            Application.loadedLevel = index;
            Application.loadedLevelName = scenes[index].name;
            Batch(scenes[index].build);
            foreach (MonoBehaviour mb in Behaviours())
                if (Runs(mb)) Call(mb, "OnLevelWasLoaded", index);
            DestroyDoomed();
        }

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out GameObject prefab) && prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                prefabDepth++;
                try { prefabs[path] = prefab = build(); } finally { prefabDepth--; }
            }
            return prefab;
        }

        internal static void Created(GameObject go)
        {
            if (prefabDepth > 0) { go.prefab = true; return; }
            objects.Add(go);
            if (batchDepth > 0) { go.pending = true; batch.Add(go); }
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !c.gameObject.prefab && !c.gameObject.pending) AwakenOne(mb);
        }

        /// <summary>Objects made by build wake only once all of them exist and their fields are set.</summary>
        static void Batch(Action build)
        {
            batchDepth++;
            try { build(); } finally { batchDepth--; }
            if (batchDepth > 0) return;
            GameObject[] built = batch.ToArray();
            batch.Clear();
            foreach (GameObject g in built) g.pending = false;
            foreach (GameObject g in built)
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) AwakenOne(mb);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.prefab || go.pending || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Awaken(go);
            else if (was && !now) Disable(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.gameObject.pending || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) AwakenOne(mb);
            else if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
        }

        static void Awaken(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) AwakenOne(mb);
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active) Awaken(t.gameObject);
        }

        /// <summary>Awake once, then OnEnable, for a behaviour on an active object.</summary>
        static void AwakenOne(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.gameObject.pending || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.enableSent && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable"); }
        }

        /// <summary>OnDisable, and the end of every coroutine, for an object going inactive.</summary>
        static void Disable(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopAll(mb);
                if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable"); }
            }
            foreach (Transform t in go.transform.children.ToArray())
                if (t.gameObject.active) Disable(t.gameObject);
        }

        internal static void MarkDestroy(Object obj)
        {
            if (obj is GameObject go && !doomed.Contains(go)) doomed.Add(go);
        }

        /// <summary>Objects destroyed during a frame or a scene load go before the next frame.</summary>
        static void DestroyDoomed()
        {
            while (doomed.Count > 0)
            {
                GameObject[] list = doomed.ToArray();
                doomed.Clear();
                foreach (GameObject go in list) DestroyNow(go);
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy && !go.pending) Disable(go);
            go.transform.parentTransform?.children.Remove(go.transform);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                StopAll(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>The components of the objects that take part in a frame: live, built and active.</summary>
        static IEnumerable<Component> Running()
        {
            return objects.Where(g => !g.destroyed && !g.pending && g.activeInHierarchy).SelectMany(g => g.components);
        }

        static MonoBehaviour[] Behaviours() { return Running().OfType<MonoBehaviour>().ToArray(); }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

        /// <summary>Update and OnGUI go to behaviours whose Start has run.</summary>
        static void Send(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && Runs(mb)) Call(mb, message);
        }

        /// <summary>Calls the message of that name, private or inherited, if the behaviour has one.</summary>
        static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= args.Length);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); return null; }
        }

        static void Report(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        // ---- coroutines ----

        /// <summary>Runs the routine at once up to its first yield.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            owner.coroutines.Add(c);
            routines.Add(c);
            MoveNext(c);
            return c;
        }

        static void MoveNext(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); }
            if (!more) { Finish(c); return; }
            c.wait = c.routine.Current;
            c.yieldFrame = frame;
            c.yieldedAtEnd = atEndOfFrame;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.now + w.seconds - 1e-4;
        }

        internal static void Finish(Coroutine c)
        {
            c.done = true;
            c.owner.coroutines.Remove(c);
        }

        static void StopAll(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.coroutines.ToArray()) Finish(c);
        }

        /// <summary>null, WWW and a nested Coroutine resume in a later frame; WaitForSeconds in scaled time;
        /// WaitForEndOfFrame in the end-of-frame pass.</summary>
        static bool Due(Coroutine c)
        {
            if (c.done) return false;
            if (c.wait is WaitForEndOfFrame) return atEndOfFrame && (frame > c.yieldFrame || !c.yieldedAtEnd);
            if (atEndOfFrame || frame <= c.yieldFrame) return false;
            if (c.wait is WaitForSeconds) return Time.now >= c.resumeAt;
            // A yielded WWW resumes on the next frame here whether or not anything was fetched,
            // while in Unity it resumes only once its download is done.
            return !(c.wait is Coroutine inner) || inner.done;
        }

        static void Resume(bool endOfFrame)
        {
            atEndOfFrame = endOfFrame;
            foreach (Coroutine c in routines.ToArray())
                if (Due(c)) MoveNext(c);
            routines.RemoveAll(c => c.done);
            atEndOfFrame = false;
        }

        // ---- 2D physics ----

        /// <summary>Enter once for each new overlap of enabled circles on active objects, then Stay for triggers.</summary>
        static void Physics()
        {
            // Only CircleCollider2D takes part here, tested once a frame before Update by
            // comparing centre distance with the sum of the radii; Unity's 2D physics handles
            // every collider shape and runs in fixed time steps.
            CircleCollider2D[] colliders = Running().OfType<CircleCollider2D>().Where(c => c.enabled).ToArray();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    float reach = a.radius + b.radius;
                    // No Rigidbody2D is needed here, whereas in Unity two colliders with no
                    // Rigidbody2D on either never report a contact.
                    if (a.gameObject != b.gameObject && !Physics2D.ignored.Contains((a.gameObject.layer, b.gameObject.layer))
                        && d.x * d.x + d.y * d.y <= reach * reach)
                        touching.Add((a, b));
                }
            HashSet<(CircleCollider2D, CircleCollider2D)> before = contacts;
            contacts = touching;
            // Only Enter messages and trigger Stay messages are sent here; Unity also sends
            // OnTriggerExit2D, OnCollisionStay2D and OnCollisionExit2D, which no script gets in
            // this loop.
            foreach (var (a, b) in touching)
            {
                if (!Touchable(a) || !Touchable(b)) continue;
                bool stay = before.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    string message = stay ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                    SendTo(a, message, b);
                    SendTo(b, message, a);
                }
                else if (!stay)
                {
                    SendTo(a, "OnCollisionEnter2D", new Collision2D(b));
                    SendTo(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        static bool Touchable(Collider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

        static void SendTo(Collider2D target, string message, object other)
        {
            foreach (MonoBehaviour mb in target.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (Runs(mb) && Touchable(target)) Call(mb, message, other);
        }

        // ---- Instantiate and the serialised fields ----

        /// <summary>An independent copy of the whole hierarchy; references into it point at the copy's own parts.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            Batch(() =>
            {
                Transform copy = CopyTree(source, null, map).transform;
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                if (position.HasValue) copy.position = position.Value;
                if (rotation.HasValue) copy.rotation = rotation.Value;
            });
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.layer = source.layer;
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
                if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Game fields count only when public here, so a private field marked SerializeField is
            // neither copied by Instantiate nor created for a new component, unlike in Unity,
            // which serialises it.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && (f.IsPublic || f.DeclaringType.Assembly == typeof(Object).Assembly)) yield return f;
        }

        /// <summary>Copies what Unity serialises: the game's public fields and the engine components' state.</summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value == null || !value.GetType().IsClass || !value.GetType().IsSerializable || value is string) return value;
            object fresh = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, fresh, map);
            return fresh;
        }

        /// <summary>A new component's null strings, lists, arrays and [Serializable] classes are created, as
        /// Unity's deserialiser does.</summary>
        internal static void CreateSerializedFields(object target)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (!f.IsPublic || f.GetValue(target) != null) continue;
                object value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsClass && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
                f.SetValue(target, value);
                if (value != null && !(value is string) && !(value is IEnumerable)) CreateSerializedFields(value);
            }
        }
    }
}
