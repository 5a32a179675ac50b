// Stand-in for UnityEngine.EventSystems: EventSystem with a touch-style standalone input module driven by Input's mouse,
// the graphic raycaster (RaycastAll), pointer event data and handler interfaces, EventTrigger.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems {

public interface IEventSystemHandler {}
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

public class PointerEventData {
  public PointerEventData(EventSystem eventSystem) {}
  public Vector2 position { get; set; }
  public GameObject pointerEnter { get; set; }
  public GameObject pointerPress { get; set; }
  public List<GameObject> hovered = new List<GameObject>();
}

public struct RaycastResult {
  public GameObject gameObject { get; set; }
}

public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
  public virtual void OnPointerEnter(PointerEventData eventData) {}
  public virtual void OnPointerExit(PointerEventData eventData) {}
}

public class EventSystem : Behaviour {
  PointerEventData mouse;
  static EventSystem cached;
  static PointerEventData host;

  // The first active & enabled EventSystem in hierarchy order (looked up again once the cached one is gone or off).
  public static EventSystem current {
    get {
      if (cached != null && cached.isActiveAndEnabled) return cached;
      cached = null;
      foreach (GameObject go in Engine.All)
        if (go.activeInHierarchy)
          foreach (Component c in go.components)
            if (c is EventSystem e && e.enabled && !e.destroyed) return cached = e;
      return null;
    }
  }

  // Graphic raycaster: active raycastTarget Graphics on RectTransforms whose screen rect (position ± sizeDelta * lossyScale / 2,
  // rotation ignored) holds the point, clipped by enabled Masks above them; topmost (latest in hierarchy order) first.
  public void RaycastAll(PointerEventData eventDataPointer, List<RaycastResult> raycastResults) {
    raycastResults.Clear();
    Vector2 p = eventDataPointer.position;
    foreach (GameObject go in Engine.All) {
      if (!(go.transform is RectTransform) || !go.activeInHierarchy) continue;
      bool graphic = false;
      foreach (Component c in go.components)
        if (c is Graphic g && g.enabled && g.raycastTarget && !g.destroyed) { graphic = true; break; }
      if (!graphic || !Contains(go.transform, p)) continue;
      bool clipped = false;
      for (Transform t = go.transform; t != null && !clipped; t = t.parent)
        foreach (Component c in t.gameObject.components)
          if (c is Mask m && m.enabled && !Contains(t, p)) { clipped = true; break; }
      if (!clipped) raycastResults.Add(new RaycastResult { gameObject = go });
    }
    raycastResults.Reverse();
  }
  static bool Contains(Transform t, Vector2 p) {
    if (!(t is RectTransform rt)) return true;
    Vector3 c = rt.position, s = rt.lossyScale; Vector2 size = rt.sizeDelta;
    return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2f && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2f;
  }
  GameObject Over(Vector2 p) {
    var list = new List<RaycastResult>();
    RaycastAll(new PointerEventData(this) { position = p }, list);
    return list.Count > 0 ? list[0].gameObject : null;
  }

  // Standalone input module, touch style: while the button is held, enter/exit follow the object under the pointer;
  // press → enter + PointerDown; release → PointerUp, PointerClick (if released over the pressed handler) and exit.
  protected internal override void EarlyTick() {
    if (current != this) return;
    bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0), held = Input.GetMouseButton(0);
    if (!down && !up && !held) return;
    Vector3 m = Input.mousePosition;
    PointerEventData d = mouse ??= new PointerEventData(this);
    d.position = new Vector2(m.x, m.y);
    GameObject over = Over(d.position);
    if (down) Press(d, over);
    if (up) { Release(d, over, true); return; }
    EnterExit(d, over);
  }

  static void Press(PointerEventData d, GameObject go) {
    EnterExit(d, go);
    GameObject pressed = Handler<IPointerDownHandler>(go);
    Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(d));
    d.pointerPress = pressed ?? Handler<IPointerClickHandler>(go);
  }

  static void Release(PointerEventData d, GameObject go, bool click) {
    GameObject pressed = d.pointerPress;
    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(d));
    if (click && pressed != null && pressed == Handler<IPointerClickHandler>(go))
      Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(d));
    d.pointerPress = null;
    EnterExit(d, null);
  }

  // Unity's HandlePointerExitAndEnter: exit/enter go to every object of the parent chains below their common ancestor.
  static void EnterExit(PointerEventData d, GameObject target) {
    if (target == null || d.pointerEnter == null) {
      foreach (GameObject g in d.hovered.ToArray()) Execute<IPointerExitHandler>(g, h => h.OnPointerExit(d));
      d.hovered.Clear();
      if (target == null) { d.pointerEnter = null; return; }
    }
    if (d.pointerEnter == target) return;
    Transform common = null;
    if (d.pointerEnter != null) {
      for (Transform t = target.transform; t != null && common == null; t = t.parent)
        for (Transform u = d.pointerEnter.transform; u != null; u = u.parent) if (u == t) { common = t; break; }
      for (Transform t = d.pointerEnter.transform; t != null && t != common; t = t.parent) {
        Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(d));
        d.hovered.Remove(t.gameObject);
      }
    }
    d.pointerEnter = target;
    for (Transform t = target.transform; t != null && t != common; t = t.parent) {
      d.hovered.Add(t.gameObject);
      Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(d));
    }
  }

  // Unity's ExecuteEvents: only active & enabled Behaviours receive events.
  static bool Receives<T>(Component c) => c is T && !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);
  static GameObject Handler<T>(GameObject go) {
    for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
      foreach (Component c in t.gameObject.components) if (Receives<T>(c)) return t.gameObject;
    return null;
  }
  static void Execute<T>(GameObject go, Action<T> f) {
    if (go == null) return;
    foreach (Component c in go.components.ToArray()) if (Receives<T>(c)) f((T)(object)c);
  }

  // ---- HOST EXTRAS: deliver pointer events to an object directly (no raycast), Unity's order of events. ----
  // Each returns false (and does nothing) when the object is missing, destroyed or inactive.
  public static bool Press(GameObject go) {
    if (go == null || !go.activeInHierarchy) return false;
    host ??= new PointerEventData(current);
    if (host.pointerPress != null || host.pointerEnter != null) Release(host, go, false);
    Vector3 p = go.transform.position; host.position = new Vector2(p.x, p.y);
    Press(host, go);
    return true;
  }
  public static bool Release(GameObject go) {
    if (go == null || !go.activeInHierarchy) return false;
    host ??= new PointerEventData(current);
    if (host.pointerPress == null) host.pointerPress = Handler<IPointerUpHandler>(go);
    Release(host, go, false);
    return true;
  }
  // Press, then release with a click: Button.onClick (if interactable) or Toggle flip.
  public static bool Click(GameObject go) {
    if (!Press(go)) return false;
    host.pointerPress ??= Handler<IPointerClickHandler>(go);
    Release(host, go, true);
    return true;
  }
}
}
