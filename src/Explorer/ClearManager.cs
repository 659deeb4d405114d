/*
 * Times a run from scene start until Cleared turns true, then appends the time to a CSV file,
 * shows a top-five ranking and the difference from the previous run, and plays the clear sequence.
 * Count_Coroutine sets the order: it waits, starts the CSV write, updates RecordManager and then
 * calls Clear. Cleared is set by the Space key here or by Explorer_GameManager. Four seconds after
 * Clear, GazeView builds its heat map.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using System.IO;

namespace Explorer
{
    public class ClearManager : MonoBehaviour
    {
        [SerializeField] GameObject ClearCanvas;

        [SerializeField] GameObject ClearTextObject;


        [SerializeField] AudioClip ClearBGM;

        /// <summary>
        /// Joined to Application.dataPath, so the ranking folder sits beside the data folder;
        /// FileInfo.AppendText creates the file, but the folder must already exist.
        /// </summary>
        const string file_path = "/../YOUR_RECORD/TANSAKU/";

        [SerializeField] GameObject CameraParent;
        [SerializeField] GameObject TargetCursor;

        [SerializeField] TextMeshProUGUI Result_Text;


        /// <summary>
        /// Clear picks at random between the first two entries, so both must be set.
        /// </summary>
        [SerializeField] GameObject[] FireWorks = new GameObject[2];
        /// <summary>
        /// One firework per position, placed in CameraParent's local space.
        /// </summary>
        Vector3[] FireWorksPos = new Vector3[4];

        [SerializeField] TextMeshProUGUI Ranking_Text;

        [SerializeField] TextMeshProUGUI text_Delta_Time;

        string file_Name = "Ranking_Nomal.csv";

        string PATH;
        public bool Cleared { get; set; }

        // Start is called before the first frame update
        void Start()
        {
            PATH = Application.dataPath + file_path + file_Name;
            Cleared = false;
            ClearCanvas.SetActive(false);

            FireWorksPos[0] = new Vector3(-4.5f, -3.5f, 7.5f);
            FireWorksPos[1] = new Vector3(-2f, -3.5f, 7.5f);
            FireWorksPos[2] = new Vector3(2f, -3.5f, 7.5f);
            FireWorksPos[3] = new Vector3(4f, -3.5f, 7.5f);
            StartCoroutine(Count_Coroutine());
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                Cleared = true;
            }
        }

        IEnumerator Count_Coroutine()
        {
            float delta = 0;

            while (!Cleared)
            {
                delta += Time.deltaTime;
                // The on-screen timer shows whole seconds, while the stored result keeps one
                // decimal.
                text_Delta_Time.text = delta.ToString("n0");
                yield return null;
            }
            StartCoroutine(Write_CSV(delta, System.DateTime.Now.ToString("yyyy/MM/dd HH:mm")));
            Result_Text.text = "Result : " + delta.ToString("f1");
            var record = FindObjectOfType<RecordManager>();
            // last_time is read before Differencial_Calculation overwrites the saved value with
            // this run's time.
            record.Differencial_Calculation(record.last_time, delta);
            Clear();
        }

        private void Clear()
        {
            TargetCursor.SetActive(false);
            text_Delta_Time.enabled = false;
            ClearCanvas.SetActive(true);
            GameObject.Find("BGMAudio").GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().PlayOneShot(ClearBGM);

            ClearTextObject.GetComponent<ClearText>().StartAnima();

            Cursor.visible = true;
            foreach (CameraController control in FindObjectsOfType<CameraController>())
            {
                control.enable = false;
            }
            for (int i = 0; i < FireWorksPos.Length; i++)
            {
                // Random.Range with int arguments excludes the upper bound, giving index 0 or 1.
                var obj=Instantiate(FireWorks[Random.Range(0, 2)]);
                // Parenting comes first so the local position below is taken relative to the
                // camera rig.
                obj.transform.parent = CameraParent.transform;
                obj.transform.localPosition = FireWorksPos[i];
            }
            Invoke("GoGazeView",4f);
        }

        public void GoGazeView()
        {
            var instance = FindObjectOfType<GazeView>();
            instance.HeatMapCreating();
        }

        IEnumerator Write_CSV(float record, string date)
        {
            //CSVファイル読み込み
            FileInfo fi = new FileInfo(PATH);

            //csvへ書き込み
            var sw = fi.AppendText();
            // Writes one line per run: the time with one decimal, then " , " and the date; the
            // same form is passed to Read_CSV so it can find this run's line.
            sw.WriteLine("{0} , {1}", record.ToString("f1"), date); //書き込んだ文字列の後に改行
            sw.Flush();
            sw.Close();

            yield return null;
            //CSV再表示
            Read_CSV(record.ToString("f1") + " , " + date);
        }


        private void Read_CSV(string record)
        {

            //ファイル読み込み
            List<string> texts = new List<string>();
            string text;
            string ranking_text = "RANKING\n";
            StreamReader sr = new StreamReader(PATH);

            //ランキングデータ確認
            while ((text = sr.ReadLine()) != null)
            {
                // Blank lines are skipped so they cannot take a ranking slot.
                if (text != "")
                { //テキストを代入し、1行ずつ読めなくなるまで読込
                    texts.Add(text);
                }
            }

            sr.Close();

            texts.Sort((x, y) =>
            {
                float vx, vy;
                // Ranks by the numeric time before the first comma, so 9.8 comes before 12.3;
                // equal or unparsable times fall back to comparing the whole lines as text.
                if (float.TryParse(x.Split(',')[0], out vx) && float.TryParse(y.Split(',')[0], out vy) && vx != vy)
                    return vx.CompareTo(vy);
                return string.Compare(x, y);
            }); //データを昇順ソート
            int disp_Ranking_Count = 5;
            // Shows at most five entries, or all of them when there are fewer.
            if (texts.Count <= 4) { disp_Ranking_Count = texts.Count; }
            for (int i = 0; i < disp_Ranking_Count; i++) //ランキングデータを読み出し
            {
                string[] data = texts[i].Split(',');
                // Splitting "42.3 , date" on commas gives "42.3 " and " date", and rejoining them
                // with "," rebuilds the passed string, so this run's line is shown in red.
                if (record == (data[0] + "," + data[1]))
                {
                    ranking_text += "<color=#ff0000>" + (i + 1).ToString() + ". " + data[0] + "         </color>";
                    ranking_text += "<size=20><color=#ff0000>" + data[1] + "</color></size>" + "\n";
                    continue;
                }

                ranking_text += (i + 1).ToString() + ". " + data[0] + "         ";
                ranking_text += "<size=20>" + data[1] + "</size>" + "\n";
            }
            Ranking_Text.text = ranking_text;

        }
    }
}
