/*
 * Shows a pressed or a normal material on an on-screen arrow while the camera is turning, by
 * reading the turn flags that Explorer_GameManager sets each physics step.
 */
using UnityEngine;

namespace Explorer
{

    public class ArrowButton : MonoBehaviour
    {

        [SerializeField] ButtonType buttonType; //ボタンの種類
        Explorer_GameManager manager;
        [SerializeField] Material StandardMaterial, PuchMaterial;

        AudioSource audio;
        private Material Material;
        /// <summary>
        /// Wraps the material read in Start; reading GetComponent&lt;Renderer&gt;().material gives
        /// this object its own instance copy.
        /// </summary>
        public Material material
        {
            get { return Material; }
            set { Material = value; }
        }

        // 押されたの感覚
        Renderer renderer;


        // Start is called before the first frame update
        void Start()
        {
            manager = FindObjectOfType<Explorer_GameManager>();
            Material = GetComponent<Renderer>().material;
            audio = GetComponent<AudioSource>();
            renderer = GetComponent<Renderer>();
        }

        // Update is called once per frame
        void Update()
        {
            switch (buttonType)
            {
                case ButtonType.LeftArrow:
                    // IsRightMove is true while the cursor is at least 30 pixels left of the
                    // crosshair, so the left arrow looks pressed then.
                    if (manager.IsRightMove == true)
                    {
                        renderer.material = PuchMaterial;
                    }
                    else
                    {
                        renderer.material = StandardMaterial;
                    }
                    break;
                case ButtonType.RightArrow:
                    // IsLeftMove is true while the cursor is at least 30 pixels right of the
                    // crosshair.
                    if (manager.IsLeftMove == true)
                    {
                        renderer.material = PuchMaterial;
                    }
                    else
                    {
                        renderer.material = StandardMaterial;
                    }
                    break;
                // Any other button type keeps whatever material it already has.
                default:
                    break;
            }

        }
    }
}
