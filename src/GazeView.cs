/***********************************************************************
    課題終了時に視線を表示する画像を作成するクラス
************************************************************************/

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Drawing;
using System.Text;
using System.Drawing.Imaging;
using System.Diagnostics;

using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Samples the mouse position on every physics step into parallel lists until a capture is
/// requested. On request it writes the samples to a CSV file and passes them to HeatMap_Calc. It
/// then loads two PNG files named from playDate and shows them on hm_canvas and line_canvas.
/// </summary>
public class GazeView : MonoBehaviour
{
    public static int stagenum = 0;
    /// <summary>
    /// Timestamps, one per sample. GameTime[i], Eyepos_x[i] and Eyepos_y[i] together make sample i.
    /// </summary>
    List<float> GameTime = new List<float>();    //経過時間
    //File保存
    const string app_path = "/../YOUR_RECORD";

    private float timer;
    string filename;
    string fileDate;
    int time;
    public static bool Reset_Data = false;
    int count;  // ログの数
    int countend;   // 記録データを撮った時点でのログの数
    /// <summary>
    /// Only Start sets this back to 0, so after one capture no more samples are taken until the
    /// component starts again.
    /// </summary>
    int countstop;  // ログを撮る処理に入った時点で計測を止める

    /// <summary>
    /// Static, so it is shared across scenes and instances. Each EyeLog call appends its playDate,
    /// and nothing shown here clears it.
    /// </summary>
    public static List<string> PlayData = new List<string>();

    [SerializeField]
    public GameObject hm_canvas;

    [SerializeField]
    public GameObject line_canvas;

    string playDate;
    string playTime;
    int see; //ゲーム時間用


    bool debugBool; //ログ表示をさせるかどうかのブール

    public int CountStop
    {
        get
        {
            return countstop;
        }

        set
        {
            countstop = value;
        }
    }

    /// <summary>
    /// Static lists, replaced with new empty lists in every Start. Readers elsewhere see only the
    /// current run's samples.
    /// </summary>
    public static List<float> Eyepos_x;
    public static List<float> Eyepos_y;
    int heatmap_flag;

    public bool createPrimitive = false;

    string panelNum;

    public Camera camera;

    Vector3[] positionArray;

    private void Awake()
    {
        // Looks up the camera by its object name, so the scene must contain an object named "Main
        // Camera" with a Camera on it.
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
    }

    public void Start()
    {
        Reset_Data = false;
        // playDate has no slashes or colons, so it can form part of every file name used here.
        // playTime is only written into the CSV.
        playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        playTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");
        debugBool = false;
        // Both canvases are sized to the screen in pixels, matching the pixel coordinates the
        // samples are recorded in.
        hm_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width,Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        heatmap_flag = 0;

        count = 0;
        timer = 0;
        countstop = 0;
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();
    }

    /// <summary>
    /// Runs at the fixed timestep, where Time.deltaTime is the fixed step. At the default 0.02 s
    /// this gives 50 samples per second.
    /// </summary>
    void FixedUpdate()
    {
        if (countstop == 0)
        {
            // timer accumulates, so GameTime[i] is the time since Start of sample i. For example,
            // the third sample is stored at 0.06 s.
            timer += Time.deltaTime;
            GameTime.Add(timer);
            // Input.mousePosition is in screen pixels with the origin at the bottom-left.
            Eyepos_x.Add(Input.mousePosition.x);
            Eyepos_y.Add(Input.mousePosition.y);
            count++;
        }

    }

    /// <summary>
    /// Public entry point. It starts the capture sequence as a coroutine, so the caller returns at
    /// once.
    /// </summary>
    public void HeatMapCreating()
    {
        StartCoroutine(CreateHeatMap());
    }

    int[,] pos_calc;
    int[] resolution;
    private int datacount;
    int i;

    /// <summary>
    /// Each step is yielded, so it finishes before the next begins. The order is: stop sampling,
    /// wait a frame, write the CSV, fill pos_calc, compute the heat map, then show the images.
    /// </summary>
    IEnumerator CreateHeatMap()
    {
        
        // Snapshot of the sample count at the moment of stopping. EyeLog uses it as its row limit.
        countend = count;
        countstop = 1;
        // After this one-frame wait, FixedUpdate sees countstop = 1 and adds nothing more, so the
        // lists keep their size from here on.
        yield return null;

        //生データから調整を始める
        datacount = Eyepos_x.Count;
        // One row per sample: column 0 holds x and column 1 holds y.
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];

        resolution[0] = Screen.width;
        resolution[1] = Screen.height;
        yield return StartCoroutine(EyeLog());
        for (i = 0; i < Eyepos_x.Count; i++)
        {
            // The cast truncates toward zero, so 123.7 px becomes 123.
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }

