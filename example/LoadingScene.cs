// The Loading scene: a camera, the background quad whose material SceneLoader turns black then white, and the canvas with
// the warning (hidden until the load starts) and the blinking loading text.
using UnityEngine;
using UnityEngine.UI;

namespace Example {
public static class LoadingScene {
    public static void Build() {
        new GameObject("Main Camera").AddComponent<Camera>();
        GameObject background = Kit.Obj("Background", null, new Vector3(0, 0, 10));
        MeshRenderer mesh = Kit.Renderer(background, "LoadingBackground");

        GameObject canvas = Kit.Ui("Canvas", null, 540, 960, 1080, 1920);
        canvas.AddComponent<Canvas>();
        GameObject warning = Kit.Ui("WarningText", canvas.transform, 540, 1100, 900, 500, active: false);
        Kit.Image(warning, "WarningEng", raycast: false);
        Kit.Localized(warning, "Warning");
        Text loading = Kit.Label("LoadingText", canvas.transform, 540, 300, 600, 100);

        var loader = new GameObject("SceneLoader").AddComponent<SceneLoader>();
        loader.material = mesh.sharedMaterial;
        loader.mesh = mesh;
        Kit.Set(loader, "warningText", warning);
        Kit.Set(loader, "loadingText", loading);
    }
}
}
