/*
 * Close handler that plays the confirm sound, shows MainUI again, hides the config canvas and
 * PauseUI, and clears Button_ShortcutMenu.click.
 */
using UnityEngine;

public class Title_Close_script : MonoBehaviour
{
    public GameObject MainUI;
    public GameObject ConfigUI;
    public GameObject PauseUI;
    public AudioSource Decision_SE;
    public void Onclick(){
        Decision_SE.PlayOneShot(Decision_SE.clip);
        MainUI.SetActive(true);
        ConfigUI.GetComponent<Canvas>().enabled = false;
        PauseUI.SetActive(false);
        Button_ShortcutMenu.click=false;
    }
}
