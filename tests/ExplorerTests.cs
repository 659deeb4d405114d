// The explorer game (find the hidden targets): title, play, clear, rankings, through the program's own scenes.
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using Explorer;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the explorer game end to end through its real scenes. Each test starts at the start
/// scene's title and enters a mode, then drives it only with simulated pointer positions, key
/// presses, clicks and dwell hovers. It checks scenes, components, saved values, sounds played and
/// files written under Root. Play is the shared entry point and returns the round's manager. Aim
/// steers the camera as a player would, holding the pointer off centre until a raycast from the
/// screen centre, where the crosshair sits, hits the target. Files a test wants read, such as
/// rankings or user images, are written before the scene that reads them loads.
/// </summary>
public class ExplorerTests : GameTest
{
    static readonly Vector3 Centre = new Vector3(960, 540);
    /// <summary>
    /// Counts the clips of this name the object's AudioSource has played; the count must match
    /// exactly, so times 0 asserts the clip never played.
    /// </summary>
    static bool Played(string obj, string clip, int times = 1) { return GameObject.Find(obj).GetComponent<AudioSource>().played.Count(c => c?.name == clip) == times; }
    /// <summary>
    /// Compares vectors within 1e-3, since rotated positions carry float error; the message shows
    /// both values.
    /// </summary>
    static void Near(Vector3 a, Vector3 b) { Assert.True((a - b).magnitude < 1e-3f, a + " != " + b); }
    static string Active { get { return SceneManager.GetActiveScene().name; } }
    static T Comp<T>(string obj) where T : Component { return GameObject.Find(obj).GetComponent<T>(); }

    /// <summary>From the start's title into the explorer's normal mode, the pointer at the screen's centre.</summary>
    Explorer_GameManager Play(string button = "ExplorerButton")
    {
        StartGame();
        // The pointer is centred first, so the new round starts with no offset turning the camera.
        Input.mousePosition = Centre;
        Click("MainUI/" + button);
        // Three frames pass before the manager is looked up in the loaded scene.
        Frames(3);
        return Object.FindObjectOfType<Explorer_GameManager>();
    }

    /// <summary>Turns the view with the pointer, as the player does, until the crosshair rests on <paramref name="target"/>.</summary>
    static void Aim(GameObject target)
    {
        // Small steps: a big vertical one could tip the camera past the pitch limits, where it stays.
        float Push(float o, float most) { return Mathf.Abs(o) < 8 ? 0 : Mathf.Sign(o) * Mathf.Clamp(Mathf.Abs(o), 40, most); }
        // At most 3000 frames; a destroyed target compares equal to null and ends the loop.
        for (int i = 0; i < 3000 && target != null; i++)
        {
            // Done once a ray from the screen centre hits this very object, not something in front
            // of it.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Centre), out var hit) && hit.collider.gameObject == target) break;
            var p = Camera.main.WorldToScreenPoint(target.transform.position);
            // p.z <= 0 means the target is behind the camera, so a fixed 600 px push to the right
            // keeps turning until it comes into view; otherwise the pointer leans toward the
            // target's screen position, with vertical steps capped at 200 px.
            var off = p.z <= 0 ? new Vector3(600, 0) : new Vector3(Push(p.x - Centre.x, 600), Push(p.y - Centre.y, 200));
            Input.mousePosition = Centre + off;
            Frames();
        }
        // Recentring stops the turn so the crosshair stays on the target for the dwell.
        Input.mousePosition = Centre;
    }

    [Fact]
    public void TitleDwellSlidersLoadTheModesHiddenModeLoadsAndEscQuits()
    {
        Play();
        // The button loads "Explorer_NomalMode", a different scene from the "NomalMode" the
        // title's slider loads.
        Assert.Equal("Explorer_NomalMode", Active);
        foreach (var mode in new[] { "DarknessMode", "NomalMode" })
        {
            Press(KeyCode.Escape);
            Assert.Equal("Title", Active);
            Frames();
            // A slider loads its mode only after a dwell: the title is still active at 1.4 s, and
            // the mode is loaded by 1.6 s.
            Hover(GameObject.Find(mode + "Slider"));
            Seconds(1.4f);
            Assert.Equal("Title", Active);
            Seconds(0.2f);
            Assert.Equal(mode, Active);
        }
        Press(KeyCode.Escape);
        Click("Canvas/HiddenModeButton");
        Assert.Equal("HiddenMode_360", Active);
        Frames();
        // Ten ghost clones spawn at the scene's root, each at a different position.
        var ghosts = SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "Ghost(Clone)").ToList();
        Assert.Equal(10, ghosts.Select(g => g.transform.position).Distinct().Count());
        Press(KeyCode.Escape);
        Assert.Equal("Title", Active);
        Frames();
        // Escape on the title quits instead of going back.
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
        // Distinct x-z pairs: no two targets share a spot on the ground, whatever their heights.
        Assert.Equal(10, targets.Select(t => new Vector2(t.transform.position.x, t.transform.position.z)).Distinct().Count());

