/*
 * Fills every card dropdown under the question panel with the media files found in the selection
 * folder, and writes each change back to the saved set. Start_Set scans the folder and sorts the
 * files into images, movies and audio. It builds one option list in that order, ending with a
 * "Null" entry, and selects in each dropdown the file name stored for the current set. A later
 * change in a dropdown reaches Select_OptionDropdown, which saves the shown name and asks the
 * Preview_Controller to redraw that question. Start must have run before any change event, since
 * it fetches save_Process.
 */
using Choice;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


namespace Choice
{
    /// <summary>
    /// Manegement dropdown that is card's setting.
    /// </summary>
    public class Dropdown_Option : MonoBehaviour
    {
        //AudioClip Setting
        //スモール
        [SerializeField]
        private AudioClip Small_SE;
        //メジャー
        [SerializeField]
        private AudioClip Major_SE;

        /// <summary>
        /// This is a separate source from the one fetched in Start; Select_OptionDropdown plays
        /// Small_SE through this one.
        /// </summary>
        [SerializeField] private AudioSource SE_AudioSouce;

        /// <summary>
        /// All file path
        /// </summary>
        private string[] Array_AllPath;

        /// <summary>
        /// All selectable image file path
        /// </summary>
        private string[] Array_Imagename;

        /// <summary>
        /// All selectable movie file path
        /// </summary>
        private string[] Array_MovieName;
        /// <summary>
        /// All selectable auido file path
        /// </summary>
        private string[] Array_AudioName;
        /// <summary>
        /// Card setting dropdown
        /// </summary>
        [SerializeField] private Dropdown[][] option_Dropdown;
        /// <summary>
        /// Question panel
        /// </summary>
        [SerializeField]
        private GameObject Parent_Panel;
        /// <summary>
        /// Picture for dropddown
        /// </summary>
        private Sprite[] Folder_Sprites;


        /// <summary>
        /// This is found at the end of Start_Set, so Select_OptionDropdown can only redraw the
        /// preview once Start_Set has finished.
        /// </summary>
        private Preview_Controller preview;
        private AudioSource audioSource;
        /// <summary>
        /// Fetched in Start; every dropdown change saves through it.
        /// </summary>
        private Save_Process_Class save_Process;

        /// <summary>
        /// Dropdown setting icon
        /// </summary>
        [SerializeField] private Sprite Movie_Icon;
        /// <summary>
        /// Dropdown setting icon
        /// </summary>
        [SerializeField] private Sprite Audio_Icon;

        /// <summary>
        /// Folder path for change image.
        /// Using Dropdown future's.
        /// </summary>
        private static string ImageFolder_Path = "/../YOUR_RESOURCES/Selection/";

        /// <summary>
        /// Ten Element entries, each default-valued until assigned.
        /// </summary>
        private Element[] Question_Chunk = new Element[10];

        /// <summary>
        /// 現在参照している問題番号
        /// </summary>
        public int file_Number
        {
            get;set;
        }

        //正誤判定
        public bool[][] Is_Right
        {
            // The outer array has ten slots, and each inner array stays null until it is assigned.
            get;private set;
        } = new bool[10][];

        private void Awake()
        {
        }
        void Start()
        {
            save_Process = FindObjectOfType<Save_Process_Class>();
            audioSource = GetComponent<AudioSource>();
        }

