using UnityEngine;

/// <summary>
/// Marks the mobile crane's hook, so that the camera can be put on it.
/// </summary>
public class Hook : MonoBehaviour {
}
