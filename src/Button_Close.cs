/*
 * Hides the pause panel and clears Button_ShortcutMenu.click, so the next shortcut press opens the
 * panel rather than closing it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Close : MonoBehaviour
{
    
    public AudioSource Decision_SE;
    public GameObject PauseUI;
     public void Onclick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        PauseUI.SetActive(false);
        Button_ShortcutMenu.click = false;
    }
}
