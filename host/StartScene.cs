// The "Start" scene (licence dialog, title, game selection, gaze helper), built in code as the scene file
// would load it: the objects, their components and the references the editor sets.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class StartScene
{
    /// <summary>Registers "Start" as the first scene of the build (build index 0).</summary>
    public static void Register() { SceneManager.Register("Start", Build); }

    public static void Build()
    {
        Obj("EventSystem", null, typeof(EventSystem));
        var mainCamera = Obj("Main Camera", null, typeof(Camera), typeof(AudioListener));
        mainCamera.tag = "MainCamera";
        var subCamera = Obj("Sub Camera", null, typeof(Camera));
        var se = Sound(Obj("SE"), "Decision");

        // The gaze helper and the eye button it colours in every scene.
        var canvas = Canvas("Canvas").gameObject;
        var mainUI = Obj("MainUI", canvas);
        var eye = Obj("EyeButton", mainUI, typeof(Image), typeof(Button));
        eye.tag = "exe_awake";
        Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", se).Set("CursorImage", new Texture2D(128, 128));

        // Title: credits, config, end, and the shortcut panel.
        var subCanvas = Canvas("CreditCanvas").gameObject;
        var config = Canvas("ConfigCanvas", null, false);
        var shortcut = Canvas("ShortcutCanvas");
        var pauseUI = Obj("PauseUI", shortcut.gameObject);
        var title = Obj("Title", canvas).AddComponent<Title_Button>()
            .Set("mainCamera", mainCamera).Set("subCamera", subCamera).Set("mainCanvas", canvas).Set("subCanvas", subCanvas)
            .Set("MainUI", mainUI).Set("ConfigUI", config.gameObject).Set("eyebutton", eye.GetComponent<Image>())
            .Set("Decision_SE", se).Set("Select_SE", Sound(Obj("SelectSE"), "Select"));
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

        // The language table the games' texts read.
        Obj("Localize").AddComponent<Localize>();

        // Game selection.
        var select = Obj("GameSelect").AddComponent<Game_Select>().Set("Decision_SE", se);
        Button("FruitsButton", mainUI, select.Click_0);
        Button("NumberButton", mainUI, select.Click_1);
        Button("OrderButton", mainUI, select.Click_2);
        Button("ExplorerButton", mainUI, select.Click_ExplorerNomal);
        Button("DarknessButton", mainUI, select.Click_ExplorerDarkness);
        Button("ChoiceButton", mainUI, select.Click_Choice);

        // The edit canvas of the title.
        var edit = Canvas("EditCanvas");
        var manager = Obj("GameManager", null, typeof(AudioSource));
        manager.AddComponent<GameManager>().Set("Edit_Canvas", edit)
            .Set("Edit_OpenButton", Button("EditOpenButton", mainUI)).Set("Edit_CloseButton", Button("EditCloseButton", edit.gameObject));

        // The licence dialog, over everything until it is accepted.
        var licence = Canvas("LicenceCanvas");
        Obj("Licence", licence.gameObject).AddComponent<LicenceAcseptManager>().Set("LicenceCanvas", licence)
            .Set("Y_Btn", Button("YesButton", licence.gameObject)).Set("N_Btn", Button("NoButton", licence.gameObject))
            .Set("selectSE", Sound(Obj("LicenceSE"), "Select"));
        subCanvas.SetActive(false);
    }
}
