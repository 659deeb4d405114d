// Engine stand-in: component searches down a hierarchy (self first, depth first, active objects unless asked).
using System.Linq;

namespace UnityEngine
{
    public partial class Transform
    {
        public new T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return SelfAndDescendants().Select(t => t.gameObject).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
    }
}