        #region StartSetting
        //Setting Option
        public void Start_Set(string[][] value)
        {
            // Lists every file in the selection folder, under the application's data folder, that
            // matches one of the media patterns. The folder must exist, since Directory.GetFiles
            // throws otherwise.
            string[] file_Paths = Get_Files
                (Application.dataPath + ImageFolder_Path, new string[] { "*.png", "*.jpg", "*.jpeg", "*.bmp", "*.mp4","*.mov","*.mp3", "*.ogg", "*.wav", "*.aiff", "*.aif" });
            // Splits the list by exact extension, so a file with an upper-case extension such as
            // ".PNG" matches none of these lists and never becomes an option.
            string[] movie_each_path  = Get_Path(file_Paths, new string[] { ".mp4",".mov" });
            string[] image_each_path = Get_Path(file_Paths, new string[] { ".png", ".jpg", ".jpeg", ".bmp" });
            string[] audio_each_path = Get_Path(file_Paths, new string[] {".mp3", ".ogg", ".wav", ".aiff", ".aif" });

            #region Set MovieName
            //Set Path For Image
            Array_Imagename = new string[image_each_path.Length];
            for (int i = 0; i < image_each_path.Length; ++i)
            {
                // Only the file name is kept, because the saved data refers to files by name;
                // Set_Texture later joins it back onto the folder path.
                Array_Imagename[i] = Path.GetFileName(image_each_path[i]);
            }

            //Set Path For Movie
            Array_MovieName = new string[movie_each_path.Length];
            for (int i = 0; i < movie_each_path.Length; ++i)
            {
                Array_MovieName[i] = Path.GetFileName(movie_each_path[i]);
            }
            //Set Path For Audio
            Array_AudioName = new string[audio_each_path.Length];
            for(int i = 0; i < audio_each_path.Length; i++)
            {
                Array_AudioName[i] = Path.GetFileName(audio_each_path[i]);
            }

            // The order built here (images, movies, audio, then "Null") is the order
            // Edit_Dropdown_Option gives the options, so an index into Array_AllPath is also a
            // dropdown value. Example: with 3 images, 1 movie and 2 audio files, "Null" sits at
            // index 6 and is the seventh option.
            List<string> Add_Array = new List<string>(Array_Imagename);
            Add_Array.AddRange(Array_MovieName);
            Add_Array.AddRange(Array_AudioName);
            Add_Array.Add("Null");
            Array_AllPath = Add_Array.ToArray();
            #endregion
            // Produces one sprite per image path, in the same order as Array_Imagename.
            Folder_Sprites = Get_Images(image_each_path);

            //Setting Dropdown
            int count_card = Parent_Panel.transform.childCount;
            QuestionPanelCotroller[] pane = new QuestionPanelCotroller[count_card];
            option_Dropdown = new Dropdown[count_card][];
            for (int i = 0; i < count_card; ++i)
            {
                // Each child of Parent_Panel must carry a QuestionPanelCotroller, and its
                // Dropdowns_Card array becomes that question's row of dropdowns, so rows may
                // differ in length.
                pane[i] = Parent_Panel.transform.GetChild(i).GetComponent<QuestionPanelCotroller>();
                option_Dropdown[i] = pane[i].Dropdowns_Card;
            }

            //自動登録しているスクリプトを実行
            Edit_Dropdown_Option();

            #region Set_ImageName
            //最初の初期化
            for (int question_num = 0; question_num < option_Dropdown.Length; ++question_num)
            {
                for (int card_num = 0; card_num < option_Dropdown[question_num].Length; ++card_num)
                {
                    //Dropdownの元素を決定

                    //NullがArray_Imagenameに含まれているか、その参照位置番目を取り出す
                    string Target_Element = Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[question_num].Image_Names[card_num];
                    // IndexOf gives the saved name's position among the listed files, or -1 when
                    // the name is not there, for example when that file is no longer in the
                    // folder. The saved data needs a question for each panel and a name for each
                    // card dropdown.
                    int file_value = System.Array.IndexOf(Array_AllPath, Target_Element);

                    // Values are set before any listener is attached, so loading the saved names
                    // neither saves them back nor refreshes the preview.
                    option_Dropdown[question_num][card_num].value = file_value;
                }
            }
            #endregion
            //EventSetting

            for (int i = 0; i < option_Dropdown.Length; ++i)
            {
                for (int n = 0; n < option_Dropdown[i].Length; ++n)
                {
                    // The lambda captures copies of the loop counters; without them it would see
                    // the counters' final values once the loops end.
                    int question = i;
                    int card = n;
                    // The new index is ignored, because Select_OptionDropdown reads the caption
                    // text instead.
                    option_Dropdown[i][n].onValueChanged.AddListener((int a) => Select_OptionDropdown(question, card));
                }
            }


            preview = FindObjectOfType<Preview_Controller>();
            // Shows question 0 once all dropdowns are filled and wired.
            preview.Application(0);
        }
        #endregion

