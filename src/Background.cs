/*
 * Once in Awake, shows Back and hides Cube when BackGround_Button.bgb is true, and does the
 * reverse otherwise; later changes to bgb take effect only on the next load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackGround : MonoBehaviour
{
    public  GameObject Back;
    public GameObject Cube;

      void Awake()
    {
         if(BackGround_Button.bgb)
        {
            Back.SetActive(true);
            Cube.SetActive(false);
        }
        else if(!BackGround_Button.bgb)
        {
            Back.SetActive(false);
            Cube.SetActive(true);
        }
    }
}
