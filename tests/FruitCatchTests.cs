// The fruit catch game (three modes), its play keys and buttons, the catcher and the finish screen, played
// from the start: the licence, the title's game key, the program's "Fruits_catch" and "Finish" scenes.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the fruit catch game from the program's start as a user would. Begin sets the catcher and
/// its size on the config canvas and picks a mode with its number key. Play then moves the pointer
/// frame by frame so the catcher stands under chosen falling items. The stage's expectations are
/// read from Fruits_Count's private fields through Get, and Wanted turns them into the current
/// mode's rule, so tests can catch good items to clear stages or wrong ones to spend lives. Game
/// state lives in static fields that outlast a scene, so Dispose resets the config statics after
/// each test.
/// </summary>
public class FruitCatchTests : GameTest
{
    /// <summary>
    /// Number item names, in the order of their values 1 to 9.
    /// </summary>
    static readonly string[] Numbers = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
    /// <summary>
    /// Set by Begin; the helpers below need it to have run.
    /// </summary>
    Fruits_Count fc;
    Game_Text gt;
    Camera view;

    /// <summary>
    /// The config buttons' choices are static and would carry into the next test's start, so they
    /// are reset before the base cleanup.
    /// </summary>
    public override void Dispose() { CatchObject_Button.tb = false; Size_Button.size = 0; Button_BGM.B_Push = false; base.Dispose(); }

    /// <summary>Starts the program, chooses the catcher and its size on the config canvas (and the BGM off on the
    /// title), and picks the game on the title with its key.</summary>
    void Begin(int mode, string catcher = "Normal", string size = "Medium", bool bgmOff = false)
    {
        FromRepo("src/StreamingAssets/Localize_TextFile.csv");
        // English is chosen before the start scene, so the labels asserted below are in English.
        Localize.langage = Langage.English;
        StartGame();
        // The BGM button is clicked on the title, before the config canvas opens.
        if (bgmOff) Click("BGMButton");
        Click("MainUI/ConfigButton");
        Click("Catch/" + catcher);
        Click("Size/" + size);
        Click("CloseButton");
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        // Alpha0 + mode is that mode's digit key, 0, 1 or 2, since KeyCode's digit keys are
        // consecutive.
        Press(KeyCode.Alpha0 + mode);
        Frames();
        Assert.Equal("Fruits_catch", Scene());
        fc = UnityEngine.Object.FindObjectOfType<Fruits_Count>();
        gt = UnityEngine.Object.FindObjectOfType<Game_Text>();
        view = Camera.main;
    }

