using UnityEngine;

namespace Explorer{
    public class Planet : MonoBehaviour
    {
        [SerializeField] private Vector3 axis;
        [SerializeField] private float speed;
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Scales by deltaTime, so speed is in degrees per second around the local axis.
            Quaternion dQ = Quaternion.AngleAxis(speed * Time.deltaTime, axis);
            transform.localRotation = dQ * transform.localRotation;
        }
    }
}
