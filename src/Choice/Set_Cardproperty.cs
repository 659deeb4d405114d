/*
 * Keeps each question's right and selectable flags for the current set and pushes one question's
 * flags onto the cards. Start finds a Judge_Right on child 1 of each child of Panrent, and parses
 * the string rows from Save_Process_Class into bools for every question. Set_Property copies one
 * question's flags onto those components and reports every right card to
 * SetImage_PlayScene.Set_IsRightCard.
 */
using System;
using UnityEngine;

namespace Choice{
    public class Set_Cardproperty : MonoBehaviour
    {
        [SerializeField]
        private GameObject Panrent;
        private Judge_Right[] judge_Right;

        //1つの問題文当たりの選択肢に関する情報を格納できる(Is_Rights[][],Selectable[][])
        //[何問目か(Save_Process_Class.AllQuestion_Numberまで)][選択肢の番号]で
        //アクセスすることでbool型の値を取り出せる
        
        private bool[][] Loaddata_Selective = new bool[10][];
        private bool[][] Loaddata_IsRight = new bool[10][];

        // Start is called before the first frame update
        void Start()
        {
             //カードの表示物が選択可か、正答かを判別できるコード(Judge_Right.cs)
            judge_Right = new Judge_Right[Panrent.transform.childCount];
            for(int i=0;i<Panrent.transform.childCount;i++){
                //ここがカードが移ってる
                judge_Right[i] = Panrent.transform.GetChild(i).GetChild(1).GetComponent<Judge_Right>();
            }
            
            // Both flag arrays have ten rows, so AllQuestion_Number must not exceed 10.
            for(int i=0;i<Save_Process_Class.AllQuestion_Number;i++){
                string[] line_IsRight_datas = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[2]);
                string[] line_Selectable_datas = Save_Process_Class.Get_Line(PlaySetManager.Play_Set,i,Save_Process_Class.Propertys[1]);
                Loaddata_IsRight[i] = new bool [line_IsRight_datas.Length];
                Loaddata_Selective[i] = new bool [line_Selectable_datas.Length];
                // The loop runs over the Is_Right row, so the Selectable row must be at least as
                // long.
                for(int k=0;k<line_IsRight_datas.Length;k++){
                    // Convert.ToBoolean accepts "true" or "false" in any case and throws
                    // FormatException for any other text.
                    Loaddata_IsRight[i][k] = Convert.ToBoolean(line_IsRight_datas[k]);
                    Loaddata_Selective[i][k] = Convert.ToBoolean(line_Selectable_datas[k]);
                }
            }
            // Question 0's flags are pushed by SetImage_PlayScene's first Set_Question, once its cards are set up.
        }

        // Update is called once per frame
        void Update()
        {
        }

        //専用配列 Loaddata を用いて指定された数字の情報をIs_Right配列に格納する
        public void Set_Property(int number){
            // Row number must hold a flag for every card, since i runs over all of judge_Right.
            for(int i=0;i<judge_Right.Length;i++){
                judge_Right[i].Is_Right = Loaddata_IsRight[number][i];
                judge_Right[i].Selectable = Loaddata_Selective[number][i];
                //正解が正解のカードのidを確定する
                SetImage_PlayScene setImage_PlayScene = FindObjectOfType<SetImage_PlayScene>();
                if(judge_Right[i].Is_Right){
                    // When more than one card is right, each call overwrites the stored answer
                    // card and text, so the last right card wins.
                    setImage_PlayScene.Set_IsRightCard(setImage_PlayScene.Question_Number-1,i);
                }
            }
        }
    }
}
