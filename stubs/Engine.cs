// Stand-in for the Unity engine's player loop and its static services (UnityEngine, UnityEngine.SceneManagement):
// the frame loop that calls the scripts, coroutines, Time, Input, Screen, Application, PlayerPrefs and SceneManager.
// The host (example/) registers a builder per scene name, sets the input, and runs frames; nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
public static class Engine {
    public static Action<string> Output = Console.WriteLine;
    public static void Log(string line) => Output(line);
    public static bool quit;
    static readonly List<GameObject> assets = new List<GameObject>();
    // HOST EXTRA: makes a built object a prefab asset: off the scene (no Start/Update, not found), kept across loads, Instantiate-able.
    public static GameObject MakeAsset(GameObject g) {
        if (g.transform.parentT != null) g.transform.SetParent(null, false);
        roots.Remove(g);
        assets.Add(g);
        return g;
    }
    internal static List<GameObject> roots = new List<GameObject>();
    internal static HashSet<Object> toDestroy = new HashSet<Object>();
    internal static string pendingScene;
    internal static float loadAt;
    static List<Routine> routines = new List<Routine>();

    class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public Coroutine handle; }

    public static IEnumerable<GameObject> All {
        get {
            var list = new List<GameObject>();
            void Walk(GameObject g) { if (g.destroyed) return; list.Add(g); foreach (Transform c in g.transform.children) Walk(c.gameObject); }
            foreach (GameObject g in roots.ToList()) Walk(g);
            return list;
        }
    }

    public static void Reset() {
        foreach (GameObject g in All) g.destroyed = true;
        roots.Clear(); assets.Clear(); toDestroy.Clear(); routines.Clear(); pendingScene = null; quit = false;
        Time.time = Time.unscaledTime = 0; Time.timeScale = 1; Application.targetFrameRate = -1;
        Input.Clear();
    }

    public static void Frame() {
        if (pendingScene != null && Time.unscaledTime >= loadAt) LoadPending();
        // Time advances by a fixed step, not by measured time. With targetFrameRate at -1 each
        // frame lasts 1/30 s, at 60 it lasts 1/60 s, and deltaTime is that step times timeScale.
        float fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
        Time.unscaledDeltaTime = 1f / fps;
        Time.unscaledTime += Time.unscaledDeltaTime;
        Time.deltaTime = Time.timeScale / fps;
        Time.time += Time.deltaTime;
        Physics.Step();
        foreach (Behaviour b in Live<Behaviour>()) if (b.isActiveAndEnabled && !b.destroyed) b.EarlyTick();
        // Start is the first message a script receives. Awake and OnEnable are never called,
        // unlike Unity, which calls them before Start.
        foreach (MonoBehaviour m in Live<MonoBehaviour>())
            if (!m.started && m.isActiveAndEnabled && !m.destroyed) { m.started = true; Call(m, "Start"); }
        foreach (MonoBehaviour m in Live<MonoBehaviour>())
            if (m.started && m.isActiveAndEnabled && !m.destroyed) Call(m, "Update");
        RunRoutines();
        foreach (Behaviour b in Live<Behaviour>()) if (b.isActiveAndEnabled && !b.destroyed) b.EngineTick();
        DestroyPending();
        Input.EndFrame();
    }

    public static void SetFocus(bool focus) { foreach (MonoBehaviour m in Live<MonoBehaviour>()) if (m.isActiveAndEnabled) Call(m, "OnApplicationFocus", focus); }
    public static void SetPause(bool paused) { foreach (MonoBehaviour m in Live<MonoBehaviour>()) if (m.isActiveAndEnabled) Call(m, "OnApplicationPause", paused); }

    static List<T> Live<T>() => All.SelectMany(g => g.components.OfType<T>()).ToList();

    static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
    internal static void Call(Component c, string name, params object[] args) {
        var key = (c.GetType(), name);
        if (!methods.TryGetValue(key, out MethodInfo m)) {
            for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null,
                    args.Select(a => a.GetType()).ToArray(), null);
            methods[key] = m;
        }
        if (m == null) return;
        object r;
        try { r = m.Invoke(c, args); } catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
    }

    internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
        var r = new Routine { owner = owner, handle = new Coroutine() };
        r.stack.Push(routine);
        Step(r);
        if (!r.handle.done) routines.Add(r);
        return r.handle;
    }

    static bool Ready(Routine r) {
        switch (r.wait) {
            case WaitForSeconds _: return Time.time >= r.until;
            case AsyncOperation a: return a.isDone;
            case Coroutine c: return c.done;
            default: return true;
        }
    }

    static void Step(Routine r) {
        while (r.stack.Count > 0) {
            IEnumerator top = r.stack.Peek();
            if (!top.MoveNext()) { r.stack.Pop(); continue; }
            r.wait = top.Current;
            if (r.wait is IEnumerator nested) { r.stack.Push(nested); continue; }
            if (r.wait is WaitForSeconds w) r.until = Time.time + w.seconds;
            return;
        }
        r.handle.done = true;
    }

    static void RunRoutines() {
        foreach (Routine r in routines.ToList()) {
            if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
            if (!Ready(r)) continue;
            Step(r);
            if (r.handle.done) routines.Remove(r);
        }
    }

    static void DestroyPending() {
        while (toDestroy.Count > 0) {
            var batch = toDestroy.ToList();
            toDestroy.Clear();
            // Destroyed objects get no OnDisable or OnDestroy call, unlike Unity.
            foreach (Object o in batch) {
                if (o.destroyed) continue;
                if (o is GameObject g) {
                    Transform p = g.transform.parentT;
                    if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
                    void Kill(GameObject x) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; foreach (Transform t in x.transform.children) Kill(t.gameObject); }
                    Kill(g);
                } else if (o is Component c) {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                } else o.destroyed = true;
            }
        }
        routines.RemoveAll(r => r.owner == null);
    }

    static void LoadPending() {
        string name = pendingScene;
        pendingScene = null;
        foreach (GameObject g in All) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
        roots.Clear(); routines.Clear(); toDestroy.Clear();
        if (SceneManager.asyncOp != null) { SceneManager.asyncOp.isDone = true; SceneManager.asyncOp = null; }
        Log("[scene] " + name);
        // An unregistered scene throws here after the old scene is already gone. Unity logs an
        // error and keeps the current scene.
        if (!SceneManager.builders.TryGetValue(name, out Action build)) throw new InvalidOperationException("Scene '" + name + "' is not registered.");
        build();
    }
}

