// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Instantiate's deep copy and Destroy at the end of the frame. It renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
public interface IEngineCopy { object Copy(Dictionary<Object, Object> map); }

public class Object {
    public virtual string name { get; set; }
    internal bool destroyed;
    public override string ToString() => name;

    public static bool operator ==(Object a, Object b) {
        bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o != null;

    protected internal virtual void AfterClone(Dictionary<Object, Object> map) {}

    public static void Destroy(Object obj) { if (obj != null) Engine.toDestroy.Add(obj); }

    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, default, default);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, true, position, rotation);

    static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation) {
        if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
        // Only a GameObject can be cloned here, and passing a component throws an invalid cast.
        // Unity instead clones the component's GameObject and returns the matching component on
        // the copy.
        var source = (GameObject)original;   // the scripts instantiate GameObjects only
        var map = new Dictionary<Object, Object>();
        GameObject copy = CopyTree(source, map);
        foreach (Object o in map.Values.ToList()) if (o is Component c) Remap(c, map);
        foreach (Object o in map.Values.ToList()) if (o is Component c) c.AfterClone(map);
        copy.name = source.name + "(Clone)";
        copy.transform.parentT = null;
        // The copy gets no Awake or OnEnable call here, and its first callback is Start on the
        // next frame. Unity calls Awake and OnEnable during Instantiate.
        Engine.roots.Add(copy);
        copy.transform.SetParent(parent, false);
        if (place) { copy.transform.position = position; copy.transform.rotation = rotation; }
        return copy;
    }

    static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map) {
        var copy = new GameObject(source.name, false) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
        map[source] = copy;
        foreach (Component c in source.components) {
            var cc = (Component)c.MemberwiseClone();
            if (cc is Behaviour b) b.started = false;
            copy.components.Add(cc);
            map[c] = cc;
            if (c is Transform t) { copy.transform = (Transform)cc; copy.transform.children = new List<Transform>(); }
        }
        foreach (Transform child in source.transform.children) {
            GameObject cg = CopyTree(child.gameObject, map);
            cg.transform.parentT = copy.transform;
            copy.transform.children.Add(cg.transform);
        }
        return copy;
    }

    static object MapValue(object v, Dictionary<Object, Object> map) {
        switch (v) {
            case Object o: return map.TryGetValue(o, out Object m) ? m : o;
            case Array a:
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(MapValue(na.GetValue(i), map), i);
                return na;
            case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) nl.Add(MapValue(e, map));
                return nl;
            case IEngineCopy e: return e.Copy(map);
            default: return v;
        }
    }

    static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
    static void Remap(Component c, Dictionary<Object, Object> map) {
        if (!fieldCache.TryGetValue(c.GetType(), out FieldInfo[] fields)) {
            var list = new List<FieldInfo>();
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.FieldType.IsPrimitive && !f.IsInitOnly));
            fieldCache[c.GetType()] = fields = list.ToArray();
        }
        foreach (FieldInfo f in fields) {
            object v = f.GetValue(c);
            if (v != null) f.SetValue(c, MapValue(v, map));
        }
    }
}

public class GameObject : Object {
    public Transform transform { get; internal set; }
    public string tag { get; set; } = "Untagged";
    public int layer { get; set; }
    public bool activeSelf { get; internal set; } = true;
    public List<Component> components = new List<Component>();

    public GameObject() : this("New Game Object") {}
    public GameObject(string name) : this(name, true) {}
    public GameObject(string name, params Type[] types) : this(name, true) { foreach (Type t in types) AddComponent(t); }
    internal GameObject(string name, bool register) {
        this.name = name;
        if (!register) return;
        transform = new Transform();
        Attach(transform);
        Engine.roots.Add(this);
    }

