/*
 * Destroys the GameObject it sits on once dest is invoked.
 */
using UnityEngine;

public class TouchEffectScript : MonoBehaviour
{
    void dest()
    {
        Destroy(gameObject);
    }
}
