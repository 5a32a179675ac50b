// Stand-in for UnityEngine physics: Collider, SphereCollider, CapsuleCollider, BoxCollider, RaycastHit, Physics.Raycast,
// and the trigger messages OnTriggerEnter/OnTriggerExit (no rigid bodies, no collision response).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

public class Collider : Component {
  // Every collider made by AddComponent or Instantiate, so that a raycast need not walk the hierarchy; dead ones are dropped as met.
  internal static readonly List<Collider> registry = new List<Collider>();
  public Collider() { registry.Add(this); }
  protected internal override void AfterClone(Dictionary<Object, Object> map) { registry.Add(this); }
  public bool isTrigger { get; set; }
  public bool enabled { get; set; } = true;
  // World shape, refreshed by Shape(): a capsule (segment a-b, radius r; a sphere when a == b) or an oriented box
  // (centre c, unit axes ax/ay/az, half extents h); bc/br is a bounding sphere.
  internal bool box; internal Vector3 a, b, c, ax, ay, az, h, bc; internal float r, br; internal int index;
  internal virtual void Shape() { a = b = bc = c = transform.position; r = br = 0; }
  internal static float MaxAbs(float x, float y) => Math.Max(Math.Abs(x), Math.Abs(y));
  // One walk up the parents for what Transform gives in three: TransformPoint(p), rotation and lossyScale.
  internal static Vector3 World(Transform t, Vector3 p, out Quaternion rot, out Vector3 scale) {
    Vector3 q = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
    if (t.parentT is null) { rot = t.localRotation; scale = t.localScale; return q; }
    Vector3 w = World(t.parentT, q, out Quaternion pr, out Vector3 ps);
    rot = pr * t.localRotation; scale = Vector3.Scale(ps, t.localScale);
    return w;
  }
  internal void Capsule(Vector3 centre, Quaternion rot, float radius, float halfLength) {
    c = centre; r = radius; box = false;
    Vector3 up = rot * Vector3.up * Math.Max(0f, halfLength);
    a = c - up; b = c + up; bc = c; br = Math.Max(0f, halfLength) + r;
  }
}

public class SphereCollider : Collider {
  public float radius { get; set; } = 0.5f;
  public Vector3 center { get; set; }
  internal override void Shape() {
    Vector3 w = World(transform, center, out Quaternion q, out Vector3 s);
    Capsule(w, q, radius * Math.Max(MaxAbs(s.x, s.y), Math.Abs(s.z)), 0f);
  }
}

public class CapsuleCollider : Collider {   // along local y
  public float radius { get; set; } = 0.5f;
  public float height { get; set; } = 2f;
  public Vector3 center { get; set; }
  internal override void Shape() {
    Vector3 w = World(transform, center, out Quaternion q, out Vector3 s); float rad = radius * MaxAbs(s.x, s.z);
    Capsule(w, q, rad, height * Math.Abs(s.y) / 2f - rad);
  }
}

public class BoxCollider : Collider {
  public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
  public Vector3 center { get; set; }
  internal override void Shape() {
    Vector3 z = size;
    box = true; c = bc = World(transform, center, out Quaternion q, out Vector3 s); ax = q * Vector3.right; ay = q * Vector3.up; az = q * Vector3.forward;
    h = new Vector3(Math.Abs(z.x * s.x) / 2f, Math.Abs(z.y * s.y) / 2f, Math.Abs(z.z * s.z) / 2f);
    br = (float)Math.Sqrt(Physics.Dot(h, h));
  }
}

public struct RaycastHit {
  public Collider collider { get; set; }
  public Vector3 point { get; set; }
  public float distance { get; set; }
  public Transform transform => collider != null ? collider.transform : null;
}

