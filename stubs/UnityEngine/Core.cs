// Engine stand-in: objects, game objects, components and their lifecycle. A plain replacement of the Unity
// engine's scripting API, enough to run the project's scripts; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The min and max are dropped here, unlike Unity's RangeAttribute, which keeps them in its min
    /// and max fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type Type; public RequireComponent(Type t) { Type = t; } }

    public partial class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objectName;
        /// <summary>A component's name is its object's, as in Unity.</summary>
        public string name
        {
            get { return this is Component c && !ReferenceEquals(c.gameObject, null) ? c.gameObject.name : objectName; }
            set { if (this is Component c && !ReferenceEquals(c.gameObject, null)) c.gameObject.name = value; else objectName = value; }
        }
        /// <summary>
        /// Unity gives the full type name, as in "Cube (UnityEngine.GameObject)"; this stub gives
        /// the short one, "Cube (GameObject)".
        /// </summary>
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.destroyQueue.Add(new Engine.Pending { obj = obj, at = Time.time + t });
        }
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            // Any object is carried over through its root, with that root's whole hierarchy, in
            // this stub; Unity's DontDestroyOnLoad works only on root objects, or components on
            // them, and warns for others.
            if (go != null) go.transform.root.gameObject.SetScene(Engine.ddol);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        /// <summary>
        /// worldPositionStays is ignored in this stub, while Unity uses it to keep or drop the
        /// world position when parenting the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Engine.Clone(original, null, null, parent);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, position, rotation, parent);
        }
        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation, null); }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
        public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Find(typeof(T).IsInstanceOfType).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfType(Type t) { return Find(t.IsInstanceOfType).ToArray(); }
        static List<Object> Find(Func<Object, bool> match)
        {
            var found = new List<Object>();
            foreach (var g in Engine.AllObjects(false))
            {
                int n = found.Count;
                if (match(g)) found.Add(g);
                foreach (var c in g.components) if (match(c)) found.Add(c);
                if (found.Count > n && !g.activeInHierarchy) found.RemoveRange(n, found.Count - n);
            }
            return found;
        }
    }

    public partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Scene sceneRef;
        internal bool isAsset;
        bool active = true;
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any value is kept here; Unity rejects a layer outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool ui = components.Any(c => c == typeof(RectTransform));
            transform = ui ? new RectTransform() : new Transform();
            Attach(transform);
            sceneRef = Engine.building ?? SceneManager.GetActiveScene();
            sceneRef.roots.Add(this);
            foreach (var c in components) if (c != typeof(RectTransform) && c != typeof(Transform)) AddComponent(c);
        }

        /// <summary>Stand-in only: a prefab asset, outside every scene, that Instantiate copies.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.SetScene(null);
            go.isAsset = true;
            return go;
        }

        public Scene scene { get { return transform.root.gameObject.sceneRef; } }
        internal void SetScene(Scene s)
        {
            sceneRef?.roots.Remove(this);
            sceneRef = s;
            s?.roots.Add(this);
        }
        internal bool InScene { get { var r = transform.root.gameObject; return !r.isAsset && r.sceneRef != null && !destroyed; } }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && InScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value)
        {
            if (active == value) return;
            var before = Engine.ActiveBehaviours(this);
            active = value;
            Engine.ActivationChanged(this, before);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type t)
        {
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.Type) == null) AddComponent(r.Type);
            if (typeof(RectTransform) == t || (typeof(EventSystems.UIBehaviour).IsAssignableFrom(t) || typeof(Canvas) == t) && !(transform is RectTransform))
                ToRect();
            if (t == typeof(RectTransform)) return transform;
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }
        void ToRect()
        {
            var old = transform;
            var rt = new RectTransform();
            old.ReplaceWith(rt);
            components[components.IndexOf(old)] = rt;
            rt.gameObject = this;
            transform = rt;
            old.destroyed = true;
        }
        internal void Remove(Component c) { components.Remove(c); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type t) { return components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed); }
        public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
        public bool TryGetComponent<T>(out T c) { c = GetComponent<T>(); return c != null; }
        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray(); }
        public T GetComponentInParent<T>() { for (var t = transform; t != null; t = t.parent) foreach (var c in t.gameObject.GetComponents<T>()) return c; return default(T); }
        public bool CompareTag(string t) { return tag == t; }
        /// <summary>
        /// The options argument is never read here, while Unity logs an error under RequireReceiver
        /// when no component has the method.
        /// </summary>
        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver)
        {
            foreach (var c in components.ToArray()) Engine.Call(c, method, value);
        }
        public void BroadcastMessage(string method, object value = null)
        {
            foreach (var c in GetComponentsInChildren<Component>()) Engine.Call(c, method, value);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var g in Engine.AllObjects(false))
                if (g.name == parts[parts.Length - 1] && g.activeInHierarchy)
                {
                    var t = g.transform;
                    bool ok = true;
                    for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                    if (ok && (!name.StartsWith("/") || t.parent == null)) return g;
                }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        /// <summary>
        /// A tag that no object carries gives an empty array in this stub, unlike Unity, which
        /// throws for a tag not defined in the tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.AllObjects(false).Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public partial class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
        public Component GetComponent(string t) { return gameObject.GetComponent(t); }
        public bool TryGetComponent<T>(out T c) { return gameObject.TryGetComponent(out c); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
        public bool CompareTag(string t) { return gameObject.CompareTag(t); }
        public void SendMessage(string method, object value = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, o); }
        public void BroadcastMessage(string method, object value = null) { gameObject.BroadcastMessage(method, value); }
    }

    public partial class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                bool was = isActiveAndEnabled;
                on = value;
                if (was != isActiveAndEnabled) Engine.EnableChanged(this, !was);
            }
        }
        public bool isActiveAndEnabled { get { return on && gameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.Find(GetType(), methodName);
            var r = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            var c = Engine.Start(this, r);
            c.method = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) c.stopped = true; }
        public void StopCoroutine(IEnumerator r) { foreach (var c in Engine.coroutines) if (c.owner == this && c.Root == r) c.stopped = true; }
        public void StopCoroutine(string methodName) { foreach (var c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.stopped = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.stopped = true; }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
        public bool IsInvoking() { return Engine.invokes.Any(i => i.owner == this); }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public partial class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; } = true;
        /// <summary>
        /// Here progress is only 0 or 1 and isDone starts true; Unity reports fractions while
        /// loading and stops at 0.9 while scene activation is held back.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator Root;
        internal object waiting;
        internal float waitUntil;
        internal int resumeFrame;
        internal bool stopped, done, endOfFrame;
        internal string method;
    }
}