public class YieldInstruction {}
public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
public sealed class Coroutine : YieldInstruction { internal bool done; }
public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute {}

public static class Time {
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float unscaledTime { get; internal set; }
    public static float time { get; internal set; }
    public static float timeScale { get; set; } = 1;
}

public enum KeyCode { None, Escape, Space, Return }

public static class Input {
    static bool held, wasHeld;
    static Vector3 position, lastPosition;
    static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
    public static void SetMouse(bool down, Vector3 at) { held = down; position = at; }
    public static void PressKey(KeyCode key) => keys.Add(key);
    internal static void Clear() { held = wasHeld = false; keys.Clear(); }
    internal static void EndFrame() { wasHeld = held; lastPosition = position; keys.Clear(); }

    public static Vector3 mousePosition => position;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
    public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
    public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    /// <summary>
    /// Only the mouse axes exist, at 0.1 per unit of pointer movement since the last frame. Any
    /// other axis name, such as one set up in Unity's input manager, gives 0.
    /// </summary>
    public static float GetAxis(string axis) =>
        axis == "Mouse X" ? (position.x - lastPosition.x) * 0.1f : axis == "Mouse Y" ? (position.y - lastPosition.y) * 0.1f : 0;
}

public static class Screen {
    /// <summary>
    /// Screen size and dpi are fixed values changed only by the host, not read from a display.
    /// </summary>
    public static int width { get; private set; } = 1080;
    public static int height { get; private set; } = 1920;
    public static float dpi { get; private set; } = 320;
    public static void Set(int w, int h, float d) { width = w; height = h; dpi = d; }
}

public enum SystemLanguage { English, Korean, Japanese, Unknown }

public static class Application {
    public static int targetFrameRate { get; set; } = -1;
    public static SystemLanguage systemLanguage {
        get {
            string lang = Environment.GetEnvironmentVariable("LC_ALL");
            if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
            // The language comes from the LC_ALL or LANG environment variables rather than the
            // operating system setting. Anything not starting with ko or ja reads as English.
            return lang.StartsWith("ko") ? SystemLanguage.Korean : lang.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
        }
    }
    /// <summary>
    /// Quit only logs and raises the flag, and Frame keeps running until the host checks it.
    /// </summary>
    public static void Quit() { Engine.Log("[quit]"); Engine.quit = true; }
}

public static class PlayerPrefs {
    static Dictionary<string, int> values;
    static string loadedFrom;
    static string FilePath => Environment.GetEnvironmentVariable("PLAYER_PREFS") is string p && p != "" ? p : "playerprefs.txt";

    static Dictionary<string, int> Values {
        get {
            if (values == null || loadedFrom != FilePath) {
                loadedFrom = FilePath;
                values = new Dictionary<string, int>();
                if (File.Exists(loadedFrom))
                    foreach (string line in File.ReadAllLines(loadedFrom)) {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
                    }
            }
            return values;
        }
    }
    public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;
    /// <summary>
    /// Each SetInt rewrites the whole file at once. Unity keeps changes in memory until Save or
    /// quit.
    /// </summary>
    public static void SetInt(string key, int value) { Values[key] = value; Save(); }
    public static void DeleteAll() { Values.Clear(); Save(); }
    public static void Save() => File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
}
}

namespace UnityEngine.SceneManagement {
public static class SceneManager {
    internal static Dictionary<string, Action> builders = new Dictionary<string, Action>();
    internal static AsyncOperation asyncOp;
    public static void Register(string name, Action build) => builders[name] = build;
    public static void LoadScene(string name) { Engine.pendingScene = name; Engine.loadAt = 0; }
    // An async load takes a second of loading while the old scene runs on.
    public static AsyncOperation LoadSceneAsync(string name) { Engine.pendingScene = name; Engine.loadAt = Time.unscaledTime + 1; return asyncOp = new AsyncOperation(); }
}
}
