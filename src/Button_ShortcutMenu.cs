/*
 * Toggles the pause panel on each press and tracks its state in the static click, which
 * Button_Close also clears; Awake starts with the panel hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_ShortcutMenu : MonoBehaviour
{
    
    public AudioSource Decision_SE;
    public GameObject PauseUI;

    
    
    public static bool click;

    void Awake()
    {
        PauseUI.SetActive(false);
        click = false;    
    }

    public void Onclick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        if(!click)
        {
            PauseUI.SetActive(true);
            click = true;
        }
        else if (click)
        {
            PauseUI.SetActive(false);
            click = false;
        }      
    }
}