        #region SettingInput

        /// <summary>
        /// Setting
        /// </summary>
        public void Set()
        {
            // Reselects every dropdown from the names stored for the current set. It needs
            // Start_Set to have run first, since option_Dropdown and Array_AllPath are built
            // there.
            for (int question_num = 0; question_num < option_Dropdown.Length; ++question_num)
            {
                for (int card_num = 0; card_num < option_Dropdown[question_num].Length; ++card_num)
                {
                    //Dropdownの元素を決定

                    //NullがArray_Imagenameに含まれているか、その参照位置番目を取り出す
                    string Target_Element = Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[question_num].Image_Names[card_num];
                    int file_value = System.Array.IndexOf(Array_AllPath, Target_Element);

                    //dropdownの数値が書き換わったときに処理
                    int question = question_num;
                    int card = card_num;
                    // Listeners are removed first so that assigning the value does not save it
                    // back. They are then added again, which also keeps repeated calls from
                    // stacking handlers.
                    option_Dropdown[question_num][card_num].onValueChanged.RemoveAllListeners();
                    option_Dropdown[question_num][card_num].value = file_value;
                    option_Dropdown[question_num][card_num].onValueChanged.AddListener((int a)=>Select_OptionDropdown(question, card));
                }
            }
        }

        #endregion

        // Update is called once per frame
        void Update()
        {
           
        }

        #region Picture or Movieの形を変換
        /// <summary>
        /// Acquisition an image at a folder
        /// </summary>
        /// <param name="paths"></param>
        private Sprite[] Get_Images(string[] paths)
        {
            // Builds one sprite per path, in order. A name ending in "bmp" is decoded by the BMP
            // loader. Any other file is read whole and passed to ImageConversion.LoadImage, which
            // replaces the size and contents of the 1x1 placeholder texture.
            List<Sprite> sprites = new List<Sprite>();

            for (int i = 0; i < paths.Length; i++)
            {
                byte[] byte_Array;

                Texture2D texture2D = new Texture2D(1, 1);
                if (paths[i].Substring(paths[i].Length - 3) == "bmp")
                {
                    byte_Array = File.ReadAllBytes(paths[i]);
                    texture2D = new B83.Image.BMP.BMPLoader().LoadBMP(byte_Array).ToTexture2D();
                }
                else
                {
                    byte_Array = ReadFile(paths[i]);
                    ImageConversion.LoadImage(texture2D, byte_Array);
                }

                // The sprite covers the whole texture, with its pivot at the bottom-left corner
                // (Vector2.zero).
                Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
                sprites.Add(sprite);
            }
            return sprites.ToArray();
        }
        #endregion

        #region Edit Dropdown
        private byte[] ReadFile(string path)
        {
            // Reads the whole file into memory in one call; the length is cast to int, so a file
            // must stay below int.MaxValue bytes.
            BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
            byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();

            return result;
        }

