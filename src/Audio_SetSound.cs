/*
 * Plays a per-question sound whose file path comes from the first line of a CSV under the data
 * folder, one comma-separated path per question index. Play_Sound starts a coroutine that loads
 * the path list and AudioSource if Start has not done so yet, then fetches the file through a file
 * URL and plays it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class Audio_SetSound : MonoBehaviour
{
    string[] Path_SoundFile;
    private static string Path_SaveFile = "/../YOUR_RESOURCES/SaveData/AudioData.csv";
    AudioSource audio;


    void Start()
    {
        /*Read_Path_File*/
        Path_SoundFile = Load_File(Application.dataPath + Path_SaveFile);

        /*Get AudioSource*/
        audio = this.GetComponent<AudioSource>();
    }


    void Update()
    {
    }

    /// <summary>
    /// Only the first line is read; any further lines are ignored.
    /// </summary>
    string[] Load_File(string file_path)
    {
        FileStream fs = new FileStream(file_path, FileMode.Open, FileAccess.Read);
        StreamReader sr = new StreamReader(fs);
        string line = sr.ReadLine();
        sr.Close();
        fs.Close();
        return line.Split(',');
    }

    public void Play_Sound(int question_num)
    {
        StartCoroutine(Audio_Coroutine(question_num));
    }

    IEnumerator Audio_Coroutine(int question_num)
    {
        // The path list is loaded here too when Play_Sound runs before Start.
        if (Path_SoundFile == null)
        {
            Path_SoundFile = Load_File(Application.dataPath + Path_SaveFile);
        }
        yield return null;
        if (audio == null)
        {
            audio = this.GetComponent<AudioSource>();
        }
        // An empty entry means no sound for that question, so nothing plays.
        if (Path_SoundFile[question_num] == "")
        {
            yield break;
        }

        using (WWW www = new WWW("file:///" + Path_SoundFile[question_num]))
        {
            // The whole file is loaded before the clip is made, so the clip outlives the download.
            yield return www;
            audio.clip = www.GetAudioClip(threeD: true, stream: false);
            audio.Play();
        }
    }

    public void Stop_Sound()
    {
        audio.Stop();
    }

}
