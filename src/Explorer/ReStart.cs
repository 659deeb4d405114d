/*
 * Reloads the active scene by name one second after the dwell button is selected or the R key is
 * pressed, playing the decision sound first.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Explorer
{
    public class ReStart : MonoBehaviour
    {
        ButtonSound buttonSound;
        ClearButtonDwell dwell;
        bool first = true;
        void Start()
        {
            dwell = GetComponent<ClearButtonDwell>();
            buttonSound = FindObjectOfType<ButtonSound>();
        }

        // Update is called once per frame
        void Update()
        {
            if (dwell.Select && first)
            {
                buttonSound.SoundDecisionSE();
                Invoke("GoScene", 1f);
                // first limits the dwell path to one reload, while every R press schedules
                // another.
                first = false;
            }

            if (Input.GetKeyDown(KeyCode.R))
            {
                buttonSound.SoundDecisionSE();
                Invoke("GoScene", 1f);
            }
        }

        public void GoScene()
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
