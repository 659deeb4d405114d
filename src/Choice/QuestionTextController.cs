/*
 * Binds each question panel's question text box to the saved set. Set_UP fills the boxes from
 * question_text. It then attaches an end-of-edit handler that saves the text under the key
 * "Question Text" with card index 0 and redraws that question's preview.
 */
using Choice;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    /// <summary>
    /// Setting Question Text
    /// </summary>
    public class QuestionTextController : MonoBehaviour
    {
        [SerializeField] GameObject parent_PanelObject;

        // Start is called before the first frame update
        void Start()
        {
            
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void Set_UP(string[] question_text)
        {
            Preview_Controller preview_Controller = FindObjectOfType<Preview_Controller>();
            
            //Panelを参照しInput_Fieldを特定
            InputField[] question_textboxs = new InputField[parent_PanelObject.transform.childCount];

            for (int i = 0; i < question_textboxs.Length; i++)
            {
                //n番目の子供が持っている子供は何があるのか、・・・
                question_textboxs[i] = parent_PanelObject.transform.GetChild(i).GetComponent<QuestionPanelCotroller>().Question_Textbox;
            }

            //Setting_Save_Process
            Save_Process_Class save_Process = FindObjectOfType<Save_Process_Class>();

            //初期化
            for(int i = 0;i < question_text.Length; i++)
            {
                // question_text must not be longer than the number of panels, and each call to
                // Set_UP adds one more handler to every box.
                question_textboxs[i].text = question_text[i];
                //Event登録
                int num = i;
                question_textboxs[i].onEndEdit.AddListener((string a) =>
                {
                    save_Process.Set_Value(question_textboxs[num].text, Save_Process_Class.this_Setnumber, num, "Question Text", 0);
                    preview_Controller.Preview(num);
                });
            }
        }
    }
}