    /// <summary>
    /// Views of Fruits_Count's private state: dic holds what is still wanted (fruit counts, or the
    /// remaining total under "Number"), num_stage holds the number order and element the index of
    /// the next number in it.
    /// </summary>
    Dictionary<string, int> Order { get { return (Dictionary<string, int>)fc.Get("dic"); } }
    string[] Sequence { get { return (string[])fc.Get("num_stage"); } }
    string Next { get { return Sequence[(int)fc.Get("element")]; } }
    /// <summary>
    /// "Three(Clone)" gives index 2 + 1 = 3; an unknown name gives -1 + 1 = 0.
    /// </summary>
    static int Value(string item) { return Array.IndexOf(Numbers, item.Replace("(Clone)", "")) + 1; }
    /// <summary>What the stage asks for: a fruit still wanted, a number that does not pass the total, the next number.</summary>
    bool Wanted(string item)
    {
        // Mode 0 wants a fruit whose count is still above 0; mode 1 wants a number not above the
        // remaining total, e.g. 4 when 6 is left; other modes want only the next number in the
        // order.
        if (Game_Select.GameMode == 0) return Order.TryGetValue(item, out int left) && left > 0;
        if (Game_Select.GameMode == 1) return Value(item) <= Order["Number"];
        return item == Next;
    }
    static int Items() { return UnityEngine.Object.FindObjectsOfType<Fall>().Length; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    static bool Played(AudioSource a) { return a.played.Count > 0; }
    /// <summary>The pointer where it puts the catcher at world x (past the edge it stops at the edge).</summary>
    void PointAt(float x) { Input.mousePosition = new Vector3(view.WorldToScreenPoint(new Vector3(x, 0, 0)).x, 540); }

    /// <summary>Plays as a user until <paramref name="done"/>: → on the rules and the stage panel, the catcher under the
    /// lowest falling item that <paramref name="take"/> takes, and past the edge (where nothing falls) while another
    /// item would fall on it first.</summary>
    void Play(Func<string, bool> take, Func<bool> done, float seconds = 300)
    {
        // At 60 frames a second, seconds × 60 bounds the frames; the assert after the loop fails
        // if done never held.
        for (int f = 0; f < seconds * 60 && !done(); f++)
        {
            // A rule or stage panel is passed with → instead of moving.
            if (fc.RuleUI.activeSelf || fc.StageUI.activeSelf) { Press(KeyCode.RightArrow); continue; }
            // Items below y = -1.5 are ignored.
            var items = UnityEngine.Object.FindObjectsOfType<Fall>().Where(i => i.transform.position.y > -1.5f).ToList();
            // Wanted positions are sorted by height, so wanted[0] is the lowest, the next to land.
            var wanted = items.Where(i => take(i.name)).Select(i => i.transform.position).OrderBy(p => p.y).ToList();
            // free holds only when the single item within 2.5 of that x and below its y + 2 is
            // itself; e.g. another item 1 to the side and 1 higher would reach the catcher first,
            // so free is false and the catcher waits at x = 13.
            bool free = wanted.Count > 0 && items.Count(i => Mathf.Abs(i.transform.position.x - wanted[0].x) < 2.5f && i.transform.position.y < wanted[0].y + 2) == 1;
            PointAt(free ? wanted[0].x : 13);
            Frames();
        }
        Assert.True(done());
    }

    static void Until(Func<bool> done, float seconds)
    {
        for (int f = 0; f < seconds * 60 && !done(); f++) Frames();
        Assert.True(done());
    }

    [Fact]
    public void FruitOrder_RulesStageCountdownCatchClearMissesAndFinish()
    {
        Begin(0);
        Assert.True(fc.RuleUI.activeSelf);
        Assert.False(fc.StageUI.activeSelf);
        Press(KeyCode.RightArrow);
        Assert.False(fc.RuleUI.activeSelf);
        // The stage panel shows 0.6 s after the rules close.
        Seconds(0.6f);
        Assert.True(fc.StageUI.activeSelf);
        Assert.Equal("Start[→]", fc.next.text);
        Press(KeyCode.RightArrow);
        Assert.False(fc.StageUI.activeSelf);
        Seconds(0.05f);
        // The countdown steps a second apart, and the first item falls only 2.1 s after "GO !".
        foreach (var count in new[] { "3", "2", "1", "GO !" }) { Seconds(1); Assert.Equal(count, gt.countdownText.text); }
        Assert.Equal(0, Items());
        Seconds(2.1f);
        Assert.Equal(1, Items());

        // Each good catch counts and buzzes the vibration device (none here: the write fails and is logged).
        int good = Order.Values.Sum();
        Play(Wanted, () => Fruits_Count.stage_level == 1);
        Assert.Equal("Clear !", fc.clear_text.text);
        // miss is still 5 after a clean stage and falls by one per miss below; at 4 the fifth
        // truck icon is hidden.
        Assert.Equal(5, Fruits_Count.miss);
        Assert.Equal(good, Debug.messages.Count(m => m.StartsWith("ErrorSystem.NullReferenceException")));
        Assert.Equal(-3.5f, Fall.speed);
        Assert.Equal(2.7f, Game_Text.fall_time, 3);
        Frames();
        // The frame after the clear removes every item still falling.
        Assert.Equal(0, Items());
        Seconds(2.6f);
        Assert.True(fc.StageUI.activeSelf);
        Assert.Equal("Stage : 2", fc.stage_Text.text);
        Assert.Equal("Next[→]", fc.next.text);

        // A fruit the order does not ask for is a miss, and a life goes; the fifth miss finishes.
        Play(i => !Wanted(i), () => Fruits_Count.miss == 4);
        Assert.False(fc.truck[4].activeSelf);
        // Misses write no vibration error, so the count stays at good.
        Assert.Equal(good, Debug.messages.Count(m => m.StartsWith("ErrorSystem.NullReferenceException")));
        Play(i => !Wanted(i), () => Fruits_Count.miss == 0);
        Frames();
        Assert.Equal("Finish !", gt.finishText.text);
        Assert.Equal(1, Fruits_Count.stage_level);
        // 14 s after the finish text the Finish scene loads, with the finish sound played once.
        Seconds(14);
        Assert.Equal("Finish", Scene());
        Assert.Single(gt.Finish_SE.played); // once, not a frame
    }

    [Fact]
    public void NumberSum_OverIsRolledBackAsAMissExactClears()
    {
        Begin(1);
        // target is the stage's total; Order["Number"] is what still remains of it.
        int target = Order["Number"];
        Frames();
        Assert.Equal(target.ToString(), fc.total_num_text.text);
        // Smaller numbers add up; one past the total is taken back as a miss.
        Play(i => Value(i) != Order["Number"], () => Fruits_Count.miss == 4);
        // Banana_count_Text shows the sum caught so far, which is the total minus what remains.
        Assert.Equal(target - Order["Number"], int.Parse(fc.Banana_count_Text.text));
        Assert.True(Order["Number"] > 0);
        Play(Wanted, () => Fruits_Count.stage_level == 1);
        Assert.Equal("Clear !", fc.clear_text.text);
    }

    [Fact]
    public void NumberOrder_ShowsTheOrderAndTakesItInThatOrder()
    {
        Begin(2);
        var stageCanvas = (Canvas)fc.Get("StageCanvas");
        // The stage canvas shows an image for the first number, named "Image" + its name +
        // "(Clone)".
        Assert.Equal("Image" + Sequence[0].Replace("(Clone)", "") + "(Clone)", stageCanvas.transform.GetChild(0).name);
        Assert.Equal(1, ((Canvas)fc.Get("CountCanvas")).transform.childCount);
        // Any item but the next is a miss; one miss brings miss to 4.
        Play(i => i != Next, () => Fruits_Count.miss == 4);
        Play(Wanted, () => Fruits_Count.stage_level == 1);
        Frames();
        // Stage 2's canvas shows images for the first two numbers of the order.
        Assert.Equal(Sequence.Take(2).Select(n => "Image" + n.Replace("(Clone)", "") + "(Clone)"), stageCanvas.transform.Cast<Transform>().Select(t => t.name));
        // Taking one number moves element to 1; the misses after it leave the stage level
        // unchanged.
        Play(Wanted, () => (int)fc.Get("element") == 1);
        Play(i => i != Next, () => Fruits_Count.miss == 3);
        Assert.Equal(1, Fruits_Count.stage_level);
        Play(Wanted, () => Fruits_Count.stage_level == 2);
        // D shows no hint in this mode.
        Press(KeyCode.D);
        Assert.False(fc.HintUI.activeSelf);
    }

    [Fact]
    public void PlayKeys_PauseHintRestartTitleAndQuit()
    {
        Begin(0);
        var pause = GameObject.Find("PauseCanvas").GetComponent<Canvas>();
        Assert.False(pause.enabled);
        // P pauses with timeScale 0 and the pause canvas; P again resumes.
        Press(KeyCode.P);
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.enabled);
        Press(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.enabled);

        // D swaps the count panel for the hint and back.
        Press(KeyCode.D);
        Assert.True(fc.HintUI.activeSelf);
        Assert.False(fc.CountUI.activeSelf);
        Press(KeyCode.D);
        Assert.True(fc.CountUI.activeSelf);

        var old = fc;
        // From the pause, R reloads the scene with a new Fruits_Count and time running again.
        Press(KeyCode.P);
        Press(KeyCode.R);
        Assert.Equal("Fruits_catch", Scene());
        Assert.NotEqual(old, UnityEngine.Object.FindObjectOfType<Fruits_Count>());
        Assert.Equal(1, Time.timeScale);
        // T and Escape both go to Start, where 0 starts the fruit order mode again.
        foreach (var key in new[] { KeyCode.T, KeyCode.Escape })
        {
            Press(key);
            Assert.Equal("Start", Scene());
            Press(KeyCode.Alpha0);
            Assert.Equal("Fruits_catch", Scene());
        }
        Press(KeyCode.E);
        QuitsAfter(1.0f);
    }

