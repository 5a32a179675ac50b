/*
 * Finds a transform by name anywhere below a parent: it tries a direct Find first, then searches
 * each child's subtree in turn and returns the first match, or null if none is found.
 */
using UnityEngine;

public static class TransformExtension
{
    // Transformの再帰検索
    public static Transform FindChildByRecursive(this Transform aParent, string aName)
    {
        Transform t = aParent.Find(aName);
        if (t != null)
        {
            return t;
        }

        // Hierarchyの配下をFor-each
        foreach (Transform tf in aParent)
        {
            t = FindChildByRecursive(tf, aName); // 再帰呼出し
            if (t != null)
            {
                return t;
            }
        }

        return null;
    }
}
