/*
 * Runs the options screen: tab buttons that switch panels, a restore-defaults dialog, and controls
 * for the gaze trace's on/off state, lifetime, width and colour. Each trace handler copies its
 * control's value into a public static field, saves it through SettingRepository and calls
 * StateReset_Method on a GazeLinkLine_Create found in the scene. The on/off value is saved by
 * GazeTraceEnbleSlider_Change instead. Start hides the canvas, then wires the tabs, the trace
 * controls and the dialog. GazeTrace_Init adds its listeners before loading stored values, so each
 * load that changes a control runs that control's handler.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class OptionManager : MonoBehaviour
{
    [SerializeField] AudioSource selectSE;
    [SerializeField] Button[] OptionTab_Button;
    [SerializeField] GameObject[] OptionTab_Panel;//初期化時はすべてを使用不可にしておく
    [SerializeField] Button defalt_Button;
    [SerializeField] GameObject defalt_dialog_Panel;//初期化時はすべてを使用不可にしておく

    //注視の軌跡の色．変更した際はGazeLinkLine_Createへと渡す
    [SerializeField] TMP_Dropdown gazeTraceColor_Dropdown;
    //注視の軌跡の残存時間．変更した際はGazeLinkLine_Createへと渡す
    [SerializeField] Slider gazeTraceTime_Slider;
    [SerializeField] Button[] gazeTraceTime_Btn;
    [SerializeField] TextMeshProUGUI gazeTraceTime_Text;
    //注視の軌跡のサイズ．変更した際はGazeLinkLine_Createへと渡す
    [SerializeField] Slider gazeTraceWidth_Slider;
    [SerializeField] Button[] gazeTraceWidth_Btn;
    [SerializeField] TextMeshProUGUI gazeTraceWidth_Text;
    //スライドの変更を感知する
    [SerializeField] Slider gazeTraceEnable_Slider;
    [SerializeField] Sprite spriteImage;

    //パブリックな領域．変更時に渡す．
    public static float GazeTrace_Time;
    public static bool GazeTrace_Flag;
    public static Color GazeTrace_Color;
    public static float GazeTrace_Width;

    [SerializeField] Canvas Option_Canvas;


    void Start()
    {
        Option_Canvas.enabled = false;
        TabButton_Init();
        GazeTrace_Init();
        DefaltButton_Init();
    }

    /// <summary>
    /// Both loops walk OptionTab_Panel and index OptionTab_Button with the same number, so button i
    /// pairs with panel i. The button array must therefore be at least as long as the panel array.
    /// The active tab's button turns black and the rest turn light grey.
    /// </summary>
    void TabButton_Init()
    {
        Color on_color = new Color(0,0,0);
        Color off_color = new Color(0.75f, 0.75f, 0.75f);

        for (int i = 0; i < OptionTab_Button.Length; i++)
        {
            // Copies i so each listener keeps its own tab index; a for-loop variable is shared by
            // every closure once the loop ends.
            int _k = i;
            OptionTab_Button[i].onClick.AddListener(() =>
            {
                for (int j = 0; j < OptionTab_Panel.Length; j++)
                {
                    if (j == _k)
                    {
                        OptionTab_Button[j].GetComponent<Image>().color = on_color;
                        OptionTab_Panel[j].SetActive(true);
                    }
                    else
                    {
                        OptionTab_Button[j].GetComponent<Image>().color = off_color;
                        OptionTab_Panel[j].SetActive(false);
                    }
                }
                Debug.Log("_k:" + _k);
                selectSE.Play();
            });
        }

        // Panel 0 is shown at startup with its button highlighted.
        int first_num = 0;
        for (int i = 0; i < OptionTab_Panel.Length; i++)
        {

            if (i == first_num)
            {
                OptionTab_Button[i].GetComponent<Image>().color = on_color;
                OptionTab_Panel[i].SetActive(true);
            }
            else
            {
                OptionTab_Button[i].GetComponent<Image>().color = off_color;
                OptionTab_Panel[i].SetActive(false);
            }
        }
    }

    void DefaltButton_Init()
    {
        defalt_Button.onClick.AddListener(() =>
        {
            defalt_dialog_Panel.SetActive(true);
            selectSE.Play();
        });

        // Buttons come back in hierarchy order: the first is treated as no and the second as yes,
        // so reordering the dialog's children swaps them.
        var dig_buttons = defalt_dialog_Panel.GetComponentsInChildren<Button>();
        //no
        dig_buttons[0].onClick.AddListener(() =>
        {
            defalt_dialog_Panel.SetActive(false); selectSE.Play();
        });

        //yes
        dig_buttons[1].onClick.AddListener(() =>
        {
            Reset_of_Number();
            defalt_dialog_Panel.SetActive(false);
            selectSE.Play();
        });
        defalt_dialog_Panel.SetActive(false);
    }

    /// <summary>
    /// Rewrites the settings file with defaults, then pushes each stored value into its control.
    /// Every value that changes fires that control's handler, which updates the statics. For
    /// example, colour resets to 1, which selects Red.
    /// </summary>
    void Reset_of_Number()
    {
        SettingRepository.Generation(Application.dataPath + SettingRepository.SavePath);
        gazeTraceEnable_Slider.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceEnable));
        gazeTraceTime_Slider.value = float.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceTime));
        gazeTraceWidth_Slider.value = float.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceWidth));
        gazeTraceColor_Dropdown.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceColor));
    }


    void GazeTrace_Init()
    {
        string enable_key = "gazeTraceEnable_Key";
        //注視点の描写と表示の残存時間を関連付ける箇所
        var timeKey = SettingRepository.GeneralSetting.GazeTraceTime;
        var widthKey = SettingRepository.GeneralSetting.GazeTraceWidth;
        var colorKey = SettingRepository.GeneralSetting.GazeTraceColor;

        // dropdownText and color are parallel arrays: dropdown index n shows dropdownText[n] and
        // selects color[n]. A stored value of 4, for example, gives Green (0,1,0).
        string[] dropdownText = new string[] { "Black", "Red", "Yellow", "Magenta", "Green", "Cyan", "Blue", "White" };
        Color[] color = new Color[]
        {
            new Color(0,0,0),          //Black   
            new Color(1,0,0),          //Red     
            new Color(1,1,0),          //Yellow  
            new Color(1,0,1),          //Magenta 
            new Color(0,1,0),          //Green   
            new Color(0,1,1),          //Cyan    
            new Color(0,0,1),          //Blue    
            new Color(1,1,1)           //White   
        };


        var enable_ESM = gazeTraceEnable_Slider.GetComponent<EnableSlider_Management>();

        //注視点を記録を「する」「しない」で決まるスライダー
        gazeTraceEnable_Slider.onValueChanged.AddListener((float a) =>
        {
            //OFFのとき
            if (gazeTraceEnable_Slider.value == 0)
            {
                // Only exactly 0 means off; any other slider value, such as 1, sets the flag true.
                GazeTrace_Flag = false;
            }
            //ONのとき
            else
            {
                GazeTrace_Flag = true;
            }
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        enable_ESM.Slider_Init(enable_key);

        //注視点を表示し続ける残存時間
        gazeTraceTime_Slider.minValue = 1f;
        // The slider clamps values to 1–10 s, so the minus and plus buttons stop at the ends: 10
        // plus 1 stays 10.
        gazeTraceTime_Slider.maxValue = 10f;
        gazeTraceTime_Slider.onValueChanged.AddListener((float a) =>
        {
            GazeTrace_Time = gazeTraceTime_Slider.value;
            // The text and the saved string both use float.ToString, so 3 is shown as 3s and
            // stored as 3, which float.Parse reads back at load.
            gazeTraceTime_Text.text = GazeTrace_Time.ToString() + "s";
            SettingRepository.Save(timeKey, GazeTrace_Time.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        gazeTraceTime_Btn[0].onClick.AddListener(() =>
        {
            gazeTraceTime_Slider.value -= 1;
            selectSE.Play();
        });
        gazeTraceTime_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceTime_Slider.value += 1;
            selectSE.Play();
        });

        //注視軌跡を表示するサイズ
        gazeTraceWidth_Slider.minValue = 1f;
        // Width runs from 1 to 20 and is shown with a px suffix; the buttons step it by 1 within
        // that range.
        gazeTraceWidth_Slider.maxValue = 20f;
        gazeTraceWidth_Slider.onValueChanged.AddListener((float a) =>
        {
            GazeTrace_Width = gazeTraceWidth_Slider.value;
            SettingRepository.Save(widthKey, GazeTrace_Width.ToString());
            gazeTraceWidth_Text.text = GazeTrace_Width.ToString() + "px";
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
        });
        gazeTraceWidth_Btn[0].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value -= 1;
            selectSE.Play();
        });
        gazeTraceWidth_Btn[1].onClick.AddListener(() =>
        {
            gazeTraceWidth_Slider.value += 1;
            selectSE.Play();
        });

        //注視点の描写色を決める
        gazeTraceColor_Dropdown.ClearOptions();
        // Every option carries the same sprite. The caption image is tinted with the chosen colour
        // on change and at load.
        var optionList = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < dropdownText.Length; i++)
        {
            optionList.Add(new TMP_Dropdown.OptionData(dropdownText[i], spriteImage));
        }
        gazeTraceColor_Dropdown.AddOptions(optionList);
        gazeTraceColor_Dropdown.onValueChanged.AddListener((int a) =>
        {
            GazeTrace_Color = color[gazeTraceColor_Dropdown.value];
            SettingRepository.Save(colorKey, gazeTraceColor_Dropdown.value.ToString());
            FindObjectOfType<GazeLinkLine_Create>().StateReset_Method();
            gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];
        });

        //プレイヤの環境設定ファイルから初期値の読み込み．
        gazeTraceEnable_Slider.value = int.Parse(SettingRepository.Load(SettingRepository.GeneralSetting.GazeTraceEnable));
        gazeTraceTime_Slider.value = float.Parse(SettingRepository.Load(timeKey));
        gazeTraceWidth_Slider.value = float.Parse(SettingRepository.Load(widthKey));
        //Colorに関してはValueを使う
        gazeTraceColor_Dropdown.value = int.Parse(SettingRepository.Load(colorKey));
        gazeTraceColor_Dropdown.captionImage.color = color[gazeTraceColor_Dropdown.value];

        // A stored value equal to the control's current value raises no change event, so the time,
        // width and colour statics are set here directly. GazeTrace_Flag is not set here; it keeps
        // its value unless the enable handler ran.
        GazeTrace_Time = gazeTraceTime_Slider.value;
        GazeTrace_Width = gazeTraceWidth_Slider.value;
        GazeTrace_Color = color[gazeTraceColor_Dropdown.value];
    }



    /// <summary>
    /// Flips the enable slider between 0 and 1. The assignment fires the slider's handler, which
    /// sets GazeTrace_Flag, and the new value is then saved. A float 1 is saved as 1, which
    /// int.Parse accepts at the next load.
    /// </summary>
    public void GazeTraceEnbleSlider_Change()
    {
        if (gazeTraceEnable_Slider.value == 0) gazeTraceEnable_Slider.value = 1;
        else gazeTraceEnable_Slider.value = 0;
        SettingRepository.Save(SettingRepository.GeneralSetting.GazeTraceEnable,gazeTraceEnable_Slider.value.ToString());
        Debug.Log("gazeTraceEnable_Slider.value::" + gazeTraceEnable_Slider.value);
    }



}
