// Issue 3: options, settings files, language, dwell widgets, panels and title decorations, on scenes built here.
using System.Linq;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

public class OptionsTests : GameTest
{
    const string Xml = "YOUR_RESOURCES/Settings/GeneralSetting.xml";
    static readonly Color Lit = new Color(231f / 255, 178f / 255, 19f / 255);

    static TextMeshProUGUI Tmp(string name, GameObject parent) { return Obj(name, parent, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>(); }
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    static string Shown(string name) { return Find<TMP_Text>(name).text; }
    void HasSettings(string enable, string time, string width, string colour)
    {
        string xml = Read(Xml);
        Assert.Contains("<GazeTraceEnable>" + enable + "<", xml);
        Assert.Contains("<GazeTraceTime>" + time + "<", xml);
        Assert.Contains("<GazeTraceWidth>" + width + "<", xml);
        Assert.Contains("<GazeTraceColor>" + colour + "<", xml);
    }

    /// <summary>The option canvas of the title (scene 0) with its gaze-trace controls and the title's keys.</summary>
    static void BuildOptions()
    {
        Obj("Settings").AddComponent<SettingRepository>();
        var line = GameObject.Prefab("GazeLine"); line.AddComponent<Image>();
        var pointer = GameObject.Prefab("GazePointer"); pointer.AddComponent<SpriteRenderer>();
        Obj("GazeLines").AddComponent<GazeLinkLine_Create>().Set("gazeLinkLine_Obj", line).Set("gazePointer_Obj", pointer);
        var se = Sound(Obj("SE"), "Select");
        var canvas = Canvas("OptionCanvas").gameObject;
        var dialog = Obj("Dialog", canvas);
        Button("No", dialog); Button("Yes", dialog);
        Slider NewSlider(string name) { return Obj(name, canvas, typeof(Slider)).GetComponent<Slider>(); }
        var enable = NewSlider("Enable");
        var esm = enable.gameObject.AddComponent<EnableSlider_Management>().Set("enable_Slider", enable)
            .Set("enable_Txt", Tmp("EnableText", canvas)).Set("this_Setting", SettingRepository.GeneralSetting.GazeTraceEnable);
        enable.onValueChanged.AddListener(v => esm.Slider_ValueChange()); // the slider's OnValueChanged in the editor
        var colour = Obj("Colour", canvas, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        colour.captionImage = Obj("Caption", colour.gameObject, typeof(Image)).GetComponent<Image>();
        var om = Obj("Options").AddComponent<OptionManager>().Set("selectSE", se).Set("Option_Canvas", canvas.GetComponent<Canvas>())
            .Set("OptionTab_Button", new[] { Button("Tab0", canvas), Button("Tab1", canvas) })
            .Set("OptionTab_Panel", new[] { Obj("Panel0", canvas), Obj("Panel1", canvas) })
            .Set("defalt_Button", Button("Default", canvas)).Set("defalt_dialog_Panel", dialog)
            .Set("gazeTraceColor_Dropdown", colour).Set("gazeTraceEnable_Slider", enable)
            .Set("gazeTraceTime_Slider", NewSlider("Time")).Set("gazeTraceTime_Text", Tmp("TimeText", canvas))
            .Set("gazeTraceTime_Btn", new[] { Button("TimeMinus", canvas), Button("TimePlus", canvas) })
            .Set("gazeTraceWidth_Slider", NewSlider("Width")).Set("gazeTraceWidth_Text", Tmp("WidthText", canvas))
            .Set("gazeTraceWidth_Btn", new[] { Button("WidthMinus", canvas), Button("WidthPlus", canvas) });
        Obj("TitleKeys").AddComponent<Title_key_command>().Set("Decision_SE", se).Set("_OM", om)
            .Set("Shortcut_Canvas", Canvas("ShortcutCanvas")).Set("Option_Canvas", canvas.GetComponent<Canvas>());
    }

    [Fact]
    public void GazeTraceSettingsAreSavedShownReadBackAndReset()
    {
        Load("Title", BuildOptions);
        Frames();
        HasSettings("0", "3", "5", "1");
        Assert.Equal("3s", Shown("TimeText"));
        Assert.Equal("5px", Shown("WidthText"));
        Assert.Equal("Off", Shown("EnableText"));
        Assert.Equal(new Color(1, 0, 0), OptionManager.GazeTrace_Color);

        Click("TimePlus");
        Click("WidthMinus");
        Find<TMP_Dropdown>("Colour").value = 6;
        Press(KeyCode.G);
        HasSettings("1", "4", "4", "6");
        Assert.Equal("4s", Shown("TimeText"));
        Assert.Equal("4px", Shown("WidthText"));
        Assert.Equal("On", Shown("EnableText"));
        Assert.Equal((4f, 4f, true), (OptionManager.GazeTrace_Time, OptionManager.GazeTrace_Width, OptionManager.GazeTrace_Flag));
        Assert.Equal(new Color(0, 0, 1), OptionManager.GazeTrace_Color);

        OptionManager.GazeTrace_Flag = false;
        SceneManager.Load("Title");
        Frames();
        Assert.Equal("4s", Shown("TimeText"));
        Assert.Equal("4px", Shown("WidthText"));
        Assert.Equal(6, Find<TMP_Dropdown>("Colour").value);
        Assert.True(OptionManager.GazeTrace_Flag);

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
        Load("Title", BuildOptions);
        Frames();
        for (int i = 0; i < 3; i++) Click("TimeMinus");
        Assert.Equal("1s", Shown("TimeText"));
        Find<Slider>("Width").value = 20;
        Click("WidthPlus");
        Assert.Equal("20px", Shown("WidthText"));
        HasSettings("0", "1", "20", "1");

        Click("Default");
        Assert.NotNull(GameObject.Find("Dialog"));
        Click("Dialog/No");
        Assert.Null(GameObject.Find("Dialog"));
        HasSettings("0", "1", "20", "1");
    }

    static void BuildDwellTime()
    {
        var go = Obj("Dwell", null, typeof(AudioSource));
        go.AddComponent<DwellTimeClass>().Set("UpButton", Button("Up", go)).Set("DownButton", Button("Down", go))
            .Set("slider", Obj("Slider", go, typeof(Slider)).GetComponent<Slider>())
            .Set("Textbox_Dwelltime", Obj("Box", go, typeof(TMP_InputField)).GetComponent<TMP_InputField>())
            .Set("Text_DwellTime", Tmp("Shown", go));
    }
    static void Type(string text) { var box = Find<TMP_InputField>("Box"); box.text = text; box.onEndEdit.Invoke(text); }

    [Fact]
    public void DwellTimeFollowsButtonsKeysTextBoxAndSlider()
    {
        Load("Options", BuildDwellTime);
        Frames();
        Assert.Equal("1.0", Find<TMP_InputField>("Box").text);
        Click("Up");
        Assert.Equal(1.1f, Setting_Manager.Dwell_Time, 4);
        Assert.Equal("1.1s", Shown("Shown"));
        Assert.Equal(1.1f, Find<Slider>("Slider").value, 4);
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal(1.2f, Setting_Manager.Dwell_Time, 4);
        Type("2.5s");
        Assert.Equal(2.5f, Setting_Manager.Dwell_Time, 4);
        Type("abc");
        Assert.Equal("2.5s", Find<TMP_InputField>("Box").text);
        Find<Slider>("Slider").value = 7;
        Assert.Equal("7.0s", Shown("Shown"));

        SceneManager.Load("Options");
        Frames();
        Assert.Equal("7.0", Find<TMP_InputField>("Box").text);
    }

    [Fact]
    public void DwellTimeStaysWithinATenthToTenSeconds()
    {
        Load("Options", BuildDwellTime);
        Frames();
        Type("20");
        Click("Up");
        Assert.Equal(10f, Setting_Manager.Dwell_Time, 4);
        Type("0");
        Press(KeyCode.DownArrow);
        Click("Down");
        Assert.Equal(0.1f, Setting_Manager.Dwell_Time, 4);
        Assert.Equal("0.1s", Shown("Shown"));
    }

    [Fact]
    public void SizeBackgroundAndCatchObjectChoicesAreSavedRestoredAndHighlighted()
    {
        void Build()
        {
            var se = Sound(Obj("SE"), "Decision");
            Image Img(Button b) { return b.GetComponent<Image>(); }
            var size = Obj("Size").AddComponent<Size_Button>();
            size.Set("Decision_SE", se).Set("SmallButton", Img(Button("Small", null, size.SmallClick)))
                .Set("MediumButton", Img(Button("Medium", null, size.MediumClick))).Set("LargeButton", Img(Button("Large", null, size.LargeClick)));
            var bg = Obj("Background").AddComponent<BackGround_Button>();
            bg.Set("Decision_SE", se).Set("OnButton", Img(Button("On", null, bg.OnClick))).Set("OffButton", Img(Button("Off", null, bg.OffClick)));
            var catcher = Obj("Catch").AddComponent<CatchObject_Button>();
            catcher.Set("Decision_SE", se).Set("NormalButton", Img(Button("Normal", null, catcher.NormalClick)))
                .Set("SimpleButton", Img(Button("Simple", null, catcher.SimpleClick)));
            Obj("Stage").AddComponent<BackGround>().Set("Back", Obj("Back")).Set("Cube", Obj("Cube"));
        }
        void Highlighted(params string[] lit)
        {
            foreach (var b in new[] { "Small", "Medium", "Large", "On", "Off", "Normal", "Simple" })
                Assert.Equal(System.Array.IndexOf(lit, b) >= 0 ? Lit : Color.white, Find<Image>(b).color);
        }
        Load("Options", Build);
        Frames();
        Highlighted("Medium", "On", "Normal");
        Assert.True(Object.FindObjectOfType<BackGround>().Back.activeSelf);

        Click("Large");
        Click("Off");
        Click("Simple");
        Highlighted("Large", "Off", "Simple");
        Assert.Equal((3, false, false), (Size_Button.size, BackGround_Button.bgb, CatchObject_Button.tb));

        Size_Button.size = 2;
        SceneManager.Load("Options");
        Frames();
        Highlighted("Large", "Off", "Simple");
        Assert.Equal(3, Size_Button.size);
        var stage = Object.FindObjectOfType<BackGround>();
        Assert.Equal((false, true), (stage.Back.activeSelf, stage.Cube.activeSelf));
    }

    [Fact]
    public void LanguageSwitchesEveryTranslationIsSavedAndRestored()
    {
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        var font = new TMP_FontAsset();
        void Build()
        {
            var canvas = Canvas("Canvas").gameObject;
            Obj("Localize").AddComponent<Localize>().Set("font_Asset", font)
                .Set("dropdown", Obj("Language", canvas, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>());
            Tmp("Start", canvas).gameObject.AddComponent<Translation>().Set("key", "START");
            var hidden = Obj("Hidden", canvas, typeof(Text));
            hidden.AddComponent<Translation_Text>().Set("key", "TIME");
            hidden.SetActive(false);
            var missing = Obj("Missing", canvas, typeof(Text));
            missing.GetComponent<Text>().text = "?";
            missing.AddComponent<Translation_Text>().Set("key", "NOPE");
            var choice = Obj("Choice", canvas, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            choice.captionText = Tmp("Caption", choice.gameObject);
            choice.itemText = Tmp("Item", choice.gameObject);
            choice.gameObject.AddComponent<Translation_Dropdown>().Set("Keys", new[] { "STAGE", "NEXT" });
        }
        Localize.langage = Langage.English;
        Load("Title", Build);
        Frames();
        var hiddenText = Resources.FindObjectsOfTypeAll<Translation_Text>()[0].GetComponent<Text>();
        Assert.Equal("Start", Shown("Start"));
        Assert.Equal(font, Find<TMP_Text>("Start").font);
        Assert.Equal("Time", hiddenText.text);
        Assert.Equal("?", Find<Text>("Missing").text);
        Assert.Contains("false", Debug.messages);
        Assert.Equal(new[] { "Stage", "Next" }, Find<TMP_Dropdown>("Choice").options.Select(o => o.text).ToArray());
        Assert.Equal(font, Find<TMP_Dropdown>("Choice").itemText.font);

        Find<TMP_Dropdown>("Choice").value = 1;
        Find<TMP_Dropdown>("Language").value = 1;
        Assert.Equal("スタート", Shown("Start"));
        Assert.Equal("タイム", hiddenText.text);
        Assert.Equal("?", Find<Text>("Missing").text);
        Assert.Equal("つぎ", Shown("Choice/Caption"));
        Assert.Equal(Langage.Japanese, SaveGame.Load<Langage>("Langage"));

        Localize.langage = Langage.English;
        SceneManager.Load("Title");
        Frames();
        Assert.Equal(1, Find<TMP_Dropdown>("Language").value);
        Assert.Equal("スタート", Shown("Start"));
        Assert.Equal("ステージ", Shown("Choice/Caption"));
    }

    int clicks;
    void BuildDwell()
    {
        Sound(Obj("Select_SE"), "Select");
        var b = Button("DwellButton", null, () => clicks++);
        b.gameObject.AddComponent<DwellButton>().Set("slider", Obj("Bar", b.gameObject, typeof(Slider)).GetComponent<Slider>());
        var warning = Canvas("Warning", null, false);
        GameObject Dwelled(string name)
        {
            var go = Obj(name, warning.gameObject, typeof(Image), typeof(Button), typeof(EventTrigger));
            Obj("Label", go, typeof(Text));
            Obj("Bar", go, typeof(Slider));
            return go;
        }
        Obj("Warn").AddComponent<DontFileFound>().Set("Warning_Canvas", warning).Set("Decision_AudioSouce", Sound(Obj("Decision"), "Decision"))
            .Set("OK", Dwelled("OK")).Set("Exit", Dwelled("Exit"));
    }

    [Fact]
    public void DwellButtonAndWarningButtonsActByDwellAndByClick()
    {
        Load("Dwell", BuildDwell);
        Frames();
        Hover(GameObject.Find("DwellButton"));
        Seconds(1.9f);
        Assert.Equal(0, clicks);
        Seconds(0.2f);
        Assert.Equal(1, clicks);
        Seconds(2.5f);
        Assert.Equal(1, clicks);

        Object.FindObjectOfType<DontFileFound>().Open_WarningCanvas();
        Assert.True(Find<Canvas>("Warning").enabled);
        Hover(GameObject.Find("Warning/OK"));
        Seconds(1.25f);
        Assert.False(Find<Canvas>("Warning").enabled);
        Assert.Contains(Find<AudioSource>("Decision").played, c => c?.name == "Decision");
        Hover(GameObject.Find("Warning/Exit"));
        Click("Warning/Exit");
        Assert.True(Application.quitting);
    }

    [Fact]
    public void DwellButtonStartsOverOnLeave_WarningProgressFallsBackSlowly()
    {
        Load("Dwell", BuildDwell);
        Frames();
        var button = GameObject.Find("DwellButton");
        Hover(button);
        Seconds(1.5f);
        Leave(button);
        Frames();
        Hover(button);
        Seconds(1.5f);
        Assert.Equal(0, clicks);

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
        Load("Title", () =>
        {
            BuildOptions();
            var mode = Obj("Mode").AddComponent<Change_OptionMode>().Set("Panel_GameOption", Obj("GamePanel")).Set("Panel_ImagesOption", Obj("ImagesPanel"));
            mode.Set("Button_Game", Button("GameTab", null, mode.Set_Game).GetComponent<Image>())
                .Set("Button_Images", Button("ImagesTab", null, mode.Set_Images).GetComponent<Image>());
            var se = Sound(Obj("MenuSE"), "Decision");
            var menu = Canvas("Menu");
            Sound(menu.gameObject, "Close");
            menu.gameObject.AddComponent<Shortcut.ShortcutMenu>().Set("Close_Button", Button("Close", menu.gameObject));
            var pause = Obj("PauseUI");
            var open = Obj("Pause").AddComponent<Button_ShortcutMenu>().Set("Decision_SE", se).Set("PauseUI", pause);
            Button("PauseButton", null, open.Onclick);
            var close = Obj("PauseClose").AddComponent<Button_Close>().Set("Decision_SE", se).Set("PauseUI", pause);
            Button("PauseCloseButton", pause, close.Onclick);
        });
        Frames();
        Assert.NotNull(GameObject.Find("Panel0"));
        Assert.Null(GameObject.Find("Panel1"));
        Click("Tab1");
        Assert.Null(GameObject.Find("Panel0"));
        Assert.NotNull(GameObject.Find("Panel1"));
        Assert.Equal((Color.black, new Color(0.75f, 0.75f, 0.75f)), (Find<Image>("Tab1").color, Find<Image>("Tab0").color));

        Assert.NotNull(GameObject.Find("GamePanel"));
        Click("ImagesTab");
        Assert.Null(GameObject.Find("GamePanel"));
        Assert.NotNull(GameObject.Find("ImagesPanel"));
        Assert.Equal((Color.black, Color.gray), (Find<Image>("ImagesTab").color, Find<Image>("GameTab").color));

        Time.timeScale = 0;
        Click("Menu/Close");
        Assert.False(Find<Canvas>("Menu").enabled);
        Assert.Equal(1, Time.timeScale);
        Assert.Single(Find<AudioSource>("Menu").played);

        Assert.Null(GameObject.Find("PauseUI"));
        Click("PauseButton");
        Assert.True(Button_ShortcutMenu.click);
        Click("PauseUI/PauseCloseButton");
        Assert.Null(GameObject.Find("PauseUI"));
        Click("PauseButton");
        Assert.NotNull(GameObject.Find("PauseUI"));
        Click("PauseButton");
        Assert.Null(GameObject.Find("PauseUI"));
    }

    [Fact]
    public void TitleBackgroundsFadeInTurnFruitsFallPlayerMovesTruckFollowsMouse()
    {
        Load("Title", () =>
        {
            var images = new[] { Obj("Bg0", null, typeof(RawImage)).GetComponent<RawImage>(), Obj("Bg1", null, typeof(RawImage)).GetComponent<RawImage>() };
            foreach (var i in images) i.color = new Color(1, 1, 1, 0);
            Obj("TitleCanvas").AddComponent<TitleCanvasManager>().Set("background", images);
            var stage = Obj("Stage");
            Obj("Spawner", stage).AddComponent<Title_Fruits>().Set("Appleprefab", GameObject.Prefab("Apple"))
                .Set("Bananaprefab", GameObject.Prefab("Banana")).Set("Grapeprefab", GameObject.Prefab("Grape"));
            Obj("Player").AddComponent<Title_Movement>();
            Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
            var truck = Obj("Truck");
            truck.transform.position = new Vector3(0, 2, 0);
            Obj("Mouse").AddComponent<Mouse_Operate>().Set("m_object", truck);
        });
        Frames();
        float Alpha(string name) { return Find<RawImage>(name).color.a; }
        Seconds(2.1f);
        var stage = GameObject.Find("Stage").transform;
        Assert.Equal(2, stage.childCount);
        var fruit = stage.GetChild(1);
        Assert.Contains(fruit.gameObject.name, new[] { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)" });
        Assert.Equal(12f, fruit.localPosition.y);
        Assert.InRange(fruit.localPosition.x, -7, 7);
        Assert.Equal(fruit.localPosition.x, Mathf.Round(fruit.localPosition.x));

        Seconds(18f);
        Assert.Equal((1f / 255, 1f), (Alpha("Bg0"), Alpha("Bg1")));
        Seconds(13.5f);
        Assert.Equal((1f, 1f / 255), (Alpha("Bg0"), Alpha("Bg1")));
        Assert.InRange(stage.childCount, 15, 18);

        var player = GameObject.Find("Player").transform;
        Input.SetKey(KeyCode.UpArrow, true);
        Frames(10);
        Input.SetKey(KeyCode.UpArrow, false);
        Press(KeyCode.A);
        Assert.Equal(0.5f, player.position.y, 4);
        Assert.Equal(-0.05f, player.position.x, 4);

        var truck = GameObject.Find("Truck").transform;
        Input.mousePosition = new Vector3(Screen.width / 2, 300, 0);
        Frames();
        Assert.Equal((0f, 2f, 50f), (truck.position.x, truck.position.y, truck.position.z));
        Input.mousePosition = new Vector3(Screen.width, 300, 0);
        Frames();
        float right = truck.position.x;
        Assert.True(right > 0);
        Input.mousePosition = new Vector3(5000, 300, 0);
        Frames();
        Assert.Equal(right, truck.position.x);
    }
}
