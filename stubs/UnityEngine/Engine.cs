// Stand-in for the Unity player loop, not part of Unity's API: the host hands it the scenes in
// build order and runs frames; it sends the messages (Awake, OnEnable, Start, Update,
// OnLevelWasLoaded, OnCollisionEnter2D, OnDisable, OnDestroy), runs Invoke timers and
// coroutines in game time, loads scenes, and finds 2D circle collisions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> live = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        static bool buildingScene;
        internal static bool buildingPrefab;
        internal static double time;
        static long frame;

        /// <summary>The scenes in build order: name and the code that builds its objects.</summary>
        public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        public static int ActiveScene { get; private set; }

        /// <summary>Clears every object, timer and service stand-in, as a fresh start of the player; the device keeps its scheduled notifications.</summary>
        public static void Reset()
        {
            foreach (GameObject go in live) go.destroyed = true;
            live.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); loads.Clear(); pendingAwake.Clear();
            touching.Clear(); Scenes.Clear();
            time = 0; frame = 0; ActiveScene = -1;
            Time.deltaTime = 0f; Time.timeScale = 1f;
            Input.Clear();
            Application.quitRequested = false;
            AudioListener.volume = 1f;
            PlayerPrefs.Load();
            Advertisements.Advertisement.Reset();
            Analytics.Analytics.Events.Clear();
            VoxelBusters.NativePlugins.NPBinding.Reset();
        }

        /// <summary>Builds a prefab: its objects stay outside every scene and get no messages.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            buildingPrefab = true;
            try { return build(); } finally { buildingPrefab = false; }
        }

        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.held = Input.down = true;
        }

        public static void Release()
        {
            Input.held = false;
            Input.up = true;
        }

        public static void LoadScene(int index)
        {
            // Only top-level objects not marked with keep are destroyed. Children go with their
            // root.
            foreach (GameObject go in live.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(go);
            buildingScene = true;
            try { Scenes[index].Value(); } finally { buildingScene = false; }
            ActiveScene = index;
            List<MonoBehaviour> awake = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (MonoBehaviour mb in awake) Awaken(mb);
            foreach (MonoBehaviour mb in Behaviours()) Send(mb, "OnLevelWasLoaded", index);
        }

        internal static AsyncOperation LoadAsync(int index)
        {
            AsyncOperation op = new AsyncOperation(index);
            loads.Add(op);
            return op;
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            if (loads.Count > 0)
            {
                AsyncOperation op = loads[0];
                // The first queued load takes a fixed three frames here, with progress at 0.3, 0.6
                // and then 0.9, and activates on a later frame. Later loads wait until it
                // finishes. In Unity the pace follows the real load.
                if (op.progress < 0.9f)
                {
                    op.steps++;
                    op.progress = op.steps >= 3 ? 0.9f : op.steps * 0.3f;
                }
                else if (op.allowSceneActivation)
                {
                    loads.RemoveAt(0);
                    LoadScene(op.sceneIndex);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }

            IEnumerable<MonoBehaviour> behaviours;
            // Start reaches every new behaviour on an active object even when its enabled flag is
            // false. Unity holds Start back until the script is enabled.
            while ((behaviours = Behaviours()).Any(b => !b.started))
            {
                foreach (MonoBehaviour mb in behaviours.Where(b => !b.started))
                {
                    mb.started = true;
                    if (!mb.IsDestroyed) Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
                if (mb.started && !mb.IsDestroyed && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "Update");

            foreach (Routine r in coroutines.ToList())
            {
                // A coroutine here keeps running while its object is inactive and stops only when
                // its owner is destroyed. Unity stops a behaviour's coroutines when its GameObject
                // is deactivated.
                if (r.owner.IsDestroyed) coroutines.Remove(r);
                else if (coroutines.Contains(r) && r.Ready()) Advance(r);
            }

            foreach (Invocation inv in invokes.ToList())
            {
                while (invokes.Contains(inv) && time >= inv.due)
                {
                    if (inv.target.IsDestroyed || inv.rate <= 0f) invokes.Remove(inv);
                    else inv.due += inv.rate;
                    if (!inv.target.IsDestroyed) Send(inv.target, inv.method);
                }
            }

            Collide();

            foreach (KeyValuePair<Object, double> d in destroys.ToList())
            {
                if (d.Value > time) continue;
                destroys.Remove(d);
                if (d.Key is GameObject go) DestroyNow(go);
                else if (d.Key is Component c && !c.IsDestroyed)
                {
                    // OnDisable reaches a destroyed component even when it was disabled or its
                    // object was inactive. Unity sends OnDisable only to an enabled behaviour on
                    // an active object.
                    Send(c, "OnDisable"); Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
            }
            Input.down = Input.up = false;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return live.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().Where(c => !c.destroyed)).ToList();
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (buildingScene) { pendingAwake.Add(mb); return; }
            // Awake and OnEnable follow at once, even for an inactive object or a behaviour whose
            // enabled flag is false. Unity waits until the object is active and sends OnEnable
            // only to enabled behaviours.
            Send(mb, "Awake");
            if (mb.gameObject.activeInHierarchy) Send(mb, "OnEnable");
        }

        internal static void SendToHierarchy(GameObject go, string message)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Send(mb, message);
            foreach (Transform child in go.transform.children.ToList()) SendToHierarchy(child.gameObject, message);
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The message's method on the class or its nearest base class, looked up once per type.</summary>
        static MethodInfo Message(Type type, string message, int arguments)
        {
            if (messages.TryGetValue((type, message, arguments), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(mi => mi.Name == message && mi.GetParameters().Length == arguments);
            return messages[(type, message, arguments)] = found;
        }

        static void Send(Component target, string message, params object[] args)
        {
            MethodInfo m = Message(target.GetType(), message, args.Length);
            if (m == null) return;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj) destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy) Send(mb, "OnDisable");
                Send(mb, "OnDestroy");
            }
            go.destroyed = true;
            live.Remove(go);
        }

        internal static T Clone<T>(T original, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasPrefab = buildingPrefab;
            buildingPrefab = false;
            GameObject copy = CopyTree(source, null, map);
            buildingPrefab = wasPrefab;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Key is Component) || pair.Key is Transform) continue;
                for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                {
                    // Every instance field is copied, private and unserialized ones included.
                    // Unity's Instantiate copies only serialized fields and leaves the rest at
                    // their defaults.
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(pair.Key);
                        if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                        f.SetValue(pair.Value, value);
                    }
                }
            }
            if (position.HasValue) copy.transform.position = position.Value;
            foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>()) Awaken(mb);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, parent);
            go.tag = source.tag;
            go.transform.position = source.transform.position;
            go.transform.eulerAngles = source.transform.eulerAngles;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            go.active = source.activeSelf;
            return go;
        }

        static void Collide()
        {
            // Only CircleCollider2D shapes are tested and only OnCollisionEnter2D is sent. No
            // forces act, so overlapping bodies are never pushed apart, unlike Unity's 2D physics,
            // which also sends Stay and Exit messages.
            List<CircleCollider2D> colliders = live.Where(g => !g.destroyed && g.activeInHierarchy)
                .Select(g => g.GetComponent<CircleCollider2D>()).Where(c => c != null).ToList();
            HashSet<(CircleCollider2D, CircleCollider2D)> now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Vector3 d = b.transform.position - a.transform.position;
                    float distance = Mathf.Sqrt(d.x * d.x + d.y * d.y);
                    if (distance >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    if (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) continue;
                    Vector2 point = a.transform.position + d * (distance > 0f ? a.radius / distance : 0f);
                    GameObject aObject = a.gameObject, bObject = b.gameObject;
                    foreach (MonoBehaviour mb in aObject.components.OfType<MonoBehaviour>().ToList())
                        Send(mb, "OnCollisionEnter2D", new Collision2D(bObject, point));
                    foreach (MonoBehaviour mb in bObject.components.OfType<MonoBehaviour>().ToList())
                        Send(mb, "OnCollisionEnter2D", new Collision2D(aObject, point));
                }
            }
            touching = now;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            if (!Advance(r)) coroutines.Add(r);
        }

        /// <summary>Runs the routine to its next wait; true when it has ended.</summary>
        static bool Advance(Routine r)
        {
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                if (!top.MoveNext())
                {
                    r.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    r.stack.Push(nested);
                    continue;
                }
                r.wait = top.Current;
                r.frame = frame;
                if (r.wait is WaitForSeconds w) r.until = time + w.seconds;
                return false;
            }
            coroutines.Remove(r);
            return true;
        }

        internal class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public long frame;
            public double until;

            public bool Ready()
            {
                if (wait is WaitForSeconds) return time >= until;
                if (wait is AsyncOperation op) return op.isDone;
                return frame < Engine.frame;
            }
        }

        internal class Invocation
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public double due;
            public readonly float rate;

            public Invocation(MonoBehaviour target, string method, float delay, float rate)
            {
                this.target = target;
                this.method = method;
                this.rate = rate;
                due = time + delay;
            }
        }
    }
}
