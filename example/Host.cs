// The command interpreter: typed input (finger, back key, UI clicks, dialog answers, waits) drives the stand-in engine's
// frame loop, and `show` prints what is on the screen. All output goes through Engine.Log.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example {
/// <summary>
/// Keeps the finger position between commands, and a stopwatch that Wait paces game time against.
/// </summary>
public class Host {
    /// <summary>
    /// Printed for any unknown command, and for any known command whose arguments fail its guard.
    /// </summary>
    public const string Usage = "commands: wait S | down X Y | move X Y | up | tap X Y | key Escape | click NAME | press NAME | release NAME"
                              + " | focus on|off | pause on|off"
                              + " | choose LABEL | show [NAME]   (X Y in screen pixels, Y up from the bottom)";
    readonly bool paced;
    readonly Stopwatch clock = Stopwatch.StartNew();
    /// <summary>
    /// The last pointer position given, so "up" releases where the finger last was.
    /// </summary>
    Vector3 finger;

    public Host(bool paced) { this.paced = paced; }

    public static void RegisterScenes() {
        SceneManager.Register("Loading", LoadingScene.Build);
        SceneManager.Register("Main", MainScene.Build);
        SceneManager.Register("GamePlay", GamePlayScene.Build);
    }

    // Loads a scene and runs its first frame, as the player does at launch.
    public void Load(string scene) { SceneManager.LoadScene(scene); Engine.Frame(); }

    public void Execute(string line) {
        // A null separator array splits on any whitespace. arg rejoins the remaining words with
        // single spaces, so multi-word names still match.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        string arg = w.Length > 1 ? string.Join(" ", w.Skip(1)) : null;
        // The command word is case-insensitive. A failed when-guard drops to default and prints
        // Usage.
        switch (w[0].ToLowerInvariant()) {
            case "wait" when w.Length == 2 && Num(w[1], out float s): Wait(s); break;
            case "down" when Point(w, out finger): Input.SetMouse(true, finger); Engine.Frame(); break;
            case "move" when Point(w, out finger): Input.SetMouse(true, finger); Engine.Frame(); break;
            case "up" when w.Length == 1: Input.SetMouse(false, finger); Engine.Frame(); break;
            // Two frames, pressed then released, so the game sees both edges. "tap 900 300" hits
            // BtnJump's centre.
            case "tap" when Point(w, out finger):
                Input.SetMouse(true, finger); Engine.Frame();
                Input.SetMouse(false, finger); Engine.Frame();
                break;
            // Key names parse case-insensitively, so "key escape" works too.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], true, out KeyCode key): Input.PressKey(key); Engine.Frame(); break;
            case "focus" when arg == "on" || arg == "off": Engine.SetFocus(arg == "on"); Engine.Frame(); break;
            case "pause" when arg == "on" || arg == "off": Engine.SetPause(arg == "on"); Engine.Frame(); break;
            case "click" when arg != null: Pointer(arg, EventSystem.Click); break;
            case "press" when arg != null: Pointer(arg, EventSystem.Press); break;
            case "release" when arg != null: Pointer(arg, EventSystem.Release); break;
            case "choose" when arg != null:
                // Answer returns false when no open dialog has that label.
                if (!MobileNativePopups.Answer(arg)) Engine.Log("no open dialog has the button " + arg);
                break;
            case "show": if (arg == null) Show(); else ShowOne(arg); break;
            default: Engine.Log(Usage); break;
        }
    }

    // Runs S seconds of frames at the target frame rate; when paced, sleeps so that game time keeps up with the clock.
    void Wait(float seconds) {
        double start = clock.Elapsed.TotalSeconds, elapsed = 0;
        // The loop stops once less than half a frame is left. At 30 fps, "wait 1" runs 30 frames
        // of 1/30 s: after 29 the remaining 0.033 s is still over 0.0167.
        while (!Engine.quit && seconds - elapsed > 0.5 / Fps()) {
            Engine.Frame();
            elapsed += Time.unscaledDeltaTime;
            // ahead is game time run minus wall time passed. Sleeping that long lets the clock
            // catch up.
            double ahead = elapsed - (clock.Elapsed.TotalSeconds - start);
            if (paced && ahead > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
    }

    /// <summary>
    /// A target frame rate of zero or below falls back to 30.
    /// </summary>
    static float Fps() => Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;

    /// <summary>
    /// Invariant culture, so "0.5" parses the same in every locale.
    /// </summary>
    static bool Num(string s, out float v) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v);
    static bool Point(string[] w, out Vector3 p) {
        p = default;
        // Exactly two numbers are needed. z stays 0.
        if (w.Length != 3 || !Num(w[1], out float x) || !Num(w[2], out float y)) return false;
        p = new Vector3(x, y, 0);
        return true;
    }

    void Pointer(string name, Func<GameObject, bool> deliver) {
        // Takes the first active UI object with exactly that name. Clones named "(Clone)" don't
        // match.
        GameObject go = Engine.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.transform is RectTransform);
        // A missing object and a refused delivery give the same message, and no frame runs in
        // either case.
        if (go == null || !deliver(go)) { Engine.Log("no active UI object " + name); return; }
        Engine.Frame();
    }

    // ---- show ----

