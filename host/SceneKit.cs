// Helpers that build a scene's objects in code, as Unity would load them from a scene file (scenes are not
// written): objects, components, and the serialized fields that the editor would have set.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    /// <summary>A new object, under <paramref name="parent"/> when given, with the components named.</summary>
    public static GameObject Obj(string name, GameObject parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>Sets a field or property, private ones too, as the scene file would.</summary>
    public static T Set<T>(this T target, string member, object value)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var f = t.GetField(member, all);
            if (f != null) { f.SetValue(f.IsStatic ? null : (object)target, value); return target; }
            var p = t.GetProperty(member, all);
            if (p != null) { p.SetValue(target, value, null); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }

    /// <summary>Reads a field or property, private ones too.</summary>
    public static object Get(this object target, string member)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            var f = t.GetField(member, all);
            if (f != null) return f.GetValue(target);
            var p = t.GetProperty(member, all);
            if (p != null) return p.GetValue(target, null);
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }

    /// <summary>An audio source with a named clip.</summary>
    public static AudioSource Sound(GameObject go, string clip)
    {
        var a = go.AddComponent<AudioSource>();
        a.clip = new AudioClip { name = clip, length = 1 };
        return a;
    }

    /// <summary>A button, wired to <paramref name="onClick"/> as the editor's OnClick list would be.</summary>
    public static Button Button(string name, GameObject parent, UnityAction onClick = null)
    {
        var b = Obj(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Canvas Canvas(string name, GameObject parent = null, bool enabled = true)
    {
        var c = Obj(name, parent, typeof(Canvas)).GetComponent<Canvas>();
        c.enabled = enabled;
        return c;
    }

    /// <summary>A new object with one component, returned.</summary>
    public static T Add<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent, typeof(T)).GetComponent<T>(); }

    /// <summary>A prefab asset (not in the scene) with the components named.</summary>
    public static GameObject Prefab(string name, params Type[] components)
    {
        var p = GameObject.Prefab(name);
        foreach (var t in components) p.AddComponent(t);
        return p;
    }

    /// <summary>The eye button that the gaze helper (Exe_Awake) looks up by its tag in every scene.</summary>
    public static GameObject EyeButton(GameObject parent)
    {
        var eye = Obj("EyeButton", parent, typeof(Image), typeof(Button));
        eye.tag = "exe_awake";
        return eye;
    }

    /// <summary>The live gaze trace (G): lines drawn on their canvas between the pointer's places.</summary>
    public static void GazeLines()
    {
        Obj("GazeLinkLine_Create").AddComponent<GazeLinkLine_Create>().Set("gazeLinkLineCanvas_Transform", Canvas("GazeLineCanvas").transform)
            .Set("gazeLinkLine_Obj", Prefab("GazeLine", typeof(Image))).Set("gazePointer_Obj", Prefab("GazePointer", typeof(SpriteRenderer)));
    }

    /// <summary>The mute button (B): none, BGM, SE, both.</summary>
    public static void MuteButton(GameObject parent, AudioSource select)
    {
        var go = Obj("MuteManager", parent);
        go.AddComponent<BGM_SE_MuteManagement>().Set("selectSE", select)
            .Set("muteState_Button", Button("MuteButton", go)).Set("muteState_Sprite", Sprites("mute", 4));
    }

    /// <summary>Blank sprites named <paramref name="name"/>0, 1, ... (the art is not here).</summary>
    public static Sprite[] Sprites(string name, int n) { return Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray(); }
}
