/*
 * Handles the end screen buttons. Each plays the decision sound, then either loads the "Start" or
 * "Fruits_catch" scene at once or quits after 0.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class End_Button : MonoBehaviour
{
    public AudioSource Decision_SE;
    
    
    public void Tite_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);       
        SceneManager.LoadScene("Start");

    }

    public void Restart_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);       
        SceneManager.LoadScene("Fruits_catch");

    }

    public void End_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        Invoke("End", 0.5f);
    }

    private void End()
    {
        // Has no effect when running in the Unity editor.
        Application.Quit();
    }
}
