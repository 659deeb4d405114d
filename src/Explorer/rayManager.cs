using UnityEngine;

namespace Explorer{
    /// <summary>
    /// ターゲットに視点が合っていたら、ターゲットのTargetControllerにレイを渡す
    /// </summary>
    public class rayManager : MonoBehaviour
    {
        /// <summary>
        /// Rays are cast through the screen position of this crosshair object.
        /// </summary>
        [SerializeField] GameObject zyuuzi;//照準オブジェクト
        Camera cam;//カメラ
        TargetController targetController;//ボタンオブジェクト
        RaycastHit hitInfo;//レイキャスト

        // Start is called before the first frame update
        void Start()
        {
            cam = GetComponent<Camera>();
        }

        // Update is called once per frame
        void Update()
        {
            Vector3 pos = zyuuzi.transform.position;//中心の座標を取得
            Ray ray = cam.ScreenPointToRay(pos);//カメラから中心にレイを飛ばす
            if (Input.GetMouseButtonDown(0))
            {
                Debug.DrawRay(ray.origin, ray.direction * 100f, Color.red, 100f, false);//レイのデバッグ視覚化
            }
            // Only colliders on the Target layer are hit, within 100 units.
            int layer = LayerMask.NameToLayer("Target");//Targetレイヤーのみに反応するように
            int layerMask = 1 << layer;//ビットシフト
            if (Physics.Raycast(ray, out hitInfo, 100f, layerMask))//レイの衝突したオブジェクトのTargetControllerクラスにレイを飛ばす。
            {
                // The hit collider must carry a TargetController, or this throws. The target hit
                // before, if another, stops its dwell.
                TargetController hit = hitInfo.collider.GetComponent<TargetController>();
                if (targetController != null && targetController != hit) targetController.DwellTarget = false;
                targetController = hit;
                targetController.DwellTarget = true;//ダーウェルタイムが始まる
            }
            else//どのオブジェクトにも触れていなかったら
            {
                // On a miss every target's dwell is cleared.
                TargetController[] targetControllers = FindObjectsOfType<TargetController>();//シーン内の全てのターゲットを探索
                foreach (TargetController target in targetControllers)
                {
                    target.DwellTarget = false;//ダーウェルタイムが始まらない。
                }
            }
        
        }
    }

}
