/*
 * On wake, sets this object's x scale from Size_Button.size: 1 gives 0.8, 2 gives 1, and any other
 * value gives 1.3.
 */
using UnityEngine;

public class Object_size : MonoBehaviour
{
    private void Awake()
    {
        if (Size_Button.size == 1)
        {
            transform.localScale = new Vector3(0.8f, 1f, 1f);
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
}
