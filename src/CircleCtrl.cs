/*
 * Activates this object's first child, which must exist.
 */
using UnityEngine;

public class CircleCtrl : MonoBehaviour
{
    private void EnableDash() {
        Transform child = transform.GetChild(0);
        child.gameObject.SetActive(true);
    }
}
