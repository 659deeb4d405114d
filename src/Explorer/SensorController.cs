/*
 * Each frame, takes the largest Strenge among the TargetController objects found at Start and
 * publishes it as SensorStrenge. It shows the value in a Text only when it is above zero, and
 * PanelController reads it to set its pulse rate. CameraNum is a static counter that targets raise
 * and lower as they become visible or invisible.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Explorer{
    /// <summary>
    /// ターゲットの段階を決定する。
    /// </summary>
    public class SensorController : MonoBehaviour
    {
        TargetController[] targetControllers;
        public static int CameraNum;
        public int SensorStrenge
        {
            get
            {
                return sensorStrenge;
            }
            private set
            {
                sensorStrenge = value;
            }
        }         //センサー値の決定
        private int sensorStrenge;
        [SerializeField] Text SensorStrengeText; //UIで見やすいように

        // Start is called before the first frame update
        void Start()
        {
            targetControllers = FindObjectsOfType<TargetController>();
        }

        // Update is called once per frame
        void Update()
        {
            //センサー値決定
             int[] strenges = new int[targetControllers.Length];
            for(int i = 0; i < targetControllers.Length; i++)
            {
                strenges[i] = targetControllers[i].Strenge;
            }
            // Mathf.Max over an empty array returns 0, so with no targets in the scene the text is
            // cleared.
            sensorStrenge = Mathf.Max(strenges);//シーン内のターゲットの内で最大のセンサー値を採用
            if (sensorStrenge > 0)
            {
                SensorStrengeText.text = sensorStrenge.ToString();
            }
            else if(sensorStrenge== 0)
            {
                SensorStrengeText.text = "";//無かったら表示しない。
            }
        }
    }
}
