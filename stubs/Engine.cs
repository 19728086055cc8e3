// Stand-in for the Unity engine's player loop, the host's side: scenes are builders registered by
// index; each frame runs Start, FixedUpdate and the physics step, then Update, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static bool quit;
        internal static int? pending;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;

        /// <summary>
        /// Each frame runs exactly one FixedUpdate and one physics step, where Unity runs as many
        /// fixed steps as real time calls for, possibly none or several.
        /// </summary>
        public static void Frame()
        {
            if (pending is int scene)
            {
                pending = null;
                objects.Clear();
                contacts.Clear();
                Time.timeSinceLevelLoad = 0;
                building = true;
                scenes[scene]();
                building = false;
                foreach (var b in Behaviours()) Awake(b);
            }
            foreach (var b in Behaviours())
            {
                Awake(b);
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                Each("FixedUpdate");
                Step();
            }
            Each("Update");
            Time.timeSinceLevelLoad += Time.deltaTime;
            Input.pressed.Clear();
        }

        // The behaviours of active objects, in the whole scene or in the given ones.
        public static MonoBehaviour[] Behaviours(IEnumerable<GameObject> among = null)
        {
            return (among ?? objects).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        // An object and all that stands under it.
        internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g);

        internal static Collider[] Colliders() => objects.SelectMany(g => g.components.OfType<Collider>()).ToArray();

        internal static void Awake(MonoBehaviour b)
        {
            if (!building && !b.awoken && b.gameObject.activeInHierarchy)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
        }

        internal static void Remove(GameObject g)
        {
            foreach (var o in Tree(g).ToArray()) objects.Remove(o);
        }

        static void Each(string method)
        {
            foreach (var b in Behaviours())
            {
                if (b.started && b.gameObject.activeInHierarchy) Call(b, method);
            }
        }

        static MethodInfo Method(Component b, string name)
        {
            var key = (b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                methods[key] = m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return m;
        }

        static void Call(Component b, string name, params object[] args)
        {
            Method(b, name)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        // Each active Rigidbody moves by its velocity; OnCollisionEnter is called when its collider
        // starts to overlap another active collider.
        static void Step()
        {
            var colliders = Colliders();
            // Unlike Unity's physics, a body here feels no gravity, mass or push-back and only
            // moves by its velocity; OnCollisionEnter goes only to behaviours on the moving body,
            // where Unity sends it to the objects of both colliders.
            foreach (var rb in objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null).ToArray())
            {
                rb.transform.position += rb.velocity * 0.02f;
                var own = rb.GetComponent<Collider>();
                var hit = rb.gameObject.components.OfType<MonoBehaviour>().Where(b => Method(b, "OnCollisionEnter") != null).ToArray();
                if (own == null || hit.Length == 0) continue;
                foreach (var other in colliders.Where(c => c.gameObject != rb.gameObject))
                {
                    if (!other.gameObject.activeInHierarchy || other.Outside(own.transform.position, own.HalfExtents).magnitude > 0)
                    {
                        contacts.Remove((own, other));
                    }
                    else if (contacts.Add((own, other)))
                    {
                        foreach (var b in hit) Call(b, "OnCollisionEnter", new Collision { gameObject = other.gameObject });
                    }
                }
            }
        }

        // The text screen: each active object's Text, Image and Toggle, and each active Rigidbody.
        public static string Show()
        {
            var s = new StringBuilder();
            foreach (var g in objects.Where(g => g.activeInHierarchy))
            {
                foreach (var c in g.components)
                {
                    string v = c switch
                    {
                        UI.Text t => "text " + t.text,
                        UI.Image i => $"image {i.sprite?.name} fill {i.fillAmount:0.##} color {i.color.r:0.##} {i.color.g:0.##} {i.color.b:0.##}",
                        UI.Toggle t => "toggle " + (t.isOn ? "on" : "off"),
                        Rigidbody r => $"at {r.transform.position} heading {r.transform.eulerAngles.y:0}",
                        _ => null
                    };
                    if (v != null) s.AppendLine(g.name + ": " + v);
                }
            }
            return s.ToString();
        }
    }
}
