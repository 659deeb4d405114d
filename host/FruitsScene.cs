// The fruit catch game ("Fruits_catch") and its finish screen ("Finish"), built in code as the scene files
// would load them: the objects, their components and the references the editor sets.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

public static class FruitsScene
{
    public static void Register()
    {
        SceneManager.Register("Fruits_catch", BuildPlay);
        SceneManager.Register("Finish", BuildFinish);
    }

    static readonly string[] Numbers = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };

    /// <summary>A falling item: its ball, its body and the script that drops it.</summary>
    static GameObject Item(string name) { return Prefab(name, typeof(SphereCollider), typeof(Rigidbody), typeof(Fall)); }

    public static void BuildPlay()
    {
        // The camera looks at the play from 50 in front, so the catcher (the pointer 50 deep) moves where the items
        // fall (z 0), across x -11.7 to 11.7, over the items' x -10 to 9.
        var mainCamera = Obj("Main Camera", null, typeof(Camera));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 5, -50);
        mainCamera.GetComponent<Camera>().fieldOfView = 15;
        var se = Sound(Obj("SE"), "Decision");
        var canvas = Canvas("Canvas").gameObject;
        var eye = EyeButton(canvas);
        Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", se).Set("CursorImage", new Texture2D(128, 128));

        // The round: countdown, timer and finish texts, their sounds, and what falls.
        var gt = Obj("Game_Text", canvas).AddComponent<Game_Text>();
        foreach (var n in new[] { "countdownText", "time_text", "finishText", "EyeMoT_timeText" }) gt.Set(n, Add<Text>(n, canvas));
        foreach (var n in new[] { "count_SE", "count_last_SE", "Finish_SE" }) gt.Set(n, Sound(Obj(n, gt.gameObject), n));
        foreach (var n in new[] { "Apple", "Banana", "Grape", "Stone", "Insect", "Leaf" }) gt.Set(n + "prefab", Item(n));
        for (int i = 0; i < 9; i++) gt.Set("Number" + (i + 1) + "prefab", Item(Numbers[i]));
        gt.Set("Dropprefab", Prefab("Drop")).Set("Drop_Barprefab", Prefab("Drop_Bar"));

        // The catcher follows the pointer; the truck or the basket on it catches (their boxes are parts of its body).
        var catcher = Obj("Catcher", null, typeof(Rigidbody), typeof(Mouse_Operate));
        catcher.GetComponent<Rigidbody>().useGravity = false;
        catcher.GetComponent<Mouse_Operate>().Set("m_object", catcher);
        var truck = Obj("Truck", catcher, typeof(BoxCollider), typeof(truck_side), typeof(Horn_script));
        truck.GetComponent<BoxCollider>().size = new Vector3(3, 1.5f, 2);
        truck.GetComponent<Horn_script>().Set("Horn_SE", Sound(Obj("Horn_SE", truck), "Horn")).Set("Engine_SE", Sound(Obj("Engine_SE", truck), "Engine"));
        var basket = Obj("Basket", catcher, typeof(BoxCollider), typeof(Object_size));
        basket.GetComponent<BoxCollider>().size = new Vector3(3, 1.5f, 2);
        gt.Set("Truck", truck).Set("Basket", basket);
        // What falls past the catcher lands on the ground and is gone.
        var ground = Obj("Ground", null, typeof(BoxCollider), typeof(Ground_System));
        ground.transform.position = new Vector3(0, -6, 0);
        ground.GetComponent<BoxCollider>().size = new Vector3(40, 1, 10);

        // The order, the counts and hints, the stage marks, the five lives and the flash.
        var fc = catcher.AddComponent<Fruits_Count>();
        var ruleUI = Obj("RuleUI", canvas);
        var stageUI = Obj("StageUI", canvas);
        var countUI = Obj("CountUI", canvas);
        var hintUI = Obj("HintUI", canvas);
        var lives = Obj("Lives", canvas);
        var marks = Obj("Stages", canvas);
        fc.Set("RuleUI", ruleUI).Set("StageUI", stageUI).Set("CountUI", countUI).Set("HintUI", hintUI)
            .Set("stage_Text", Add<Text>("stage_Text", stageUI)).Set("next", Add<TextMeshProUGUI>("Text_Start", stageUI))
            .Set("StageCanvas", Canvas("StageCanvas", stageUI)).Set("CountCanvas", Canvas("CountCanvas", countUI))
            .Set("clear_text", Add<Text>("clear_text", canvas)).Set("img", Add<Image>("Flash", canvas)).Set("Box", Add<Image>("Box", countUI))
            .Set("text_Array", Obj("Text_Array", countUI))
            .Set("stage", Enumerable.Range(1, 9).Select(i => Add<Image>("Stage" + i, marks)).ToArray())
            .Set("hint", Enumerable.Range(1, 3).Select(i => Add<Image>("Hint" + i, hintUI)).ToArray())
            .Set("hint2", Enumerable.Range(1, 3).Select(i => Add<Image>("Hint2_" + i, hintUI)).ToArray())
            .Set("truck", Enumerable.Range(1, 5).Select(i => Obj("Life" + i, lives, typeof(Image))).ToArray())
            .Set("sprite", Sprites("Fruit", 3)).Set("Effect", Prefab("Effect")).Set("Level_Up_Effect", Prefab("Level_Up_Effect"))
            .Set("Prefab_ImageNumbers", Numbers.Select(n => Prefab("Image" + n, typeof(Image), typeof(ImageNumberController))).ToArray())
            .Set("Decision_SE", se);
        foreach (var n in new[] { "Apple_count_Text", "Banana_count_Text", "Grape_count_Text", "total_num_text", "fruits_text1", "fruits_text2", "fruits_text3" })
            fc.Set(n, Add<Text>(n, countUI));
        foreach (var n in new[] { "Apple_full_Text", "Banana_full_Text", "Grape_full_Text" }) fc.Set(n, Add<Text>(n, hintUI));
        foreach (var n in new[] { "fruits_Image1", "fruits_Image2", "fruits_Image3" }) fc.Set(n, Add<Image>(n, countUI));
        for (int i = 1; i <= 9; i++) fc.Set("num_Image" + i, Add<Image>("num_Image" + i, countUI));
        foreach (var n in new[] { "Score_SE", "Level_Up_SE", "Failure_SE" }) fc.Set(n, Sound(Obj(n, catcher), n));

        // The rules (one panel per mode), then the stage panel: → or their buttons.
        var rule = Obj("Button_Rule", canvas).AddComponent<Button_Rule>().Set("RuleUI", ruleUI).Set("Decision_SE", se)
            .Set("Fruits", Obj("Fruits", ruleUI)).Set("Number", Obj("Number", ruleUI)).Set("Order", Obj("Order", ruleUI));
        Button("NextButton", ruleUI, rule.Onclick);
        var start = Obj("Button_Start", canvas).AddComponent<Button_Start>().Set("StageUI", stageUI).Set("Decision_SE", se);
        Button("StartButton", stageUI, start.Onclick);
        stageUI.SetActive(false);

        // Play keys; the back and end buttons, and the pause panel (P) that its button closes.
        var pause = Canvas("PauseCanvas");
        Obj("Play_key_command").AddComponent<Play_key_command>().Set("Decision_SE", se).Set("PauseUI", pause);
        var play = Obj("Play_Button", canvas).AddComponent<Play_Button>().Set("Decision_SE", se).Set("PauseUI", pause.gameObject)
            .Set("eyebutton", eye.GetComponent<Image>());
        Button("BackButton", canvas, play.Back_click);
        Button("EndButton", canvas, play.End_Click);
        Button("CloseButton", pause.gameObject, play.Close_click);
        MuteButton(canvas, Sound(Obj("Select_SE"), "Select"));

        // The gaze: its record with the heat-map and line images, the live trace, the gaze cursor; the screenshot.
        var gazeCanvas = Canvas("GazeViewCanvas").gameObject;
        var maps = new[] { Obj("HeatMap", gazeCanvas, typeof(Image)), Obj("Line", gazeCanvas, typeof(Image)) };
        Obj("GazeView").AddComponent<GazeView>().Set("hm_canvas", maps[0]).Set("line_canvas", maps[1]);
        foreach (var m in maps) m.SetActive(false);
        GazeTrace();
        var display = Obj("Gaze_Display");
        var cursor = Canvas("GazeCanvas", display);
        display.AddComponent<Gaze_Display>().Set("circle_Icon", Sprites("GazeIcon", 2))
            .Set("move_Icon", Obj("Icon", cursor.gameObject, typeof(Image))).Set("canvas", cursor);
        var capture = Obj("Capture", null, typeof(AudioSource));
        var shutter = Add<Image>("Shutter", Canvas("ShutterCanvas", capture).gameObject);
        shutter.enabled = false;
        capture.AddComponent<Capture>().Set("Camera_Sound", new AudioClip { name = "Shutter", length = 1 }).Set("shutter_Image", shutter);

        // The mode's music, as the BGM chooser set it.
        Obj("SetBGM", null, typeof(AudioSource), typeof(SetBGM));
    }

    public static void BuildFinish()
    {
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var se = Sound(Obj("SE"), "Decision");
        var canvas = Canvas("Canvas").gameObject;
        EyeButton(canvas);

        // Time, stage, then the buttons, the applause and the music.
        var end = Obj("End_Button").AddComponent<End_Button>().Set("Decision_SE", se);
        Obj("Game_Score").AddComponent<Game_Score>().Set("Gamescore_text", Add<TextMeshProUGUI>("Score", canvas)).Set("level_text", Add<TextMeshProUGUI>("Stage", canvas))
            .Set("retry", Button("RetryButton", canvas, end.Restart_Click).gameObject).Set("title", Button("TitleButton", canvas, end.Tite_Click).gameObject)
            .Set("end", Button("EndButton", canvas, end.End_Click).gameObject)
            .Set("Finish_BGM", Sound(Obj("Finish_BGM"), "Finish")).Set("Don_SE", Sound(Obj("Don_SE"), "Don"))
            .Set("Clap_SE", Sound(Obj("Clap_SE"), "Clap")).Set("Decision_SE", se);
        Obj("End_key_command").AddComponent<End_key_command>().Set("Decision_SE", se);
        MuteButton(canvas, Sound(Obj("Select_SE"), "Select"));
        GazeTrace();
    }

    /// <summary>The live gaze trace (G): lines on their canvas between the pointer's places.</summary>
    static void GazeTrace()
    {
        GazeLines();
        Obj("GazePointObjControler").AddComponent<GazePointObjControler>().Set("controlTarget_Obj", Obj("GazePoint"));
    }
}
