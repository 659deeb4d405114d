// The "Start" scene (licence dialog, title, game selection, gaze helper, the config canvas with the options,
// language, sound, gaze-trace, gaze-cursor and vibration-device panels), built in code as the scene file
// would load it: the objects, their components and the references the editor sets.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds the "Start" scene in code. Build makes the cameras, the sounds and the main canvas with
/// the eye button, then the title with its credit, config and end buttons. It goes on to the fading
/// backgrounds and the fruit stage, and the game selection. Then BuildConfig fills the config
/// canvas, and the licence canvas comes last. BuildConfig finds objects Build already made by name
/// (Select_SE, TitleKeys, Stage and the MainUI game buttons), so it must run after them. Mixer is
/// one static mixer that the audio panel shares.
/// </summary>
public static class StartScene
{
    /// <summary>Registers "Start" as the first scene of the build (build index 0).</summary>
    public static void Register() { SceneManager.Register("Start", Build); }

    /// <summary>The game's audio mixer asset, with its exposed "BGM" and "SE" volumes.</summary>
    public static readonly AudioMixer Mixer = new AudioMixer();


    public static void Build()
    {
        Obj("EventSystem", null, typeof(EventSystem));
        // The main and sub cameras are both handed to Title_Button below, along with the main and
        // credit canvases.
        var mainCamera = Obj("Main Camera", null, typeof(Camera), typeof(AudioListener));
        mainCamera.tag = "MainCamera";
        var subCamera = Obj("Sub Camera", null, typeof(Camera));
        // se, the "Decision" source, is shared by nearly every button component here and in
        // BuildConfig.
        var se = Sound(Obj("SE"), "Decision");

        // The gaze helper and the eye button it colours in every scene.
        var canvas = Canvas("Canvas").gameObject;
        var mainUI = Obj("MainUI", canvas);
        // MainUI holds the title's buttons; the eye button's Image goes to Title_Button.
        var eye = EyeButton(mainUI);
        Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", se).Set("CursorImage", new Texture2D(128, 128));

        // Title: credits, config, end, and the shortcut panel.
        var subCanvas = Canvas("CreditCanvas").gameObject;
        var config = Canvas("ConfigCanvas", null, false);
        var shortcut = Canvas("ShortcutCanvas");
        // PauseUI is a child of the shortcut canvas. It is shared by the config close button, the
        // pause button and the pause close button.
        var pauseUI = Obj("PauseUI", shortcut.gameObject);
        // The Select_SE object created in this chain is found again by name at the start of
        // BuildConfig.
        var title = Obj("Title", canvas).AddComponent<Title_Button>()
            .Set("mainCamera", mainCamera).Set("subCamera", subCamera).Set("mainCanvas", canvas).Set("subCanvas", subCanvas)
            .Set("MainUI", mainUI).Set("ConfigUI", config.gameObject).Set("eyebutton", eye.GetComponent<Image>())
            .Set("Decision_SE", se).Set("Select_SE", Sound(Obj("Select_SE"), "Select"));
        Button("CreditButton", mainUI, title.Credit_Click);
        Button("BackButton", subCanvas, title.Back_Onclick);
        Button("ConfigButton", mainUI, title.Config_Click);
        Button("EndButton", mainUI, title.End_Click);
        var close = Obj("CloseConfig", config.gameObject).AddComponent<Title_Close_script>()
            .Set("MainUI", mainUI).Set("ConfigUI", config.gameObject).Set("PauseUI", pauseUI).Set("Decision_SE", se);
        Button("CloseButton", config.gameObject, close.Onclick);
        Obj("TitleKeys").AddComponent<Title_key_command>()
            .Set("Decision_SE", se).Set("Shortcut_Canvas", shortcut).Set("Option_Canvas", config);
        Obj("TitleLogo", mainUI).AddComponent<Title_Return>();
        Add<TextMeshProUGUI>("StartText", mainUI).gameObject.AddComponent<Translation>().Set("key", "START");
        Obj("TimeLabel", mainUI, typeof(Text)).AddComponent<Translation_Text>().Set("key", "TIME");

        // The title's backgrounds, which fade into each other, and its stage, where fruits fall and the player walks.
        var backgrounds = new[] { Add<RawImage>("Bg0", canvas), Add<RawImage>("Bg1", canvas) };
        // Both backgrounds start fully transparent (alpha 0), so nothing shows until
        // TitleCanvasManager changes them.
        foreach (var b in backgrounds) b.color = new Color(1, 1, 1, 0);
        Obj("TitleCanvas").AddComponent<TitleCanvasManager>().Set("background", backgrounds);
        var stage = Obj("Stage");
        Obj("Spawner", stage).AddComponent<Title_Fruits>().Set("Appleprefab", GameObject.Prefab("Apple"))
            .Set("Bananaprefab", GameObject.Prefab("Banana")).Set("Grapeprefab", GameObject.Prefab("Grape"));
        Obj("Player", stage).AddComponent<Title_Movement>();

        // Game selection.
        var select = Obj("GameSelect").AddComponent<Game_Select>().Set("Decision_SE", se);
        // These six names are found again as "MainUI/" + name in BuildConfig. If one is renamed,
        // Find returns null there and AddComponent throws.
        Button("FruitsButton", mainUI, select.Click_0);
        Button("NumberButton", mainUI, select.Click_1);
        Button("OrderButton", mainUI, select.Click_2);
        Button("ExplorerButton", mainUI, select.Click_ExplorerNomal);
        Button("DarknessButton", mainUI, select.Click_ExplorerDarkness);
        Button("ChoiceButton", mainUI, select.Click_Choice);

        // This must run after TitleKeys, Stage, Select_SE and the game buttons exist, because
        // BuildConfig finds them by name.
        BuildConfig(config.gameObject, shortcut, pauseUI, se, mainUI);

        // The licence dialog, over everything until it is accepted.
        var licence = Canvas("LicenceCanvas");
        // The licence canvas is built last, after every other part of the scene.
        Obj("Licence", licence.gameObject).AddComponent<LicenceAcseptManager>().Set("LicenceCanvas", licence)
            .Set("Y_Btn", Button("YesButton", licence.gameObject)).Set("N_Btn", Button("NoButton", licence.gameObject))
            .Set("selectSE", Sound(Obj("LicenceSE"), "Select"));
        // The credit canvas is switched off only after everything that refers to it has been
        // built.
        subCanvas.SetActive(false);
    }

