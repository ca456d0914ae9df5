// Stand-in for the Unity engine (UnityEngine): the player loop, and what the host program (play/)
// feeds it. Host keeps the scene, the levels and the Resources assets, wakes objects (Awake,
// OnEnable), and runs a frame: Start, FixedUpdate, the physics step, Update, coroutines, timers
// (Invoke, clip events, delayed destroys), end-of-frame destroys and a pending LoadLevel.
// Time, Input, Application, Screen, PlayerPrefs and Resources are the engine's statics the
// scripts read; the host sets them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        static List<GameObject> scene = new List<GameObject>();
        static List<Action> levels = new List<Action>();
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static List<GameObject> building;
        static List<(float at, Object owner, Action act)> timers = new List<(float, Object, Action)>();
        static List<Object> endOfFrame = new List<Object>();
        static List<Action> later = new List<Action>(), due = new List<Action>();
        static int levelToLoad = -1;

        /// <summary>Seconds since the start, in real time (sound plays in real time).</summary>
        public static float RealTime { get; private set; }

        /// <summary>Empties the world: scene, levels, assets, timers, time, input, Game Jolt and the random seed.</summary>
        public static void Reset()
        {
            scene = new List<GameObject>();
            levels = new List<Action>();
            assets = new Dictionary<string, Object>();
            timers.Clear(); endOfFrame.Clear(); later.Clear(); due.Clear();
            levelToLoad = -1;
            building = null;
            RealTime = 0;
            Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0.02f;
            Input.Reset();
            Physics.Reset();
            PlayerPrefs.Reset();
            GJAPI.Reset();
            Random.InitState(0);
        }

        /// <summary>Every object of the scene, inactive ones too, in the order they were made.</summary>
        public static IEnumerable<GameObject> Scene() { return scene.ToArray(); }

        public static void AddLevel(Action build) { levels.Add(build); }

        /// <summary>Marks an object made by the host as an asset that Resources.Load hands out:
        /// never updated, never found.</summary>
        public static void AddResource(string name, GameObject asset)
        {
            assets[name] = asset;
            foreach (Transform t in asset.GetComponentsInChildren<Transform>(true))
            {
                scene.Remove(t.gameObject);
                building?.Remove(t.gameObject);
            }
        }

        internal static Object Resource(string name) { return assets.TryGetValue(name, out Object o) ? o : null; }

        /// <summary>Runs build; the objects it makes come alive once it is done, as a loaded scene's do.</summary>
        public static void Build(Action build)
        {
            building = new List<GameObject>();
            build();
            List<GameObject> made = building;
            building = null;
            Add(made);
        }

        /// <summary>Removes the scene (but what DontDestroyOnLoad kept) and builds the level anew.</summary>
        public static void LoadLevel(int index)
        {
            foreach (GameObject go in scene.ToArray())
                if (go.transform.parent == null && !go.keptOnLoad) Remove(go);
            Application.loadedLevel = index;
            Build(levels[index]);
        }

        internal static void Add(List<GameObject> made)
        {
            if (building != null)
            {
                building.AddRange(made);
                return;
            }
            scene.AddRange(made);
            foreach (GameObject go in made)
                if (go.activeInHierarchy) WakeOne(go);
        }

        internal static void Wake(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(false)) WakeOne(t.gameObject);
        }

        static void WakeOne(GameObject go)
        {
            go.awake = true;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour m) m.Wake();
                else if (c is AudioSource a && a.playOnAwake) a.Play();
        }

        internal static void Disable(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(false))
                foreach (Component c in t.gameObject.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && m.enabled)
                    {
                        m.coroutines.Clear();
                        m.Send("OnDisable");
                    }
        }

        internal static void Destroy(Object o, float t)
        {
            if (t > 0) At(Time.time + t, null, () => endOfFrame.Add(o));
            else endOfFrame.Add(o);
        }

        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c && !(o is Transform))
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = o as GameObject ?? ((Transform)o).gameObject;
            go.transform.SetParentLocal(null);
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.destroyed = true;
                foreach (Component x in t.gameObject.components) x.destroyed = true;
                scene.Remove(t.gameObject);
            }
        }

        /// <summary>Runs act at the given game time, unless owner is gone by then.</summary>
        internal static void At(float time, Object owner, Action act) { timers.Add((time, owner, act)); }

        /// <summary>Runs act on the next frame, as the answer to a web request would come.</summary>
        internal static void Later(Action act) { later.Add(act); }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            RealTime += 0.02f;
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            due.AddRange(later);
            later.Clear();
            Input.BeginFrame();

            Starts();
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Physics.Step();
            }
            Starts();
            Each("Update");
            foreach (MonoBehaviour m in Live())
                foreach (Coroutine c in m.coroutines.ToArray())
                    if (c.fresh) c.fresh = false;
                    else if (m.coroutines.Contains(c) && !c.routine.MoveNext()) m.coroutines.Remove(c);

            foreach (Action act in due.ToArray()) act();
            due.Clear();
            for (int i = 0; i < timers.Count; i++)
            {
                var timer = timers[i];
                if (timer.at > Time.time + 1e-4f) continue;
                timers.RemoveAt(i--);
                if (ReferenceEquals(timer.owner, null) || timer.owner) timer.act();
            }
            foreach (Object o in endOfFrame.ToArray()) Remove(o);
            endOfFrame.Clear();
            if (levelToLoad >= 0)
            {
                int level = levelToLoad;
                levelToLoad = -1;
                LoadLevel(level);
            }
            Input.EndFrame();
        }

        internal static void QueueLevel(int index) { levelToLoad = index; }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in Scene())
                if (go.activeInHierarchy && !go.destroyed)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour m && m.enabled && !m.destroyed && m.awoken) yield return m;
        }

        static void Starts()
        {
            foreach (MonoBehaviour m in Live())
                if (!m.started)
                {
                    m.started = true;
                    m.Send("Start");
                }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour m in Live().ToArray())
                if (m.started && m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) m.Send(method);
        }
    }

    public static class Time
    {
        /// <summary>0.02 s a frame, times timeScale.</summary>
        public static float deltaTime { get; internal set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    /// <summary>Buttons, keys (by KeyCode name) and mouse buttons ("mouse0") held by name, set by the host.</summary>
    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>(), now = new HashSet<string>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void Hold(string name) { held.Add(name); }
        public static void Release(string name) { held.Remove(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        internal static void Reset()
        {
            held.Clear(); before.Clear(); now.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        internal static void BeginFrame() { now = new HashSet<string>(held); }
        internal static void EndFrame() { before = now; }

        public static bool GetButton(string name) { return now.Contains(name); }
        public static bool GetButtonDown(string name) { return now.Contains(name) && !before.Contains(name); }
        public static bool GetButtonUp(string name) { return !now.Contains(name) && before.Contains(name); }
        public static bool GetKey(KeyCode key) { return GetButton(key.ToString()); }
        public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse" + button); }
        public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse" + button); }
        public static bool anyKeyDown { get { return now.Any(n => !before.Contains(n)); } }
        public static float GetAxis(string name) { return axes.TryGetValue(name, out float v) ? v : 0f; }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static int loadedLevel { get; internal set; }

        /// <summary>Loads the level at the end of this frame.</summary>
        public static void LoadLevel(int index) { Host.QueueLevel(index); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static bool fullScreen { get; set; }
    }

    /// <summary>Kept in the file PlayerPrefs.txt in the working folder, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        internal static void Reset() { values = null; }

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1), CultureInfo.InvariantCulture);
                    }
            }
            return values;
        }

        public static int GetInt(string key) { return Values().TryGetValue(key, out int v) ? v : 0; }
        public static void SetInt(string key, int value) { Values()[key] = value; }
        public static void Save() { File.WriteAllLines(file, Values().Select(p => p.Key + "=" + p.Value)); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Host.Resource(path); }
    }
}
