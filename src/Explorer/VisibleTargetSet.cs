/*
 * Spawns Hide_Count targets at distinct random entries of a position table. Awake sizes num, fills
 * the table and starts Set, and Start passes Hide_Count to the game manager's Target_Count. Set
 * looks for image files in a folder beside the data path. If none are found it spawns random
 * prefabs from targetObjects; otherwise each target gets the image paths through Load_Image.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
namespace Explorer{
    public enum Set_Mode{
        Puyo,
        Your_Image,
    }
    public class VisibleTargetSet : MonoBehaviour
    {
        /// <summary>
        /// PosSet fills exactly ten entries, so this must be at least 10; a smaller value throws,
        /// and a larger one leaves zero vectors as positions.
        /// </summary>
        [SerializeField] public int Hide_Count; //ターゲットの設置数
        Vector3[] hidePos; //座標を格納するリスト
        int[] num;　//リスト格納のためのカウント
        [SerializeField] public Set_Mode set_Mode = Set_Mode.Your_Image;
        [SerializeField] public GameObject[] targetObjects = new GameObject[4];
        [SerializeField] GameObject target_Yourimage;

        //****************************************
        public string[] file_Paths;
        /// <summary>
        /// Application.dataPath plus this path climbs one folder above the data folder.
        /// </summary>
        const string folder_Path = "/../YOUR_RESOURCES/TANSAKU/";
        //****************************************
        void Awake()
        {
            num = new int[Hide_Count];
            PosSet();
            StartCoroutine(Set());
                
        }
        void Start(){
            Explorer_GameManager gameManager = FindObjectOfType<Explorer_GameManager>();
            gameManager.Target_Count = Hide_Count;
        }
        // Update is called once per frame
        void Update()
        {
        }
        IEnumerator Set()
        {
            file_Paths = GetFiles(Application.dataPath + folder_Path);//TANSAKUフォルダパスを取得
            // An empty or missing folder forces Puyo mode even if Your_Image was chosen in the
            // inspector.
            if(file_Paths.Length == 0){
                set_Mode = Set_Mode.Puyo;
            }
            // Spawning waits one frame, so it happens after the scene's Start calls, including the
            // one that sets Target_Count.
            yield return null;
            List<int> numList = new List<int>();
            for (int i = 0; i < hidePos.Length; i++)
            {
                numList.Add(i);//リストに数値を入れる
            }
            for (int i = 0; i < Hide_Count; i++)
            {
                int TargetNum = Random.Range(0, numList.Count);//配置するターゲットの選出
                num[i] = numList[TargetNum];//選出したﾘｽﾄ番号の数値を抽出
                // Random.Range with ints returns -3..2, so each target's height is one of six
                // whole values, replacing the table's y of 0.
                hidePos[num[i]].y = Random.Range(-3, 3);//置く高さをランダムに
                switch(set_Mode){
                    case Set_Mode.Puyo:
                        /*****************************************ここから********************************************************************/
                        int random_Range = Random.Range(0, targetObjects.Length);
                        Instantiate(targetObjects[random_Range], hidePos[num[i]], Quaternion.identity);
                        break;
                        /*****************************************ここまで********************************************************************/
                    case Set_Mode.Your_Image:
                        GameObject go = Instantiate(target_Yourimage, hidePos[num[i]], Quaternion.identity);
                        // Each image target receives the whole path list, so the target_Yourimage
                        // prefab must carry a Load_Image component.
                        go.GetComponent<Load_Image>().Set_Image(file_Paths);
                        break;
                }
                numList.RemoveAt(TargetNum);//リストから選出したターゲットを削除
            }
        }
        void PosSet()//格納先のリストに数値を入れる
        {
            hidePos = new Vector3[Hide_Count];
            hidePos[0] = new Vector3(0f, 0f, -8f);
            hidePos[1] = new Vector3(4.5f, 0f, -4.5f);
            hidePos[2] = new Vector3(9.2f, 0f, 3.6f);
            hidePos[3] = new Vector3(4.1f, 0f, 7.7f);
            hidePos[4] = new Vector3(-3.3f, 0f, 11f);
            hidePos[5] = new Vector3(-6.6f, 0f, 5.5f);
            hidePos[6] = new Vector3(-6.5f, 0f, 1.2f);
            hidePos[7] = new Vector3(-5.5f, 0f, -3f);
            hidePos[8] = new Vector3(-2f, 0f, -5.5f);
            hidePos[9] = new Vector3(8.7f, 0f, -1f);
        }
        private string[] GetFiles(string path){
            List<string> ret_List = new List<string>();
            if(!Directory.Exists(path)){
                return ret_List.ToArray();
            }
            // Results are grouped by pattern, PNG files first and then JPG, JPEG and BMP, and a
            // missing folder yields an empty array.
            string[] search_Pattern = {"*.png", "*.jpg", "*.jpeg", "*.bmp"};
            //拡張子の登録
            foreach(string pattern in search_Pattern){
                //対象フォルダパスから指定の拡張子のファイル名を取得
                ret_List.AddRange(Directory.GetFiles(path, pattern));
            }
            return ret_List.ToArray();
        }
    }
}
