// Engine stand-in: component searches down and up the transform hierarchy (Unity's GetComponent(s)InChildren,
// GetComponentInParent). Components on inactive objects count only with includeInactive.
using System.Linq;

namespace UnityEngine
{
    public partial class Transform
    {
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }
        public new T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public new T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
    }
}
