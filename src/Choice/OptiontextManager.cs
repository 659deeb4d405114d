/*
 * Binds the option text boxes on each question panel to the saved set. Start_Setting_Text collects
 * each panel's Textbox array, fills it from the given rows and hooks up end-of-edit saving;
 * Set_Text later refills the same boxes from new rows. Every edit goes through Text_Edit, which
 * copies the text into Load_Data, saves it under Propertys[3] and redraws that question's preview.
 */
using Choice;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    /// <summary>
    /// Script for Option Text.
    /// Point is save_Process and question_Number.
    /// </summary>
    public class OptiontextManager : MonoBehaviour
    {
        [SerializeField] private GameObject Parent_Panel;

        private InputField[][] Option_InputFields;

        AudioSource SEAudio;
        [SerializeField] AudioClip SE_Edit;

        private Save_Process_Class save_Process;
        private Preview_Controller preview_Controller;
        /// <summary>
        /// Rows are indexed [question][card]. Start_Setting_Text and Set_Text replace this field
        /// with the caller's array, so edits are written into that array too.
        /// </summary>
        private string[][] Load_Data = new string[10][];
        // Start is called before the first frame update
        void Start()
        {
            SEAudio = GameObject.Find("SE_AudioObject").GetComponent<AudioSource>();
            // Text_Edit needs save_Process, so edits must not arrive before Start has run.
            save_Process = FindObjectOfType<Save_Process_Class>();

        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void Start_Setting_Text(string[][] values)
        {
            //Setting Input_Field
            Load_Data = values;

            preview_Controller = FindObjectOfType<Preview_Controller>();
            int count_card = Parent_Panel.transform.childCount;
            QuestionPanelCotroller[] panel = new QuestionPanelCotroller[count_card];
            Option_InputFields = new InputField[count_card][];
            for (int i = 0; i < panel.Length; ++i)
            {
                panel[i] = Parent_Panel.transform.GetChild(i).GetComponent<QuestionPanelCotroller>();
                Option_InputFields[i] = new InputField[panel[i].Textbox.Length];
                for(int n = 0;n < panel[i].Textbox.Length; ++n)
                {
                    int question = i;
                    int card = n;

                    Option_InputFields[i][n] = panel[i].Textbox[n];
                    // Each row of values needs at least as many entries as the panel has text
                    // boxes.
                    Option_InputFields[i][n].text = Load_Data[i][n];
                    Option_InputFields[i][n].onEndEdit.AddListener((string a) => Text_Edit(question, card));
                }
            }
        }

        public void Set_Text(string[][] value)
        {
            Load_Data = value;

            //Setting Input_Field
            for (int i = 0; i < Option_InputFields.Length; ++i)
            {
                for (int n = 0; n < Option_InputFields[i].Length; ++n)
                {
                    //Add Event
                    int question = i;
                    int card = n;

                    // Clearing before the assignment keeps the reload from saving. Text_Edit is
                    // then attached to onValueChanged while Start_Setting_Text's handler stays on
                    // onEndEdit, so after this call every keystroke also saves.
                    Option_InputFields[i][n].onValueChanged.RemoveAllListeners();
                    Option_InputFields[i][n].text = Load_Data[i][n];
                    Option_InputFields[i][n].onValueChanged.AddListener((string a) => Text_Edit(question, card));
                }
            }

        }

        ///<summary>
        /// 選択肢のテキストが変更された処理
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        private void Text_Edit(int x, int y)
        {
            Load_Data[x][y] = Option_InputFields[x][y].text;
            save_Process.Set_Value(Load_Data[x][y],
                        Save_Process_Class.this_Setnumber,
                        x,
                        Save_Process_Class.Propertys[3], y);
            preview_Controller.Preview(x);
        }
    }

}
