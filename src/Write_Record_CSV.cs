/*
 * Times the run until Space is pressed, appends that time to Ranking.csv, then shows it with the
 * five lowest recorded times. Update only sets the flag, the counting coroutine waits on it, and
 * the writing coroutine reads the file back one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Write_Record_CSV : MonoBehaviour
{
    private string PATH;
    private const string file_path = "/../YOUR_RECORD/TANSAKU/";
    private bool is_Clear = false;

    List<string> records = new List<string>();

    [SerializeField]
    private Text write_text;
    [SerializeField]
    private Text read_text;

    // Use this for initialization
    void Start()
    {
        PATH = Application.dataPath + file_path + "Ranking.csv";

        StartCoroutine(Count_Coroutine());
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            is_Clear = true;
        }
    }

    IEnumerator Count_Coroutine()
    {
        float delta = 0;
        // Time adds up frame by frame from Start, and Space presses after the loop exits change
        // nothing.
        while (!is_Clear)
        {
            delta += Time.deltaTime;
            yield return null;
        }
        StartCoroutine(Write_CSV(delta));
        write_text.text = "今回の記録" + delta.ToString("f1");
    }

    IEnumerator Write_CSV(float record)
    {
        StreamWriter sw;
        FileInfo fi;
        fi = new FileInfo(PATH);
        // AppendText adds one line per run, so 12.345 seconds is written as 12.3.
        sw = fi.AppendText();
        sw.WriteLine(record.ToString("f1"));
        sw.Flush();
        sw.Close();
        yield return null;
        Read_CSV();
    }

    void Read_CSV()
    {
        string line;
        string read_text_end = "ランキング\n";
        StreamReader sr = new StreamReader(PATH);
        while((line=sr.ReadLine())!=null)
        {
            records.Add(line);
        }
        sr.Close();
        // Times sort by value, so 9.5 comes before 12.3. Lines that fail to parse or hold equal
        // values fall back to string order.
        records.Sort((x, y) => float.TryParse(x, out var vx) && float.TryParse(y, out var vy) && vx != vy ? vx.CompareTo(vy) : string.Compare(x, y));
        for(int i=0;i<5 && i<records.Count;i++)
        {
            read_text_end = read_text_end + records[i] + "\n";
        }
        read_text.text = read_text_end;
    }
}
