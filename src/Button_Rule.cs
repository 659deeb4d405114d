/*
 * Shows the rules panel that matches Game_Select.GameMode and opens the stage once the player
 * dismisses it. A click or the right arrow key plays the sound, hides RuleUI and schedules Open
 * after 0.5 s. Open calls Fruits_Count.Stage_Open and sets the static start, which Button_Start
 * reads before it allows the next step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button_Rule : MonoBehaviour
{
    
    public AudioSource Decision_SE;
    public GameObject RuleUI;
    private Fruits_Count FC;

    public GameObject Fruits,Number,Order;
    
    public static bool start;

    void Awake()
    {
        // Modes 0, 1 and 2 each show one of the three panels; any other value leaves their active
        // states as the scene set them.
        if (Game_Select.GameMode == 0){
            Fruits.SetActive(true);
            Number.SetActive(false);
            Order.SetActive(false);
        }else if (Game_Select.GameMode == 1){
            Fruits.SetActive(false);
            Number.SetActive(true);
            Order.SetActive(false);
        }else if (Game_Select.GameMode == 2){
            Fruits.SetActive(false);
            Number.SetActive(false);
            Order.SetActive(true);
        }

        // Reset here because a static keeps its value across scene loads.
        start = false;
    }
    
    public void Onclick()
    {
        // start only flips inside Open, so a scheduled Open also keeps repeat presses during the
        // 0.5 second delay from scheduling it again.
        if(!start && !IsInvoking("Open"))
        {
            FC = FindObjectOfType<Fruits_Count>();
            Decision_SE.PlayOneShot(Decision_SE.clip);
            RuleUI.SetActive(false);
            Invoke("Open",0.5f);   
        }
    }

    
    void Update()
    {
        if(!start && !IsInvoking("Open"))
        {
            if(Input.GetKeyDown("right"))
            {
                FC = FindObjectOfType<Fruits_Count>();
                Decision_SE.PlayOneShot(Decision_SE.clip);
                RuleUI.SetActive(false);
                Invoke("Open",0.5f);  
            }
        }   
    }
    
    public void Open()
    {
        FC.Stage_Open();
        start = true;
    }

}
