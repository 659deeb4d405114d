/*
 * Toggles a heat map view on click. Each OnPointerClick flips HeatMapDisPlay, whose setter swaps
 * the button sprite. Turning it on asks the GazeView to create the heat map; turning it off hides
 * the HeatMap and Line objects and sets CountStop to 0. Start finds the object tagged HeatMap and
 * takes its first two children.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Explorer{
    public class Pause : MonoBehaviour,IPointerClickHandler
    {
        [SerializeField] private Sprite PlayImage;
        [SerializeField] private Sprite PauseImage;
        GameObject HeatMap;
        GameObject Line;
        GazeView GV;
        private bool heatMapDisPlay;
        private bool HeatMapDisPlay
        {
            get
            {
                return heatMapDisPlay;
            }
            set
            {
                heatMapDisPlay = value;
                if(heatMapDisPlay)
                {
                    GetComponent<Image>().sprite = PlayImage;
                    GV.HeatMapCreating();
                }
                else
                {
                    GetComponent<Image>().sprite = PauseImage;
                    HeatMap.SetActive(false);
                    Line.SetActive(false);
                    GV.CountStop = 0;
                }
            }
        }
            
            // Start is called before the first frame update
            void Start()
        {
            //先頭孫にある、HeatMapを格納
            GameObject textureObj = GameObject.FindGameObjectWithTag("HeatMap");
            // Child order matters: index 0 must be the heat map and index 1 the line, and the
            // tagged object must exist when Start runs.
            HeatMap = textureObj.transform.GetChild(0).gameObject;
            Line = textureObj.transform.GetChild(1).gameObject;
            GV = FindObjectOfType<GazeView>();
        }


        void Update()
        {

        }

        public void OnPointerClick(PointerEventData eventData)
        {
            HeatMapDisPlay = !HeatMapDisPlay;
        }
    }




}
