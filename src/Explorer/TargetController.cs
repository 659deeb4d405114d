/*
 * Runs a target's dwell-and-found sequence. While another component keeps DwellTarget true, Update
 * starts DwellMotion, which pulses the scale six times with a sound and then starts FoundMethod.
 * FoundMethod dips the object, lifts it, lowers the manager's Target_Count, advances the
 * CountMoniter and destroys target_Object. Visibility callbacks keep InScreen and the shared
 * SensorController.CameraNum in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Explorer
{
    public class TargetController : MonoBehaviour
    {
        /// <summary>
        /// The sine term in DwellMotion ranges from 0 to 2, so the scale added per axis reaches at
        /// most twice this value: 80 at the default of 40.
        /// </summary>
        [SerializeField] private float scall_Rate = 40;
        enum PuyoColor{
            blue,
            green,
            purple,
            red,
            yellow,
        }
        [SerializeField] PuyoColor puyoColor;
        [SerializeField] GameObject target_Object;
        public int SensorStrengh{
            get;
            private set;
        }
        public int Strenge
        {
            get;
            private set;
        }
        Camera cam;
        public bool InScreen;
        bool InCoroutine;
        public bool DwellTarget;
        SoundAudio soundAudio;
        // Start is called before the first frame update
        void Start()
        {
            // With no object assigned, the component animates and destroys its own GameObject.
            if(target_Object == null){
                target_Object = this.gameObject;
            }
            cam = FindObjectOfType<Camera>();//シーン内のカメラを探索
            soundAudio = FindObjectOfType<SoundAudio>();    
        }

        // Update is called once per frame
        void Update()
        {
            // InCoroutine keeps a second DwellMotion from starting while one runs; it is set
            // synchronously, before the coroutine's first yield.
            if(DwellTarget && !InCoroutine){
                StartCoroutine(DwellMotion());
            }
        }
        IEnumerator FoundMethod()
        {
            Explorer_GameManager gameManager = FindObjectOfType<Explorer_GameManager>();
            CountMoniter countMoniter = FindObjectOfType<CountMoniter>();
            VibemanState.Write_Messeage("");
            // The base height is read once, so the dip is measured from the position at the moment
            // the target is found.
            float standardPos_y = target_Object.transform.position.y;

            //ここからアニメーションカーブの作成
            //****************************************************************


            float time = 0.3f;//カーブの所要時間
            float delta = 0;//経過時間
            AnimationCurve anima1 = new AnimationCurve
                (
                    new Keyframe(0, 0),
                    new Keyframe(time, -2)
                );
            
            AnimationCurve anima2 = new AnimationCurve
                (
                    new Keyframe(0, 0),
                    new Keyframe(time, 30)
                );

            //****************************************************************
            //つまべい時に鳴らす音

            soundAudio.PlayFoundSE();
            //****************************************************************
            float posY;//変化させるｙ座標を保持

            //0.3秒間カーブに沿った移動をさせる。
            do
            {
                delta += Time.deltaTime;
                // anima1 goes from 0 to -2 over 0.3 s with flat end tangents, so at 0.15 s the
                // offset is -1.
                posY = anima1.Evaluate(delta) + standardPos_y;//カーブからｙ軸移動量を取得
                target_Object.transform.position = new Vector3(target_Object.transform.position.x, posY, target_Object.transform.position.z);
                yield return null;
            } while (delta < time);


            delta = 0;
            // Re-reading the height makes the 30-unit rise start from the dipped position, so the
            // object ends 28 units above where it started.
            standardPos_y = target_Object.transform.position.y;//ｙ座標を見つけた時点でのｙ座標へセット
            //0.3秒間カーブに沿った移動をさせる。
            do
            {
                delta += Time.deltaTime;
                posY = anima2.Evaluate(delta) + standardPos_y;//カーブからｙ軸移動量を取得
                target_Object.transform.position = new Vector3(target_Object.transform.position.x, posY, target_Object.transform.position.z);
                yield return null;
            } while (delta < time);
            
            // These steps run only after both loops finish, and need an Explorer_GameManager and a
            // CountMoniter in the scene.
            gameManager.Target_Count -= 1;
            countMoniter.application();
            Destroy(target_Object);
        }
        IEnumerator DwellMotion()
        {
            //****************************************************************
            //ボタンターゲットを大きくする。画面内にある時は+40。DwellTimeを始めてからの時間

            //****************************************************************            
            
            InCoroutine = true;
            //****************************************************************
            VibemanState.Write_Messeage("");
            //****************************************************************
            Vector3 standardScall = target_Object.transform.localScale;//拡大前のスケールを記録
            Vector3 targetScall = target_Object.transform.localScale;//拡大後のスケール
            //****************************************************************
            float time = 0.25f;//カーブの所要時間
            float delta = 0;//経過時間
            
            //****************************************************************
            //何回左右に振るかを決める。
            float num = 0.5f;//左右に振る回数決める
            // With num 0.5, cycle is 2, so over each 0.25 s pass sin(2π·2·delta) covers half a
            // wave and SinValue runs 1→2→1; at a rate of 40 the added scale goes about 40→80→40.
            float cycle = 1 / num;//振るのにかかる時間　振る周期は2PIになっているので、周波数を上げれば速くなる。
            //****************************************************************
            for(int i = 0; i < 6; i ++){
                // Six passes of 0.25 s give about 1.5 s of continuous dwell before the found
                // sequence, with the dwell sound playing at the start of each pass.
                soundAudio.PlayDwellSE();
                do
                {
                    delta += Time.deltaTime;
                    float SinValue = Mathf.Sin(Mathf.PI * 2 * cycle * delta) + 1;//ボタンを照らす度合い　図式の幅は二倍になっているため、２で抑える
                    targetScall = new Vector3(standardScall.x + SinValue * scall_Rate, standardScall.y + SinValue * scall_Rate, standardScall.z + SinValue * scall_Rate);//拡大した後の大きさを決定
                    target_Object.transform.localScale = targetScall;//サイズを拡大
                    yield return null;
                    // The check follows the yield, so leaving the target is noticed within a
                    // frame; the scale is restored and InCoroutine cleared so a later dwell starts
                    // afresh from pass one.
                    if (!DwellTarget)
                    {
                        delta = 0;
                        InCoroutine = false;
                        target_Object.transform.localScale = standardScall;
                        yield break;
                    }
                } while (delta < time);

                delta = 0;
            }
            // InCoroutine stays true from here on, so Update starts no new dwell while the object
            // is being found.
            StartCoroutine(FoundMethod());
        }
        private void OnBecameVisible()
        {
            InScreen = true;
            // These callbacks need a Renderer on this object; CameraNum is a single static total
            // shared by all targets.
            SensorController.CameraNum++;
        }
        private void OnBecameInvisible()
        {
            InScreen = false;
            SensorController.CameraNum--;
        }
        /// <summary>
        /// Maps horizontal screen offset to a 0..10 step: the offset is scaled to 20 units per
        /// screen width, subtracted from 11 and clamped. On a 1920-wide screen, x 1152 gives offset
        /// 192, angle 2, result 9.
        /// </summary>
        private int SensorCategory(Vector3 targetPos)
        {
            Vector3 scr = cam.WorldToScreenPoint(targetPos);//ターゲットのスクリーン座標値取得

            //画角を基に計算
            scr = new Vector3(scr.x - Screen.width / 2, scr.y - Screen.width / 2, 0);//画面の半分
            float angle = scr.x * 20 / Screen.width;//画面座標とターゲットの位置から角度に変換
            angle = Mathf.Abs(angle);//角度を絶対値にする。
            angle = 11 - angle;//大きいほどカメラに近くなるように
            angle = Mathf.Clamp(angle, 0, 10);
            return (int)angle;
        }
    }
}
