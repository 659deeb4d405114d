/*
 * Draws the preview of one question. Each display card shows the image, movie frame or audio icon
 * whose file name is saved for it, with that card's saved text below and the question text above.
 * Awake gathers the question buttons and the display cards from their parent objects. A click on a
 * question button, or a call to Application or Preview from the editing scripts, sets
 * Preview_Number and reloads the cards. Preview_Number is shared state: running movie coroutines
 * stop once it changes, and Update passes it to Save_Selectable every frame.
 */
using Choice;
using System.Collections;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Choice
{
    public class Preview_Controller : MonoBehaviour
    {
        /// <summary>
        /// ボタンを変更した時の音声
        /// </summary>
        [SerializeField] AudioSource AudioSouce_SE;
        [SerializeField] AudioClip SE_Change;

        /// <summary>
        /// 問題の時表示されるアレ
        /// </summary>
        [SerializeField]
        GameObject Parent_Panel;

        /// <summary>
        /// プレビューエリア
        /// </summary>
        [SerializeField]
        GameObject Display;

        [SerializeField] Texture Audio_Card;
        [SerializeField] public TextMeshProUGUI questionText;

        /// <summary>
        /// プレビュー時の画像を実際に反映させるとこ
        /// </summary>
        RawImage[] Display_Cards;
        TextMeshProUGUI[] Display_Texts;
        RectTransform[] rectTransforms;
        /// <summary>
        /// Card_Imageの大きさを変えるための基準を作る変数
        /// </summary>
        Vector2 Standard_Size;
        /// <summary>
        /// 問題選択する各要素
        /// </summary>
        private Button[] Panel_Button;
        private Image[] Panel_Image;
        private VideoPlayer[] videoPlayers;
        private Save_Process_Class save_Process;

        //スクリプト
        private Dropdown_Option dropdown_Option;
        private Save_Selectable selectable;

        //音声再生用のオーディオソース
        private AudioSource audioSource;

        /// <summary>
        /// 現在プレビュー状態である問題番号を表す。
        /// </summary>
        public int Preview_Number
        {
            get; set;
        }

        //動画が途中再生終了を防ぐ対策
        private bool is_Stop;

        /// <summary>
        /// 画像が入る場所
        /// </summary>
        private string ImageFolder_Path = "/../YOUR_RESOURCES/Selection/";

        private void Awake()
        {
            //Setting Panel
            Panel_Button = new Button[Parent_Panel.transform.childCount];
            Panel_Image = new Image[Parent_Panel.transform.childCount];
            dropdown_Option = FindObjectOfType<Dropdown_Option>();
            // Buttons and images come from the same children, so index i in both arrays is
            // question i.
            for (int i = 0; i < Parent_Panel.transform.childCount; ++i)
            {
                Panel_Button[i] = Parent_Panel.transform.GetChild(i).gameObject.GetComponent<Button>();
                Panel_Image[i] = Parent_Panel.transform.GetChild(i).gameObject.GetComponent<Image>();
            }
            selectable = FindObjectOfType<Save_Selectable>();

            //Setting Display_Card
            int count_display = Display.transform.childCount;
            Display_Cards = new RawImage[count_display];
            Display_Texts = new TextMeshProUGUI[count_display];
            rectTransforms = new RectTransform[count_display];
            videoPlayers = new VideoPlayer[count_display];
            for (int i = 0; i < count_display; ++i)
            {
                Display_Cards[i] = Display.transform.GetChild(i).GetComponent<RawImage>();
                // Each display card needs a RawImage, and its first child must hold the
                // TextMeshPro label.
                Display_Texts[i] = Display_Cards[i].transform.GetChild(0).GetComponent<TextMeshProUGUI>();
                rectTransforms[i] = Display.transform.GetChild(i).GetComponent<RectTransform>();
                videoPlayers[i] = Display.transform.GetChild(i).GetComponent<VideoPlayer>();
            }
            // The first card's size is the box every picture is fitted into, so at least one
            // display card is required.
            Standard_Size = rectTransforms[0].sizeDelta;
            save_Process = FindObjectOfType<Save_Process_Class>();
        }

        private void Start()
        {
            audioSource = GetComponent<AudioSource>();

            //問題やカード数を選択したときに顕示情報を追加する。
            for (int i = 0; i < Panel_Button.Length; ++i)
            {
                // A copy of the counter is captured so that each button previews its own question.
                int num = i;
                Panel_Button[i].onClick.AddListener(() =>
                {
                    Preview(num);
                    AudioSouce_SE.PlayOneShot(SE_Change);
                });
            }
        }

        // Update is called once per frame
        void Update()
        {
            selectable.Display_Outline(Preview_Number);
        }

        /// <summary>
        /// Sets the number and loads the cards, then runs Preview, which loads them again and
        /// recolours the buttons.
        /// </summary>
        public void Application(int num)
        {
            is_Stop = true;
            Preview_Number = num;
            Set_Texture(num);
            Preview(num);
        }

        /// <summary>
        /// プレビューを表示する
        /// </summary>
        public void Preview(int num)
        {
            is_Stop = true;
            Preview_Number= num;

            Set_Texture(num);

            //現在参照している問題集が選択状態になるようにする。
            for (int j = 0; j < Panel_Image.Length; ++j)
            {
                // Only the previewed question's button turns yellow; every other one is set back
                // to black.
                if (j == num)
                {
                    Panel_Image[j].color = Color.yellow;
                }
                else
                {
                    Panel_Image[j].color = Color.black;
                }
            }

            //question_text
            questionText.text = Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[num].question_Text;
        }

        /// <summary>
        /// 読み込んだ画像をプレイビューにセットする
        /// </summary>
        /// <param name="num"></param>
        private void Set_Texture(int num)
        {
            string[] image_type = new string[] { ".png", ".jpeg", ".jpg", ".bmp" };
            string[] movie_type = new string[] { ".mov", ".mp4" };
            string[] audio_type = new string[] { ".mp3", ".ogg", ".wav", ".aiff", ".aif" };

            // These are the names saved under Propertys[0] for this question, one per display
            // card, so the array must hold at least as many entries as there are display cards.
            string[] img_elements = Save_Process_Class.Get_Line(Save_Process_Class.this_Setnumber, num, Save_Process_Class.Propertys[0]);

            for (int i = 0; i < Display_Cards.Length; ++i)
            {
                // Extension checks are exact, so "Null", or any name without a listed extension,
                // hides the card.
                string path = UnityEngine.Application.dataPath + ImageFolder_Path + img_elements[i];
                if (image_type.Contains(Path.GetExtension(path)))
                {
                    Display_Cards[i].enabled = true;
                    // The picture this card showed before was made by Get_Image too, unless it is
                    // the audio card or the movie's frame; it is destroyed, not left behind.
                    if (Display_Cards[i].texture != Audio_Card && Display_Cards[i].texture != videoPlayers[i].texture)
                        Destroy(Display_Cards[i].texture);
                    Display_Cards[i].texture = Get_Image(path);
                    rectTransforms[i].sizeDelta = Aspect_Ratio(Display_Cards[i].texture, Standard_Size);
                }
                else if (movie_type.Contains(Path.GetExtension(path)))
                {
                    Display_Cards[i].enabled = true;
                    // The frame is assigned inside Play_Movie once the player produces a texture.
                    StartCoroutine(Play_Movie(path, videoPlayers[i], num, Display_Cards[i], rectTransforms[i]));
                }
                else if (audio_type.Contains(Path.GetExtension(path)))
                {
                    Display_Cards[i].enabled = true;
                    Display_Cards[i].texture = Audio_Card;
                    rectTransforms[i].sizeDelta = Aspect_Ratio(Display_Cards[i].texture, Standard_Size);
                }
                else
                {
                    Display_Cards[i].enabled = false;
                }
            }

            for (int i = 0; i < Display_Texts.Length; ++i)
            {
                // A card's label is shown only when its card is shown.
                Display_Texts[i].enabled = Display_Cards[i].enabled;
                Display_Texts[i].text = Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[num].Texts[i];
            }
        }
        /// <summary>
        /// Waits one frame, then takes the clip from the file request and plays it on the
        /// AudioSource fetched in Start.
        /// </summary>
        private IEnumerator Play_Sound(string path)
        {
            using (WWW www = new WWW("file:///" + path))
            {
                yield return null;
                audioSource.clip = www.GetAudioClip(true, true);
                audioSource.Play();
            }
        }

        /// <summary>
        /// プレビュー時の動画の縦横比を参照画像に合わせる
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="standard_size"></param>
        /// <returns></returns>
        private Vector2 Aspect_Ratio(Texture texture, Vector2 standard_size)
        {
            // Fits the texture inside standard_size while keeping its width-to-height ratio: a
            // wider-than-tall texture fills the width, anything else fills the height. Example
            // with standard_size 100x80: 1920x1080 (scale 1.78) gives 100x56.25, 600x800 (scale
            // 0.75) gives 60x80, and a square texture takes the else branch and gives 80x80.
            float scale = (float)texture.width / (float)texture.height;

            if (1 < scale)
            {
                return new Vector2(standard_size.x, standard_size.x / scale);
            }
            else
            {
                return new Vector2(standard_size.y * scale, standard_size.y);
            }
        }

        /// <summary>
        /// 参照先から画像を取得する
        /// </summary>
        /// <param name="image_path"></param>
        /// <returns></returns>
        private Texture2D Get_Image(string image_path)
        {
            byte[] byte_Array;

            Texture2D texture2D = new Texture2D(1, 1);
            // A name ending in "bmp" goes to the BMP loader; anything else goes to LoadImage,
            // which resizes the 1x1 placeholder to the picture.
            if (image_path.Substring(image_path.Length - 3) == "bmp")
            {
                byte_Array = File.ReadAllBytes(image_path);
                texture2D = new B83.Image.BMP.BMPLoader().LoadBMP(byte_Array).ToTexture2D();
            }
            else
            {
                byte_Array = ReadFile(image_path);
                ImageConversion.LoadImage(texture2D, byte_Array);

            }
            return texture2D;
        }

        private byte[] ReadFile(string path)
        {
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader bin = new BinaryReader(fileStream);
            byte[] result = bin.ReadBytes((int)bin.BaseStream.Length);
            bin.Close();
            fileStream.Close();

            return result;
        }
        private IEnumerator Play_Movie(string path, VideoPlayer player, int question_num, RawImage rawImage, RectTransform rect)
        {
            player.url = "file://" + path;
            player.EnableAudioTrack(0, true);
            // Audio output is switched off, so movies play without sound in the preview.
            player.audioOutputMode = VideoAudioOutputMode.None;

            player.Play();
            is_Stop = false;

            bool get_texture = false;
            // Both loops end once another question is previewed, and the player is stopped.
            while (get_texture == false && question_num == Preview_Number)
            {   
                // Play is called again each frame until the player exposes a texture; the first
                // texture found sizes the card and is shown on it.
                player.Play();
                if (player.texture != null)
                {
                    rect.sizeDelta = Aspect_Ratio(player.texture, Standard_Size);
                    rawImage.texture = player.texture;
                    get_texture = true;
                }

                yield return null;
            }

            // This loop also ends as soon as Set_Texture puts something else on this card, such as
            // a picture or the audio icon, so the player stops once its frame is no longer shown.
            while (rawImage.texture == player.texture && question_num == Preview_Number)
            {
                rawImage.texture = player.texture;
                yield return null;
            }
            player.Stop();
        }

        public void Set_CardNumber(int card_number)
        {
            // Cards whose index is below card_number stay active and the rest are hidden. Example:
            // card_number 4 keeps cards 0 to 3 and lays them out in a 2x2 grid at x ±45 and y 15
            // and -55.
            for (int i = 0; i < Display_Cards.Length; i++)
            {
                Display_Cards[i].gameObject.SetActive(i < card_number);
            }

            switch (card_number)
            {
                case (2):

                    Display_Cards[0].transform.localPosition = new Vector3(-45, -18);
                    Display_Cards[1].transform.localPosition = new Vector3(45, -18);
                    break;
                case (3):
                // With three or five cards, the cards keep whatever positions they already have.
                case (5):
                    break;
                case (6):

                    Display_Cards[0].transform.localPosition = new Vector3(-66, 15);
                    Display_Cards[1].transform.localPosition = new Vector3(0, 15);
                    Display_Cards[2].transform.localPosition = new Vector3(66, 15);
                    Display_Cards[3].transform.localPosition = new Vector3(-66, -55);
                    Display_Cards[4].transform.localPosition = new Vector3(0, -55);
                    Display_Cards[5].transform.localPosition = new Vector3(66, -55);
                    break;
                case (4):

                    Display_Cards[0].transform.localPosition = new Vector3(-45, 15);
                    Display_Cards[1].transform.localPosition = new Vector3(45, 15);
                    Display_Cards[2].transform.localPosition = new Vector3(-45, -55);
                    Display_Cards[3].transform.localPosition = new Vector3(45, -55);
                    break;
            }
        }
    }
}
