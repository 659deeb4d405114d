// Issue 6: the explorer game (find the hidden targets): title, play, clear, rankings, built as its scenes would load.
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using Explorer;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using Object = UnityEngine.Object;

public class ExplorerTests : GameTest
{
    static readonly Vector3 Centre = new Vector3(960, 540);
    static readonly Sprite Puyo = new Sprite { name = "Puyo" };
    static AudioClip Clip(string n) { return new AudioClip { name = n, length = 1 }; }
    static bool Played(string obj, string clip, int times = 1) { return GameObject.Find(obj).GetComponent<AudioSource>().played.Count(c => c?.name == clip) == times; }
    static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3f, a + " != " + b); }
    static string Active { get { return SceneManager.GetActiveScene().name; } }
    static T Comp<T>(string obj) where T : Component { return GameObject.Find(obj).GetComponent<T>(); }
    static void Sounds() { Sound(Obj("ButtonSound"), "").gameObject.AddComponent<ButtonSound>().Set("DecisionSE", Clip("Decision")).Set("SelectSE", Clip("Select")); }
    static T SetEnum<T>(T c, string field, string value)
    {
        var f = c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        f.SetValue(c, Enum.Parse(f.FieldType, value));
        return c;
    }
    static GameObject Target(string name)
    {
        var t = GameObject.Prefab(name);
        t.tag = "Target";
        t.layer = LayerMask.NameToLayer("Target");
        t.AddComponent<SphereCollider>();
        t.AddComponent<TargetController>().Set("scall_Rate", 0.1f);
        return t;
    }

    /// <summary>The play scene ("NomalMode"): camera rig, crosshair, targets, counter, clear canvas and heat map.</summary>
    Explorer_GameManager Play(Action extra = null)
    {
        foreach (var s in new[] { "Start", "Title" }) SceneManager.Register(s, () => { });
        Load("NomalMode", () =>
        {
            Sounds();
            var rig = Obj("CameraParent", null, typeof(CameraController));
            var cam = Obj("Main Camera", rig, typeof(Camera), typeof(CameraController), typeof(rayManager));
            cam.tag = "MainCamera";
            var cross = Obj("Crosshair");
            cam.GetComponent<rayManager>().Set("zyuuzi", cross);
            Obj("GameManager").AddComponent<Explorer_GameManager>().Set("MainCamera", cam).Set("zyuzi", cross)
                .Set("sensitivity_Text", Obj("Sensitivity", null, typeof(Text)).AddComponent<Sensitivity_Text>());
            var image = Target("ImageTarget");
            image.AddComponent<Load_Image>().Set("paste_Object", Obj("Quad", image, typeof(MeshRenderer)));
            Obj("TargetSet").AddComponent<VisibleTargetSet>().Set("Hide_Count", 10).Set("targetObjects", new[] { Target("Puyo") }).Set("target_Yourimage", image);
            var count = Obj("Count");
            for (int i = 0; i < 10; i++) Obj("Icon" + i, count, typeof(Image));
            count.AddComponent<CountMoniter>().Set("PuyoImage", Puyo);
            Sound(Obj("SE"), "").gameObject.AddComponent<SoundAudio>().Set("DwellSE", Clip("Dwell")).Set("FoundSE", Clip("Found"));
            Sound(Obj("BGMAudio"), "BGM").Play();
            Obj("Back", null, typeof(Image)).AddComponent<Play_Button>().Decision_SE = Sound(Obj("Decision"), "Decision");

            var clear = Canvas("ClearCanvas").gameObject;
            var fire = GameObject.Prefab("FireWork");
            fire.AddComponent<ParticleSystem>();
            Sound(fire, "Bang");
            fire.AddComponent<Burst>().Set("waiteTime", 0.5f);
            foreach (var (name, type) in new[] { ("Restart", typeof(ReStart)), ("TitleButton", typeof(ClearTitleButton)), ("Exit", typeof(ClearExit)) })
            {
                var b = Obj(name, clear, typeof(Image));
                b.AddComponent<ClearButtonDwell>().Set("slider", Obj("Slider", b, typeof(Slider)).GetComponent<Slider>());
                b.AddComponent(type);
            }
            Sound(Obj("ClearManager"), "").gameObject.AddComponent<ClearManager>().Set("ClearCanvas", clear)
                .Set("ClearTextObject", Obj("ClearText", clear, typeof(ClearText))).Set("ClearBGM", Clip("Clear"))
                .Set("CameraParent", rig).Set("TargetCursor", cross).Set("FireWorks", new[] { fire, fire })
                .Set("Result_Text", Obj("Result", clear, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("Ranking_Text", Obj("Ranking", clear, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("text_Delta_Time", Obj("Clock", null, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            Obj("GazeView").AddComponent<GazeView>().Set("hm_canvas", Obj("HM", null, typeof(Image))).Set("line_canvas", Obj("Line", null, typeof(Image)));
            extra?.Invoke();
        });
        Input.mousePosition = Centre;
        Frames(3);
        return Object.FindObjectOfType<Explorer_GameManager>();
    }

    [Fact]
    public void TitleDwellSlidersLoadTheModesHiddenModeLoadsAndEscQuits()
    {
        foreach (var s in new[] { "NomalMode", "DarknessMode", "HiddenMode_360" }) SceneManager.Register(s, () => { });
        Load("Title", () =>
        {
            Sounds();
            Obj("TitleManager").AddComponent<TitleManager>();
            foreach (var mode in new[] { "NomalMode", "DarknessMode" })
            {
                var s = Obj(mode + "Slider", null, typeof(Slider));
                SetEnum(s.AddComponent<DwellSlider>(), "mode", mode).Set("slider", s.GetComponent<Slider>());
            }
        });
        Frames();
        foreach (var mode in new[] { "DarknessMode", "NomalMode" })
        {
            Hover(GameObject.Find(mode + "Slider"));
            Seconds(1.4f);
            Assert.Equal("Title", Active);
            Seconds(0.2f);
            Assert.Equal(mode, Active);
            SceneManager.Load("Title");
            Frames();
        }
        Object.FindObjectOfType<TitleManager>().GoHiddenMode_360();
        Frames();
        Assert.Equal("HiddenMode_360", Active);
        SceneManager.Load("Title");
        Frames();
        Press(KeyCode.Escape);
        Assert.True(Application.quitting);
    }

    [Fact]
    public void TargetsArePlacedWithTheUsersImagesOrElseTheStockPrefabs()
    {
        Play();
        var targets = GameObject.FindGameObjectsWithTag("Target");
        Assert.Equal(10, targets.Length);
        Assert.All(targets, t => Assert.Equal("Puyo(Clone)", t.name));
        Assert.Equal(10, targets.Select(t => new Vector2(t.transform.position.x, t.transform.position.z)).Distinct().Count());

        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RESOURCES/TANSAKU")).FullName;
        File.WriteAllBytes(Path.Combine(dir, "mine.png"), new Texture2D(60, 80).EncodeToPNG());
        SceneManager.Load("NomalMode");
        Frames(3);
        targets = GameObject.FindGameObjectsWithTag("Target");
        Assert.All(targets, t => Assert.Equal("ImageTarget(Clone)", t.name));
        var quad = targets[0].transform.Find("Quad");
        Assert.Equal(80, quad.GetComponent<Renderer>().material.mainTexture.height);
        Assert.Equal(new Vector3(0.75f, 1, 1), quad.localScale);
    }

    [Fact]
    public void ThePointersOffsetFromTheCrosshairTurnsTheCamera()
    {
        var gm = Play();
        Transform rig = GameObject.Find("CameraParent").transform, cam = rig.Find("Main Camera");
        Input.mousePosition = Centre + new Vector3(200, 20);
        Frames(10);
        Assert.Equal(2f, rig.localEulerAngles.y, 2);
        Assert.True(gm.IsLeftMove);
        Assert.Equal(0f, cam.localEulerAngles.x, 2);
        Input.mousePosition = Centre + new Vector3(-20, 200);
        Frames(10);
        Assert.Equal(358f, cam.localEulerAngles.x, 2);
        Assert.False(gm.IsLeftMove || gm.IsRightMove);
    }

    [Fact]
    public void RestingTheCrosshairOnEachTargetFindsItAndFindingAllClears()
    {
        var gm = Play();
        var rig = GameObject.Find("CameraParent").transform;
        var icons = GameObject.Find("Count").GetComponentsInChildren<Image>();
        var targets = GameObject.FindGameObjectsWithTag("Target");
        for (int i = 0; i < targets.Length; i++)
        {
            rig.rotation = Quaternion.LookRotation(targets[i].transform.position - rig.position);
            Seconds(1.2f);
            Assert.Equal(10 - i, gm.Target_Count);
            Seconds(1.3f);
            Assert.Equal(9 - i, gm.Target_Count);
            Assert.True(targets[i] == null);
            Assert.Same(Puyo, icons[i].sprite);
            Assert.True(Played("SE", "Found", i + 1));
            Assert.True(Played("SE", "Dwell", 6 * (i + 1)));
        }
        Assert.Contains(Debug.messages, m => m.StartsWith("Error") && m.Contains("NullReferenceException")); // the vibration write, with no device
        Frames();
        Assert.True(Object.FindObjectOfType<ClearManager>().Cleared);
        Assert.True(GameObject.Find("ClearCanvas").activeSelf);
    }

    [Fact]
    public void ArrowKeysChangeTheSensitivityClampedSavedAndShown()
    {
        Play();
        Assert.Equal("sensitivity:10", Comp<Text>("Sensitivity").text);
        Press(KeyCode.RightArrow);
        Assert.Equal("sensitivity:11", Comp<Text>("Sensitivity").text);
        Assert.Equal(0.0011f, SaveGame.Load<float>("standardization_function"), 6);
        for (int i = 0; i < 12; i++) Press(KeyCode.LeftArrow);
        Assert.Equal("sensitivity:1", Comp<Text>("Sensitivity").text);
        for (int i = 0; i < 16; i++) Press(KeyCode.RightArrow);
        SceneManager.Load("NomalMode");
        Frames();
        Assert.Equal("sensitivity:15", Comp<Text>("Sensitivity").text);
    }

    [Fact]
    public void ClearAppendsTheTimeRanksTheTopFiveInRedThenResultFireworksAndHeatMap()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RECORD/TANSAKU")).FullName;
        File.WriteAllLines(Path.Combine(dir, "Ranking_Nomal.csv"), new[] { "10.2 , 2020/01/01 10:00", "9.8 , 2020/01/01 10:00", "", "1.0 , a", "2.0 , b", "3.0 , c" });
        Play();
        Seconds(5);
        Press(KeyCode.Space);
        Frames();
        string time = Comp<TextMeshProUGUI>("ClearCanvas/Result").text.Substring("Result : ".Length);
        Assert.StartsWith(time + " , ", File.ReadAllLines(Path.Combine(dir, "Ranking_Nomal.csv")).Last());
        string[] rows = Comp<TextMeshProUGUI>("ClearCanvas/Ranking").text.Split('\n');
        Assert.Equal("RANKING", rows[0]);
        Assert.StartsWith("1. 1.0 ", rows[1]);
        Assert.StartsWith("<color=#ff0000>4. " + time + " ", rows[4]);
        Assert.StartsWith("5. 9.8 ", rows[5]);
        Assert.True(Played("ClearManager", "Clear"));
        Assert.False(GameObject.Find("BGMAudio").GetComponent<AudioSource>().isPlaying);
        Assert.Null(GameObject.Find("Crosshair"));
        Assert.Equal(4, GameObject.Find("CameraParent").GetComponentsInChildren<Burst>().Length);
        Assert.True(Cursor.visible);

        Seconds(1);
        Assert.All(GameObject.Find("CameraParent").GetComponentsInChildren<Burst>(), b => Assert.Single(b.GetComponent<AudioSource>().played));
        Assert.Empty(Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "*.csv"));
        Seconds(3.5f);
        var log = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "EyeMoT3D_Game04_*.csv").Single();
        Assert.Single(File.ReadAllLines(log), l => l == "#Date,TotalDistance,Stage");
    }

    [Fact]
    public void ClearButtonsRestartGoToTitleOrExitByKeyOrDwell()
    {
        var gm = Play();
        Press(KeyCode.Space);
        Frames();
        Press(KeyCode.R);
        Seconds(1.1f);
        Assert.Equal("NomalMode", Active);
        Assert.True(gm == null);

        Press(KeyCode.Space);
        Frames();
        Hover(GameObject.Find("ClearCanvas/TitleButton"));
        Seconds(2.4f);
        Assert.Equal("NomalMode", Active);
        Seconds(0.2f);
        Assert.Equal("Start", Active);

        Play();
        Press(KeyCode.Space);
        Frames();
        Press(KeyCode.E);
        QuitsAfter(1.0f);
    }

    [Fact]
    public void DarknessLightWidensAndNarrowsBackAndHiddenModeSpawnsItsTargets()
    {
        Load("DarknessMode", () =>
        {
            var spot = Obj("Spot", null, typeof(Light));
            spot.GetComponent<Light>().spotAngle = 30;
            Sound(spot, "");
            spot.AddComponent(typeof(Explorer_GameManager).Assembly.GetType("Explorer.Right_Range"))
                .Set("se_SizeUP", Clip("Up")).Set("se_SizeDown", Clip("Down")).Set("Alert", Clip("Alert")).Set("ScaleUpSize", 90f);
        });
        Frames();
        var light = GameObject.Find("Spot").GetComponent<Light>();
        Press(KeyCode.L);
        Seconds(0.6f);
        Assert.Equal(90, light.spotAngle);
        Assert.True(Played("Spot", "Up"));
        Assert.True(Played("Spot", "Alert", 0));
        Seconds(1.5f);
        Assert.True(Played("Spot", "Alert"));
        Assert.Equal(90, light.spotAngle);
        Seconds(1.6f);
        Assert.Equal(30, light.spotAngle);
        Assert.True(Played("Spot", "Down"));

        Load("HiddenMode_360", () => Obj("Set").AddComponent<HiddenTargetSet>().Set("targetObject", GameObject.Prefab("Ghost")));
        Frames();
        var ghosts = SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "Ghost(Clone)").ToList();
        Assert.Equal(10, ghosts.Select(g => g.transform.position).Distinct().Count());
    }

    [Fact]
    public void PauseTogglesTheHeatMapAndTheGazeButtonTogglesGazeThroughTheHelper()
    {
        FromRepo("EyeMoTMouse");
        Sprite play = new Sprite(), pause = new Sprite();
        Load("DarknessMode", () =>
        {
            Obj("Main Camera", null, typeof(Camera));
            var maps = Obj("HeatMaps");
            maps.tag = "HeatMap";
            Obj("GazeView").AddComponent<GazeView>().Set("hm_canvas", Obj("HM", maps, typeof(Image))).Set("line_canvas", Obj("Line", maps, typeof(Image)));
            Obj("Pause", null, typeof(Image)).AddComponent<Pause>().Set("PlayImage", play).Set("PauseImage", pause);
            var eye = Obj("EyeButton", null, typeof(Image), typeof(Button));
            eye.tag = "exe_awake";
            var se = Sound(Obj("SE"), "Decision");
            Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", se);
            Obj("Back").AddComponent<Play_Button>().Set("eyebutton", eye.GetComponent<Image>()).Decision_SE = se;
            var b = Button("GazeButton", null);
            b.onClick.AddListener(b.gameObject.AddComponent<GazeViewButton>().Click);
        });
        Frames();
        var gv = Object.FindObjectOfType<GazeView>();
        Click("Pause");
        Assert.Same(play, Comp<Image>("Pause").sprite);
        Assert.Equal(1, gv.CountStop);
        Click("Pause");
        Assert.Same(pause, Comp<Image>("Pause").sprite);
        Assert.Equal(0, gv.CountStop);
        Assert.Null(GameObject.Find("HeatMaps/HM"));

        Click("GazeButton");
        Assert.True(Exe_Awake.X_Push);
        Assert.Equal(new Color(1, 1, 1), Comp<Image>("GazeButton").color);
        Click("GazeButton");
        Frames();
        Assert.False(Exe_Awake.X_Push);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Comp<Image>("GazeButton").color);
    }

    [Fact]
    public void RankingFilesAreRecordedReadAndShown()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RECORD/TANSAKU")).FullName;
        File.WriteAllLines(Path.Combine(dir, "Ranking.csv"), new[] { "10.2", "9.8" });
        Directory.CreateDirectory(Path.Combine(Root, "YOUR_RECORD/Explorer_Ranking"));
        File.WriteAllLines(Path.Combine(Root, "YOUR_RECORD/Explorer_Ranking/Ranking.csv"), new[] { "1st 5.0", "2nd 6.0" });
        Load("Ranking", () =>
        {
            Obj("Record").AddComponent<Write_Record_CSV>().Set("write_text", Obj("Now", null, typeof(Text)).GetComponent<Text>()).Set("read_text", Obj("Top", null, typeof(Text)).GetComponent<Text>());
            Obj("Shown").AddComponent<Record_Ranking>().Set("rank_Text", Obj("Rank", null, typeof(Text)).GetComponent<Text>());
        });
        Frames();
        Assert.Equal("1st 5.02nd 6.0", Comp<Text>("Rank").text);
        Seconds(2);
        Press(KeyCode.Space);
        Frames();
        string time = Comp<Text>("Now").text.Substring("今回の記録".Length);
        Assert.Equal("ランキング\n" + time + "\n9.8\n10.2\n", Comp<Text>("Top").text);
        Load("File", () => Obj("File", null, typeof(Text)).AddComponent<Read_Record_CSV>());
        Frames();
        Press(KeyCode.Space);
        Assert.Equal("10.2\n9.8\n" + time + "\n", Comp<Text>("File").text);
    }

    [Fact]
    public void RecordManagerLoadsTheLastTimeOfItsModeAndShowsAndSavesTheDifference()
    {
        SaveGame.Save("NomalMode_LastTime", 50f);
        Load("NomalMode", () => Obj("Record").AddComponent<RecordManager>().Set("differenceText", Obj("Diff", null, typeof(Text)).GetComponent<Text>()));
        Frames();
        var rm = Object.FindObjectOfType<RecordManager>();
        Assert.Equal(50f, rm.last_time);
        rm.Differencial_Calculation(rm.last_time, 42.5f);
        Assert.Equal("-7.5s", Comp<Text>("Diff").text);
        Assert.Equal(42.5f, SaveGame.Load<float>("NomalMode_LastTime"));
        rm.Differencial_Calculation(42.5f, 44f);
        Assert.Equal("+1.5s", Comp<Text>("Diff").text);
        Assert.Equal(0f, SaveGame.Load<float>("DarknessMode_LastTime"));
    }

    [Fact]
    public void HudArrowsYawCursorHintPlanetsMeteorFacingDragOutlineAndEscape()
    {
        Material standard = new Material((Shader)null), push = new Material((Shader)null);
        Play(() =>
        {
            foreach (var side in new[] { "LeftArrow", "RightArrow" })
                SetEnum(Obj(side, null, typeof(MeshRenderer)).AddComponent<ArrowButton>(), "buttonType", side).Set("StandardMaterial", standard).Set("PuchMaterial", push);
            Obj("Yaw", null, typeof(Text)).AddComponent<RotateText>().Set("cam", GameObject.Find("CameraParent"));
            Obj("Hint", null, typeof(Text), typeof(ShortCutMoniter));
            Obj("Planet").AddComponent<Planet>().Set("axis", Vector3.up).Set("speed", 90f);
            var m = Obj("Meteor");
            m.transform.position = new Vector3(10, 0, 0);
            m.AddComponent<meteor>().Set("Camera", GameObject.Find("CameraParent")).Set("axis", Vector3.up).Set("angle", 1.5f);
            Obj("Facing").transform.position = new Vector3(5, 0, 0);
            GameObject.Find("Facing").AddComponent<TargetAngle>();
            Obj("Panel", null, typeof(Image), typeof(DragAndDrop));
            Obj("Outlined", null, typeof(SphereCollider), typeof(Explorer.Outline), typeof(OutLineController));
        });
        Input.mousePosition = Centre + new Vector3(200, 0);
        Frames();
        Assert.Same(push, Comp<Renderer>("RightArrow").material);
        Assert.Same(standard, Comp<Renderer>("LeftArrow").material);
        GameObject.Find("CameraParent").transform.localRotation = Quaternion.Euler(0, 90, 0);
        Input.mousePosition = Centre;
        Frames(56);
        Assert.Equal("90", Comp<Text>("Yaw").text);
        Assert.Equal(90f, GameObject.Find("Planet").transform.localEulerAngles.y, 1);
        Near(new Vector3(0, 0, -10), GameObject.Find("Meteor").transform.position);
        Near(Vector3.right, GameObject.Find("Facing").transform.forward);

        Assert.Equal("DisPlayCursor : [M]", Comp<Text>("Hint").text);
        Press(KeyCode.M);
        Frames();
        Assert.Equal("NoDisPlayCursor : [M]", Comp<Text>("Hint").text);

        var panel = GameObject.Find("Panel");
        ExecuteEvents.Execute(panel, null, ExecuteEvents.pointerDownHandler);
        Input.mousePosition = new Vector3(300, 200);
        Frames();
        Assert.Equal(new Vector3(300, 200), panel.transform.position);
        ExecuteEvents.Execute(panel, null, ExecuteEvents.pointerUpHandler);
        Frames();
        Input.mousePosition = Centre;
        Frames();
        Assert.Equal(new Vector3(300, 200), panel.transform.position);

        var outline = Comp<Explorer.Outline>("Outlined");
        Assert.Equal(0, outline.OutlineWidth);
        outline.SendMessage("OnMouseEnter");
        Assert.Equal(10, outline.OutlineWidth);
        outline.SendMessage("OnMouseExit");
        Assert.Equal(0, outline.OutlineWidth);

        Load("Ranking", () => Obj("Exit").AddComponent<SceneExit>());
        Frames();
        Press(KeyCode.Escape);
        Assert.Equal("Title", Active);
    }
}
