// Stand-in for the Unity engine (UnityEngine): only the members that the game's scripts, the
// example and the tests call. It runs the scripts frame by frame on this machine; it draws
// nothing, detects no collisions (the host reports contacts) and prints what a device would
// play, open or log.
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
    /// The host's side of the frame loop: Step runs one frame, Clear empties the scene.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<string> captures = new List<string>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        static double time;

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public double due;
        }

        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = objects.Where(o => o.activeSelf)
                .SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            List<MonoBehaviour> fresh = behaviours.Where(b => !b.started).ToList();
            // Awake runs here, on the first frame after the component was added and just before
            // Start. Unity calls Awake during AddComponent on an active object.
            foreach (MonoBehaviour b in fresh) { Send(b, "Awake", null); }
            foreach (MonoBehaviour b in fresh) { b.started = true; Send(b, "Start", null); }
            foreach (MonoBehaviour b in behaviours.Where(b => b.gameObject.activeSelf)) { Send(b, "Update", null); }

            foreach (Routine r in routines.ToList())
            {
                if (r.frame < frame && time >= r.due - 1e-9 && !Advance(r)) { routines.Remove(r); }
            }

            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<Rigidbody2D>())
            {
                // Bodies keep a constant velocity with no gravity, drag or collision. Unity's
                // default 2D gravity would also pull a dynamic body downward.
                if (!body.isKinematic) { body.transform.position += (Vector3)(body.velocity * dt); }
            }

            // The renderer's part: a blank 1 × 1 PNG stands for the captured screen.
            foreach (string path in captures)
            {
                File.WriteAllBytes(path, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
            }
            captures.Clear();
        }

        public static void Clear()
        {
            objects.Clear();
            captures.Clear();
            routines.Clear();
            frame = 0;
            time = 0;
            // The frame rate here starts at 60 frames a second, whereas Unity's default of -1 sets
            // no target.
            Application.targetFrameRate = 60;
            Input.touches = new Touch[0];
            Social.Active = null;
        }

        internal static void Run(IEnumerator body)
        {
            Routine r = new Routine { body = body };
            if (Advance(r)) { routines.Add(r); }
        }

        static bool Advance(Routine r)
        {
            if (!r.body.MoveNext()) { return false; }
            r.frame = frame;
            r.due = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            return true;
        }

        /// <summary>A script's method by name, private ones too, as the engine finds its messages.</summary>
        internal static MethodInfo Method(object target, string methodName) =>
            target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        internal static void Send(Component c, string methodName, object value)
        {
            MethodInfo m = Method(c, methodName);
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public class GameObject
    {
        public string name;
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform => (Transform)components[0];

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>A Transform subtype, such as RectTransform, takes the place of the object's Transform.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            if (c is Transform && components.Count > 0) { components[0] = c; } else { components.Add(c); }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SendMessage(string methodName, object value)
        {
            // A component without the method is skipped silently. Unity by default logs an error
            // when no component on the object has the method.
            foreach (Component c in components.ToList()) { Engine.Send(c, methodName, value); }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Engine.Run((IEnumerator)Engine.Method(this, methodName).Invoke(this, null));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform { }

    public class Rigidbody2D : Component
    {
        bool kinematic;
        public Vector2 velocity;
        public bool freezeRotation;

        /// <summary>Turning kinematic stops the body.</summary>
        public bool isKinematic
        {
            get => kinematic;
            set { kinematic = value; if (value) { velocity = new Vector2(0, 0); } }
        }

        /// <summary>One fixed step of 0.02 s on a body of mass 1.</summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;
    }

    public class Collider2D : Component { }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;

        public Collision2D(GameObject other, Vector2 point)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
    }

    public static class Physics2D
    {
        // Nothing is detected in this stand-in, so there is nothing to ignore.
        public static void IgnoreLayerCollision(int layer1, int layer2) { }
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        public static Camera main => Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();

        /// <summary>A 720 × 1280 screen onto an orthographic view of half-height 5.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / 720 - 0.5f) * 10 * 720 / 1280, c.y + (p.y / 1280 - 0.5f) * 10, c.z + p.z);
        }
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
        public float startWidth;
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite
    {
        public string name;
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip
    {
        public string name;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine("sound: " + clip.name + " " + volumeScale.ToString(CultureInfo.InvariantCulture));
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>The host sets the touches of a frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Time
    {
        /// <summary>
        /// Each frame lasts a fixed 1 / targetFrameRate seconds, 1/60 by default, so 60 frames make
        /// one second. Unity instead measures the real duration of the last frame.
        /// </summary>
        public static float deltaTime => 1f / Application.targetFrameRate;
    }

    public static class Application
    {
        public static int targetFrameRate = 60;
        /// <summary>
        /// This is the working directory, so stored files land next to the running program. Unity
        /// gives a per-application folder that depends on the platform.
        /// </summary>
        public static string persistentDataPath => Directory.GetCurrentDirectory();
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    /// <summary>Kept in a file in persistentDataPath, so a second run reads what the first stored.</summary>
    public static class PlayerPrefs
    {
        static string Path => System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Load() => File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Load().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Load();
            values[key] = value;
            File.WriteAllLines(Path, values.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(Path);
    }

    public static class ScreenCapture
    {
        /// <summary>Written under persistentDataPath at the end of the frame.</summary>
        public static void CaptureScreenshot(string filename) => Engine.captures.Add(System.IO.Path.Combine(Application.persistentDataPath, filename));
    }

    /// <summary>The device's part of the Java bridge: each call is printed.</summary>
    public class AndroidJavaObject
    {
        internal string name;

        internal AndroidJavaObject() { }

        public AndroidJavaObject(string className, params object[] args)
        {
            name = className;
            Print("new " + className, args);
        }

        public void Call(string methodName, params object[] args) => Print(name + "." + methodName, args);
        public T Call<T>(string methodName, params object[] args) => Result<T>(name + "." + methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(name + "." + methodName, args);
        public T GetStatic<T>(string fieldName) => Result<T>(name + "." + fieldName, null);
        public override string ToString() => name;

        static T Result<T>(string call, object[] args)
        {
            if (args != null)
            {
                call = Print(call, args);
            }
            // No Java runs here, unlike Unity, which calls into the Java VM. A string result is
            // the printed call text itself and any other result is an object named by it, so
            // GetStatic on Intent yields "android.content.Intent.ACTION_SEND" and chained calls
            // print nested names.
            return (T)(typeof(T) == typeof(string) ? (object)call : new AndroidJavaObject { name = call });
        }

        static string Print(string call, object[] args)
        {
            call += "(" + string.Join(", ", args) + ")";
            Console.WriteLine("android: " + call);
            return call;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { name = className; }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
        public static Color operator *(Color c, float f) => new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        /// <summary>
        /// Prints RGB with three decimals and no alpha, whereas Unity's Color prints RGBA with the
        /// alpha included.
        /// </summary>
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGB({0:0.000}, {1:0.000}, {2:0.000})", r, g, b);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }
}
