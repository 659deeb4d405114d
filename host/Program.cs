// The start: sets up the engine stand-in as Unity's player would, loads the "Start" scene and steps frames
// (60 a second) until the game quits. Each line typed on standard input is one command:
//   <key>            press a key for one frame: x, m, t, p, esc, space, 0, 1, 2, left, ...
//   click <object>   click the named object (as the pointer would)
//   hover <object>   move the pointer onto the named object
//   choose <dropdown> <n>  pick the dropdown's option n (0 first), as a click on its list's item would
//   type <field> <text>    type the text into the input field and end the edit, as Enter would
//   move <x> <y>     put the pointer at that screen position (on the real machine the eye-tracker helper moves it)
//   wait <seconds>   let the game run
//   show             print the scene, the enabled canvases, the texts and the dropdown captions
// An object is named by its path, as GameObject.Find takes it; "<path>#<n>" is the n-th (0 first) of the active
// objects that share that path.
// The end of standard input quits the game.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        Application.dataPath = Path.GetFullPath("src");
        Engine.Reset();
        RegisterScenes();
        SceneManager.activeSceneChanged += (a, b) => Console.WriteLine("scene: " + b.name);
        SceneManager.Load("Start");

        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        Engine.Step();
        Show();
        while (!Application.quitting)
        {
            if (lines.TryTake(out string line)) Command(line.Trim());
            else if (lines.IsCompleted) Application.Quit();
            Engine.Step();
            Thread.Sleep(16);
        }
        Console.WriteLine("quit");
        return 0;
    }

    /// <summary>Registers a builder for every scene that src/ loads by name, as the build settings list them.</summary>
    public static void RegisterScenes()
    {
        StartScene.Register();
        FruitsScene.Register();
        ExplorerScenes.Register();
        ChoiceScenes.Register();
    }

    static void Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 2);
        if (w[0] == "") return;
        if (w[0] == "show") { Show(); return; }
        if (w[0] == "choose")
        {
            var a = w[1].Split(' ');
            var dropdown = Find(a[0])?.GetComponent<Selectable>();
            if (dropdown == null) Console.WriteLine("no active object " + a[0]);
            else dropdown.Set("value", int.Parse(a[1]));
            return;
        }
        if (w[0] == "type")
        {
            var a = w[1].Split(new[] { ' ' }, 2);
            string text = a.Length > 1 ? a[1] : "";
            var go = Find(a[0]);
            var field = go?.GetComponent<InputField>();
            var tmp = go?.GetComponent<TMPro.TMP_InputField>();
            if (field != null) { field.text = text; field.onEndEdit.Invoke(text); }
            else if (tmp != null) { tmp.text = text; tmp.onEndEdit.Invoke(text); }
            else Console.WriteLine("no active input field " + a[0]);
            return;
        }
        if (w[0] == "move")
        {
            var xy = w[1].Split(' ');
            Input.mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0);
            return;
        }
        if (w[0] == "wait") { Engine.Run(float.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture)); return; }
        if (w[0] == "click" || w[0] == "hover")
        {
            var go = Find(w.Length > 1 ? w[1] : "");
            if (go == null) { Console.WriteLine("no active object " + (w.Length > 1 ? w[1] : "")); return; }
            if (w[0] == "click") ExecuteEvents.Execute(go, null, ExecuteEvents.pointerClickHandler);
            else ExecuteEvents.Execute(go, null, ExecuteEvents.pointerEnterHandler);
            return;
        }
        string key = w[0] == "esc" ? "escape" : w[0];
        try { Input.Press(Input.KeyOf(key)); }
        catch (Exception) { Console.WriteLine("unknown command " + line); }
    }

    /// <summary>The active object at <paramref name="path"/>, as GameObject.Find takes it; "path#n" is the n-th (0 first)
    /// of those that share the path.</summary>
    static GameObject Find(string path)
    {
        var at = path.Split('#');
        var names = at[0].TrimStart('/').Split('/');
        bool At(Transform t)
        {
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent) if (t == null || t.name != names[i]) return false;
            return !at[0].StartsWith("/") || t == null;
        }
        return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => At(g.transform)).ElementAtOrDefault(at.Length > 1 ? int.Parse(at[1]) : 0);
    }

    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var c in UnityEngine.Object.FindObjectsOfType<Canvas>().Where(c => c.enabled)) Console.WriteLine("  canvas " + c.name);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != "")) Console.WriteLine("  text " + t.name + ": " + t.text);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Text>().Where(t => t.text != "")) Console.WriteLine("  text " + t.name + ": " + t.text);
        foreach (var d in UnityEngine.Object.FindObjectsOfType<TMPro.TMP_Dropdown>().Where(d => d.options.Count > 0)) Console.WriteLine("  dropdown " + d.name + ": " + d.options[d.value].text);
        foreach (var b in UnityEngine.Object.FindObjectsOfType<Button>()) Console.WriteLine("  button " + b.name);
        Console.WriteLine("  gaze " + (Exe_Awake.X_Push ? "on" : "off") + " at " + Exe_Awake.Eyes_X + "," + Exe_Awake.Eyes_Y + (Cursor.visible ? "" : ", cursor hidden"));
    }
}
