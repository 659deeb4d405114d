/*
 * Each frame, moves the controlled object to the mouse position projected 10 units in front of the
 * main camera, then sends that position, turned back into screen coordinates, to
 * GazeLinkLineManager.
 */
using UnityEngine;

/*
ゲームプレイ中のカーソルを管理するクラス
*/
public class GazePointObjControler : MonoBehaviour
{
    [SerializeField] GameObject controlTarget_Obj;

    float pos_z = 10.0f;



    GazeLinkLine_Create _GLLC;





    void Start()
    {
        _GLLC = FindObjectOfType<GazeLinkLine_Create>();
    }


    void Update()
    {
        Vector3 screenToWorld_vec = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, pos_z));
        controlTarget_Obj.transform.position = screenToWorld_vec;

        Vector3 worldToScreen_vec = Camera.main.WorldToScreenPoint(screenToWorld_vec);

        StartCoroutine(_GLLC.GazeLinkLineManager(new Vector2(worldToScreen_vec.x,worldToScreen_vec.y)));
    }
}
