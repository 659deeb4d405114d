// The "Start" scene (licence, gaze helper, game selection, title), built as the start program builds it.
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : GameTest
{
    /// <summary>
    /// Checks the Canvas component's enabled flag rather than whether the object exists, so it
    /// works for canvases that stay in the scene while hidden.
    /// </summary>
    static bool Shown(string canvas) { return GameObject.Find(canvas).GetComponent<Canvas>().enabled; }

    [Fact]
    public void LicenceShowsUntilYesThenIsSkipped_NoQuits()
    {
        // The acceptance record lives under Root's StreamingAssets, and its absence before the
        // click goes with the licence canvas being shown on a fresh start.
        string file = Path.Combine(Root, "src/StreamingAssets/LicenceAccept.txt");
        StartGame(false);
        Assert.True(Shown("LicenceCanvas"));
        Assert.False(File.Exists(file));
        Click("LicenceCanvas/YesButton");
        Assert.False(Shown("LicenceCanvas"));
        // The first line holds the answer and later lines hold key-prefixed details; only the
        // prefixes are checked, never the values after them.
        string[] lines = File.ReadAllLines(file);
        Assert.Equal("OK", lines[0]);
        foreach (var key in new[] { "Date:", "UserName:", "Host:", "OS:", "CPU:", "GPU:", "Memory:" })
            Assert.Contains(lines, l => l.StartsWith(key));

        // Reloading with the record present must skip the licence; deleting the record brings the
        // licence back on the next load.
        SceneManager.Load("Start");
        Assert.False(Shown("LicenceCanvas"));

        File.Delete(file);
        SceneManager.Load("Start");
        Assert.True(Shown("LicenceCanvas"));
        Click("LicenceCanvas/NoButton");
        // Answering No still writes the record, with "No" as its first line, and the application
        // starts quitting.
        Assert.Equal("No", File.ReadAllLines(file)[0]);
        Assert.True(Application.quitting);
    }

    [Fact]
    public void GazeHelperStartsOnceTogglesAndReceivesSamplesAndExits()
    {
        StartGame();
        var eye = GameObject.Find("EyeButton").GetComponent<Image>();
        // Dark grey marks gaze input as off; white marks it as on.
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), eye.color);

        Thread.Sleep(1500); // the helper's StartUp is answered with mouse_off
        Press(KeyCode.X);
        Assert.True(Exe_Awake.X_Push);
        Assert.Equal(Color.white, eye.color);
        // Polls up to 100 times at 50 ms, about 5 s, for the first nonzero X sample before
        // comparing it with gaze.txt.
        for (int i = 0; i < 100 && Exe_Awake.Eyes_X == 0; i++) Thread.Sleep(50);
        // gaze.txt's samples, y flipped against the screen height.
        Assert.Contains(File.ReadAllLines(Path.Combine(Root, "EyeMoTMouse/gaze.txt")),
            l => l.StartsWith((int)Exe_Awake.Eyes_X + ".") && (Screen.height - (int)Exe_Awake.Eyes_Y) == (int)float.Parse(l.Split(' ')[1]));

        // Clicking the eye button toggles the same state as X, back to off and grey.
        Click("EyeButton");
        Assert.False(Exe_Awake.X_Push);
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), eye.color);

        // M toggles cursor visibility, so two presses restore it.
        Press(KeyCode.M);
        Assert.False(Cursor.visible);
        Press(KeyCode.M);
        Assert.True(Cursor.visible);

        // A later scene brings its own Exe_Awake, which gives way to the first.
        SceneManager.Load("Start");
        // One frame lets the extra Exe_Awake from the reloaded scene remove itself before the
        // instances are counted.
        Frames();
        Assert.Single(Object.FindObjectsOfType<Exe_Awake>());

        // Reads the private static cmdprocess by reflection; after Quit, GetProcessById throwing
        // ArgumentException shows that process has ended.
        var process = (Process)typeof(Exe_Awake).GetField("cmdprocess", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        int id = process.Id;
        Application.Quit();
        Assert.Throws<System.ArgumentException>(() => Process.GetProcessById(id));
    }

    [Fact]
    public void AfterReturnClosesTheHelperXAndTheGazeButtonStillToggle()
    {
        StartGame();
        // Return is pressed first; afterwards X and the eye button must still toggle, and the log
        // is cleared so only exceptions raised by these toggles are checked.
        Press(KeyCode.Return);
        UnityEngine.Debug.messages.Clear();
        Press(KeyCode.X);
        Assert.True(Exe_Awake.X_Push);
        Click("EyeButton");
        Assert.False(Exe_Awake.X_Push);
        Assert.DoesNotContain(UnityEngine.Debug.messages, m => m.StartsWith("Exception: "));
    }

    [Fact]
    public void GameSelectionSavesTheModeAndLoadsItsScene()
    {
        StartGame();
        // Alpha1 loads Fruits_catch and sets GameMode to 1.
        Press(KeyCode.Alpha1);
        Assert.Equal("Fruits_catch", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Game_Select.GameMode);

        // Zeroing GameMode and reloading Start gives 1 again, so the scene reads the stored choice
        // rather than keeping the in-memory value.
        Game_Select.GameMode = 0;
        SceneManager.Load("Start");
        Assert.Equal(1, Game_Select.GameMode);

        Click("MainUI/DarknessButton");
        Assert.Equal("DarknessMode", SceneManager.GetActiveScene().name);
        // The Darkness choice is stored under the "Select" key as 4 through SaveGameFree.
        Assert.Equal(4, BayatGames.SaveGameFree.SaveGame.Load<int>("Select"));
        // Each remaining button is checked from a freshly loaded Start scene, since every click
        // leaves Start.
        foreach (var (button, scene) in new[] { ("FruitsButton", "Fruits_catch"), ("ExplorerButton", "Explorer_NomalMode"), ("ChoiceButton", "ChoiceScene") })
        {
            SceneManager.Load("Start");
            Click("MainUI/" + button);
            Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void TitleCreditsConfigShortcutReturnAndQuit()
    {
        StartGame();
        Click("MainUI/CreditButton");
        // Credits replace the main Canvas with CreditCanvas and a Sub Camera; Back reverses both.
        Assert.Null(GameObject.Find("Canvas"));
        Assert.NotNull(GameObject.Find("CreditCanvas"));
        Assert.NotNull(GameObject.Find("Sub Camera"));
        Click("CreditCanvas/BackButton");
        Assert.NotNull(GameObject.Find("Canvas"));
        Assert.Null(GameObject.Find("Sub Camera"));

        Click("MainUI/ConfigButton");
        Assert.True(GameObject.Find("ConfigCanvas").GetComponent<Canvas>().enabled);
        // While the config canvas is open, P leaves the shortcut canvas hidden; once config is
        // closed, P toggles it.
        Press(KeyCode.P);
        Assert.False(Shown("ShortcutCanvas"));
        Click("ConfigCanvas/CloseButton");
        Press(KeyCode.P);
        Assert.True(Shown("ShortcutCanvas"));
        Press(KeyCode.P);
        Assert.False(Shown("ShortcutCanvas"));

        Press(KeyCode.T);
        Frames();
        // After T and one frame, clicking the title logo leaves Start as the active scene.
        Click("TitleLogo");
        Assert.Equal("Start", SceneManager.GetActiveScene().name);

        Click("MainUI/EndButton");
        // The end button quits only after a half-second delay, like Escape below.
        QuitsAfter(0.5f);
    }

    [Fact]
    public void EscapeQuitsAfterHalfASecond()
    {
        StartGame();
        Press(KeyCode.Escape);
        // 0.6 s is just past the half-second delay.
        Seconds(0.6f);
        Assert.True(Application.quitting);
    }
}