        // A 60×80 image written to the user's resource folder while the round runs is only picked
        // up after the restart below.
        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RESOURCES/TANSAKU")).FullName;
        File.WriteAllBytes(Path.Combine(dir, "mine.png"), new Texture2D(60, 80).EncodeToPNG());
        // Space, then R and a 1.1 s wait, restart the round, which rereads the folder.
        Press(KeyCode.Space);
        Press(KeyCode.R);
        Seconds(1.1f);
        targets = GameObject.FindGameObjectsWithTag("Target");
        Assert.Equal(10, targets.Length);
        Assert.All(targets, t => Assert.Equal("ImageTarget(Clone)", t.name));
        var quad = targets[0].transform.Find("Quad");
        Assert.Equal(80, quad.GetComponent<Renderer>().material.mainTexture.height);
        // The quad keeps the image's aspect: 60 / 80 = 0.75 wide for 1 high.
        Assert.Equal(new Vector3(0.75f, 1, 1), quad.localScale);
    }

    [Fact]
    public void ThePointersOffsetFromTheCrosshairTurnsTheCamera()
    {
        var gm = Play();
        Transform rig = GameObject.Find("CameraParent").transform, cam = rig.Find("Main Camera");
        // A 200 px rightward offset turns the rig 2° of yaw in 10 frames, while the 20 px vertical
        // part leaves the camera's pitch at 0.
        Input.mousePosition = Centre + new Vector3(200, 20);
        Frames(10);
        Assert.Equal(2f, rig.localEulerAngles.y, 2);
        Assert.True(gm.IsLeftMove);
        Assert.Equal(0f, cam.localEulerAngles.x, 2);
        Input.mousePosition = Centre + new Vector3(-20, 200);
        Frames(10);
        // 358 is -2° wrapped into 0..360 by eulerAngles: the upward offset pitches the camera, and
        // the 20 px sideways part sets neither turn flag.
        Assert.Equal(358f, cam.localEulerAngles.x, 2);
        Assert.False(gm.IsLeftMove || gm.IsRightMove);
    }

    [Fact]
    public void RestingTheCrosshairOnEachTargetFindsItAndFindingAllClears()
    {
        var gm = Play();
        var icons = GameObject.Find("Count").GetComponentsInChildren<Image>();
        var first = GameObject.FindGameObjectsWithTag("Target")[0];
        Aim(first);
        var se = GameObject.Find("SE").GetComponent<AudioSource>().played;
        int dwells = se.Count(c => c.name == "Dwell"); // the first pulse of this target, and of any crossed on the way
        // Resting on the target has not found it at 1.2 s but has by 2.5 s, and the dwell sounds
        // five more pulses in that time.
        Seconds(1.2f);
        Assert.Equal(10, gm.Target_Count);
        Seconds(1.3f);
        Assert.Equal(9, gm.Target_Count);
        // The found target is destroyed, which Unity's equality reports as null.
        Assert.True(first == null);
        // The first counter icon takes the found target's sprite.
        Assert.Equal("Puyo", icons[0].sprite.name);
        Assert.True(Played("SE", "Found"));
        Assert.Equal(dwells + 5, se.Count(c => c.name == "Dwell"));
        // Up to 20 tries, each aiming at the first remaining target and waiting up to 300 frames
        // for Target_Count to fall.
        for (int tries = 0; tries < 20 && gm.Target_Count > 0; tries++)
        {
            int left = gm.Target_Count;
            Aim(GameObject.FindGameObjectsWithTag("Target")[0]);
            for (int i = 0; i < 300 && gm.Target_Count == left; i++) Frames();
        }
        Assert.Equal(0, gm.Target_Count);
        Assert.All(icons, i => Assert.Equal("Puyo", i.sprite?.name));
        Assert.True(Played("SE", "Found", 10));
        Assert.Contains(Debug.messages, m => m.StartsWith("Error") && m.Contains("NullReferenceException")); // the vibration write, with no device
        Frames();
        Assert.True(Object.FindObjectOfType<ClearManager>().Cleared);
        Assert.True(GameObject.Find("ClearCanvas").activeSelf);
    }

    [Fact]
    public void ArrowKeysChangeTheSensitivityClampedSavedAndShown()
    {
        Play();
        // Sensitivity starts at 10; each right arrow adds 1 and saves it scaled by 0.0001, so 11
        // is stored as 0.0011.
        Assert.Equal("sensitivity:10", Comp<Text>("Sensitivity").text);
        Press(KeyCode.RightArrow);
        Assert.Equal("sensitivity:11", Comp<Text>("Sensitivity").text);
        Assert.Equal(0.0011f, SaveGame.Load<float>("standardization_function"), 6);
        // Twelve presses from 11 would reach -1, but the value stops at 1.
        for (int i = 0; i < 12; i++) Press(KeyCode.LeftArrow);
        Assert.Equal("sensitivity:1", Comp<Text>("Sensitivity").text);
        // Sixteen presses from 1 would reach 17, but the value stops at 15, and that saved value
        // is what the restarted round shows.
        for (int i = 0; i < 16; i++) Press(KeyCode.RightArrow);
        Press(KeyCode.Space);
        Press(KeyCode.R);
        Seconds(1.1f);
        Assert.Equal("sensitivity:15", Comp<Text>("Sensitivity").text);
    }

    [Fact]
    public void ClearAppendsTheTimeRanksTheTopFiveInRedThenResultFireworksAndHeatMap()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RECORD/TANSAKU")).FullName;
        // Seed file: two older times, a blank line and three rows with other text after the comma,
        // to check which rows get ranked.
        File.WriteAllLines(Path.Combine(dir, "Ranking_Nomal.csv"), new[] { "10.2 , 2020/01/01 10:00", "9.8 , 2020/01/01 10:00", "", "1.0 , a", "2.0 , b", "3.0 , c" });
        Play();
        // Five seconds of play before Space clears put this run's time between 3.0 and 9.8.
        Seconds(5);
        Press(KeyCode.Space);
        Frames();
        string time = Comp<TextMeshProUGUI>("ClearCanvas/Result").text.Substring("Result : ".Length);
        // The clear appends "time , stamp" as the file's last line.
        Assert.StartsWith(time + " , ", File.ReadAllLines(Path.Combine(dir, "Ranking_Nomal.csv")).Last());
        string[] rows = Comp<TextMeshProUGUI>("ClearCanvas/Ranking").text.Split('\n');
        // Rows are sorted ascending: 1.0, 2.0, 3.0, this time in fourth place, then 9.8 fifth;
        // 10.2 falls out of the top five, and the current time is wrapped in a red colour tag.
        Assert.Equal("RANKING", rows[0]);
        Assert.StartsWith("1. 1.0 ", rows[1]);
        Assert.StartsWith("<color=#ff0000>4. " + time + " ", rows[4]);
        Assert.StartsWith("5. 9.8 ", rows[5]);
        Assert.True(Played("ClearManager", "Clear"));
        // On clear the music stops, the crosshair is removed, four fireworks sit under the camera
        // rig and the cursor shows.
        Assert.False(GameObject.Find("BGMAudio").GetComponent<AudioSource>().isPlaying);
        Assert.Null(GameObject.Find("Crosshair"));
        Assert.Equal(4, GameObject.Find("CameraParent").GetComponentsInChildren<Burst>().Length);
        Assert.True(Cursor.visible);

        Seconds(1);
        // After 1 s each of the four bursts has played its sound exactly once.
        Assert.All(GameObject.Find("CameraParent").GetComponentsInChildren<Burst>(), b => Assert.Single(b.GetComponent<AudioSource>().played));
        // Neither a CSV at the record folder's top nor the heat map exists yet; 3.5 s later both
        // the game log and the heat map appear.
        Assert.Empty(Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "*.csv"));
        Assert.Null(GameObject.Find("HeatMap/HM"));
        Seconds(3.5f);
        var log = Directory.GetFiles(Path.Combine(Root, "YOUR_RECORD"), "EyeMoT3D_Game04_*.csv").Single();
        // The log's header line appears exactly once.
        Assert.Single(File.ReadAllLines(log), l => l == "#Date,TotalDistance,Stage");
        Assert.NotNull(GameObject.Find("HeatMap/HM"));
    }

    [Fact]
    public void ClearButtonsRestartGoToTitleOrExitByKeyOrDwell()
    {
        var gm = Play();
        Press(KeyCode.Space);
        Frames();
        // Dwell on Restart: the old round is still active at 2.4 s; by 2.6 s the scene has
        // reloaded and the old manager is destroyed, which gm == null detects through Unity's
        // equality.
        Hover(GameObject.Find("ClearCanvas/Restart"));
        Seconds(2.4f);
        Assert.Equal("Explorer_NomalMode", Active);
        Assert.True(gm != null);
        Seconds(0.2f);
        Assert.True(gm == null);

        Press(KeyCode.Space);
        Frames();
        Hover(GameObject.Find("ClearCanvas/TitleButton"));
        Seconds(2.4f);
        Assert.Equal("Explorer_NomalMode", Active);
        Seconds(0.2f);
        // The title button returns to the start scene, not the explorer's own title.
        Assert.Equal("Start", Active);

        // The round is entered again so that E can be checked; it quits after 1.0 s.
        Click("MainUI/ExplorerButton");
        Press(KeyCode.Space);
        Frames();
        Press(KeyCode.E);
        QuitsAfter(1.0f);
    }

    [Fact]
    public void DarknessLightWidensAndNarrowsBack()
    {
        Play("DarknessButton");
        Assert.Equal("DarknessMode", Active);
        var light = GameObject.Find("Spot Light").GetComponent<Light>();
        // L widens the spotlight to 90 within 0.6 s with the SizeUp sound; Alert sounds later, by
        // 2.1 s, and by 3.7 s the light is back at 30 with SizeDown.
        Press(KeyCode.L);
        Seconds(0.6f);
        Assert.Equal(90, light.spotAngle);
        Assert.True(Played("Spot Light", "SizeUp"));
        Assert.True(Played("Spot Light", "Alert", 0));
        Seconds(1.5f);
        Assert.True(Played("Spot Light", "Alert"));
        Assert.Equal(90, light.spotAngle);
        Seconds(1.6f);
        Assert.Equal(30, light.spotAngle);
        Assert.True(Played("Spot Light", "SizeDown"));
    }

    [Fact]
    public void PauseTogglesTheHeatMapAndTheGazeButtonTogglesGazeThroughTheHelper()
    {
        Play();
        var gv = Object.FindObjectOfType<GazeView>();
        // Pause swaps the button sprite to Play and raises GazeView's stop count; a second click
        // undoes both, and no heat map is left behind.
        Click("Pause");
        Assert.Equal("Play", Comp<Image>("Pause").sprite.name);
        Assert.Equal(1, gv.CountStop);
        Click("Pause");
        Assert.Equal("Pause", Comp<Image>("Pause").sprite.name);
        Assert.Equal(0, gv.CountStop);
        Assert.Null(GameObject.Find("HeatMap/HM"));

        // GazeButton sets the static Exe_Awake.X_Push and whitens both the gaze and eye buttons; a
        // second click and a frame clear it and grey the gaze button to 0.5.
        Click("GazeButton");
        Assert.True(Exe_Awake.X_Push);
        Assert.Equal(new Color(1, 1, 1), Comp<Image>("GazeButton").color);
        Assert.Equal(new Color(1, 1, 1), Comp<Image>("EyeButton").color);
        Click("GazeButton");
        Frames();
        Assert.False(Exe_Awake.X_Push);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Comp<Image>("GazeButton").color);
    }

    [Fact]
    public void RankingFilesAreRecordedReadAndShown()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Root, "YOUR_RECORD/TANSAKU")).FullName;
        // A plain one-column ranking file, read back verbatim into RecordFile with a newline after
        // each row.
        File.WriteAllLines(Path.Combine(dir, "Ranking.csv"), new[] { "10.2", "9.8" });
        Play();
        Seconds(2);
        Press(KeyCode.Space);
        Assert.Equal("10.2\n9.8\n", Comp<Text>("RecordFile").text);
        Frames();
        // The record text begins with a fixed label; the rest is this run's time.
        string time = Comp<Text>("Record").text.Substring("今回の記録".Length);
        Assert.DoesNotContain(Debug.messages, m => m.Contains("IOException"));
        // Top lists the times in ascending order under its heading, so this run's time of about 2
        // s comes before 9.8 and 10.2.
        Assert.Equal("ランキング\n" + time + "\n9.8\n10.2\n", Comp<Text>("Top").text);
        // A second Space appends the time to the file, as RecordFile now shows.
        Press(KeyCode.Space);
        Assert.Equal("10.2\n9.8\n" + time + "\n", Comp<Text>("RecordFile").text);

        Press(KeyCode.Escape);
        Assert.Equal("Title", Active);
        Frames();
        // The title's RankText reads the same file in file order.
        Assert.Equal("10.2\n9.8\n" + time + "\n", Comp<Text>("RankText").text);
    }

    [Fact]
    public void EachClearShowsTheDifferenceToTheModesLastTimeAndSavesItsOwn_TheShippedRankingFileThrowsNothing()
    {
        // The shipped ranking file is copied in, so the clear reads it and the final check shows
        // nothing was thrown.
        FromRepo("YOUR_RECORD/TANSAKU/Ranking.csv");
        // A stored last time of 50 s gives the first clear a negative difference, e.g. 1.0 - 50
        // shown as "-49.0s".
        SaveGame.Save("NomalMode_LastTime", 50f);
        Play(); // "Explorer_NomalMode", as the title's button loads it
        Debug.messages.Clear(); // the start's own
        Seconds(1);
        Press(KeyCode.Space);
        Frames();
        float first = SaveGame.Load<float>("NomalMode_LastTime");
        Assert.InRange(first, 0.9f, 1.2f);
        Assert.Equal((first - 50).ToString("n1") + "s", Comp<Text>("Difference").text);
        // R and 1.1 s restart the round; 2 s of play then make the second time above the first, so
        // the difference carries a + sign, e.g. "+1.0s".
        Press(KeyCode.R);
        Seconds(1.1f);
        Seconds(2);
        Press(KeyCode.Space);
        Frames();
        float second = SaveGame.Load<float>("NomalMode_LastTime");
        Assert.InRange(second, 2f, 2.3f);
        Assert.Equal("+" + (second - first).ToString("n1") + "s", Comp<Text>("Difference").text);
        // Only the played mode's key is written; the darkness mode's last time still loads as 0.
        Assert.Equal(0f, SaveGame.Load<float>("DarknessMode_LastTime"));
        Press(KeyCode.Escape);
        Frames();
        Assert.Equal("Title", Active);
        Assert.DoesNotContain(Debug.messages, m => m.StartsWith("Exception: "));
    }

    [Fact]
    public void HudArrowsYawCursorHintPlanetsMeteorFacingDragAndOutlineUnderThePointer()
    {
        Play();
        // The pointer 200 px right gives the right arrow the Push material, while the left arrow
        // stays Standard.
        Input.mousePosition = Centre + new Vector3(200, 0);
        Frames();
        Assert.Equal("Push", Comp<Renderer>("RightArrow").material.name);
        Assert.Equal("Standard", Comp<Renderer>("LeftArrow").material.name);
        Input.mousePosition = Centre;
        Frames();
        float yaw = GameObject.Find("CameraParent").transform.localEulerAngles.y, spin = GameObject.Find("Planet").transform.localEulerAngles.y;
        var rock = GameObject.Find("Meteor").transform.position;
        // Over 60 frames with the pointer centred, the yaw stays put and is shown rounded, the
        // planet spins 5°, the meteor orbits 6° about the world's up axis, and the sign faces
        // world forward.
        Frames(60);
        Assert.Equal(yaw.ToString("N0"), Comp<Text>("Yaw").text);
        Assert.Equal(spin + 5, GameObject.Find("Planet").transform.localEulerAngles.y, 1);
        Near(Quaternion.AngleAxis(6, Vector3.up) * rock, GameObject.Find("Meteor").transform.position);
        Near(Vector3.forward, GameObject.Find("Sign").transform.forward);

        Assert.Equal("DisPlayCursor : [M]", Comp<Text>("CursorHint").text);
        // M toggles the cursor display, and the hint text follows.
        Press(KeyCode.M);
        Frames();
        Assert.Equal("NoDisPlayCursor : [M]", Comp<Text>("CursorHint").text);

        var panel = GameObject.Find("Panel");
        // Events are sent straight to the panel: after pointer down it follows the pointer, and
        // after pointer up it stays where it was left.
        UnityEngine.EventSystems.ExecuteEvents.Execute(panel, null, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler);
        Input.mousePosition = new Vector3(300, 200);
        Frames();
        Assert.Equal(new Vector3(300, 200), panel.transform.position);
        UnityEngine.EventSystems.ExecuteEvents.Execute(panel, null, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
        Input.mousePosition = Centre;
        Frames(2);
        Assert.Equal(new Vector3(300, 200), panel.transform.position);

        // A target under the pointer is outlined, until the pointer leaves it.
        var target = GameObject.FindGameObjectsWithTag("Target")[0];
        var outline = target.GetComponent<Explorer.Outline>();
        Aim(target);
        Frames();
        Assert.Equal(10, outline.OutlineWidth);
        Input.mousePosition = Centre + new Vector3(0, 200);
        Frames();
        Assert.Equal(0, outline.OutlineWidth);
    }
}
