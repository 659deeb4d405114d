/*
 * Handles keys each frame while the option canvas is hidden: Escape quits after half a second, T
 * loads the Start scene, B toggles mute, G toggles the gaze trail, and P shows or hides the
 * shortcut canvas.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;
using UnityEngine.UI;

/*
スタートUIのキーボード操作を管理するスクリプト
*/


public class Title_key_command : MonoBehaviour
{

    public AudioSource Decision_SE;

    [SerializeField] OptionManager _OM;

    [SerializeField] Canvas Shortcut_Canvas;
    [SerializeField] Canvas Option_Canvas;




    void Awake()
    {
        // Resets the global timeScale, which a pause in Play_key_command can leave at 0 across the
        // scene load.
        Time.timeScale = 1;//ゲームプレイ開始
        Shortcut_Canvas.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Every key below is ignored while the option canvas is enabled.
        if (Option_Canvas.enabled == false)
        {





            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Decision_SE.PlayOneShot(Decision_SE.clip);
                // End runs through Invoke, found by name, after 0.5 s.
                Invoke("End", 0.5f);
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                //マップ画面に遷移
                Decision_SE.PlayOneShot(Decision_SE.clip);
                SceneManager.LoadScene("Start");
            }


            if (Input.GetKeyDown(KeyCode.B))
            {
                StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
                Debug.Log("AudioSetting_Canvas.MixerChange()");
            }

            // 視線線表示切り替え
            if (Input.GetKeyDown(KeyCode.G))
            {
                // Build index 0 sends G to the option manager's slider and index 1 to
                // GazeLinkLine_Create; in any other scene the key does nothing.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
                {
                    _OM.GazeTraceEnbleSlider_Change();
                }
                else if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
                {
                    FindObjectOfType<GazeLinkLine_Create>().gazeLinkLineBoolReset();
                }

            }

            // ショートカット表示
            if (Input.GetKeyDown(KeyCode.P))
            {
                Decision_SE.PlayOneShot(Decision_SE.clip);
                if (Shortcut_Canvas.enabled == false)
                {//ショートカットUI表示
                    Shortcut_Canvas.enabled = true;

                }
                else
                {
                    Shortcut_Canvas.enabled = false;
                }

            }
        }
    }


    public void End()
    {
        Application.Quit();//ゲームプレイ終了
    }



}