    [Fact]
    public void PlayButtons_CloseResumesAndPShowsThePanelAgain_BackGoesToTitleEndQuits()
    {
        Begin(0);
        // The eye button starts grey at 0.3.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), GameObject.Find("Canvas/EyeButton").GetComponent<Image>().color);
        Press(KeyCode.P);
        Click("PauseCanvas/CloseButton");
        Assert.Equal(1, Time.timeScale);
        // Close resumes, and the pause canvas can no longer be found by name; P brings it back,
        // enabled.
        Assert.Null(GameObject.Find("PauseCanvas"));
        Press(KeyCode.P);
        Assert.True(GameObject.Find("PauseCanvas").GetComponent<Canvas>().enabled);
        Assert.Equal(0, Time.timeScale);
        Press(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Click("Canvas/BackButton");
        Assert.Equal("Start", Scene());
        Click("MainUI/FruitsButton");
        Assert.Equal("Fruits_catch", Scene());
        Click("Canvas/EndButton");
        QuitsAfter(0.5f);
    }

    [Fact]
    public void Catcher_FollowsThePointer_TruckOrBasketSizedMirroredAndHorn()
    {
        Begin(0, "Normal", "Small");
        var truck = GameObject.Find("Catcher/Truck");
        Assert.Null(GameObject.Find("Catcher/Basket"));
        Assert.True(Played(truck.GetComponent<Horn_script>().Engine_SE));
        // Small gives the truck a scale of 0.8.
        Assert.Equal(new Vector3(0.8f, 1, 1), truck.transform.localScale);
        Input.mousePosition = new Vector3(200, 500);
        Frames();
        // The pointer left of centre flips the truck to -0.8 and puts it at the pointer's world x
        // at depth 50.
        Assert.Equal(-0.8f, truck.transform.localScale.x);
        Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(200, 500, 50)).x, truck.transform.position.x, 3);
        Input.mousePosition = new Vector3(1500, 500);
        Frames();
        Assert.Equal(0.8f, truck.transform.localScale.x);

