// Stand-in for Unity's player loop: the scene's objects, Instantiate and Destroy, the messages
// (Awake, Start, FixedUpdate, Update, invokes, SendMessage, contacts) and the fixed step of
// 0.02 s. The host (the Sandbox, the tests) makes prefabs with Prefab and runs frames with Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Repeat { public string method; public float next, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<(GameObject obj, float at)> dying = new List<(GameObject, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static int steps;

        /// <summary>A GameObject kept out of the scene, for Instantiate to copy.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { prefab = true };

        /// <summary>One fixed step: Starts, FixedUpdate, contacts, Update, invokes, destroys.</summary>
        public static void Step()
        {
            Time.time = ++steps * Time.deltaTime;
            foreach (MonoBehaviour b in starting.ToList())
            {
                if (!b.destroyed && b.gameObject.InScene && !b.gameObject.activeInHierarchy) continue;
                starting.Remove(b);
                if (b.destroyed || !b.gameObject.InScene) continue;
                b.started = true;
                Call(b, "Start", null);
            }
            // Exactly one FixedUpdate runs before each Update, unlike Unity, where the number per
            // frame varies with frame time.
            foreach (MonoBehaviour b in Running()) Call(b, "FixedUpdate", null);
            // Only enter messages are sent, so a pair that stays overlapping gets nothing more and
            // a pair that parts gets no exit message, unlike Unity, which also sends Stay2D and
            // Exit2D messages.
            Contacts();
            foreach (MonoBehaviour b in Running()) Call(b, "Update", null);
            foreach (MonoBehaviour b in Running())
            {
                foreach (Repeat r in b.repeats.ToList())
                {
                    for (; r.next <= Time.time + 0.0001f; r.next += r.rate) Call(b, r.method, null);
                }
            }
            foreach (var d in dying.Where(d => d.at <= Time.time + 0.0001f).ToList())
            {
                dying.Remove(d);
                Kill(d.obj);
            }
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.InScene);

        static List<MonoBehaviour> Running() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.started && b.enabled).ToList();

        internal static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        /// <summary>A component comes into the scene: Awake now, Start at the next step.</summary>
        internal static void Arrive(Component c)
        {
            if (!(c is MonoBehaviour b)) return;
            // Awake runs here even when the GameObject is inactive, unlike Unity, which waits
            // until the object is first active.
            Call(b, "Awake", null);
            starting.Add(b);
        }

        internal static void Message(GameObject g, string name, object value)
        {
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Call(b, name, value);
        }

        static void Call(MonoBehaviour b, string name, object value)
        {
            if (!methods.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                m = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(b.GetType(), name)] = m;
            }
            m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }

        static void Contacts()
        {
            List<Collider2D> cols = Colliders();
            var now = new HashSet<(int, int)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    // Any two enabled colliders under different roots can touch without a
                    // Rigidbody2D, unlike Unity, which needs a Rigidbody2D on one side for these
                    // messages.
                    if (a.transform.root == b.transform.root || !a.Overlaps(b)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    if (touching.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a.gameObject, "OnTriggerEnter2D", b);
                        Message(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Message(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                        Message(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
                    }
                }
            }
            touching = now;
        }

        internal static void Destroy(GameObject obj, float t)
        {
            if (!(obj is null)) dying.Add((obj, Time.time + t));
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            for (int i = g.transform.childCount - 1; i >= 0; i--) Kill(g.transform.GetChild(i).gameObject);
            g.transform.SetParent(null);
            g.destroyed = true;
            // No OnDisable or OnDestroy message is sent, unlike Unity, which calls OnDestroy on
            // the scripts of a destroyed object.
            foreach (Component c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        /// <summary>The scene's objects go; prefabs stay.</summary>
        internal static void Clear()
        {
            foreach (GameObject g in Live().Where(g => g.transform.parent == null).ToList()) Kill(g);
            touching.Clear();
        }

        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var trees = new List<(GameObject from, GameObject to)>();
            GameObject root = CopyTree(original, null, map, trees);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = position;
            root.transform.angle = 0;

            var made = new List<(Component from, Component to)>();
            foreach (var (from, to) in trees)
            {
                foreach (Component c in from.components.Where(c => !(c is Transform)))
                {
                    var n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = to;
                    to.components.Add(n);
                    map[c] = n;
                    made.Add((c, n));
                }
            }
            foreach (var (from, to) in made)
            {
                for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Private fields are copied too, unlike Unity, which copies only
                        // serialized fields.
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
                to.OnCloned();
            }
            foreach (var (_, to) in made) Arrive(to);
            return root;
        }

        static GameObject CopyTree(GameObject from, Transform parent, Dictionary<object, object> map, List<(GameObject, GameObject)> trees)
        {
            var to = new GameObject(from.name) { tag = from.tag };
            to.SetActive(from.activeSelf);
            to.transform.SetParent(parent);
            to.transform.localPosition = from.transform.localPosition;
            to.transform.localScale = from.transform.localScale;
            to.transform.angle = from.transform.angle;
            map[from] = to;
            map[from.transform] = to.transform;
            trees.Add((from, to));
            for (int i = 0; i < from.transform.childCount; i++) CopyTree(from.transform.GetChild(i).gameObject, to.transform, map, trees);
            return to;
        }

        /// <summary>A reference into the copied tree points at the copy; lists and arrays are new copies.</summary>
        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object c)) return c;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Remap(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }
    }
}
