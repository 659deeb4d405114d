/*
 * Builds a results list on a canvas, one panel per answered question. The static question_Chunks
 * array must be filled elsewhere before Set is called. Set loads each question's screen capture
 * from a PNG in the streaming assets folder into that chunk. It then creates a panel per chunk and
 * fills the panel's child widgets by their fixed child order. Fix_Aspect_Ratio fits each card
 * image inside its box so the image keeps its proportions.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public struct Question_Chunk
{
    public Texture2D screen_Capture;        //ゲーム中のキャプチャ
    public Texture2D answer_Card;           //問題のカードの画像
    public string answer_Text;              //カードのテキスト
    public bool is_Get_Answer_Right;        //正解したか
    public int answer_Count;                //回答回数
    public DateTime start_Time;
    public DateTime end_Time;

    public TimeSpan Get_AnswerTime()
    {
        // This is negative if end_Time is earlier than start_Time. When neither time is set, both
        // hold the default value and the result is zero.
        return end_Time - start_Time;
    }
}

public class Answer_Result_Display : MonoBehaviour
{
    [SerializeField] GameObject Question_Chunk_Panel;
    [SerializeField] GameObject parent_Object;
    [SerializeField] Sprite image_Right;
    [SerializeField] Sprite image_missTake;
    public static Question_Chunk[] question_Chunks;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Set()
    {
        GameObject[] pannels = new GameObject[question_Chunks.Length];

        Debug.Log(question_Chunks.Length);

        //キャプチャデータ配列を作る
        for (int i = 0; i < question_Chunks.Length; i++)
        {
            // LoadImage resizes this 1x1 texture to the PNG's real size, so the starting size does
            // not matter.
            question_Chunks[i].screen_Capture = new Texture2D(1, 1);

            // For index i the file is Selection_Capture{i}.PNG, so file numbering must start at 0
            // and follow the array order.
            ImageConversion.LoadImage(question_Chunks[i].screen_Capture, Read_PNGFile(Application.streamingAssetsPath + @"\Selection_Capture" + i + ".PNG"));
            question_Chunks[i].screen_Capture.Apply();
        }


        //Canvasの子オブジェクトを生成、セットする
        for (int i = 0; i < question_Chunks.Length; i++)
        {
            //まずインスタンスを作成
            pannels[i] = Instantiate(Question_Chunk_Panel);
            //Canvasに置く
            pannels[i].transform.SetParent(parent_Object.transform, false);
            //座標を指定
            pannels[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(-400, i * -140 - 65);

            // ↓各パネルにテクスチャをセット↓
           //キャプチャ用RawImageを探してテクスチャをセット
            pannels[i].transform.GetChild(0).GetComponent<RawImage>().texture = question_Chunks[i].screen_Capture;


            //問題カード用RawImageを探してテクスチャをセット
            pannels[i].transform.GetChild(1).GetComponent<RawImage>().texture = question_Chunks[i].answer_Card;
            // This must run after the RawImage has its rect size, because the fit is computed from
            // the current width or height.
            Fix_Aspect_Ratio(pannels[i].transform.GetChild(1).GetComponent<RectTransform>(), question_Chunks[i].answer_Card);

            //Textをセット
            pannels[i].transform.GetChild(2).GetComponent<TextMeshProUGUI>().text = question_Chunks[i].answer_Text;

            //正解のImageを正解か不正解を判断してセットする
            if(question_Chunks[i].is_Get_Answer_Right)
            {
                pannels[i].transform.GetChild(3).GetComponent<Image>().sprite = image_Right;


            }
            else
            {
                pannels[i].transform.GetChild(3).GetComponent<Image>().sprite = image_missTake;

            }

            // The children must stay in this order: 0 capture, 1 card, 2 text, 3 right/wrong icon,
            // 4 answer count, 5 time.
            pannels[i].transform.GetChild(4).GetComponent<TextMeshProUGUI>().text = question_Chunks[i].answer_Count + " times";
            // The elapsed time is shown to one decimal place. For example, 12.34 seconds appears
            // as "12.3s".
            pannels[i].transform.GetChild(5).GetComponent<TextMeshProUGUI>().text = question_Chunks[i].Get_AnswerTime().TotalSeconds.ToString("f1") + "s";
        }


        //問題の数が3以上だったら、Panelの大きさを広げる
        if(question_Chunks.Length >= 3)
        {
            RectTransform panel_rect = parent_Object.GetComponent<RectTransform>();

            // Each panel is 140 units apart, so the content height becomes 140 × count. For
            // example, 5 questions give a height of 700 while the width is kept.
            panel_rect.sizeDelta = new Vector2(panel_rect.rect.width, (140 * question_Chunks.Length));
        }

    }

    byte[] Read_PNGFile(string path)
    {
        // FileMode.Open throws if the capture file does not exist.
        BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open,FileAccess.Read));
        // The whole file is read in one call. The length is cast to int, so files larger than
        // int.MaxValue bytes are out of range.
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();

        return values;
    }

    void Fix_Aspect_Ratio(RectTransform target_rect, Texture2D texture)
    {
        // For example, a 400x200 texture gives a ratio of 2 (wider than tall), and a 200x400
        // texture gives 0.5.
        float aspect_ratio = (float)texture.width / (float)texture.height;

        /*適応
         * まず画像の比率が主に横幅か高さなのかを判断する
         * 横系の比率だったら横幅を基準に高さを算出する
         * 縦系の比率だったら高さを基準に横幅を算出する
         */

        if (aspect_ratio > 1)
        {
            //画像の高さを算出する
            int integer_y = (int)(target_rect.rect.width / aspect_ratio);

            //画像を変更する
            target_rect.sizeDelta = new Vector2(target_rect.rect.width, integer_y);

        }
        else
        {
            // Square or tall images keep the box height and scale the width. For example, a height
            // of 100 and a ratio of 0.5 give a width of 50.
            int integer_x = (int)(target_rect.rect.height * aspect_ratio);

            target_rect.sizeDelta = new Vector2(integer_x, target_rect.rect.height);
        }
    }

}
