/*
 * Gaze-view button. Update shows the Image white while the static Exe_Awake.X_Push is true and
 * grey otherwise. Click forwards to the Exe_Awake instance found in Start, so one must exist in
 * the scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Explorer{
    public class GazeViewButton : MonoBehaviour
    {
        Exe_Awake exeAwake;

        Image image;

        Renderer renderer;

        // Start is called before the first frame update
        void Start()
        {
            image = GetComponent<Image>();
            exeAwake = FindObjectOfType<Exe_Awake>();
        }

        // Update is called once per frame
        void Update()
        {
            if(Exe_Awake.X_Push)
            {
                image.color = new Color(1, 1, 1);
            }
            else
            {
                image.color = new Color(0.5f, 0.5f, 0.5f);
            }
        }

        public void Click()
        {
            exeAwake.ClickedGazeBtn();
        }
    }
}
