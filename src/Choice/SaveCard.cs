/*
 * Loads a card save file, a single CSV holding several sets, into the static row list LoadData and
 * feeds one set at a time to the scene's Dropdown_Option, Save_Selectable and OptiontextManager
 * components. Rows are found purely by position: Get_Line and Set_Value compute a row index from
 * set number, question number and property name, then skip the row's label column. Start must load
 * the file before Start_Set looks up the components and pushes set 0, and Set later pushes another
 * set through those same components. Set_Value changes one cell and rewrites the whole file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class SaveCard : MonoBehaviour
    {
        static public List<string> Image_Paths;
        static public List<string> Slectables;
        static public List<string> Is_Rights;
        static public List<string> Texts;

        //セーブファイルのパス
        public string Path_SaveFile = "/../YOUR_RESOURCES/SaveData/Savefile.csv";

        //問題（セット）の数 = 設定の数 = 要素数(4)の配列の数 = 行数
        static public int AllQuestion_Number { get; private set; } = 10;

        //選択肢カードの枚数 = 要素数
        private int Set_Number = 10;
        /// <summary>
        /// Row width for the Selectable flags in Start_Set and Set; a Selectable row longer than
        /// this throws there, and a shorter one leaves the remaining flags false.
        /// </summary>
        private int AllCard_Number = 6;

        //各要素名
        static public string[] Propertys { get; private set; } = new string[] { "Path", "Selectable", "Is_Right", "Text" };

        //カードの画像ファイルが格納されているフォルダのパス
        private string ImageFile_Path = "/../YOUR_RESOURCES/Selection/";

        //読み込んだセーブデータファイル内のデータ
        public static List<string[]> LoadData { get; private set; }

        //現在反映しているセット番号
        public static int this_Setnumber { get; private set; } = 0;

        string Law_Data;

        //問題の選択肢をプルダウンリストの形でUIに映し出す
        Dropdown_Option dropdown;

        //解答の手がかりを表示
        Save_Selectable save_Selectable;

        //問題文を表示して編集できるようにする
        OptiontextManager textManager;

        //問題番号を表示
        Manager_QuestionNumber questionNumber;

        //セット番号を格納する箱
        [SerializeField] Dropdown Setnumber_Dropdown;

        void Start()
        {            
            string path = Application.dataPath + Path_SaveFile;
        
            Get_Files(Application.dataPath + ImageFile_Path, new string[] {"*.png", "*.jpg", "*.jpeg", "*.bmp", 
                "*.mp4", "*.mov", "*.mp3", "*.ogg", "*.wav", "*.aiff", "*.aif"} );

            // LoadData must be filled before Start_Set, since every Get_Line call indexes into it.
            LoadData = Load_File(path);
            Start_Set();
        }

        void Update()
        {
        }

        //シーン開始時の初期化
        private void Start_Set()
        {
            // The scene components are looked up here and kept for Set, so Set works only after
            // Start_Set has run.
            dropdown = FindObjectOfType<Dropdown_Option>();
            string[][] paths = new string[AllQuestion_Number][];

            for (int i = 0; i < AllQuestion_Number; i++)
            {
                // Set 0 is always used here, so the scene opens on the first set.
                paths[i] = Get_Line(0, i, Propertys[0]);
            }

            dropdown.Start_Set(paths);

            save_Selectable = FindObjectOfType<Save_Selectable>();
            bool[][] selectables = new bool[AllQuestion_Number][];

            for (int i = 0; i < AllQuestion_Number; i++)
            {
                string[] selectable_Strings = Get_Line(0, i, Propertys[1]);

                selectables[i] = new bool[AllCard_Number];
                for (int j = 0; j < selectable_Strings.Length; j++)
                {
                    // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                    // FormatException on anything else, such as an empty cell.
                    selectables[i][j] = System.Convert.ToBoolean(selectable_Strings[j]);
                }
            }
            save_Selectable.Start_Setting_Selectable(selectables);

            bool[][] answers = new bool[AllQuestion_Number][];

            for (int i = 0; i < answers.Length; i++)
            {
                string[] answer_Strings = Get_Line(0, i, Propertys[2]);

                // Unlike the Selectable rows, the answer arrays take the length of the file row.
                answers[i] = new bool[answer_Strings.Length];
                for (int j = 0; j < answer_Strings.Length; j++)
                {
                    answers[i][j] = System.Convert.ToBoolean(answer_Strings[j]);
                }
            }
            save_Selectable.Start_Setting_Answer(answers);


            textManager = FindObjectOfType<OptiontextManager>();
            string[][] text = new string[AllQuestion_Number][];

            for (int i = 0; i < text.Length; i++)
            {
                text[i] = Get_Line(0, i, Propertys[3]);
            }

            textManager.Start_Setting_Text(text);


            questionNumber = FindObjectOfType<Manager_QuestionNumber>();
        }


        //データのセット
        public void Set(int set_number)
        {
            // Stored first so that other scripts reading this_Setnumber see the set now being
            // shown.
            this_Setnumber = set_number;

            string[][] paths = new string[AllQuestion_Number][];

            for (int i = 0; i < AllQuestion_Number; i++)
            {
                paths[i] = Get_Line(set_number, i, Propertys[0]);
            }
            dropdown.Set();


            bool[][] selectables = new bool[AllQuestion_Number][];
            for (int i = 0; i < AllQuestion_Number; i++)
            {
                string[] selectable_Strings = Get_Line(set_number, i, Propertys[1]);

                selectables[i] = new bool[AllCard_Number];
                for (int j = 0; j < selectable_Strings.Length; j++)
                {
                    selectables[i][j] = System.Convert.ToBoolean(selectable_Strings[j]);
                }
            }
            save_Selectable.Set_Selectable(selectables);

            bool[][] answers = new bool[AllQuestion_Number][];
            for (int i = 0; i < answers.Length; i++)
            {
                string[] answer_Strings = Get_Line(set_number, i, Propertys[2]);

                answers[i] = new bool[answer_Strings.Length];
                for (int j = 0; j < answers[i].Length; j++)
                {
                    answers[i][j] = System.Convert.ToBoolean(answer_Strings[j]);
                }
            }
            save_Selectable.Set_IsRight(answers);

            string[][] text = new string[AllQuestion_Number][];            
            for (int i = 0; i < text.Length; i++)
            {
                text[i] = Get_Line(set_number, i, Propertys[3]);
            }
            textManager.Set_Text(text);
        }

        //指定した行を要素ごとに分割して返す
        public static string[] Get_Line(int set_number, int question_number, string property)
        {  
            // Each set takes one header row plus ten questions of five rows (a Question row and
            // the four property rows), 51 rows in all. For set 1, question 2, "Is_Right": 1 + 1 +
            // 50 + 10 + 2 + 1 = 65. An unknown property gives IndexOf -1 and lands on the
            // question's header row.
            int num = set_number + 1
                + (Propertys.Length + 1) * AllQuestion_Number * set_number
                + (Propertys.Length + 1) * question_number
                + System.Array.IndexOf(Propertys, property) + 1;

            List<string> line = new List<string>(LoadData[num]);
            // Drops the label in the first column, so entry k of the result is card k.
            line.Remove(line[0]);

            return line.ToArray();
        }

        //情報を返す
        string Get_Value(int set_number, int question_number, string property, int card_number)
        {


            // card_number counts from the first card, after the label has been removed.
            return Get_Line(set_number, question_number, property)[card_number];
        }

        //情報を書き込む
        public void Set_Value(string values, int set_number, int question_number, string property, int card_number)
        {
            int num = set_number + 1
                + (Propertys.Length + 1)* AllQuestion_Number * set_number
                + (Propertys.Length + 1) * question_number
                + System.Array.IndexOf(Propertys, property) + 1;

            // The +1 skips the label column, matching Get_Line's removal of it; the whole file is
            // then rewritten on every call.
            LoadData[num][card_number + 1] = values;

            Save(Application.dataPath + Path_SaveFile, LoadData.ToArray());
        }

        //指定した問題番号を戻す
        static public int Get_QuestionNumber(int set_number)
        {
            // The header row of set n sits at n * 51, and its last field is read as the stored
            // question number; parsing throws if that field is not an integer.
            int num = set_number * ((Propertys.Length + 1) * AllQuestion_Number + 1);

            return int.Parse(LoadData[num][LoadData[num].Length - 1]);
        }
        //指定した問題番号を書き込む
        public void Set_QuestionNumber(int value, int set_number)
        {
            int num = set_number * ((Propertys.Length + 1) * AllQuestion_Number + 1);
            // Only LoadData changes here; the file keeps the old value until the next Set_Value or
            // Save writes it.
            LoadData[num][LoadData[num].Length - 1] = value.ToString();
        }

        //指定したセーブデータファイルを配列に格納して返す
        private List<string[]> Load_File(string path)
        {
            Get_Files(Application.dataPath + ImageFile_Path, new string[] {"*.png", "*.jpg", "*.jpeg", "*.bmp", 
                "*.mp4", "*.mov", "*.mp3", "*.ogg", "*.wav", "*.aiff", "*.aif"} );

            List<string[]> csvDatas = new List<string[]>();

            // Every line is kept and split on commas with no quote handling, so row positions in
            // LoadData match line positions in the file.
            using (StreamReader streamReader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read)))
            {
                while (streamReader.EndOfStream == false)
                { 
                    string line = streamReader.ReadLine();
                    csvDatas.Add(line.Split(','));
                }
            }

            return csvDatas;
        }

        //指定したファイルからセットを分割して返す
        Set[] Get_Sets(string path)
        {
            List<Set> sets = new List<Set>();

            using (StreamReader streamReader = new StreamReader(path))
            {
                while (streamReader.EndOfStream == false)
                {
                    List<Question> question_List = new List<Question>();
                    List<string[]> lines = new List<string[]>();

                    string raw_Line = streamReader.ReadLine();

                    Debug.Log(raw_Line);

                    string[] line = raw_Line.Split(',');

                    // Reading continues until a row whose first field is "Set": a Question row
                    // starts a fresh group and the four property rows are added to it. Reaching
                    // the end of the file first makes ReadLine return null and the Split throw.
                    while (line[0] != "Set")
                    {
                        line = streamReader.ReadLine().Split(',');
                        switch (line[0])
                        {
                            case "Question":
                                lines = new List<string[]>();
                                break;
                            case "Path":
                                lines.Add(line);
                                break;
                            case "Selectable":
                                lines.Add(line);
                                break;
                            case "Is_Right":
                                lines.Add(line);
                                break;
                            case "Text":
                                lines.Add(line);                                
                                break;
                        }
                    }
                }
            }

            return sets.ToArray();
        }

        //指定したファイル名称で配列に格納して保存
        public void Save(string path, string[][] array)
        {
            // StreamWriter(path) replaces any existing file, and each row is written back
            // comma-joined.
            using (StreamWriter streamWriter = new StreamWriter(path))
            {
                for (int i = 0; i < array.Length; i++)
                    streamWriter.WriteLine(string.Join(",", array[i]));
            }
        }

        //ディレクトリに存在する指定した拡張子のファイルパスを取得
        string[] Get_Files(string folder_path, string[] file_types)
        {
            List<string> paths = new List<string>();

            // Results are grouped by pattern in the order given, and a missing folder makes
            // Directory.GetFiles throw.
            foreach (var ext in file_types)
                paths.AddRange(Directory.GetFiles(folder_path, ext));

            return paths.ToArray();
        }
    }
}
