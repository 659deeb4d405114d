/*
 * Handles in-game keys each frame: Escape and T return to the Start scene, R reloads Fruits_catch,
 * and P pauses by setting timeScale to 0 and showing PauseUI. Space alternates between building a
 * heat map and hiding it, B toggles mute, G toggles the gaze trail, and E quits once the confirm
 * sound ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/*
プレイ中のキーボード操作を管理するスクリプト
*/


public class Play_key_command : MonoBehaviour
{

    public AudioSource Decision_SE;
    [SerializeField] public Canvas PauseUI;

    int on;



    void Awake()
    {
        // timeScale is global and keeps its value across scene loads, so a game left paused would
        // stay frozen without this reset.
        Time.timeScale = 1;//ゲームプレイ開始
        PauseUI.enabled = false;
        on = 0;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Start");
        }

        if (Input.GetKeyDown(KeyCode.T))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Start");
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Fruits_catch");
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            // Toggles between the two values written in this class; any timeScale other than 1
            // counts as paused and resumes to 1.
            if (Time.timeScale == 1)
            {                            //gamepazeUI表示
                Time.timeScale = 0f;//ゲームプレイ止める
                PauseUI.enabled = true;
                // The panel's Close button deactivates its object, so it is activated again here.
                PauseUI.gameObject.SetActive(true);
            }
            else
            {
                PauseUI.enabled = false;
                Time.timeScale = 1;
            }
        }
        

        if (Input.GetKeyDown(KeyCode.Space))
        {
            // on records which Space action comes next: 0 builds the heat map, and 1 hides both
            // canvases and reruns GazeView.Start before going back to 0.
            if (on == 0){
                FindObjectOfType<GazeView>().HeatMapCreating();
                on = 1;
            }
            else if (on == 1)
            {
                GazeView gazeView = FindObjectOfType<GazeView>();
                gazeView.hm_canvas.SetActive(false);
                gazeView.line_canvas.SetActive(false);
                gazeView.Start();
                on = 0;
            }
        }


        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
            Debug.Log("AudioSetting_Canvas.MixerChange()");
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            FindObjectOfType<GazeLinkLine_Create>().gazeLinkLineBoolReset();
          
        }
        
        if (Input.GetKeyDown(KeyCode.E))
        {
            StartCoroutine(Game_Exit());
        }
    }

    IEnumerator Game_Exit(){
        
 
        // The loop polls each frame until the source stops; yield return null keeps running while
        // timeScale is 0, so quitting also works during a pause.
        Decision_SE.Play();

        while (Decision_SE.isPlaying) {
            yield return null;
     	}
    
        Debug.Log("ゲーム終了");

        Application.Quit();//ゲームプレイ終了
        
    }



}
