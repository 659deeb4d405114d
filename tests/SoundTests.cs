// Volume panel and mixer, mute cycle, per-scene BGM chooser (MP3 to WAV), BGM on/off.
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

/// <summary>
/// Tests of volumes, muting and background music. Each test creates the BGM folder under Root that
/// the chooser lists.
/// </summary>
public class SoundTests : GameTest
{
    readonly string bgm;
    static readonly string[] Entries = { "Title", "Game1", "Game2", "Game3" };

    public SoundTests()
    {
        // The folder that the chooser reads and that Wav writes into.
        bgm = Path.Combine(Root, "YOUR_RESOURCES/BGM");
        Directory.CreateDirectory(bgm);
        // A static field keeps its value between tests in one process, so this non-public static
        // is set back to false by reflection before each test.
        typeof(Selected_BGM).GetField("OnlyAwakeLoadBGM", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
    }

    /// <summary>
    /// Gives the decibels the mixer receives for a slider value v from 0 to 100. For example, 25
    /// gives √0.25 × 80 − 80 = −40, 100 gives 0, 0 gives −80, and 80 gives about −8.4.
    /// </summary>
    static float Db(float v) { return Mathf.Sqrt(v / 100) * 80f - 80f; }
    static Slider SliderOf(string panel) { return GameObject.Find(panel + "Panel/Slider").GetComponent<Slider>(); }
    static string Icon(string panel) { return GameObject.Find(panel + "Panel/Icon").GetComponent<Image>().sprite.name; }
    static string MuteSprite() { return GameObject.Find("MuteManager/MuteButton").GetComponent<Image>().sprite.name; }
    /// <summary>
    /// The values last set on the mixer, keyed by parameter name such as "BGM" or "SE".
    /// </summary>
    static System.Collections.Generic.Dictionary<string, float> Mixer { get { return StartScene.Mixer.values; } }
    static AudioSource TitleMusic { get { return GameObject.Find("TitleBGM").GetComponent<AudioSource>(); } }
    static AudioSource ChooserPreview { get { return GameObject.Find("BGMChooser").GetComponent<AudioSource>(); } }
    /// <summary>
    /// The children of List are the chooser's entries in order, and each holds one dropdown. Child
    /// 1 is the Game1 entry.
    /// </summary>
    static TMP_Dropdown Dropdown(int entry) { return GameObject.Find("List").transform.GetChild(entry).GetComponentInChildren<TMP_Dropdown>(); }

    /// <summary>The title after the licence, its config canvas open at the sound panel.</summary>
    void Title(int frames = 3)
    {
        StartGame();
        Click("MainUI/ConfigButton");
        // The chooser tests pass 20 frames, so the BGM folder is listed before they look at it.
        Frames(frames);
    }

    static void BackToTitle(float seconds = 0.3f)
    {
        SceneManager.Load("Start");
        // Lets the reloaded title run, for 0.3 s by default.
        Seconds(seconds);
    }

    /// <summary>
    /// Writes a silent mono PCM wav at 44100 samples a second and 16 bits. That makes 88200 bytes a
    /// second, a 2-byte block and a RIFF size of 36 plus the data; 2 seconds give 176400 data
    /// bytes.
    /// </summary>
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
        Title();
        // The BGM default is 80, about −8.4 dB, shown with the vol3 icon.
        Assert.Equal(Db(80), Mixer["BGM"]);
        Assert.Equal("vol3", Icon("BGM"));

        // Each Down lowers the value by 10: 80 goes to 70, then 60, shown as "60" with vol2.
        Click("BGMPanel/Down");
        Click("BGMPanel/Down");
        Assert.Equal(Db(60), Mixer["BGM"]);
        Assert.Equal("60", GameObject.Find("BGMPanel/Value").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("vol2", Icon("BGM"));

        // 25 gives −40 dB and the vol1 icon.
        SliderOf("SE").value = 25;
        Assert.Equal(-40f, Mixer["SE"]);
        Assert.Equal("vol1", Icon("SE"));

        // The mixer values are cleared, so the values after the reload must come from the saved
        // settings.
        Mixer.Clear();
        BackToTitle();
        Assert.Equal(60f, SliderOf("BGM").value);
        Assert.Equal(Db(60), Mixer["BGM"]);
        Assert.Equal(-40f, Mixer["SE"]);
    }

    [Fact]
    public void VolumeSteps_ClampAtEnds_IconThresholds_MuteKeepsLevel()
    {
        Title();
        // The icon's threshold lies between 0.5 and 0.8: vol0 below it and vol1 above it.
        SliderOf("SE").value = 0.5f;
        Assert.Equal("vol0", Icon("SE"));
        SliderOf("SE").value = 0.8f;
        Assert.Equal("vol1", Icon("SE"));
        // Down from 0.8 stops at 0, which is the −80 dB floor.
        Click("SEPanel/Down");
        Assert.Equal(0f, SliderOf("SE").value);
        Assert.Equal(-80f, Mixer["SE"]);
        // Up twice from 80 stops at 100, which is 0 dB.
        Click("BGMPanel/Up");
        Click("BGMPanel/Up");
        Assert.Equal(100f, SliderOf("BGM").value);
        Assert.Equal(0f, Mixer["BGM"]);

        // Mute drops the slider to 0 and the mixer to −80 dB.
        Click("BGMPanel/Mute");
        Assert.Equal(0f, SliderOf("BGM").value);
        Assert.Equal(-80f, Mixer["BGM"]);
        Assert.Equal("vol0", Icon("BGM"));
        // A second Mute brings back the level the slider had, 100.
        Click("BGMPanel/Mute");
        Assert.Equal(100f, SliderOf("BGM").value);
        Assert.Equal(0f, Mixer["BGM"]);
    }

    [Fact]
    public void MuteCycle_ButtonAndB_StepsNoneBgmSeBoth_ShownAndSaved()
    {
        StartGame();
        Seconds(0.3f);
        // The mute sprite shows the current step.
        Assert.Equal("mute0", MuteSprite());

        // Step 1 mutes only the BGM.
        Click("MuteManager/MuteButton");
        Frames(2);
        Assert.Equal("mute1", MuteSprite());
        Assert.Equal(new[] { -80f, Db(80) }, new[] { Mixer["BGM"], Mixer["SE"] });
        // B moves to step 2, which mutes the SE and puts the BGM back at its level; the SE slider
        // shows 0 meanwhile.
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute2", MuteSprite());
        Assert.Equal(new[] { Db(80), -80f }, new[] { Mixer["BGM"], Mixer["SE"] });
        Assert.Equal(new[] { 80f, 0f }, new[] { SliderOf("BGM").value, SliderOf("SE").value });

        // The step comes back from the profiles in a later scene.
        BackToTitle();
        Assert.Equal("mute2", MuteSprite());
        Assert.Equal(0f, SliderOf("SE").value);

        // In a play scene the step works on the saved profiles.
        SceneManager.Load("Finish");
        Seconds(0.3f);
        // B moves on to step 3, which mutes both.
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute3", MuteSprite());
        Assert.Equal(new[] { -80f, -80f }, new[] { Mixer["BGM"], Mixer["SE"] });
        // B then wraps round to step 0, with both back at 80.
        Press(KeyCode.B);
        Frames(2);
        Assert.Equal("mute0", MuteSprite());
        Assert.Equal(new[] { Db(80), Db(80) }, new[] { Mixer["BGM"], Mixer["SE"] });

        BackToTitle();
        // Back at the title the sprite shows step 0 and both sliders show 80 again.
        Assert.Equal("mute0", MuteSprite());
        Assert.Equal(new[] { 80f, 80f }, new[] { SliderOf("BGM").value, SliderOf("SE").value });

    }

    [Fact]
    public void BgmChooser_ConvertsMp3ToWavAndRemovesIt()
    {
        FromRepo("tests/data/tone.mp3");
        // FromRepo puts the file under Root, and from there it is moved into the BGM folder.
        File.Move(Path.Combine(Root, "tests/data/tone.mp3"), Path.Combine(bgm, "tone.mp3"));
        // Twenty frames let the chooser convert the mp3, which is gone afterwards.
        Title(20);
        Assert.False(File.Exists(Path.Combine(bgm, "tone.mp3")));
        byte[] b = File.ReadAllBytes(Path.Combine(bgm, "tone.wav"));
        // These are standard wav header offsets: 22 holds the channels (1), 24 the sample rate
        // (44100) and 34 the bits (16).
        Assert.Equal(new[] { 1, 44100, 16 }, new[] { BitConverter.ToInt16(b, 22), BitConverter.ToInt32(b, 24), BitConverter.ToInt16(b, 34) });
        // The data size at offset 40 divided by 88200 bytes a second gives the length in seconds.
        float seconds = BitConverter.ToInt32(b, 40) / 88200f;
        Assert.InRange(seconds, 0.2f, 0.3f);
        // Some sample is larger than 8000 in magnitude, so the converted file is not silent.
        Assert.True(Enumerable.Range(0, (b.Length - 44) / 2).Max(i => Math.Abs((int)BitConverter.ToInt16(b, 44 + 2 * i))) > 8000);
        // "Defalt_BGM" comes first, followed by the converted file's name.
        Assert.Equal(new[] { "Defalt_BGM", "tone" }, Dropdown(0).options.Select(o => o.text));
    }

    [Fact]
    public void BgmChooser_ListsSortedPerEntry_SavesAndPreviewsChoice_MissingFallsBack()
    {
        // The comma in "b,song" is dropped from the name the chooser lists.
        Wav("b,song", 2);
        Wav("a", 1);
        // The saved "bsong" for Game2 selects that file, at index 2.
        SaveGame.Save("bgm_name_dataGame2", "bsong");
        // The saved "gone" for Game3 has no file, so that dropdown falls back to 0 and the save is
        // rewritten as "Defalt_BGM".
        SaveGame.Save("bgm_name_dataGame3", "gone");
        Title(20);
        Assert.Equal(4, GameObject.Find("List").transform.childCount);
        // There are four entries, and their labels start with a space.
        Assert.Equal(" Game1", GameObject.Find("List").transform.GetChild(1).GetComponentInChildren<TextMeshProUGUI>().text);
        // Names are listed in sorted order, "a" before "bsong".
        Assert.Equal(new[] { "Defalt_BGM", "a", "bsong" }, Dropdown(1).options.Select(o => o.text));
        Assert.Equal(2, Dropdown(2).value);
        Assert.Equal(0, Dropdown(3).value);
        Assert.Equal("Defalt_BGM", SaveGame.Load<string>("bgm_name_dataGame3"));
        Assert.Equal("Title_default", TitleMusic.played.Last().name);

        // Choosing "bsong" for Game1 saves it.
        Dropdown(1).value = 2;
        Frames(2);
        Assert.Equal("bsong", SaveGame.Load<string>("bgm_name_dataGame1"));
        // The preview plays the two-second file "b,song" under its name on disk, comma included.
        Assert.Equal("b,song", ChooserPreview.played.Last().name);
        Assert.Equal(2f, ChooserPreview.played.Last().length);
        Assert.True(ChooserPreview.isPlaying);
        // Going back to 0 previews Game1's default clip.
        Dropdown(1).value = 0;
        Frames(2);
        Assert.Equal("Game1_default", ChooserPreview.played.Last().name);
    }

    [Fact]
    public void SetBGM_PlaysTheChosenClipInFruitsCatchForTheGameMode()
    {
        Wav("a", 1);
        Title(20);
        // "a" is chosen for the Game1 entry.
        Dropdown(1).value = 1;
        Frames(2);
        Click("CloseButton");
        // Starting the fruit game with 0 plays that choice.
        Press(KeyCode.Alpha0);
        Assert.Equal("a", GameObject.Find("SetBGM").GetComponent<AudioSource>().played.Last().name);
        BackToTitle();
        // The game started with 1 has no choice made, so it plays Game2's default.
        Press(KeyCode.Alpha1);
        Assert.Equal("Game2_default", GameObject.Find("SetBGM").GetComponent<AudioSource>().played.Last().name);
    }

    [Fact]
    public void ButtonBgm_TogglesTitleMusic_SavesAndShowsIt_TheChooserLeavesItOff()
    {
        StartGame();
        Frames(20);
        // The title music plays its default clip, and the button is white.
        Assert.True(TitleMusic.isPlaying);
        Assert.Equal("Title_default", TitleMusic.clip.name);
        Assert.Equal(Color.white, GameObject.Find("BGMButton").GetComponent<Image>().color);

        // The click stops the music, saves true, dims the button to 0.3 and plays the decision
        // sound.
        Click("BGMButton");
        Assert.False(TitleMusic.isPlaying);
        Assert.True(SaveGame.Load<bool>("BGM_Button"));
        Assert.Equal(new Color(0.3f, 0.3f, 0.3f), GameObject.Find("BGMButton").GetComponent<Image>().color);
        Assert.Equal("Decision", GameObject.Find("SE").GetComponent<AudioSource>().played.Last().name);

        // B_Push is cleared, so the true read after the reload comes from the save.
        Button_BGM.B_Push = false;
        BackToTitle(0.5f);
        Assert.True(Button_BGM.B_Push);
        // With the saved true, the title music never plays after the reload.
        Assert.Empty(TitleMusic.played);
        // Clicking again starts the music, saves false and turns the button white.
        Click("BGMButton");
        Assert.True(TitleMusic.isPlaying);
        Assert.False(SaveGame.Load<bool>("BGM_Button"));
        Assert.Equal(Color.white, GameObject.Find("BGMButton").GetComponent<Image>().color);
    }
}
