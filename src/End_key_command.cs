/*
 * Reads keys each frame and acts on them: Escape or R reloads the Fruits_catch scene, T loads
 * Start, E quits, B starts the mute toggle coroutine and G flips the gaze trail. The first four
 * keys sit in one else-if chain, so at most one of them fires in a frame, while B and G are
 * checked on their own.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class End_key_command : MonoBehaviour
{
    public AudioSource Decision_SE;



    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Fruits_catch");
        }
        else if (Input.GetKeyDown(KeyCode.T))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Start");
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            SceneManager.LoadScene("Fruits_catch");
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            Decision_SE.PlayOneShot(Decision_SE.clip);
            // Invoke finds End by its name string and runs it 0.5 s later, after the confirm sound
            // has started.
            Invoke("End", 0.5f);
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
    }



    public void End()
    {
        Application.Quit();//ゲームプレイ終了
    }

}
