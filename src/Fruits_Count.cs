/*
 * Runs one falling-object catching game through nine stages, with the goal type picked by
 * Game_Select.GameMode. Mode 0 asks for counts of each fruit kind, mode 1 for a target sum of
 * caught numbers, and mode 2 for an exact sequence of numbers. Awake builds all goals up front for
 * modes 0 and 1, or the first sequence for mode 2, then opens the rule screen. Update redraws the
 * HUD every frame from shared state: dic holds the remaining counts, dic_Q the original targets,
 * and num_stage with element tracks sequence progress. OnCollisionEnter scores each object that
 * lands and calls Miss or Clear; Clear advances the static stage_level, speeds up falling, loads
 * the next goal, and chains Next1, Next2 and Stage_Open through name-based Invoke calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// Scoring happens in OnCollisionEnter, so this object needs a non-trigger collider, and Unity only
/// raises that event when one side of the contact has a Rigidbody.
/// </summary>
public class Fruits_Count : MonoBehaviour {

    /// <summary>
    /// Keys of the mode 0 goals, compared as-is against the names of landed objects; Unity names
    /// instantiated copies "&lt;prefab&gt;(Clone)", hence the suffix.
    /// </summary>
    string[] fruits_name = { "Apple(Clone)", "Banana(Clone)", "Grape(Clone)" };
    /// <summary>
    /// Mode 1 stores its single target under this one key, and both Update and OnCollisionEnter
    /// look it up by the literal "Number".
    /// </summary>
    string[] num_name = {"Number"};

    /// <summary>
    /// Entry k names the number k+1; Set_NextNumberBall's switch and the random_key indices in
    /// Awake and Clear rely on this order.
    /// </summary>
    string[] num_name2 = { "One(Clone)","Two(Clone)", "Three(Clone)", "Four(Clone)","Five(Clone)", "Six(Clone)","Seven(Clone)", "Eight(Clone)", "Nine(Clone)" };
    /// <summary>
    /// Mode 2 sequence for the current stage: entries 0 to stage_level are filled and the rest stay
    /// null, so a stage n sequence has n entries.
    /// </summary>
    string[] num_stage;

    List<GameObject> order_ImageArray = new List<GameObject>();
    /// <summary>
    /// 3x3 grid of local positions for the order images, filled row by row from the top left;
    /// Display_TakeOder puts order entry i at slot i, so a four-entry order fills the top row and
    /// then the middle-left cell.
    /// </summary>
    readonly Vector2[] NumberImagePosArray = new Vector2[]{
    new Vector2(left_x,upper_y),
    new Vector2(center_x,upper_y),
    new Vector2(right_x,upper_y),
    new Vector2(left_x,center_y),
    new Vector2(center_x,center_y),
    new Vector2(right_x,center_y),
    new Vector2(left_x,under_y),
    new Vector2(center_x,under_y),
    new Vector2(right_x,under_y)
  };

/// <summary>
/// Images of the current mode 2 order; Display_TakeOder destroys them all before drawing the next
/// order.
/// </summary>
List<GameObject> list_TakeOrderImage = new List<GameObject>();
        /// <summary>
        /// Grid offsets used by NumberImagePosArray; the initializer above can read them because
        /// they are compile-time constants.
        /// </summary>
        private const float left_x = -95;
        private const float center_x = 0;
        private const float right_x = 95;
        private const float upper_y = 55;
        private const float center_y = 0;
        private const float under_y = -55;

        /// <summary>
        /// Remaining counts for the current stage. It is the same dictionary object as
        /// Dic_List[stage_level], so the decrements in OnCollisionEnter also change that list
        /// entry.
        /// </summary>
        private Dictionary<string, int> dic;
        /// <summary>
        /// Nine prebuilt stage goals, indexed by stage_level; it stays empty in mode 2.
        /// </summary>
        private List<Dictionary<string, int>> Dic_List;
        /// <summary>
        /// Copy of the current stage's starting targets; it is never decremented, so the HUD can
        /// show "caught/target" while dic counts down.
        /// </summary>
        private Dictionary<string, int> dic_Q;
        [SerializeField] public Image[] stage;
        [SerializeField] public Image[] hint;
        [SerializeField] public Image[] hint2;

        /// <summary>
        /// Static, so its value is shared by all instances and outlives a scene reload; Awake
        /// resets it to 0. Values 0 to 8 index the stage images, and 9 means every stage has been
        /// cleared.
        /// </summary>
        public static int stage_level = 0;
        /// <summary>
        /// Phase for the pulsing highlight of the current stage icon; it grows without bound
        /// because only its sine is used.
        /// </summary>
        float stage_time;

        public Text clear_text;

        public GameObject StageUI;
        public Text stage_Text;

        public GameObject RuleUI;
        public TextMeshProUGUI next;
        public AudioSource Decision_SE;

        /// <summary>
        /// Found once in Awake; Clear calls its Destroy_Method on every stage clear.
        /// </summary>
        private Game_Text GT;
        public GameObject CountUI;
        public Text Apple_count_Text;
        public Text Banana_count_Text;
        public Text Grape_count_Text;
        public AudioSource Score_SE;
        public AudioSource Level_Up_SE;

        public  GameObject Effect;
        public GameObject Level_Up_Effect;

        /// <summary>
        /// Per-stage catch tallies for the HUD. They count every catch of that fruit, including
        /// ones that counted as a miss.
        /// </summary>
        private int Apple_num;
        private int Banana_num;
        private int Grape_num;
        /// <summary>
        /// Mode 1 running sum of accepted numbers, reverted when a catch overshoots the target.
        /// </summary>
        private int total_num;
        /// <summary>
        /// Value of the number just caught in mode 1; it is reset to 0 after each scored or
        /// rejected catch.
        /// </summary>
        private int plus_num;
        public Text total_num_text;

        public Image Box;
        public Text Apple_full_Text;
        public Text Banana_full_Text;
        public Text Grape_full_Text;
        public GameObject HintUI;
        /// <summary>
        /// Tracks which panel the D key last showed: false for the count panel, true for the hint
        /// panel.
        /// </summary>
        bool D_Push = false;

        /// <summary>
        /// Fruit icons indexed like fruits_name: 0 for Apple, 1 for Banana, 2 for Grape.
        /// </summary>
        [SerializeField]public Sprite[] sprite;
        [SerializeField]public Sprite[] num;
        public Image fruits_Image1;
        public Image fruits_Image2;
        public Image fruits_Image3;

        public Image num_Image1;
        public Image num_Image2;
        public Image num_Image3;
        public Image num_Image4;
        public Image num_Image5;
        public Image num_Image6;
        public Image num_Image7;
        public Image num_Image8;
        public Image num_Image9;

        [SerializeField]GameObject text_Array;
        public Text fruits_text1;
        public Text fruits_text2;
        public Text fruits_text3;

        [SerializeField]public GameObject[] truck;

        /// <summary>
        /// Lives left, static like stage_level. Each Miss decrements it and then hides truck[miss],
        /// so the trucks disappear from the highest index down.
        /// </summary>
        public static int miss;
        public Image img;
        public AudioSource Failure_SE;

        private string key_Start = "START";
        private string key_Next = "NEXT";
        private string text_Start;
        private string text_Next;

        /// <summary>
        /// Position within num_stage of the next number expected in mode 2; it advances only on a
        /// correct catch and returns to 0 in Clear.
        /// </summary>
        int element;

        /// <summary>
        /// Index k holds the image for number k+1, as read by Set_NextNumberBall and by
        /// Display_TakeOder through random_key.
        /// </summary>
        [SerializeField] private GameObject[] Prefab_ImageNumbers = new GameObject[8];
        /// <summary>
        /// Holds the "next number" images; only the last entry is still alive, because
        /// Set_NextNumberBall destroys it before adding the next one.
        /// </summary>
        List<GameObject> list_ImageNumber = new List<GameObject>();
        
        /// <summary>
        /// Local position and scale on CountCanvas for the "next number" image.
        /// </summary>
        readonly Vector3 Instance_Point = new Vector3(375f, 20f, 0);
        readonly Vector3 ImageNumber_Scale = new Vector3(0.45f, 0.45f, 1f);
        [SerializeField] private Canvas StageCanvas;
        [SerializeField] private Canvas CountCanvas;

        /// <summary>
        /// Resets every piece of state, including the statics stage_level, miss and Fall.speed, so
        /// a reloaded scene starts from stage 1 with full lives.
        /// </summary>
        public void Awake(){
            // Looks up the localized button captions once, keyed by the current language; Update
            // appends the arrow hint to them every frame.
            text_Start = Localize._localizeData[key_Start][Localize.Get_Key_Lanage(Localize.langage)];
            text_Next = Localize._localizeData[key_Next][Localize.Get_Key_Lanage(Localize.langage)];

        num_stage = new string[9];
        for(int i=0;i<num_stage.Length;i++){
            num_stage[i] = null;
        }

            // Must run before any Clear, which calls GT.Destroy_Method without a null check.
            GT = FindObjectOfType<Game_Text>();
            Apple_num = 0;
            Banana_num = 0;
            Grape_num = 0;
            total_num = 0;
            plus_num = 0;
            element = 0;
            // Five lives, counted down by Miss, which uses the value as an index into truck.
            miss = 5;

            // Shows every truck again, since Miss hides one per lost life.
            for (int i = 0; i < truck.Length;i++){
            truck[i].SetActive(true);
            }

            // Starts the full-screen flash invisible; Miss and Clear tint it, and Update fades it
            // back.
            img.color = Color.clear;
            CountUI.SetActive(true);
            HintUI.SetActive(false);
            D_Push = false;
            stage_level = 0;

            // Falling speed is negative and becomes more negative by 0.5 per clear, so the
            // starting value has to be reset here.
            Fall.speed = -3;

            // Update assigns fruit icons to the first slot whose sprite is still null, so every
            // slot must start empty for the first fruit to land in slot 1.
            fruits_Image1.sprite = null;
            fruits_Image2.sprite = null;
            fruits_Image3.sprite = null;
            // Slots 2 and 3 stay transparent until Update gives them a second or third fruit kind
            // and sets them opaque.
            if (fruits_Image2.sprite ==null){
                fruits_Image2.color = new Color(1,1,1,0);
            }
            if (fruits_Image3.sprite ==null){
                fruits_Image3.color = new Color(1,1,1,0);
            }

            // The nine number images are cleared and, except the first, made transparent; nothing
            // else in this class assigns their sprites.
            num_Image1.sprite = null;
            num_Image2.sprite = null;
            num_Image3.sprite = null;
            num_Image4.sprite = null;
            num_Image5.sprite = null;
            num_Image6.sprite = null;
            num_Image7.sprite = null;
            num_Image8.sprite = null;
            num_Image9.sprite = null;

            if (num_Image2.sprite ==null){
                num_Image2.color = new Color(1,1,1,0);
            }
            if (num_Image3.sprite ==null){
                num_Image3.color = new Color(1,1,1,0);
            }
            if (num_Image4.sprite ==null){
                num_Image4.color = new Color(1,1,1,0);
            }
            if (num_Image5.sprite ==null){
                num_Image5.color = new Color(1,1,1,0);
            }
            if (num_Image6.sprite ==null){
                num_Image6.color = new Color(1,1,1,0);
            }
            if (num_Image7.sprite ==null){
                num_Image7.color = new Color(1,1,1,0);
            }
            if (num_Image8.sprite ==null){
                num_Image8.color = new Color(1,1,1,0);
            }
            if (num_Image9.sprite ==null){
                num_Image9.color = new Color(1,1,1,0);
            }

            // Nine stages are built whatever the mode, but only modes 0 and 1 add entries. The
            // mode-specific visibility settings inside the loop simply repeat each pass.
            Dic_List = new List<Dictionary<string, int>>();
            for (int i = 0; i < 9;i++){
            if (Game_Select.GameMode == 0){
                fruits_Image1.color = new Color(1,1,1,1);
                num_Image1.color = new Color(1,1,1,0);
                text_Array.SetActive(false);
                Box.color = new Color(1,1,1,0);
            // Random.Range with ints excludes the upper bound. Stages 1, 4 and 7 ask for 1 to 3 of
            // a fruit, stages 2, 5 and 8 for 4 to 6, and stages 3, 6 and 9 for 7 to 9.
            dic = new Dictionary<string, int>();
            switch(i) { 
            case 0:
                // Stages 1 to 3 use one random fruit kind; stages 4 to 6 use two distinct kinds,
                // and stages 7 to 9 use all three.
                dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(1, 4));
                break;
            case 1:
            dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(4, 7));
            break;
            
            case 2:
            dic.Add(fruits_name[Random.Range(0, fruits_name.Length)], Random.Range(7, 10));
            break;
          
            case 3:
            // Dictionary keys must be unique, so drawing a kind already present undoes the step
            // (a--) and draws again until enough distinct kinds exist.
            for (int a = 0; a < 2; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(1, 4);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;

            case 4:
             for (int a = 0; a < 2; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(4, 7);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;

            case 5:
             for (int a = 0; a < 2; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(7, 10);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;

            case 6:
            // Three distinct kinds out of three means every fruit appears, and only the counts and
            // the key insertion order are random.
            for (int a = 0; a < 3; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(1, 4);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;

            case 7:
            for (int a = 0; a < 3; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(4, 7);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;
            
            case 8:
            for (int a = 0; a < 3; a++)
            {
                int num = Random.Range(0, fruits_name.Length);
                int Q = Random.Range(7, 10);
                if (dic.ContainsKey(fruits_name[num]))
                {
                    a--;
                }
                else if (!dic.ContainsKey(fruits_name[num]))
                {
                    dic.Add(fruits_name[num], Q);
                }
            }
            break;
            
            }
            // Stored in stage order, so Dic_List[stage_level] is the goal for the stage shown as
            // stage_level + 1.
            Dic_List.Add(dic);
            }
            else if (Game_Select.GameMode == 1){
                fruits_Image1.color = new Color(1,1,1,0);
                num_Image1.color = new Color(1,1,1,0);
                text_Array.SetActive(false);
                Box.color = new Color(1,1,1,1);

                // Mode 1 stage n asks for a sum in the range 3n-2 to 3n; for example, stage 4
                // draws 10, 11 or 12.
                dic = new Dictionary<string, int>();
                 switch(i) { 
            case 0:
                dic.Add(num_name[0], Random.Range(1, 4));
                break;
            case 1:
            dic.Add(num_name[0], Random.Range(4, 7));
            break;
            
            case 2:
            dic.Add(num_name[0], Random.Range(7, 10));
            break;

            case 3:
            dic.Add(num_name[0], Random.Range(10, 13));
            break;

            case 4:
            dic.Add(num_name[0], Random.Range(13, 16));
            break;

            case 5:
            dic.Add(num_name[0], Random.Range(16, 19));
            break;

            case 6:
            dic.Add(num_name[0], Random.Range(19, 22));
            break;

            case 7:
            dic.Add(num_name[0], Random.Range(22, 25));
            break;

            case 8:
            dic.Add(num_name[0], Random.Range(25, 28));
            break;
            
            }
            // Still inside the nine-pass loop, so Dic_List ends with one sum target per stage.
            Dic_List.Add(dic);
            }
            }
            // Mode 2 builds only the first order here. With stage_level at 0 it has one entry,
            // drawn from One to Three, and Clear builds each later order.
            if (Game_Select.GameMode == 2){
                Apple_count_Text.text = "Next";
                fruits_Image1.color =new Color(1,1,1,0);
                num_Image1.color = new Color(1,1,1,1);
                Box.color= new Color(1,1,1,0);

                // Keeps the drawn indices so the same numbers can be drawn as prefab images by
                // Display_TakeOder.
                List<int> order_args = new List<int>();
                for (int i2 = 0;i2 < stage_level + 1;i2++){
                    int random_key = Random.Range(0, 3);

                    num_stage[i2] = num_name2[random_key];
                    order_args.Add(random_key);
                }
                // Shows the first expected number; element is 0 at this point.
                Set_NextNumberBall(element);
                Display_TakeOder(order_args.ToArray());
            }
             // Logs every stage goal, then points dic at the first one; dic_Q is copied because
             // dic will be decremented.
             if (Game_Select.GameMode == 0){
                 for(int i = 0;i < Dic_List.Count;i++){
                foreach (KeyValuePair<string, int> v in Dic_List[i])
                {
                    Debug.Log("Stage : " + (i + 1) + " = " + v.Key + " : " + v.Value);
                }
                }
            dic = Dic_List[stage_level]; 
            // A new Dictionary built from another copies its entries, so later catches never
            // change these targets.
            dic_Q = new Dictionary<string, int>(Dic_List[stage_level]);          
            }
            else if (Game_Select.GameMode == 1){
                 for(int i = 0;i < Dic_List.Count;i++){
                foreach (KeyValuePair<string, int> v in Dic_List[i])
                {
                    Debug.Log("Stage : " + (i + 1) +" = " + v.Value);
                }
                }
            dic = Dic_List[stage_level]; 
            dic_Q = new Dictionary<string, int>(Dic_List[stage_level]);  

            // Hint images start transparent in modes 1 and 2; mode 0 leaves them as the scene set
            // them.
            for (int i3 = 0; i3 < hint.Length; i3++){
            hint[i3].color = new Color(1,1,1,0);
            }
            for (int i4 = 0; i4 < hint2.Length; i4++){
                hint2[i4].color = new Color(1, 1, 1, 0); 
            }        
            }
            else if (Game_Select.GameMode == 2){
            for (int i5 = 0; i5 < hint.Length; i5++){
            hint[i5].color = new Color(1,1,1,0);
            }
            for (int i6 = 0; i6 < hint2.Length; i6++){
                hint2[i6].color = new Color(1, 1, 1, 0); 
            }
            }

            // All stage icons start hidden; Update pulses only the current one, and Clear fixes
            // cleared ones at full alpha.
            for (int i7 = 0; i7 < stage.Length; i7++){
                stage[i7].color = new Color(0, 0, 0, 0); 
            }

            // Opens the rule panel as the last step of setup.
            Rule_Open();
        }
        public void Rule_Open(){
            RuleUI.SetActive (true);
        }

        /// <summary>
        /// Called by name through Invoke from Next1 and Next2, so renaming it breaks those calls.
        /// </summary>
        public void Stage_Open(){
            StageUI.SetActive (true);
        }
        public void Update () {

            // Falls back to finding the caption by object name when the inspector field is empty.
            if (next == null){
                next = GameObject.Find("Text_Start").GetComponent<TextMeshProUGUI >();
            }
            // The first stage shows the START caption, and every later stage shows NEXT.
            if (stage_level < 1){
                next.text = text_Start + "[→]";
            }
            else {
                next.text = text_Next + "[→]";
            }

            // Multiplying by 3 makes one sine cycle of the highlight last about 2.1 seconds
            // (2π/3).
            stage_time += Time.deltaTime * 3f;
            // Stages 1 to 3, 4 to 6 and 7 to 9 use three colour tiers, the same ones Clear uses.
            // After all nine stages stage_level is 9 and none of these branches runs, so no
            // out-of-range icon is touched.
            if (stage_level < 3){
            // The computed alpha Sin + 0.7 swings from -0.3 to 1.7 as written.
            stage[stage_level].color = new Color(126f/255f, 225f/255f, 217f/255f, Mathf.Sin(stage_time) + 0.7f);
            }
            else if (stage_level < 6){
            stage[stage_level].color = new Color(1f, 0.9574206f, 0.4009434f, Mathf.Sin(stage_time) + 0.7f);
            }
            else if (stage_level < 9){
            stage[stage_level].color = new Color(1f, 0.3142647f, 0.2877358f, Mathf.Sin(stage_time) + 0.7f);
            }

            // Moves a fraction of the way toward clear each frame, so the red Miss flash and the
            // pale Clear flash fade out over roughly a second.
            img.color = Color.Lerp(img.color, Color.clear, Time.deltaTime);
            
            // The D key toggles between the count and hint panels in modes 0 and 1; mode 2 ignores
            // it.
            if (Game_Select.GameMode != 2 && Input.GetKeyDown(KeyCode.D)){
            Decision_SE.PlayOneShot(Decision_SE.clip);
            if (!D_Push){
                CountUI.SetActive(false);
                HintUI.SetActive(true);
                D_Push = true;
            }
            else if (D_Push){
                HintUI.SetActive(false);
                CountUI.SetActive(true);
                D_Push = false;
            }
        }
            stage_Text.text = "Stage : " + (stage_level + 1);

            // Mode 0 redraws the goal every frame from dic's keys, taking target numbers from
            // dic_Q so they stay fixed while dic counts down.
            if (Game_Select.GameMode == 0){
            //個数振り分け
            Apple_count_Text.text = "×" + Apple_num.ToString();
            Banana_count_Text.text = "×" + Banana_num.ToString() ;
            Grape_count_Text.text = "×" + Grape_num.ToString();

            // Logs once per goal fruit per frame.
            foreach (string key in dic.Keys){
            Debug.Log("値：" + dic_Q[key]);

            // The slot is the first one whose sprite is still null. After a reset the keys fill
            // slots 1, 2 and 3 in enumeration order. On later frames an earlier key may write to
            // the last slot, but the key that owns it writes there after it within the same frame.
            if (key=="Apple(Clone)") {
                // With one kind, slot 1 is always used, and the other slots stay transparent from
                // Awake.
                if (dic.Keys.Count == 1){
                    fruits_Image1.sprite = sprite[0];
                fruits_text1.text = "☓     " + dic_Q[key];
                
                Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                }
                else if (dic.Keys.Count == 2){
                    // Apple text shows progress as caught/target, for example "2/5" after two
                    // apples on a target of five.
                    if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[0];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                    }
                    else {
                        // Slot 2 starts transparent, so it is made opaque when it receives a
                        // fruit.
                        fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[0];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                    }
                }
                else if (dic.Keys.Count == 3){
                    if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[0];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                    }
                    else if (fruits_Image2.sprite == null){
                        fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[0];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                    }
                    else {
                        fruits_Image3.color = new Color(1,1,1,1);
                        fruits_Image3.sprite = sprite[0];
                        fruits_text3.text = "☓     " + dic_Q[key];
                
                        Apple_full_Text.text = Apple_num +"/"+ dic_Q[key];
                    }
                }
            }

            else if (key=="Banana(Clone)"){
                 if (dic.Keys.Count == 1){
                    fruits_Image1.sprite = sprite[1];
                fruits_text1.text = "☓     " + dic_Q[key];
                
                Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                }
                else if (dic.Keys.Count == 2){
                    if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[1];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                    }
                    else{
                         fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[1];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                    }
                }
                else if (dic.Keys.Count == 3){
                     if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[1];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                    }
                    else if (fruits_Image2.sprite == null){
                        fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[1];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                    }
                    else {
                        fruits_Image3.color = new Color(1,1,1,1);
                        fruits_Image3.sprite = sprite[1];
                        fruits_text3.text = "☓     " + dic_Q[key];
                
                        Banana_full_Text.text = Banana_num +"/"+ dic_Q[key];
                    }
                }
            }

            else if (key=="Grape(Clone)"){
                 if (dic.Keys.Count == 1){
                     fruits_Image1.sprite = sprite[2];
                fruits_text1.text = "☓     " + dic_Q[key];
                
                Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                }
                else if (dic.Keys.Count == 2){
                    if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[2];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                    }
                    else{
                        fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[2];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                    }
                }
                else if (dic.Keys.Count == 3){
                    if (fruits_Image1.sprite == null){
                        fruits_Image1.sprite = sprite[2];
                        fruits_text1.text = "☓     " + dic_Q[key];
                
                        Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                    }
                    else if (fruits_Image2.sprite == null){
                        fruits_Image2.color = new Color(1,1,1,1);
                        fruits_Image2.sprite = sprite[2];
                        fruits_text2.text = "☓     " + dic_Q[key];
                
                        Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                    }
                    else{
                        fruits_Image3.color = new Color(1,1,1,1);
                        fruits_Image3.sprite = sprite[2];
                        fruits_text3.text = "☓     " + dic_Q[key];
                
                        Grape_full_Text.text = Grape_num+"/"+ dic_Q[key];
                    }
                }
            }
        }
        }
            else if (Game_Select.GameMode == 1){
                // In mode 1 the Apple and Banana labels are reused as a "Total" caption and the
                // running sum.
                Apple_count_Text.text = "Total";
                Banana_count_Text.text = total_num.ToString();
                foreach (string key in dic.Keys){
                    if (key == "Number"){
                        // Shows the fixed target taken from dic_Q, not the shrinking remainder
                        // held in dic.
                        total_num_text.text = dic_Q[key].ToString();

                       Banana_full_Text.text = total_num +"/"+ dic_Q[key];
                    }
                }
            }
            else if (Game_Select.GameMode == 2){
                // In mode 2 the first count label becomes a "Next" caption beside the next-number
                // image.
                Apple_count_Text.text = "Next";
            }
            }

            /// <summary>
            /// Draws the whole mode 2 order as number images on StageCanvas: the previous order's
            /// images are destroyed, then one image per order entry is placed on the 3x3 grid.
            /// </summary>
            private void Display_TakeOder(int[] order_numbers){
                //お題の表示
        Vector3 scale = new Vector3(0.6f, 0.6f, 1f);

        for (int i = 0; i < list_TakeOrderImage.Count; i++){
            Destroy(list_TakeOrderImage[i]);
        }
        // A new list replaces the old one so the destroyed objects are not kept around.
        list_TakeOrderImage = new List<GameObject>();

        // The grid has nine cells, so an order can have at most nine entries, matching stage_level
        // + 1 for stages 1 to 9.
        for (int i = 0; i < order_numbers.Length; i++){
            // order_numbers[i] is a random_key, so key 0 draws the image for One.
            GameObject instance = Instantiate(Prefab_ImageNumbers[order_numbers[i]], NumberImagePosArray[i], Quaternion.identity);
            instance.transform.SetParent(StageCanvas.transform);
          instance.GetComponent<RectTransform>().localPosition = NumberImagePosArray[i];//RectTransform型でもローカル座標を指定できるのでこの処理は無くても良いかも
          instance.GetComponent<RectTransform>().localScale = scale;
          list_TakeOrderImage.Add(instance);
        }
            }

    /// <summary>
    /// Replaces the single "next number" image with the one for num_stage[element] and places it on
    /// CountCanvas at Instance_Point.
    /// </summary>
    private void Set_NextNumberBall(int element){
        // Past the end of the nine-entry sequence there is nothing to show, so nothing changes.
        if (element >= num_stage.Length)
        {
          return;
        }
        Debug.Log("element: " + element);
        Debug.Log("object:" + num_stage[element]);
        // Only the newest image is alive, so destroying the last entry removes the one currently
        // on screen.
        if (list_ImageNumber.Count > 0)
        {
          Destroy(list_ImageNumber[list_ImageNumber.Count - 1]);
        }

        // Each name in num_name2 selects the prefab one below its number, for example
        // "Five(Clone)" selects Prefab_ImageNumbers[4].
        switch (num_stage[element])
        {
            case "One(Clone)":
            list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[0]));
            break;

            case "Two(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[1]));//何か数値を代入しているわけではなく、リストの最後にオブジェクト自体を追加している
          break;

          case "Three(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[2]));
          break;

          case "Four(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[3]));
          break;

          case "Five(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[4]));//何か数値を代入しているわけではなく、リストの最後にオブジェクト自体を追加している
          break;

          case "Six(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[5]));
          break;

          case "Seven(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[6]));
          break;

          case "Eight(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[7]));
          break;

          case "Nine(Clone)":
          list_ImageNumber.Add(Instantiate(Prefab_ImageNumbers[8]));
          break;
        }
        //ここはやる事は基本的にあまり変わらないため、作成したオブジェクトをローカルに操作してるだけ

        list_ImageNumber[list_ImageNumber.Count - 1].transform.SetParent(CountCanvas.transform);
        // The new image always sits at the same spot and scale, whichever number it shows.
        RectTransform rt = list_ImageNumber[list_ImageNumber.Count - 1].GetComponent<RectTransform>();
        rt.localPosition = Instance_Point;
        rt.localScale = ImageNumber_Scale;
    }

            /// <summary>
            /// Every object that touches this collider is consumed, and how it scores depends on
            /// the game mode.
            /// </summary>
            public void OnCollisionEnter(Collision obj) {
                // Unity's Destroy takes effect at the end of the frame, so the object's name is
                // still readable by the checks below.
                Destroy(obj.gameObject);

                // Mode 0: tally the fruit for the HUD, then score it against the remaining count
                // for its kind.
                if (Game_Select.GameMode == 0){
                if(obj.gameObject.name == "Apple(Clone)") {
                Apple_num += 1;
                }
                else if (obj.gameObject.name == "Banana(Clone)"){
                    Banana_num += 1;
                }
                else if (obj.gameObject.name == "Grape(Clone)"){
                    Grape_num += 1;
                } 

                // Fruit kinds that are not in this stage's goal count as a miss.
                if (dic.ContainsKey(obj.gameObject.name)){
                    if(obj.gameObject.name == "Apple(Clone)"){
                            // Example: with Apple at 2 remaining, two apples score and bring it to
                            // 0, and a third apple falls to the Miss branch because the count is
                            // already 0.
                            int Count = dic["Apple(Clone)"];
                            if (Count > 0){
                                GenerateEffect ();
                            Score_SE.PlayOneShot (Score_SE.clip);
                            Count -= 1;
                            dic["Apple(Clone)"] = Count;

                            // Sends the same message on every successful catch in all three modes.
                            VibemanState.Write_Messeage("9");
                            }
                            else {
                                Miss();
                            }
                    }
                        else if (obj.gameObject.name == "Banana(Clone)"){
                            int Count = dic["Banana(Clone)"];
                            if (Count > 0){
                                GenerateEffect ();
                            Score_SE.PlayOneShot (Score_SE.clip);
                            Count -= 1;
                            dic["Banana(Clone)"] = Count;

                            VibemanState.Write_Messeage("9");
                            }
                            else {
                                Miss();
                            }
                    }
                        
                        else if (obj.gameObject.name == "Grape(Clone)"){
                            int Count = dic["Grape(Clone)"];
                            if (Count > 0){
                                GenerateEffect ();
                            Score_SE.PlayOneShot (Score_SE.clip);
                            Count -= 1;
                            dic["Grape(Clone)"] = Count;

                            VibemanState.Write_Messeage("9");
                            }
                            else {
                                Miss();
                            }
                    }
                    }
                   else {
                       Miss();
                   }

                    // The stage is cleared only when every goal kind has reached exactly 0,
                    // checked after each catch.
                    bool isClear = true;
                    foreach (string key in dic.Keys)
                        {
                            if (dic[key] != 0)
                            {
                                isClear = false;
                            }
                        }

                    if (isClear)
                        {
                            Clear();
                        }
                   }
                   else if (Game_Select.GameMode == 1){
                       // Mode 1: the number's name sets plus_num; a name not listed leaves it at
                       // 0.
                       switch (obj.gameObject.name){
                           case "One(Clone)":
                           plus_num = 1;
                           break;
                           case "Two(Clone)":
                           plus_num = 2;
                           break;
                           case "Three(Clone)":
                           plus_num = 3;
                           break;
                           case "Four(Clone)":
                           plus_num = 4;
                           break;
                           case "Five(Clone)":
                           plus_num = 5;
                           break;
                           case "Six(Clone)":
                           plus_num = 6;
                           break;
                           case "Seven(Clone)":
                           plus_num = 7;
                           break;
                           case "Eight(Clone)":
                           plus_num = 8;
                           break;
                           case "Nine(Clone)":
                           plus_num = 9;
                           break;
                           }
                    // The sum is added first, then rolled back below if the catch overshoots.
                    total_num += plus_num;
                    // min is what would remain after this catch.
                    int min = dic["Number"];
                    min -= plus_num;

                    // Example: 5 remaining and a Three caught leaves 2, which is stored and the
                    // game goes on.
                    if (min > 0){
                    GenerateEffect ();
                    Score_SE.PlayOneShot (Score_SE.clip);
                    dic["Number"] = min;
                    plus_num = 0;

                    VibemanState.Write_Messeage("9");
                    }
                    else if (min == 0){
                        // Reaching exactly 0 clears the stage; dic is not written, and Clear
                        // switches it to the next stage's goal.
                        Clear();
                        VibemanState.Write_Messeage("9");
                    }
                    else if (min < 0){
                        // Overshoot, for example catching a Seven with 5 remaining: the remainder
                        // stays 5, the sum is reverted, and a life is lost.
                        min += plus_num;
                        dic["Number"] = min;
                        total_num -= plus_num;
                        plus_num = 0;
                        Miss();
                    }
                    
                   }
                   else if (Game_Select.GameMode == 2){
                       // Mode 2: only the expected number in the sequence counts, and any other
                       // object costs a life without moving element.
                       if(num_stage[element] == obj.gameObject.name){
                            GenerateEffect ();
                        Score_SE.PlayOneShot (Score_SE.clip);
                           VibemanState.Write_Messeage("9");
                        // Moves to the next expected number and shows it.
                        element++;
                        Set_NextNumberBall(element);
                       }
                       else {
                           Miss();
                       }
                       // Once element passes stage_level, all stage_level + 1 entries have been
                       // caught in order.
                       if (element > stage_level){
                           Clear();
                       }
                   }
            }
            /// <summary>
            /// Both effects spawn at this object's position, where the catch happened.
            /// </summary>
            void GenerateEffect(){
                var effect = Instantiate(Effect);
                effect.transform.position = gameObject.transform.position; 
            }
            void GenerateLevel_Effect(){
                var effect = Instantiate(Level_Up_Effect);
                effect.transform.position = gameObject.transform.position; 
            }
            /// <summary>
            /// Ends the current stage and prepares the next one: the cleared icon is fixed at full
            /// alpha, the level goes up, difficulty rises, counters and HUD are reset, and the next
            /// goal is loaded.
            /// </summary>
            public void Clear(){
                GenerateLevel_Effect ();
            Level_Up_SE.PlayOneShot (Level_Up_SE.clip);
                // Uses GT, so Awake must have found a Game_Text.
                GT.Destroy_Method();
                // Uses the same colour tiers as Update's pulse, but with alpha fixed at 1 so the
                // icon stays lit.
                if (stage_level < 3){
                    stage[stage_level].color = new Color(126f/255f, 225f/255f, 217f/255f, 1);
                }
                else if (stage_level < 6){
                    stage[stage_level].color = new Color(1f, 0.9574206f, 0.4009434f, 1);
                }
                else if (stage_level < 9){
                    stage[stage_level].color = new Color(1f, 0.3142647f, 0.2877358f, 1);
                }

                // Resets a static counter on Game_Text for the new stage.
                Game_Text.fruits_count = 0;

                // Incremented before the goal reload below, which therefore reads the next stage's
                // entry.
                stage_level += 1;
                // Falls get faster by 0.5 per clear; from -3, the first clear gives -3.5 and the
                // ninth gives -7.5.
                Fall.speed -= 0.5f;
                // Shortens Game_Text.fall_time by 0.3 each clear.
                Game_Text.fall_time -= 0.3f;

                // Pale flash that Update fades back to clear.
                img.color = new Color(1, 1, 0.9f, 0.5f);

                // Nulling the sprites lets Update assign fruit slots from slot 1 again for the new
                // goal.
                fruits_Image1.sprite = null;
            fruits_Image2.sprite = null;
            fruits_Image3.sprite = null;
            
            num_Image1.sprite = null;
            num_Image2.sprite = null;
            num_Image3.sprite = null;
            num_Image4.sprite = null;
            num_Image5.sprite = null;
            num_Image6.sprite = null;
            num_Image7.sprite = null;
            num_Image8.sprite = null;
            num_Image9.sprite = null;

            // Discards the old sequence so mode 2 can refill entries 0 to stage_level.
            num_stage = new string[9];
            for(int i=0;i<num_stage.Length;i++){
            num_stage[i] = null;
            }

             // Counters restart at 0 for every stage, and element goes back to the start of the
             // sequence.
             Apple_num = 0;
            Banana_num = 0;
            Grape_num = 0;
            total_num = 0;
            plus_num = 0;
            element = 0;

            Apple_full_Text.text ="";
            Banana_full_Text.text ="";
            Grape_full_Text.text ="";

            // After the ninth clear stage_level is 9. The HUD texts are blanked and Next1 is not
            // scheduled, so no further stage opens from here.
            if (stage_level > 8){
                clear_text.text = "";

                 fruits_text1.text = "";
                fruits_text2.text = "";
                fruits_text3.text = "";

                Apple_full_Text.text ="";
            Banana_full_Text.text ="";
            Grape_full_Text.text ="";
            }
            else {
            clear_text.text = "Clear !";
            // Invoke finds the method by name after 2 seconds, which leaves time for the "Clear !"
            // message.
            Invoke("Next1",2f);
            }

            // Mode 2 draws a new order one entry longer than the last, and the range of numbers
            // widens with the level.
            if (Game_Select.GameMode == 2){
                List<int> order_args = new List<int>();
                for (int i2 = 0;i2 < stage_level + 1;i2++){
                    // Levels 1 and 2 draw One to Three, levels 3 to 5 draw One to Five, and levels
                    // 6 to 8 draw One to Nine; the upper bound of Random.Range is excluded.
                    if (stage_level < 3){
                    int random_key = Random.Range(0, 3);
                    num_stage[i2] = num_name2[random_key];
                    order_args.Add(random_key);
                    Debug.Log(num_stage[i2]);
                    }
                    else if (stage_level < 6){
                    int random_key = Random.Range(0, 5);
                    num_stage[i2] = num_name2[random_key];
                    order_args.Add(random_key);
                    Debug.Log(num_stage[i2]);
                    }
                    else if (stage_level < 9){
                    int random_key = Random.Range(0, 9);
                    num_stage[i2] = num_name2[random_key];
                    order_args.Add(random_key);
                    Debug.Log(num_stage[i2]);
                    }
                    
                }
                // element was reset to 0 above, so the first number of the new order is shown.
                Set_NextNumberBall(element);
                Display_TakeOder(order_args.ToArray());
            }
            else if (stage_level < Dic_List.Count) {
                 // Guarded by the list count, so after the ninth clear dic keeps pointing at the
                 // last goal.
                 dic = Dic_List[stage_level];
            dic_Q = new Dictionary<string, int>(Dic_List[stage_level]); 
            }
        }

        /// <summary>
        /// Runs 2 seconds after a clear: it hides the message and sets Button_Rule.start to false
        /// while it decides what comes next.
        /// </summary>
        public void Next1(){
            clear_text.text = "";
            Button_Rule.start = false;
            // After stages 3 and 6 are cleared, GazeView builds a heat map, and the next stage
            // waits 5 seconds through Next2.
            if (stage_level == 3 || stage_level == 6){
                FindObjectOfType<GazeView>().HeatMapCreating();
                Invoke("Next2",5);
            }
            else {
                // Otherwise the stage screen opens after half a second and Button_Rule.start is
                // set back to true.
                Invoke("Stage_Open",0.5f);
                Button_Rule.start = true;
            }
        }

        /// <summary>
        /// Hides the heat map and line canvases and calls GazeView's Start directly so it begins
        /// again for the next stages.
        /// </summary>
        public void Next2(){
            GazeView GV = FindObjectOfType<GazeView>();
            GV.hm_canvas.SetActive(false);
            GV.line_canvas.SetActive(false);
            GV.Start();
            
            // Continues the same way as Next1's ordinary path.
            Invoke("Stage_Open",0.5f);
            Button_Rule.start = true;
        }
            /// <summary>
            /// Takes one life, hides the matching truck, tints the screen red and plays the failure
            /// sound.
            /// </summary>
            public void Miss(){
                miss-=1;
                // miss is decremented before indexing, so from 5 lives the first miss hides
                // truck[4] and the fifth hides truck[0].
                truck[miss].SetActive(false);
                // Half-transparent red that Update fades out with its per-frame lerp.
                img.color = new Color(0.8f, 0, 0, 0.5f);
                Failure_SE.PlayOneShot (Failure_SE.clip);
            }    

        
    }
