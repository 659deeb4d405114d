// Options, settings files, language, dwell widgets, panels and title decorations, on the title's
// config canvas ("Start", as the program builds it).
using System.Linq;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests of the title's config canvas and title scene. BackToTitle reloads "Start", so each test
/// can show what a later scene reads back from the saves.
/// </summary>
public class OptionsTests : GameTest
{
    /// <summary>
    /// The settings file the gaze trace options are written to; HasSettings reads it as plain text.
    /// </summary>
    const string Xml = "YOUR_RESOURCES/Settings/GeneralSetting.xml";
    /// <summary>
    /// The colour a chosen button takes; the buttons not chosen stay white.
    /// </summary>
    static readonly Color Lit = new Color(231f / 255, 178f / 255, 19f / 255);

    /// <summary>
    /// GameObject.Find returns null for a missing object, so these helpers throw instead of
    /// returning a default.
    /// </summary>
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static string Shown(string name) { return Find<TMP_Text>(name).text; }
    /// <summary>
    /// Each value is matched together with its closing "&lt;", so "1" cannot match a stored "10".
    /// </summary>
    void HasSettings(string enable, string time, string width, string colour)
    {
        string xml = Read(Xml);
        Assert.Contains("<GazeTraceEnable>" + enable + "<", xml);
        Assert.Contains("<GazeTraceTime>" + time + "<", xml);
        Assert.Contains("<GazeTraceWidth>" + width + "<", xml);
        Assert.Contains("<GazeTraceColor>" + colour + "<", xml);
    }

    /// <summary>The program started, its licence accepted, and the title's config canvas opened.</summary>
    void OpenConfig()
    {
        StartGame();
        Click("MainUI/ConfigButton");
    }

    /// <summary>Back to the title, as its T key or a game's title button does; the config canvas opened again.</summary>
    static void BackToTitle(bool config = true)
    {
        // Loads "Start" directly and waits one frame for its objects to start before the config
        // button is clicked.
        SceneManager.Load("Start");
        Frames();
        if (config) Click("MainUI/ConfigButton");
    }

    [Fact]
    public void GazeTraceSettingsAreSavedShownReadBackAndReset()
    {
        OpenConfig();
        // The defaults are off, 3 s, 5 px and colour 1, which is red.
        HasSettings("0", "3", "5", "1");
        Assert.Equal("3s", Shown("TimeText"));
        Assert.Equal("5px", Shown("WidthText"));
        Assert.Equal("Off", Shown("EnableText"));
        Assert.Equal(new Color(1, 0, 0), OptionManager.GazeTrace_Color);

        // Time goes from 3 to 4 s, width from 5 to 4 px, and colour becomes 6, which is blue.
        Click("TimePlus");
        Click("WidthMinus");
        Find<TMP_Dropdown>("Colour").value = 6;
        Click("CloseButton");
        Press(KeyCode.G);
        // G, pressed after closing, turns the trace on, and the file already holds all four new
        // values with no scene change in between.
        HasSettings("1", "4", "4", "6");
        Assert.Equal("4s", Shown("TimeText"));
        Assert.Equal("4px", Shown("WidthText"));
        Assert.Equal("On", Shown("EnableText"));
        Assert.Equal((4f, 4f, true), (OptionManager.GazeTrace_Time, OptionManager.GazeTrace_Width, OptionManager.GazeTrace_Flag));
        Assert.Equal(new Color(0, 0, 1), OptionManager.GazeTrace_Color);

        // The flag is cleared in memory, so the true read after the reload can only come from the
        // saved settings.
        OptionManager.GazeTrace_Flag = false;
        BackToTitle();
        Assert.Equal("4s", Shown("TimeText"));
        Assert.Equal("4px", Shown("WidthText"));
        Assert.Equal(6, Find<TMP_Dropdown>("Colour").value);
        Assert.True(OptionManager.GazeTrace_Flag);

        // Default asks first. Yes resets the four trace values, also writes GazeView false, and
        // removes the dialog.
        Click("Default");
        Click("Dialog/Yes");
        Assert.Null(GameObject.Find("Dialog"));
        HasSettings("0", "3", "5", "1");
        Assert.Contains("<GazeView>false<", Read(Xml));
        Assert.Equal("3s", Shown("TimeText"));
        Assert.Equal("5px", Shown("WidthText"));
        Assert.Equal("Off", Shown("EnableText"));
        Assert.Equal((3f, 5f, false), (OptionManager.GazeTrace_Time, OptionManager.GazeTrace_Width, OptionManager.GazeTrace_Flag));
        Assert.Equal(new Color(1, 0, 0), OptionManager.GazeTrace_Color);
    }

