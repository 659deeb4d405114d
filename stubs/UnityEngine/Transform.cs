// Engine stand-in: transforms (hierarchy, position, rotation, scale) and UI rect transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class GameObject
    {
        internal void SetActiveSilently(bool v) { var f = typeof(GameObject).GetField("active", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance); f.SetValue(this, v); }
        internal Component AddComponentSilently(System.Type t)
        {
            bool a = activeSelf;
            SetActiveSilently(false);
            var c = AddComponent(t);
            SetActiveSilently(a);
            return c;
        }
    }

    public partial class Transform : Component, IEnumerable
    {
        Transform parentT;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
            if (this is RectTransform r && t is RectTransform s) r.CopyRect(s);
            if (t.parentT != null && gameObject == null) { }
        }
        internal IEnumerable<Transform> Children() { return children.ToList(); }
        /// <summary>Puts <paramref name="t"/> in this transform's place in the hierarchy (a UI object's RectTransform).</summary>
        internal void ReplaceWith(Transform t)
        {
            t.CopyFrom(this);
            t.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
            t.children.AddRange(children);
            foreach (var c in children) c.parentT = t;
            children.Clear();
        }
        internal void Collect(List<GameObject> all)
        {
            if (!gameObject.destroyed) all.Add(gameObject);
            for (int i = 0; i < children.Count; i++) children[i].Collect(all);
        }
        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToList()) foreach (var d in c.SelfAndDescendants()) yield return d;
        }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, this)) return;
            var before = gameObject != null ? Engine.ActiveBehaviours(gameObject) : null;
            Vector3 wp = position; Quaternion wr = rotation;
            parentT?.children.Remove(this);
            if (parentT == null) gameObject?.SetScene(null);
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (gameObject != null && !gameObject.destroyed) gameObject.SetScene(Engine.building ?? SceneManagement.SceneManager.GetActiveScene());
            if (worldPositionStays) { position = wp; rotation = wr; }
            if (before != null && !gameObject.destroyed && gameObject.activeInHierarchy != before.Count > 0) Engine.ActivationChanged(gameObject, before);
        }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public void SetSiblingIndex(int i) { if (parentT == null) return; parentT.children.Remove(this); parentT.children.Insert(Mathf.Clamp(i, 0, parentT.children.Count), this); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 position
        {
            get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 lossyScale { get { var s = localScale; return parentT == null ? s : Vector3.Scale(parentT.lossyScale, s); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 TransformPoint(Vector3 p) { var w = Vector3.Scale(localScale, p); w = localRotation * w + localPosition; return parentT == null ? w : parentT.TransformPoint(w); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            p = Quaternion.Inverse(localRotation) * (p - localPosition);
            return new Vector3(Div(p.x, localScale.x), Div(p.y, localScale.y), Div(p.z, localScale.z));
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        public void Translate(Vector3 d) { Translate(d, Space.Self); }
        public void Translate(Vector3 d, Space s) { position += s == Space.Self ? rotation * d : d; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Translate(float x, float y, float z, Space s) { Translate(new Vector3(x, y, z), s); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space s)
        {
            var q = Quaternion.Euler(euler);
            if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space s) { Rotate(new Vector3(x, y, z), s); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space s)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (s == Space.Self) localRotation = localRotation * q; else rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform t) { LookAt(t.position); }
        public void LookAt(Vector3 p) { var d = p - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
    }

    public enum Space { World, Self }

    public partial class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// This stub treats the anchored position as the local position's x and y, ignoring anchors
        /// and pivot, unlike Unity, where it is measured from the anchor reference point.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        /// <summary>
        /// These offsets are stored on their own in this stub, unlike Unity, where setting them
        /// moves the edges and so changes sizeDelta and anchoredPosition.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Only sizeDelta sets the size here, unlike Unity, where stretched anchors add a share of
        /// the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); } }
        internal void CopyRect(RectTransform s) { anchorMin = s.anchorMin; anchorMax = s.anchorMax; pivot = s.pivot; sizeDelta = s.sizeDelta; offsetMin = s.offsetMin; offsetMax = s.offsetMax; }
    }
}
