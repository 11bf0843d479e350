// Stand-in for the Unity engine (not rebuilt): its frame loop, scene loading and log, driven by the Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static List<GameObject> Objects;
        public static Dictionary<string, Action> Scenes;
        public static bool Quitting;
        internal static bool building;
        internal static string pendingScene;
        internal static AsyncOperation loading;
        internal static MonoBehaviour running;
        internal static List<Object> doomed;
        internal static List<(MonoBehaviour owner, string method, float time)> invokes;
        static Dictionary<(Type, string), MethodInfo> methods;
        static TextWriter output;

        internal class Stopped : Exception { }

        /// <summary>A fresh start, as when the game is launched again: every static field of the scripts and
        /// stand-ins is cleared (what they keep is made again when first used), and the log goes to the given writer.</summary>
        public static void Reset(TextWriter log)
        {
            foreach (var type in typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            (Objects, Scenes, doomed, invokes, methods) = (new(), new(), new(), new(), new());
            Time.timeScale = 1;
            output = log;
        }

        public static void Log(string message)
        {
            output.WriteLine("[" + Time.time.ToString("0.00") + "] " + message);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime) && !Quitting; i++)
                Frame();
        }

        /// <summary>One frame in Unity's order: Start, FixedUpdate, Update, coroutines, Invokes, destroys, scene load.</summary>
        public static void Frame()
        {
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.timeScale > 0)
                Each("FixedUpdate");
            Each("Update");
            foreach (var b in Live().Where(b => b.started))
                foreach (var routine in b.coroutines.ToList())
                    if (b.coroutines.Contains(routine))
                        Step(b, routine);
            foreach (var i in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner)
                    Call(i.owner, i.method);
            }
            foreach (var o in doomed.ToList())
                Kill(o);
            doomed.Clear();
            if (loading != null)
            {
                // Progress rises a fixed 0.05 per frame and stops at 0.9, so a load takes about 18
                // frames before it can activate. In Unity, the pace follows the real loading work.
                loading.progress = Math.Min(0.9f, loading.progress + 0.05f);
                if (loading.progress >= 0.9f && loading.allowSceneActivation)
                {
                    loading.progress = 1;
                    pendingScene = loading.scene;
                    loading = null;
                }
            }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        static List<MonoBehaviour> Live()
        {
            return Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
                .Where(b => b.enabled).ToList();
        }

        static void Each(string method)
        {
            foreach (var b in Live().Where(b => b.started))
                if (b.isActiveAndEnabled)
                    Call(b, method);
        }

        /// <summary>Calls a script's method by name, public or not; an exception is logged and the game goes on.</summary>
        public static object Call(Object target, string method, params object[] args)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return null;
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Log("exception in " + key.Item1.Name + "." + method + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
                return null;
            }
        }

        /// <summary>Runs a coroutine on to its next yield, unless what it waits for is not over.</summary>
        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.Current is YieldInstruction wait && wait.keepWaiting)
                return;
            var outer = running;
            running = owner;
            try
            {
                if (routine.MoveNext())
                    return;
            }
            catch (Stopped)
            {
            }
            catch (Exception e)
            {
                Log("exception in " + owner.GetType().Name + " coroutine: " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                running = outer;
            }
            owner.coroutines.Remove(routine);
        }

        /// <summary>Loads a scene: every object not kept by DontDestroyOnLoad goes, the scene's builder runs, then Awake.</summary>
        public static void Load(string scene)
        {
            foreach (var go in Objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                Kill(go);
            building = true;
            Scenes[scene]();
            building = false;
            Log("scene loaded: " + scene);
            foreach (var go in Objects.Where(o => o.transform.parent == null).ToList())
                Wake(go);
        }

        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            // Only Awake is called here; Unity calls OnEnable right after each Awake.
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var child in go.transform.children.ToList())
                Wake(child.gameObject);
        }

        /// <summary>
        /// No OnDisable or OnDestroy is called on the scripts removed here, where Unity calls them.
        /// </summary>
        static void Kill(Object o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            foreach (var child in go.transform.children.ToList())
                Kill(child.gameObject);
            go.transform.parent?.children.Remove(go.transform);
            go.components.ForEach(k => k.destroyed = true);
            Objects.Remove(go);
        }

        internal static GameObject Copy(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name + (parent == null ? "(Clone)" : "")) { tag = source.tag, active = source.active };
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var child in source.transform.children)
                Copy(child.gameObject, copy.transform);
            return copy;
        }
    }
}