    [Fact]
    public void GazeTraceSlidersStopAtTheirEnds_DefaultNoKeepsTheSettings()
    {
        OpenConfig();
        // Three presses from 3 s give 2, 1 and then 1 again, because 1 s is the lowest time.
        for (int i = 0; i < 3; i++) Click("TimeMinus");
        Assert.Equal("1s", Shown("TimeText"));
        // 20 px is the highest width: WidthPlus leaves it there.
        Find<Slider>("Width").value = 20;
        Click("WidthPlus");
        Assert.Equal("20px", Shown("WidthText"));
        // A change made with the slider is saved just like a button press.
        HasSettings("0", "1", "20", "1");

        Click("Default");
        Assert.NotNull(GameObject.Find("Dialog"));
        // No closes the dialog and leaves the file as it was.
        Click("Dialog/No");
        Assert.Null(GameObject.Find("Dialog"));
        HasSettings("0", "1", "20", "1");
    }

    /// <summary>
    /// Setting text does not fire onEndEdit, so the event is invoked here as finishing an edit
    /// would.
    /// </summary>
    static void Type(string text) { var box = Find<TMP_InputField>("Box"); box.text = text; box.onEndEdit.Invoke(text); }

    [Fact]
    public void DwellTimeFollowsButtonsKeysTextBoxAndSlider()
    {
        OpenConfig();
        Assert.Equal("1.0", Find<TMP_InputField>("Box").text);
        // The default dwell is 1.0 s. Up adds 0.1, and the value, the label and the slider all
        // follow.
        Click("Dwell/Up");
        Assert.Equal(1.1f, Setting_Manager.Dwell_Time, 4);
        Assert.Equal("1.1s", Shown("Shown"));
        Assert.Equal(1.1f, Find<Slider>("Dwell/Slider").value, 4);
        // The arrow keys step by 0.1 too: 1.1 + 0.1 + 0.1 − 0.1 = 1.2.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal(1.2f, Setting_Manager.Dwell_Time, 4);
        // A trailing "s" is accepted.
        Type("2.5s");
        Assert.Equal(2.5f, Setting_Manager.Dwell_Time, 4);
        // Text that is not a number is refused, and the box goes back to the current value with
        // its unit.
        Type("abc");
        Assert.Equal("2.5s", Find<TMP_InputField>("Box").text);
        // The slider sets the dwell as well, and the label shows it to one decimal.
        Find<Slider>("Dwell/Slider").value = 7;
        Assert.Equal("7.0s", Shown("Shown"));

        BackToTitle();
        // After the reload the box shows the saved value without the unit.
        Assert.Equal("7.0", Find<TMP_InputField>("Box").text);
    }

    [Fact]
    public void DwellTimeStaysWithinATenthToTenSeconds()
    {
        OpenConfig();
        // Typing 20 and then pressing Up ends at the 10 s top.
        Type("20");
        Click("Dwell/Up");
        Assert.Equal(10f, Setting_Manager.Dwell_Time, 4);
        // Typing 0 and then stepping down twice ends at the 0.1 s bottom.
        Type("0");
        Press(KeyCode.DownArrow);
        Click("Dwell/Down");
        Assert.Equal(0.1f, Setting_Manager.Dwell_Time, 4);
        Assert.Equal("0.1s", Shown("Shown"));
    }

