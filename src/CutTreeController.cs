using UnityEngine;

public class CutTreeController : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        var capsuleCollider = GetComponent<CapsuleCollider>();
        // Multiplies the set radius by the x scale once at start; for example, 0.5 at scale 2
        // becomes 1.
        capsuleCollider.radius = transform.localScale.x * capsuleCollider.radius;
    }
}
