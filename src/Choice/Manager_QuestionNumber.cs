/*
 * Edits the number of questions in the current set, kept between 1 and 10, and shows only that
 * many question panels under Parent_QuestionPanel. Start caches the panels, the save component and
 * the sound source, and Start_Set must come after it. Start_Set sets the shown count and wires the
 * down and up buttons, which change the count by one, store it through Save_Process_Class and play
 * a click. Chenge_SetNumber loads the count saved for another set without writing anything.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class Manager_QuestionNumber : MonoBehaviour
    {
        private int Question_Number;
        [SerializeField]
        private TextMeshProUGUI Text_QuestionNumber;
        [SerializeField]
        private Button Button_DownNumber;
        [SerializeField]
        private Button Button_UpNumber;


        private Dropdown_Option dropdown_Option;

        //Panel 
        [SerializeField]
        private GameObject Parent_QuestionPanel;
        private string data_path = "/../YOUR_RESOURCES/SaveData/NumberOfQuestion.csv";
        /// <summary>
        /// Replaced in Start by one entry per child panel.
        /// </summary>
        private GameObject[] Panels_Question = new GameObject[10];

        AudioSource audio_SE;
        [SerializeField]
        AudioClip se_Button;

        Save_Process_Class save_Process;
        void Start()
        {
            save_Process = FindObjectOfType<Save_Process_Class>();
            Panels_Question = new GameObject[Parent_QuestionPanel.transform.childCount];
            for (int n = 0; n < Panels_Question.Length; n++)
            {
                Panels_Question[n] = Parent_QuestionPanel.transform.GetChild(n).gameObject;
            }
            // Needs a scene object named "SE_AudioObject" with an AudioSource.
            audio_SE = GameObject.Find("SE_AudioObject").GetComponent<AudioSource>();
        }

        private void Update()
        {
            // Pressing D logs the count saved for set 0.
            if(Input.GetKeyDown(KeyCode.D))
            {
                Debug.Log(Save_Process_Class.Get_QuestionNumber(0));
            }
        }

        public void Start_Set(int question_number)
        {
            dropdown_Option = FindObjectOfType<Dropdown_Option>();
            int set_number = Save_Process_Class.this_Setnumber;
            Question_Number = question_number;
            Text_QuestionNumber.text = Question_Number.ToString();


            // The buttons pass an unclamped value, and Set_NumberofQuestion clamps it, so pressing
            // down at 1 stays at 1.
            Button_DownNumber.onClick.AddListener(() =>
            {
                set_number = dropdown_Option.file_Number;
                Question_Number--;
                Set_NumberofQuestion(Question_Number);
                audio_SE.PlayOneShot(se_Button);
            });

            Button_UpNumber.onClick.AddListener(() =>
            {
                set_number = dropdown_Option.file_Number;
                Question_Number++;
                Set_NumberofQuestion(Question_Number);
                    audio_SE.PlayOneShot(se_Button);
                });

            Application_Panel(Question_Number);

        }

        /// <summary>
        /// 問題数を設定する
        /// </summary>
        /// <param name="value"></param>
        public void Set_NumberofQuestion(int value)
        {
            int set_number = Save_Process_Class.this_Setnumber;
            // E.g. 11 becomes 10 and 0 becomes 1. The clamped value is the one saved, shown and
            // applied.
            value = Mathf.Clamp(value, 1, 10);
            Question_Number = value;

            save_Process.Set_QuestionNumber(value, set_number);
            Text_QuestionNumber.text = value.ToString();
            Application_Panel(Question_Number);
        }

        public void Chenge_SetNumber(int setnumber)
        {
            Question_Number = Save_Process_Class.Get_QuestionNumber(setnumber);
            Text_QuestionNumber.text = Question_Number.ToString();
            Application_Panel(Question_Number);
        }

        /// <summary>
        /// Shows the first question_num panels and hides the rest; e.g. 3 leaves panels 0–2
        /// visible.
        /// </summary>
        private void Application_Panel(int question_num)
        {
            for (int n = 0; n < Panels_Question.Length; n++)
            {
                if (n < question_num)
                {
                    Panels_Question[n].SetActive(true);
                }
                else
                {
                    Panels_Question[n].SetActive(false);
                }
            }

        }

        private void Save_NumberofQuestion()
        {
            // Overwrites the file, since append is false, with the current count as text.
            StreamWriter streamWriter = new StreamWriter(Application.dataPath + data_path, false);
            streamWriter.Write(string.Join(",", Question_Number));
            streamWriter.Close();
        }
    }
}