    void Attach(Component c) { c.gameObject = this; c.transform = transform; components.Add(c); }

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy);
    /// <summary>
    /// Only the flag changes, so no OnEnable or OnDisable is called as Unity would.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type type) {
        if (typeof(Transform).IsAssignableFrom(type)) {
            if (type.IsInstanceOfType(transform)) return transform;
            var rt = (Transform)Activator.CreateInstance(type, true);
            Transform old = transform;
            rt.CopyFrom(old);
            components[components.IndexOf(old)] = rt;
            transform = rt;
            foreach (Component c in components) { c.gameObject = this; c.transform = rt; }
            return rt;
        }
        // The new component gets no Awake or OnEnable call, unlike Unity, which runs them inside
        // AddComponent on an active object.
        var comp = (Component)Activator.CreateInstance(type, true);
        Attach(comp);
        return comp;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
        var found = new List<T>();
        void Walk(GameObject g) {
            if (!includeInactive && !g.activeInHierarchy) return;
            found.AddRange(g.components.OfType<T>());
            foreach (Transform c in g.transform.children) Walk(c.gameObject);
        }
        Walk(this);
        return found.ToArray();
    }

    /// <summary>
    /// A name with slashes is compared here as a whole, while Unity reads it as a path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string name) => Engine.All.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.All.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

    /// <summary>
    /// When no component has the method, nothing happens. Unity's default options log an error for
    /// a missing receiver.
    /// </summary>
    public void SendMessage(string methodName, object arg = null) {
        foreach (Component c in components.ToList()) {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (m.Name != methodName) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { m.Invoke(c, null); break; }
                if (ps.Length == 1 && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg))) { m.Invoke(c, new[] { arg }); break; }
            }
        }
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform { get; internal set; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
}

public class Behaviour : Component {
    public bool enabled { get; set; } = true;
    internal bool started;
    public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    protected internal virtual void EngineTick() {}
    // Runs before the scripts' Update, as the engine's own early systems (the event system's input module) do.
    protected internal virtual void EarlyTick() {}
}

public class MonoBehaviour : Behaviour {
    public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
}

public class Transform : Component, IEnumerable {
    internal Transform parentT;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition = Vector3.zero;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    internal void CopyFrom(Transform o) {
        parentT = o.parentT; children = o.children; localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
        if (parentT != null) parentT.children[parentT.children.IndexOf(o)] = this;
        foreach (Transform c in children) c.parentT = this;
    }

    public Transform parent { get => parentT; set => SetParent(value, true); }
    public Transform root => parentT == null ? this : parentT.root;
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

    public Transform Find(string path) {
        Transform t = this;
        foreach (string part in path.Split('/')) {
            t = t.children.FirstOrDefault(c => c.gameObject.name == part);
            if (t == null) return null;
        }
        return t;
    }

    public void SetParent(Transform p, bool worldPositionStays = true) {
        Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
        if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
        parentT = p;
        if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
        if (!worldPositionStays) return;
        position = pos; rotation = rot;
        Vector3 ps = p == null ? Vector3.one : p.lossyScale;
        localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
    }

    static float Div(float a, float b) => b == 0 ? 0 : a / b;

    public Vector3 position {
        get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
        set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
    }
    public Quaternion rotation {
        get => parentT == null ? localRotation : parentT.rotation * localRotation;
        set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
    }
    public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Vector3 TransformPoint(Vector3 p) {
        Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
        return parentT == null ? q : parentT.TransformPoint(q);
    }
    public Vector3 InverseTransformPoint(Vector3 w) {
        Vector3 p = (parentT == null ? w : parentT.InverseTransformPoint(w)) - localPosition;
        p = Quaternion.Inverse(localRotation) * p;
        return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
    }
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    public void Rotate(Vector3 axis, float angle) => rotation = rotation * Quaternion.AngleAxis(angle, axis);   // in self space
    public void RotateAround(Vector3 point, Vector3 axis, float angle) {
        Quaternion q = Quaternion.AngleAxis(angle, axis);
        position = point + q * (position - point);
        rotation = q * rotation;
    }
    public void Translate(Vector3 translation) => position += TransformDirection(translation);   // in self space
    public void LookAt(Vector3 worldPosition) {
        Vector3 d = worldPosition - position;
        if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
    }
}

/// <summary>
/// Only sizeDelta is present, without the anchors, pivot and rect of Unity's RectTransform, so
/// nothing here sizes or places UI.
/// </summary>
public class RectTransform : Transform {
    public Vector2 sizeDelta = new Vector2(100, 100);
}
}
