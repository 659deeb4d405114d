// Issue: the fruit catch game (three modes), its play keys and buttons, the catcher and the finish screen, on
// "Fruits_catch" and "Finish" scenes built here as the scene files would load them.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneKit;

public class FruitCatchTests : GameTest
{
    static readonly string[] Numbers = { "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine" };
    readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    Fruits_Count fc;
    Game_Text gt;
    GameObject catcher;

    /// <summary>Fills the unset UI, sound and object fields of a component with new objects named after them.</summary>
    static T Wire<T>(T c, GameObject parent) where T : Component
    {
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(AudioSource)) f.SetValue(c, Sound(Obj(f.Name, parent), f.Name));
            else if (f.FieldType == typeof(GameObject)) f.SetValue(c, Obj(f.Name, parent, typeof(RectTransform)));
            else if (f.FieldType == typeof(Canvas)) f.SetValue(c, SceneKit.Canvas(f.Name, parent));
            else if (new[] { typeof(Text), typeof(Image), typeof(TextMeshProUGUI) }.Contains(f.FieldType)) f.SetValue(c, Obj(f.Name, parent, f.FieldType).GetComponent(f.FieldType));
        }
        return c;
    }
    static Image[] Images(string name, GameObject parent, int n) { return Enumerable.Range(0, n).Select(i => Obj(name + i, parent, typeof(Image)).GetComponent<Image>()).ToArray(); }
    GameObject Prefab(string name, params System.Type[] components)
    {
        var p = GameObject.Prefab(name);
        foreach (var t in components) p.AddComponent(t);
        return prefabs[name] = p;
    }
    GameObject Item(string name) { return Prefab(name, typeof(SphereCollider), typeof(Rigidbody), typeof(Fall)); }

    void BuildPlay()
    {
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";
        var canvas = SceneKit.Canvas("Canvas").gameObject;
        Obj("EyeButton", canvas, typeof(Image), typeof(Button)).tag = "exe_awake";
        var se = Sound(Obj("SE"), "Decision");
        Obj("Exe_Awake").AddComponent<Exe_Awake>().Set("Decision_SE", se);
        var maps = new[] { Obj("HeatMap", null, typeof(Image)), Obj("Line", null, typeof(Image)) };
        Obj("GazeView").AddComponent<GazeView>().Set("hm_canvas", maps[0]).Set("line_canvas", maps[1]);
        foreach (var m in maps) m.SetActive(false);

        gt = Obj("GameText").AddComponent<Game_Text>();
        foreach (var n in new[] { "Apple", "Banana", "Grape", "Stone", "Insect", "Leaf" }) gt.Set(n + "prefab", Item(n));
        for (int i = 0; i < 9; i++) gt.Set("Number" + (i + 1) + "prefab", Item(Numbers[i]));
        Wire(gt.Set("Dropprefab", Prefab("Drop")).Set("Drop_Barprefab", Prefab("Drop_Bar")), canvas);

        // The catcher follows the pointer; the truck or the basket under it shows.
        catcher = Obj("Catcher", null, typeof(BoxCollider), typeof(Rigidbody), typeof(Mouse_Operate));
        catcher.GetComponent<Mouse_Operate>().Set("m_object", catcher);
        var truck = Obj("Truck", catcher, typeof(truck_side), typeof(Horn_script));
        Wire(truck.GetComponent<Horn_script>(), truck);
        gt.Set("Truck", truck).Set("Basket", Obj("Basket", catcher, typeof(Object_size)));

        fc = catcher.AddComponent<Fruits_Count>().Set("Effect", Prefab("Effect")).Set("Level_Up_Effect", Prefab("LevelUp"))
            .Set("stage", Images("Stage", canvas, 9)).Set("hint", Images("Hint", canvas, 3)).Set("hint2", Images("Hint2", canvas, 3))
            .Set("truck", Enumerable.Range(0, 5).Select(i => Obj("TruckIcon" + i, canvas)).ToArray())
            .Set("sprite", new[] { new Sprite(), new Sprite(), new Sprite() }).Set("num", Enumerable.Range(0, 9).Select(i => new Sprite()).ToArray())
            .Set("Prefab_ImageNumbers", Numbers.Select(n => Prefab("Image" + n, typeof(Image), typeof(ImageNumberController))).ToArray());
        Wire(fc, canvas);
        fc.next.name = "Text_Start";
        fc.StageUI.SetActive(false);
        Wire(Obj("Rule", canvas).AddComponent<Button_Rule>().Set("RuleUI", fc.RuleUI).Set("Decision_SE", se), fc.RuleUI);
        Obj("Start", canvas).AddComponent<Button_Start>().Set("StageUI", fc.StageUI).Set("Decision_SE", se);

        // Play keys, and the pause panel's buttons.
        var pause = SceneKit.Canvas("PauseCanvas");
        Obj("Keys").AddComponent<Play_key_command>().Set("Decision_SE", se).Set("PauseUI", pause);
        var play = Obj("Play", canvas).AddComponent<Play_Button>().Set("Decision_SE", se).Set("PauseUI", pause.gameObject)
            .Set("eyebutton", Obj("PlayEye", canvas, typeof(Image)).GetComponent<Image>());
        Button("BackButton", pause.gameObject, play.Back_click);
        Button("EndButton", pause.gameObject, play.End_Click);
        Button("CloseButton", pause.gameObject, play.Close_click);
    }

    void BuildFinish()
    {
        var canvas = SceneKit.Canvas("Canvas").gameObject;
        Obj("EyeButton", canvas, typeof(Image), typeof(Button)).tag = "exe_awake";
        var se = Sound(Obj("SE"), "Decision");
        var end = Obj("EndButton", null).AddComponent<End_Button>().Set("Decision_SE", se);
        Wire(Obj("Score").AddComponent<Game_Score>(), canvas)
            .Set("retry", Button("Retry", canvas, end.Restart_Click).gameObject).Set("title", Button("Title", canvas, end.Tite_Click).gameObject)
            .Set("end", Button("End", canvas, end.End_Click).gameObject);
        Obj("Keys").AddComponent<End_key_command>().Set("Decision_SE", se);
    }

    /// <summary>Loads the language table as the title does, then the game in <paramref name="mode"/> as Game_Select sets it.</summary>
    void Begin(int mode, bool truck = true, int size = 2)
    {
        FromRepo("EyeMoTMouse");
        File.WriteAllText(Path.Combine(Root, "src/StreamingAssets/Localize_TextFile.csv"),
            "Key,English,Japanese\n#3DG04,,\nSTART,Start,スタート\nNEXT,Next,つぎへ\nTIME,Time,タイム\nSTAGE,Stage,ステージ\n");
        // The title's part here: its language table and gaze button (LicenceAcseptManager keeps its first dataPath).
        Localize.langage = Langage.English;
        Load("Start", () => { Obj("Localize").AddComponent<Localize>(); Obj("EyeButton", null, typeof(Image), typeof(Button)).tag = "exe_awake"; });
        Frames();
        SceneManager.Register("Fruits_catch", BuildPlay);
        SceneManager.Register("Finish", BuildFinish);
        Game_Select.GameMode = mode;
        CatchObject_Button.tb = truck;
        Size_Button.size = size;
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
        SceneManager.Load("Fruits_catch");
        Frames();
    }

    /// <summary>Delivers a catch: the catcher and its vehicle get the collision message for a new item.</summary>
    void Catch(string name)
    {
        var item = Object.Instantiate(prefabs[name.Replace("(Clone)", "")]);
        catcher.BroadcastMessage("OnCollisionEnter", new Collision(item.GetComponent<Collider>()));
    }
    Dictionary<string, int> Order { get { return (Dictionary<string, int>)fc.Get("dic"); } }
    string[] Sequence { get { return (string[])fc.Get("num_stage"); } }

    /// <summary>Catches what the current stage asks for.</summary>
    void ClearStage()
    {
        if (Game_Select.GameMode == 0)
            foreach (var kv in Order.ToList()) for (int i = 0; i < kv.Value; i++) Catch(kv.Key);
        else if (Game_Select.GameMode == 1)
            for (int left = Order["Number"]; left > 0; left -= System.Math.Min(9, left)) Catch(Numbers[System.Math.Min(9, left) - 1]);
        else
            foreach (var n in Sequence.TakeWhile(n => n != null).ToList()) Catch(n);
    }
    static int Items() { return Object.FindObjectsOfType<Fall>().Length; }
    static string Scene() { return SceneManager.GetActiveScene().name; }
    static bool Played(AudioSource a) { return a.played.Count > 0; }

    [Fact]
    public void FruitOrder_RulesStageCountdownCatchClearMissesAndFinish()
    {
        Begin(0);
        Assert.True(fc.RuleUI.activeSelf);
        Assert.False(fc.StageUI.activeSelf);
        Press(KeyCode.RightArrow);
        Assert.False(fc.RuleUI.activeSelf);
        Seconds(0.6f);
        Assert.True(fc.StageUI.activeSelf);
        Press(KeyCode.RightArrow);
        Assert.False(fc.StageUI.activeSelf);
        Seconds(0.05f);
        foreach (var count in new[] { "3", "2", "1", "GO !" }) { Seconds(1); Assert.Equal(count, gt.countdownText.text); }
        Assert.Equal(0, Items());
        Seconds(2.1f);
        Assert.Equal(1, Items());
        Seconds(3);
        Assert.Equal(2, Items());

        ClearStage();
        Assert.Equal("Clear !", fc.clear_text.text);
        Assert.Equal(1, Fruits_Count.stage_level);
        Assert.Equal(-3.5f, Fall.speed);
        Assert.Equal(2.7f, Game_Text.fall_time, 3);
        Frames();
        Assert.Equal(0, Items());
        Seconds(2.6f);
        Assert.True(fc.StageUI.activeSelf);
        Assert.Equal("Stage : 2", fc.stage_Text.text);

        string wrong = new[] { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)" }.First(n => !Order.ContainsKey(n));
        Catch(wrong);
        Assert.Equal(4, Fruits_Count.miss);
        Assert.False(fc.truck[4].activeSelf);
        for (int i = 0; i < 4; i++) Catch(wrong);
        Frames();
        Assert.Equal("Finish !", gt.finishText.text);
        Seconds(14);
        Assert.Equal("Finish", Scene());
    }

    [Fact]
    public void NumberSum_OverIsRolledBackAsAMissExactClears()
    {
        Begin(1);
        int target = Order["Number"];
        Frames();
        Assert.Equal(target.ToString(), fc.total_num_text.text);
        Catch("Nine");
        Frames();
        Assert.Equal(4, Fruits_Count.miss);
        Assert.Equal(target, Order["Number"]);
        Assert.Equal("0", fc.Banana_count_Text.text);
        if (target > 1)
        {
            Catch("One");
            Frames();
            Assert.Equal(target - 1, Order["Number"]);
            Assert.Equal("1", fc.Banana_count_Text.text);
        }
        ClearStage();
        Assert.Equal(1, Fruits_Count.stage_level);
        Assert.Equal("Clear !", fc.clear_text.text);
    }

    [Fact]
    public void NumberOrder_ShowsTheOrderAndTakesItInThatOrder()
    {
        Begin(2);
        var stageCanvas = (Canvas)fc.Get("StageCanvas");
        Assert.Equal("Image" + Sequence[0], stageCanvas.transform.GetChild(0).name);
        Assert.Equal(1, ((Canvas)fc.Get("CountCanvas")).transform.childCount);
        Catch("Nine");
        Assert.Equal(4, Fruits_Count.miss);
        ClearStage();
        Assert.Equal(1, Fruits_Count.stage_level);
        Frames();
        Assert.Equal(2, stageCanvas.transform.childCount);
        Assert.Equal(Sequence.Take(2).Select(n => "Image" + n), stageCanvas.transform.Cast<Transform>().Select(t => t.name));
        Catch(Sequence[0]);
        Catch("Nine");
        Assert.Equal(3, Fruits_Count.miss);
        Catch(Sequence[1]);
        Assert.Equal(2, Fruits_Count.stage_level);
        Press(KeyCode.D);
        Assert.False(fc.HintUI.activeSelf);
    }

    [Fact]
    public void PlayKeys_PauseHintRestartTitleAndQuit()
    {
        Begin(0);
        var pause = GameObject.Find("PauseCanvas").GetComponent<Canvas>();
        Assert.False(pause.enabled);
        Press(KeyCode.P);
        Assert.Equal(0, Time.timeScale);
        Assert.True(pause.enabled);
        Press(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.enabled);

        Press(KeyCode.D);
        Assert.True(fc.HintUI.activeSelf);
        Assert.False(fc.CountUI.activeSelf);
        Press(KeyCode.D);
        Assert.True(fc.CountUI.activeSelf);

        var old = fc;
        Press(KeyCode.P);
        Press(KeyCode.R);
        Assert.Equal("Fruits_catch", Scene());
        Assert.NotEqual(old, Object.FindObjectOfType<Fruits_Count>());
        Assert.Equal(1, Time.timeScale);
        foreach (var key in new[] { KeyCode.T, KeyCode.Escape })
        {
            SceneManager.Load("Fruits_catch");
            Press(key);
            Assert.Equal("Start", Scene());
        }
        SceneManager.Load("Fruits_catch");
        Press(KeyCode.E);
        QuitsAfter(1.0f);
    }

    [Fact]
    public void PlayButtons_CloseResumesBackGoesToTitleEndQuits()
    {
        Begin(0);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), GameObject.Find("PlayEye").GetComponent<Image>().color);
        Press(KeyCode.P);
        Click("PauseCanvas/CloseButton");
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseCanvas"));
        SceneManager.Load("Fruits_catch");
        Click("PauseCanvas/BackButton");
        Assert.Equal("Start", Scene());
        SceneManager.Load("Fruits_catch");
        Click("PauseCanvas/EndButton");
        QuitsAfter(0.5f);
    }

    [Fact]
    public void Catcher_TruckOrBasketSizedMirroredAndHorn()
    {
        Begin(0, true, 1);
        var truck = GameObject.Find("Catcher/Truck");
        Assert.Null(GameObject.Find("Catcher/Basket"));
        Assert.True(Played(truck.GetComponent<Horn_script>().Engine_SE));
        Assert.Equal(new Vector3(0.8f, 1, 1), truck.transform.localScale);
        Input.mousePosition = new Vector3(200, 500);
        Frames();
        Assert.Equal(-0.8f, truck.transform.localScale.x);
        Input.mousePosition = new Vector3(1500, 500);
        Frames();
        Assert.Equal(0.8f, truck.transform.localScale.x);

        var horn = truck.GetComponent<Horn_script>().Horn_SE;
        Catch("Apple");
        Assert.False(Played(horn));
        Seconds(3);
        Catch("Apple");
        Catch("Apple");
        Assert.Single(horn.played);

        CatchObject_Button.tb = false;
        Size_Button.size = 3;
        SceneManager.Load("Fruits_catch");
        Assert.Null(GameObject.Find("Catcher/Truck"));
        Assert.Equal(1.3f, GameObject.Find("Catcher/Basket").transform.localScale.x);
    }

    [Fact]
    public void FinishScreen_ShowsTimeAndStageThenButtonsApplauseMusic_ButtonsAndKeysLeave()
    {
        Begin(0);
        Game_Text.time = 12.34f;
        Button_BGM.B_Push = false;
        SceneManager.Load("Finish");
        var score = Object.FindObjectOfType<Game_Score>();
        Frames();
        Assert.False(score.retry.activeSelf);
        Seconds(1.05f);
        Assert.Equal("Time : 12.3", score.Gamescore_text.text);
        Seconds(1);
        Assert.Equal("Stage : 1", score.level_text.text);
        Seconds(1);
        Assert.True(score.end.activeSelf);
        Assert.True(Played(score.Clap_SE));
        Assert.True(score.Finish_BGM.isPlaying);

        foreach (var (button, scene) in new[] { ("Canvas/Retry", "Fruits_catch"), ("Canvas/Title", "Start") })
        {
            SceneManager.Load("Finish");
            Seconds(3.1f);
            Click(button);
            Assert.Equal(scene, Scene());
        }
        foreach (var (key, scene) in new[] { (KeyCode.R, "Fruits_catch"), (KeyCode.T, "Start"), (KeyCode.Escape, "Fruits_catch") })
        {
            SceneManager.Load("Finish");
            Press(key);
            Assert.Equal(scene, Scene());
        }
        SceneManager.Load("Finish");
        Press(KeyCode.E);
        Seconds(0.6f);
        Assert.True(Application.quitting);
    }

    [Fact]
    public void GoodCatchesTriggerTheVibrationAndTheGameGoesOnWithoutADevice()
    {
        Begin(0);
        int good = Order.Values.Sum();
        ClearStage();
        Catch(new[] { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)" }.First(n => !Order.ContainsKey(n)));
        Assert.Equal(good, Debug.messages.Count(m => m.StartsWith("ErrorSystem.NullReferenceException")));
        Assert.Equal(1, Fruits_Count.stage_level);
        Assert.Equal(4, Fruits_Count.miss);
    }

    // Rules the jobs rest on.

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void NinthClearFinishesWithoutError(int mode)
    {
        Begin(mode);
        for (int i = 0; i < 9; i++) ClearStage();
        Frames();
        Assert.Equal(9, Fruits_Count.stage_level);
        Assert.Equal("Finish !", gt.finishText.text);
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception"));
    }

    [Fact]
    public void FinishMusicStaysOffWhenBgmIsOff_StageShownAtMostNine()
    {
        Begin(0);
        Button_BGM.B_Push = true;
        Fruits_Count.stage_level = 9;
        SceneManager.Load("Finish");
        Seconds(3.1f);
        var score = Object.FindObjectOfType<Game_Score>();
        Assert.Equal("Stage : 9", score.level_text.text);
        Assert.True(Played(score.Clap_SE));
        Assert.False(Played(score.Finish_BGM));
        Click("Canvas/End");
        QuitsAfter(0.5f);
    }
}
