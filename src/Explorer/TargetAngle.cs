using UnityEngine;
namespace Explorer{
    /// <summary>
    /// Turns this object once, at Start, so it faces directly away from the main camera.
    /// </summary>
    public class TargetAngle : MonoBehaviour
    {
        private GameObject target;
        // Start is called before the first frame update
        void Start()
        {
            target = Camera.main.gameObject;
            Quaternion rotation = Quaternion.LookRotation(this.transform.position - target.transform.position, Vector3.up);
            this.transform.localRotation = rotation; //強制的にターゲットのほうに視線を合わせる    

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
