// Gaze record and heat map, live gaze trace, gaze cursor, trace-colour items, screenshot; the record, the
// trace and the screenshot in the fruit game reached from the start.
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneKit;
using D = System.Drawing;

/// <summary>
/// Each test drives the program through its start, its config canvas and its scenes, then checks
/// files under Root, textures or saved values. Dispose puts back every static field the tests
/// change, because static values would otherwise carry into the next test in the same process.
/// </summary>
public class GazeTests : GameTest
{
    /// <summary>Starts the program, clicks the config canvas's <paramref name="options"/>, and picks the fruit game
    /// on the title with its key.</summary>
    void PlayFruits(params string[] options)
    {
        // The localisation table is copied under Root at the same relative path before StartGame,
        // so it is in place when the program starts.
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        StartGame();
        Click("MainUI/ConfigButton");
        // The options are clicked while the canvas is open; the game key is pressed only after
        // CloseButton has closed it.
        foreach (var o in options) Click(o);
        Click("CloseButton");
        Press(KeyCode.Alpha0);
    }

    public override void Dispose()
    {
        OptionManager.GazeTrace_Flag = false; OptionManager.GazeTrace_Time = OptionManager.GazeTrace_Width = 0;
        BackGround_Button.bgb = false; Size_Button.size = 0; Fruits_Count.stage_level = 0;
        Exe_Awake.Eyes_X = Exe_Awake.Eyes_Y = 0;
        base.Dispose();
    }

    [Fact]
    public void GazeViewRecordsWritesTheCsvAndShowsHeatMapAndLines()
    {
        // "Catch/Simple" is the choice that appears as "Simple" in the csv's first data line
        // checked below.
        PlayFruits("Catch/Simple");
        var gv = Object.FindObjectOfType<GazeView>();
        // Each position is held for one frame, which gives one gaze sample per frame.
        foreach (var p in new[] { new Vector3(100, 100), new Vector3(103, 104) })
        {
            Input.mousePosition = p;
            Frames();
        }
        // The third position is set in the same frame in which Space ends the recording.
        Input.mousePosition = new Vector3(104, 105);
        Press(KeyCode.Space);
        // These frames let the csv and its images be written before the folder is read.
        Frames(6);

        // Single fails unless exactly one recording file was written.
        string csv = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "EyeMoT3D_Game04_*.csv").Single();
        string[] lines = File.ReadAllLines(csv);
        // Steps are truncated to whole pixels ((3,4) adds 5, (1,1) adds 1); the last sample is left out.
        Assert.EndsWith(",6,1", lines[1]);
        // From index 3 on, times are frame times rounded to milliseconds: 1/60 gives 0.017 and
        // 2/60 gives 0.033. The count is 2 because the third sample is left out.
        Assert.Equal(new[] { "Fruit picking,On,Simple,Medium", "#Screen_X(px),Screen_Y(px),GazeDataCount", "1920,1080,2",
            "#GameTime(s),Gaze_X(px),Gaze_Y(px)", "0.017,100,100", "0.033,103,104" }, lines.Skip(3));
        // Drops ".csv" (four characters), so the image names share the csv's stem.
        string stem = csv.Substring(0, csv.Length - 4);
        Assert.True(File.Exists(stem + "_Both.png"));

        // After the record both image canvases are shown, and their textures are screen-sized,
        // 1920 wide as in the csv.
        Assert.True(gv.hm_canvas.activeSelf && gv.line_canvas.activeSelf);
        var heat = gv.hm_canvas.GetComponent<Image>().sprite.texture;
        var path = gv.line_canvas.GetComponent<Image>().sprite.texture;
        Assert.Equal(1920, heat.width);
        // Heat spreads at least 25 pixels below the sample at (100,100) but does not reach 40
        // above it; the path is opaque on the sample and clear 10 pixels off it.
        Assert.True(heat.GetPixel(100, 100).a > 0 && heat.GetPixel(100, 75).a > 0);
        Assert.Equal(0, heat.GetPixel(100, 140).a);
        Assert.Equal(1, path.GetPixel(100, 100).a);
        Assert.Equal(0, path.GetPixel(100, 110).a);

