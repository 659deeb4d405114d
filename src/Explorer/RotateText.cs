using UnityEngine;
using UnityEngine.UI;
namespace Explorer{
    /// <summary>
    /// Displays the camera's local yaw in degrees, rounded with no decimals.
    /// </summary>
    public class RotateText : MonoBehaviour
    {
        [SerializeField] private GameObject cam;
        Text text;
        // Start is called before the first frame update
        void Start()
        {
            text = GetComponent<Text>();
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 rot = cam.transform.localEulerAngles;
            text.text = rot.y.ToString("N0");
        }
    }
}
