/*
 * Loads, holds and rewrites the question sets kept in one text file under the project's resource
 * folder, and feeds the current set to the editing UI. Start lists the media files in the
 * selection folder and reads the file with Load_File, first writing a default file of ten sets if
 * it is missing. Start_Set then pushes the chosen set's cards, flags and texts into the scene's
 * components and caches those components for Set. The parsed sets live in the static Data_Set,
 * which the other classes here read and change directly. Set_Value, Set_QuestionNumber and the
 * card toggles write the whole file back through the two Save methods, which share one layout.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Choice
{
    public class Save_Process_Class : MonoBehaviour
    {
        /// <summary>
        /// Property keys in a fixed order. SelectionManager reads entries 0 to 3 by index as the
        /// Path, Selectable, Is_Right and Text keys of Get_Line, so reordering changes what it
        /// reads. Only Set_Value understands the last entry.
        /// </summary>
        public static string[] Propertys{ get; private set;} = {"Path", "Selectable", "Is_Right", "Text", "Question Text"};
        /// <summary>
        /// Relative to Application.dataPath. Start, Set_Value and Save all build the full path the
        /// same way, so the file is read and written at one location.
        /// </summary>
        private static string path_SaveFile = "/../YOUR_RESOURCES/Temp/selectfile_20220308.csv";

        /// <summary>
        /// Cards per question in the default file only; loaded questions take their card count from
        /// the file's lines.
        /// </summary>
        private int AllCard_Number = 6;
        /// <summary>
        /// Questions per set in the default file. It is also the row count that Start_Set and Set
        /// use for their question loops, so those loops need every set to hold at least this many
        /// question blocks.
        /// </summary>
        public static int AllQuestion_Number{ get; private set; } = 10;
        /// <summary>
        /// Index into Data_Set of the set being edited. It is changed only through Set and is read
        /// by Save_Selectable on every toggle.
        /// </summary>
        public static int this_Setnumber{ get; private set; } = 0;
        /// <summary>
        /// Parsed sets in file order. The other classes here change its entries in place, and Save
        /// then writes them back as a whole.
        /// </summary>
        public static Set[] Data_Set;
        public static List<string> Image_Paths;
        public static List<string> Slectables;
        public static List<string> Is_Rights;
        public static List<string> Texts;
        /// <summary>
        /// Folder, relative to Application.dataPath, whose media file names are the card paths that
        /// Load_File accepts.
        /// </summary>
        private string ImageFile_Path = "/../YOUR_RESOURCES/Selection/";
        

        /// <summary>
        /// Filled in Start_Set and reused by Set, so Set needs Start to have run first.
        /// </summary>
        private Dropdown_Option dropdown;
        private Save_Selectable save_Selectable;
        private OptiontextManager textManager;
        private Manager_QuestionNumber questionNumber;
        private Preview_Controller preview_Controller;

        // Start is called before the first frame update
        void Start()
        {
            string path = Application.dataPath + path_SaveFile;

            //Search Files
            string[] file_paths = Get_Files(Application.dataPath + ImageFile_Path , new string[] { "*.png", "*.jpg", "*.jpeg", "*.bmp", "*.mp4", "*.mov", "*.mp3", "*.ogg", "*.wav", "*.aiff", "*.aif" });
            // Only bare file names are kept, because the save file stores names rather than
            // folders and Load_File checks names against this list.
            string[] files_in_folder = new string[file_paths.Length];
            
            for (int i = 0; i < files_in_folder.Length; i++)
            {
                files_in_folder[i] = Path.GetFileName(file_paths[i]);
            }


            // The Temp folder must exist before the fallback below can create the file in it.
            if (!Directory.Exists(Application.dataPath + "/../YOUR_RESOURCES/Temp/"))
            {
                Directory.CreateDirectory(Application.dataPath + "/../YOUR_RESOURCES/Temp/");
            }
            //Load File
            try{
                // A missing file raises FileNotFoundException, which leads to writing a default
                // file and loading it again. Other read or parse errors are not caught here.
                Data_Set = Load_File(path, files_in_folder);
            }catch(System.IO.FileNotFoundException){
                using (StreamWriter writer = new StreamWriter(path, false))
                {
                    // Writes ten sets. Each header says 5 questions and 4 cards, while each set
                    // holds 10 question blocks of 6 cards; Number_Of_Question and Number_Of_Card
                    // come from the header, not from the block count. Load_File skips the
                    // QuestionTextDisplay line, and int.Parse accepts the space after the comma.
                    for (int j = 0, set = 10; j < set; j++)
                    {
                        writer.WriteLine("#");
                        writer.WriteLine("Number of Question, 5");
                        writer.WriteLine("Number of Card, 4");
                        writer.WriteLine("QuestionTextDisplay,TRUE");

                        for (int i = 0; i < AllQuestion_Number; i++)
                        {
                            writer.WriteLine("@");
                            writer.WriteLine("Question Text,問題文");

                            string csvString_01 = "Path";
                            for (int n = 0; n < AllCard_Number; n++)
                            {
                                csvString_01 += ",";
                                // Every card starts with the first media file found, so at least
                                // one matching file must exist in the selection folder.
                                csvString_01 += Path.GetFileName(file_paths[0]);
                            }
                            writer.WriteLine(csvString_01);


                            string csvString_02 = "Selectable";
                            for (int n = 0; n < AllCard_Number; n++)
                            {
                                csvString_02 += ",";
                                csvString_02 += true.ToString();
                            }
                            writer.WriteLine(csvString_02);

                            string csvString_03 = "Is_Right";
                            for (int n = 0; n < AllCard_Number; n++)
                            {
                                csvString_03 += ",";
                                // Only card 0 is marked correct; for 6 cards this writes
                                // True,False,False,False,False,False.
                                csvString_03 += (n == 0).ToString();
                            }
                            writer.WriteLine(csvString_03);

                            string csvString_04 = "Text";
                            for (int n = 0; n < AllCard_Number; n++)
                            {
                                csvString_04 += ",";
                            }
                            // Six commas give six empty texts when Load_File splits the line.
                            writer.WriteLine(csvString_04);
                        }
                    }
                }
                // The default file goes through the same parser and path checks as a saved file.
                Data_Set = Load_File(path, files_in_folder);
            }

            Start_Set();
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        #region //Data_Set set + Save//

        /// <summary>
        /// Hands the data of set this_Setnumber, which survives a scene reload, to each UI
        /// component.
        /// </summary>
        private void Start_Set()
        {
            // The card count comes from the current set's header.
            FindObjectOfType<CardNumberController>().SetUp(Data_Set[this_Setnumber].Number_Of_Card);

            string[] question_text = new string[Data_Set[this_Setnumber].questions.Length];
            for (int i = 0; i < question_text.Length; i++)
            {
                question_text[i] = Data_Set[this_Setnumber].questions[i].question_Text;
            }

            QuestionTextController question_text_controller = FindObjectOfType<QuestionTextController>();
            question_text_controller.Set_UP(question_text);

            dropdown = FindObjectOfType<Dropdown_Option>();
            // One array of card names per question; Dropdown_Option receives them as its starting
            // lists.
            string[][] image_path = new string[Data_Set[0].questions.Length][];
            for (int i = 0; i < image_path.Length; i++)
            {
                image_path[i] = Data_Set[0].questions[i].Image_Names;
            }
            dropdown.Start_Set(image_path);


            save_Selectable = FindObjectOfType<Save_Selectable>();

            // Convert.ToBoolean accepts True or False in any letter case and throws
            // FormatException on other text. Each row keeps the length of the stored line.
            bool[][] selectbles = new bool[Data_Set[0].questions.Length][];
            for (int i = 0; i < AllQuestion_Number; i++)
            {
                string[] strs = Data_Set[0].questions[i].Selectables;
                selectbles[i] = new bool[strs.Length];
                for (int j = 0; j < strs.Length; j++)
                {
                    selectbles[i][j] = Convert.ToBoolean(strs[j]);
                }
            }
            save_Selectable.Start_Setting_Selectable(selectbles);

            bool[][] is_Right = new bool[Data_Set[0].questions.Length][];
            for (int i = 0; i < is_Right.Length; i++)
            {
                string[] strs = Data_Set[0].questions[i].Is_Rights;
                is_Right[i] = new bool[strs.Length];
                for (int j = 0; j < strs.Length; j++)
                {
                    is_Right[i][j] = Convert.ToBoolean(strs[j]);
                }
            }
            save_Selectable.Start_Setting_Answer(is_Right);


            textManager = FindObjectOfType<OptiontextManager>();

            string[][] texts = new string[AllQuestion_Number][];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = Data_Set[this_Setnumber].questions[i].Texts;
            }
            textManager.Start_Setting_Text(texts);


            questionNumber = FindObjectOfType<Manager_QuestionNumber>();
            questionNumber.Start_Set(Data_Set[this_Setnumber].Number_Of_Question);


            preview_Controller = FindObjectOfType<Preview_Controller>();
            preview_Controller.Preview(0);
            
            Select_SET select_SET = FindObjectOfType<Select_SET>();
            select_SET.SetUp();

        }
        /// <summary>
        /// Switches editing to another set. It records the index, then refreshes the question
        /// texts, dropdown, check marks, card texts and question count from that set, and shows
        /// question 0 again. It reuses the components found in Start_Set.
        /// </summary>
        public void Set(int set_number)
        {
            // Stored first, because Save_Selectable's toggles and Display_Outline look up the set
            // through this static index.
            this_Setnumber = set_number;

            string[] question_text = new string[Data_Set[set_number].questions.Length];
            for (int i = 0; i < question_text.Length; i++)
            {
                question_text[i] = Data_Set[set_number].questions[i].question_Text;
            }
            QuestionTextController question_text_controller = FindObjectOfType<QuestionTextController>();
            question_text_controller.Set_UP(question_text);

            string[][] image_path = new string[Data_Set[set_number].questions.Length][];
            for (int i = 0; i < image_path.Length; i++)
            {
                image_path[i] = Data_Set[set_number].questions[i].Image_Names;
            }
            dropdown.Set();

            save_Selectable.Set(this_Setnumber);

            string[][] texts = new string[AllQuestion_Number][];
            for (int i = 0; i < texts.Length; i++)
            {
                texts[i] = Data_Set[set_number].questions[i].Texts;
            }
            textManager.Start_Setting_Text(texts);

            questionNumber.Set_NumberofQuestion(Data_Set[set_number].Number_Of_Question);

            preview_Controller.Preview(0);
        }

        /// <summary>
        /// Returns the stored card array of one question for Path, Selectable, Is_Right or Text.
        /// Any other key, Question Text included, yields a new array of six nulls. Indices are not
        /// checked, so a set or question number out of range throws IndexOutOfRangeException.
        /// </summary>
        public static string[] Get_Line(int set_number, int question_number, string property)
        {
            string[] values = new string[6];

            switch (property)
            {
                case "Path" :
                    values = Data_Set[set_number].questions[question_number].Image_Names;
                    break;
                
                case "Selectable" :
                    values = Data_Set[set_number].questions[question_number].Selectables;
                    break;

                case "Is_Right" :
                    values = Data_Set[set_number].questions[question_number].Is_Rights;
                    break;

                case "Text" :
                    values = Data_Set[set_number].questions[question_number].Texts;
                    break;

                default :
                    break;
            }

            return values;
        }

        /// <summary>
        /// Writes one value into the chosen field, then saves every set to the file; card_number is
        /// ignored for Question Text. An unknown property changes nothing but still rewrites the
        /// file. Flags are stored as strings and read back with Convert.ToBoolean, so only true or
        /// false text, in any case, loads without error.
        /// </summary>
        public void Set_Value(string values, int set_number, int question_number, string property, int card_number)
        {
            switch (property)
            {
                case "Question Text" :
                    Data_Set[set_number].questions[question_number].question_Text = values;
                    break;

                case "Path" :
                    Data_Set[set_number].questions[question_number].Image_Names[card_number] = values;
                    break;

                case "Selectable" :
                    Data_Set[set_number].questions[question_number].Selectables[card_number] = values;
                    break;

                case "Is_Right" :
                    Data_Set[set_number].questions[question_number].Is_Rights[card_number] = values;
                    break;

                case "Text" :
                    Data_Set[set_number].questions[question_number].Texts[card_number] = values;
                    break;

                default :
                    break;
            }

            Save(Application.dataPath + path_SaveFile, Data_Set);
        }

        /// <summary>
        /// This is the header value, not the number of question blocks.
        /// </summary>
        public static int Get_QuestionNumber(int set_number)
        {
            return Data_Set[set_number].Number_Of_Question;
        }

        /// <summary>
        /// Changes only the header count and then rewrites the file; the question blocks stay as
        /// they are.
        /// </summary>
        public void Set_QuestionNumber(int value, int set_number)
        {
            Data_Set[set_number].Number_Of_Question = value;

            Save();
        }

        #endregion

        /// <summary>
        /// Text before the first '#' is ignored. In each set, the part before the first '@' is the
        /// header, and each later part is one question. Every line is dispatched on its first
        /// field, and unknown keys and blank lines are ignored, so line order inside a block does
        /// not matter.
        /// </summary>
        private Set[] Load_File(string path, string[] files_in_folder)
        {
            List<Set> set_List = new List<Set>();
            string text = "";

            using (StreamReader sr = new StreamReader(path))
            {
                text = sr.ReadToEnd();
            }

            // Blocks split on '#' and '@', lines on line breaks and fields on ','; question texts
            // and captions hold these characters escaped (Escape) and are read back by Unescape.
            string[] groups = text.Split('#');

            for (int i = 1; i < groups.Length; i++)
            {
                string[] elements = groups[i].Split('@');

                //グループ毎の問題数の初期化
                int question_Number = 10;
                // These defaults, 10 questions and 4 cards, hold when the header lacks those
                // lines.
                int card_number =4;

                foreach (string prop in elements[0].Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None))
                {
                    string[] values = prop.Split(',');
                    switch (values[0])
                    {
                        case "Number of Question" :
                            // int.Parse throws FormatException on a non-numeric value, and Start
                            // does not catch it.
                            question_Number = int.Parse(values[1]);
                            break;
                        
                        case "Number of Card" :
                            card_number = int.Parse(values[1]);
                            break;

                        default :
                            break;

                    }
                }

                List<Question> questions = new List<Question>();

                // Counts the Question Text lines across the set; the count is only logged.
                int sum_Questions = 0;
                for (int j = 1; j < elements.Length; j++)
                {
                    string question_Text = "";
                    // A line missing from a question block leaves a six-slot array of nulls for
                    // that field.
                    string[] image_Paths = new string[6];
                    string[] selectables = new string[6];
                    string[] is_Right = new string[6];
                    string[] texts = new string[6];

                    foreach (string prop in elements[j].Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None))
                    {
                        string[] values = prop.Split(',');
                        switch (values[0])
                        {
                            case "Question Text" :
                                question_Text =  Unescape(values[1]);
                                sum_Questions++;
                                break;
                            
                            case "Path" :
                                // The array takes the line's length, so a question can hold any
                                // number of cards; for example, Path,a.png,b.png gives two names.
                                image_Paths = new string[values.Length - 1];
                                for (int num = 1; num < values.Length; num++)
                                {
                                    // Names not present in the folder, other than "Null", are
                                    // replaced by the first media file, so a deleted file falls
                                    // back instead of failing later.
                                    if(Array.IndexOf(files_in_folder, values[num]) >= 0 || values[num] == "Null")
                                    {
                                        image_Paths[num - 1] = values[num];
                                    }else{
                                        image_Paths[num - 1] = files_in_folder[0];
                                    }
                                }
                                break;

                            case "Selectable" :
                                selectables = new string[values.Length - 1];
                                for (int num = 1; num < values.Length; num++)
                                {
                                    selectables[num - 1] = values[num];
                                }
                                break;

                            case "Is_Right" :
                                is_Right = new string[values.Length - 1];
                                for (int num = 1; num < values.Length; num++)
                                {
                                    is_Right[num - 1] = values[num];
                                }
                                break;

                            case "Text" :
                                texts = new string[values.Length - 1];
                                for (int num = 1; num < values.Length; num++)
                                {
                                    // Only question texts and card texts are unescaped; paths and
                                    // flags are taken raw.
                                    texts[num - 1] = Unescape(values[num]);
                                }
                                break;

                            default :
                                break;
                        }
                    }

                    questions.Add(new Question(question_Text, image_Paths, selectables, is_Right, texts));
                }

                set_List.Add(new Set(questions.ToArray(), question_Number, card_number));
                Debug.Log(sum_Questions);
            }

            
            return set_List.ToArray();
        }

        /// <summary>
        /// Writes every set in Data_Set to the save file in the layout Load_File reads, replacing
        /// the file's contents. Each set gets a '#' line and the two header lines, then each
        /// question gets an '@' line and its five keyed lines. Question texts and card texts are
        /// escaped; paths and flags are written as they are.
        /// </summary>
        public static void Save()
        {
            using (StreamWriter writer = new StreamWriter(Application.dataPath + path_SaveFile))
            {
                //プロパティを保存しないで、すべての値を書き出してしているので、
                //バグりそう。注意。
                for (int i = 0; i < Data_Set.Length; i++)
                {
                    writer.WriteLine("#");

                    writer.WriteLine("Number of Question," + Data_Set[i].Number_Of_Question.ToString());
                    writer.WriteLine("Number of Card," + Data_Set[i].Number_Of_Card.ToString());

                    for (int j = 0; j < Data_Set[i].questions.Length; j++)
                    {
                        writer.WriteLine("@");

                        writer.WriteLine("Question Text," + Escape(Data_Set[i].questions[j].question_Text));

                        string csvString_01 = "Path";
                        for (int n = 0; n < Data_Set[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_01 += ",";
                            csvString_01 += Data_Set[i].questions[j].Image_Names[n];
                        }
                        writer.WriteLine(csvString_01);

                        string csvString_02 = "Selectable";
                        // Selectable and Is_Right are written for as many cards as Image_Names
                        // holds, so both arrays must be at least that long.
                        for (int n = 0; n < Data_Set[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_02 += ",";
                            csvString_02 += Data_Set[i].questions[j].Selectables[n].ToString();
                        }
                        writer.WriteLine(csvString_02);

                        string csvString_03 = "Is_Right";
                        for (int n = 0; n < Data_Set[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_03 += ",";
                            csvString_03 += Data_Set[i].questions[j].Is_Rights[n].ToString();
                        }
                        writer.WriteLine(csvString_03);

                        string csvString_04 = "Text";
                        for (int n = 0; n < Data_Set[i].questions[j].Texts.Length; n++)
                        {
                            csvString_04 += ",";
                            csvString_04 += Escape(Data_Set[i].questions[j].Texts[n]);
                        }
                        writer.WriteLine(csvString_04);
                    }
                }
            }
        }

        /// <summary>
        /// Same layout as the static Save, but written for a given path and array. Set_Value calls
        /// it with the save file path and Data_Set.
        /// </summary>
        private void Save(string path, Set[] sets)
        {
            using (StreamWriter writer = new StreamWriter(path))
            {
                //プロパティを保存しないで、すべての値を書き出してしているので、
                //バグりそう。注意。
                for (int i = 0; i < sets.Length; i++)
                {
                    writer.WriteLine("#");

                    writer.WriteLine("Number of Question," + sets[i].Number_Of_Question.ToString());
                    writer.WriteLine("Number of Card," + sets[i].Number_Of_Card.ToString());

                    for (int j = 0; j < sets[i].questions.Length; j++)
                    {
                        writer.WriteLine("@");

                        writer.WriteLine("Question Text," + Escape(sets[i].questions[j].question_Text));

                        string csvString_01 = "Path";
                        for (int n = 0; n < sets[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_01 += ",";
                            csvString_01 += sets[i].questions[j].Image_Names[n];
                        }
                        writer.WriteLine(csvString_01);

                        string csvString_02 = "Selectable";
                        for (int n = 0; n < sets[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_02 += ",";
                            csvString_02 += sets[i].questions[j].Selectables[n].ToString();
                        }
                        writer.WriteLine(csvString_02);

                        string csvString_03 = "Is_Right";
                        for (int n = 0; n < sets[i].questions[j].Image_Names.Length; n++)
                        {
                            csvString_03 += ",";
                            csvString_03 += sets[i].questions[j].Is_Rights[n].ToString();
                        }
                        writer.WriteLine(csvString_03);

                        string csvString_04 = "Text";
                        for (int n = 0; n < sets[i].questions[j].Texts.Length; n++)
                        {
                            csvString_04 += ",";
                            csvString_04 += Escape(sets[i].questions[j].Texts[n]);
                        }
                        writer.WriteLine(csvString_04);
                    }
                }
            }
        }

        /// <summary>
        /// A text's backslashes, separators and line breaks as backslash pairs, so the text stays
        /// one field; a text without them is written as it is.
        /// </summary>
        private static string Escape(string text)
        {
            // Backslashes are doubled first, so the pairs added afterwards are not doubled again;
            // for example, a,b becomes a\cb. A null text stays null and is written as an empty
            // field.
            return text?.Replace("\\", "\\\\").Replace(",", "\\c").Replace("#", "\\h").Replace("@", "\\a").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>
        /// Turns Escape's pairs back into the characters they stand for.
        /// </summary>
        private static string Unescape(string field)
        {
            // Each code letter sits at the same index as the character it stands for, so c maps to
            // a comma. Matches are taken left to right without overlap, so an escaped backslash
            // followed by c gives back a backslash and a plain c, not a comma.
            const string codes = "\\chanr", chars = "\\,#@\n\r";
            return System.Text.RegularExpressions.Regex.Replace(field, @"\\[\\chanr]", m => chars[codes.IndexOf(m.Value[1])].ToString());
        }

        /// <summary>
        /// Collects full paths pattern by pattern in the order given, so png files come before jpg
        /// files and so on. The first entry, used as the fallback card, comes from the earliest
        /// pattern with a match.
        /// </summary>
        private string[] Get_Files(string folder_path, string[] file_types)
        {
            List<string> file_paths = new List<string>();

            foreach (string file_type in file_types)
            {
                file_paths.AddRange(Directory.GetFiles(folder_path, file_type));
            }

            return file_paths.ToArray();
        }
    }

}