        yield return StartCoroutine(HeatMap_Calc_Method());
        yield return StartCoroutine(DelayMethod());
    }

    /// <summary>
    /// Writes one CSV made of four "#"-headed sections: date and distance, mode settings, screen
    /// size, then one row per sample.
    /// </summary>
    IEnumerator EyeLog()
    {
        // Application.dataPath plus "/../YOUR_RECORD" gives a folder beside the data folder.
        string exePath = Application.dataPath + app_path;  //ファイル保存先参照
        //なかったら作る
        if (!Directory.Exists(exePath))
        {
            Directory.CreateDirectory(exePath);
        }

        Encoding enc = Encoding.GetEncoding("UTF-8");
        // Opened in append mode. Because the name uses playDate, a second capture in the same run
        // adds another block to the same file.
        StreamWriter sw = new StreamWriter(exePath + "/EyeMoT3D_Game04_" + playDate + ".csv", true, enc);
        PlayData.Add(playDate);
        
        float total_eye_distance = 0.0f;

        // Sums the straight-line distance between consecutive samples, truncating each step to an
        // integer before adding. A step of (3, 4) adds 5, and a 1.9 px step adds 1.
        for (int i = 0; i < Eyepos_x.Count - 1; i++)
        {
            total_eye_distance += (int)Mathf.Sqrt(Mathf.Pow(Eyepos_x[i + 1] - Eyepos_x[i], 2) + Mathf.Pow(Eyepos_y[i + 1] - Eyepos_y[i], 2));
        }

        sw.WriteLine("#Date,TotalDistance,Stage");
        // The Stage column is written as Fruits_Count.stage_level plus one.
        sw.WriteLine(playTime + "," + total_eye_distance + "," + (Fruits_Count.stage_level + 1));

        // The next writes form one comma-separated row in the header's order: Mode, Background,
        // Catch Object, Size.
        sw.WriteLine("#Mode,Background,Catch Object,Size");
        switch(Game_Select.GameMode)
        {
            case 0:     // Fruit Pickingの時
                sw.Write("Fruit picking,");
                break;
            case 1:     // Calculationの時
                sw.Write("Calculation,");
                break;
            case 2:     // Take in orderの時
                sw.Write("Take in order,");
                break;
        }
        if (BackGround_Button.bgb)
            sw.Write("On,");
        else
            sw.Write("Off,");

        if (CatchObject_Button.tb)
            sw.Write("Normal,");
        else
            sw.Write("Simple,");

        switch (Size_Button.size)
        {
            case 1:
                sw.WriteLine("Small");
                break;
            case 2:
                sw.WriteLine("Medium");
                break;
            case 3:
                sw.WriteLine("Large");
                break;

        }

        sw.WriteLine("#Screen_X(px),Screen_Y(px),GazeDataCount");
        // GazeDataCount is datacount − 1, which is the number of rows the loop below writes, since
        // countend equals datacount. For example, 500 samples give 499 rows.
        sw.WriteLine(Screen.width + "," + Screen.height + "," + (datacount - 1));

        sw.WriteLine("#GameTime(s),Gaze_X(px),Gaze_Y(px)");
        // Writes the first countend − 1 samples. Time is written with three decimals, so 1.23456
        // becomes "1.235".
        for (int i = 0; i < countend - 1; i++)
        {
            sw.Write(GameTime[i].ToString("f3"));
            sw.Write(",");

            sw.Write(Eyepos_x[i]);
            sw.Write(",");

            sw.Write(Eyepos_y[i]);
            sw.WriteLine("");
        }

        sw.Flush();
        sw.Close();

        yield return null;
    }


    /***********************************************************************
       ヒートマップを算出するコルーチン
       コルーチンとは時間を考慮して一つの処理を中断させることができるようにして
       次に進めていくプログラム
    ************************************************************************/
    IEnumerator HeatMap_Calc_Method()
    {
        // Calc runs three times on the same data and arguments, with a different one of its three
        // bool flags set each time. All three runs share the base name that DelayMethod uses to
        // find its images.
        HeatMap_Calc.Calc_Class hc = new HeatMap_Calc.Calc_Class();
        //HeatMapを計算
        //ヒートマップを作る。ログと画面解像度を渡してやる。
        hc.Calc(pos_calc, resolution, datacount, 30, true, false,false, ("EyeMoT3D_Game04_" +playDate), "");
        hc.Calc(pos_calc, resolution, datacount, 30, false, true, false, ("EyeMoT3D_Game04_" +playDate), "");
        hc.Calc(pos_calc, resolution, datacount, 30, false , false, true, ("EyeMoT3D_Game04_" +playDate), "");
        heatmap_flag = 1;

        yield return null;
    }

    #region ヒートマップの読み込み
    /// <summary>
    /// Must run after HeatMap_Calc_Method. It loads the _HM and _Line PNGs for this playDate and
    /// gives them to the two canvases as sprites.
    /// </summary>
    IEnumerator DelayMethod()
    {
        //ヒートマップの画像とライン表示の画像を読み込む
        Texture2D texture = ReadPng(Application.dataPath + app_path + "/EyeMoT3D_Game04_" + playDate + "_HM.png");
        Texture2D texture2 = ReadPng(Application.dataPath + app_path + "/EyeMoT3D_Game04_" + playDate + "_Line.png");
        // The rect covers the whole texture, and a pivot of Vector2.zero puts the sprite's origin
        // at its bottom-left corner.
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        Sprite sp2 = Sprite.Create(texture2, new Rect(0, 0, texture2.width, texture2.height), Vector2.zero);

        hm_canvas.SetActive(true);
        line_canvas.SetActive(true);

        hm_canvas.GetComponent<UnityEngine.UI.Image>().sprite = sp;
        line_canvas.GetComponent<UnityEngine.UI.Image>().sprite = sp2;

        yield return null;

    }

    /// <summary>
    /// In the PNG format, width and height are big-endian 32-bit integers at bytes 16–19 and 20–23.
    /// For example, the bytes 00 00 07 80 build 0→0→7→7·256+128 = 1920. LoadImage then fills the
    /// texture from the whole file.
    /// </summary>
    public static Texture2D ReadPng(string path)
    {
        byte[] bytes = ReadPngFile(path);
        int pos = 16; // 16バイトから開始

        int width = 0;
        for (int i = 0; i < 4; i++)
        {
            width = width * 256 + bytes[pos++];
        }

        int height = 0;
        for (int i = 0; i < 4; i++)
        {
            height = height * 256 + bytes[pos++];
        }

        Texture2D vTexture = new Texture2D(width, height);
        vTexture.LoadImage(bytes);

        return vTexture;
    }

    /// <summary>
    /// Reads the whole file into memory in one call and closes the reader before returning.
    /// </summary>
    private static byte[] ReadPngFile(string path)
    {
        BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] rb = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();

        return rb;
    }
    #endregion

    #region 記録データと視線ログの重ね合わせを行った画像を作成
    /// <summary>
    /// These paths are relative to the process's working directory, unlike app_path, which is based
    /// on Application.dataPath.
    /// </summary>
    const string gazeViewSceenShot_1SecondPath = ".\\YOUR_RECORD\\";
    const string conbineSSAndHMPath = ".\\YOUR_RECORD\\";
    string gazeViewSceenShot_1Second;

    /// <summary>
    /// Waits one second, makes sure the folder exists, then requests a screenshot named from
    /// playDate. The path is kept in gazeViewSceenShot_1Second, where ConbineSSAndHM_Method reads
    /// it.
    /// </summary>
    IEnumerator TakeScreenShot_Coroutine()
    {
        yield return new WaitForSeconds(1);    //1秒後に記録する

        string exePath = gazeViewSceenShot_1SecondPath;        //ファイル保存先参照
        //なかったら作る
        if (!Directory.Exists(exePath))
        {
            Directory.CreateDirectory(exePath);
        }

        gazeViewSceenShot_1Second = exePath + playDate + ".png";           //ファイルの名前を指定 
        ScreenCapture.CaptureScreenshot(gazeViewSceenShot_1Second); //スクリーンショットの撮影
    }


    /// <summary>
    /// Draws the _HM image over the screenshot at the top-left corner, at the heat map's own size,
    /// and saves the result as _SS_HM.png. The screenshot file must already exist on disk.
    /// </summary>
    void ConbineSSAndHM_Method()
    {
        Bitmap bmp1 = new Bitmap(gazeViewSceenShot_1Second);
        Bitmap bmp2 = new Bitmap(Application.dataPath + app_path + "/EyeMoT3D_Game04_" + playDate + "_HM.png");

        System.Drawing.Graphics g1 = System.Drawing.Graphics.FromImage(bmp1);

        UnityEngine.Debug.Log("bmp1::" + bmp1.Width.ToString() + ",," + bmp1.Height.ToString());

        UnityEngine.Debug.Log("bmp2::" + bmp2.Width.ToString() + ",," + bmp2.Height.ToString());

        g1.DrawImage(bmp2, 0, 0, bmp2.Width, bmp2.Height);

        // The Graphics object is released before Save, so all drawing is finished when the file is
        // written.
        g1.Dispose();   // Graphicオブジェクトを解放する

                        //　Bitmapオブジェクトを保存する
        bmp1.Save(conbineSSAndHMPath + "EyeMoT3D_Game04_" + playDate + "_SS_HM.png", System.Drawing.Imaging.ImageFormat.Png);

        bmp1.Dispose(); // Bitmapオブジェクトを解放する        
        bmp2.Dispose(); // Bitmapオブジェクトを解放する        
    }
    #endregion




}
