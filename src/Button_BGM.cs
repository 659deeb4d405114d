/*
 * Toggles the main music and saves the choice. B_Push true means the music is stopped and the
 * button is greyed to 0.3; false means it plays with a white button. Start restores the state
 * saved under "BGM_Button", playing when nothing is saved, and each click plays the decision
 * sound, flips the state and saves it.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class Button_BGM : MonoBehaviour
{
    [SerializeField] private Image BGMbutton;
    public AudioSource Main_BGM;
    public AudioSource Decision_SE;
    
    
    
    
    public static bool B_Push;
    


    // Start is called before the first frame update
    void Start()
    {
        B_Push = SaveGame.Load<bool>("BGM_Button", false);
        if (!B_Push){
            Main_BGM.Play();
            BGMbutton.color = new Color(1f, 1f, 1f);
        }else{
            Main_BGM.Stop();
            BGMbutton.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }

    // Update is called once per frame
    public void Update()
    {
        
    }

    // ボタンの処理
    public void OnClick()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        if(!B_Push)
        {
            Main_BGM.Stop();
            BGMbutton.color = new Color(0.3f, 0.3f, 0.3f);
            B_Push = true;
            SaveGame.Save<bool>("BGM_Button", B_Push);
        }
        else if (B_Push)
        {
            Main_BGM.Play();
            BGMbutton.color = new Color(1f, 1f, 1f);
            B_Push = false;
            SaveGame.Save<bool>("BGM_Button", B_Push);
        }
    }
    
}
