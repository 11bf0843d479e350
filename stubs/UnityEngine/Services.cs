// Stand-in for the Unity engine (not rebuilt): time, log, application, saved ints, scenes, waits, and the
// components the scripts touch (audio, animation, rendering, physics, UI), which only keep their values or log.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// timeScale is a plain field that defaults to 0 here, whereas Unity's time scale starts at
        /// 1.
        /// </summary>
        public static float time, deltaTime, unscaledDeltaTime, timeScale;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
    }

    public static class Application
    {
        public static void OpenURL(string url) => Engine.Log("URL opened: " + url);

        public static void Quit()
        {
            Engine.Log("quit");
            Engine.Quitting = true;
        }

        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for the process here, whereas Unity's PlayerPrefs keep them
        /// between runs.
        /// </summary>
        static Dictionary<string, int> ints;

        public static int GetInt(string key, int defaultValue = 0) => ints != null && ints.TryGetValue(key, out var v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            (ints ??= new Dictionary<string, int>())[key] = value;
            Engine.Log("PlayerPrefs " + key + " = " + value);
        }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() => Engine.Log("busy indicator started");
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to) => Engine.Log("gizmo line " + from + " to " + to);

        public static void DrawWireSphere(Vector3 center, float radius) => Engine.Log("gizmo sphere " + center + " radius " + radius);
    }

    public class YieldInstruction
    {
        internal virtual bool keepWaiting => false;
    }

    /// <summary>Waits in scaled time, so it stalls while timeScale is 0.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        float until;

        /// <summary>
        /// The deadline is fixed when the object is built, so an instance yielded later or reused
        /// waits less; Unity times the wait from the yield.
        /// </summary>
        public WaitForSeconds(float seconds) => until = Time.time + seconds;

        internal override bool keepWaiting => Time.time < until;
    }

    /// <summary>Progress rises to 0.9 and waits there until allowSceneActivation.</summary>
    public class AsyncOperation
    {
        public float progress;
        public bool allowSceneActivation = true;
        internal string scene;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Engine.Log("sound played on " + name);

        /// <summary>
        /// The clip argument is ignored and only a play is logged, whereas Unity plays the given
        /// clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => Play();
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Animation : Behaviour
    {
        public void Play(string animation) => Engine.Log("animation played: " + animation);
    }

    public class Material : Object
    {
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string property, Vector2 offset) => offsets[property] = offset;

        public Vector2 GetTextureOffset(string property) => offsets.TryGetValue(property, out var v) ? v : new Vector2(0, 0);
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        public float drag;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject other) => gameObject = other;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.loading = new AsyncOperation { scene = sceneName };
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>Holds the namespace that a script names; nothing in it is used.</summary>
    class Placeholder
    {
    }
}
