/*
 * Shows the full text of Ranking.csv, read from a folder beside the data directory, in this
 * object's Text each time Space is pressed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Read_Record_CSV : MonoBehaviour
{
    private const string file_path = "/../YOUR_RECORD/TANSAKU/";
    private string PATH;

    Text text;

    // Use this for initialization
    void Start()
    {
        PATH = Application.dataPath + file_path;

        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
            text.text = Read_CSV();
    }

    string Read_CSV()
    {
        // The file is read again on every press, so lines appended elsewhere show up.
        using (StreamReader reader = new StreamReader(PATH + "Ranking.csv"))
        return reader.ReadToEnd();
    }
}
