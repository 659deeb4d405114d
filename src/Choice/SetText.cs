/*
 * Fills the option labels for a question of the current set and reads a label back. Set_Text
 * reloads all ten rows of option strings from Save_Process_Class, using the property at
 * Propertys[3], and then copies the chosen row into Option_Texts by index. Get_Text returns a
 * label as it is currently displayed, which SetImage_PlayScene stores as the answer text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Choice{
    public class SetText : MonoBehaviour
    {
        [SerializeField]
        private Text[] Option_Texts;

        private string[][] Load_Data = new string[10][];

        private GameObject text_Object;

        // Start is called before the first frame update
        void Start()
        {
            for(int i=0;i<Option_Texts.Length;i++){
                text_Object = Option_Texts[i].gameObject;
            }

            for(int i=0;i<Load_Data.Length;i++){
                Load_Data[i] = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[3]);
            }
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        //指定した問題番号のテキストを格納する
        //問題文は与えられた値を用いて格納
        public void Set_Text(int QuesitonNumber){
            //現在表示する問題の文字列が入っている配列に置き換え
            for(int i=0;i<Load_Data.Length;i++){
                // Rows are reloaded on every call, so the current PlaySetManager.Play_Set is used
                // even if it changed after Start.
                Load_Data[i] = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[3]);
            }

            for(int j=0;j<Option_Texts.Length;j++){
                Debug.Log(Load_Data[QuesitonNumber][j]);
                // The chosen row must have at least as many entries as there are labels; entry j
                // goes to label j.
                Option_Texts[j].text = Load_Data[QuesitonNumber][j];
            }

        }

        public string Get_Text(int card_number){
            return Option_Texts[card_number].text;
        }
    }
}
