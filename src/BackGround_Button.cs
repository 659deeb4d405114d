/*
 * Keeps a saved on/off choice in the static bgb and shows it on a pair of buttons. Awake loads it
 * under the key "BackGround_Button", true when nothing is saved. Each click plays the decision
 * sound, saves the new value and swaps the tints: the chosen button gets (0.906, 0.698, 0.075) and
 * the other goes white.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

public class BackGround_Button : MonoBehaviour
{
    [SerializeField] public  Image OnButton;
    [SerializeField] public  Image OffButton;

     public AudioSource Decision_SE;

   /// <summary>
   /// Static, so BackGround can read it; it stays false until Awake here loads it.
   /// </summary>
   public static bool bgb;


    void Awake()
    {
        bgb = SaveGame.Load<bool>("BackGround_Button", true);
        if(bgb)
        {
            OnButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
            OffButton.color = new Color(1f, 1f, 1f);     
        }
        else
        {
            OnButton.color = new Color(1f, 1f, 1f);
            OffButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);   
        }
    }


    public void OnClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        bgb = true;
        SaveGame.Save<bool>("BackGround_Button",bgb);
        OnButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
        OffButton.color = new Color(1f, 1f, 1f);
    }

    public void OffClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        bgb = false;
        SaveGame.Save<bool>("BackGround_Button",bgb);
        OnButton.color = new Color(1f, 1f, 1f);
        OffButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
    }
}
