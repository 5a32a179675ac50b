// Stand-in for UnityEngine.UI (Graphic, Text, Image, Selectable, ColorBlock, Button, Toggle, Mask, ScrollRect, Canvas) and
// UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>). Nothing is drawn; clicks come from EventSystem.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events {

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

// Persistent listeners (HOST EXTRA AddPersistentListener; the scene file's listeners) survive Instantiate with their
// targets remapped; runtime listeners (AddListener) are dropped by it. Invoke runs persistent ones first, like Unity.
public abstract class UnityEventBase : IEngineCopy {
  sealed class Call { public Object target; public string method; public object[] args; public MethodInfo info; }
  List<Call> persistent = new List<Call>();
  private protected List<Delegate> runtime = new List<Delegate>();

  private protected virtual Type ArgType => null;

  public void AddPersistentListener(Object target, string methodName, params object[] args) {
    var c = new Call { target = target, method = methodName, args = args ?? Array.Empty<object>() };
    c.info = Find(target.GetType(), c, ArgType) ?? throw new MissingMethodException(target.GetType().Name, methodName);
    persistent.Add(c);
  }

  // arg (the event's argument) is passed when a persistent call has no args of its own and its method takes one
  private protected void InvokePersistent(object arg) {
    foreach (Call c in persistent.ToArray()) {
      if (c.target == null) continue;   // destroyed target: skipped like Unity
      MethodInfo m = c.info;
      object[] a = c.args.Length > 0 ? c.args : m.GetParameters().Length == 1 ? new[] { arg } : null;
      m.Invoke(m.IsStatic ? null : c.target, BindingFlags.DoNotWrapExceptions, null, a, null);
    }
  }

  static MethodInfo Find(Type type, Call c, Type argType) {
    const BindingFlags F = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    bool Fits(MethodInfo m, int n) {
      ParameterInfo[] ps = m.GetParameters();
      if (m.Name != c.method || ps.Length != n) return false;
      if (c.args.Length == 0) return n == 0 || ps[0].ParameterType.IsAssignableFrom(argType);
      for (int i = 0; i < n; i++)
        if (c.args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(c.args[i])) return false;
      return true;
    }
    for (int pass = 0; pass < 2; pass++) {   // with no args: a method taking the event's argument first, then one taking none
      int n = c.args.Length > 0 ? c.args.Length : argType != null && pass == 0 ? 1 : 0;
      for (Type t = type; t != null; t = t.BaseType) {
        MethodInfo m = t.GetMethods(F).FirstOrDefault(x => Fits(x, n));
        if (m != null) return m;
      }
      if (c.args.Length > 0 || argType == null) break;
    }
    return null;
  }

  public object Copy(Dictionary<Object, Object> map) {
    var e = (UnityEventBase)MemberwiseClone();
    object Remap(object o) => o is Object u && map.TryGetValue(u, out Object v) ? v : o;
    e.persistent = persistent.Select(c => new Call { target = (Object)Remap(c.target), method = c.method, args = c.args.Select(Remap).ToArray(), info = c.info }).ToList();
    e.runtime = new List<Delegate>();
    return e;
  }
}

public class UnityEvent : UnityEventBase {
  public void AddListener(UnityAction call) => runtime.Add(call);
  public void Invoke() {
    InvokePersistent(null);
    foreach (Delegate d in runtime.ToArray()) ((UnityAction)d)();
  }
}

public class UnityEvent<T0> : UnityEventBase {
  private protected override Type ArgType => typeof(T0);
  public void AddListener(UnityAction<T0> call) => runtime.Add(call);
  public void Invoke(T0 arg0) {
    InvokePersistent(arg0);
    foreach (Delegate d in runtime.ToArray()) ((UnityAction<T0>)d)(arg0);
  }
}
}

namespace UnityEngine.UI {

public abstract class Graphic : MonoBehaviour {
  public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
  public bool raycastTarget { get; set; } = true;
}

public class Text : Graphic {
  public string text { get; set; } = "";
}

public class Image : Graphic {
  float fill = 1f;
  public Sprite sprite { get; set; }
  public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0f, 1f); }
}

public struct ColorBlock {
  public Color disabledColor { get; set; }
}

// Pointer handlers only drive Unity's colour transition, which isn't modelled; they are virtual so scripts can forward to them.
public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler {
  public bool interactable { get; set; } = true;
  public ColorBlock colors { get; set; } = new ColorBlock { disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
  public virtual void OnPointerDown(PointerEventData eventData) {}
  public virtual void OnPointerUp(PointerEventData eventData) {}
  public virtual void OnPointerEnter(PointerEventData eventData) {}
  public virtual void OnPointerExit(PointerEventData eventData) {}
}

public class Button : Selectable, IPointerClickHandler {
  public class ButtonClickedEvent : UnityEvent {}
  public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
  public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) onClick.Invoke(); }
}

public class Toggle : Selectable, IPointerClickHandler {
  public class ToggleEvent : UnityEvent<bool> {}
  public ToggleEvent onValueChanged = new ToggleEvent();
  bool on;
  public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
  public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
}

public class Mask : MonoBehaviour {}   // clips EventSystem raycasts to its rect while active and enabled

public class ScrollRect : MonoBehaviour {}   // a drag that starts on it cancels the pending click (see EventSystem)

public class Canvas : Behaviour {}
}