        // The first catch, more than 3 s in, sounds the horn.
        var horn = truck.GetComponent<Horn_script>().Horn_SE;
        // Anything is caught until the score or failure sound first plays.
        Play(i => true, () => Played(fc.Score_SE) || Played(fc.Failure_SE));
        Assert.Single(horn.played);

        // Statics set directly take effect on restart: size 3 gives a basket scaled 1.3 in place
        // of the truck.
        CatchObject_Button.tb = false;
        Size_Button.size = 3;
        Press(KeyCode.R);
        Assert.Null(GameObject.Find("Catcher/Truck"));
        Assert.Equal(1.3f, GameObject.Find("Catcher/Basket").transform.localScale.x);
    }

    [Fact]
    public void FinishScreen_ShowsTimeAndStageThenButtonsApplauseMusic_ButtonsAndKeysLeave()
    {
        Begin(0);
        // Catching only unwanted items spends every life.
        Play(i => !Wanted(i), () => Fruits_Count.miss == 0);
        Until(() => Scene() == "Finish", 14.1f);
        Frames();
        var score = UnityEngine.Object.FindObjectOfType<Game_Score>();
        // The reveal is staged: retry is hidden at first, the time shows after about 1 s, the
        // stage a second later, and the end buttons with applause and music a second after that.
        Assert.False(score.retry.activeSelf);
        Seconds(1.05f);
        Assert.Equal("Time : " + Game_Text.time.ToString("f1"), score.Gamescore_text.text);
        Assert.True(Game_Text.time > 3);
        Seconds(1);
        Assert.Equal("Stage : 1", score.level_text.text);
        Seconds(1);
        Assert.True(score.end.activeSelf);
        Assert.True(Played(score.Clap_SE));
        Assert.True(score.Finish_BGM.isPlaying);

        // The game's round loads the finish screen again each time.
        foreach (var (button, scene) in new[] { ("Canvas/RetryButton", "Fruits_catch"), ("Canvas/TitleButton", "Start") })
        {
            // Buttons are clicked 3.1 s after each load; the keys below work straight after it.
            SceneManager.Load("Finish");
            Seconds(3.1f);
            Click(button);
            Assert.Equal(scene, Scene());
        }
        foreach (var (key, scene) in new[] { (KeyCode.R, "Fruits_catch"), (KeyCode.T, "Start"), (KeyCode.Escape, "Fruits_catch") })
        {
            SceneManager.Load("Finish");
            // Escape on the finish screen leads to Fruits_catch, as asserted.
            Press(key);
            Assert.Equal(scene, Scene());
        }
        SceneManager.Load("Finish");
        Press(KeyCode.E);
        Seconds(0.6f);
        Assert.True(Application.quitting);
    }

    // Rules the jobs rest on.

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void NinthClearFinishes_HeatMapsAfterStages3And6AndAtTheEnd_FinishStageNineMusicOffWithBgmOff(int mode)
    {
        // Modes 0 and 1 run with the BGM turned off on the title.
        Begin(mode, bgmOff: true);
        Debug.messages.Clear(); // the round's own
        var gaze = UnityEngine.Object.FindObjectOfType<GazeView>();
        foreach (int stage in new[] { 3, 6 })
        {
            // The heat map and gaze line canvases show 2.2 s after the clears of stages 3 and 6
            // and are hidden again 5 s later.
            Play(Wanted, () => Fruits_Count.stage_level == stage);
            Seconds(2.2f);
            Assert.True(gaze.hm_canvas.activeSelf && gaze.line_canvas.activeSelf);
            Seconds(5);
            Assert.False(gaze.hm_canvas.activeSelf);
        }
        // The ninth clear finishes the round, and the heat maps show again 4.2 s later.
        Play(Wanted, () => Fruits_Count.stage_level == 9);
        Frames();
        Assert.Equal("Finish !", gt.finishText.text);
        Seconds(4.2f);
        Assert.True(gaze.hm_canvas.activeSelf && gaze.line_canvas.activeSelf);
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception: ")); // thrown by a script, not the device scan's own log

        Until(() => Scene() == "Finish", 10.1f);
        Frames();
        Seconds(3.1f);
        var score = UnityEngine.Object.FindObjectOfType<Game_Score>();
        Assert.Equal("Stage : 9", score.level_text.text);
        Assert.True(Played(score.Clap_SE));
        // With the BGM off the applause still plays, but the finish music never does.
        Assert.False(Played(score.Finish_BGM));
        Click("Canvas/EndButton");
        QuitsAfter(0.5f);
    }
}
