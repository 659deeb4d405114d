/*
 * Builds a BGM library from the YOUR_RESOURCES BGM folder and lets each scene entry pick a track
 * from a dropdown, with the choice saved by scene entry name. On the first Awake of a run it
 * converts every MP3 there to WAV, deletes the MP3s, loads each WAV as a clip and then creates the
 * dropdowns. Later Awakes reuse the static lists and only create the dropdowns. Option index 0
 * means the scene's own default clip, and SetAudioClip resolves a scene index to a clip for other
 * classes such as SetBGM.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine.UI;
using TMPro;
using BayatGames.SaveGameFree;
using UnityEngine.Networking;
using System.Collections;
using NAudio.Wave;

public class Selected_BGM : MonoBehaviour
{
    const string bgm_name_data = "bgm_name_data";
    [SerializeField]
    string[] sceneBGMEntry;
    [SerializeField]
    AudioClip[] bgmDefaltClip;
    [SerializeField]
    GameObject bgmDropdownObj;
    [SerializeField]
    Transform bgmDropdownObj_Parent;
    [SerializeField]
    AudioSource defaltbgm_audiosource;


    const string BGM_PATH = "\\..\\YOUR_RESOURCES\\BGM\\";


    static List<string> bgmname_list;
    static List<AudioClip> bgm_clip_list;
    List<GameObject> bgmDropdownObj_List;
    static List<int> bgmDropdownValue_List;
    static List<AudioClip> bgmDefaltClip_List;
    /// <summary>
    /// Static, so the folder is converted and loaded once per run; later scenes only rebuild their
    /// dropdowns.
    /// </summary>
    static bool OnlyAwakeLoadBGM;

    [SerializeField]
    private AudioSource titlebgm_audiosource;
    [SerializeField]
    private Image audio_image;
    [SerializeField]
    private Sprite[] audio_sprite;

    private void Awake()
    {
        bgmDropdownObj_List = new List<GameObject>();
        if (!OnlyAwakeLoadBGM)
        {
            bgmname_list = new List<string>();
            bgm_clip_list = new List<AudioClip>();
            bgmDropdownValue_List = new List<int>();
            bgmDefaltClip_List = new List<AudioClip>(bgmDefaltClip);
            bgmname_list.Add("Defalt_BGM");
            // Index 0 in both lists is the default entry, so a dropdown value is also an index
            // into bgm_clip_list.
            bgm_clip_list.Add(defaltbgm_audiosource.clip);
            StartCoroutine(GetBGM());
            OnlyAwakeLoadBGM = true;
        }
        else
        {
            StartCoroutine(CreateBGMEntry());
        }
    }

    IEnumerator Convert_mp3_to_wav(string name)
    {

        // Output is 44.1 kHz, 16-bit, mono WAV, written beside the MP3 with the same base name.
        WaveFormat sampleformat = new WaveFormat(44100, 16, 1);
        Mp3FileReader mp3reader = new Mp3FileReader(Application.dataPath + BGM_PATH + name + ".mp3");
        using (WaveFormatConversionStream conversionstream = new WaveFormatConversionStream(sampleformat, mp3reader))
        {
            WaveFileWriter.CreateWaveFile(Application.dataPath + BGM_PATH + name + ".wav", conversionstream);
        }
        yield return null;
    }
    IEnumerator GetBGM()
    {

        var di = new DirectoryInfo(Application.dataPath + BGM_PATH);
        List<FileInfo> fileinfo = new List<FileInfo>();
        fileinfo.AddRange(di.GetFiles("*.mp3"));
        foreach (FileInfo finfo in fileinfo)
        {
            yield return StartCoroutine(Convert_mp3_to_wav(Path.GetFileNameWithoutExtension(finfo.Name)));
        }
        foreach (FileInfo finfo in fileinfo)
        {
            // A read-only MP3 is made normal first so Delete can remove it.
            if ((finfo.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                finfo.Attributes = FileAttributes.Normal;
            }
            finfo.Delete();
        }



        List<FileInfo> fileInfo = new List<FileInfo>();
        fileInfo.AddRange(di.GetFiles("*.wav"));
        // Sorting by name fixes the option order, and each clip is appended together with its name
        // so their indices match.
        fileInfo.Sort((x, y) => x.Name.CompareTo(y.Name));
        foreach (FileInfo finfo in fileInfo)
        {
            string path = "File://" + finfo;

            WWW www = new WWW(path);
            yield return www;


            bgm_clip_list.Add(www.GetAudioClip(threeD: true, stream: true));
            bgmname_list.Add(Path.GetFileNameWithoutExtension(path).Replace(",", ""));
        }
        StartCoroutine(CreateBGMEntry());
    }

    IEnumerator CreateBGMEntry()
    {
        List<string> num_list = sceneBGMEntry.ToList();

        foreach (var name in sceneBGMEntry)
        {
            GameObject copyItemBGMObj = Instantiate(bgmDropdownObj);
            copyItemBGMObj.transform.SetParent(bgmDropdownObj_Parent, false);
            copyItemBGMObj.GetComponentInChildren<TextMeshProUGUI>().text = " " + name;

            TMP_Dropdown BGM_Dropdown = copyItemBGMObj.GetComponentInChildren<TMP_Dropdown>();
            BGM_Dropdown.ClearOptions();
            BGM_Dropdown.AddOptions(bgmname_list);
            yield return null;

            // Falls back to Defalt_BGM when nothing is saved; a saved name no longer in the list
            // is reset to it and saved again.
            string loadName = SaveGame.Load<string>(bgm_name_data + name, "Defalt_BGM");
            if (bgmname_list.Contains(loadName))
            {
                BGM_Dropdown.value = bgmname_list.IndexOf(loadName);
            }
            else
            {
                BGM_Dropdown.value = 0;
                SaveGame.Save(bgm_name_data + name, "Defalt_BGM");
            }
            BGM_Dropdown.onValueChanged.AddListener((int a) =>
            {
                // The option's caption text is saved, so the choice is found again by name even if
                // added files shift the indices.
                SaveGame.Save(bgm_name_data + name, BGM_Dropdown.captionText.text);
                Debug.Log("bgm_name_data-> " + BGM_Dropdown.captionText.text + ":" + num_list.IndexOf(name).ToString());
                // The scene index is the name's position in sceneBGMEntry; with duplicate names,
                // IndexOf gives the first.
                StartCoroutine(TestBGM_Play(num_list.IndexOf(name), BGM_Dropdown.value));
            });


            // Appended in sceneBGMEntry order, so position i holds scene i's choice.
            bgmDropdownValue_List.Add(BGM_Dropdown.value);
            yield return null;
        }
        yield return null;
        // After setup, the preview stops and the title music resumes with scene 0's choice, unless the BGM
        // button has the music off.
        TestBGM_Stop();
    }

    IEnumerator TestBGM_Play(int i, int drp_value)
    {
        // Recording the choice first makes later SetAudioClip calls return it.
        bgmDropdownValue_List[i] = drp_value;
        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
        }
        if (defaltbgm_audiosource.isPlaying)
        {
            defaltbgm_audiosource.Stop();
        }
        yield return null;
        // Value 0 previews the scene's own default clip rather than bgm_clip_list[0].
        if (drp_value == 0)
        {
            defaltbgm_audiosource.clip = SetAudioClip(i);
        }
        else
        {
            defaltbgm_audiosource.clip = bgm_clip_list[drp_value];
        }

        defaltbgm_audiosource.Play();
    }

    public void TestBGM_Stop()
    {
        defaltbgm_audiosource.Stop();
        AudioClip Title_bgm = SetAudioClip(0);
        if (titlebgm_audiosource != null && !Button_BGM.B_Push)
        {
            titlebgm_audiosource.Stop();
            titlebgm_audiosource.clip = Title_bgm;
            titlebgm_audiosource.Play();
        }
    }

    /// <summary>
    /// Example: if scene 2 has dropdown value 3 it returns bgm_clip_list[3], and with value 0 it
    /// returns bgmDefaltClip[2]. CreateBGMEntry must already have stored a value for that scene.
    /// </summary>
    public static AudioClip SetAudioClip(int scene_num)
    {
        if (bgmDropdownValue_List[scene_num] == 0)
        {
            return bgmDefaltClip_List[scene_num];
        }
        else
        {
            return bgm_clip_list[bgmDropdownValue_List[scene_num]];
        }
    }
}