        /// <summary>
        /// Dropdownの形を変換させるコード
        /// </summary>
        private void Edit_Dropdown_Option()
        {
            //扱うのが面倒なので、コードにして設ける。別にできると思うが・・・
            var op = new List<Dropdown.OptionData>();
            // Folder_Sprites and Array_Imagename come from the same image paths and have the same
            // length, so each name is paired with its own picture.
            for (int i = 0; i < Folder_Sprites.Length; ++i)
            {
                Dropdown.OptionData data = new Dropdown.OptionData(Array_Imagename[i], Folder_Sprites[i]);
                op.Add(data);
            }
            for (int i = 0; i < Array_MovieName.Length; ++i)
            {
                // Movies and audio files have no picture of their own and share the serialized
                // icons.
                Dropdown.OptionData data = new Dropdown.OptionData(Array_MovieName[i], Movie_Icon);
                op.Add(data);
            }

            for (int i = 0; i < Array_AudioName.Length; ++i)
            {
                Dropdown.OptionData data = new Dropdown.OptionData(Array_AudioName[i], Audio_Icon);
                op.Add(data);
            }

            for (int i = 0; i < option_Dropdown.Length; i++)
            {
                for (int n = 0; n < option_Dropdown[i].Length; ++n)
                {
                    // Each dropdown is cleared and given the options, then a "Null" entry is
                    // appended so that its last option matches the last slot of Array_AllPath.
                    option_Dropdown[i][n].ClearOptions();
                    option_Dropdown[i][n].AddOptions(op);
                    option_Dropdown[i][n].options.Add(new Dropdown.OptionData() { text = "Null" });
                    // Updates the caption to the option at the current value, now that the list
                    // has been replaced.
                    option_Dropdown[i][n].RefreshShownValue();
                }
            }
        }
        #endregion


        /// <summary>
        /// 指定したフォルダにある複数のファイルを纏めて配列にする、ある型式のみ出せる。
        /// </summary>
        /// <param name="file_types">対象のファイル型式、例:"*.png", "*.jpg", "*.jpeg"</param>
        /// <returns></returns>
        private string[] Get_Files(string folder_path, string[] file_types)
        {
            List<string> paths = new List<string>();

            foreach (var element in file_types)
            {
                // Patterns are matched one at a time, so the result is grouped by extension in the
                // order of file_types.
                paths.AddRange(Directory.GetFiles(folder_path, element));
            }
            // On Windows "*.aif" also matches ".aiff" files, which "*.aiff" has listed already.
            return paths.Distinct().ToArray();
        }

        /// <summary>
        /// 指定した型式以外のパスを削除する。
        /// </summary>
        /// <param name="values"></param>
        /// <param name="file_types"></param>
        /// <returns></returns>
        private string[] Get_Path(string[] values, string[] file_types)
        {
            List<string> match_Path = new List<string>();

            for (int i = 0; i < values.Length; ++i)
            {
                // GetExtension keeps the leading dot, which is why the lists hold ".png" and not
                // "png".
                if (file_types.Contains(System.IO.Path.GetExtension(values[i])))
                {
                    match_Path.Add(values[i]);
                }
            }
            return match_Path.ToArray();
        }


        #region DropdownChange_Image or Movie
        /// <summary>
        /// カードのDropdownが変更された処理
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void Select_OptionDropdown(int x,int y)
        {
            string[] audio_type = new string[] { ".mp3", ".ogg", ".wav", ".aiff", ".aif" };

            // Saves the caption text, which is the chosen file name or "Null", for card y of
            // question x under Propertys[0]. Set_Texture reads the same property, and question x
            // is then redrawn.
            save_Process.Set_Value(option_Dropdown[x][y].captionText.text, Save_Process_Class.this_Setnumber, x, Save_Process_Class.Propertys[0], y);
            preview.Application(x);

            SE_AudioSouce.PlayOneShot(Small_SE);
        }

        /// <summary>
        /// Waits one frame, then takes the clip from the file request and plays it on the
        /// AudioSource fetched in Start.
        /// </summary>
        private IEnumerator Audio_Coroutine(string path)
        {
            using (WWW www = new WWW("file:///" + path))
            {
                yield return null;
                audioSource.clip = www.GetAudioClip(true, true);
                audioSource.Play();
            }
        }
        #endregion

        /// <summary>
        /// A plain value holder. The constructor copies each argument into its field, and the array
        /// fields keep references to the caller's arrays.
        /// </summary>
        public struct Element
        {
            public string[] Path_Option;
            public string Path_Answer;
            public bool[] Option_Correctness;
            public string Question_Text;

            public Element(string[] paths_option, string path_answer, bool[] correctness_option, string text_question)
            {
                Path_Option = paths_option;
                Path_Answer = path_answer;
                Option_Correctness = correctness_option;
                this.Question_Text = text_question;
            }
        }
    }
}
