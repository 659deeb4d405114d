/*
 * Drives the title buttons: Credit swaps the main camera and canvas for the sub pair, and Back
 * swaps them back. Config shows the config canvas and hides MainUI, Gaze hands off to Exe_Awake,
 * and End quits after a delay. Every click handler except Gaze plays the confirm sound, and
 * hovering plays the select sound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Title_Button : UnityEngine.MonoBehaviour, IPointerEnterHandler  // マウスのオーバー操作をするインターフェイスの実装
{
    public GameObject mainCamera;
    public GameObject subCamera;
    public GameObject mainCanvas;
    public GameObject subCanvas;
    public GameObject MainUI;
    public GameObject ConfigUI;
    [SerializeField]
    private Image eyebutton;
    public AudioSource Decision_SE;
    [SerializeField] private AudioSource Select_SE;


    // スタート時
    void Awake()
    {
        subCamera.SetActive(false);
        MainUI.SetActive(true);
        // Hands this scene's eye button image to Exe_Awake, then shows it bright when
        // Exe_Awake.X_Push is true and dimmed otherwise.
        FindObjectOfType<Exe_Awake>().eyebutton = eyebutton;
        if (Exe_Awake.X_Push)
        {
            eyebutton.color = new Color(1.0f, 1.0f, 1.0f);
        }
        else if (!Exe_Awake.X_Push)
        {
            eyebutton.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }


    /// <summary> マウスのオーバーイベントの処理 </summary>
    public void OnPointerEnter(PointerEventData data)
    {
        Select_SE.Play();
    }



    public void Credit_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        mainCamera.SetActive(false);
        mainCanvas.SetActive(false);
        subCamera.SetActive(true);
        subCanvas.SetActive(true);
    }

    public void Back_Onclick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        mainCamera.SetActive(true);
        mainCanvas.SetActive(true);
        subCamera.SetActive(false);
        subCanvas.SetActive(false);
    }


    public void Gaze_Click()
    {
        FindObjectOfType<Exe_Awake>().ClickedGazeBtn();
    }

    public void Config_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        ConfigUI.GetComponent<Canvas>().enabled = true;
        MainUI.SetActive(false);
    }

    public void End_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        // Invoke looks up End by name and runs it 0.5 s later, after the sound has started.
        Invoke("End", 0.5f);
    }

    void End()
    {
        
        Application.Quit();//ゲームプレイ終了
    }

}
