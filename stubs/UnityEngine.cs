// Stand-in for the Unity engine: it is not rebuilt. This runs the game's scripts as Unity would —
// objects, components, Awake/Start/Update, coroutines, scenes, PlayerPrefs — and draws nothing;
// Engine lets a host drive the frames and read the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        // As in Unity, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destruction takes effect at once here and reaches no child objects, while Unity delays
        /// it until after the current Update loop and also destroys a destroyed GameObject's
        /// children.
        /// </summary>
        public static void Destroy(Object o)
        {
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject g)
            {
                Engine.objects.Remove(g);
                g.components.ForEach(k => k.destroyed = true);
            }
        }

        /// <summary>
        /// Any object is kept here, child or not, whereas Unity applies DontDestroyOnLoad only to
        /// root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            if (!components.Any(typeof(Transform).IsAssignableFrom)) AddComponent<Transform>();
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform => GetComponent<Transform>();
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity, which calls them when a
        /// behaviour's object is activated or deactivated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            // Awake runs at once here even when the object is inactive, where Unity holds it back
            // until the object first becomes active.
            Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        // What the screen shows of this component, if anything.
        internal virtual string Show() => null;
    }

    public class Transform : Component
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent;

        internal override string Show() => $"scale {localScale.x:0.00}";
    }

    public class RectTransform : Transform { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);

        internal override string Show() => $"color {color}";
    }

    public class Sprite : Object { }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the named IEnumerator method of this behaviour as a coroutine, up to its first yield.
        public void StartCoroutine(string methodName)
        {
            var routine = new Engine.Routine { owner = this, steps = (IEnumerator)Engine.Call(this, methodName) };
            Engine.routines.Add(routine);
            routine.Step();
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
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
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color operator /(Color c, float d) => new Color(c.r / d, c.g / d, c.b / d, c.a / d);

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// NextDouble is below 1, so max is never returned here, unlike Unity's float Range, which
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame lasts a fixed 1/60 s in this stub, where Unity measures each frame's real
        /// length.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    // Kept in a file beside the program, as a phone keeps them between runs.
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Resources
    {
        // Loads the file shipped under Resources/ beside the program; null when there is none.
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0 ? new T { name = path } : null;
        }
    }

    public static class Social
    {
        internal static SocialPlatforms.ISocialPlatform Active;

        public static SocialPlatforms.ILocalUser localUser => Active.localUser;

        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    // The host's side of the engine: scenes, frames and the screen.
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float until;

            public void Step()
            {
                if (steps.MoveNext()) until = Time.time + ((steps.Current as WaitForSeconds)?.seconds ?? 0);
                else routines.Remove(this);
            }
        }

        // Calls a behaviour's method by name, private ones too, as Unity calls Awake, Start and Update.
        internal static object Call(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);

        // Registers how the scene of that name is built; SceneManager.LoadScene builds it.
        public static void AddScene(string name, Action build) => scenes[name] = build;

        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b != null)) Call(b, "Update");
            foreach (var r in routines.ToList())
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
                else if (Time.time >= r.until) r.Step();
            }
        }

        // Lets that many seconds of game time pass, in frames of 1/60 s.
        public static void Pass(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // The loaded scene's active objects, a line each, with what each shows.
        public static IEnumerable<string> Screen() => objects
            .Where(o => !o.kept && o.activeInHierarchy)
            .Select(o => string.Join(" ", new[] { o.name }.Concat(o.components.Select(c => c.Show()).Where(s => s != null))));
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;

        internal override string Show() => $"color {color}" + (sprite == null ? "" : " sprite " + sprite.name);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Drops the loaded scene's objects, all but the DontDestroyOnLoad ones, and builds the named scene.
        public static void LoadScene(string name)
        {
            // The scene switch happens at once, inside the caller's frame, where Unity completes a
            // LoadScene in the next frame.
            Engine.objects.Where(o => !o.kept).ToList().ForEach(Object.Destroy);
            Engine.scenes[name]();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    // The signed-in user of a social platform: Authenticate signs in and calls back true.
    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }
}
