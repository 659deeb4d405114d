/*
 * Keeps the saved choice between the normal and simple option in the static tb under the key
 * "Truck_Button", true (normal) when nothing is saved. Awake loads it, tints the chosen button
 * (0.906, 0.698, 0.075) and turns the other white. Each click plays the decision sound, saves the
 * new value and swaps the tints.
 */
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.UI;

public class CatchObject_Button : MonoBehaviour
{
     [SerializeField] public  Image NormalButton;
     [SerializeField] public  Image SimpleButton;

     public AudioSource Decision_SE;

     /// <summary>
     /// Public and static, so other scripts can read the choice; it stays false until Awake runs.
     /// </summary>
     public static bool tb;

    void Awake()
    {
        tb = SaveGame.Load<bool>("Truck_Button", true);
        if(tb)
        {
            NormalButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
            SimpleButton.color = new Color(1f, 1f, 1f);     
        }
        else
        {
            NormalButton.color = new Color(1f, 1f, 1f);
            SimpleButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);   
        }

    }

     public void NormalClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        tb = true;
        SaveGame.Save<bool>("Truck_Button",tb);
        NormalButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
        SimpleButton.color = new Color(1f, 1f, 1f);

    }

    public void SimpleClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        tb = false;
        SaveGame.Save<bool>("Truck_Button",tb);
        NormalButton.color = new Color(1f, 1f, 1f);
        SimpleButton.color = new Color(0.9058824f, 0.6980392f, 0.07450981f);
    }

    
}
