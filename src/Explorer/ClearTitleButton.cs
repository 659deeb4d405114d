/*
 * Returns to the title through Play_Button.Back_click one second after the dwell button is
 * selected or the T key is pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Explorer
{
    public class ClearTitleButton : MonoBehaviour
    {
        ButtonSound buttonSound;
        ClearButtonDwell dwell;
        Play_Button play_Button;
        bool first = true;

        void Start()
        {
            dwell = GetComponent<ClearButtonDwell>();
            buttonSound = FindObjectOfType<ButtonSound>();
            play_Button = FindObjectOfType<Play_Button>();
        }

        // Update is called once per frame
        void Update()
        {
            if (dwell.Select && first)
            {
                // Only the T key path plays the decision sound; first limits the dwell path to one
                // call.
                Invoke("GoScene", 1f);
                first = false;
            }

            if (Input.GetKeyDown(KeyCode.T))
            {
                buttonSound.SoundDecisionSE();
                Invoke("GoScene", 1f);
            }
        }

        public void GoScene()
        {
            play_Button.Back_click();
        }
    }
}
