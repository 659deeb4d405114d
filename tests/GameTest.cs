// Each test runs in its own temporary folder laid out like the repo (src/ as dataPath, the working directory
// at its root), with the engine stand-in reset. Tests share statics, so they run one at a time.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string Root;
    static readonly string Repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));

    protected GameTest()
    {
        Root = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(Root, "src", "StreamingAssets"));
        Environment.CurrentDirectory = Root;
        Application.dataPath = Path.Combine(Root, "src");
        Engine.Reset();
        Debug.messages.Clear();
    }

    /// <summary>Copies a file or folder of the repo into the test's folder at the same place.</summary>
    protected void FromRepo(string path)
    {
        string from = Path.Combine(Repo, path), to = Path.Combine(Root, path);
        if (File.Exists(from)) { Directory.CreateDirectory(Path.GetDirectoryName(to)); File.Copy(from, to, true); return; }
        foreach (var f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            FromRepo(Path.Combine(path, f.Substring(from.Length + 1)));
    }

    /// <summary>Starts the program as the start does: its scenes registered, "Start" loaded, and, unless
    /// <paramref name="accept"/> is false, the licence accepted through its own Yes button.</summary>
    protected void StartGame(bool accept = true)
    {
        FromRepo("EyeMoTMouse");
        // The licence file's path, the gaze cursor's first-copy flag and the gaze point are statics set at the first
        // start of the process: this test's start is a new one.
        typeof(LicenceAcseptManager).GetField("LicencePath", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, Application.streamingAssetsPath + "\\LicenceAccept.txt");
        typeof(Gaze_Display).GetField("is_Exist", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
        Exe_Awake.Eyes_X = Exe_Awake.Eyes_Y = 0;
        Program.RegisterScenes();
        SceneManager.Load("Start");
        Frames();
        if (accept) Click("LicenceCanvas/YesButton");
    }

    /// <summary>Registers a scene built by <paramref name="build"/> and loads it.</summary>
    protected static void Load(string name, Action build)
    {
        SceneManager.Register(name, build);
        SceneManager.Load(name);
    }

    protected static void Frames(int n = 1) { for (int i = 0; i < n; i++) Engine.Step(); }
    protected static void Seconds(float s) { Engine.Run(s); }
    protected static void Press(KeyCode k) { Input.Press(k); Engine.Step(); }
    protected static void Click(string name) { Click(GameObject.Find(name)); }
    protected static void Click(GameObject go) { Assert.NotNull(go); ExecuteEvents.Execute(go, null, ExecuteEvents.pointerClickHandler); Engine.Step(); }
    protected static void Hover(GameObject go) { ExecuteEvents.Execute(go, null, ExecuteEvents.pointerEnterHandler); }
    protected static void Leave(GameObject go) { ExecuteEvents.Execute(go, null, ExecuteEvents.pointerExitHandler); }
    /// <summary>The game must still run a tenth of a second before <paramref name="seconds"/>, and have quit a tenth after.</summary>
    protected static void QuitsAfter(float seconds)
    {
        Seconds(seconds - 0.1f);
        Assert.False(Application.quitting);
        Seconds(0.2f);
        Assert.True(Application.quitting);
    }
    protected string Read(string path) { return File.ReadAllText(Path.Combine(Root, path)); }

    public virtual void Dispose()
    {
        if (!Application.quitting) Application.Quit();
        Environment.CurrentDirectory = Path.GetTempPath();
        try { Directory.Delete(Root, true); } catch (Exception) { }
    }
}
