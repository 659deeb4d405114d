using UnityEngine;
namespace Explorer{
    /// <summary>
    /// Mirrors a cursor position into the manager's senterPos and moves this object there.
    /// </summary>
    public class senterPosTransform : MonoBehaviour
    {
        Explorer_GameManager manager;
        bool OnMouceButton;
        // Start is called before the first frame update
        void Start()
        {
            manager = FindObjectOfType<Explorer_GameManager>();
            OnMouceButton = false;
        }

        // Update is called once per frame
        void Update()
        {
        }
        /// <summary>
        /// The manager value is written first, then this transform is placed at it.
        /// </summary>
        void ChangeSentertPos(Vector3 cursorPos)
        {
            manager.senterPos = cursorPos;
            transform.position = manager.senterPos;
        }
    }
}
