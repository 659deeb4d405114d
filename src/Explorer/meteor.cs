using UnityEngine;

namespace Explorer{
    /// <summary>
    /// 惑星を回転させる機能
    /// </summary>
    public class meteor : MonoBehaviour
    {
        /// <summary>
        /// Serialized camera object that the orbit is centred on.
        /// </summary>
        [SerializeField]GameObject Camera;//カメラオブジェクト
        [SerializeField]Vector3 axis;//回転軸
        [SerializeField]float angle;
        Vector3 CameraPos;
        // Start is called before the first frame update
        void Start()
        {
            // The centre is captured once, so later camera movement does not shift the orbit.
            CameraPos = Camera.transform.position;//カメラの座標を取得
        }

        // Update is called once per frame
        void Update()
        {

            // Angle is applied per frame, not per second, so orbit speed depends on frame rate.
            transform.RotateAround(CameraPos, axis, angle);//物体が勝手に回転。


        }

    }

}
