/*
 * Saves a PNG screenshot when C is pressed or ScreenShot is called, then plays a camera sound and
 * flashes a shutter image for 0.2 seconds. A static reference lets the first instance survive
 * scene loads, while any later instance destroys itself in Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Capture : MonoBehaviour
{

    [SerializeField] AudioClip Camera_Sound;
    AudioSource SE_Audio;
    
    static GameObject CaptureObject;
    [SerializeField] Image shutter_Image;   //撮影時のシャッターエフェクト用の画像

    void Start()
    {
        // The first instance to start claims the static slot. A copy that arrives with a later
        // scene finds the slot taken and removes itself.
        if (CaptureObject == null)
        {
            CaptureObject = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
        SE_Audio = GetComponent<AudioSource>();
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ScreenShot();
        }
    }

    public void ScreenShot()
    {
        StartCoroutine(Shutter_Coroutine());
    }

    IEnumerator Shutter_Coroutine()
    {
        Debug.Log("スクショ");

        //保存先のフォルダの指定
        string success_path = Application.dataPath + "/../YOUR_RECORD/ScreenShot/";
        //ファイル名の設定
        string filename = System.DateTime.Now.ToString("yyyyMMddHHmmss");

        //指定パスにフォルダが存在しないかチェック
        if (!System.IO.Directory.Exists(success_path))
        {
            //フォルダがなければフォルダを作る
            System.IO.Directory.CreateDirectory(success_path);
        }
        //スクリーンショット
        ScreenCapture.CaptureScreenshot(success_path + filename + ".png");
        SE_Audio.PlayOneShot(Camera_Sound);
        // The screenshot is captured at the end of the frame, so waiting one frame keeps the
        // shutter image out of the saved picture.
        yield return null;
        shutter_Image.enabled = true;
        yield return new WaitForSeconds(0.2f);
        shutter_Image.enabled = false;
    }
}
