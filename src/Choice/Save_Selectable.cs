/*
 * Shows and toggles the per-card Selectable and Is_Right flags of the questions in the current
 * set. Save_Process_Class.Start_Set calls Start_Setting_Selectable and Start_Setting_Answer. These
 * take each question panel's buttons and check images, show the stored flags, and hook the buttons
 * to Change_Selectable and Set_Answer. Those handlers flip the flag string in
 * Save_Process_Class.Data_Set, update the image, save the file and play a sound. Set and the Set_
 * methods later re-sync the images from Data_Set, and Display_Outline colours the preview cards by
 * the same flags.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Choice
{
    public class Save_Selectable : MonoBehaviour
    {
        private static string Path_SaveFile = "/../YOUR_RESOURCES/SaveData/Cardproperty";
        [SerializeField] private GameObject Parent_QuestionPanel;
        private Dropdown_Option dropdown_Option;
        [SerializeField] private GameObject Display;
        /// <summary>
        /// Rows for up to ten question panels. Each row is filled with the buttons or check images
        /// of one panel, in child order.
        /// </summary>
        private Button[][] CheckBox = new Button[10][];
        private GameObject[][] Check_Image = new GameObject[10][];
        private Button[][] Answer_Checkbox = new Button[10][];
        private GameObject[][] Answer_Checkimage = new GameObject[10][];
        /// <summary>
        /// One Outline array per child of Display, collected in Start. Display_Outline matches
        /// child position to the card index of a question's flags.
        /// </summary>
        private Outline[][] outlines;
        private int Preview_Number;

        AudioSource se_Audio;
        [SerializeField] AudioClip se_Change;
        Save_Process_Class save_Process;

        // Start is called before the first frame update
        void Start()
        {
            save_Process = FindObjectOfType<Save_Process_Class>();

            int children = Display.transform.childCount;
            outlines = new Outline[children][];
            for(int i = 0; i < children; i++)
            {
                outlines[i] = Display.transform.GetChild(i).GetComponents<Outline>();
            }
            
            dropdown_Option = FindObjectOfType<Dropdown_Option>();

            // Needs a scene object named SE_AudioObject that has an AudioSource; the toggle
            // handlers play through it.
            se_Audio = GameObject.Find("SE_AudioObject").GetComponent<AudioSource>();
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        /// <summary>
        /// The visible state is read from Data_Set at this_Setnumber. Panel i is paired with
        /// question i, so the set needs at least as many questions as there are panels, and each
        /// panel needs as many buttons as its question has Selectable entries.
        /// </summary>
        public void Start_Setting_Selectable(bool[][] values)
        {
            GameObject[] question_Panels = new GameObject[Parent_QuestionPanel.transform.childCount];
            QuestionPanelCotroller[] question_Controllers = new QuestionPanelCotroller[10];
            
            for(int i = 0; i < question_Panels.Length; i++)
            {
                question_Panels[i] = Parent_QuestionPanel.transform.GetChild(i).gameObject;
                question_Controllers[i] = question_Panels[i].GetComponent<QuestionPanelCotroller>();

                CheckBox[i] = new Button[6];
                Check_Image[i] = new GameObject[6];
                for (int j = 0; j < Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[i].Selectables.Length; j++)
                {
                    // Copies of i and j for the lambda. A for loop's variable is shared across
                    // iterations, so capturing it directly would make every button use the final
                    // values.
                    int question_num = i;
                    int card_num = j;
                    
                    CheckBox[i][j] = question_Controllers[i].CheckBox_Select[j];
                    Check_Image[i][j] = question_Controllers[i].Check_Selectable[j];
                    Check_Image[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[i].Selectables[j]));
                    // Each call adds another listener; Start_Set calls this once per scene load.
                    CheckBox[i][j].onClick.AddListener(() => Change_Selectable(question_num, card_num));
                }
            }
        }

        public void Start_Setting_Answer(bool[][] values)
        {
            GameObject[] question_Panels = new GameObject[Parent_QuestionPanel.transform.childCount];
            QuestionPanelCotroller[] question_Controllers = new QuestionPanelCotroller[10];
            
            for(int i = 0; i < question_Panels.Length; i++)
            {
                question_Panels[i] = Parent_QuestionPanel.transform.GetChild(i).gameObject;
                question_Controllers[i] = question_Panels[i].GetComponent<QuestionPanelCotroller>();

                Answer_Checkbox[i] = new Button[6];
                Answer_Checkimage[i] = new GameObject[6];
                // The card count here comes from the panel's answer buttons, so the question's
                // Is_Right line must be at least that long.
                int length = question_Controllers[i].CheckBox_Answer.Length;
                Answer_Checkbox[i] = new Button[length];
                Answer_Checkimage[i] = new GameObject[length];
                for (int j = 0; j < length; j++)
                {
                    int question_num = i;
                    int card_num = j;
                    
                    Answer_Checkbox[i][j] = question_Controllers[i].CheckBox_Answer[j];
                    Answer_Checkimage[i][j] = question_Controllers[i].Check_Answer[j];
                    Answer_Checkimage[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[i].Is_Rights[j]));
                    Answer_Checkbox[i][j].onClick.AddListener(() => Set_Answer(question_num, card_num));
                }
            }
        }

        /// <summary>
        /// Re-syncs both check images for another set and leaves the listeners alone, since they
        /// read this_Setnumber at click time. Both rows use the Selectable length as their bound.
        /// </summary>
        public void Set(int set_number)
        {
            for (int i = 0; i < Save_Process_Class.Data_Set[set_number].questions.Length; i++)
            {
                for (int j = 0; j < Save_Process_Class.Data_Set[set_number].questions[i].Selectables.Length; j++)
                {
                    Check_Image[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[set_number].questions[i].Selectables[j]));
                    Answer_Checkimage[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[set_number].questions[i].Is_Rights[j]));
                }
            }
        }

        /// <summary>
        /// Re-syncs the selectable images from the current set. Each of the ten rows must already
        /// have been filled by Start_Setting_Selectable.
        /// </summary>
        public void Set_Selectable(bool[][] values)
        {
            for (int i = 0; i < Check_Image.Length; i++)
            {
                for (int j = 0; j < Check_Image[i].Length; j++)
                {
                    Check_Image[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[i].Selectables[j]));
                }
            }
        }

        /// <summary>
        /// Same as Set_Selectable for the answer images, which Start_Setting_Answer fills.
        /// </summary>
        public void Set_IsRight(bool[][] values)
        {
            for (int i = 0; i < Answer_Checkimage.Length; i++)
            {
                for (int j = 0; j < Answer_Checkimage[i].Length; j++)
                {
                    Answer_Checkimage[i][j].SetActive(Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[i].Is_Rights[j]));
                }
            }
        }

        /// <summary>
        /// Gives a correct card a red outline, a selectable card a green one, and any other card
        /// none; correct wins when both hold. The test compares with the exact string True, so
        /// other spellings light no outline.
        /// </summary>
        public void Display_Outline(int QuestionNumber)
        {
            for(int i = 0; i < outlines.Length; i++)
            {
                if (Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[QuestionNumber].Is_Rights[i] == true.ToString())
                {
                    for(int j = 0; j < outlines[i].Length; j++)
                    {
                        outlines[i][j].effectColor = Color.red;
                        outlines[i][j].enabled = true;
                    }
                }else if (Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[QuestionNumber].Selectables[i] == true.ToString())
                {
                    for(int j = 0; j < outlines[i].Length; j++)
                    {
                        outlines[i][j].effectColor = Color.green;
                        outlines[i][j].enabled = true;
                    }
                }else{
                    for(int j = 0; j < outlines[i].Length; j++)
                    {
                        outlines[i][j].enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Flips the stored string. Convert.ToBoolean throws FormatException on non-boolean text
        /// and returns false for null. The whole file is rewritten after the change.
        /// </summary>
        private void Change_Selectable(int x, int y)
        {
            bool change = Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[x].Selectables[y]);
            
            Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[x].Selectables[y] = (!change).ToString();
            Check_Image[x][y].SetActive(!change);
            Save_Process_Class.Save();

            // The sound plays only after the save returns.
            se_Audio.PlayOneShot(se_Change);
        }

        /// <summary>
        /// Same toggle for the correct flag, also written to the file.
        /// </summary>
        private void Set_Answer(int x, int y)
        {
            bool change = Convert.ToBoolean(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[x].Is_Rights[y]);
            
            Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[x].Is_Rights[y] = (!change).ToString();
            Answer_Checkimage[x][y].SetActive(!change);
            Save_Process_Class.Save();

            se_Audio.PlayOneShot(se_Change);
        }
    }

}
