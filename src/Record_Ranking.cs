using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Record_Ranking : MonoBehaviour
{
    [SerializeField]
    private Text rank_Text;

    const string app_path = "/../YOUR_RECORD/TANSAKU";
    string[] rank_str;

    // Start is called before the first frame update
    void Start()
    {
        Read_Record();
        Display();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Read only once at Start, so later writes are not reflected.
    /// </summary>
    void Read_Record()
    {
        string path = Application.dataPath + app_path;
        rank_str = File.ReadAllLines(path + "/Ranking.csv");
    }

    void Display()
    {
        string ranking = null;
        for (int i = 0; i < rank_str.Length; i++)
        {
            // ReadAllLines strips line endings, so each record is shown on a line of its own.
            ranking = ranking + rank_str[i] + "\n";
        }
        rank_Text.text = ranking;
    }
}
