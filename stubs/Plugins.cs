// Plain stand-ins for the store packages the scripts use (not rebuilt), with only the members they call:
// ControlFreak2 touch sticks (the Player sets the axes), the ootii and Standard Assets cameras, and the
// vehicle physics' controller, which only keeps whether the player may drive it.
using System.Collections.Generic;
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        static Dictionary<string, float> axes;

        public static float GetAxis(string name) => axes != null && axes.TryGetValue(name, out var v) ? v : 0;

        public static void SetAxis(string name, float value) => (axes ??= new Dictionary<string, float>())[name] = value;
    }
}

namespace com.ootii.Cameras
{
    public class CameraController : MonoBehaviour
    {
        public Transform Anchor;
    }
}

namespace UnityStandardAssets.Cameras
{
    public class FreeLookCam : MonoBehaviour
    {
        public float m_LookAngle;
        public Transform m_Target;

        public void SetTarget(Transform newTransform) => m_Target = newTransform;
    }

    public class ProtectCameraFromWallClip : MonoBehaviour
    {
        public float closestDistance;
    }
}

namespace UnityStandardAssets.Utility
{
    /// <summary>Holds the namespace that a script names; nothing in it is used.</summary>
    class Placeholder
    {
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}