    static void Show() {
        foreach (Renderer r in Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Renderer>()).Where(r => r != null && r.enabled && r.sharedMaterial != null))
            Engine.Log(r.name + ": " + ColorName(r.sharedMaterial.color));
        // A Canvas whose parent is already on a canvas is skipped, so nested canvases print once,
        // inside their root's tree.
        foreach (GameObject root in Engine.All.Where(g => g.activeInHierarchy && g.GetComponent<Canvas>() != null))
            if (root.transform.parent == null || !OnCanvas(root.transform.parent)) Tree(root, 0);
    }

    static void Tree(GameObject go, int depth) {
        // Two spaces of indent per level. Describe with at = true also gives the centre of
        // clickable objects.
        Engine.Log(new string(' ', 2 * depth) + go.name + Describe(go, true));
        foreach (Transform c in go.transform)
            if (c.gameObject.activeInHierarchy) Tree(c.gameObject, depth + 1);
    }

    // One object: its line (and, on the canvas, its active subtree). Several of that name (or clones of it): the nearest
    // few to the main camera, active ones first, each with its distance.
    static void ShowOne(string name) {
        const int Most = 5;
        Camera cam = MainCamera();
        float Distance(GameObject g) => cam == null || OnCanvas(g.transform) ? 0 : Vector3.Distance(g.transform.position, cam.transform.position);
        // OrderBy on !activeInHierarchy sorts false (active) before true. Canvas objects, or all
        // objects when there is no camera, count as distance 0.
        List<GameObject> all = Engine.All.Where(g => g.name == name || g.name == name + "(Clone)")
                                         .OrderBy(g => !g.activeInHierarchy).ThenBy(Distance).ToList();
        if (all.Count == 0) { Engine.Log("no object " + name); return; }
        if (all.Count == 1) {
            GameObject go = all[0];
            Engine.Log(Line(go, cam));
            if (OnCanvas(go.transform) && go.activeInHierarchy)
                foreach (Transform c in go.transform) if (c.gameObject.activeInHierarchy) Tree(c.gameObject, 1);
            return;
        }
        int active = all.Count(g => g.activeInHierarchy);
        // For example: "7 objects Fox (3 active), the nearest 5:".
        Engine.Log(all.Count + " objects " + name + " (" + active + " active)" + (all.Count > Most ? ", the nearest " + Most : "") + ":");
        foreach (GameObject go in all.Take(Most))
            Engine.Log("  " + Line(go, cam) + (cam != null && !OnCanvas(go.transform) ? "  distance " + Num(Distance(go), "0.#") : ""));
    }

    static string Line(GameObject go, Camera cam) {
        Vector3 p = go.transform.position;
        string line = go.name + (go.activeInHierarchy ? "" : " (inactive)") + Describe(go, false) + "  world " + Vec(p);
        // On the overlay canvas, world x and y already are screen pixels, so they are reused and
        // rotation is left out.
        if (OnCanvas(go.transform)) return line + "  screen " + Vec2(p);
        line += "  rotation " + Vec(go.transform.eulerAngles);
        // z ≤ 0 means the point lies behind the camera. The camera itself gets no screen position.
        if (cam != null && cam.gameObject != go) { Vector3 s = cam.WorldToScreenPoint(p); line += "  screen " + Vec2(s) + (s.z > 0 ? "" : " (behind)"); }
        return line;
    }

    /// <summary>
    /// Walks up through RectTransforms to a Canvas. A RectTransform chain that reaches no Canvas is
    /// not on a canvas.
    /// </summary>
    static bool OnCanvas(Transform t) => t is RectTransform && (t.GetComponent<Canvas>() != null || t.parent != null && OnCanvas(t.parent));

    static Camera MainCamera() {
        GameObject go = GameObject.Find("Main Camera");
        // Without an object named "Main Camera", falls back to the first active object that has a
        // Camera.
        return go != null ? go.GetComponent<Camera>() : Engine.All.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    // Text, sprite, alpha when not opaque, button/toggle state, and the centre of clickable objects.
    static string Describe(GameObject go, bool at) {
        string s = "";
        if (go.GetComponent<Text>() is Text t) s += " \"" + t.text + "\"";
        if (go.GetComponent<Image>() is Image i) s += " [" + (i.sprite != null ? i.sprite.name : "no sprite") + "]";
        // The 0.995 cut-off skips alphas that would print as "1.00", such as 0.996.
        if (go.GetComponent<Graphic>() is Graphic g && g.color.a < 0.995f) s += " alpha " + g.color.a.ToString("0.00", CultureInfo.InvariantCulture);
        if (go.GetComponent<Button>() is Button b) s += b.interactable ? " <button>" : " <button disabled>";
        if (go.GetComponent<Toggle>() is Toggle o) s += " <toggle " + (o.isOn ? "on" : "off") + (o.interactable ? "" : " disabled") + ">";
        if (at && go.GetComponent<Selectable>() != null) s += " @" + Vec2(go.transform.position);
        return s;
    }

    /// <summary>
    /// Exact comparisons: only pure opaque black and white get names, and everything else prints as
    /// rgba.
    /// </summary>
    static string ColorName(Color c) =>
        c.r == 0 && c.g == 0 && c.b == 0 && c.a == 1 ? "black" : c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1 ? "white"
        : string.Format(CultureInfo.InvariantCulture, "rgba({0:0.00}, {1:0.00}, {2:0.00}, {3:0.00})", c.r, c.g, c.b, c.a);
    static string Vec(Vector3 v) => "(" + Num(v.x, "0.##") + ", " + Num(v.y, "0.##") + ", " + Num(v.z, "0.##") + ")";
    static string Vec2(Vector3 v) => Num(v.x, "0") + "," + Num(v.y, "0");
    /// <summary>
    /// Small negatives such as -0.3 formatted with "0" come out as "-0", which is shown as "0".
    /// </summary>
    static string Num(float f, string format) { string s = f.ToString(format, CultureInfo.InvariantCulture); return s == "-0" ? "0" : s; }
}
}