    [Fact]
    public void SizeBackgroundAndCatchObjectChoicesAreSavedRestoredAndHighlighted()
    {
        // Checks all seven choice buttons: those named are lit and every other one is white.
        void Highlighted(params string[] lit)
        {
            foreach (var b in new[] { "Small", "Medium", "Large", "On", "Off", "Normal", "Simple" })
                Assert.Equal(System.Array.IndexOf(lit, b) >= 0 ? Lit : Color.white, Find<Image>(b).color);
        }
        OpenConfig();
        // The defaults are Medium, background On and Normal, and with the background on the stage
        // shows Back.
        Highlighted("Medium", "On", "Normal");
        Assert.True(GameObject.Find("Stage").GetComponent<BackGround>().Back.activeSelf);

        // Large gives size 3, Off clears bgb and Simple clears tb.
        Click("Large");
        Click("Off");
        Click("Simple");
        Highlighted("Large", "Off", "Simple");
        Assert.Equal((3, false, false), (Size_Button.size, BackGround_Button.bgb, CatchObject_Button.tb));

        // The size is changed in memory, so the 3 read after the reload comes from the save.
        Size_Button.size = 2;
        BackToTitle();
        Highlighted("Large", "Off", "Simple");
        Assert.Equal(3, Size_Button.size);
        var stage = GameObject.Find("Stage").GetComponent<BackGround>();
        // With the background Off the reloaded stage shows Cube instead of Back.
        Assert.Equal((false, true), (stage.Back.activeSelf, stage.Cube.activeSelf));
    }

    [Fact]
    public void LanguageSwitchesTheTitlesTextsHiddenOnesTooIsSavedAndRestored()
    {
        // English is set before the start, so the first texts are the English ones.
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        Localize.langage = Langage.English;
        OpenConfig();
        // FindObjectsOfTypeAll also returns inactive objects, so this Text is one that is not on
        // screen.
        var hiddenText = Resources.FindObjectsOfTypeAll<Translation_Text>()[0].GetComponent<Text>();
        var start = Resources.FindObjectsOfTypeAll<Translation>()[0].GetComponent<TMP_Text>();
        Assert.Equal("Start", start.text);
        Assert.Same(Localize.FontAsset, start.font);
        Assert.Equal("Time", hiddenText.text);

        // Value 1 is Japanese. Shown and hidden texts change at once, and the choice is saved
        // under "Langage".
        Find<TMP_Dropdown>("Language").value = 1;
        Assert.Equal("スタート", start.text);
        Assert.Equal("タイム", hiddenText.text);
        Assert.Equal(Langage.Japanese, SaveGame.Load<Langage>("Langage"));

        // The language is set back in memory, so the Japanese title text after the reload comes
        // from the save. The canvas is opened only afterwards, to read the dropdown.
        Localize.langage = Langage.English;
        BackToTitle(false);
        Assert.Equal("スタート", Shown("MainUI/StartText"));
        Click("MainUI/ConfigButton");
        Assert.Equal(1, Find<TMP_Dropdown>("Language").value);
    }

