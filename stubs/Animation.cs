// Stand-in for the Unity engine's animation system (UnityEngine): Animator state machines with StateMachineBehaviours,
// legacy Animation components, clips with events. Controllers and clips are built in code by the host (no curves are
// evaluated; a clip may carry an optional `sample` callback). Ticked once per frame through Behaviour.EngineTick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
public class ScriptableObject : Object {}

public class StateMachineBehaviour : ScriptableObject {
    public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
    public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
    public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {}
    internal StateMachineBehaviour Copy() => (StateMachineBehaviour)MemberwiseClone();
}

public struct AnimatorStateInfo {
    readonly string stateName;
    internal AnimatorStateInfo(string name, float normalizedTime) { stateName = name; this.normalizedTime = normalizedTime; }
    public float normalizedTime { get; }
    public bool IsName(string name) => stateName != null && name == stateName;
}

public class AnimationEvent {
    public float time;
    public string functionName;
    public Object objectReferenceParameter;
}

public class AnimationClip : Object {
    public float length = 1f;
    public bool loop;
    public AnimationEvent[] events = new AnimationEvent[0];
    // HOST EXTRA: optional transform curve, called with (animated object, time in seconds within the clip) each tick it plays.
    public Action<GameObject, float> sample;

    public void AddEvent(AnimationEvent evt) => events = (events ?? new AnimationEvent[0]).Append(evt).OrderBy(e => e.time).ToArray();

    // Sends the events whose time lies in (t0, t1] (t0 = 0 includes 0), each loop again when the clip loops.
    internal void Fire(GameObject go, float t0, float t1) {
        AnimationEvent[] evs = events;
        if (evs == null || evs.Length == 0 || !(t1 > t0) || go == null) return;
        bool Passed(float a) => (a > t0 || (t0 == 0 && a == 0)) && a <= t1;
        if (!loop || length <= 0) {
            foreach (AnimationEvent e in evs) if (Passed(e.time)) Send(go, e);
            return;
        }
        for (long k = (long)Math.Floor(t0 / length); k * length <= t1; k++)
            foreach (AnimationEvent e in evs) if (Passed(k * length + e.time)) Send(go, e);
    }

    static void Send(GameObject go, AnimationEvent e) {
        if (string.IsNullOrEmpty(e.functionName) || go == null) return;
        go.SendMessage(e.functionName, e.objectReferenceParameter);
    }

    internal float SampleTime(float t) => length <= 0 ? 0 : loop ? ((t % length) + length) % length : Math.Clamp(t, 0, length);
}

// HOST EXTRA constructors: a controller is built in code; the first added state is the default state.
public class RuntimeAnimatorController : Object {
    internal readonly List<AnimatorState> states = new List<AnimatorState>();
    public AnimatorState AddState(string name, AnimationClip clip = null, params StateMachineBehaviour[] behaviours) {
        var s = new AnimatorState { name = name, clip = clip };
        s.behaviours.AddRange(behaviours ?? new StateMachineBehaviour[0]);
        states.Add(s);
        return s;
    }
}

public class AnimatorState {
    public string name;
    public AnimationClip clip;
    public float speed = 1;
    internal readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
    internal readonly List<(AnimatorState to, Func<Animator, bool> condition, bool hasExitTime)> transitions =
        new List<(AnimatorState, Func<Animator, bool>, bool)>();
    // HOST EXTRA: checked in order each tick; hasExitTime also waits for normalizedTime >= 1; a null condition holds.
    public void AddTransition(AnimatorState to, Func<Animator, bool> condition = null, bool hasExitTime = false) =>
        transitions.Add((to, condition, hasExitTime));
    internal float Length => clip != null && clip.length > 0 ? clip.length : 1f;
}

public class Animator : Behaviour {
    RuntimeAnimatorController controller;
    Dictionary<string, bool> bools = new Dictionary<string, bool>();
    Dictionary<string, float> floats = new Dictionary<string, float>();
    Dictionary<string, int> ints = new Dictionary<string, int>();
    Dictionary<AnimatorState, StateMachineBehaviour[]> copies = new Dictionary<AnimatorState, StateMachineBehaviour[]>();
    AnimatorState state;
    float time;
    int generation;   // bumped whenever the state machine restarts, so a running tick stops

    public float speed { get; set; } = 1f;

    public RuntimeAnimatorController runtimeAnimatorController {
        get => controller;
        set { if (!ReferenceEquals(value, controller)) { controller = value; Restart(); } }
    }

    void Restart() { state = null; time = 0; copies = new Dictionary<AnimatorState, StateMachineBehaviour[]>(); generation++; }