        // Recording stopped; space again hides the images and begins a new one.
        Frames(2);
        // After two stopped frames the list still holds three positions: it keeps the one the csv
        // left out and gains no more.
        Assert.Equal(3, GazeView.Eyepos_x.Count);
        Press(KeyCode.Space);
        Assert.False(gv.hm_canvas.activeSelf || gv.line_canvas.activeSelf);
        Frames(2);
        // Space emptied the list, and two frames add two new samples.
        Assert.Equal(2, GazeView.Eyepos_x.Count);
    }

    [Fact]
    public void HeatMapCalcWritesEachImageFlippedOnATransparentScreenToTheFolderGiven()
    {
        // Two points on row 10 of a 100 by 80 screen, written under the name "g" into "out".
        new HeatMap_Calc.Calc_Class().Calc(new[,] { { 10, 10 }, { 50, 10 } }, new[] { 100, 80 }, 2, 30, true, true, true, "g", "out");
        // With a folder given, nothing is written to YOUR_RECORD.
        Assert.False(Directory.Exists(Path.Combine(Root, "YOUR_RECORD")));
        // Each Bitmap is disposed at the end of its using block, which releases its png file.
        using (var hm = new D.Bitmap(Path.Combine(Root, "out/g_HM.png")))
        using (var line = new D.Bitmap(Path.Combine(Root, "out/g_Line.png")))
        using (var both = new D.Bitmap(Path.Combine(Root, "out/g_Both.png")))
        {
            Assert.Equal(new D.Size(100, 80), hm.Size);
            // Images are flipped vertically, so row 10 lands on row 69 (80 − 1 − 10). Heat shows
            // there and 24 rows toward the top, while the unflipped row 10 and the far corner stay
            // transparent.
            Assert.True(hm.GetPixel(10, 69).A > 0 && hm.GetPixel(10, 45).A > 0);
            Assert.Equal(0, hm.GetPixel(10, 10).A);
            Assert.Equal(0, hm.GetPixel(99, 79).A);
            // The line is opaque at (30,69), halfway between the two flipped points, and clear on
            // row 10.
            Assert.Equal(255, line.GetPixel(30, 69).A);
            Assert.Equal(0, line.GetPixel(30, 10).A);
            // The combined image takes the line's pixel where the line lies and the heat map's
            // alpha where there is only heat.
            Assert.Equal(line.GetPixel(30, 69), both.GetPixel(30, 69));
            Assert.Equal(hm.GetPixel(10, 45).A, both.GetPixel(10, 45).A);
        }
    }

    [Fact]
    public void LiveTraceDrawsSegmentsRemovesThemAfterTheTimeAndGSwitchesIt()
    {
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        StartGame();
        Click("MainUI/ConfigButton");
        // Enable at 1 turns the trace on. Colour 3 is the magenta item whose swatch the options
        // tests check.
        GameObject.Find("Enable").GetComponent<Slider>().value = 1;
        GameObject.Find("Colour").GetComponent<TMPro.TMP_Dropdown>().value = 3;
        // Time goes from its 3 s default down to 1 s, and width goes from 5 px up to 7 px.
        foreach (var b in new[] { "TimeMinus", "TimeMinus", "WidthPlus", "WidthPlus" }) Click(b);
        Click("CloseButton");
        Press(KeyCode.Alpha0);
        var canvas = GameObject.Find("GazeLineCanvas");
        // The pointer rests at (100,100) for 0.6 s, then jumps to (400,500).
        Input.mousePosition = new Vector3(100, 100);
        Seconds(0.6f);
        Input.mousePosition = new Vector3(400, 500);
        Frames(3);
        // Exactly one image is wider than a pixel: the segment joining the two points. It is 500
        // long (a 300 by 400 step), 7 wide, magenta and centred on the midpoint (250,300).
        var seg = canvas.GetComponentsInChildren<Image>().Single(i => i.rectTransform.sizeDelta.x > 1);
        Assert.Equal(500, seg.rectTransform.sizeDelta.x, 2);
        Assert.Equal(7, seg.rectTransform.sizeDelta.y);
        Assert.Equal(new Color(1, 0, 1, 1), seg.color);
        Assert.True(Vector3.Distance(new Vector3(250, 300), seg.transform.position) < 0.01f);
        // With a 1 s trace time the segment is still there 0.5 s later and destroyed 1.1 s after
        // that. A destroyed Unity object compares equal to null.
        Seconds(0.5f);
        Assert.True(seg != null);
        Seconds(1.1f);
        Assert.True(seg == null);

        // G turns the trace off and saves 0. A move then draws nothing, and no earlier image is
        // left.
        Press(KeyCode.G);
        Frames();
        Assert.Equal(0, SaveGame.Load<int>("gazeTraceEnable_Key"));
        Input.mousePosition = new Vector3(100, 100);
        Frames(4);
        Assert.Empty(canvas.GetComponentsInChildren<Image>());
        // G again turns the trace on and saves 1, and the next move draws.
        Press(KeyCode.G);
        Assert.Equal(1, SaveGame.Load<int>("gazeTraceEnable_Key"));
        Input.mousePosition = new Vector3(400, 500);
        Frames(4);
        Assert.NotEmpty(canvas.GetComponentsInChildren<Image>());
    }

    [Fact]
    public void CWritesAScreenshotPlaysTheShutterAndFlashesIt()
    {
        PlayFruits();
        var capture = Object.FindObjectOfType<Capture>();
        var shutter = GameObject.Find("Capture/ShutterCanvas/Shutter").GetComponent<Image>();
        // One frame passes before C is pressed.
        Frames();
        Press(KeyCode.C);
        // Exactly one png is in the screenshot folder, and it has the size of the screen.
        string shot = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD/ScreenShot"), "*.png").Single();
        using (var bmp = new D.Bitmap(shot)) Assert.Equal(new D.Size(Screen.width, Screen.height), bmp.Size);
        // The capture's own AudioSource played only the shutter clip.
        Assert.Equal("Shutter", capture.GetComponent<AudioSource>().played.Single().name);
        // The shutter image is on in the next frame and off again within 0.25 s.
        Frames();
        Assert.True(shutter.enabled);
        Seconds(0.25f);
        Assert.False(shutter.enabled);
    }
}
