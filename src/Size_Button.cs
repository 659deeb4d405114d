/*
 * Lets the player choose one of three sizes, kept in the static size as 1, 2 or 3 and saved under
 * Size_Button so the choice survives restarts. Awake restores the last choice, defaulting to 2.
 * Each click handler plays the confirm sound, stores and saves its value, then tints its own
 * button and sets the other two to white. truck_side reads size in its Awake to scale itself.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class Size_Button : MonoBehaviour
{

    [SerializeField] public Image SmallButton;
    [SerializeField] public Image MediumButton;
    [SerializeField] public Image LargeButton;
    public AudioSource Decision_SE;


    /// <summary>
    /// Shared static read by truck_side; it holds the saved value once this Awake has run.
    /// </summary>
    public static int size;

    void Awake()
    {
        //ひとつ前の起動の時の視線の大きさの設定を取ってくる
        size = SaveGame.Load<int>("Size_Button", 2);
        // Only 1 and 2 are matched; any other saved value shows the large button as the one
        // chosen.
        if (size == 1)
        {
            SmallButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
            MediumButton.color = new Color(1, 1, 1);
            LargeButton.color = new Color(1, 1, 1);
        }
        else if (size == 2)
        {
            SmallButton.color = new Color(1, 1, 1);
            MediumButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
            LargeButton.color = new Color(1, 1, 1);
        }
        else
        {
            SmallButton.color = new Color(1, 1, 1);
            MediumButton.color = new Color(1, 1, 1);
            LargeButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
        }
    }

    public void SmallClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        size = 1;
        SaveGame.Save<int>("Size_Button", size);
        SmallButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
        MediumButton.color = new Color(1, 1, 1);
        LargeButton.color = new Color(1, 1, 1);
    }

    public void MediumClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        size = 2;
        SaveGame.Save<int>("Size_Button", size);
        SmallButton.color = new Color(1, 1, 1);
        MediumButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
        LargeButton.color = new Color(1, 1, 1);
    }

    public void LargeClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        size = 3;
        SaveGame.Save<int>("Size_Button", size);
        SmallButton.color = new Color(1, 1, 1);
        MediumButton.color = new Color(1, 1, 1);
        LargeButton.color = new Color(231.0f / 255, 178.0f / 255, 19.0f / 255);
    }
}
