/*
 * Moves this object 0.05 units per frame with the arrow keys or WASD; the else-if chain lets only
 * one direction act per frame, checking up first, then down, left and right.
 */
using UnityEngine;

public class Title_Movement : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            transform.Translate(0, 0.05f, 0);
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            transform.Translate(0, -0.05f, 0);
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            transform.Translate(-0.05f, 0, 0);
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            transform.Translate(0.05f, 0, 0);
        }
    }
}
