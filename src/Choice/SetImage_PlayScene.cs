/*
 * Shows one question of the current set on six cards and resets that question's answer record.
 * Start reads, for the set in PlaySetManager.Play_Set, each question's card file names from
 * Save_Process_Class, finds each card's components, and calls Set_Question for question index 0.
 * Set_Question picks a display for each card from its file extension: an image becomes a texture,
 * a video plays through Play_Movie, audio shows Audio_Texture, and anything else hides the card.
 * It then pushes the question text, card flags and card count, takes a screenshot, and resets the
 * Answer_Result_Display entry. Question_Number is one-based and every array index is
 * Question_Number-1. Set_Cardproperty calls back into Set_IsRightCard while flags are pushed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;
using UnityEngine.SceneManagement;
using B83.Image.BMP;
using BayatGames.SaveGameFree;

namespace Choice{
    public class SetImage_PlayScene : MonoBehaviour
    {
        [SerializeField]
        private GameObject[] card_Parents = new GameObject[6];
        //当たりとして表示する画像表示するカード、ハズレカード
        private GameObject[] CARDs;

        /// <summary>
        /// The path is appended to Application.dataPath, so the leading "/.." points at a folder
        /// beside the data folder.
        /// </summary>
        private string Image_Path = "/../YOUR_RESOURCES/Selection/";
        [SerializeField]
        private Texture Audio_Texture;//音声にのみ使われる、画像にするためのTexture

        private Judge_Right[] judge_Right;
        private SetTexture[] setTextures;
        private RawImage[] rawImages;
        private VideoPlayer[] player_Option;
        private AudioSource[] audio_Option;

        private SetText setText;
        private Set_Cardproperty set_Cardproperty;
        private AudioSource audio_SE;
        [SerializeField]
        private AudioClip se_SceneMove;
        
        //何セット目になっているか、1から
        public int Question_Number { get; set; } = 1;
        public int Number_of_Question {get; private set;}

        //何セット目かで回答の中身が変わる(現在は10セット)
        private string[][] ImagePath_List = new string[10][];

        private Set[] All_List;

        [SerializeField]
        private TextMeshProUGUI Text_SetQuestion;

        private Set_CardNumber set_CardNumber;   

        /// <summary>
        /// Writing this property also persists the flag through SaveGame. Writing the backing field
        /// directly, as Start does, does not persist it.
        /// </summary>
        private bool ISDisplay_QuestionText{
            get{return isDisplay_QuestionText;}
            set{
                isDisplay_QuestionText = value;
                SaveGame.Save<bool>("IsDisplay_QuestionText",isDisplay_QuestionText);
            }
        }

        [SerializeField]
        private TextMeshProUGUI Question_Text;

        [SerializeField]
        private Button HideQuestion_Button;

        private Image icon_HideQuestionText;

        private GameObject QuestionCard;

        private bool isDisplay_QuestionText = false;

        [SerializeField]
        private GameObject gazeView_Object;

        [SerializeField]
        private Canvas test_canvas;

        // Start is called before the first frame update
        void Start()
        {
            QuestionCard = Question_Text.transform.parent.gameObject;

            icon_HideQuestionText = HideQuestion_Button.transform.GetChild(0).GetComponent<Image>();

            HideQuestion_Button.onClick.AddListener(()=>{
                ISDisplay_QuestionText = !ISDisplay_QuestionText;
                Set_QuestionTextActive(ISDisplay_QuestionText);
            });
            // The load defaults to true when nothing is saved, and it sets the field rather than
            // the property so that loading does not write the value back.
            isDisplay_QuestionText = SaveGame.Load<bool>("IsDisplay_QuestionText",true);

            Set_QuestionTextActive(ISDisplay_QuestionText);

            set_CardNumber = FindObjectOfType<Set_CardNumber>();

            int Parents_Length = card_Parents.Length;

            //大きさを選択肢の数に合わせる
            CARDs = new GameObject[Parents_Length];

            //末端であるImageをCardsに保存する
            for(int i=0;i<Parents_Length;i++){
                // Child 1 of each parent is the card that carries RawImage, SetTexture,
                // Judge_Right, VideoPlayer and AudioSource. Set_Cardproperty reaches Judge_Right
                // through the same child index.
                CARDs[i] = card_Parents[i].transform.GetChild(1).gameObject;
            }

            //問題画像上部のテキストの初期化
            Change_SetQuestionText();

            setText = FindObjectOfType<SetText>();
            set_Cardproperty = FindObjectOfType<Set_Cardproperty>();

            
            //全セットの設定データ
            All_List = Save_Process_Class.Data_Set;


            //ここでパス情報を配列に格納
            for(int i=0;i<ImagePath_List.Length;i++){
                // Row i holds the file names of question i in the current set, one per card.
                // Set_Question indexes a row as [question][card].
                ImagePath_List[i] = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[0]);
            }

            Number_of_Question = Save_Process_Class.Get_QuestionNumber(PlaySetManager.Play_Set);

            // The array is sized to the set's question count, so any index passed to Set_Question
            // must be below Number_of_Question.
            Answer_Result_Display.question_Chunks = new Question_Chunk[Number_of_Question];

            rawImages = new RawImage[CARDs.Length];
            setTextures = new SetTexture[CARDs.Length];
            judge_Right = new Judge_Right[CARDs.Length];
            
            player_Option = new VideoPlayer[CARDs.Length];
            audio_Option = new AudioSource[CARDs.Length];
            for(int i=0;i<CARDs.Length;i++){
                judge_Right[i] = CARDs[i].GetComponent<Judge_Right>();

                //判別用配列に画像パスの情報を格納
                judge_Right[i].Image_Path = Application.dataPath+Image_Path+ImagePath_List[Question_Number-1][i];

                rawImages[i] = CARDs[i].GetComponent<RawImage>();
                
                setTextures[i] = CARDs[i].GetComponent<SetTexture>();
                player_Option[i] = CARDs[i].GetComponent<VideoPlayer>();

                audio_Option[i] = CARDs[i].GetComponent<AudioSource>();
            }
                
            
            //SEように使うAudioSource
            audio_SE = GameObject.Find("SEAudio").GetComponent<AudioSource>();
            //Q1の情報で始めるからindexは固定でOK
            Set_Question(Question_Number-1);
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Rereads the paths for the current Play_Set and refreshes the card components, then shows
        /// the question at Question_Number-1. The video and audio components kept from Start are
        /// reused.
        /// </summary>
        public void Play(){
            //ここでパス情報を配列に格納
            for(int i=0;i<ImagePath_List.Length;i++){
                ImagePath_List[i] = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[0]);
            }
            for(int i=0;i<CARDs.Length;i++){
                judge_Right[i] = CARDs[i].GetComponent<Judge_Right>();

                //判別用配列に画像パスの情報を格納
                judge_Right[i].Image_Path = Application.dataPath+Image_Path+ImagePath_List[Question_Number-1][i];

                rawImages[i] = CARDs[i].GetComponent<RawImage>();
                
                setTextures[i] = CARDs[i].GetComponent<SetTexture>();
            }
            Set_Question(Question_Number-1);
        }

        //セット数を元に問題を出題する、数値を受けるのはStartからOnClick
        public void Set_Question(int number){
            //拡張子でファイルの種類を判定する
            string[] JudgeExtentions_Image = new string[]{".png",".jpeg",".jpg",".bmp"};
            string[] JudgeExtentions_Movie = new string[]{".mov",".mp4"};
            string[] JudgeExtentions_Audio = new string[]{".mp3",".ogg",".wav",".aiff",".aif"};

            setText.Set_Text(number);
            //セット数に合わせて画像を取り込み
            for(int i=0;i<CARDs.Length;i++){
                // number is zero-based and i is the card index, so question 2, card 4 reads
                // ImagePath_List[2][4].
                string Display_path = Application.dataPath+Image_Path+ImagePath_List[number][i];

                judge_Right[i].Image_Path = Display_path;

                // Path.GetExtension keeps the dot and the original case, so "a.PNG" matches no
                // list and its card is hidden.
                if(JudgeExtentions_Image.Contains(Path.GetExtension(Display_path))){
                    setTextures[i].SetToRawimage(Get_Image(Display_path));
                    
                }else if(JudgeExtentions_Movie.Contains(Path.GetExtension(Display_path))){
                    // The coroutine is given the one-based Question_Number. It keeps playing only
                    // while that number is unchanged, so moving to another question stops older
                    // videos.
                    StartCoroutine(Play_Movie(Display_path,player_Option[i],rawImages[i],audio_Option[i],Question_Number,setTextures[i]));

                }else if(JudgeExtentions_Audio.Contains(Path.GetExtension(Display_path))){
                    //音声の場合は、仮のオーディオの画像を使う

                    setTextures[i].SetToRawimage(Audio_Texture);

                }else{
                    //ファイルの拡張子が演習に対応していないものの場合、カードを非表示にする
                    card_Parents[i].SetActive(false);
                }
            }
            // The question text comes from All_List for the current set at the same zero-based
            // index.
            Question_Text.text = All_List[PlaySetManager.Play_Set].questions[number].question_Text;
            //正解不正解情報を配列に格納
            set_Cardproperty.Set_Property(number);

            set_CardNumber.Set(All_List[PlaySetManager.Play_Set].Number_Of_Card);
            // The file name carries the zero-based index, so question index 2 writes
            // "Selection_Capture2.PNG" into StreamingAssets.
            ScreenCapture.CaptureScreenshot(Application.streamingAssetsPath+"\\Selection_Capture"+number.ToString()+".PNG");

            // The chunk is reset: no right answer yet, zero answers, and the same instant as start
            // and end time.
            Answer_Result_Display.question_Chunks[number].is_Get_Answer_Right = false;
            Answer_Result_Display.question_Chunks[number].answer_Count = 0;
            
            Answer_Result_Display.question_Chunks[number].start_Time = DateTime.Now;
            Answer_Result_Display.question_Chunks[number].end_Time = DateTime.Now;
            
            //シーン移動した時のdestroy処理
            Destroy(GameObject.Find("destroy_obj"));
            GameObject gazeView = Instantiate(gazeView_Object);
            gazeView.name = "destroy_obj";
        }

        //テクスチャをbyteに変換、ファイル形式はpngに対応、他の拡張式も多分可能
        private byte[] Read_Png_File(string fullpath){
            // The whole file is read at once, and its length is cast to int for ReadBytes. Closing
            // the reader also closes the stream.
            FileStream fs = new FileStream(fullpath,FileMode.Open,FileAccess.Read);
            BinaryReader bin = new BinaryReader(fs);
            byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();
            return result;
        }

        //正解のカードの画像とテキストを回答結果に記録する
        public void Set_IsRightCard(int question_number, int card_number){
            // The new texture matches the source size; Graphics.ConvertTexture converts the
            // source's format (a BMP's or a video frame's) to its own.
            Answer_Result_Display.question_Chunks[question_number].answer_Card = new Texture2D(rawImages[card_number].texture.width,rawImages[card_number].texture.height);
            Graphics.ConvertTexture(rawImages[card_number].texture,Answer_Result_Display.question_Chunks[question_number].answer_Card);
            Answer_Result_Display.question_Chunks[question_number].answer_Text = setText.Get_Text(card_number);
        }

        //動画を流すコルーチン
        //player = 流す動画与えるVideoPlayer, rawImage = 表示するImage, audio = 音声を流すAudioSource
        //number = 開始時の問題番号 ※動画が流れるのは此の数値と現在の問題番号が同じの時
        IEnumerator Play_Movie(string path,VideoPlayer player, RawImage rawImage, AudioSource audio, int number, SetTexture set_texture){
            player.url = "file://" + path;

            //VideoPlayerのAudioを流すための処理
            player.EnableAudioTrack(0,true);
            player.SetTargetAudioSource(0,audio);

            player.Play();

            bool is_first = true;

            // number is the one-based question number captured when the coroutine started; the
            // coroutine ends on the frame after Question_Number changes.
            while(number==Question_Number){
                 //初回、音声のみの動画の場合ロード終了が分からないため、テクスチャが取得できたflameから動作するように調整
                if(is_first && player.texture!=null){
                    set_texture.SetToRawimage(player.texture);
                    is_first = false;
                }
                // The texture is reassigned every frame to track the player's current output.
                rawImage.texture = player.texture;
                yield return null;
            }
            player.Stop();
        }

        //"Selection_Setting-Name.txt"の正答情報をstring[][]に落とし込む
        //文字列でのboolのためbool型での値はアクセスできない
        private string[][] Load_TextData(string textData_path){
            // Each line is split on commas with no trimming, so "a, b" yields "a" and " b", and an
            // empty line yields one empty string.
            List<string[]> strings_lists = new List<string[]>();
            using (StreamReader sr = new StreamReader(textData_path))
            {
                while (sr.EndOfStream == false)
                {
                    string line = sr.ReadLine();
                    strings_lists.Add(line.Split(','));
                }
            }
            return strings_lists.ToArray();
        }


        //''Selection_Setting-Name.txt''の値をstring[]で返す処理
        public string[] Get_Line(int set_number, int question_number,string property){
            // An unmatched property returns this fresh array of six nulls. Matched cases return
            // the array held in All_List itself, so writing into the result changes that data.
            string[] Get_datas = new string[6];
            switch(property){
                case "Path":
                    Get_datas = All_List[set_number].questions[question_number].Image_Names;
                    break;
                case "Selectable":
                    Get_datas = All_List[set_number].questions[question_number].Selectables;
                    break;
                case "Is_Right":
                    Get_datas = All_List[set_number].questions[question_number].Is_Rights;
                    break;
                case "Text":
                    Get_datas = All_List[set_number].questions[question_number].Texts;
                    break;
            }
            return Get_datas;
        }

        //パス情報を元に画像を読み込み、Texture2Dにして返す
        private Texture2D Get_Image(string image_path){
            byte[] texData;

            // The 1x1 size is a placeholder; LoadImage replaces both size and contents.
            Texture2D texture = new Texture2D(1,1);//ロード先、仮でサイズ小さくしてるけどロードの時に勝手に調整してくれるんで問題なしYO
        
            //bmpのみ別処理
            if(image_path.Substring(image_path.Length-3) == "bmp"){
                texData = System.IO.File.ReadAllBytes(image_path);
                var image = new BMPLoader().LoadBMP(texData);
                texture = image.ToTexture2D();//Texture2D(ARGB32)

            }else{
                texData = ReadFile(image_path);
                texture.LoadImage(texData);//Texture2D(RGBA32)
            }
            return texture;
        }

        //バイナリをbyte[]に変換して返す
        private byte[] ReadFile(string path){
            // This is the same whole-file read as Read_Png_File.
            FileStream fs = new FileStream(path,FileMode.Open,FileAccess.Read);
            BinaryReader bin = new BinaryReader(fs);
            byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();
            fs.Close();

            return result;
        }

        //効果音を流し終えてから指定したセットでシーンを移動する
        private IEnumerator MoveScene(AudioClip se,int set_number){
            //MEMO:オーディオ流して終了してシーン移動してる・・・
            audio_SE.PlayOneShot(se);
            // The scene change waits until the one-shot clip has finished on audio_SE.
            while(audio_SE.isPlaying){
                yield return null;
            }
            PlaySetManager.Set_Playset(set_number);
            SceneManager.LoadScene("ChoiceScene");

        }

        //セット番号と問題番号の表示を変更
        public void Change_SetQuestionText(){
            int set_number = PlaySetManager.Play_Set;
            int question_number = Question_Number;
            // Both parts are shown one-based: Play_Set 0 with Question_Number 4 shows "1-4".
            Text_SetQuestion.text = (set_number+1).ToString() + "-" + question_number.ToString();
        }

        /// <summary>
        /// The question card and its text are shown or hidden together, and the icon is turned to
        /// +90° or -90° about Z to show the state.
        /// </summary>
        private void Set_QuestionTextActive(bool value){
            QuestionCard.SetActive(value);
            if(value){
                icon_HideQuestionText.transform.rotation = Quaternion.Euler(0,0,90);
            }else{
                icon_HideQuestionText.transform.rotation = Quaternion.Euler(0,0,-90);
            }
        }
    }
}
