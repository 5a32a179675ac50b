// Stand-in for UnityEngine rendering and audio: Camera (projection maths only), Light, Renderer, MeshRenderer, Material,
// Sprite, AudioClip, AudioSource (Play prints "[sound] clip").
using System;

namespace UnityEngine {

public class Camera : Behaviour {
  float fov = 60f;
  public float fieldOfView { get => fov; set => fov = Math.Clamp(value, 1e-5f, 179f); }   // vertical, degrees
  public bool orthographic { get; set; }
  public float orthographicSize { get; set; } = 5f;
  public float nearClipPlane { get; set; } = 0.3f;

  // pixels per world unit at depth 1 (perspective) or per unit (orthographic), full-screen viewport
  float Scale() => orthographic ? Screen.height / 2f / orthographicSize
                                : Screen.height / 2f / (float)Math.Tan(fov * Math.PI / 360.0);

  // x, y in pixels from the bottom left; z = depth along the camera's forward axis
  public Vector3 WorldToScreenPoint(Vector3 position) {
    Transform t = transform; Vector3 d = position - t.position;
    float x = Physics.Dot(d, t.right), y = Physics.Dot(d, t.up), z = Physics.Dot(d, t.forward), k = Scale();
    if (!orthographic) k /= z;
    return new Vector3(Screen.width / 2f + x * k, Screen.height / 2f + y * k, z);
  }

  // ray from the near clip plane through the pixel
  public Ray ScreenPointToRay(Vector3 pos) {
    Transform t = transform; float k = Scale();
    float x = (pos.x - Screen.width / 2f) / k, y = (pos.y - Screen.height / 2f) / k;
    Vector3 side = t.right * x + t.up * y;
    if (orthographic) return new Ray(t.position + side + t.forward * nearClipPlane, t.forward);
    Vector3 dir = t.forward + side;
    return new Ray(t.position + dir * nearClipPlane, dir.normalized);
  }
}

public class Light : Behaviour {
  public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
}

public class Material : Object {
  public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
  public Vector2 mainTextureOffset { get; set; }
  internal Renderer owner;
  public Material() {}   // HOST EXTRA (Unity needs a Shader)
  public Material(Material source) { name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset; }
}

public class Renderer : Component {
  public bool enabled { get; set; } = true;
  Material mat;
  // Like Unity, reading .material gives this renderer its own copy ("(Instance)") of a material it doesn't own yet.
  public Material material {
    get {
      if (mat == null) mat = new Material { owner = this };
      else if (!ReferenceEquals(mat.owner, this)) mat = new Material(mat) { name = mat.name + " (Instance)", owner = this };
      return mat;
    }
    set => mat = value;
  }
  public Material sharedMaterial { get => mat; set => mat = value; }
}

public class MeshRenderer : Renderer {}

public class Sprite : Object {}

public class AudioClip : Object {}

public class AudioSource : Behaviour {
  public AudioClip clip { get; set; }
  // Unity plays nothing for a disabled/inactive source or a missing clip.
  public void Play() { if (clip != null && isActiveAndEnabled) Engine.Log("[sound] " + clip.name); }
}
}
