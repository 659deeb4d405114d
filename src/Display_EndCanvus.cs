/*
 * Hides the end canvas when the scene starts, and Display shows it again.
 */
using UnityEngine;

public class Display_EndCanvus : MonoBehaviour
{
    [SerializeField] Canvas End_Canvas;


    void Start()
    {
        End_Canvas.enabled = false;
    }

    void Update()
    {
        
    }

    public void Display()
    {
        End_Canvas.enabled = true;
    }

}
