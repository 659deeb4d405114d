/*
 * Each frame finds every object tagged Target and measures how far each lies from the direction
 * the camera faces, in degrees from 0 to 180, ignoring height.
 */
using UnityEngine;

namespace Explorer
{
    public class AngleSensorManager : MonoBehaviour
    {
        [SerializeField] GameObject Cam;
        GameObject[] targets;
        blinking blinking;
        // Start is called before the first frame update
        void Start()
        {
            blinking = FindObjectOfType<blinking>();
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 up = new Vector3(0, 1, 0);
            // This object's forward vector turned by the camera's rotation, so the angle follows
            // where the camera looks.
            Vector3 forward = Cam.transform.rotation * transform.forward;
            targets = GameObject.FindGameObjectsWithTag("Target");
            Vector3[] projected = new Vector3[targets.Length];
            float[] angles = new float[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                // Flattening onto the horizontal plane through the world origin drops height, and
                // the result is then treated as a direction from that origin.
                projected[i] = Vector3.ProjectOnPlane(targets[i].transform.position, up);
                angles[i] = Vector3.SignedAngle(forward, projected[i], up);
                // Dropping the sign makes a target 40° to the left and one 40° to the right both
                // read 40.
                angles[i] = Mathf.Abs(angles[i]);

            }
        }
    }
}
