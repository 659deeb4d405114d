using UnityEngine;
using TMPro;

public class Game_Score : MonoBehaviour
{
    // スコア用変数
    public TextMeshProUGUI Gamescore_text;   // ゲーム全体のスコアテキスト
    public TextMeshProUGUI level_text;       // ステージのテキスト
    private float total_time;                // ゲーム全体のスコア
    private int level;                       // ステージ

    public GameObject retry;                 // やり直すボタン
    public GameObject title;                 // タイトルボタン
    public GameObject end;                   // ゲームを終わるボタン
    public AudioSource Finish_BGM;           // リザルトのBGM
    public AudioSource Don_SE;               // リザルト(スコア)を出す際のSE
    public AudioSource Clap_SE;              // リザルト(スコア)を出す際のSE
    public AudioSource Decision_SE;          // ボタンを押した際のSE

    // 多言語対応用
    string key_Time = "TIME";     // タイムと表示させる言葉 = (Time)
    string key_Stage = "STAGE";   // ステージと表示させる言葉 = (Stage)

    private string text_Time;
    private string text_Stage;

    void Awake()
    {
        // Both display labels are read once here, so a language change made while this screen is
        // open only shows after the scene is loaded again.
        text_Time = Localize._localizeData[key_Time][Localize.Get_Key_Lanage(Localize.langage)];
        text_Stage = Localize._localizeData[key_Stage][Localize.Get_Key_Lanage(Localize.langage)];
    }

    // Start is called before the first frame update
    public void Start()
    {
        // stage_level is read as zero-based; adding one gives the stage number shown on screen.
        level = Fruits_Count.stage_level + 1;
        // The buttons stay hidden until Button runs, so nothing can be pressed before the result
        // has been shown.
        retry.SetActive(false);
        title.SetActive(false);
        end.SetActive(false);
        // The timed calls reveal the result in steps: time at 1s, stage at 2s, then buttons,
        // applause and music together at 3s.
        Invoke("Score",1.0f);
        Invoke("Level", 2.0f);
        Invoke("Button", 3.0f);
        Invoke("BGM",3.0f);
    }

    public void Score()
    {
        Don_SE.PlayOneShot(Don_SE.clip);
        // "f1" formats the time to one decimal, e.g. 12.345 becomes "12.3".
        Gamescore_text.text =   text_Time + " : " + Game_Text.time.ToString("f1"); 
    }

    public void Level()
    {
        Don_SE.PlayOneShot(Don_SE.clip);
        // The shown stage is capped at 9, so a stored stage_level of 9 (level 10) still displays
        // 9.
        if (level == 10) level = 9;
        level_text.text = text_Stage + " : " + level.ToString(); 
    }

    public void Button()
    {
        retry.SetActive(true);
        title.SetActive(true);
        end.SetActive(true);
    }

    public void BGM()
    {
        Clap_SE.PlayOneShot(Clap_SE.clip);
        // Button_BGM.B_Push is the saved BGM on/off; the music starts only when it is on.
        if(Button_BGM.B_Push == false)Finish_BGM.Play();
    }

    // Update is called once per frame
    public void Update()
    {
        
    }
}
