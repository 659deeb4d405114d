/*
 * Handles menu button clicks: returning to the Start scene, passing gaze clicks to Exe_Awake,
 * quitting after a delay, and closing the pause panel. On wake, it hands its eye button Image to
 * the Exe_Awake found in the scene. It then tints that image white or grey according to
 * Exe_Awake.X_Push.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Play_Button : MonoBehaviour
{
    public AudioSource Decision_SE;
    [SerializeField]
    private Image eyebutton;
    public GameObject PauseUI;

    void Awake()
    {
        FindObjectOfType<Exe_Awake>().eyebutton = eyebutton;
        if (Exe_Awake.X_Push)
        {
            eyebutton.color = new Color(1.0f, 1.0f, 1.0f);
        }
        else if (!Exe_Awake.X_Push)
        {
            eyebutton.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }

    public void Back_click ()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        Cursor.visible = true;
        SceneManager.LoadScene("Start");
    }
    public void Gaze_Click()
    {
        FindObjectOfType<Exe_Awake>().ClickedGazeBtn();
    }

    public void End_Click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        // The half-second delay lets the decision sound begin before the application quits.
        Invoke("End", 0.5f);
    }

    void End()
    {
        Application.Quit();
    }
    public void Close_click()
    {
        Decision_SE.PlayOneShot(Decision_SE.clip);
        PauseUI.SetActive(false);
        // This resumes normal time flow for anything driven by scaled time.
        Time.timeScale = 1f;
    }
}
