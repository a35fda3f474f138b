// Stand-in for UnityEngine (the Unity engine, a host that is not rebuilt here): the frame, scenes,
// resources, input, time, preferences, logs and the Social leaderboards (no player is ever signed in).
// EngineHost at the bottom is not Unity's API: it holds the hooks of the host that plays Unity's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these two keys exist here; Unity's KeyCode has every key, with the same numbers for
        /// these two.
        /// </summary>
        None = 0,
        Escape = 27
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;

        public Touch(float x, float y, TouchPhase phase)
        {
            position = new Vector2(x, y);
            this.phase = phase;
        }
    }

    public static class Input
    {
        internal static Touch[] s_touches = new Touch[0];
        internal static HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return s_touches; }
        }

        public static Vector3 acceleration
        {
            get { return EngineHost.Acceleration; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        // the host has no keyboard axes
        public static float GetAxis(string axisName)
        {
            return 0f;
        }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.ScreenWidth; } }
        public static int height { get { return EngineHost.ScreenHeight; } }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string loadedLevelName
        {
            get { return EngineHost.LoadedLevel; }
        }

        // takes effect at the end of the frame
        public static void LoadLevel(string name)
        {
            EngineHost.s_levelToLoad = name;
        }

        public static void Quit()
        {
            // Only sets a flag for the host to read, whereas Unity shuts the player down.
            EngineHost.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only printed, whereas Unity opens the address in the system's browser.
            Console.WriteLine("open url: " + url);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            EngineHost.Assets.TryGetValue(path, out asset);
            return asset;
        }
    }

    // kept in a plain text file in the data folder, a "key value" line each: read at the first use, written at each change
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only integers are kept here; Unity's PlayerPrefs also stores floats and strings.
        /// </summary>
        internal static Dictionary<string, int> s_ints;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, int> Ints
        {
            get
            {
                if (s_ints == null)
                {
                    s_ints = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int space = line.LastIndexOf(' ');
                            s_ints[line.Substring(0, space)] = int.Parse(line.Substring(space + 1));
                        }
                    }
                }
                return s_ints;
            }
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            int old;
            if (Ints.TryGetValue(key, out old) && old == value)
                return;
            s_ints[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Ints.Clear();
            Save();
        }

        private static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in s_ints)
                lines.Add(pair.Key + " " + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("error: " + message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // leaderboards: no player is signed in, so a report is printed and answered with false
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("leaderboard " + board + ": score " + score + " not sent, no player signed in");
            callback(false);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("leaderboards: no player signed in");
        }
    }

    // The host's hooks: not Unity's API. The host registers scenes and resources, sets the input,
    // screen and data folder, and steps the frames; everything else above reads them.
    public static class EngineHost
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
        public static readonly List<Touch> Touches = new List<Touch>();
        public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static Vector3 Acceleration;
        public static int ScreenWidth = 1280;
        public static int ScreenHeight = 720;
        public static string DataPath = ".";
        public static bool BuildingAssets;
        public static bool QuitRequested;
        public static string LoadedLevel;

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static string s_levelToLoad;
        private static readonly List<Object> s_pending = new List<Object>();
        private static readonly List<Timer> s_timers = new List<Timer>();
        private static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        private static int s_defer;

        private class Timer
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return s_objects.FindAll(go => !go.m_destroyed); }
        }

        // a fresh world: no objects (the old ones count as destroyed, unmessaged), scenes, resources or input; preferences read anew
        public static void Reset(int seed)
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                    c.m_destroyed = true;
            }
            s_objects.Clear();
            s_behaviours.Clear();
            s_pending.Clear();
            s_timers.Clear();
            Scenes.Clear();
            Assets.Clear();
            Touches.Clear();
            KeysDown.Clear();
            Errors.Clear();
            PlayerPrefs.s_ints = null;
            Physics.Reset();
            Input.s_touches = new Touch[0];
            Input.s_keysDown = new HashSet<KeyCode>();
            Acceleration = Vector3.zero;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Random.s_random = new System.Random(seed);
            BuildingAssets = false;
            QuitRequested = false;
            LoadedLevel = null;
            s_levelToLoad = null;
        }

        // builds a registered scene now; its objects wake once it is whole
        public static void LoadNow(string name)
        {
            LoadedLevel = name;
            s_defer++;
            try
            {
                Scenes[name]();
            }
            finally
            {
                s_defer--;
            }
            foreach (GameObject go in s_objects.ToArray())
            {
                if (ReferenceEquals(go.transform.parent, null))
                    Refresh(go);
            }
        }

        // one frame: Start, physics, Update, animations, Invoke timers, then what the frame destroyed or loaded
        public static void Step(float frameTime)
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Input.s_touches = Touches.ToArray();
            Input.s_keysDown = new HashSet<KeyCode>(KeysDown);
            Touches.Clear();
            KeysDown.Clear();

            for (int i = 0; i < s_behaviours.Count; i++)
            {
                MonoBehaviour b = s_behaviours[i];
                if (b.m_live && !b.m_started)
                {
                    b.m_started = true;
                    Send(b, "Start");
                }
            }
            // One physics step per frame, by the frame's scaled time, whereas Unity steps physics
            // at a fixed timestep, zero or more times a frame, sending FixedUpdate each time.
            Physics.Step(Time.deltaTime);
            int count = s_behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = s_behaviours[i];
                if (b.m_live && b.m_started)
                    Send(b, "Update");
            }
            // No LateUpdate message is ever sent here, whereas Unity sends it each frame after the
            // animators run.
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                if (animator.enabled)
                    animator.Step(Time.deltaTime);
            }
            foreach (Timer t in s_timers.ToArray())
            {
                t.time -= Time.deltaTime;
                if (t.time <= 0)
                {
                    s_timers.Remove(t);
                    if (!t.target.m_destroyed)
                        Send(t.target, t.method);
                }
            }

            DestroyPending();
            if (s_levelToLoad != null)
            {
                string level = s_levelToLoad;
                s_levelToLoad = null;
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (ReferenceEquals(go.transform.parent, null) && !go.m_keep)
                        s_pending.Add(go);
                }
                DestroyPending();
                LoadNow(level);
            }
            Input.s_touches = new Touch[0];
            Input.s_keysDown = new HashSet<KeyCode>();
        }

        internal static void AddTimer(MonoBehaviour target, string method, float time)
        {
            s_timers.Add(new Timer { target = target, method = method, time = time });
        }

        internal static void MarkDestroy(Object obj)
        {
            if (!Object.IsNull(obj) && !s_pending.Contains(obj))
                s_pending.Add(obj);
        }

        private static void DestroyPending()
        {
            while (s_pending.Count > 0)
            {
                Object[] batch = s_pending.ToArray();
                s_pending.Clear();
                foreach (Object o in batch)
                    DestroyNow(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o.m_destroyed)
                return;
            GameObject go = o as GameObject;
            if (go == null)
            {
                Kill((Component)o);
                ((Component)o).gameObject.m_components.Remove((Component)o);
                return;
            }
            foreach (Transform child in go.transform.m_children.ToArray())
                DestroyNow(child.gameObject);
            foreach (Component c in go.m_components.ToArray())
                Kill(c);
            go.m_destroyed = true;
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null))
                parent.m_children.Remove(go.transform);
            s_objects.Remove(go);
        }

        private static void Kill(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null)
            {
                if (b.m_live)
                {
                    b.m_live = false;
                    Send(b, "OnDisable");
                }
                if (b.m_awoken)
                    Send(b, "OnDestroy");
                s_behaviours.Remove(b);
            }
            c.m_destroyed = true;
        }

        // Awake at the first activation, then OnEnable or OnDisable as the object and the behaviour turn on or off
        internal static void Refresh(GameObject go)
        {
            if (s_defer > 0 || go.m_asset || go.m_destroyed)
                return;
            foreach (MonoBehaviour b in go.Components<MonoBehaviour>())
            {
                if (go.activeInHierarchy && !b.m_awoken)
                {
                    b.m_awoken = true;
                    Send(b, "Awake");
                }
                bool live = go.activeInHierarchy && b.m_enabled && !b.m_destroyed;
                if (live != b.m_live)
                {
                    b.m_live = live;
                    Send(b, live ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform)
                Refresh(child.gameObject);
        }

        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            if (go.m_destroyed || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.Components<MonoBehaviour>())
            {
                if (b.m_awoken)
                    Send(b, message, args);
            }
        }

        // messages are found by name, private ones included; an exception is logged and the frame goes on
        private static void Send(MonoBehaviour target, string message, params object[] args)
        {
            string key = target.GetType().FullName + "." + message + "/" + args.Length;
            MethodInfo method;
            if (!s_methods.TryGetValue(key, out method))
            {
                for (Type t = target.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == message && m.GetParameters().Length == args.Length)
                            method = m;
                    }
                }
                s_methods[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogError(e.InnerException);
            }
        }

        // Instantiate: the whole hierarchy, fields copied, references inside it pointing at the copies
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool building = BuildingAssets;
            BuildingAssets = false;
            s_defer++;
            GameObject clone = CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            s_defer--;
            BuildingAssets = building;
            Refresh(clone);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.m_active = source.m_active;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                    map[c] = go.AddComponentRaw(c.GetType());
            }
            foreach (Transform child in source.transform)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Copies every instance field that is neither readonly nor [NonSerialized],
                    // private ones included, whereas Unity copies only serialized fields. A List
                    // or any other non-array object is shared with the original here, whereas
                    // Unity gives the clone its own copy of a serialized list or class.
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Array array = value as Array;
            if (array == null)
                return value;
            Array clone = (Array)array.Clone();
            for (int i = 0; i < clone.Length; i++)
                clone.SetValue(Remap(clone.GetValue(i), map), i);
            return clone;
        }
    }
}
