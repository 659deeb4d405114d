// Engine stand-in: the player loop. Plays Unity's part for the start program and the tests: it calls the
// scripts' messages (Awake, OnEnable, Start, Update, ...), runs coroutines, Invoke and Destroy, and steps frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Pending { public Object obj; public float at; }
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }
        internal static readonly List<Pending> destroyQueue = new List<Pending>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Behaviour> toStart = new List<Behaviour>();
        internal static readonly HashSet<Behaviour> started = new HashSet<Behaviour>();
        internal static readonly HashSet<Behaviour> awoken = new HashSet<Behaviour>();
        internal static Scene ddol = new Scene("DontDestroyOnLoad", -1);
        internal static Scene building;
        static readonly Context context = new Context();

        /// <summary>Runs what worker threads post back, once a frame, on the main thread.</summary>
        class Context : SynchronizationContext
        {
            readonly Queue<KeyValuePair<SendOrPostCallback, object>> queue = new Queue<KeyValuePair<SendOrPostCallback, object>>();
            public override void Post(SendOrPostCallback d, object state) { lock (queue) queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state)); }
            public void Pump()
            {
                while (true)
                {
                    KeyValuePair<SendOrPostCallback, object> p;
                    lock (queue) { if (queue.Count == 0) return; p = queue.Dequeue(); }
                    Guard(() => p.Key(p.Value));
                }
            }
        }

        /// <summary>Clears every scene, object and static engine state, for a fresh run (tests).</summary>
        public static void Reset()
        {
            foreach (var g in AllObjects(true)) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            loading = false; deferred.Clear(); underMouse = null;
            destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); toStart.Clear(); started.Clear(); awoken.Clear();
            ddol = new Scene("DontDestroyOnLoad", -1);
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            Application.Reset();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        internal static IEnumerable<GameObject> AllObjects(bool withAssets)
        {
            var all = new List<GameObject>();
            foreach (var r in new[] { ddol }.Concat(SceneManager.loaded).SelectMany(s => s.roots).ToList()) r.transform.Collect(all);
            return all;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(t, name)] = m;
        }
        /// <summary>Calls a script's message by name; an exception is logged and the frame goes on.</summary>
        internal static void Call(Component c, string name, object arg = null)
        {
            var m = Find(c.GetType(), name);
            if (m == null || c.destroyed) return;
            object result = null;
            Guard(() => result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }));
            if (result is IEnumerator e && c is MonoBehaviour mb) Start(mb, e);
        }
        internal static void Guard(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- lifecycle ----
        internal static List<Behaviour> ActiveBehaviours(GameObject go)
        {
            return go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).OfType<Behaviour>()
                .Where(b => b.isActiveAndEnabled).ToList();
        }
        static bool afterStart = true;
        internal static bool loading;
        static readonly List<Component> deferred = new List<Component>();
        /// <summary>While a scene is built, Awake and OnEnable wait until all its objects are there.</summary>
        internal static void Loaded()
        {
            loading = false;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (var c in list) Added(c);
        }
        internal static void Added(Component c)
        {
            if (loading) { deferred.Add(c); return; }
            if (!c.gameObject.activeInHierarchy) return;
            Awake(c);
            if (c is Behaviour b && b.enabled) Enable(b);
        }
        static void Awake(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!awoken.Add(b)) return;
            Call(c, "Awake");
            if (!started.Contains(b)) toStart.Add(b);
        }
        static void Enable(Behaviour b) { Call(b, "OnEnable"); }
        internal static void ActivationChanged(GameObject go, List<Behaviour> before)
        {
            var all = go.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components).ToList();
            if (loading) return;
            if (go.activeInHierarchy)
            {
                foreach (var c in all.Where(c => c.gameObject.activeInHierarchy)) Awake(c);
                foreach (var b in all.OfType<Behaviour>().Where(b => b.isActiveAndEnabled && !before.Contains(b))) Enable(b);
            }
            else
            {
                foreach (var b in before) { if (awoken.Contains(b)) Call(b, "OnDisable"); StopOn(b); }
            }
        }
        internal static void EnableChanged(Behaviour b, bool nowOn)
        {
            if (loading) return;
            if (nowOn) { Awake(b); Enable(b); } else if (awoken.Contains(b)) Call(b, "OnDisable");
        }
        static void StopOn(Behaviour b) { foreach (var c in coroutines) if (c.owner == b) c.stopped = true; }

        internal static void DestroyNow(Object o)
        {
            if (ReferenceEquals(o, null) || o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (var t in go.transform.SelfAndDescendants().Reverse().ToList())
                {
                    foreach (var c in t.gameObject.components.ToList()) if (!(c is Transform)) DestroyNow(c);
                    t.gameObject.destroyed = true;
                    t.destroyed = true;
                }
                go.transform.SetParent(null);
                go.SetScene(null);
                return;
            }
            if (o is Component c2)
            {
                if (c2 is Behaviour b && b.isActiveAndEnabled) Call(b, "OnDisable");
                if (c2 is Behaviour b2 && awoken.Contains(b2)) Call(c2, "OnDestroy");
                c2.destroyed = true;
                c2.gameObject.Remove(c2);
                if (c2 is MonoBehaviour mb) { StopOn(mb); invokes.RemoveAll(i => i.owner == mb); }
                if (c2 is Transform) DestroyNow(c2.gameObject);
                return;
            }
            o.destroyed = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot, Transform parent)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Non-GameObject assets are copied field by field with no reference map, so any
                // list or array field ends up shared with the original, unlike Unity, whose
                // Instantiate serializes the object and gives the copy its own list data.
                var copy = (Object)CopyFields(original, FormatterServices.GetUninitializedObject(original.GetType()), null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var prev = building;
            building = SceneManager.GetActiveScene();
            var root = CloneTree(src, map);
            building = prev;
            root.name = src.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
            root.transform.SetParent(parent, false);
            if (pos.HasValue) root.transform.position = pos.Value;
            if (rot.HasValue) root.transform.rotation = rot.Value;
            if (root.activeInHierarchy)
            {
                foreach (var g in root.transform.SelfAndDescendants().Select(t => t.gameObject).ToList())
                    foreach (var c in g.components.ToList()) if (g.activeInHierarchy) Added(c);
            }
            return original is GameObject ? root : (Object)map[original];
        }
        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name);
            go.SetActiveSilently(src.activeSelf);
            go.tag = src.tag; go.layer = src.layer;
            if (src.transform is RectTransform) go.AddComponentSilently(typeof(RectTransform));
            go.transform.CopyFrom(src.transform);
            map[src] = go; map[src.transform] = go.transform;
            foreach (var c in src.components)
                if (!(c is Transform)) map[c] = go.AddComponentSilently(c.GetType());
            foreach (var child in src.transform.Children())
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }
        static readonly HashSet<string> engineFields = new HashSet<string> { "id", "destroyed", "<gameObject>k__BackingField", "objectName" };
        /// <summary>
        /// Every instance field is copied, private and non-serialized ones included, and
        /// [SerializeField] or [NonSerialized] are not looked at, unlike Unity, whose Instantiate
        /// copies only serialized fields.
        /// </summary>
        static object CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly && f.DeclaringType.Assembly == typeof(Engine).Assembly && !(f.FieldType.IsValueType)) continue;
                    if (engineFields.Contains(f.Name) && f.DeclaringType.Assembly == typeof(Engine).Assembly) continue;
                    var v = f.GetValue(from);
                    // A UnityEvent becomes a fresh empty instance, so listeners set in the
                    // inspector are dropped as well, unlike Unity, which copies persistent
                    // listeners. A list gets a shallow copy whose elements are not remapped to the
                    // clones, unlike Unity, which points references inside the copied hierarchy at
                    // the new objects.
                    if (v != null && map != null && map.TryGetValue(v, out var mapped)) v = mapped;
                    else if (v is UnityEngine.Events.UnityEventBase && map != null) v = Activator.CreateInstance(v.GetType()); // listeners added by code stay on the original
                    else if (v is IList list && !(v is Array) && map != null) v = Activator.CreateInstance(v.GetType(), list); // serialized lists are copied
                    else if (v is Array a && map != null && a.GetType().GetElementType().IsSubclassOf(typeof(Object)))
                    {
                        var na = (Array)a.Clone();
                        for (int i = 0; i < na.Length; i++) { var e = na.GetValue(i); if (e != null && map.TryGetValue(e, out var m)) na.SetValue(m, i); }
                        v = na;
                    }
                    f.SetValue(to, v);
                }
            return to;
        }

        // ---- coroutines ----
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, Root = routine };
            c.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object is inactive"); return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static bool Ready(Coroutine c)
        {
            var w = c.waiting;
            if (!(w is WaitForEndOfFrame) && Time.frameCount < c.resumeFrame) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.time >= c.waitUntil;
            if (w is Coroutine inner) return inner.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WaitForEndOfFrame) return c.endOfFrame;
            return true;
        }
        static void Advance(Coroutine c)
        {
            while (!c.stopped && c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool more = false;
                Guard(() => more = top.MoveNext());
                if (!more) { c.stack.Pop(); continue; }
                var y = top.Current;
                c.waiting = y; c.endOfFrame = false;
                // What yields from Update on resumes in a later frame; from Start, after this frame's Update.
                c.resumeFrame = Time.frameCount + (afterStart ? 1 : 0);
                if (y is WaitForSeconds ws) c.waitUntil = Time.time + ws.seconds;
                else if (y is IEnumerator e) { c.stack.Push(e); continue; }
                return;
            }
            c.done = true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.stopped || c.done || c.owner.destroyed) { c.done = true; continue; }
                if (endOfFrame != c.waiting is WaitForEndOfFrame) continue;
                if (endOfFrame) c.endOfFrame = true;
                if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done || c.stopped);
        }

        // ---- the frame ----
        static IEnumerable<Behaviour> Live()
        {
            return AllObjects(false).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.isActiveAndEnabled).ToList();
        }
        /// <summary>Steps one frame of <paramref name="dt"/> seconds (scaled by Time.timeScale).</summary>
        public static void Step(float dt = 1f / 60f)
        {
            if (SynchronizationContext.Current != context) SynchronizationContext.SetSynchronizationContext(context);
            Time.Advance(dt);
            afterStart = false;
            foreach (var b in toStart.ToList())
            {
                if (b.destroyed || !b.isActiveAndEnabled || started.Contains(b)) continue;
                toStart.Remove(b); started.Add(b);
                Call(b, "Start");
            }
            afterStart = true;
            // FixedUpdate runs once per Step, and Physics is stepped by the frame's deltaTime,
            // unlike Unity, which runs FixedUpdate and physics zero or more times a frame on the
            // fixed timestep.
            if (Time.timeScale > 0) foreach (var b in Live()) if (started.Contains(b)) Call(b, "FixedUpdate");
            if (Time.timeScale > 0) Physics.Step(Time.deltaTime);
            MouseMessages();
            foreach (var b in Live()) if (started.Contains(b)) Call(b, "Update");
            foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
            {
                if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
                if (!i.owner.destroyed && i.owner.isActiveAndEnabled) Call(i.owner, i.method);
            }
            RunCoroutines(false);
            foreach (var b in Live()) if (started.Contains(b)) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var p in destroyQueue.Where(p => p.at <= Time.time).ToList()) { destroyQueue.Remove(p); DestroyNow(p.obj); }
            context.Pump();
            Input.EndFrame();
            SceneManager.ProcessPending();
        }
        /// <summary>OnMouseEnter / OnMouseExit to the collider under the pointer: the first that a ray from the main
        /// camera through Input.mousePosition meets, as Unity sends them before Update.</summary>
        static Collider underMouse;
        /// <summary>
        /// Only OnMouseEnter and OnMouseExit are sent. Unlike Unity, there is no OnMouseOver each
        /// frame while hovering and no OnMouseDown or OnMouseUp.
        /// </summary>
        static void MouseMessages()
        {
            var cam = Camera.main;
            var hit = default(RaycastHit);
            var now = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider : null;
            if (now == underMouse) return;
            if (underMouse != null) underMouse.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
            underMouse = now;
            if (now != null) now.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>Steps frames until <paramref name="seconds"/> of game time have passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 1e-5f) Step(dt);
        }
    }
}
