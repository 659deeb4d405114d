// Issue 9: volume panel and mixer, mute cycle, per-scene BGM chooser (MP3 to WAV), BGM on/off.
using System;
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SoundTests : GameTest
{
    AudioMixer mixer = new AudioMixer();
    readonly string bgm;
    static readonly string[] Entries = { "Title", "Game1", "Game2", "Game3" };

    public SoundTests()
    {
        bgm = Path.Combine(Root, "YOUR_RESOURCES/BGM");
        Directory.CreateDirectory(bgm);
        typeof(Selected_BGM).GetField("OnlyAwakeLoadBGM", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

    static Sprite[] Sprites(string n) { return Enumerable.Range(0, 4).Select(i => new Sprite { name = n + i }).ToArray(); }
    static float Db(float v) { return Mathf.Sqrt(v / 100) * 80f - 80f; }
    static Slider SliderOf(string panel) { return GameObject.Find(panel + "Panel/Slider").GetComponent<Slider>(); }
    static string Icon(string panel) { return GameObject.Find(panel + "Panel/Icon").GetComponent<Image>().sprite.name; }
    static string MuteSprite() { return GameObject.Find("MuteManager/MuteButton").GetComponent<Image>().sprite.name; }

    GameObject Panel(string n, int i, AudioSetting_Canvas asc)
    {
        var p = SceneKit.Obj(n + "Panel", null, typeof(Image));
        SceneKit.Obj("Label", p, typeof(TextMeshProUGUI));
        var s = SceneKit.Obj("Slider", p, typeof(Slider)).GetComponent<Slider>();
        s.onValueChanged.AddListener(v => asc.ValueChange(i));
        s.maxValue = 100;
        s.value = 80;
        SceneKit.Obj("Value", p, typeof(TextMeshProUGUI));
        SceneKit.Obj("Icon", p, typeof(Image));
        SceneKit.Button("Down", p, () => asc.ValueDown_Button(i));
        SceneKit.Button("Up", p, () => asc.ValueUp_Button(i));
        SceneKit.Button("Mute", p, () => asc.MuteButton(i));
        return p;
    }

    /// <summary>The title's volume panel (BGM and SE channels), mute button and key commands.</summary>
    void AudioPanel()
    {
        var asc = SceneKit.Obj("AudioCanvas").AddComponent<AudioSetting_Canvas>();
        asc.Set("backbutton", SceneKit.Obj("Back")).Set("audiosettingbutton", SceneKit.Obj("Open")).Set("base_panel", SceneKit.Obj("Base"))
            .Set("volume_panels", new[] { Panel("BGM", 0, asc), Panel("SE", 1, asc) })
            .Set("aud_mixer", mixer).Set("vol_images", Sprites("vol")).Set("mix_name", new[] { "BGM", "SE" });
        MuteManager();
        var keys = SceneKit.Obj("Keys").AddComponent<Title_key_command>();
        keys.Set("Decision_SE", SceneKit.Sound(keys.gameObject, "decide"))
            .Set("Shortcut_Canvas", SceneKit.Canvas("Shortcut")).Set("Option_Canvas", SceneKit.Canvas("Option", null, false));
    }

    static void MuteManager()
    {
        var go = SceneKit.Obj("MuteManager");
        go.AddComponent<BGM_SE_MuteManagement>().Set("selectSE", SceneKit.Sound(go, "select"))
            .Set("muteState_Button", SceneKit.Button("MuteButton", go)).Set("muteState_Sprite", Sprites("mute"));
    }

    AudioSource chooserPreview, titleMusic;
    void Chooser()
    {
        var item = GameObject.Prefab("BGMItem");
        SceneKit.Obj("Label", item, typeof(TextMeshProUGUI));
        var dd = SceneKit.Obj("Dropdown", item, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
        dd.captionText = SceneKit.Obj("Caption", dd.gameObject, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        var go = SceneKit.Obj("BGMChooser");
        chooserPreview = SceneKit.Sound(go, "default");
        titleMusic = SceneKit.Sound(SceneKit.Obj("TitleBGM"), "title");
        go.AddComponent<Selected_BGM>().Set("sceneBGMEntry", Entries)
            .Set("bgmDefaltClip", Entries.Select(e => new AudioClip { name = e + "_default", length = 1 }).ToArray())
            .Set("bgmDropdownObj", item).Set("bgmDropdownObj_Parent", SceneKit.Obj("List").transform)
            .Set("defaltbgm_audiosource", chooserPreview).Set("titlebgm_audiosource", titleMusic);
    }

    static TMP_Dropdown Dropdown(int entry) { return GameObject.Find("List").transform.GetChild(entry).GetComponentInChildren<TMP_Dropdown>(); }

    void Wav(string name, int seconds)
    {
        using (var w = new BinaryWriter(File.Create(Path.Combine(bgm, name + ".wav"))))
        {
            w.Write("RIFF".ToCharArray()); w.Write(36 + 88200 * seconds); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(44100); w.Write(88200); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(88200 * seconds); w.Write(new byte[88200 * seconds]);
        }
    }

    [Fact]
    public void VolumePanel_DrivesMixerTextAndIcon_SavedAndRestoredInLaterScene()
    {
        Load("Title", AudioPanel);
        Frames(3);
        Assert.Equal(Db(80), mixer.values["BGM"]);
        Assert.Equal("vol3", Icon("BGM"));

        Click("BGMPanel/Down");
        Click("BGMPanel/Down");
        Assert.Equal(Db(60), mixer.values["BGM"]);
        Assert.Equal("60", GameObject.Find("BGMPanel/Value").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("vol2", Icon("BGM"));

        SliderOf("SE").value = 25;
        Assert.Equal(-40f, mixer.values["SE"]);
        Assert.Equal("vol1", Icon("SE"));

        mixer = new AudioMixer();
        Load("Title", AudioPanel);
        Frames(3);
        Assert.Equal(60f, SliderOf("BGM").value);
        Assert.Equal(Db(60), mixer.values["BGM"]);
        Assert.Equal(-40f, mixer.values["SE"]);
    }

    [Fact]
    public void VolumeSteps_ClampAtEnds_IconThresholds_MuteKeepsLevel()
    {
        Load("Title", AudioPanel);
        Frames(3);
        SliderOf("SE").value = 0.5f;
        Assert.Equal("vol0", Icon("SE"));
        SliderOf("SE").value = 0.8f;
        Assert.Equal("vol1", Icon("SE"));
        Click("SEPanel/Down");
        Assert.Equal(0f, SliderOf("SE").value);
        Assert.Equal(-80f, mixer.values["SE"]);
        Click("BGMPanel/Up");
        Click("BGMPanel/Up");
        Assert.Equal(100f, SliderOf("BGM").value);
        Assert.Equal(0f, mixer.values["BGM"]);

        Click("BGMPanel/Mute");
        Assert.Equal(0f, SliderOf("BGM").value);
        Assert.Equal(-80f, mixer.values["BGM"]);
        Assert.Equal("vol0", Icon("BGM"));
        Click("BGMPanel/Mute");
        Assert.Equal(100f, SliderOf("BGM").value);
        Assert.Equal(0f, mixer.values["BGM"]);
    }

    [Fact]
    public void MuteCycle_ButtonAndB_StepsNoneBgmSeBoth_ShownAndSaved()
    {
        Load("Title", AudioPanel);
        Seconds(0.3f);
        Assert.Equal("mute0", MuteSprite());

        Click("MuteManager/MuteButton");
        Frames(2);
        Assert.Equal("mute1", MuteSprite());
        Assert.Equal(new[] { -80f, Db(80) }, new[] { mixer.values["BGM"], mixer.values["SE"] });
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute2", MuteSprite());
        Assert.Equal(new[] { Db(80), -80f }, new[] { mixer.values["BGM"], mixer.values["SE"] });
        Assert.Equal(new[] { 80f, 0f }, new[] { SliderOf("BGM").value, SliderOf("SE").value });

        // The step comes back from the profiles in a later scene.
        Load("Title", AudioPanel);
        Seconds(0.3f);
        Assert.Equal("mute2", MuteSprite());
        Assert.Equal(0f, SliderOf("SE").value);

        // In a play scene the step works on the saved profiles.
        Load("End", () =>
        {
            MuteManager();
            SceneKit.Obj("Keys").AddComponent<End_key_command>().Decision_SE = SceneKit.Sound(GameObject.Find("MuteManager"), "decide");
        });
        Seconds(0.3f);
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute3", MuteSprite());
        Assert.Equal(new[] { -80f, -80f }, new[] { mixer.values["BGM"], mixer.values["SE"] });
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute0", MuteSprite());
        Assert.Equal(new[] { Db(80), Db(80) }, new[] { mixer.values["BGM"], mixer.values["SE"] });

        Load("Title", AudioPanel);
        Seconds(0.3f);
        Assert.Equal("mute0", MuteSprite());
        Assert.Equal(new[] { 80f, 80f }, new[] { SliderOf("BGM").value, SliderOf("SE").value });
    }

    [Fact]
    public void BgmChooser_ConvertsMp3ToWavAndRemovesIt()
    {
        FromRepo("tests/data/tone.mp3");
        File.Move(Path.Combine(Root, "tests/data/tone.mp3"), Path.Combine(bgm, "tone.mp3"));
        Load("Title", Chooser);
        Frames(20);
        Assert.False(File.Exists(Path.Combine(bgm, "tone.mp3")));
        byte[] b = File.ReadAllBytes(Path.Combine(bgm, "tone.wav"));
        Assert.Equal(new[] { 1, 44100, 16 }, new[] { BitConverter.ToInt16(b, 22), BitConverter.ToInt32(b, 24), BitConverter.ToInt16(b, 34) });
        float seconds = BitConverter.ToInt32(b, 40) / 88200f;
        Assert.InRange(seconds, 0.2f, 0.3f);
        Assert.True(Enumerable.Range(0, (b.Length - 44) / 2).Max(i => Math.Abs((int)BitConverter.ToInt16(b, 44 + 2 * i))) > 8000);
        Assert.Equal(new[] { "Defalt_BGM", "tone" }, Dropdown(0).options.Select(o => o.text));
    }

    [Fact]
    public void BgmChooser_ListsSortedPerEntry_SavesAndPreviewsChoice_MissingFallsBack()
    {
        Wav("b,song", 2);
        Wav("a", 1);
        SaveGame.Save("bgm_name_dataGame2", "bsong");
        SaveGame.Save("bgm_name_dataGame3", "gone");
        Load("Title", Chooser);
        Frames(20);
        Assert.Equal(4, GameObject.Find("List").transform.childCount);
        Assert.Equal(" Game1", GameObject.Find("List").transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Equal(new[] { "Defalt_BGM", "a", "bsong" }, Dropdown(1).options.Select(o => o.text));
        Assert.Equal(2, Dropdown(2).value);
        Assert.Equal(0, Dropdown(3).value);
        Assert.Equal("Defalt_BGM", SaveGame.Load<string>("bgm_name_dataGame3"));
        Assert.Equal("Title_default", titleMusic.played.Last().name);

        Dropdown(1).value = 2;
        Frames(2);
        Assert.Equal("bsong", SaveGame.Load<string>("bgm_name_dataGame1"));
        Assert.Equal("b,song", chooserPreview.played.Last().name);
        Assert.Equal(2f, chooserPreview.played.Last().length);
        Assert.True(chooserPreview.isPlaying);
        Dropdown(1).value = 0;
        Frames(2);
        Assert.Equal("Game1_default", chooserPreview.played.Last().name);
    }

    [Fact]
    public void SetBGM_PlaysTheChosenClipInFruitsCatchForTheGameMode()
    {
        Wav("a", 1);
        Load("Title", Chooser);
        Frames(20);
        Dropdown(1).value = 1;
        Frames(2);
        AudioSource music = null;
        Game_Select.GameMode = 0;
        Load("Fruits_catch", () => music = SceneKit.Obj("BGM", null, typeof(AudioSource), typeof(SetBGM)).GetComponent<AudioSource>());
        Assert.Equal("a", music.played.Last().name);
        Game_Select.GameMode = 1;
        SceneManager.Load("Fruits_catch");
        Assert.Equal("Game2_default", music.played.Last().name);
    }

    [Fact]
    public void ButtonBgm_TogglesTitleMusic_SavesAndShowsIt()
    {
        Button_BGM button = null;
        Action title = () =>
        {
            var go = SceneKit.Obj("BGMButton", null, typeof(Image), typeof(Button_BGM));
            button = go.GetComponent<Button_BGM>();
            button.Set("BGMbutton", go.GetComponent<Image>());
            button.Main_BGM = SceneKit.Sound(go, "title");
            button.Decision_SE = SceneKit.Sound(go, "decide");
            go.AddComponent<Button>().onClick.AddListener(button.OnClick);
        };
        Load("Title", title);
        Frames();
        Assert.True(button.Main_BGM.isPlaying);
        Assert.Equal(Color.white, GameObject.Find("BGMButton").GetComponent<Image>().color);

        Click("BGMButton");
        Assert.False(button.Main_BGM.isPlaying);
        Assert.True(SaveGame.Load<bool>("BGM_Button"));
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), GameObject.Find("BGMButton").GetComponent<Image>().color);
        Assert.Equal("decide", button.Decision_SE.played.Last().name);

        Load("Title", title);
        Frames();
        Assert.True(Button_BGM.B_Push);
        Assert.Empty(button.Main_BGM.played);
        Click("BGMButton");
        Assert.True(button.Main_BGM.isPlaying);
        Assert.False(SaveGame.Load<bool>("BGM_Button"));
        Assert.Equal(Color.white, GameObject.Find("BGMButton").GetComponent<Image>().color);
    }
}
