// Stand-in for the Unity engine (UnityEngine): the player loop (frames of 0.02 s, Start, FixedUpdate,
// physics, Update, Invoke, coroutines, Animators, NavMeshAgents, LateUpdate, Destroy), scene
// loading, time, input, PlayerPrefs kept in a file, Application, Debug and Gizmos. The members of
// Engine are the host's part, which the start (examples/Play) calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static List<GameObject> objects = new();
        internal static List<GameObject> prefabs = new();
        static readonly Dictionary<int, Action> scenes = new();
        static readonly Dictionary<GameObject, double> timedDestroys = new();
        static readonly HashSet<GameObject> destroyNow = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        static readonly Dictionary<Text, string> shownTexts = new();
        static (int scene, int frame, AsyncOperation op)? pendingLoad;
        public static int frame;
        internal static double time;
        public static bool quit;

        /// <summary>Starts anew: no scenes, no objects, default time and listener, prefs read from the file.</summary>
        public static void Reset(string prefsFile)
        {
            Unload();
            prefabs.Clear(); scenes.Clear();
            pendingLoad = null; quit = false; frame = 0; time = 0;
            Time.timeScale = 1; AudioListener.volume = 1;
            PlayerPrefs.Load(prefsFile);
        }

        public static IEnumerable<GameObject> Objects => objects;
        public static IEnumerable<GameObject> Prefabs => prefabs;

        public static void AddScene(int index, Action build) => scenes[index] = build;

        /// <summary>Keeps a built object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>()) objects.Remove(t.gameObject);
            prefabs.Add(go);
            return go;
        }

        public static void LoadScene(int index)
        {
            ShowTexts();
            Unload();
            Application.loadedLevel = index;
            Time.timeSinceLevelLoad = 0;
            Console.WriteLine($"scene {index}");
            scenes[index]();
        }

        // The scene's objects go; statics stay.
        static void Unload()
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear(); timedDestroys.Clear(); destroyNow.Clear(); shownTexts.Clear();
            Physics.pairs.Clear();
        }

        internal static void RequestLoad(int index, AsyncOperation op) => pendingLoad ??= (index, op == null ? frame : frame + 1, op);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !quit; i--) Step();
        }

        public static void Press(KeyCode key)
        {
            Input.pressed.Add(key);
            Step();
        }

        public static void Step()
        {
            frame++;
            // Frames always last 0.02 s, scaled by timeScale, unlike Unity, where frame time
            // varies with the machine.
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Time.timeSinceLevelLoad += FrameTime;
            StartNew();
            if (Time.timeScale > 0)
            {
                // FixedUpdate and physics run exactly once per frame here, and not at all while
                // timeScale is 0; Unity runs FixedUpdate as many times in a frame as fixed
                // timesteps have elapsed, which may be none or several.
                foreach (var mb in Started()) Send(mb, "FixedUpdate");
                StartNew();
                Physics.Step();
            }
            foreach (var mb in Started()) Send(mb, "Update");
            foreach (var mb in Started()) mb.RunScheduled();
            foreach (var a in Live<Animator>()) a.Tick(Time.deltaTime);
            foreach (var a in Live<AI.NavMeshAgent>()) a.Tick(Time.deltaTime);
            foreach (var mb in Started()) Send(mb, "LateUpdate");
            foreach (var (o, due) in timedDestroys.ToList())
                if (due <= time + 1e-6) destroyNow.Add(o);
            foreach (var o in destroyNow)
                foreach (var t in o.GetComponentsInChildren<Transform>())
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                    timedDestroys.Remove(t.gameObject);
                }
            destroyNow.Clear();
            Input.pressed.Clear();
            if (frame % 50 == 0) ShowTexts();
            if (pendingLoad is var (scene, at, op) && at <= frame)
            {
                pendingLoad = null;
                LoadScene(scene);
                if (op != null) { op.progress = 1; op.isDone = true; }
            }
        }

        // Prints each shown text that changed since it was last printed (once a second of play).
        static void ShowTexts()
        {
            foreach (var t in Live<Text>())
                if (!shownTexts.TryGetValue(t, out var s) || s != t.text)
                    Console.WriteLine($"text {t.name}: {(shownTexts[t] = t.text)?.Replace('\n', ' ')}");
        }

        public static void DrawGizmos()
        {
            foreach (var mb in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()))
            {
                Gizmos.color = Color.white;
                Send(mb, "OnDrawGizmos");
            }
        }

        // Scripts start before their first message, also those that another's Start switches on.
        static void StartNew()
        {
            for (var fresh = Unstarted(); fresh.Count > 0; fresh = Unstarted())
                foreach (var mb in fresh)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
        }

        static List<MonoBehaviour> Unstarted() => Live<MonoBehaviour>().Where(m => !m.started).ToList();
        static List<MonoBehaviour> Started() => Live<MonoBehaviour>().Where(m => m.started).ToList();
        internal static List<T> Live<T>() where T : Behaviour => objects.SelectMany(o => o.GetComponents<T>()).Where(c => c.isActiveAndEnabled).ToList();

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var go = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer, activeSelf = original.activeSelf };
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            foreach (var c in original.components.Skip(1))
            {
                var clone = c.Copy();
                clone.gameObject = go;
                if (clone is MonoBehaviour mb) mb.ResetRuntime();
                go.components.Add(clone);
            }
            foreach (var child in original.transform.children.ToList()) Clone(child.gameObject, go.transform);
            return go;
        }

        internal static void Destroy(GameObject go, float t)
        {
            if (go == null) return;
            if (t <= 0) destroyNow.Add(go);
            else timedDestroys[go] = Math.Min(timedDestroys.GetValueOrDefault(go, double.MaxValue), time + t);
        }

        internal static void SendToObject(GameObject go, string method, object arg = null)
        {
            foreach (var mb in go.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled)) Send(mb, method, arg);
        }

        // Unity messages reach public and private methods by name; an exception is printed and play goes on.
        public static void Send(MonoBehaviour mb, string method, object arg = null)
        {
            var type = mb.GetType();
            if (!methods.TryGetValue((type, method), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= 1);
                methods[(type, method)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"error {type.Name}.{method}: {e.InnerException?.GetType().Name}: {e.InnerException?.Message}");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        List<(string method, double due, int frame)> invokes = new();
        List<(IEnumerator routine, double due, int frame)> routines = new();

        internal void ResetRuntime() { started = false; invokes = new(); routines = new(); }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Engine.time + time, Engine.frame));

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((routine, Due(routine.Current), Engine.frame));
        }

        static double Due(object yielded) => yielded is WaitForSeconds w ? Engine.time + w.seconds : 0;

        // Due invokes and coroutines run from the frame after they were made.
        internal void RunScheduled()
        {
            foreach (var i in invokes.Where(i => i.frame < Engine.frame && i.due <= Engine.time + 1e-6).ToList())
            {
                invokes.Remove(i);
                if (isActiveAndEnabled) Engine.Send(this, i.method);
            }
            foreach (var r in routines.Where(r => r.frame < Engine.frame && r.due <= Engine.time + 1e-6).ToList())
            {
                routines.Remove(r);
                // A behaviour that is disabled or inactive at the due time loses its coroutine
                // here, whereas Unity keeps a coroutine running when only its component is
                // disabled and stops it when the GameObject is deactivated.
                if (isActiveAndEnabled && r.routine.MoveNext()) routines.Add((r.routine, Due(r.routine.Current), Engine.frame));
            }
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    /// <summary>
    /// Only these six keys exist in this stub; Unity's KeyCode has many more.
    /// </summary>
    public enum KeyCode { None, Space, Escape, B, L, M, U }

    public static class Input
    {
        internal static HashSet<KeyCode> pressed = new();
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new();
        static string file;

        public static IReadOnlyDictionary<string, object> All => values;

        internal static void Load(string path)
        {
            file = path;
            values = new();
            if (!File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                values[parts[0]] = parts[1] switch
                {
                    "int" => int.Parse(parts[2], CultureInfo.InvariantCulture),
                    "float" => float.Parse(parts[2], CultureInfo.InvariantCulture),
                    _ => parts[2]
                };
        }

        /// <summary>
        /// Each Set rewrites the whole file at once, whereas Unity holds changes in memory until
        /// PlayerPrefs.Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value)
        {
            values[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, values.Select(kv => string.Join('\t', kv.Key, kv.Value switch { int => "int", float => "float", _ => "string" }, Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(int index) => Engine.RequestLoad(index, null);

        public static AsyncOperation LoadLevelAsync(int index)
        {
            // Progress is 0.9 from the moment of the call, and the scene loads at the end of the
            // next frame; in Unity progress rises as loading goes on.
            var op = new AsyncOperation { progress = 0.9f };
            Engine.RequestLoad(index, op);
            return op;
        }

        /// <summary>
        /// Prints the address instead of opening it in a browser as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine($"url {url}");

        /// <summary>
        /// Only a flag is set, which stops Engine.Run; Unity's Quit closes the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        /// <summary>
        /// Draws nothing: each call prints one line with the center, radius and current color.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius) => Console.WriteLine($"gizmo sphere {center} radius {radius} {color}");
        public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine($"gizmo wire sphere {center} radius {radius} {color}");
    }
}
