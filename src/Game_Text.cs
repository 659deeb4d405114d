/*
 * Runs one round of a catch game: a timed countdown starts the round, then objects spawn at random
 * positions above the scene at a fixed interval until the stage or miss counters end it. After
 * that a finish sequence plays and the "Finish" scene loads. Countdown must be called from outside
 * to start anything: it schedules the count callbacks with Invoke, and Fruits_Start sets the
 * static fruits_count that opens the spawn branch in Update. Update reads state held by other
 * classes (Fruits_Count.miss, Fruits_Count.stage_level, Game_Select.GameMode and
 * CatchObject_Button.tb) to decide whether to spawn, which prefab set to draw from and when to
 * stop. Spawned objects are recorded in obj_List so Destroy_Method can clear them at the end,
 * while each marker pair placed beside them removes itself on a timer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Lives on a scene object; the texts, audio sources and prefabs that the methods use are read
/// without null checks, so their Inspector slots must be filled.
/// </summary>
public class Game_Text : MonoBehaviour
{
    /// <summary>
    /// Holds each falling object spawned in Update, but not the marker pairs, so Destroy_Method can
    /// remove the ones still alive at the finish. Entries are never removed, so destroyed objects
    /// stay in it as Unity-null references.
    /// </summary>
    List<GameObject> obj_List;
    //BGM
    [SerializeField]
    Image BGMbutton;

    //時間と計算ロジック
    public static float time;
    /// <summary>
    /// Seconds of the "Finish !" phase, counted down once the round ends. The finish sound is
    /// stopped when it reaches 2.5, which is 1.5 s in, and the EyeMoT_time countdown starts when it
    /// reaches 0, which is 4 s in.
    /// </summary>
    private float finishtime = 4f;
    /// <summary>
    /// Seconds shown on EyeMoT_timeText after finishtime runs out; at 0 the "Finish" scene is
    /// loaded, so the whole end phase lasts about 4 + 10 = 14 seconds.
    /// </summary>
    private float EyeMoT_time = 10f;
    /// <summary>
    /// Lifetime in seconds passed to Destroy for each Dropprefab instance.
    /// </summary>
    private float drop_Destroy = 3f;
    /// <summary>
    /// Lifetime of each Drop_Barprefab instance; with 3 s for the drop, the bar stays alone for its
    /// last second.
    /// </summary>
    private float drop_bar_Destroy = 4f;

    int chance_num;
    /// <summary>
    /// True from GO until the first finish frame; it gates the round timer and tells the finish
    /// block whether it is on its first frame.
    /// </summary>
    bool ON;
    /// <summary>
    /// Limits HeatMapCreating to a single call even though the finish block runs every frame.
    /// </summary>
    bool isOnce;


    //UIの表示用テキストデータ
    public Text countdownText;
    /// <summary>
    /// Shows the static time with one decimal while misses remain; it is cleared when finishtime
    /// runs out.
    /// </summary>
    public Text time_text;
    public Text finishText;
    public Text EyeMoT_timeText;

    //効果音のオブジェクト
    public AudioSource count_SE;
    public AudioSource count_last_SE;
    public AudioSource Main_BGM;
    public AudioSource Finish_SE;
    public AudioSource Decision_SE;

    //3種
    public GameObject Appleprefab;
    public GameObject Bananaprefab;
    public GameObject Grapeprefab;
    /// <summary>
    /// The marker pair is created with every spawned object: the drop 0.402 to the left of the
    /// object's x and the bar at its x, both at height 8.3, at z 1.0 and 1.5.
    /// </summary>
    public GameObject Dropprefab;
    public GameObject Drop_Barprefab;

    //3種
    public GameObject Stoneprefab;
    public GameObject Insectprefab;
    public GameObject Leafprefab;

    /// <summary>
    /// Number1prefab through Number9prefab are drawn in order by the number modes, so level 1 can
    /// only produce the first three and level 2 the first five.
    /// </summary>
    public GameObject Number1prefab;
    public GameObject Number2prefab;
    public GameObject Number3prefab;
    public GameObject Number4prefab;
    public GameObject Number5prefab;
    public GameObject Number6prefab;
    public GameObject Number7prefab;
    public GameObject Number8prefab;
    public GameObject Number9prefab;

    //落ちる時間
    public static float fall_time;
    /// <summary>
    /// Seconds gathered since the last spawn; compared against fall_time in Update and reset to 0
    /// on each spawn. It starts at the default 0.
    /// </summary>
    private float delta;

    //フルーツズの数
    public static float fruits_count;

    //トラック
    public GameObject Truck;
    //カゴ
    public GameObject Basket;


    /// <summary>
    /// Bounds for the spawn x. Random.Range with ints excludes the upper bound, so x is an integer
    /// from -10 to 9 and never 10.
    /// </summary>
    int Random_Right = 10;
    int Random_Left = -10;

    /// <summary>
    /// Resets the static round state here because static fields keep their values across scene
    /// loads; otherwise a second round would start with the last round's time, count and interval.
    /// </summary>
    void Awake()
    {
        // CatchObject_Button.tb chooses the catcher: true shows Truck and hides Basket, false does
        // the reverse, so exactly one of the two ends up active.
        if (CatchObject_Button.tb == true)
        {
            //　トラック
            Truck.SetActive(true);
            Basket.SetActive(false);
        }
        else if (CatchObject_Button.tb == false)
        {
            //　カゴ
            Truck.SetActive(false);
            Basket.SetActive(true);
        }
       
        // The list must exist before Update or Destroy_Method runs, as both use it without a null
        // check.
        obj_List = new List<GameObject>();
        ON = false;
        isOnce = true;
        // fruits_count 0 keeps Update from spawning until Fruits_Start sets it to 1. fall_time 3
        // means one object about every 3 seconds unless it is changed elsewhere.
        fruits_count = 0;
        fall_time = 3.0f;
        time = 0f;
    }

    /// <summary>
    /// Starts the round; nothing in Awake calls it. Invoke schedules each step by method name in
    /// seconds of scaled game time, so renaming count3, count2, count1, GO, BGM or Fruits_Start
    /// breaks the schedule, and calling this twice schedules every step twice.
    /// </summary>
    public void Countdown()
    {
        // Timeline from the call: "3" at 1 s, "2" at 2 s, "1" at 3 s, "GO !" with the timer
        // starting at 4 s, and the text cleared at 5 s.
        Invoke("count3", 1.0f);
        Invoke("count2", 2.0f);
        Invoke("count1", 3.0f);
        Invoke("GO", 4.0f);
        Invoke("BGM", 5.0f);

        // Spawning is enabled at 3 s, together with "1" and a second before GO. delta only starts
        // counting once fruits_count is positive, so with fall_time 3 the first object appears at
        // roughly 6 s.
        Invoke("Fruits_Start", 3.0f);
    }

    /// <summary>
    /// count3, count2 and count1 differ only in the digit; each plays count_SE once and overwrites
    /// countdownText.
    /// </summary>
    public void count3()
    {
        count_SE.PlayOneShot(count_SE.clip);
        countdownText.text = "3";
    }

    public void count2()
    {
        count_SE.PlayOneShot(count_SE.clip);
        countdownText.text = "2";
    }

    public void count1()
    {
        count_SE.PlayOneShot(count_SE.clip);
        countdownText.text = "1";
    }

    /// <summary>
    /// Plays the last count sound and sets ON; from this frame on, Update adds frame time to time.
    /// </summary>
    public void GO()
    {
        count_last_SE.PlayOneShot(count_last_SE.clip);
        countdownText.text = "GO !";
        //OFFの時はカウント停止
        ON = true;
    }

    /// <summary>
    /// Clears the "GO !" text one second after GO; it touches no audio source.
    /// </summary>
    public void BGM()
    {
        countdownText.text = "";
    }

    /// <summary>
    /// Opens the spawn branch in Update, which only checks that fruits_count is above 0.
    /// </summary>
    void Fruits_Start()
    {
        fruits_count = 1;
    }

    /// <summary>
    /// Each frame makes two independent checks. The first block runs while misses remain and
    /// handles the timer and spawning; the second runs once the stage passes 8 or misses run out,
    /// and drives the finish phase. Both run in the same frame when the stage ends with misses
    /// left.
    /// </summary>
    public void Update()
    {
        // Once Fruits_Count.miss drops to 0 this whole block stops, so time_text is no longer
        // refreshed and nothing spawns, whatever ON is.
        if (Fruits_Count.miss > 0)
        {
            // The text is written before time is advanced, so it shows the value from the previous
            // frame.
            time_text.text = time.ToString("f1");
            // time only grows between GO and the finish; before GO it reads 0.0.
            if (ON == true)
            {
                time += Time.deltaTime;
            }
            // In this class fruits_count becomes positive only through Fruits_Start and returns to
            // 0 only in the finish block.
            if (fruits_count > 0)
            {
                // Example: with fall_time 3 at 60 frames a second, delta passes 3 after about 181
                // frames, because the check needs strictly more than 3.
                delta += Time.deltaTime;
                //指定秒数より大きければ
                if (delta > fall_time)
                {
                    // delta is set to 0 rather than reduced by fall_time, so the overshoot of the
                    // last frame is dropped and each interval is slightly longer than fall_time.
                    // Exactly one object spawns per interval however long the frame was.
                    delta = 0;
                    // GameMode 0 draws from the fruit and other objects, and 1 and 2 share the
                    // number set below. Any other value spawns nothing but still resets delta.
                    if (Game_Select.GameMode == 0) //果物
                    {
                        // stage_level picks the pool: below 3 is level 1, below 6 level 2, below 9
                        // level 3. Values past 8 also trigger the finish block below, which sets
                        // fruits_count to 0 and so closes this branch from the next frame.
                        if( Fruits_Count.stage_level < 3) //Level1
                        {
                            // Random.Range(0, 3) returns 0, 1 or 2 with equal chance, so apple,
                            // banana and grape each come one time in three.
                            int Fruits_Response = Random.Range(0, 3);
                            switch (Fruits_Response)
                            {
                                // Every case follows the same steps: instantiate, record in
                                // obj_List, pick x, place at height 15, then add the
                                // self-destroying marker pair at that x.
                                case 0:
                                    //上から物体を作成して、ランダムで落下する
                                    GameObject Apple = Instantiate(Appleprefab);
                                    obj_List.Add(Apple);
                                    // The same x feeds the object and its markers, so they line
                                    // up. For example, x = 4 puts the object at (4, 15), the drop
                                    // at (3.598, 8.3) and the bar at (4, 8.3).
                                    int Apple_Random = Random.Range(Random_Left, Random_Right);
                                    // Assigning a Vector2 to a 3D position sets z to 0, unlike the
                                    // markers at z 1.0 and 1.5.
                                    Apple.transform.position = new Vector2(Apple_Random, 15);

                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    // localPosition is used, but the markers are instantiated
                                    // without a parent, so it equals their world position.
                                    Drop_1.transform.localPosition = new Vector3((Apple_Random - 0.402f), 8.3f, 1.0f); //ドロップ
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Apple_Random), 8.3f, 1.5f); //ドロップ

                                    // The delayed Destroy removes the markers on a timer. They are
                                    // not in obj_List, so Destroy_Method does not clear them, and
                                    // any still alive at the finish live out their 3 or 4 seconds.
                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Banana = Instantiate(Bananaprefab);
                                    obj_List.Add(Banana);
                                    int Banana_Random = Random.Range(Random_Left, Random_Right);
                                    Banana.transform.position = new Vector2(Banana_Random, 15);

                                    //ドロップ
                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    // Same placement as the apple case; only the prefab and the
                                    // random x differ.
                                    Drop_2.transform.localPosition = new Vector3((Banana_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Banana_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Grape = Instantiate(Grapeprefab);
                                    obj_List.Add(Grape);
                                    int Grape_Random = Random.Range(Random_Left, Random_Right);
                                    Grape.transform.position = new Vector2(Grape_Random, 15);

                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Grape_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Grape_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                        else if(Fruits_Count.stage_level < 6) //Level2
                        {
                            // Level 2 fruit mode: Random.Range(0, 4) returns 0 to 3, so apple,
                            // banana, grape and leaf each have a one in four chance.
                            int Fruits_Response = Random.Range(0, 4);
                            switch (Fruits_Response)
                            {
                                case 0:
                                    GameObject Apple = Instantiate(Appleprefab);
                                    obj_List.Add(Apple);
                                    int Apple_Random = Random.Range(Random_Left, Random_Right);
                                    Apple.transform.position = new Vector2(Apple_Random, 15);

                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    Drop_1.transform.localPosition = new Vector3((Apple_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Apple_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Banana = Instantiate(Bananaprefab);
                                    obj_List.Add(Banana);
                                    int Banana_Random = Random.Range(Random_Left, Random_Right);
                                    Banana.transform.position = new Vector2(Banana_Random, 15);
                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    Drop_2.transform.localPosition = new Vector3((Banana_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Banana_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Grape = Instantiate(Grapeprefab);
                                    obj_List.Add(Grape);
                                    int Grape_Random = Random.Range(Random_Left, Random_Right);
                                    Grape.transform.position = new Vector2(Grape_Random, 15);

                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Grape_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Grape_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                                // Leaf is the only non-fruit at level 2; it uses the same marker
                                // placement as the fruit.
                                case 3:
                                    GameObject Leaf = Instantiate(Leafprefab);
                                    obj_List.Add(Leaf);
                                    int Leaf_Random = Random.Range(Random_Left, Random_Right);
                                    Leaf.transform.position = new Vector2(Leaf_Random, 15);

                                    GameObject Drop_4 = Instantiate(Dropprefab);
                                    Drop_4.transform.localPosition = new Vector3((Leaf_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_4 = Instantiate(Drop_Barprefab);
                                    Drop_bar_4.transform.localPosition = new Vector3((Leaf_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_4.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_4.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                        else if(Fruits_Count.stage_level < 9) //Level3
                        {
                            // Level 3 fruit mode: 0 to 5, so the three fruit together come up half
                            // the time and stone, insect and leaf the other half.
                            int Fruits_Response = Random.Range(0, 6);
                            switch (Fruits_Response)
                            {
                                case 0:
                                    GameObject Apple = Instantiate(Appleprefab);
                                    obj_List.Add(Apple);
                                    int Apple_Random = Random.Range(Random_Left, Random_Right);
                                    Apple.transform.position = new Vector2(Apple_Random, 15);
                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    Drop_1.transform.localPosition = new Vector3((Apple_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Apple_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Banana = Instantiate(Bananaprefab);
                                    obj_List.Add(Banana);
                                    int Banana_Random = Random.Range(Random_Left, Random_Right);
                                    Banana.transform.position = new Vector2(Banana_Random, 15);
                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    Drop_2.transform.localPosition = new Vector3((Banana_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Banana_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Grape = Instantiate(Grapeprefab);
                                    obj_List.Add(Grape);
                                    int Grape_Random = Random.Range(Random_Left, Random_Right);
                                    Grape.transform.position = new Vector2(Grape_Random, 15);
                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Grape_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Grape_Random), 8.3f, 1.5f); //ドロップ
                                                                                                                  
                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                                // Stone and insect appear only at level 3.
                                case 3:
                                    GameObject Stone = Instantiate(Stoneprefab);
                                    obj_List.Add(Stone);
                                    int Stone_Random = Random.Range(Random_Left, Random_Right);
                                    Stone.transform.position = new Vector2(Stone_Random, 15);

                                    GameObject Drop_4 = Instantiate(Dropprefab);
                                    Drop_4.transform.localPosition = new Vector3((Stone_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_4 = Instantiate(Drop_Barprefab);
                                    Drop_bar_4.transform.localPosition = new Vector3((Stone_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_4.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_4.gameObject, drop_bar_Destroy);

                                    break;
                                case 4:
                                    GameObject Insect = Instantiate(Insectprefab);
                                    obj_List.Add(Insect);
                                    int Insect_Random = Random.Range(Random_Left, Random_Right);
                                    Insect.transform.position = new Vector2(Insect_Random, 15);

                                    GameObject Drop_5 = Instantiate(Dropprefab);
                                    Drop_5.transform.localPosition = new Vector3((Insect_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_5 = Instantiate(Drop_Barprefab);
                                    Drop_bar_5.transform.localPosition = new Vector3((Insect_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_5.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_5.gameObject, drop_bar_Destroy);

                                    break;
                                case 5:
                                    GameObject Leaf = Instantiate(Leafprefab);
                                    obj_List.Add(Leaf);
                                    int Leaf_Random = Random.Range(Random_Left, Random_Right);
                                    Leaf.transform.position = new Vector2(Leaf_Random, 15);

                                    GameObject Drop_6 = Instantiate(Dropprefab);
                                    Drop_6.transform.localPosition = new Vector3((Leaf_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_6 = Instantiate(Drop_Barprefab);
                                    Drop_bar_6.transform.localPosition = new Vector3((Leaf_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_6.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_6.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                    }
                    // This is a separate if rather than else if, but GameMode cannot be 0 and also
                    // 1 or 2, so at most one mode spawns per interval.
                    if(Game_Select.GameMode == 1 || Game_Select.GameMode == 2) // Number
                    {
                        if (Fruits_Count.stage_level < 3) //Level1
                        {
                            // Random.Range(0, 3) gives one of Number1 to Number3, each one time in
                            // three.
                            int Fruits_Response = Random.Range(0, 3);
                            switch (Fruits_Response)
                            {
                                case 0:
                                    GameObject Number1 = Instantiate(Number1prefab);
                                    obj_List.Add(Number1);
                                    int Number1_Random = Random.Range(Random_Left, Random_Right);
                                    Number1.transform.position = new Vector2(Number1_Random, 15);

                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    Drop_1.transform.localPosition = new Vector3((Number1_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Number1_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Number2 = Instantiate(Number2prefab);
                                    obj_List.Add(Number2);
                                    int Number2_Random = Random.Range(Random_Left, Random_Right);
                                    Number2.transform.position = new Vector2(Number2_Random, 15);

                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    Drop_2.transform.localPosition = new Vector3((Number2_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Number2_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Number3 = Instantiate(Number3prefab);
                                    obj_List.Add(Number3);
                                    int Number3_Random = Random.Range(Random_Left, Random_Right);
                                    Number3.transform.position = new Vector2(Number3_Random, 15);

                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Number3_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Number3_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                        else if (Fruits_Count.stage_level < 6) //Level2
                        {
                            // Random.Range(0, 5) gives Number1 to Number5, each with a one in five
                            // chance.
                            int Fruits_Response = Random.Range(0, 5);
                            switch (Fruits_Response)
                            {
                                case 0:
                                    GameObject Number1 = Instantiate(Number1prefab);
                                    obj_List.Add(Number1);
                                    int Number1_Random = Random.Range(Random_Left, Random_Right);
                                    Number1.transform.position = new Vector2(Number1_Random, 15);
                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    Drop_1.transform.localPosition = new Vector3((Number1_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Number1_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Number2 = Instantiate(Number2prefab);
                                    obj_List.Add(Number2);
                                    int Number2_Random = Random.Range(Random_Left, Random_Right);
                                    Number2.transform.position = new Vector2(Number2_Random, 15);
                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    Drop_2.transform.localPosition = new Vector3((Number2_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Number2_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Number3 = Instantiate(Number3prefab);
                                    obj_List.Add(Number3);
                                    int Number3_Random = Random.Range(Random_Left, Random_Right);
                                    Number3.transform.position = new Vector2(Number3_Random, 15);

                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Number3_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Number3_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                                case 3:
                                    GameObject Number4 = Instantiate(Number4prefab);
                                    obj_List.Add(Number4);
                                    int Number4_Random = Random.Range(Random_Left, Random_Right);
                                    Number4.transform.position = new Vector2(Number4_Random, 15);
                                    //ドロップ
                                    GameObject Drop_4 = Instantiate(Dropprefab);
                                    Drop_4.transform.localPosition = new Vector3((Number4_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_4 = Instantiate(Drop_Barprefab);
                                    Drop_bar_4.transform.localPosition = new Vector3((Number4_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_4.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_4.gameObject, drop_bar_Destroy);

                                    break;
                                case 4:
                                    GameObject Number5 = Instantiate(Number5prefab);
                                    obj_List.Add(Number5);
                                    int Number5_Random = Random.Range(Random_Left, Random_Right);
                                    Number5.transform.position = new Vector2(Number5_Random, 15);
                                    //ドロップ
                                    GameObject Drop_5 = Instantiate(Dropprefab);
                                    Drop_5.transform.localPosition = new Vector3((Number5_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_5 = Instantiate(Drop_Barprefab);
                                    Drop_bar_5.transform.localPosition = new Vector3((Number5_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_5.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_5.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                        else if(Fruits_Count.stage_level < 9) //Level3
                        {
                            // Random.Range(0, 9) gives Number1 to Number9, each with a one in nine
                            // chance; case k spawns Number(k+1).
                            int Fruits_Response = Random.Range(0, 9);
                            switch (Fruits_Response)
                            {
                                case 0:
                                    GameObject Number1 = Instantiate(Number1prefab);
                                    obj_List.Add(Number1);
                                    int Number1_Random = Random.Range(Random_Left, Random_Right);
                                    Number1.transform.position = new Vector2(Number1_Random, 15);
                                    //ドロップ
                                    GameObject Drop_1 = Instantiate(Dropprefab);
                                    Drop_1.transform.localPosition = new Vector3((Number1_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_1 = Instantiate(Drop_Barprefab);
                                    Drop_bar_1.transform.localPosition = new Vector3((Number1_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_1.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_1.gameObject, drop_bar_Destroy);

                                    break;
                                case 1:
                                    GameObject Number2 = Instantiate(Number2prefab);
                                    obj_List.Add(Number2);
                                    int Number2_Random = Random.Range(Random_Left, Random_Right);
                                    Number2.transform.position = new Vector2(Number2_Random, 15);
                                    //ドロップ
                                    GameObject Drop_2 = Instantiate(Dropprefab);
                                    Drop_2.transform.localPosition = new Vector3((Number2_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_2 = Instantiate(Drop_Barprefab);
                                    Drop_bar_2.transform.localPosition = new Vector3((Number2_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_2.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_2.gameObject, drop_bar_Destroy);

                                    break;
                                case 2:
                                    GameObject Number3 = Instantiate(Number3prefab);
                                    obj_List.Add(Number3);
                                    int Number3_Random = Random.Range(Random_Left, Random_Right);
                                    Number3.transform.position = new Vector2(Number3_Random, 15);

                                    //ドロップ
                                    GameObject Drop_3 = Instantiate(Dropprefab);
                                    Drop_3.transform.localPosition = new Vector3((Number3_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_3 = Instantiate(Drop_Barprefab);
                                    Drop_bar_3.transform.localPosition = new Vector3((Number3_Random), 8.3f, 1.5f); //ドロップ
                                                                                                                    
                                    Destroy(Drop_3.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_3.gameObject, drop_bar_Destroy);

                                    break;
                                case 3:
                                    GameObject Number4 = Instantiate(Number4prefab);
                                    obj_List.Add(Number4);
                                    int Number4_Random = Random.Range(Random_Left, Random_Right);
                                    Number4.transform.position = new Vector2(Number4_Random, 15);
                                    //ドロップ
                                    GameObject Drop_4 = Instantiate(Dropprefab);
                                    Drop_4.transform.localPosition = new Vector3((Number4_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_4 = Instantiate(Drop_Barprefab);
                                    Drop_bar_4.transform.localPosition = new Vector3((Number4_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_4.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_4.gameObject, drop_bar_Destroy);

                                    break;
                                case 4:
                                    GameObject Number5 = Instantiate(Number5prefab);
                                    obj_List.Add(Number5);
                                    int Number5_Random = Random.Range(Random_Left, Random_Right);
                                    Number5.transform.position = new Vector2(Number5_Random, 15);

                                    //ドロップ
                                    GameObject Drop_5 = Instantiate(Dropprefab);
                                    Drop_5.transform.localPosition = new Vector3((Number5_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_5 = Instantiate(Drop_Barprefab);
                                    Drop_bar_5.transform.localPosition = new Vector3((Number5_Random), 8.3f, 1.5f); //ドロップ
                                                                                                                    
                                    Destroy(Drop_5.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_5.gameObject, drop_bar_Destroy);

                                    break;
                                case 5:
                                    GameObject Number6 = Instantiate(Number6prefab);
                                    obj_List.Add(Number6);
                                    int Number6_Random = Random.Range(Random_Left, Random_Right);
                                    Number6.transform.position = new Vector2(Number6_Random, 15);
                                    //ドロップ
                                    GameObject Drop_6 = Instantiate(Dropprefab);
                                    Drop_6.transform.localPosition = new Vector3((Number6_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_6 = Instantiate(Drop_Barprefab);
                                    Drop_bar_6.transform.localPosition = new Vector3((Number6_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_6.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_6.gameObject, drop_bar_Destroy);

                                    break;
                                case 6:
                                    GameObject Number7 = Instantiate(Number7prefab);
                                    obj_List.Add(Number7);
                                    int Number7_Random = Random.Range(Random_Left, Random_Right);
                                    Number7.transform.position = new Vector2(Number7_Random, 15);
                                    //ドロップ
                                    GameObject Drop_7 = Instantiate(Dropprefab);
                                    Drop_7.transform.localPosition = new Vector3((Number7_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_7 = Instantiate(Drop_Barprefab);
                                    Drop_bar_7.transform.localPosition = new Vector3((Number7_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_7.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_7.gameObject, drop_bar_Destroy);

                                    break;
                                case 7:
                                    GameObject Number8 = Instantiate(Number8prefab);
                                    obj_List.Add(Number8);
                                    int Number8_Random = Random.Range(Random_Left, Random_Right);
                                    Number8.transform.position = new Vector2(Number8_Random, 15);
                                    //ドロップ
                                    GameObject Drop_8 = Instantiate(Dropprefab);
                                    Drop_8.transform.localPosition = new Vector3((Number8_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_8 = Instantiate(Drop_Barprefab);
                                    Drop_bar_8.transform.localPosition = new Vector3((Number8_Random), 8.3f, 1.5f); //ドロップ

                                    Destroy(Drop_8.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_8.gameObject, drop_bar_Destroy);

                                    break;
                                case 8:
                                    // Case 8 is the top of the range, since Random.Range(0, 9)
                                    // never returns 9.
                                    GameObject Number9 = Instantiate(Number9prefab);
                                    obj_List.Add(Number9);
                                    int Number9_Random = Random.Range(Random_Left, Random_Right);
                                    Number9.transform.position = new Vector2(Number9_Random, 15);
                                    //ドロップ
                                    GameObject Drop_9 = Instantiate(Dropprefab);
                                    Drop_9.transform.localPosition = new Vector3((Number9_Random - 0.402f), 8.3f, 1.0f);
                                    GameObject Drop_bar_9 = Instantiate(Drop_Barprefab);
                                    Drop_bar_9.transform.localPosition = new Vector3((Number9_Random), 8.3f, 1.5f); //ドロップ
                                    Destroy(Drop_9.gameObject, drop_Destroy);
                                    Destroy(Drop_bar_9.gameObject, drop_bar_Destroy);

                                    break;
                            }
                        }
                    }
                }

            }
        }

        // Runs every frame from the moment the stage passes 8 or misses reach 0. Nothing here
        // resets those counters, so the block keeps running until the scene changes.
        if (Fruits_Count.stage_level > 8 || Fruits_Count.miss<=0)
        {
            // ON is still true on the first frame of the finish sequence only, so the sound starts
            // once.
            if (ON) Finish_SE.PlayOneShot(Finish_SE.clip);
            // Clearing ON stops the round timer and makes the sound check above false from the
            // next frame.
            ON = false;
            // Closes the spawn branch, so nothing more spawns even when the stage ends with misses
            // left.
            fruits_count = 0;
            // Called on every finish frame. After the first frame the list holds only destroyed
            // objects, which the null check skips.
            Destroy_Method();
            finishText.text = "Finish !";
            // finishtime starts at 4, so the sound is stopped 1.5 s in and the texts are cleared 4
            // s in.
            finishtime -= Time.deltaTime;
            // True on every later frame as well; Stop on the source ends the finish sound 1.5 s
            // after it started.
            if (finishtime <= 2.5f)
            {
                Finish_SE.Stop();
            }

            if (finishtime <= 0)
            {
                finishText.text = "";
                // When misses remain, the first block still writes time_text earlier in the same
                // frame, but this line runs after it, so the text stays empty each frame.
                time_text.text = "";
                // The guard is needed because this branch runs on every frame until the scene
                // loads.
                if (isOnce)
                {
                    // Needs a GazeView in the scene: FindObjectOfType returns null otherwise and
                    // the call throws.
                    FindObjectOfType<GazeView>().HeatMapCreating();
                    isOnce = false;
                }
       
                // Counts down from 10 with scaled frame time and is redrawn with one decimal each
                // frame.
                EyeMoT_time -= Time.deltaTime;
                EyeMoT_timeText.text = EyeMoT_time.ToString("f1");

                if (EyeMoT_time <= 0)
                {
                    // Loads the scene by the name "Finish", which must be in the build settings.
                    // The condition stays true on every later frame until the load happens.
                    SceneManager.LoadScene("Finish");
                }
            }
        }
    }

    /// <summary>
    /// Destroys each object in obj_List that is still alive; the list itself is not cleared and
    /// keeps its references.
    /// </summary>
    public void Destroy_Method()
    {
        foreach (GameObject obj in obj_List)
        {
            // Unity's overloaded comparison treats destroyed objects as null, so objects destroyed
            // earlier by any code are skipped.
            if (obj != null)
            {
                Destroy(obj);
            }
        }
    }
}
