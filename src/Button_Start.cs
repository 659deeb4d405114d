/*
 * Once Button_Rule.start is set, a click or the right arrow key plays the sound, hides StageUI,
 * and either starts the countdown or sets Game_Text.fruits_count to 1. Update repeats the steps of
 * StartGame inline, so both paths do the same work.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Start : MonoBehaviour
{
    public AudioSource Decision_SE;
    public GameObject StageUI;
    private Game_Text GT;

    /// <summary>
    /// True until the first press, so Countdown runs only on the first press for each instance;
    /// every later press sets fruits_count to 1 instead.
    /// </summary>
    private bool isOnce;

    void Awake()
    {
        isOnce = true;
    }

    public void Onclick()
    {
        if(Button_Rule.start)
        {
            StartGame();
        }
    }

    void Update()
    {
        if(Button_Rule.start)
        {
            if(Input.GetKeyDown("right"))
            {
                GT = FindObjectOfType<Game_Text>();
                Decision_SE.PlayOneShot(Decision_SE.clip);
                StageUI.SetActive(false);
                if(isOnce)
                {
                    GT.Countdown();
                    isOnce = false;
                }
                else if(!isOnce)
                {
                    Game_Text.fruits_count = 1;
                }
            }
        }
    }

    
    private void StartGame()
    {
        GT = FindObjectOfType<Game_Text>();
        Decision_SE.PlayOneShot(Decision_SE.clip);
        StageUI.SetActive(false);
        if(isOnce)
        {
            GT.Countdown();
            isOnce = false;
        }
        else if(!isOnce)
        {
            Game_Text.fruits_count = 1;
        }
    }
}
