/*
 * Searches a transform's descendants for a name depth-first, checking direct children before
 * recursing into each child, and returns null when none matches.
 */
using UnityEngine;

public static class FindDeepChildTransform
{
    public static Transform FindChildTransform(this Transform parentTransform, string name)
    {
        Transform result = parentTransform.Find(name);
        if (result != null)
            return result;

        foreach (Transform child in parentTransform)
        {
            result = child.FindChildTransform(name);
            if (result != null)
                return result;
        }

        return null;
    }
}
