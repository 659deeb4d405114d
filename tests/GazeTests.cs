// Issue: gaze record and heat map, live gaze trace, gaze cursor, trace-colour items, screenshot; the record, the
// trace and the screenshot in the fruit game reached from the start.
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using D = System.Drawing;

public class GazeTests : GameTest
{
    /// <summary>Starts the program and picks the fruit game on the title with its key.</summary>
    void PlayFruits()
    {
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        StartGame();
        Press(KeyCode.Alpha0);
    }

    static void NoCursorYet() { typeof(Gaze_Display).GetField("is_Exist", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false); }

    public override void Dispose()
    {
        OptionManager.GazeTrace_Flag = false; OptionManager.GazeTrace_Time = OptionManager.GazeTrace_Width = 0;
        BackGround_Button.bgb = false; Size_Button.size = 0; Fruits_Count.stage_level = 0;
        NoCursorYet(); Exe_Awake.Eyes_X = Exe_Awake.Eyes_Y = 0;
        base.Dispose();
    }

    static Sprite NewSprite() { return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero); }

    [Fact]
    public void GazeViewRecordsWritesTheCsvAndShowsHeatMapAndLines()
    {
        BackGround_Button.bgb = true; CatchObject_Button.tb = false; Size_Button.size = 2;
        PlayFruits();
        var gv = Object.FindObjectOfType<GazeView>();
        foreach (var p in new[] { new Vector3(100, 100), new Vector3(103, 104) })
        {
            Input.mousePosition = p;
            Frames();
        }
        Input.mousePosition = new Vector3(104, 105);
        Press(KeyCode.Space);
        Frames(6);

        string csv = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "EyeMoT3D_Game04_*.csv").Single();
        string[] lines = File.ReadAllLines(csv);
        // Steps are truncated to whole pixels ((3,4) adds 5, (1,1) adds 1); the last sample is left out.
        Assert.EndsWith(",6,1", lines[1]);
        Assert.Equal(new[] { "Fruit picking,On,Simple,Medium", "#Screen_X(px),Screen_Y(px),GazeDataCount", "1920,1080,2",
            "#GameTime(s),Gaze_X(px),Gaze_Y(px)", "0.017,100,100", "0.033,103,104" }, lines.Skip(3));
        string stem = csv.Substring(0, csv.Length - 4);
        Assert.True(File.Exists(stem + "_Both.png"));

        Assert.True(gv.hm_canvas.activeSelf && gv.line_canvas.activeSelf);
        var heat = gv.hm_canvas.GetComponent<Image>().sprite.texture;
        var path = gv.line_canvas.GetComponent<Image>().sprite.texture;
        Assert.Equal(1920, heat.width);
        Assert.True(heat.GetPixel(100, 100).a > 0 && heat.GetPixel(100, 75).a > 0);
        Assert.Equal(0, heat.GetPixel(100, 140).a);
        Assert.Equal(1, path.GetPixel(100, 100).a);
        Assert.Equal(0, path.GetPixel(100, 110).a);

        // Recording stopped; space again hides the images and begins a new one.
        Frames(2);
        Assert.Equal(3, GazeView.Eyepos_x.Count);
        Press(KeyCode.Space);
        Assert.False(gv.hm_canvas.activeSelf || gv.line_canvas.activeSelf);
        Frames(2);
        Assert.Equal(2, GazeView.Eyepos_x.Count);
    }

    [Fact]
    public void HeatMapCalcWritesEachImageFlippedOnATransparentScreenToTheFolderGiven()
    {
        new HeatMap_Calc.Calc_Class().Calc(new[,] { { 10, 10 }, { 50, 10 } }, new[] { 100, 80 }, 2, 30, true, true, true, "g", "out");
        Assert.False(Directory.Exists(Path.Combine(Root, "YOUR_RECORD")));
        using (var hm = new D.Bitmap(Path.Combine(Root, "out/g_HM.png")))
        using (var line = new D.Bitmap(Path.Combine(Root, "out/g_Line.png")))
        using (var both = new D.Bitmap(Path.Combine(Root, "out/g_Both.png")))
        {
            Assert.Equal(new D.Size(100, 80), hm.Size);
            Assert.True(hm.GetPixel(10, 69).A > 0 && hm.GetPixel(10, 45).A > 0);
            Assert.Equal(0, hm.GetPixel(10, 10).A);
            Assert.Equal(0, hm.GetPixel(99, 79).A);
            Assert.Equal(255, line.GetPixel(30, 69).A);
            Assert.Equal(0, line.GetPixel(30, 10).A);
            Assert.Equal(line.GetPixel(30, 69), both.GetPixel(30, 69));
            Assert.Equal(hm.GetPixel(10, 45).A, both.GetPixel(10, 45).A);
        }
    }

    [Fact]
    public void LiveTraceDrawsSegmentsRemovesThemAfterTheTimeAndGSwitchesIt()
    {
        OptionManager.GazeTrace_Flag = true; OptionManager.GazeTrace_Time = 1;
        OptionManager.GazeTrace_Color = Color.magenta; OptionManager.GazeTrace_Width = 7;
        PlayFruits();
        var canvas = GameObject.Find("GazeLineCanvas");
        Input.mousePosition = new Vector3(100, 100);
        Seconds(0.6f);
        Input.mousePosition = new Vector3(400, 500);
        Frames(3);
        var seg = canvas.GetComponentsInChildren<Image>().Single(i => i.rectTransform.sizeDelta.x > 1);
        Assert.Equal(500, seg.rectTransform.sizeDelta.x, 2);
        Assert.Equal(7, seg.rectTransform.sizeDelta.y);
        Assert.Equal(new Color(1, 0, 1, 1), seg.color);
        Assert.True(Vector3.Distance(new Vector3(250, 300), seg.transform.position) < 0.01f);
        Seconds(0.5f);
        Assert.True(seg != null);
        Seconds(1.1f);
        Assert.True(seg == null);

        Press(KeyCode.G);
        Frames();
        Assert.Equal(0, SaveGame.Load<int>("gazeTraceEnable_Key"));
        Input.mousePosition = new Vector3(100, 100);
        Frames(4);
        Assert.Empty(canvas.GetComponentsInChildren<Image>());
        Press(KeyCode.G);
        Assert.Equal(1, SaveGame.Load<int>("gazeTraceEnable_Key"));
        Input.mousePosition = new Vector3(400, 500);
        Frames(4);
        Assert.NotEmpty(canvas.GetComponentsInChildren<Image>());
    }

    [Fact]
    public void GazeCursorFollowsTheEyesZTogglesAndThePanelSavesWhatTheNextStartRestores()
    {
        var sprites = new[] { NewSprite(), NewSprite() };
        Gaze_Display display = null;
        GazeViewPropaty panel = null;
        System.Action build = () =>
        {
            var go = Obj("GazeDisplay");
            var canvas = Canvas("GazeCanvas", go);
            display = go.AddComponent<Gaze_Display>().Set("circle_Icon", sprites).Set("move_Icon", Obj("Icon", canvas.gameObject, typeof(Image))).Set("canvas", canvas);
        };
        System.Action options = () =>
        {
            build();
            var p = Obj("GazeViewPanel");
            var buttons = new[] { Button("Icon0", p), Button("Icon1", p) };
            panel = p.AddComponent<GazeViewPropaty>().Set("Enable_Swich", Obj("Switch", p, typeof(Slider)).GetComponent<Slider>())
                .Set("enable_Text", Obj("Label", p, typeof(Text)).GetComponent<Text>())
                .Set("backGround", Obj("Back", p, typeof(Image)).GetComponent<Image>()).Set("IconButton", buttons);
        };
        NoCursorYet();
        Load("Fruits_catch", build);
        Frames();
        var first = display;
        var canvas = (Canvas)first.Get("canvas");
        Assert.False(canvas.enabled);
        Exe_Awake.Eyes_X = 300; Exe_Awake.Eyes_Y = 200;
        Frames();
        Assert.Equal(new Vector3(300, 200), ((GameObject)first.Get("move_Icon")).transform.position);
        Press(KeyCode.Z);
        Assert.True(canvas.enabled);
        Assert.True(SaveGame.Load<bool>("GazeView"));

        // A later scene's copy gives way; with the panel open, Z goes through its switch.
        Load("Options", options);
        Frames();
        Assert.Same(first, Object.FindObjectsOfType<Gaze_Display>().Single());
        Assert.Equal("ON", ((Text)panel.Get("enable_Text")).text);
        Press(KeyCode.Z);
        Assert.False(canvas.enabled);
        Assert.Equal("OFF", ((Text)panel.Get("enable_Text")).text);
        panel.Enable_Swich.value = 1;
        Assert.True(canvas.enabled);
        Click("GazeViewPanel/Icon1");
        Assert.Equal(1, SaveGame.Load<int>("GazeView_Sprite_Num"));

        // The next start.
        Engine.Reset();
        NoCursorYet();
        Load("Options", options);
        Frames();
        var icon = ((GameObject)display.Get("move_Icon")).GetComponent<Image>();
        Assert.True(((Canvas)display.Get("canvas")).enabled);
        Assert.Same(sprites[1], icon.sprite);
        Assert.Equal(new Vector2(130, 130), icon.rectTransform.sizeDelta);
        Assert.Equal("ON", ((Text)panel.Get("enable_Text")).text);
        Assert.Equal(Color.white, GameObject.Find("GazeViewPanel/Icon1").GetComponent<Image>().color);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), GameObject.Find("GazeViewPanel/Icon0").GetComponent<Image>().color);
    }

    [Fact]
    public void TraceColourItemColoursItsSwatchFromItsName()
    {
        Image back = null, swatch = null;
        Load("Options", () =>
        {
            var item = Obj("Item 3: Magenta", null, typeof(Toggle));
            back = Obj("Item Background", item, typeof(Image)).GetComponent<Image>();
            swatch = Obj("Swatch", item, typeof(Image)).GetComponent<Image>();
            item.AddComponent<GazeTraceDropdownITem>();
        });
        Frames();
        Assert.Equal(Color.magenta, swatch.color);
        Assert.Equal(Color.white, back.color);
    }

    [Fact]
    public void CWritesAScreenshotPlaysTheShutterAndFlashesIt()
    {
        PlayFruits();
        var capture = Object.FindObjectOfType<Capture>();
        var shutter = GameObject.Find("Capture/ShutterCanvas/Shutter").GetComponent<Image>();
        Frames();
        Press(KeyCode.C);
        string shot = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD/ScreenShot"), "*.png").Single();
        using (var bmp = new D.Bitmap(shot)) Assert.Equal(new D.Size(Screen.width, Screen.height), bmp.Size);
        Assert.Equal("Shutter", capture.GetComponent<AudioSource>().played.Single().name);
        Frames();
        Assert.True(shutter.enabled);
        Seconds(0.25f);
        Assert.False(shutter.enabled);
    }
}
