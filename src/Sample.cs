/*
 * Writes a template CSV of question sets into the resources selection folder, filling every card
 * path with the first media file found there. Get_Files gathers image, video and audio files by
 * extension. Create_SaveFile then writes each set's header and its question blocks.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Sample : MonoBehaviour {

    private const string TextFileName = "SampleFile.csv";

    private List<Set> SaveDate = new List<Set>();

    private int Num_Set = 10;
    private int Num_MaxQuestion = 10;
    private int Num_MaxCard = 6;
    private string ImageFile_Path = "/../YOUR_RESOURCES/Selection/";

    // Use this for initialization
    void Start () {
    }

	// Update is called once per frame
	void Update () {

	}


  /// <summary>
  /// Each set header records 4 cards and 5 questions, yet every set still gets 10 question blocks
  /// of 6 entries. In each block every card is True under SELECTABE, and only card 0 is True under
  /// IS_RIGHT. Texts are a single space, and each row ends with a trailing comma.
  /// </summary>
  void Create_SaveFile(){
    int card_Num = 4;
    int question_Num = 5;
    string[] files = Get_Files(Application.dataPath + ImageFile_Path,new string[] {"*.png", "*.jpg", "*.jpeg", "*.bmp", "*.mp4", "*.mov", "*.mp3", "*.ogg", "*.wav", "*.aiff", "*.aif"});
    using(StreamWriter sw = new StreamWriter(Application.dataPath + ImageFile_Path + TextFileName))
    {
      for(int i = 0; i < Num_Set; i++)
      {
        sw.WriteLine("SET," + i);
        sw.WriteLine("NUMBER OF CARD," + card_Num);
        sw.WriteLine("NUMBER OF QUESTION," + question_Num);
        for(int j = 0; j < Num_MaxQuestion; j++)
        {
          sw.WriteLine("QUESTION," + j);
          sw.Write("PATH,");
          for(int k = 0; k < Num_MaxCard; k++)
          {
            // Needs at least one matching file; with none, files[0] throws.
            sw.Write(files[0] + ",");
          }
          sw.WriteLine();
          sw.Write("SELECTABE,");
          for(int k = 0; k < Num_MaxCard; k++)
          {
            sw.Write(true.ToString() + ",");
          }
          sw.WriteLine();
          sw.Write("IS_RIGHT,");
          for(int k = 0; k < Num_MaxCard; k++)
          {
            if(k == 0)
            {
              sw.Write(true.ToString() + ",");
            }
            else
            {
              sw.Write(false.ToString() + ",");
            }

          }
          sw.WriteLine();
          sw.Write("TEXT,");
          for(int k = 0; k < Num_MaxCard; k++)
          {
            sw.Write(" ,");
          }
          sw.WriteLine();
        }
      }
    }
  }

  string[] Get_Files(string folder_path, string[] file_types)
  {
    List<string> list_FileNames = new List<string>();

    // Results are grouped by pattern in list order. So files[0] is the first png when one exists,
    // otherwise the first jpg, and so on.
    foreach(string type in file_types)
    {
      list_FileNames.AddRange(Directory.GetFiles(folder_path, type));
    }

    return list_FileNames.ToArray();
  }
}
