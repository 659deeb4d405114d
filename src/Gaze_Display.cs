/*************************************************************************
 [Gaze_Display.cs]
 視線を表示する円
*************************************************************************/
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

/// <summary>
/// Moves one icon to Exe_Awake.Eyes_X/Eyes_Y every frame on a canvas kept alive across scenes.
/// Visibility and icon choice are stored under "GazeView" and "GazeView_Sprite_Num".
/// </summary>
public class Gaze_Display : MonoBehaviour
{
    [SerializeField]
    Sprite[] circle_Icon = new Sprite[2];

    [SerializeField]
    GameObject move_Icon;

    [SerializeField]
    Canvas canvas;

    RectTransform icon_Transform;

    /// <summary>
    /// Static, so the state is shared across instances and scene loads.
    /// </summary>
    static bool is_Enable;

    GazeViewPropaty viewPropaty;

    public bool Is_Enable
    {
        get { return is_Enable; }
        set
        {
            is_Enable = value;
            // Each assignment shows or hides the canvas and saves the value at once.
            canvas.enabled = value;

            SaveGame.Save<bool>("GazeView", is_Enable);
        }
    }

    static bool is_Exist = false;

    /// <summary>
    /// The first instance survives scene loads and later copies are destroyed. Destroy takes effect
    /// at the end of the frame, so the canvas line below still runs on a copy. Start then restores
    /// the visibility from the save.
    /// </summary>
    private void Awake()
    {
        if (is_Exist == false)
        {
            is_Exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        this.canvas.enabled = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        icon_Transform = move_Icon.GetComponent<RectTransform>();

        // Reads "GazeView", the key the setter saves under, so the last state comes back.
        Is_Enable = SaveGame.Load<bool>("GazeView", false);
        canvas.enabled = Is_Enable;

        int num = SaveGame.Load<int>("GazeView_Sprite_Num", 0);
        // The saved number indexes circle_Icon. Icon 0 is sized 50×50 and any other icon 130×130.
        move_Icon.GetComponent<Image>().sprite = circle_Icon[num];
        if (num == 0)
            icon_Transform.sizeDelta = new Vector2(50f, 50f);
        else
            icon_Transform.sizeDelta = new Vector2(130f, 130f);
    }

    // Update is called once per frame
    void Update()
    {
        // Z toggles visibility. If the options panel exists, its slider is flipped between 0 and 1
        // so that its listener also updates the panel's label. Otherwise Is_Enable is flipped
        // directly.
        if (Input.GetKeyDown(KeyCode.Z))
        {
            viewPropaty = FindObjectOfType<GazeViewPropaty>();
            Debug.Log(viewPropaty);
            if (viewPropaty != null)
            {
                viewPropaty.Enable_Swich.value = 1 - viewPropaty.Enable_Swich.value;
            }
            else
            {
                Is_Enable = !Is_Enable;
                Debug.Log(Is_Enable);
            }
        }

        // Runs every frame, even while the canvas is disabled.
        Vector2 pos = new Vector2(Exe_Awake.Eyes_X, Exe_Awake.Eyes_Y);
        icon_Transform.position = pos;
    }

    /// <summary>
    /// Uses the same size rule as Start and saves num, so the choice comes back in the next Start.
    /// </summary>
    public void Set_Icon(int num)
    {
        move_Icon.GetComponent<Image>().sprite = circle_Icon[num];

        icon_Transform = move_Icon.GetComponent<RectTransform>();
        if (num == 0)
            icon_Transform.sizeDelta = new Vector2(50f, 50f);
        else
            icon_Transform.sizeDelta = new Vector2(130f, 130f);

        SaveGame.Save<int>("GazeView_Sprite_Num", num);
    }
}
