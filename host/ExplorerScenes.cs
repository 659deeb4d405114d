// The explorer game's scenes ("Title", "NomalMode" also loaded as "Explorer_NomalMode", "DarknessMode",
// "HiddenMode_360"), built in code as the scene files would load them.
using System;
using System.Reflection;
using Explorer;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Builds the explorer game's scenes in code: a title, one play builder shared by the normal and
/// dark modes, and a hidden mode. Common supplies what each scene starts with: the event system,
/// the optional dwell-button sounds and the canvas with the eye button. Play wires the camera rig,
/// crosshair, targets, HUD, clear canvas and heat map, and adds a spot light only when dark is
/// true. The helpers Clip, Mode and Target keep the repeated setup in one place.
/// </summary>
public static class ExplorerScenes
{
    public static void Register()
    {
        SceneManager.Register("Title", Title);
        // Both "NomalMode" and "Explorer_NomalMode" run Play(false), so they build the same scene.
        SceneManager.Register("NomalMode", () => Play(false));
        SceneManager.Register("Explorer_NomalMode", () => Play(false)); // the name Game_Select loads
        SceneManager.Register("DarknessMode", () => Play(true));
        SceneManager.Register("HiddenMode_360", Hidden);
    }

    /// <summary>
    /// Each clip is named and given a length of one second.
    /// </summary>
    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1 }; }
    /// <summary>A serialized enum field, by the member's name (the enums may be private).</summary>
    static T Mode<T>(this T c, string field, string value) where T : Component
    {
        // The field is looked up by name among T's non-public instance fields. Enum.Parse then
        // turns the string into that field's enum type, so the value must match a member name
        // exactly. Mode("mode", "NomalMode") stores the enum member NomalMode. An unknown field
        // name leaves f null, and f.FieldType throws. An unknown value makes Enum.Parse throw.
        var f = typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
        return c.Set(field, Enum.Parse(f.FieldType, value));
    }
    /// <summary>The canvas with the eye button that the gaze helper colours in every scene; the dwell buttons' sounds.</summary>
    static GameObject Common(bool sounds = true)
    {
        Obj("EventSystem", null, typeof(EventSystem));
        // Hidden passes false, so its scene gets no ButtonSound.
        if (sounds) Sound(Obj("ButtonSound"), "").gameObject.AddComponent<ButtonSound>().Set("DecisionSE", Clip("Decision")).Set("SelectSE", Clip("Select"));
        var canvas = Canvas("Canvas").gameObject;
        EyeButton(canvas);
        return canvas;
    }

    /// <summary>The explorer's title: a dwell slider per mode, a hidden-mode button, the ranking.</summary>
    static void Title()
    {
        var canvas = Common();
        var title = Obj("TitleManager").AddComponent<TitleManager>();
        foreach (var mode in new[] { "NomalMode", "DarknessMode" })
        {
            var slider = Obj(mode + "Slider", canvas, typeof(Slider));
            // Each slider's mode enum is parsed from the same string that names its object.
            slider.AddComponent<DwellSlider>().Mode("mode", mode).Set("slider", slider.GetComponent<Slider>());
        }
        Button("HiddenModeButton", canvas, title.GoHiddenMode_360);
        Obj("Ranking").AddComponent<Record_Ranking>().Set("rank_Text", Add<Text>("RankText", canvas));
    }

    static GameObject Target(string name)
    {
        // Every target gets the "Target" tag and layer, a sphere collider, a TargetController with
        // scall_Rate 0.1, an outline and its controller.
        var t = GameObject.Prefab(name);
        t.tag = "Target";
        t.layer = LayerMask.NameToLayer("Target");
        t.AddComponent<SphereCollider>();
        t.AddComponent<TargetController>().Set("scall_Rate", 0.1f);
        t.AddComponent<Explorer.Outline>();
        t.AddComponent<OutLineController>();
        return t;
    }

    /// <summary>The play scene: camera rig, crosshair, targets, HUD, clear canvas, heat map; in the dark, a spot light.</summary>
    static void Play(bool dark)
    {
        var canvas = Common();
        var rig = Obj("CameraParent", null, typeof(CameraController));
        // CameraController is added to both the rig and the camera itself; rayManager is given the
        // crosshair.
        var cam = Obj("Main Camera", rig, typeof(Camera), typeof(AudioListener), typeof(CameraController), typeof(rayManager));
        cam.tag = "MainCamera";
        var cross = Obj("Crosshair", canvas, typeof(Image));
        cam.GetComponent<rayManager>().Set("zyuuzi", cross);
        if (dark)
        {
            var spot = Obj("Spot Light", cam, typeof(Light));
            // Only in the dark: a 30° spot light that is a child of the camera.
            spot.GetComponent<Light>().spotAngle = 30;
            // Right_Range is found by its full name in the assembly that holds
            // Explorer_GameManager and added by Type; its clips and its ScaleUpSize of 90 are then
            // set like any other component.
            Sound(spot, "").gameObject.AddComponent(typeof(Explorer_GameManager).Assembly.GetType("Explorer.Right_Range"))
                .Set("se_SizeUP", Clip("SizeUp")).Set("se_SizeDown", Clip("SizeDown")).Set("Alert", Clip("Alert")).Set("ScaleUpSize", 90f);
        }
        Obj("GameManager").AddComponent<Explorer_GameManager>().Set("MainCamera", cam).Set("zyuzi", cross)
            .Set("sensitivity_Text", Obj("Sensitivity", canvas, typeof(Text)).AddComponent<Sensitivity_Text>());

        var image = Target("ImageTarget");
        image.AddComponent<Load_Image>().Set("paste_Object", Obj("Quad", image, typeof(MeshRenderer)));
        // Hide_Count is 10 and there is one Puyo target prefab, plus the image target.
        Obj("TargetSet").AddComponent<VisibleTargetSet>().Set("Hide_Count", 10).Set("targetObjects", new[] { Target("Puyo") }).Set("target_Yourimage", image);
        var count = Obj("Count", canvas);
        // Ten icons, matching the Hide_Count of 10 set above.
        for (int i = 0; i < 10; i++) Obj("Icon" + i, count, typeof(Image));
        count.AddComponent<CountMoniter>().Set("PuyoImage", new Sprite { name = "Puyo" });
        Sound(Obj("SE"), "").gameObject.AddComponent<SoundAudio>().Set("DwellSE", Clip("Dwell")).Set("FoundSE", Clip("Found"));
        var bgm = Sound(Obj("BGMAudio"), "BGM");
        // The BGM is set to loop and starts playing while the scene is still being built.
        bgm.loop = true;
        bgm.Play();

        // The HUD: back and gaze buttons, pause, arrows, yaw, cursor hint, scenery, a draggable panel, records.
        var eye = GameObject.Find("EyeButton").GetComponent<Image>();
        var back = Button("BackButton", canvas);
        var play = back.gameObject.AddComponent<Play_Button>().Set("eyebutton", eye);
        play.Decision_SE = Sound(Obj("DecisionSE"), "Decision");
        back.onClick.AddListener(play.Back_click);
        var gaze = Button("GazeButton", canvas);
        gaze.onClick.AddListener(gaze.gameObject.AddComponent<GazeViewButton>().Click);
        Obj("Pause", canvas, typeof(Image)).AddComponent<Pause>().Set("PlayImage", new Sprite { name = "Play" }).Set("PauseImage", new Sprite { name = "Pause" });
        foreach (var side in new[] { "LeftArrow", "RightArrow" })
            Obj(side, cam, typeof(MeshRenderer)).AddComponent<ArrowButton>().Mode("buttonType", side)
                .Set("StandardMaterial", new Material((Shader)null) { name = "Standard" }).Set("PuchMaterial", new Material((Shader)null) { name = "Push" });
        Obj("Yaw", canvas, typeof(Text)).AddComponent<RotateText>().Set("cam", rig);
        Obj("CursorHint", canvas, typeof(Text), typeof(ShortCutMoniter));
        Obj("Planet").AddComponent<Planet>().Set("axis", Vector3.up).Set("speed", 5f);
        var rock = Obj("Meteor");
        // The meteor starts 10 units along x and is given the rig, the up axis and an angle of
        // 0.1.
        rock.transform.position = new Vector3(10, 0, 0);
        rock.AddComponent<meteor>().Set("Camera", rig).Set("axis", Vector3.up).Set("angle", 0.1f);
        var sign = Obj("Sign");
        sign.transform.position = new Vector3(0, 0, 5);
        sign.AddComponent<TargetAngle>();
        Obj("Panel", canvas, typeof(Image), typeof(DragAndDrop));
        Obj("SceneExit").AddComponent<SceneExit>();
        Obj("RecordManager").AddComponent<RecordManager>().Set("differenceText", Add<Text>("Difference", canvas));
        Obj("RecordWriter").AddComponent<Write_Record_CSV>()
            .Set("write_text", Add<Text>("Record", canvas)).Set("read_text", Add<Text>("Top", canvas));
        Obj("RecordFile", canvas, typeof(Text)).AddComponent<Read_Record_CSV>();
        Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", play.Decision_SE).Set("CursorImage", new Texture2D(128, 128));

        // The clear: canvas, result and ranking, fireworks, the dwell buttons; then the heat map.
        var clear = Canvas("ClearCanvas").gameObject;
        var fire = GameObject.Prefab("FireWork");
        fire.AddComponent<ParticleSystem>();
        Sound(fire, "Bang");
        fire.AddComponent<Burst>().Set("waiteTime", 0.5f);
        // Each clear button gets a dwell slider and then the component for its action: ReStart,
        // ClearTitleButton or ClearExit.
        foreach (var (name, type) in new[] { ("Restart", typeof(ReStart)), ("TitleButton", typeof(ClearTitleButton)), ("Exit", typeof(ClearExit)) })
        {
            var b = Obj(name, clear, typeof(Image));
            b.AddComponent<ClearButtonDwell>().Set("slider", Add<Slider>("Slider", b));
            b.AddComponent(type);
        }
        // The same firework prefab fills both FireWorks entries. The clock text goes on the play
        // canvas, not on the clear canvas.
        Sound(Obj("ClearManager"), "").gameObject.AddComponent<ClearManager>().Set("ClearCanvas", clear)
            .Set("ClearTextObject", Obj("ClearText", clear, typeof(ClearText))).Set("ClearBGM", Clip("Clear"))
            .Set("CameraParent", rig).Set("TargetCursor", cross).Set("FireWorks", new[] { fire, fire })
            .Set("Result_Text", Add<TextMeshProUGUI>("Result", clear))
            .Set("Ranking_Text", Add<TextMeshProUGUI>("Ranking", clear))
            .Set("text_Delta_Time", Add<TextMeshProUGUI>("Clock", canvas));
        var maps = Obj("HeatMap", canvas);
        maps.tag = "HeatMap";
        var hm = Obj("HM", maps, typeof(Image));
        var line = Obj("Line", maps, typeof(Image));
        // GazeView is given the two images before they are switched off below.
        Obj("GazeView").AddComponent<GazeView>().Set("hm_canvas", hm).Set("line_canvas", line);
        hm.SetActive(false);
        line.SetActive(false);
    }

    /// <summary>Hidden mode: ten targets among the scenery's hiding places.</summary>
    static void Hidden()
    {
        // No button sounds here, and the camera is created without a rig.
        Common(false);
        Obj("Main Camera", null, typeof(Camera), typeof(AudioListener)).tag = "MainCamera";
        var ghost = Prefab("Ghost", typeof(SphereCollider));
        Obj("TargetSet").AddComponent<HiddenTargetSet>().Set("targetObject", ghost);
        Obj("SceneExit").AddComponent<SceneExit>();
    }
}
