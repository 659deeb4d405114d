/*************************************************************************
 [GazeViewPropaty.cs]
 オプション画面にあるGazeViewプロパティ
*************************************************************************/
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;


/// <summary>
/// Option-screen panel for the gaze icon. A slider acts as an on/off switch, and the icon buttons
/// choose which circle Gaze_Display shows. Both settings are restored from the saved "GazeView" and
/// "GazeView_Sprite_Num" values.
/// </summary>
public class GazeViewPropaty : MonoBehaviour
{
    [SerializeField]
    public Slider Enable_Swich;

    [SerializeField]
    Text enable_Text;

    [SerializeField]
    Image backGround;

    [SerializeField]
    Button[] IconButton = new Button[2];

    /// <summary>
    /// Found once in Start and used by the click and slider listeners below.
    /// </summary>
    Gaze_Display gaze_Display;

    // Start is called before the first frame update
    void Start()
    {
        gaze_Display = FindObjectOfType<Gaze_Display>();
        // Start only sets the label and colour here. The slider position itself is set from the
        // same saved value in OnEnable.
        if (SaveGame.Load<bool>("GazeView", false) == true)
        {
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }
        else
        {
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }

        int num = SaveGame.Load<int>("GazeView_Sprite_Num", 0);
        // The saved icon index is drawn full white and every other button is darkened to 0.3 grey.
        for (int i = 0; i < IconButton.Length; ++i)
        {
            Color color;
            if (i == num)
                color = new Color(1f, 1f, 1f, 1f);
            else
                color = new Color(0.3f, 0.3f, 0.3f, 1f);

            IconButton[i].GetComponent<Image>().color = color;
        }

        for (int i = 0; i < IconButton.Length; ++i)
        {
            // Copies i into a local so each listener keeps its own index. With i itself, every
            // listener would see the loop's final value.
            int local_val = i;
            IconButton[i].onClick.AddListener(() =>
            {
                gaze_Display.Set_Icon(local_val);

                for (int j = 0; j < IconButton.Length; ++j)
                {
                    Color color;
                    if (local_val == j)
                        color = new Color(1f, 1f, 1f, 1f);
                    else
                        color = new Color(0.3f, 0.3f, 0.3f, 1f);

                    IconButton[j].GetComponent<Image>().color = color;
                }
            });
        }

        // The slider value is cast to int: 1 means on and 0 means off.
        Enable_Swich.onValueChanged.AddListener((float val) =>
        {
            ChangeEnable((int)Enable_Swich.value);
        });
    }

    /// <summary>
    /// In Unity, OnEnable runs before Start, so on the first enable the slider listener isn't
    /// registered yet. On later enables, a changed value does fire ChangeEnable.
    /// </summary>
    void OnEnable()
    {
        if (SaveGame.Load<bool>("GazeView", false) == true)
            Enable_Swich.value = 1;
        else
            Enable_Swich.value = 0;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Setting Is_Enable also shows or hides the gaze canvas and saves the choice. Any value other
    /// than 1 counts as off.
    /// </summary>
    public void ChangeEnable(int num)
    {
        if (num == 1)
        {
            gaze_Display.Is_Enable = true;
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }
        else
        {
            gaze_Display.Is_Enable = false;
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }
    }
}
