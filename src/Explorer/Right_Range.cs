/*
 * Widens a spotlight for a while when L is pressed. Update starts Sizechange_Coroutine to tween
 * spotAngle toward ScaleUpSize, and also starts LightSmole. LightSmole waits two seconds, plays
 * Alert, waits one more, then tweens back to defaultSize with the shrink sound. defaultSize is
 * read from the light in Start, and the object needs both a Light and an AudioSource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Explorer{
    /// <summary>
    /// スポットライトサイズ変更
    /// </summary>
    internal class Right_Range : MonoBehaviour
    {

        public float defaultSize; //ライトの初期サイズ

        //****************************
        // SE・UI用定数
        //****************************
        [SerializeField] AudioClip se_SizeUP;
        [SerializeField] AudioClip se_SizeDown;
        [SerializeField] AudioClip Alert;
        [SerializeField] float ScaleUpSize;
        Light _light;//このオブジェクトのライト情報を格納
        AudioSource audio;//このオブジェクトに付いているオーディオコンポーネント
        // Start is called before the first frame update
        void Start()
        {
            _light = GetComponent<Light>();
            defaultSize = _light.spotAngle;
            audio = GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.L))//キー入力を受けたらコルーチン実行　Lキー
            {
                StartCoroutine(Sizechange_Coroutine(_light, ScaleUpSize, se_SizeUP));//光サイズを拡大するコルーチンを呼び出す。
                StartCoroutine(LightSmole());//光サイズを２秒後に縮小するコルーチンを呼び出す。
            }
        }

        //*************************************************************************************
        /// <summary>
        /// 光サイズを推移的に変更するコルーチン
        /// </summary>
        /// <param name="light">光のデータが入っている変数</param>
        /// <param name="size">光を変更する大きさ。90前後が妥当だと思われる。角度で見れるため</param>
        /// <param name="SE">コルーチン用オーディオ</param>
        /// <returns></returns>
        public IEnumerator Sizechange_Coroutine(Light light, float size, AudioClip SE)
        {
            // This local defaultSize shadows the field; the curve starts from the current angle,
            // so a tween begun mid-change starts wherever the light is.
            float defaultSize = light.spotAngle;//変更前の大きさを記録
            //************************************************************************************
            //アニメーションカーブの計算
            float time = 0.5f;//カーブの所要時間
            float delta = 0;//経過時間
            AnimationCurve anima = new AnimationCurve
                (
                    new Keyframe(0, defaultSize),
                    new Keyframe(time, size) //設定された大きさにする。
                );
            //************************************************************************************
            //クリップ指定済みなのでクリップを用いて音を鳴らす。
            audio.PlayOneShot(SE);
            //************************************************************************************
            while (delta <= time)
            {
                // Because delta passes time before the loop ends, the last Evaluate reads past the
                // end key and gives its value, so the light settles at size.
                delta += Time.deltaTime;
                light.spotAngle = anima.Evaluate(delta);
                yield return null;
            }
        }
        /// <summary>
        /// Sets the angle at once, with no tween and no sound.
        /// </summary>
        public void ChangeLightSize(float size)
        {
            _light.spotAngle = size;
        }
        IEnumerator LightSmole()
        {
            // Shrinking begins three seconds after the press and widening takes 0.5 s, so the
            // light holds ScaleUpSize for about 2.5 s.
            yield return new WaitForSeconds(2);
            audio.PlayOneShot(Alert);
            yield return new WaitForSeconds(1);
            StartCoroutine(Sizechange_Coroutine(_light, defaultSize,se_SizeDown));
        }
    }
}
