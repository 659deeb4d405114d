using UnityEngine;

namespace Explorer{
    /// <summary>
    /// Shows an outline only while the mouse is over this object's collider.
    /// </summary>
    public class OutLineController : MonoBehaviour
    {
        Outline outline;
        // Start is called before the first frame update
        void Start()
        {
            outline = GetComponent<Outline>();
            // Starts with the outline hidden; width 10 shows it while hovered.
            ChangeOutLine(0);
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }
        private void OnMouseEnter() {
            ChangeOutLine(10);
        }
        private void OnMouseExit() {
            ChangeOutLine(0);
        }
        private void ChangeOutLine(float width)
        {
            outline.OutlineWidth = width;
        }
    }
}