public static class Physics {
  // Nearest hit among enabled colliders of active objects (layer 2 "Ignore Raycast" skipped). Like Unity, a collider
  // whose inside holds the ray's origin is not hit; triggers are hit.
  public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
    hitInfo = default;
    Vector3 o = ray.origin, d = ray.direction.normalized;
    float best = maxDistance; Collider hit = null;
    List<Collider> all = Collider.registry;
    Transform lastParent = null; bool parentOn = false;   // siblings sit together in the registry: their parent's state is asked once
    for (int i = all.Count - 1; i >= 0; i--) {
      Collider col = all[i]; GameObject go = col.gameObject;
      if (col.destroyed || go is object && go.destroyed) { all[i] = all[all.Count - 1]; all.RemoveAt(all.Count - 1); continue; }
      if (go is null || !col.enabled || go.layer == 2 || !go.activeSelf) continue;
      Transform p = go.transform.parentT;
      if (p is object && !ReferenceEquals(p, lastParent)) { lastParent = p; parentOn = p.gameObject.activeInHierarchy; }
      if (p is object && !parentOn) continue;
      col.Shape();
      Vector3 m = col.bc - o; float tc = Dot(m, d), off = Dot(m, m) - tc * tc;   // bounding sphere first
      if (tc + col.br < 0f || tc - col.br > best || off > col.br * col.br) continue;
      float t = col.box ? RayBox(o, d, col) : RayCapsule(o, d, col.a, col.b, col.r);
      if (t >= 0f && t <= best && InScene(go)) { best = t; hit = col; }
    }
    if (hit is null) return false;
    hitInfo = new RaycastHit { collider = hit, distance = best, point = o + d * best };
    return true;
  }

  // On the loaded scene, not a prefab asset: its root is one of the scene's roots.
  static bool InScene(GameObject go) {
    GameObject root = go.transform.root.gameObject;
    foreach (GameObject r in Engine.roots) if (ReferenceEquals(r, root)) return true;
    return false;
  }

  // ---- triggers: called by Engine.Frame once per frame ----
  readonly struct Pair : IEquatable<Pair> {
    public readonly Collider p, q;
    public Pair(Collider p, Collider q) { this.p = p; this.q = q; }
    public bool Equals(Pair o) => (ReferenceEquals(p, o.p) && ReferenceEquals(q, o.q)) || (ReferenceEquals(p, o.q) && ReferenceEquals(q, o.p));
    public override int GetHashCode() => RuntimeHelpers.GetHashCode(p) ^ RuntimeHelpers.GetHashCode(q);
  }
  static HashSet<Pair> touching = new HashSet<Pair>(), now = new HashSet<Pair>();
  static readonly List<Collider> active = new List<Collider>();
  static readonly HashSet<Collider> live = new HashSet<Collider>(ReferenceEqualityComparer.Instance);
  static readonly List<Pair> found = new List<Pair>();
  static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();

  internal static void Step() {
    active.Clear(); live.Clear(); found.Clear();
    foreach (GameObject go in Engine.All) {
      bool on = go.activeInHierarchy;
      foreach (Component comp in go.components) {
        if (!(comp is Collider col) || col.destroyed) continue;
        live.Add(col);
        if (on && col.enabled) { col.Shape(); col.index = active.Count; active.Add(col); }
      }
    }
    // sweep and prune along x over the bounding spheres
    active.Sort((u, v) => (u.bc.x - u.br).CompareTo(v.bc.x - v.br));
    for (int i = 0; i < active.Count; i++) {
      Collider u = active[i]; float maxX = u.bc.x + u.br;
      for (int j = i + 1; j < active.Count; j++) {
        Collider v = active[j];
        if (v.bc.x - v.br > maxX) break;
        // A pair here needs only one trigger collider. Unity also requires a Rigidbody on one of
        // the two objects before it sends trigger messages, and this stub has no rigid bodies to
        // check.
        if (!u.isTrigger && !v.isTrigger || ReferenceEquals(u.gameObject, v.gameObject)) continue;
        Vector3 dc = u.bc - v.bc; float rr = u.br + v.br;
        if (Dot(dc, dc) > rr * rr || !Overlap(u, v)) continue;
        found.Add(u.index < v.index ? new Pair(u, v) : new Pair(v, u));
      }
    }
    found.Sort((x, y) => x.p.index != y.p.index ? x.p.index.CompareTo(y.p.index) : x.q.index.CompareTo(y.q.index));
    now.Clear();
    foreach (Pair pr in found) now.Add(pr);
    var exits = new List<Pair>();
    foreach (Pair pr in touching) if (!now.Contains(pr)) exits.Add(pr);
    var enters = new List<Pair>();
    foreach (Pair pr in found) if (!touching.Contains(pr)) enters.Add(pr);
    (touching, now) = (now, touching);
    // Only enter and exit messages are sent here. Unity also sends OnTriggerStay on every physics
    // step for as long as a pair keeps overlapping.
    foreach (Pair pr in exits) { Send(pr.p, "OnTriggerExit", pr.q); Send(pr.q, "OnTriggerExit", pr.p); }
    foreach (Pair pr in enters) { Send(pr.p, "OnTriggerEnter", pr.q); Send(pr.q, "OnTriggerEnter", pr.p); }
  }

  // Like Unity, trigger messages also reach disabled MonoBehaviours, but not inactive or destroyed objects.
  static void Send(Collider self, string message, Collider other) {
    if (!live.Contains(self) || self.destroyed || self.gameObject == null || !self.gameObject.activeInHierarchy) return;
    foreach (Component comp in self.gameObject.components.ToArray()) {
      if (!(comp is MonoBehaviour mb) || mb.destroyed) continue;
      MethodInfo m = Handler(mb.GetType(), message);
      // An exception thrown by a handler leaves Send and Step unchanged, so any exit or enter
      // messages still queued for this frame are never delivered. Unity logs such an exception and
      // goes on delivering the remaining messages.
      if (m != null) m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { other }, null);
    }
  }

  static MethodInfo Handler(Type type, string name) {
    if (handlers.TryGetValue((type, name), out MethodInfo m)) return m;
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
      m = t.GetMethod(name, F, null, new[] { typeof(Collider) }, null) ?? t.GetMethod(name, F, null, Type.EmptyTypes, null);
    return handlers[(type, name)] = m;
  }

  // ---- geometry ----
  internal static float Dot(Vector3 u, Vector3 v) => u.x * v.x + u.y * v.y + u.z * v.z;
  static float Clamp01(float x) => x < 0f ? 0f : x > 1f ? 1f : x;

  static bool Overlap(Collider u, Collider v) {
    if (u.box && v.box) return true;   // two boxes: their bounding spheres, checked before, are enough (no script gets box-box triggers)
    if (u.box) return SegBoxDistSq(v.a, v.b, u) <= v.r * v.r;
    if (v.box) return SegBoxDistSq(u.a, u.b, v) <= u.r * u.r;
    float rr = u.r + v.r;
    return SegSegDistSq(u.a, u.b, v.a, v.b) <= rr * rr;
  }

  // closest points of two segments (Ericson, Real-Time Collision Detection 5.1.9)
  static float SegSegDistSq(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2) {
    Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
    float a = Dot(d1, d1), e = Dot(d2, d2), f = Dot(d2, r), s, t;
    const float eps = 1e-8f;
    if (a <= eps && e <= eps) return Dot(r, r);
    if (a <= eps) { s = 0f; t = Clamp01(f / e); }
    else {
      float c = Dot(d1, r);
      if (e <= eps) { t = 0f; s = Clamp01(-c / a); }
      else {
        float b = Dot(d1, d2), denom = a * e - b * b;
        s = denom > eps ? Clamp01((b * f - c * e) / denom) : 0f;
        t = (b * s + f) / e;
        if (t < 0f) { t = 0f; s = Clamp01(-c / a); } else if (t > 1f) { t = 1f; s = Clamp01((b - c) / a); }
      }
    }
    Vector3 w = (p1 + d1 * s) - (p2 + d2 * t);
    return Dot(w, w);
  }

  static Vector3 ToBox(Vector3 p, Collider bx) { Vector3 d = p - bx.c; return new Vector3(Dot(d, bx.ax), Dot(d, bx.ay), Dot(d, bx.az)); }
  static float PointBoxDistSq(Vector3 p, Vector3 h) {
    float dx = Math.Max(Math.Abs(p.x) - h.x, 0f), dy = Math.Max(Math.Abs(p.y) - h.y, 0f), dz = Math.Max(Math.Abs(p.z) - h.z, 0f);
    return dx * dx + dy * dy + dz * dz;
  }
  // the distance from a box is convex along the segment, so a ternary search finds the minimum
  static float SegBoxDistSq(Vector3 a, Vector3 b, Collider bx) {
    Vector3 p = ToBox(a, bx), q = ToBox(b, bx), d = q - p;
    if (Dot(d, d) < 1e-10f) return PointBoxDistSq(p, bx.h);
    float lo = 0f, hi = 1f;
    for (int i = 0; i < 40 && hi - lo > 1e-5f; i++) {
      float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
      if (PointBoxDistSq(p + d * m1, bx.h) <= PointBoxDistSq(p + d * m2, bx.h)) hi = m2; else lo = m1;
    }
    return PointBoxDistSq(p + d * ((lo + hi) / 2f), bx.h);
  }

  // entry distance along the unit direction d, or -1 (miss, or origin inside)
  static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r) {
    Vector3 m = o - c; float b = Dot(m, d), q = Dot(m, m) - r * r;
    if (q > 0f && b > 0f) return -1f;
    float disc = b * b - q;
    return disc < 0f ? -1f : -b - (float)Math.Sqrt(disc);
  }
  static float RayCapsule(Vector3 o, Vector3 d, Vector3 a, Vector3 b, float r) {
    if (SegSegDistSq(o, o, a, b) <= r * r) return -1f;
    float best = float.PositiveInfinity, t;
    if ((t = RaySphere(o, d, a, r)) >= 0f) best = t;
    if ((t = RaySphere(o, d, b, r)) >= 0f && t < best) best = t;
    Vector3 ab = b - a, ao = o - a; float L2 = Dot(ab, ab);
    if (L2 > 1e-10f) {
      float abd = Dot(ab, d), abao = Dot(ab, ao), A = L2 - abd * abd;
      float B = L2 * Dot(ao, d) - abao * abd, C = L2 * Dot(ao, ao) - abao * abao - r * r * L2, disc = B * B - A * C;
      if (A > 1e-10f && disc >= 0f) {
        t = (-B - (float)Math.Sqrt(disc)) / A; float y = abao + t * abd;
        if (t >= 0f && y >= 0f && y <= L2 && t < best) best = t;
      }
    }
    return float.IsPositiveInfinity(best) ? -1f : best;
  }
  static float RayBox(Vector3 o, Vector3 d, Collider bx) {
    Vector3 p = ToBox(o, bx), h = bx.h;
    if (Math.Abs(p.x) <= h.x && Math.Abs(p.y) <= h.y && Math.Abs(p.z) <= h.z) return -1f;
    float tmin = 0f, tmax = float.PositiveInfinity;
    return Slab(p.x, Dot(d, bx.ax), h.x, ref tmin, ref tmax) && Slab(p.y, Dot(d, bx.ay), h.y, ref tmin, ref tmax)
        && Slab(p.z, Dot(d, bx.az), h.z, ref tmin, ref tmax) ? tmin : -1f;
  }
  static bool Slab(float p, float d, float h, ref float tmin, ref float tmax) {
    if (Math.Abs(d) < 1e-9f) return Math.Abs(p) <= h;
    float t1 = (-h - p) / d, t2 = (h - p) / d;
    if (t1 > t2) (t1, t2) = (t2, t1);
    tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
    return tmin <= tmax;
  }
}
}
