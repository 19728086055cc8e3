// Stand-in for the Unity engine: the objects, math, input, time, resources, audio, physics, UI,
// PlayerPrefs and WWW that the game's scripts call, and no more. Engine.cs holds the player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static Object Instantiate(Object original)
        {
            var o = (GameObject)original;
            var g = Clone(o, null);
            g.transform.position = o.transform.position;
            g.transform.rotation = o.transform.rotation;
            foreach (var b in Engine.Behaviours(Engine.Tree(g))) Engine.Awake(b);
            return g;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var g = (GameObject)Instantiate(original);
            g.transform.position = position;
            g.transform.rotation = rotation;
            return g;
        }

        static GameObject Clone(GameObject o, Transform parent)
        {
            var g = new GameObject(parent == null ? o.name + "(Clone)" : o.name) { activeSelf = o.activeSelf };
            g.transform.parent = parent;
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            foreach (var c in o.components.Skip(1)) g.components.Add(c.Copy(g));
            foreach (var child in o.transform.children) Clone(child.gameObject, g.transform);
            return g;
        }

        /// <summary>
        /// Unity destroys an object after the current frame's updates and also accepts a component;
        /// here a GameObject is deactivated and dropped at once, and any other argument fails the
        /// cast.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var g = (GameObject)obj;
            g.SetActive(false);
            g.transform.parent = null;
            Engine.Remove(g);
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            return Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal override Component Copy(GameObject owner)
        {
            var b = (MonoBehaviour)base.Copy(owner);
            b.awoken = b.started = false;
            return b;
        }
    }

    public class Transform : Component
    {
        Transform p;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => p;
            set
            {
                var pos = position;
                var rot = rotation;
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
                position = pos;
                rotation = rot;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 position
        {
            // Parent scale is ignored, where Unity scales a child's local position by its parents'
            // localScale.
            get => p == null ? localPosition : p.position + p.rotation * localPosition;
            set => localPosition = p == null ? value : Quaternion.Inverse(p.rotation) * (value - p.position);
        }

        public Quaternion rotation
        {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;

        public void LookAt(Transform target)
        {
            var d = target.position - position;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg, MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation) { position += rotation * translation; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        /// <summary>
        /// A zero vector gives NaN components here; Unity returns a zero vector for one too short
        /// to normalize.
        /// </summary>
        public Vector3 normalized => this / magnitude;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        internal static Vector3 Abs(Vector3 a) => new Vector3(MathF.Abs(a.x), MathF.Abs(a.y), MathF.Abs(a.z));

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        internal static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var a = axis.normalized * MathF.Sin(angle * Mathf.Deg2Rad / 2);
            return new Quaternion(a.x, a.y, a.z, MathF.Cos(angle * Mathf.Deg2Rad / 2));
        }

        internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        // Degrees, applied about z, then x, then y, as Unity does.
        public static Quaternion Euler(float x, float y, float z) => AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        // Each angle in 0..360.
        public Vector3 eulerAngles
        {
            get
            {
                var e = new Vector3(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1)),
                    MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y)),
                    MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))) * Mathf.Rad2Deg;
                return new Vector3((e.x + 360) % 360, (e.y + 360) % 360, (e.z + 360) % 360);
            }
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Min(float a, float b) => MathF.Min(a, b);
        public static float Max(float a, float b) => MathF.Max(a, b);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float MoveTowards(float current, float target, float maxDelta) => current + Math.Clamp(target - current, -maxDelta, maxDelta);
        public static float DeltaAngle(float current, float target) => ((target - current) % 360 + 540) % 360 - 180;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float timeSinceLevelLoad;
        // Each frame is one fixed step of 0.02 s, scaled.
        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode { Escape }

    // The host sets what the player does; a key press lasts one frame.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;
        public static bool pointerHeld;

        public static void Press(KeyCode key) { pressed.Add(key); }
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// An axis never set gives 0 here; Unity throws ArgumentException for an axis name not
        /// defined in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
        public static bool GetMouseButton(int button) => button == 0 && pointerHeld;
    }

    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }
    public static class QualitySettings { public static int vSyncCount; }

    public static class Application
    {
        public static int targetFrameRate;
        public static string bundleIdentifier = "com.example.drivinggame";
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
        public static void Quit() { Console.WriteLine("Application.Quit"); Engine.quit = true; }
    }

    // Finds Resources/PATH.* beside the build: a sound file gives an AudioClip, an image a Sprite.
    public static class Resources
    {
        /// <summary>
        /// Reads files on disk, not assets built into the game: any file but .wav gives a Sprite,
        /// where Unity's untyped Load gives an image's Texture2D, and Load of T returns null when
        /// the file kind does not match T.
        /// </summary>
        public static Object Load(string path)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            Object asset = Path.GetExtension(file) == ".wav" ? new AudioClip() : new Sprite();
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Camera : Component { }
    public class Canvas : Component { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the flag changes: no sound plays, and isPlaying stays true until Pause, where Unity
        /// turns it false when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
    }

    // A box, centred on its object and turned with it.
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get
            {
                var r = transform.rotation;
                return Vector3.Abs(r * new Vector3(size.x / 2, 0, 0)) + Vector3.Abs(r * new Vector3(0, size.y / 2, 0)) + Vector3.Abs(r * new Vector3(0, 0, size.z / 2));
            }
        }

        // How far the point lies outside the box on each axis.
        internal Vector3 Outside(Vector3 point, Vector3 grow)
        {
            var d = Vector3.Abs(point - transform.position) - HalfExtents - grow;
            return new Vector3(MathF.Max(d.x, 0), MathF.Max(d.y, 0), MathF.Max(d.z, 0));
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>
        /// Each box is tested by its axis-aligned bounds, so a turned box can be found from farther
        /// away than in Unity, which tests its exact shape.
        /// </summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Engine.Colliders().Where(c => c.gameObject.activeInHierarchy && c.Outside(position, Vector3.zero).magnitude <= radius).ToArray();
        }
    }

    // Kept in a file, so that what is saved outlasts a restart.
    public static class PlayerPrefs
    {
        public static string path = "playerprefs.txt";
        static Dictionary<string, string> prefs;
        static string loaded;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (loaded != path)
                {
                    loaded = path;
                    prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue) => Prefs.TryGetValue(key, out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Prefs.TryGetValue(key, out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Prefs[key] = value.ToString(CultureInfo.InvariantCulture); }
        /// <summary>
        /// Unity also saves PlayerPrefs by itself when the application quits; here only this call
        /// writes the file.
        /// </summary>
        public static void Save() { File.WriteAllLines(path, Prefs.Select(p => p.Key + "=" + p.Value)); }
    }

    // Downloads an http or file url at once; a download that fails never becomes done.
    public class WWW
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public bool isDone;
        public string text = "";

        /// <summary>
        /// The download blocks inside the constructor; Unity's WWW downloads in the background, and
        /// a failed one still becomes done, with its error set.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                text = uri.IsFile ? File.ReadAllText(uri.LocalPath) : http.GetStringAsync(uri).Result;
                isDone = true;
            }
            catch (Exception) { }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        float fill = 1;
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Toggle : Component
    {
        /// <summary>
        /// Setting isOn only changes the field; Unity's Toggle would also call its onValueChanged
        /// listeners.
        /// </summary>
        public bool isOn;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect before the next frame.
        public static void LoadScene(int sceneBuildIndex) { Engine.pending = sceneBuildIndex; }
    }
}
