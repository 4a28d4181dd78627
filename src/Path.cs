using UnityEngine;

/// <summary>
/// Marks a path image named "Path<a>-<b>"; CreatePath enables the Image of the level's paths.
/// </summary>
public class Path : MonoBehaviour
{
}
