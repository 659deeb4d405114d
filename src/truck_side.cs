/*
 * Scales this object horizontally by the size chosen in Size_Button, using 0.8 for size 1, 1 for
 * size 2 and 1.3 for any other value. Update mirrors it to face the way it moves.
 */
using UnityEngine;


public class truck_side : MonoBehaviour
{
    Vector3 prevPos;


    void Awake()
    {
        if (Size_Button.size == 1)
        {
            transform.localScale = new Vector3(0.8f, 1f, 1f);//オブジェクトのスケール指定
        }
        else if (Size_Button.size == 2)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(1.3f, 1f, 1f);
        }




    }




    void Update()
    {
        // Mirroring reacts only to moves of more than 0.3 units in one frame; slower motion keeps
        // the last facing. prevPos starts at zero, so the first frame measures from the origin.
        float dx = transform.position.x - prevPos.x;
        prevPos = transform.position;
        //動く向きにより鏡返し
        if (dx > 0.3)
        {
            if (Size_Button.size == 1)
            {
                transform.localScale = new Vector3(0.8f, 1f, 1f);//オブジェクトのスケール指定
            }
            else if (Size_Button.size == 2)
            {
                transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(1.3f, 1f, 1f);
            }
        }
        // For example, moving from x 2.0 to 1.6 gives dx = -0.4, so at size 2 the scale becomes
        // (-1, 1, 1).
        if (dx < -0.3)
        {
            if (Size_Button.size == 1)
            {
                transform.localScale = new Vector3(-0.8f, 1f, 1f);//オブジェクトのスケール指定
            }
            else if (Size_Button.size == 2)
            {
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                transform.localScale = new Vector3(-1.3f, 1f, 1f);
            }
        }
    }
}