    [Fact]
    public void DwellButtonAndWarningButtonsActByDwellAndByClick()
    {
        StartGame();
        var button = GameObject.Find("MainUI/FruitsButton");
        // Hovering fills the bar. At 1.9 s the scene is still the title and the select sound has
        // played, and by 2.1 s the fruit game is loaded.
        Hover(button);
        Seconds(1.9f);
        Assert.Equal("Start", SceneManager.GetActiveScene().name);
        Assert.Equal(1.9f, Find<Slider>("FruitsButton/Bar").value, 1);
        Assert.Contains(Find<AudioSource>("Select_SE").played, c => c?.name == "Select");
        Seconds(0.2f);
        Assert.Equal("Fruits_catch", SceneManager.GetActiveScene().name);

        BackToTitle(false);
        // The warning canvas is opened directly, and hovering OK closes it within 1.25 s.
        Object.FindObjectOfType<DontFileFound>().Open_WarningCanvas();
        Assert.True(Find<Canvas>("Warning").enabled);
        Hover(GameObject.Find("Warning/OK"));
        Seconds(1.25f);
        Assert.False(Find<Canvas>("Warning").enabled);
        Hover(GameObject.Find("Warning/Exit"));
        // Exit is clicked while hovered, and it quits the application.
        Click("Warning/Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void DwellButtonStartsOverOnLeave_WarningProgressFallsBackSlowly()
    {
        StartGame();
        // Two hovers of 1.5 s each, 3 s in all, do not leave the title, because leaving starts the
        // bar over.
        var button = GameObject.Find("MainUI/ExplorerButton");
        Hover(button);
        Seconds(1.5f);
        Leave(button);
        Frames();
        Hover(button);
        Seconds(1.5f);
        Leave(button);
        Frames();
        Assert.Equal("Start", SceneManager.GetActiveScene().name);

        // Without any fall-back, 0.8 + 0.6 = 1.4 s of hover would pass the 1.25 s that closed the
        // warning above. It is still open, so some progress was lost in the 0.3 s away, yet it
        // closes after 0.75 s of renewed hover.
        Object.FindObjectOfType<DontFileFound>().Open_WarningCanvas();
        var ok = GameObject.Find("Warning/OK");
        Hover(ok);
        Seconds(0.8f);
        Leave(ok);
        Seconds(0.3f);
        Hover(ok);
        Seconds(0.6f);
        Assert.True(Find<Canvas>("Warning").enabled);
        Seconds(0.15f);
        Assert.False(Find<Canvas>("Warning").enabled);
    }

    [Fact]
    public void OptionTabsOptionModesAndShortcutMenuOpenAndClose()
    {
        OpenConfig();
        Assert.NotNull(GameObject.Find("Panel0"));
        Assert.Null(GameObject.Find("Panel1"));
        // Each tab swaps in its own panel. The chosen tab turns black and the other light grey.
        Click("Tab1");
        Assert.Null(GameObject.Find("Panel0"));
        Assert.NotNull(GameObject.Find("Panel1"));
        Assert.Equal((Color.black, new Color(0.75f, 0.75f, 0.75f)), (Find<Image>("Tab1").color, Find<Image>("Tab0").color));

        Assert.NotNull(GameObject.Find("GamePanel"));
        // The Game and Images tabs work the same way, but the tab not chosen is gray.
        Click("ImagesTab");
        Assert.Null(GameObject.Find("GamePanel"));
        Assert.NotNull(GameObject.Find("ImagesPanel"));
        Assert.Equal((Color.black, Color.gray), (Find<Image>("ImagesTab").color, Find<Image>("GameTab").color));
        Click("CloseButton");

        // P opens the shortcut canvas.
        Press(KeyCode.P);
        Assert.True(Find<Canvas>("ShortcutCanvas").enabled);
        // timeScale is set to 0 so that Close is seen putting it back to 1.
        Time.timeScale = 0;
        Click("ShortcutCanvas/Close");
        Assert.False(Find<Canvas>("ShortcutCanvas").enabled);
        Assert.Equal(1, Time.timeScale);

        Assert.Null(GameObject.Find("PauseUI"));
        // The pause button sets Button_ShortcutMenu.click and opens PauseUI. PauseUI closes
        // through its own close button or by pressing the pause button again.
        Click("MainUI/PauseButton");
        Assert.True(Button_ShortcutMenu.click);
        Click("PauseUI/PauseCloseButton");
        Assert.Null(GameObject.Find("PauseUI"));
        Click("MainUI/PauseButton");
        Assert.NotNull(GameObject.Find("PauseUI"));
        Click("MainUI/PauseButton");
        Assert.Null(GameObject.Find("PauseUI"));
    }

    [Fact]
    public void TitleBackgroundsFadeInTurnFruitsFallPlayerMoves()
    {
        StartGame();
        float Alpha(string name) { return Find<RawImage>(name).color.a; }
        // By 2.1 s a fruit has been added as the stage's last child, at height 12 and at a whole x
        // between −7 and 7.
        Seconds(2.1f);
        var stage = GameObject.Find("Stage").transform;
        var fruit = stage.GetChild(stage.childCount - 1);
        Assert.Contains(fruit.gameObject.name, new[] { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)" });
        Assert.Equal(12f, fruit.localPosition.y);
        Assert.InRange(fruit.localPosition.x, -7, 7);
        Assert.Equal(fruit.localPosition.x, Mathf.Round(fruit.localPosition.x));

        // At 20.1 s Bg0 has faded to 1/255 with Bg1 full, and by 33.6 s the two have swapped.
        Seconds(18f);
        Assert.Equal((1f / 255, 1f), (Alpha("Bg0"), Alpha("Bg1")));
        Seconds(13.5f);
        Assert.Equal((1f, 1f / 255), (Alpha("Bg0"), Alpha("Bg1")));

        var player = GameObject.Find("Player").transform;
        // Holding Up for ten frames raises the player to 0.5, and one A press then moves it −0.05
        // in x.
        Input.SetKey(KeyCode.UpArrow, true);
        Frames(10);
        Input.SetKey(KeyCode.UpArrow, false);
        Press(KeyCode.A);
        Assert.Equal(0.5f, player.position.y, 4);
        Assert.Equal(-0.05f, player.position.x, 4);
    }

    [Fact]
    public void GazeCursorFollowsTheEyesZTogglesAndThePanelSavesWhatTheNextStartRestores()
    {
        StartGame();
        // The canvas and move_Icon fields are read through Get, and the cursor canvas starts
        // hidden.
        var display = Object.FindObjectOfType<Gaze_Display>();
        var canvas = (Canvas)display.Get("canvas");
        var icon = ((GameObject)display.Get("move_Icon")).GetComponent<Image>();
        Assert.False(canvas.enabled);
        // The icon is placed at the eye coordinates on the next frame.
        Exe_Awake.Eyes_X = 300; Exe_Awake.Eyes_Y = 200;
        Frames();
        Assert.Equal(new Vector3(300, 200), icon.transform.position);
        // Z shows the cursor and saves GazeView as true.
        Press(KeyCode.Z);
        Assert.True(canvas.enabled);
        Assert.True(SaveGame.Load<bool>("GazeView"));

        // Back at the title its own copy gives way; with the panel open, Z goes through its switch.
        BackToTitle();
        Assert.Same(display, Object.FindObjectsOfType<Gaze_Display>().Single());
        Click("Tab1");
        Assert.Equal("ON", Find<Text>("GazeViewPanel/Label").text);
        Press(KeyCode.Z);
        Assert.False(canvas.enabled);
        // The panel's label follows the switch.
        Assert.Equal("OFF", Find<Text>("GazeViewPanel/Label").text);
        // Setting the switch to 1 shows the cursor again.
        Find<Slider>("GazeViewPanel/Switch").value = 1;
        Assert.True(canvas.enabled);
        // Icon1 chooses sprite 1 and saves its index.
        Click("GazeViewPanel/Icon1");
        Assert.Equal(1, SaveGame.Load<int>("GazeView_Sprite_Num"));

        // The next start.
        Engine.Reset();
        // After the reset the saved choices come back: the cursor is shown with sprite 1 at 130 by
        // 130, the chosen icon is white and the other is dimmed to 0.3.
        OpenConfig();
        display = Object.FindObjectOfType<Gaze_Display>();
        icon = ((GameObject)display.Get("move_Icon")).GetComponent<Image>();
        Assert.True(((Canvas)display.Get("canvas")).enabled);
        Assert.Same(((Sprite[])display.Get("circle_Icon"))[1], icon.sprite);
        Assert.Equal(new Vector2(130, 130), icon.rectTransform.sizeDelta);
        Click("Tab1");
        Assert.Equal("ON", Find<Text>("GazeViewPanel/Label").text);
        Assert.Equal(Color.white, Find<Image>("GazeViewPanel/Icon1").color);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), Find<Image>("GazeViewPanel/Icon0").color);
    }

    [Fact]
    public void TraceColourItemsColourTheirSwatchesFromTheirNames()
    {
        StartGame();
        // Each swatch takes its colour from the colour name in its item's label, while the item
        // background stays white.
        Assert.Equal(Color.magenta, Find<Image>("Item 3: Magenta/Swatch").color);
        Assert.Equal(Color.white, Find<Image>("Item 3: Magenta/Item Background").color);
        Assert.Equal(Color.blue, Find<Image>("Item 6: Blue/Swatch").color);
    }
}
