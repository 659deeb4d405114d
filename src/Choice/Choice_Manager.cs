/*
 * Edits a quiz set of ten questions stored as SaveFile<n>.csv, where each row holds four choice
 * card image paths, a question card path, four answer flags and the question text. Start lists the
 * image folder, restores the last set number into the set dropdown, and loads that file into
 * ImagePath_List. That array then fills the question text boxes, the dropdown options and the
 * Is_Right flags. Each UI handler changes one cell of ImagePath_List and rewrites the whole file
 * for the set in file_Num, while Update redraws every dropdown caption from ImagePath_List each
 * frame.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Choice
{
    public class Choice_Manager : MonoBehaviour
    {
        #region パブリック変数
        /// <summary>
        /// Zero-based set number, derived in Set_SaveFolderNum from the last two characters of the
        /// set dropdown caption; it picks which SaveFile&lt;n&gt;.csv every save method writes, and
        /// it is static so other scripts can read it.
        /// </summary>
        public static int file_Num { get; private set; } = 0;

        /// <summary>
        /// Dropdown k edits row k / 4, column k % 4 of ImagePath_List, so 40 dropdowns cover the
        /// four choice cards of each of ten questions.
        /// </summary>
        [SerializeField] private Dropdown[] CARD_dropdown = new Dropdown[40];   //4択カードを選択するプルダウンUIを格納する配列
        /// <summary>
        /// Dropdown k edits column 4, the question card, of row k.
        /// </summary>
        [SerializeField] private Dropdown[] Question_DropDown = new Dropdown[10];   //問題カードを選択するプルダウンUIを格納する配列
        [SerializeField] private Dropdown Save_Dropdown;    //保存先を選択するプルダウンUI

        /// <summary>
        /// Rebuilt by Get_AnswerData as ten arrays of four, and each flag is true only when the
        /// matching column 5 to 8 of its row holds exactly "TRUE".
        /// </summary>
        public bool[][] Is_Right { get; private set; } = new bool[10][];   //解答者がどちらのカードが正解かを把握するためのフラグ配列
        /// <summary>
        /// One row per question, as split from the CSV: columns 0-3 hold choice card paths, 4 the
        /// question card path, 5-8 "TRUE"/"FALSE" answer flags, and 9 the question text, with
        /// "NULL" meaning none. Loading a set replaces the whole array.
        /// </summary>
        private string[][] ImagePath_List = new string[10][];

        [SerializeField] private InputField[] Question_TextBox = new InputField[10];    //問題文テキストフォームを格納する配列
        private static string Image_Folder_Path = "/../YOUR_RESOURCES/Selection/";  //選択肢カードの画像ファイルが保存されているフォルダのパス
        private static string text_Folder_Path = "/../YOUR_RESOURCES/SaveData/";    //セーブデータが保存されているフォルダのパス

        #endregion

        #region プライベート変数
        private int question_Num;  //編集対象の問題番号
        private string[] ImagePath_Array;  //Imagesフォルダ内の画像ファイルのパス
        #endregion

        void Start()
        {
            // Loaded once here; Set_SaveFolderNum later hands this same array to Edit_Dropdown
            // each time a set is opened.
            ImagePath_Array = Get_ImageFiles(Application.dataPath + Image_Folder_Path);    //選択肢ファイルフォルダ内のファイルパスを取得
            // The set chosen last time is chosen again; Set_SaveFolderNum reads the caption.
            Save_Dropdown.value = BayatGames.SaveGameFree.SaveGame.Load<int>("File_Number", 0);    //ファイル番号（問題セット番号）をロード

            // Must follow the value assignment above and come before anything that reads
            // ImagePath_List, because this loads the rows and repopulates the dropdowns and text
            // boxes.
            Set_SaveFolderNum();    //指定したファイルを展開してデータを取得
            Set_QuestionNum(0);     //編集対象を指定

            Get_AnswerData();   //解答データを取得
        }

        void Update()
        {
            //選択肢カードのファイルパスを表示
            for (int num = 0; num < CARD_dropdown.Length; num++)
            {
                // Captions are overwritten every frame from the saved rows, so they show stored
                // file names rather than the option last clicked; for example dropdown 13 shows
                // row 3, column 1.
                CARD_dropdown[num].captionText.text = Path.GetFileName(ImagePath_List[num / 4][num % 4]);
            }

            //問題カードのファイルパスを表示
            for (int num = 0; num < Question_DropDown.Length; num++)
            {
                Question_DropDown[num].captionText.text = Path.GetFileName(ImagePath_List[num][4]);
            }
        }

        #region 指定した問題カードがどちらを正解とするかを記録（記録したデータをセーブデータに保存）
        /// <summary>
        /// 指定した問題カードがどちらを正解とするかを記録（記録したデータをセーブデータに保存）
        /// </summary>
        /// <param name="question_num">操作対象番号</param>
        /// <param name="num">カード番号</param>
        /// <param name="value">フラグ</param>
        public void Set_IsRight(int question_num, int num, bool value)
        {
            // question_num picks the row and num (0-3) the card; the flag is also written to
            // column 5 + num so the CSV and Is_Right stay in step.
            Is_Right[question_num][num] = value;

            if (value)
                ImagePath_List[question_num][5 + num] = "TRUE";
            else
                ImagePath_List[question_num][5 + num] = "FALSE";

            // The whole ten-row file for the current set is rewritten on every change.
            Save_TextData(ImagePath_List, Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv");
        }
        #endregion

        #region データファイルを読み込んで配列に格納する
        /// <summary>
        /// データファイルを読み込んで配列に格納する
        /// </summary>
        /// <param name="textData_path">読み込みたいファイルのパス</param>
        /// <returns>ファイルから読み込んだデータ</returns>
        private string[][] Load_TextData(string textData_path)
        {
            string[][] imagePath_Array = new string[10][];

            // The reader is closed even when a short file throws.
            using (StreamReader streamReader = new StreamReader(textData_path))
            {
                //10行分（備考行を除く）読み取る
                for (int i = 0; i < 10; i++)
                {
                    // A file with fewer than ten lines makes ReadLine return null and the Split
                    // throw; lines after the tenth, such as the note row, are never read.
                    string line = streamReader.ReadLine();
                    imagePath_Array[i] = line.Split(',');
                }

                streamReader.Close();
            }

            return imagePath_Array;
        }
        #endregion

        #region 問題文テキストに入力された内容を保存
        /// <summary>
        /// 問題文テキストに入力された内容を保存
        /// </summary>
        /// <param name="text">テキスト</param>
        public void Save_QuestionText(string text)
        {
            // Writes column 9 of the row chosen by Set_QuestionNum, then rewrites the file in the
            // same way Save_TextData does.
            ImagePath_List[question_Num][9] = text;

            //ファイルに保存
            StreamWriter streamWriter = new StreamWriter(new FileStream(Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv", FileMode.Create, FileAccess.Write));

            //10行分（備考行を除く）書き込む
            for (int num = 0; num < 10; num++)
            {
                streamWriter.WriteLine(string.Join(",", ImagePath_List[num]));
            }

            streamWriter.Flush();
            streamWriter.Close();
        }
        #endregion

        #region 画像ファイルのパスの配列をデータファイルに変換、保存
        /// <summary>
        /// 画像ファイルのパスの配列をデータファイルに変換、保存
        /// </summary>
        /// <param name="image_path_array">画像ファイルの配列</param>
        /// <param name="data_path">データファイルのパス</param>
        private void Save_TextData(string[][] image_path_array, string data_path)
        {
            //ファイルに保存
            StreamWriter streamWriter = new StreamWriter(new FileStream(data_path, FileMode.Create, FileAccess.Write));

            //10行分（備考行を除く）書き込む
            for (int num = 0; num < 10; num++)
            {
                // The FileMode.Create stream has already truncated the old file, so only these ten
                // rows remain; a cell that itself contains a comma would split into extra columns
                // on the next load.
                streamWriter.WriteLine(string.Join(",", image_path_array[num]));
            }

            streamWriter.Flush();
            streamWriter.Close();
        }
        #endregion

        #region Imagesフォルダ内の画像ファイルのパスを取得
        /// <summary>
        /// Imagesフォルダ内の画像ファイルのパスを取得
        /// </summary>
        /// <param name="folder_path">フォルダのパス</param>
        /// <returns>取得したファイルパス（配列）</returns>
        private string[] Get_ImageFiles(string folder_path)
        {
            // Files are gathered one pattern at a time, so the result is grouped by extension in
            // this order rather than sorted by name; a missing folder makes Directory.GetFiles
            // throw.
            List<string> paths = new List<string>();

            string[] image_Type = { "*.png", "*.jpg", "*.jpeg", "*.bmp" };
            foreach (var ext in image_Type)
            {
                paths.AddRange(Directory.GetFiles(folder_path, ext));
            }

            return paths.ToArray();
        }
        #endregion

        #region プルダウンの候補を編集
        /// <summary>
        /// プルダウンの候補を編集
        /// </summary>
        /// <param name="image_path_array">ファイルパスの配列</param>
        private void Edit_Dropdown(string[] image_path_array)
        {
            //ファイルパスをファイル名に変換
            for (int num = 0; num < image_path_array.Length; num++)
            {
                // This overwrites the caller's array, so after the first call ImagePath_Array
                // holds only file names and later calls see names, not full paths.
                image_path_array[num] = Path.GetFileName(image_path_array[num]);
            }

            // Every choice and question dropdown gets this same option list, so an option index
            // means the same file in each of them.
            List<string> dropDown_Texts = new List<string>(image_path_array);

            for (int i = 0; i < CARD_dropdown.Length; i++)
            {
                // Clearing first keeps options from piling up when another set is loaded.
                CARD_dropdown[i].ClearOptions();
                CARD_dropdown[i].AddOptions(dropDown_Texts);
                CARD_dropdown[i].RefreshShownValue();
            }

            for (int i = 0; i < Question_DropDown.Length; i++)
            {
                Question_DropDown[i].ClearOptions();
                Question_DropDown[i].AddOptions(dropDown_Texts);
                Question_DropDown[i].RefreshShownValue();
            }
        }
        #endregion

        #region プルダウンで選択した内容をセーブ
        /// <summary>
        /// プルダウンで選択した内容をセーブ
        /// </summary>
        public void Select_Dropdown(int dropdown_num)
        {
            //現在選択中の画像のパスを求める
            string selectedImagePath = Application.dataPath + Image_Folder_Path + CARD_dropdown[dropdown_num].captionText.text;

            // The caption text, not the option index, names the file, so the full path is rebuilt
            // from the image folder; for example dropdown 6 writes row 1, column 2.
            ImagePath_List[dropdown_num / 4][dropdown_num % 4] = selectedImagePath;

            Save_TextData(ImagePath_List, Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv");
        }
        #endregion

        #region プルダウンで選択した解答内容を取得
        /// <summary>
        /// プルダウンで選択した解答内容を取得
        /// </summary>
        /// <param name="question_num">操作対象番号</param>
        public void Select_Answer(int question_num)
        {
            string selectedAnswerPath = Application.dataPath +  Image_Folder_Path + Question_DropDown[question_num].captionText.text;
            // Column 4 holds this row's question card.
            ImagePath_List[question_num][4] = selectedAnswerPath;

            Save_TextData(ImagePath_List, Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv");
        }
        #endregion

        #region 編集対象を更新
        /// <summary>
        /// 編集対象を更新
        /// </summary>
        public void Set_QuestionNum(int value)
        {
            // Only Save_QuestionText reads this index.
            question_Num = value;
        }
        #endregion

        #region 指定した問題セット番号に対応するファイルを展開
        /// <summary>
        /// 指定した問題セット番号に対応するファイルを展開
        /// </summary>
        public void Set_SaveFolderNum()
        {
            string dropdown_text = Save_Dropdown.captionText.text;
            // A caption ending in "03" gives file_Num 2 and loads SaveFile2.csv; a caption shorter
            // than two characters, or one not ending in digits, throws before anything is loaded.
            file_Num = int.Parse(dropdown_text.Substring(dropdown_text.Length - 2)) - 1;

            //ファイルを展開
            ImagePath_List = Load_TextData(Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv");

            //問題文テキストにファイルに書かれている問題文を挿入
            for (int num = 0; num < Question_TextBox.Length; num++)
            {
                // Column 9 carries the question text, and the literal "NULL" marks an empty one.
                string images_path = ImagePath_List[num][9];

                //テキストが書かれていなかったら（NULL）、空欄にする
                if (images_path == "NULL")
                    Question_TextBox[num].text = null;

                else
                    Question_TextBox[num].text = images_path;
            }

            //各プルダウンの選択肢の変更
            Edit_Dropdown(ImagePath_Array);

            //解答者判別データを取得
            Get_AnswerData();

            //問題セット番号を記録
            BayatGames.SaveGameFree.SaveGame.Save<int>("File_Number", file_Num);
        }
        #endregion

        #region 問題文テキストの変更をファイルに保存
        /// <summary>
        /// 問題文テキストの変更をファイルに保存
        /// </summary>
        /// <param name="question_num">問題番号</param>
        public void Decision_Question_Text(int question_num)
        {
            Debug.Log(Question_TextBox[question_num].text);
            // Whatever the box holds is stored, so an empty box is written as an empty cell rather
            // than "NULL"; both come back as a blank box when reloaded.
            ImagePath_List[question_num][9] = Question_TextBox[question_num].text;
            Save_TextData(ImagePath_List, Application.dataPath + text_Folder_Path + "SaveFile" + file_Num + ".csv");
        }
        #endregion

        #region セーブデータから解答データを取得
        /// <summary>
        /// セーブデータから解答データを取得
        /// </summary>
        private void Get_AnswerData()
        {
            //初期化
            for (int i = 0; i < Is_Right.Length; i++) Is_Right[i] = new bool[4];

            //取得
            for (int q_num = 0; q_num < Is_Right.Length; q_num++)
            {
                // Only columns 5 to 8 are read, and any value other than exactly "TRUE", including
                // "true", counts as false.
                for (int b_num = 0; b_num < Is_Right[q_num].Length; b_num++)
                {
                    if (ImagePath_List[q_num][b_num + 5] == "TRUE")
                    {
                        Is_Right[q_num][b_num] = true;
                    } else
                    {
                        Is_Right[q_num][b_num] = false;
                    }
                }
            }
        }
        #endregion

        #region 対象ファイルをTexture2D化して返す
        /// <summary>
        /// 対象ファイルをTexture2D化して返す
        /// </summary>
        /// <param name="image_path">ファイルパス</param>
        /// <returns>取得したファイル</returns>
        private Texture2D Get_Image(string image_path)
        {
            byte[] image_data;
            // The 1x1 texture is a placeholder: LoadImage resizes it to the decoded image, and the
            // BMP branch replaces it outright.
            Texture2D get_Image = new Texture2D(1, 1);

            //.bmp形式ならBMPLoaderを使用
            if (image_path.Substring(image_path.Length - 3) == "bmp")
            {
                // Only the last three characters are compared, case-sensitively, so ".bmp" goes to
                // BMPLoader while ".BMP", ".jpeg" and ".png" fall to LoadImage.
                image_data = System.IO.File.ReadAllBytes(image_path);
                get_Image = new B83.Image.BMP.BMPLoader().LoadBMP(image_data).ToTexture2D();
            }

            else
            {
                image_data = ReadFile(image_path);

                get_Image.LoadImage(image_data);
            }

            return get_Image;
        }
        #endregion

        #region Byte列化
        /// <summary>
        /// Byte列化
        /// </summary>
        /// <param name="path">ファイル名を含んだ絶対パス</param>
        /// <returns>Byte列</returns>
        byte[] ReadFile(string path)
        {
            // FileStreamでファイルを開く
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

            // バッファを全バイト数にて作成し読み込む
            BinaryReader br = new BinaryReader(fileStream);
            // The length is cast to int, and the whole file is read into one buffer in a single
            // call.
            byte[] buffer = br.ReadBytes((int)fileStream.Length);

            br.Close();

            return buffer;
        }
        #endregion
    }
}