    /// <summary>The config canvas's panels, and the title's parts that they set (background, sound, gaze cursor).</summary>
    static void BuildConfig(GameObject config, Canvas shortcut, GameObject pauseUI, AudioSource se, GameObject mainUI)
    {
        // The source Build created as "Select_SE"; it is the select sound for the option and mute
        // controls.
        var select = GameObject.Find("Select_SE").GetComponent<AudioSource>();

        // Gaze-trace options: the settings file, its tabs and controls, and the default button with its dialog.
        Obj("Settings").AddComponent<SettingRepository>();
        GazeLines();
        var dialog = Obj("Dialog", config);
        Button("No", dialog); Button("Yes", dialog);
        var enable = Add<Slider>("Enable", config);
        // The enable slider's text is a child of the slider. Its setting is
        // SettingRepository.GeneralSetting.GazeTraceEnable, and changes call Slider_ValueChange.
        var esm = enable.gameObject.AddComponent<EnableSlider_Management>().Set("enable_Slider", enable)
            .Set("enable_Txt", Add<TextMeshProUGUI>("EnableText", enable.gameObject)).Set("this_Setting", SettingRepository.GeneralSetting.GazeTraceEnable);
        enable.onValueChanged.AddListener(v => esm.Slider_ValueChange());
        var colour = Add<TMP_Dropdown>("Colour", config);
        colour.captionImage = Add<Image>("Caption", colour.gameObject);
        // The colour list's items, each with its background and swatch.
        var list = Obj("Dropdown List", colour.gameObject);
        // Pairing each colour with its index gives item names from "Item 0: Black" to "Item 7:
        // White", in list order.
        foreach (var (c, i) in new[] { "Black", "Red", "Yellow", "Magenta", "Green", "Cyan", "Blue", "White" }.Select((c, i) => (c, i)))
        {
            var item = Obj("Item " + i + ": " + c, list, typeof(Toggle));
            Obj("Item Background", item, typeof(Image));
            Obj("Swatch", item, typeof(Image));
            item.AddComponent<GazeTraceDropdownITem>();
        }
        var panels = new[] { Obj("Panel0", config), Obj("Panel1", config) };
        var om = Obj("Options", config).AddComponent<OptionManager>().Set("selectSE", select).Set("Option_Canvas", config.GetComponent<Canvas>())
            .Set("OptionTab_Button", new[] { Button("Tab0", config), Button("Tab1", config) })
            .Set("OptionTab_Panel", panels)
            .Set("defalt_Button", Button("Default", config)).Set("defalt_dialog_Panel", dialog)
            .Set("gazeTraceColor_Dropdown", colour).Set("gazeTraceEnable_Slider", enable)
            .Set("gazeTraceTime_Slider", Add<Slider>("Time", config)).Set("gazeTraceTime_Text", Add<TextMeshProUGUI>("TimeText", config))
            .Set("gazeTraceTime_Btn", new[] { Button("TimeMinus", config), Button("TimePlus", config) })
            .Set("gazeTraceWidth_Slider", Add<Slider>("Width", config)).Set("gazeTraceWidth_Text", Add<TextMeshProUGUI>("WidthText", config))
            .Set("gazeTraceWidth_Btn", new[] { Button("WidthMinus", config), Button("WidthPlus", config) });
        // TitleKeys, created in Build, gets the OptionManager only now that it exists.
        GameObject.Find("TitleKeys").GetComponent<Title_key_command>().Set("_OM", om);
        var mode = Obj("Mode", config).AddComponent<Change_OptionMode>().Set("Panel_GameOption", Obj("GamePanel", config)).Set("Panel_ImagesOption", Obj("ImagesPanel", config));
        // mode exists before its buttons, so Set_Game and Set_Images can be passed as their click
        // handlers.
        mode.Set("Button_Game", Button("GameTab", config, mode.Set_Game).GetComponent<Image>())
            .Set("Button_Images", Button("ImagesTab", config, mode.Set_Images).GetComponent<Image>());

        // Dwell time.
        var dwell = Obj("Dwell", config, typeof(AudioSource));
        dwell.AddComponent<DwellTimeClass>().Set("UpButton", Button("Up", dwell)).Set("DownButton", Button("Down", dwell))
            .Set("slider", Add<Slider>("Slider", dwell)).Set("Textbox_Dwelltime", Add<TMP_InputField>("Box", dwell))
            .Set("Text_DwellTime", Add<TextMeshProUGUI>("Shown", dwell));

        // Size, background and catch-object choices; the title's stage shows the background chosen.
        Image Img(Button b) { return b.GetComponent<Image>(); }
        var size = Obj("Size", config).AddComponent<Size_Button>();
        // Each component is created first so its click methods can be wired to its buttons. The
        // buttons' Images are then stored on the component; the same pattern repeats for the
        // background and catch buttons.
        size.Set("Decision_SE", se).Set("SmallButton", Img(Button("Small", size.gameObject, size.SmallClick)))
            .Set("MediumButton", Img(Button("Medium", size.gameObject, size.MediumClick))).Set("LargeButton", Img(Button("Large", size.gameObject, size.LargeClick)));
        var bg = Obj("Background", config).AddComponent<BackGround_Button>();
        bg.Set("Decision_SE", se).Set("OnButton", Img(Button("On", bg.gameObject, bg.OnClick))).Set("OffButton", Img(Button("Off", bg.gameObject, bg.OffClick)));
        var catcher = Obj("Catch", config).AddComponent<CatchObject_Button>();
        catcher.Set("Decision_SE", se).Set("NormalButton", Img(Button("Normal", catcher.gameObject, catcher.NormalClick)))
            .Set("SimpleButton", Img(Button("Simple", catcher.gameObject, catcher.SimpleClick)));
        var stage = GameObject.Find("Stage");
        // Stage is the title's stage made in Build; its Back and Cube children are given to
        // BackGround.
        stage.AddComponent<BackGround>().Set("Back", Obj("Back", stage)).Set("Cube", Obj("Cube", stage));

        // Language.
        Obj("Localize").AddComponent<Localize>().Set("font_Asset", new TMP_FontAsset()).Set("dropdown", Add<TMP_Dropdown>("Language", config));

        // The shortcut menu and the pause panel's buttons.
        Sound(shortcut.gameObject, "Close");
        // The shortcut canvas gets its own "Close" source and its close button.
        shortcut.gameObject.AddComponent<Shortcut.ShortcutMenu>().Set("Close_Button", Button("Close", shortcut.gameObject));
        var menu = Obj("ShortcutMenu", mainUI).AddComponent<Button_ShortcutMenu>().Set("Decision_SE", se).Set("PauseUI", pauseUI);
        Button("PauseButton", mainUI, menu.Onclick);
        var close = Obj("PauseClose", pauseUI).AddComponent<Button_Close>().Set("Decision_SE", se).Set("PauseUI", pauseUI);
        Button("PauseCloseButton", pauseUI, close.Onclick);

        // The warning shown when a file is not found, its buttons chosen by dwell.
        var warning = Canvas("Warning", null, false);
        GameObject Dwelled(string name)
        {
            var go = Obj(name, warning.gameObject, typeof(Image), typeof(Button), typeof(EventTrigger));
            Obj("Label", go, typeof(Text));
            Obj("Bar", go, typeof(Slider));
            return go;
        }
        // Both warning buttons come from Dwelled: an Image, a Button and an EventTrigger, with a
        // label and a bar.
        Obj("Warn").AddComponent<DontFileFound>().Set("Warning_Canvas", warning).Set("Decision_AudioSouce", se)
            .Set("OK", Dwelled("OK")).Set("Exit", Dwelled("Exit"));
        // The title's buttons are chosen by dwell too.
        foreach (var name in new[] { "FruitsButton", "NumberButton", "OrderButton", "ExplorerButton", "DarknessButton", "ChoiceButton" })
        {
            var b = GameObject.Find("MainUI/" + name);
            // The dwell bar is a child of the button it fills.
            b.AddComponent<DwellButton>().Set("slider", Add<Slider>("Bar", b));
        }

        // Sound: the volume panel with its mixer, the mute button, the BGM on/off button and the BGM chooser.
        var audio = Obj("AudioCanvas", config).AddComponent<AudioSetting_Canvas>();
        // Index i selects the channel: 0 is BGM and 1 is SE. This matches the order of mix_name
        // and of volume_panels.
        GameObject Panel(string n, int i)
        {
            var p = Obj(n + "Panel", audio.gameObject, typeof(Image));
            Add<TextMeshProUGUI>("Label", p);
            var s = Add<Slider>("Slider", p);
            s.onValueChanged.AddListener(v => audio.ValueChange(i));
            // The slider runs from the default minimum of 0 up to 100 and starts at 80.
            s.maxValue = 100;
            s.value = 80;
            Add<TextMeshProUGUI>("Value", p);
            Obj("Icon", p, typeof(Image));
            Button("Down", p, () => audio.ValueDown_Button(i));
            Button("Up", p, () => audio.ValueUp_Button(i));
            Button("Mute", p, () => audio.MuteButton(i));
            return p;
        }
        audio.Set("backbutton", Button("Back", audio.gameObject, audio.BackButton_Push).gameObject)
            .Set("audiosettingbutton", Button("Open", audio.gameObject, audio.AudioSettingButton_Push).gameObject).Set("base_panel", Obj("Base", audio.gameObject))
            .Set("volume_panels", new[] { Panel("BGM", 0), Panel("SE", 1) })
            .Set("aud_mixer", Mixer).Set("vol_images", Sprites("vol", 4)).Set("mix_name", new[] { "BGM", "SE" });
        MuteButton(mainUI, select);
        var music = Sound(Obj("TitleBGM"), "title");
        // Button_BGM's Image, title music and decision sound are set first; a Button is added
        // afterwards so its click calls OnClick.
        var bgmButton = Obj("BGMButton", mainUI, typeof(Image), typeof(Button_BGM)).GetComponent<Button_BGM>();
        bgmButton.Set("BGMbutton", bgmButton.GetComponent<Image>());
        bgmButton.Main_BGM = music;
        bgmButton.Decision_SE = se;
        bgmButton.gameObject.AddComponent<Button>().onClick.AddListener(bgmButton.OnClick);
        var bgmItem = GameObject.Prefab("BGMItem");
        Add<TextMeshProUGUI>("Label", bgmItem);
        var entry = Add<TMP_Dropdown>("Dropdown", bgmItem);
        entry.captionText = Add<TextMeshProUGUI>("Caption", entry.gameObject);
        var chooser = Obj("BGMChooser", config);
        string[] entries = { "Title", "Game1", "Game2", "Game3" };
        // Entry i matches default clip i: "Title" pairs with "Title_default", and so on for the
        // four entries.
        chooser.AddComponent<Selected_BGM>().Set("sceneBGMEntry", entries)
            .Set("bgmDefaltClip", entries.Select(e => new AudioClip { name = e + "_default", length = 1 }).ToArray())
            .Set("bgmDropdownObj", bgmItem).Set("bgmDropdownObj_Parent", Obj("List", chooser).transform)
            .Set("defaltbgm_audiosource", Sound(chooser, "default")).Set("titlebgm_audiosource", music);

        // The gaze cursor, and its panel on the second option tab.
        var display = Obj("GazeDisplay");
        var gazeCanvas = Canvas("GazeCanvas", display);
        // Two cursor sprites, and a moving icon placed on the gaze canvas.
        display.AddComponent<Gaze_Display>().Set("circle_Icon", Sprites("GazeIcon", 2))
            .Set("move_Icon", Obj("Icon", gazeCanvas.gameObject, typeof(Image))).Set("canvas", gazeCanvas);
        var gazePanel = Obj("GazeViewPanel", panels[1]);
        gazePanel.AddComponent<GazeViewPropaty>().Set("Enable_Swich", Add<Slider>("Switch", gazePanel))
            .Set("enable_Text", Add<Text>("Label", gazePanel))
            .Set("backGround", Add<Image>("Back", gazePanel))
            .Set("IconButton", new[] { Button("Icon0", gazePanel), Button("Icon1", gazePanel) });

        // The vibration device: the scan of the serial ports, the work mode and the pulse time.
        var vibe = Obj("VibemanPanel", config);
        // The state object is a prefab and is handed to the manager as vibeman_states.
        var state = Prefab("VibemanState", typeof(VibemanState));
        var work = Add<TMP_Dropdown>("WorkDropdown", vibe);
        var com = Add<TMP_Dropdown>("ComDropdown", vibe);
        var manager = Obj("VibemanManager", vibe).AddComponent<VibemanManager_20200826>()
            .Set("text_tmp", Add<TextMeshProUGUI>("Text", vibe)).Set("time_tmp", Add<TextMeshProUGUI>("Time", vibe)).Set("bata_tmp", Add<TextMeshProUGUI>("Beta", vibe))
            .Set("work_dropdown_tmp", work).Set("com_dropdown_tmp", com)
            .Set("dropdown_raycastimage", Add<Image>("Raycast", vibe))
            .Set("image", Add<Image>("VibeImage", vibe))
            .Set("b1_sprite", new Sprite { name = "b1" }).Set("b2_sprite", new Sprite { name = "b2" }).Set("vibeman_states", state);
        // Changing the work mode calls DropDownValueChange, and changing the port calls
        // COMport_DropDownChange.
        work.onValueChanged.AddListener(_ => manager.DropDownValueChange());
        com.captionText = Add<TextMeshProUGUI>("Caption", com.gameObject);
        com.onValueChanged.AddListener(_ => manager.COMport_DropDownChange());
        Button("Search", vibe, manager.VibeManSerch_Button);
        // Plus and Minus change the pulse time by 50 in each direction.
        Button("Plus", vibe, () => manager.ChangeTimeValue(50));
        Button("Minus", vibe, () => manager.ChangeTimeValue(-50));
        Obj("Spinner", vibe, typeof(Image_Rotation));
    }
}
