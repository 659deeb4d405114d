/*
 * Draws a trail of UI line segments between successive gaze points and removes each segment a set
 * interval after it was drawn. GazeLinkLineManager receives a point each frame from
 * GazePointObjControler and keeps the previous one. It then starts CreateGazeLinkLine to place a
 * segment between the two points, filed under the half-second bucket of the running timer.
 * FixedUpdate advances that timer and, once the timer passes the interval, destroys the bucket one
 * interval older. The static settings outlive scene loads and are refilled from OptionManager in
 * Start, which also clears old segments and can be rerun through StateReset_Method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;


public class GazeLinkLine_Create : MonoBehaviour
{
    const float gazeLinkLineRejectTime = 0.5f;   //視線線の生成間隔
    /// <summary>
    /// (-1, -1) marks that there is no previous point yet; only the x component is tested, so a
    /// real point with x of -1 would also read as empty.
    /// </summary>
    Vector2 _oldGazePoint = new Vector2(-1, -1);


    [SerializeField] Transform gazeLinkLineCanvas_Transform;  //視線canvasのTransform
    [SerializeField] GameObject gazeLinkLine_Obj;
    [SerializeField] GameObject gazePointer_Obj;

    [SerializeField] Toggle gazeTrace_Toggle;

    [SerializeField] GameObject gazeTraceValueChangeCover_Obj;



    // 視線線変化のために静的変数
    static float gazeLinkLineInterval = 3;
    /// <summary>
    /// Statics keep their values across scene loads and are shared by all instances; the G key
    /// handlers flip this flag through gazeLinkLineBoolReset.
    /// </summary>
    static bool gazeLinkLineFlag = false;
    static Color gazeLinkLineColor = new Color(1,0,0);
    static float gazeLinkLineSize = 5;







    /// <summary>
    /// Maps a half-second bucket index, filled from an int, to the segments drawn in that bucket,
    /// so a whole bucket can be destroyed at once.
    /// </summary>
    Dictionary<float, List<GameObject>> gazeLinkLineObj_Dic;
    List<List<GameObject>> gazeLinkLineObj_List_List;

    float gazeLinkLineTimer;  //本編開始から時間計測



    /// <summary>
    /// Last bucket index handled by FixedUpdate; -1 lets bucket 0 count as new the first time.
    /// </summary>
    int loops;

    GameObject g_obj;





    // Start is called before the first frame update
    IEnumerator Start()
    {

        // 視線線変更用の色で、カバーが出ているなら隠す
        if (gazeTraceValueChangeCover_Obj != null)
        {
            // If the trail was on, the cover is made transparent; otherwise it is darkened only
            // when it was not already showing. The cover is then shown during the waits below.
            if (gazeLinkLineFlag)
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            }
            else
            {
                if (!gazeTraceValueChangeCover_Obj.activeSelf)
                {
                    gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
                }
            }
            gazeTraceValueChangeCover_Obj.SetActive(true);
        }



        // 再び視線線を非表示の状態から始める
        gazeLinkLineFlag = false;

        // 視線線Prefabの取得を待つ
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(gazeLinkLineRejectTime);//0.5秒待つ

        gazeLinkLineInterval = OptionManager.GazeTrace_Time;
        gazeLinkLineFlag = OptionManager.GazeTrace_Flag;
        // The color is set on gazeLinkLine_Obj, which CreateGazeLinkLine instantiates, so new
        // segments copy it with alpha forced to 1.
        gazeLinkLine_Obj.GetComponent<Image>().color = new Color(OptionManager.GazeTrace_Color.r, OptionManager.GazeTrace_Color.g, OptionManager.GazeTrace_Color.b, 1.0f);
        gazeLinkLineSize = OptionManager.GazeTrace_Width;



        // The pointer is created once per component and stays hidden when Start runs again.
        if (g_obj == null) {
            g_obj = Instantiate(gazePointer_Obj);
        }
        g_obj.GetComponent<SpriteRenderer>().enabled = false;





        loops = -1;

        if (gazeLinkLineObj_Dic == null)
        {
            gazeLinkLineObj_Dic = new Dictionary<float, List<GameObject>>();
        }
        else
        {
            // On a rerun the timer and previous point are reset and every existing segment is
            // destroyed, so the trail starts empty.
            gazeLinkLineTimer = 0f;
            _oldGazePoint = new Vector2(-1, -1);

            foreach (KeyValuePair<float, List<GameObject>> item in gazeLinkLineObj_Dic)
            {
                foreach (GameObject item_2 in item.Value)
                {
                    Destroy(item_2);
                }
            }
        }



        // 視線線表示フラグのトグルを取得して、値変更時に呼び出すメソッドを設定
        if (gazeTrace_Toggle != null)
        {
            gazeTrace_Toggle.isOn = true;

            // Start runs again on each reset, so the listener an earlier run added is removed
            // first and one stays.
            gazeTrace_Toggle.onValueChanged.RemoveAllListeners();
            gazeTrace_Toggle.onValueChanged.AddListener((bool value) =>
            {
                gazeLinkLineFlag = gazeTrace_Toggle.isOn;
            });

        }



        // 視線線表示値変更のための設定反映を待つ
        yield return new WaitForEndOfFrame();

        // Read again one frame later so the cover matches the final setting: hidden when the trail
        // is on, darkened when it is off.
        gazeLinkLineFlag = OptionManager.GazeTrace_Flag;

        if (gazeTraceValueChangeCover_Obj != null)
        {
            if (gazeLinkLineFlag)
            {
                gazeTraceValueChangeCover_Obj.SetActive(false);
            }
            else
            {
                gazeTraceValueChangeCover_Obj.GetComponent<Image>().color = new Color(0, 0, 0, 0.6f);
            }
        }
    }
    IEnumerator traceCreateCoroutine;


    public IEnumerator GazeLinkLineManager(Vector2 point)
    {
        // Nothing is recorded while the trail is off, so the previous point stays empty until the
        // trail is turned on.
        if (!gazeLinkLineFlag) yield break;
        
        // Bucket of the moment the segment is drawn; for example, a timer of 1.2 s gives (int)(1.2
        // / 0.5) = 2.
        int loops_2 = (int)(gazeLinkLineTimer / gazeLinkLineRejectTime);            //loops_2はループ回数。0.5秒ごとにインクリメント
        if (_oldGazePoint.x == -1)
        {
            _oldGazePoint = point;
        }
        else if (traceCreateCoroutine == null)
        {
            //現在のランドマークと1つ前のランドマークで視線線を引く
            traceCreateCoroutine = CreateGazeLinkLine(_oldGazePoint, point, loops_2);
            
            // While a segment is being created, traceCreateCoroutine is non-null and points from
            // overlapping calls are dropped; the previous point moves on only after the segment
            // exists.
            yield return StartCoroutine(traceCreateCoroutine);
            
            _oldGazePoint = point;
            traceCreateCoroutine = null;
        }


    }





    // 視線線の初期化用
    public void StateReset_Method(){
        StartCoroutine(Start());
    }

    // 視線線の表示非表示の切り替え
    public void gazeLinkLineBoolReset(){
        // Flips the shared flag and saves it under gazeTraceEnable_Key as 1 for on and 0 for off.
        gazeLinkLineFlag = !gazeLinkLineFlag;

        string k = "gazeTraceEnable_Key";
        int value = 0;
        if(gazeLinkLineFlag)value = 1;
        SaveGame.Save<int>(k, value);
    }




    void FixedUpdate()
    {
        if (gazeLinkLineFlag)
        {
            if(_oldGazePoint.x == -1) return;

            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the timer grows at the
            // physics rate; it only starts once a first point is known.
            gazeLinkLineTimer += Time.deltaTime;     //時間をたす

            if (gazeLinkLineTimer >= gazeLinkLineInterval)
            {
                // Subtracting the interval picks the bucket drawn one interval ago. With an
                // interval of 3, a segment filed in bucket 2 at timer 1.2 is destroyed when (timer
                // - 3) / 0.5 reaches 2, which is at timer 4.0.
                int loops_2 = (int)((gazeLinkLineTimer - gazeLinkLineInterval) / gazeLinkLineRejectTime);            //loops_2はループ回数。0.5秒ごとにインクリメント
                // Each bucket is handled once, when the index changes.
                if (loops != loops_2)
                {
                    loops = loops_2;
                    if (gazeLinkLineObj_Dic.ContainsKey(loops))
                    {
                        foreach (GameObject item in gazeLinkLineObj_Dic[loops])
                        {
                            Destroy(item);
                        }
                        gazeLinkLineObj_Dic.Remove(loops);
                    }

                }
            }
        }
        else if (_oldGazePoint.x != -1)
        {
            // Turning the trail off clears the timer, bucket and previous point and destroys every
            // segment; this runs once, because _oldGazePoint is empty afterwards.
            gazeLinkLineTimer = 0f;  //時間を0に
            loops = -1;
            _oldGazePoint = new Vector2(-1, -1);

            foreach (KeyValuePair<float, List<GameObject>> item in gazeLinkLineObj_Dic)
            {
                foreach (GameObject item_2 in item.Value)
                {
                    Destroy(item_2);
                }
            }
        }
    }



    IEnumerator CreateGazeLinkLine(Vector2 vec_1, Vector2 vec_2, int time)
    {
        float x = vec_1.x - vec_2.x;
        float y = vec_1.y - vec_2.y;
        // Segment length; for example, from (0,0) to (30,40) gives x = -30, y = -40 and dis = 50.
        float dis = Mathf.Sqrt(Mathf.Pow(x, 2) + Mathf.Pow(y, 2));


        var line = Instantiate(gazeLinkLine_Obj);
        line.name = time.ToString();
        line.transform.SetParent(gazeLinkLineCanvas_Transform, false);
        // As the first sibling, the segment draws beneath the canvas's other children.
        line.transform.SetAsFirstSibling();
        line.GetComponent<RectTransform>().sizeDelta = new Vector2(dis, gazeLinkLineSize);
        // Midpoint of the two points, which is (0 + 15, 0 + 20) = (15, 20) in the example; the
        // width is the distance and the height is the set line size.
        line.transform.position = new Vector3(vec_1.x + (-x / 2), vec_1.y + (-y / 2), 0);
        // Atan2 in radians times 360 / 2π gives degrees, about -126.9 in the example, the
        // direction of the difference vector.
        line.transform.localEulerAngles = new Vector3(0, 0, Mathf.Atan2(y, x) * 360 / (2 * Mathf.PI));
        if (!gazeLinkLineObj_Dic.ContainsKey(time))
        {
            gazeLinkLineObj_Dic.Add(time, new List<GameObject>());
        }
        gazeLinkLineObj_Dic[time].Add(line);

        // Yields one frame, so traceCreateCoroutine stays set until the next frame.
        yield return null;
    }


}
