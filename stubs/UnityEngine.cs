// Stand-in for the Unity engine, not the engine: only the members that src/ calls, plus EngineHost,
// the host side that the example and the tests use to run a scene's frames. It keeps the engine's
// lifecycle (Awake, OnEnable, Start, Update, coroutines, OnGUI, OnDisable) and draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Takes effect at once and calls OnDisable but not OnDestroy, unlike Unity, which delays
    /// destruction to the end of the frame and also calls OnDestroy.
    /// </summary>
    public class Object
    {
        public string name;

        /// <summary>
        /// Gives a new object named after the original plus "(Clone)", with only its tag copied and
        /// the given position and rotation. Unity also copies every component and child. Here an
        /// original that is not a GameObject throws.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var prefab = (GameObject)original;
            var copy = new GameObject(prefab.name + "(Clone)");
            copy.tag = prefab.tag;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            var component = obj as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                EngineHost.Disable(component);
                return;
            }
            var gameObject = (GameObject)obj;
            if (!GameObject.scene.Remove(gameObject))
            {
                return;
            }
            gameObject.components.ForEach(EngineHost.Disable);
            gameObject.transform.children.ToList().ForEach(child => Destroy(child.gameObject));
            gameObject.transform.SetParent(null);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            EngineHost.Call(component, "Awake");
            EngineHost.Call(component, "OnEnable");
            return component;
        }

        T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Matches any object in the scene list by exact name. There is no inactive state here, and
        /// a name with '/' is not read as a path as it is in Unity.
        /// </summary>
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return scene.Where(g => g.tag == tag).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 position;
        public Quaternion rotation;
        Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Looks only at direct children by name, unlike Unity, which also takes a '/'-separated
        /// path.
        /// </summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal bool destroyed;

        public void StartCoroutine(string methodName)
        {
            EngineHost.StartRoutine(this, (IEnumerator)EngineHost.Call(this, methodName));
        }
    }

    public class MeshRenderer : Component { }

    public class MeshFilter : Component { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return MathF.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        // Rotates about Z, then X, then Y, as the engine does; angles in degrees.
        public static Quaternion Euler(Vector3 euler)
        {
            float h = MathF.PI / 360;
            float cx = MathF.Cos(euler.x * h), sx = MathF.Sin(euler.x * h);
            float cy = MathF.Cos(euler.y * h), sy = MathF.Sin(euler.y * h);
            float cz = MathF.Cos(euler.z * h), sz = MathF.Sin(euler.z * h);
            return new Quaternion
            {
                x = cy * sx * cz + sy * cx * sz,
                y = sy * cx * cz - cy * sx * sz,
                z = cy * cx * sz - sy * sx * cz,
                w = cy * cx * cz + sy * sx * sz
            };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            return generator.Next(minInclusive, maxExclusive);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 here, unlike Unity, where these follow the actual screen or
        /// window.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }
    }

    // Prefabs are Unity's text prefabs under Resources/ beside the program; only name and tag are read.
    public static class Resources
    {
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            if (!File.Exists(file))
            {
                return null;
            }
            var fields = File.ReadLines(file).Select(l => l.Trim().Split(": ", 2)).Where(f => f.Length == 2);
            var prefab = new GameObject(fields.First(f => f[0] == "m_Name")[1]);
            prefab.tag = fields.First(f => f[0] == "m_TagString")[1];
            // An asset, not an object of the scene.
            GameObject.scene.Remove(prefab);
            return prefab;
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static bool enabled = true;
        public static GUISkin skin { get; } = new GUISkin();
    }

    public class GUILayoutOption { }

    public static class GUILayout
    {
        // A button pressed through EngineHost.Press is taken by the next button drawn with its text,
        // which returns true unless GUI.enabled is false.
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            if (text != EngineHost.pressed)
            {
                return false;
            }
            EngineHost.pressed = null;
            return GUI.enabled;
        }

        public static void Label(string text, params GUILayoutOption[] options) { }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption();
        }

        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
        {
            func(id);
            return screenRect;
        }
    }

    // The host side: runs frames the way the engine's player loop does, presses buttons, and clears
    // the scene between runs.
    public static class EngineHost
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wakeAt;
        }

        static readonly List<Routine> routines = new List<Routine>();
        static double now;
        internal static string pressed;

        public static void Press(string buttonText)
        {
            pressed = buttonText;
        }

        // Start for new scripts, Update for all, coroutines whose wait has run out, then OnGUI twice.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            var scripts = GameObject.scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started && !s.destroyed))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var script in scripts.Where(s => !s.destroyed))
            {
                Call(script, "Update");
            }
            routines.Where(r => now >= r.wakeAt).ToList().ForEach(Advance);
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (var script in scripts.Where(s => !s.destroyed))
                {
                    GUI.enabled = true;
                    Call(script, "OnGUI");
                }
            }
        }

        public static void Reset()
        {
            GameObject.scene.ToList().ForEach(Object.Destroy);
            routines.Clear();
            now = 0;
            pressed = null;
        }

        internal static object Call(Component target, string method)
        {
            var found = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return found?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void Disable(Component component)
        {
            var script = component as MonoBehaviour;
            if (script != null && !script.destroyed)
            {
                script.destroyed = true;
                Call(script, "OnDisable");
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            if (routine.owner.destroyed || !routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.body.Current as WaitForSeconds;
            routine.wakeAt = now + (wait == null ? 0 : wait.seconds);
        }
    }
}