    public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    public void SetBool(string name, bool value) => bools[name] = value;
    public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    public void SetFloat(string name, float value) => floats[name] = value;
    public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    public void SetInteger(string name, int value) => ints[name] = value;

    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
        AnimatorState s = state ?? (controller != null && controller.states.Count > 0 ? controller.states[0] : null);
        return s == null ? new AnimatorStateInfo(null, 0) : new AnimatorStateInfo(s.name, state == null ? 0 : time / s.Length);
    }

    StateMachineBehaviour[] Behaviours(AnimatorState s) {
        if (!copies.TryGetValue(s, out StateMachineBehaviour[] b))
            copies[s] = b = s.behaviours.Where(p => !ReferenceEquals(p, null)).Select(p => p.Copy()).ToArray();
        return b;
    }

    // false once a callback restarted the machine (controller set) or destroyed this Animator's object
    bool Live(int gen) => gen == generation && this != null && gameObject != null;

    void Enter(AnimatorState s, int gen) {
        state = s; time = 0;
        foreach (StateMachineBehaviour b in Behaviours(s)) {
            b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            if (gen != generation || state != s) return;
        }
    }

    protected internal override void EngineTick() {
        if (controller == null || controller.states.Count == 0) return;
        int gen = generation;
        if (state == null) { Enter(controller.states[0], gen); return; }
        AnimatorState s = state;
        float t0 = time;
        time += Time.deltaTime * speed * s.speed;
        if (s.clip != null) {
            s.clip.Fire(gameObject, t0, time);
            if (!Live(gen) || state != s) return;
            s.clip.sample?.Invoke(gameObject, s.clip.SampleTime(time));
            if (!Live(gen) || state != s) return;
        }
        foreach (StateMachineBehaviour b in Behaviours(s)) {
            b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
            if (gen != generation || state != s) return;
        }
        foreach (var tr in s.transitions.ToList()) {
            if (tr.to == null || tr.hasExitTime && time / s.Length < 1) continue;
            if (tr.condition != null && !tr.condition(this)) continue;
            if (gen != generation || state != s) return;
            foreach (StateMachineBehaviour b in Behaviours(s)) {
                b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
                if (gen != generation || state != s) return;
            }
            Enter(tr.to, gen);
            return;
        }
    }

    protected internal override void AfterClone(Dictionary<Object, Object> map) {
        bools = new Dictionary<string, bool>(bools);
        floats = new Dictionary<string, float>(floats);
        ints = new Dictionary<string, int>(ints);
        Restart();
    }
}

public class AnimationState {
    public string name;
    public AnimationClip clip;
    public float speed = 1f;
    public float time;
}

public class Animation : Behaviour {
    List<AnimationState> states = new List<AnimationState>();
    AnimationState playing;
    bool ticked;

    public AnimationClip clip { get; set; }
    public bool isPlaying => playing != null;
    public AnimationState this[string name] => states.FirstOrDefault(s => s.name == name);

    public void AddClip(AnimationClip clip, string newName) {
        if (ReferenceEquals(clip, null)) return;
        AnimationState s = this[newName];
        if (s == null) states.Add(new AnimationState { name = newName, clip = clip });
        else s.clip = clip;
    }

    // Plays `clip` (added under its own name when it is not in the list yet).
    public bool Play() {
        if (ReferenceEquals(clip, null)) return false;
        AnimationState s = states.FirstOrDefault(x => ReferenceEquals(x.clip, clip) && x.name == clip.name)
            ?? states.FirstOrDefault(x => ReferenceEquals(x.clip, clip));
        if (s == null) states.Add(s = new AnimationState { name = clip.name, clip = clip });
        return Play(s);
    }

    // As in Unity, playing the state that is already playing does not rewind it; other states stop.
    bool Play(AnimationState s) {
        if (playing != s) { Stop(); playing = s; s.time = 0; }
        return true;
    }

    public void Stop() { if (playing != null) playing.time = 0; playing = null; }

    protected internal override void EngineTick() {
        if (!ticked) { ticked = true; if (playing == null && !ReferenceEquals(clip, null)) Play(); }   // plays automatically
        AnimationState s = playing;
        if (s == null || ReferenceEquals(s.clip, null)) return;
        AnimationClip c = s.clip;
        float t0 = s.time;
        s.time += Time.deltaTime * s.speed;
        bool ended = !c.loop && (s.time >= c.length || s.time < 0);
        c.Fire(gameObject, t0, s.time);
        if (playing != s || this == null || gameObject == null) return;
        c.sample?.Invoke(gameObject, c.SampleTime(s.time));
        if (ended && playing == s) Stop();
    }

    protected internal override void AfterClone(Dictionary<Object, Object> map) {
        states = states.Select(s => new AnimationState { name = s.name, clip = s.clip }).ToList();
        playing = null;
        ticked = false;
    }
}
}
