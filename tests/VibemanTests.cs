// The vibration device (scan over the serial ports, work mode and time, triggers), against the device
// stand-in on a pty (stubs/Vibeman/device.sh; the test process runs with its LD_PRELOAD library).
using System;
using System.IO;
using System.IO.Ports;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class VibemanTests : GameTest
{
    /// <summary>
    /// Resolves the device script four levels above the test binary directory, so it does not
    /// depend on the working directory.
    /// </summary>
    static readonly string DeviceSh = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/Vibeman/device.sh"));
    /// <summary>
    /// Records whether a device was started, so Dispose stops it only in that case.
    /// </summary>
    bool device;
    VibemanManager_20200826 manager;

    /// <summary>Starts or stops the stand-in device; start returns the port name it is listed as.</summary>
    string Device(string command)
    {
        // Runs the script through bash with Root as working directory and waits for it to exit, so
        // the device exists before the scene scans.
        System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("bash", DeviceSh + " " + command) { UseShellExecute = false, WorkingDirectory = Root }).WaitForExit();
        device = command != "stop";
        // After a start, returns the first file in that directory under Root as a /dev/ path;
        // after stop, returns null.
        return device ? "/dev/" + Path.GetFileName(Directory.GetFiles(Path.Combine(Root, @"\\.\/dev"))[0]) : null;
    }

    /// <summary>The title, whose config canvas holds the device panel; <paramref name="found"/> is the version an
    /// earlier scan of this run found (the panel is then rebuilt without a scan).</summary>
    void Screen(string found = null)
    {
        // Sets the private statics once_run and vibeman_ver before the scene starts: with found
        // null, once_run is false and the version is empty, so the panel scans; with a version,
        // once_run is true and the panel is built from it.
        foreach (var (f, v) in new[] { ("once_run", (object)(found != null)), ("vibeman_ver", found ?? "") })
            typeof(VibemanManager_20200826).GetField(f, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, v);
        StartGame();
        Click("MainUI/ConfigButton");
        // The manager is looked up after the config canvas opens, and it is looked up again after
        // every scene load.
        manager = UnityEngine.Object.FindObjectOfType<VibemanManager_20200826>();
    }

    T Field<T>(string name) { return (T)manager.Get(name); }
    /// <summary>
    /// Runs frames with 50 ms pauses until done or 200 tries, roughly 10 s; it never fails itself,
    /// so the assertion that follows reports a timeout.
    /// </summary>
    static void Until(Func<bool> done) { for (int i = 0; i < 200 && !done(); i++) { Frames(); Thread.Sleep(50); } }
    static string[] Options(TMP_Dropdown d) { return d.options.ConvertAll(o => o.text).ToArray(); }

    void Received(string line)
    {
        string log = Path.Combine(Root, "vibeman.log");
        // Waits up to 100 times at 20 ms for the exact line in vibeman.log, then asserts, so a
        // miss fails with the log contents.
        for (int i = 0; i < 100 && !(File.Exists(log) && Array.IndexOf(File.ReadAllLines(log), line) >= 0); i++) Thread.Sleep(20);
        Assert.Contains(line, File.ReadAllLines(log));
    }

    [Fact]
    public void ScanFindsBeta2KeepsItsPortALaterVisitRebuildsAndFWithNoDeviceShowsNone()
    {
        string port = Device("start");
        Screen();
        var spinner = GameObject.Find("VibemanPanel/Spinner").transform;
        // A nonzero angle shows the spinner turning during the scan; after success the rotation
        // flag is off and one more frame leaves the angle unchanged.
        Assert.NotEqual(0, spinner.eulerAngles.z);
        var work = Field<TMP_Dropdown>("work_dropdown_tmp");
        var image = Field<Image>("image");
        Until(() => image.sprite != null);
        Assert.Equal("b2", image.sprite.name);
        Assert.Equal(new[] { "β2 + 振動まくら", "β2 + スイッチ機器(任意時間)" }, Options(work));
        Assert.True(work.interactable);
        // The opened port name is the listed device path with a \\.\ prefix, while the com
        // dropdown selects the plain path.
        Assert.Equal(@"\\.\" + port, VibemanState.vibe_port.PortName);
        Assert.True(VibemanState.vibe_port.IsOpen);
        var com = Field<TMP_Dropdown>("com_dropdown_tmp");
        Assert.Equal(port, Options(com)[com.value]);
        // A β2 scan writes areyouvibeman; the β1 test checks that the log never contains it.
        Received("areyouvibeman");
        Assert.False(Image_Rotation.START_ROTATION_FLAG);
        float z = spinner.eulerAngles.z;
        Frames();
        Assert.Equal(z, spinner.eulerAngles.z);

        SceneManager.Load("Start");
        Frames();
        manager = UnityEngine.Object.FindObjectOfType<VibemanManager_20200826>();
        // Returning to the title rebuilds the β2 image and both work options, while a single
        // VibemanState survives the load.
        Assert.Equal("b2", Field<Image>("image").sprite.name);
        Assert.Equal(2, Field<TMP_Dropdown>("work_dropdown_tmp").options.Count);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<VibemanState>());

        Device("stop");
        // With the device stopped, F rescans, and the panel ends with None, no image and an empty,
        // non-interactable work list.
        Press(KeyCode.F);
        var beta = Field<TextMeshProUGUI>("bata_tmp");
        Until(() => beta.text == "None");
        Assert.Null(Field<Image>("image").sprite);
        Assert.Empty(Field<TMP_Dropdown>("work_dropdown_tmp").options);
        Assert.False(Field<TMP_Dropdown>("work_dropdown_tmp").interactable);
    }

    [Fact]
    public void ABeta1DeviceIsFoundByItsCommaText()
    {
        Device("start beta1");
        Screen();
        var image = Field<Image>("image");
        Until(() => image.sprite != null);
        Assert.Equal("b1", image.sprite.name);
        Assert.Equal(new[] { "β1 + 振動まくら" }, Options(Field<TMP_Dropdown>("work_dropdown_tmp")));
        Assert.True(VibemanState.vibe_port.IsOpen);
        Assert.Equal(1, VibemanState.vibe_port.ReadTimeout); // no β2 probe after it
        string log = Path.Combine(Root, "vibeman.log");
        Assert.False(File.Exists(log) && File.ReadAllText(log).Contains("areyouvibeman"));
    }

    [Fact]
    public void DropdownSetsTheModeAndButtonsTheTimeWhichStopsAtZero()
    {
        // The statics are set before the scene loads so the panel shows them, and passing "β2"
        // skips the scan.
        VibemanManager_20200826.dropdown_value = 0;
        VibemanManager_20200826.vibe_time = 200;
        Screen("β2");
        var time = Field<TextMeshProUGUI>("time_tmp");
        Assert.Equal("200ms", time.text);
        var work = Field<TMP_Dropdown>("work_dropdown_tmp");
        work.value = 1;
        Assert.Equal(1, VibemanManager_20200826.dropdown_value);
        // Work mode 1 disables the raycast image over the dropdown; mode 0 enables it again.
        Assert.False(Field<Image>("dropdown_raycastimage").enabled);
        work.value = 0;
        Assert.Equal(0, VibemanManager_20200826.dropdown_value);
        Assert.True(Field<Image>("dropdown_raycastimage").enabled);

        // Plus adds 50 ms (200 to 250); six Minus clicks go 200, 150, 100, 50, 0 and stay at 0,
        // never negative.
        Click("VibemanPanel/Plus");
        Assert.Equal("250ms", time.text);
        for (int i = 0; i < 6; i++) Click("VibemanPanel/Minus");
        Assert.Equal("0ms", time.text);
    }

    [Fact]
    public void SpaceAndAGameTriggerSendTheModesCommandFromAnyScene()
    {
        Device("start");
        VibemanManager_20200826.dropdown_value = 0;
        Screen();
        var image = Field<Image>("image");
        Until(() => image.sprite != null);
        Click("CloseButton");
        // Alpha0 loads Fruits_catch, so the trigger is tested outside the title scene.
        Press(KeyCode.Alpha0);
        Assert.Equal("Fruits_catch", SceneManager.GetActiveScene().name);
        Press(KeyCode.Space);
        // Mode 0 sends "9".
        Received("9");

        VibemanManager_20200826.dropdown_value = 1;
        VibemanManager_20200826.vibe_time = 300;
        // With mode 1 and 300 ms, even an empty message sends "8:2:300", so the command follows
        // the stored mode and time rather than the argument.
        VibemanState.Write_Messeage("");
        Received("8:2:300");
    }

    [Fact]
    public void WithNoDeviceATriggerIsOnlyLogged()
    {
        VibemanState.vibe_port = null;
        VibemanState.Write_Messeage("9");
        // With no port, the write does not throw; the error is logged as "Error" followed by the
        // exception text.
        Assert.Contains(Debug.messages, m => m.StartsWith("ErrorSystem.NullReferenceException"));
    }

    public override void Dispose()
    {
        Application.Quit();
        // The device is stopped only if this test started one, and only after the game has quit.
        if (device) Device("stop");
        base.Dispose();
    }
}
