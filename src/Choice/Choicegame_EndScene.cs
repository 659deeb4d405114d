/*
 * Runs the end-of-set screen: it shows which set was cleared and offers three dwell buttons that
 * go to the title, to the set picked in the dropdown, or to the next set. Start gives each button
 * its own Dwell_Coroutine, which fills the button's slider while the pointer rests on it and
 * drains it when the pointer leaves. A click fills the slider at once. When a slider is full, the
 * coroutine plays a sound, waits for it to finish, and then runs that button's action, which loads
 * a scene. A dropdown change only rewrites the go-set button's label; the dropdown's value is read
 * later, when that button fires.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace Choice{
    public class Choicegame_EndScene : MonoBehaviour
    {   
        PieChart pieChart;

        [SerializeField]
        private GameObject Button_Title;

        [SerializeField]
        private GameObject Button_GoSet;
        [SerializeField]
        private GameObject Button_NextSet;
        
        Slider slider_Title;
        Slider slider_Goset;
        Slider slider_Nextset;

        EventTrigger trigger_Title;
        EventTrigger trigger_Goset;
        EventTrigger trigger_Nextset;

        private delegate void Del();

        [SerializeField]
        private TextMeshProUGUI rate_Text;

        [SerializeField]
        private TextMeshProUGUI set_Text;

        [SerializeField]
        private TMP_Dropdown Dropdown_Set;

        [SerializeField]
        private GameObject AudioObject;

        AudioSource BGMAudio;
        AudioSource SEAudio;

        [SerializeField]
        private AudioClip se_Select;

        [SerializeField]
        private AudioClip se_Direction;

        public struct Function_Array{
            public iFunction iFun;
        }
        public delegate void iFunction();

        // Start is called before the first frame update
        void Start()
        {   
            AudioSource[] Array_Audios = {BGMAudio,SEAudio};
    
            for(int i=0; i<AudioObject.transform.childCount;i++){
                Array_Audios[i] = AudioObject.transform.GetChild(i).GetComponent<AudioSource>();
                Debug.Log(Array_Audios[i].gameObject.name);


            }
            int set_num = PlaySetManager.Play_Set;

            pieChart = FindObjectOfType<PieChart>();

            //操作が可能なオブジェクトの配列　
            GameObject[] Button_Objs = {Button_Title, Button_GoSet, Button_NextSet};

            //ボタンの遷移率を管理するslider型の配列
            Slider[] Button_Sliders = {slider_Title, slider_Goset, slider_Nextset};

            //アイコンを滞留させた際を判別するEventTrigger型の配列
            EventTrigger[] Button_Triggers = {trigger_Title, trigger_Goset,trigger_Nextset};

            //各ボタンが起動させる処理
            Del[] Actions = {
                () => Go_Title(),//前から順に、タイトルへボタン、セット選択からボタン、次のセットへボタンが起動させる処理
                () => Go_Set(Dropdown_Set.value),//Dropdownで選択した選択肢に移動
                () => Go_Set(set_num+1)//次のセットへ移動
            };

            // Buttons, sliders, triggers and Actions are matched by index, so index 0 is the title
            // button, 1 the go-set button and 2 the next-set button.
            for(int i=0; i<Button_Objs.Length; i++){
                // Each lambda needs its own copy of the index. If the lambdas captured i, they
                // would all read the value left after the loop ends (3), which is past the end of
                // Actions.
                int k = i;
            
                //スライダーの取得
                //GetChild(0)はBackGround, GetChild(1)はSliderを指すためこの指定
                Button_Sliders[i] = Button_Objs[i].transform.GetChild(1).GetComponent<Slider>();

                Button_Triggers[i] = Button_Objs[i].GetComponent<EventTrigger>();

                //ボタンと滞留スライダーを行うコルーチンを起動
                //コルーチンに渡しているAction(処理)はラムダ式形式
                StartCoroutine(Dwell_Coroutine(Button_Sliders[i],() => Actions[k]() ,Button_Triggers[i]));
            }
            
            // set_num is zero-based, so Play_Set 0 shows "Set1 Clear" and "Next Set (Set2)", while
            // Go_Set(set_num+1) passes the zero-based index 1.
            set_Text.text = "Set" + (set_num+1).ToString() + " Clear";
            Button_NextSet.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Next Set (Set" + (set_num+2).ToString() + ")";
            
            // The listener ignores its argument; Chance_SetDropdown reads dropdown.value itself
            // and rewrites the label of the go-set button's first child.
            Dropdown_Set.onValueChanged.AddListener((int a) => {
                Chance_SetDropdown(Dropdown_Set,Button_GoSet.transform.GetChild(0).GetComponent<TextMeshProUGUI>());
            });
        }

        // Update is called once per frame
        void Update()
        {
        }

        //滞留したら数値が増加するコルーチン
        //第一引数:slider : オブジェクトに対応するUIのスライダー
        //第二引数:invoke_process : オブジェクトが起動させる処理
        //第三引数:trigger : オブジェクトのEventTrigger
        IEnumerator Dwell_Coroutine(Slider slider, Del invoke_process ,EventTrigger trigger){
            
            // Every button's coroutine uses the first child of AudioObject for both the select
            // sound and the direction sound.
            var se_audio = AudioObject.transform.GetChild(0).GetComponent<AudioSource>();
            float delta_time = 0;
            // At 60 frames per second, a full dwell takes about 72 frames of hovering.
            float dwell_time = 1.2F;//スライダーが切り替わるまでの時間
            bool on_mouce = false;//カーソルがオブジェクト上にあるかを判別する変数

            //オブジェクトの遷移率を管理するslider に最大値を設定
            slider.maxValue = dwell_time;

            //以下、ボタンにマウスカーソルを乗せる、除いた際の処理として使用するEventTriggerに加える処理

            //オブジェクトの関わるオブジェクトのトリガー、カーソルが乗った際の処理
            EventTrigger.Entry entry_MouceOver = new EventTrigger.Entry();
            entry_MouceOver.eventID = EventTriggerType.PointerEnter;
            // Entering and leaving both go through CursorOption_Object, so the select sound plays
            // on exit as well as on entry.
            entry_MouceOver.callback.AddListener((eventData) => {
                CursorOption_Object(true);
            });


            //カーソルがオブジェクト外に出た際の処理
            EventTrigger.Entry entry_MouceExit = new EventTrigger.Entry();
            entry_MouceExit.eventID = EventTriggerType.PointerExit;
            entry_MouceExit.callback.AddListener((eventData) => {
                CursorOption_Object(false);
            });

            //クリックされたとき
            EventTrigger.Entry entry_Click = new EventTrigger.Entry();
            entry_Click.eventID = EventTriggerType.PointerClick;
            // A click sets the full dwell time, which leaving does not lower, so the next frame's
            // check ends the loop even if the cursor has left.
            entry_Click.callback.AddListener((eventData) => {
                //遷移率を最大値にして強制的に遷移させる
                delta_time = dwell_time;
            });

            //オブジェクトに必要な処理をトリガをtriggers(配列)に代入
            trigger.triggers.Add(entry_MouceOver);
            // The entries are appended to whatever the trigger already holds, so existing entries
            // keep firing.
            trigger.triggers.Add(entry_MouceExit);
            trigger.triggers.Add(entry_Click);

            //滞留率の変更処理
            while(true){
                    // Once delta_time has reached dwell_time, leaving no longer drains it. If the
                    // cursor leaves at 0.6 s, it takes another 0.6 s of frames to drain back to 0.
                    if(on_mouce){
                        delta_time += Time.deltaTime;
                    }else if(delta_time < dwell_time){
                        delta_time -= Time.deltaTime;
                    }
                 // Clamp returns dwell_time itself when the value overshoots, so the exact
                 // equality test below does succeed.
                 delta_time = Mathf.Clamp(delta_time,0,dwell_time);

                 //滞留率が変わる、range0~dwell_time
                 slider.value = delta_time;
                 if(delta_time == dwell_time){
                     break;
                 }

                 // The loop advances once per rendered frame, which is what lets Time.deltaTime
                 // accumulate into seconds of hovering.
                 yield return null;
            }

            se_audio.PlayOneShot(se_Direction);
            //音声が鳴らなくて今の画面で起動させた処理が失われないように音声が鳴っている間待つ
            while(se_audio.isPlaying){
                Debug.Log("動いてくれ");
                yield return null;
            }

            // For the shown actions, this loads a new scene, which replaces this one and its other
            // still-running dwell coroutines.
            invoke_process();

            //オブジェクトにカーソルが乗った際にそのオブジェクトと関わるオブジェクトの状態を変更し、滞留率の変化を始める
            //また、カーソルが乗っていたら滞留率を値に滞留率を増加、乗っていない時は値を減少させる
            void CursorOption_Object(bool value){
                //効果音の再生はスライダーの操作には不要、あっても問題ないため決定音として再生
                se_audio.PlayOneShot(se_Select);
                on_mouce = value;
            }
        }

        /// <summary>
        /// The dropdown value is zero-based and the label is one-based: value 0 shows "Go Set 1",
        /// and Go_Set(0) then loads set 1.
        /// </summary>
        private void Chance_SetDropdown(TMP_Dropdown dropdown, TextMeshProUGUI text){
            text.text = "Go Set " + (dropdown.value+1).ToString();
        }

        /// <summary>
        /// The set index is stored in PlaySetManager before the load, so the reloaded "ChoiceScene"
        /// starts on that set.
        /// </summary>
        private void Go_Set(int number){
            PlaySetManager.Set_Playset(number);
            SceneManager.LoadScene("ChoiceScene");
        }

        private void Go_Title(){
            SceneManager.LoadScene("Start");
        }
    }
}
