/*
 * Steers the camera from the mouse: each physics step, the cursor's offset from the crosshair is
 * scaled by a saved sensitivity into a turn speed, applied as pitch on the camera and as yaw on
 * its parent. Update keeps the centre on the crosshair, changes sensitivity with the arrow keys
 * and signals ClearManager once Target_Count is zero or below. The turn flags it exposes set the
 * arrow buttons' look.
 */
using UnityEngine;

namespace Explorer
{
    public class Explorer_GameManager : MonoBehaviour
    {
        [SerializeField] private GameObject MainCamera;
        [SerializeField] private bool DoScreenOperation = true;

        private CameraController cameraController;
        private CameraController parentController;
        /// <summary>
        /// Degrees of turn per pixel of cursor offset, kept between 0.0001 and 0.0015 and stored
        /// under the key "standardization_function".
        /// </summary>
        public float standardization_function { get; private set; } //カーソル移動の距離計算

        private float speed_X; //カメラの左右移動速度
        private float speed_Y; //カメラの上下運動速度
        [SerializeField] private Sensitivity_Text sensitivity_Text;

        private Vector3 cursorPos; //カーソルの位置(マウスで操作するので移動速度も求める)
        public Vector3 senterPos; //screenの中心座標 画面の中心にzyuziがないときに使用
        [SerializeField] private GameObject zyuzi;

        public bool IsRightMove { get; private set; } //画面を右に動かしているか
        public bool IsLeftMove { get; private set; } //画面を左に動かしているか

        public int SetTargetValue;
        public int NoFoundBallCount;

        private ClearManager clearManager;

        //ここから下はターゲットが何回当たったか確認する処理
        public int Target_Count { get { return target_Count; } set { target_Count = value; } }
        private int target_Count;

        private Play_Button play_button;


        private void Start()
        {
            Cursor.visible = false; //カーソルを表示させない
            // Falls back to 0.001 when nothing has been saved.
            standardization_function = BayatGames.SaveGameFree.SaveGame.Load<float>("standardization_function", 0.001f);

            //カメラ制御スクリプトを取得
            cameraController = MainCamera.GetComponent<CameraController>();
            // MainCamera must have a parent with its own CameraController, which takes the yaw
            // turns.
            GameObject parent_camera = MainCamera.transform.parent.gameObject;
            parentController = parent_camera.GetComponent<CameraController>();


            // Integer division, so a screen 1921 pixels wide gives 960.
            senterPos = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            zyuzi.transform.position = senterPos;
            SetTargetValue = GameObject.FindGameObjectsWithTag("Target").Length;

            clearManager = FindObjectOfType<ClearManager>();


            play_button = FindObjectOfType<Play_Button>();
        }

        private void Update()
        {
            // Checked every frame, so Cleared is set again for as long as the count stays at or
            // below zero.
            if (target_Count <= 0)
            {
                clearManager.Cleared = true;
            }

            //ここ↓は感度上昇、感度減少
            senterPos = zyuzi.transform.position;

            if (Input.GetKeyDown(KeyCode.LeftArrow)) //感度減少
            {
                sensitivity_operation(-0.0001f);
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow)) //感度上昇
            {
                sensitivity_operation(0.0001f);
            }

            if (Input.GetKeyDown(KeyCode.Escape)) { play_button.Back_click(); }
            if (Input.GetKeyDown(KeyCode.M)) { Cursor.visible = !Cursor.visible; }
        }

        private void FixedUpdate()
        {
            cursorPos = Input.mousePosition;
            // The cursor's offset from the crosshair in pixels; z is dropped.
            cursorPos = new Vector3(cursorPos.x - senterPos.x, cursorPos.y - senterPos.y);

            //画面移動処理はここから

            speed_X = cursorPos.x * standardization_function;
            // For example, a cursor 200 pixels right of centre at sensitivity 0.001 gives 0.2° of
            // yaw per physics step.
            speed_Y = cursorPos.y * standardization_function;

            ScreenOperation();

        }

        private void ScreenOperation()
        {
            if (DoScreenOperation)
            {
                // An offset within 30 pixels of the centre on an axis causes no turn on that axis.
                if (cursorPos.y >= 30)
                {
                    // The speed is negated because in Unity a positive turn about x tilts the
                    // camera down, so a cursor above centre tilts it up.
                    cameraController.AboveMove(-speed_Y);
                }

                if (cursorPos.y <= -30)
                {
                    cameraController.UnderMove(-speed_Y);
                }
                if (cursorPos.x >= 30)
                {
                    parentController.LeftMove(speed_X);
                    // IsLeftMove is true while the cursor is at least 30 pixels right of centre,
                    // and IsRightMove while it is at least 30 pixels left.
                    IsLeftMove = true;
                }
                else { IsLeftMove = false; }
                if (cursorPos.x <= -30)
                {
                    parentController.RightMove(speed_X);
                    IsRightMove = true;
                }
                else { IsRightMove = false; }
            }
        }

        //以下は感度増減処理
        private void sensitivity_operation(float value)
        {
            standardization_function += value;

            // At the limits a key press changes nothing; for example, 0.0015 plus 0.0001 clamps
            // back to 0.0015.
            standardization_function = Mathf.Clamp(standardization_function, 0.0001f, 0.0015f);

            BayatGames.SaveGameFree.SaveGame.Save("standardization_function", standardization_function);

            sensitivity_Text.TextChange(standardization_function);
        }
    }
}
