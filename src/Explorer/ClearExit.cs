/*
 * Quits the application one second after the dwell button is selected or the E key is pressed,
 * playing the decision sound first.
 */
using UnityEngine;

namespace Explorer
{
    public class ClearExit : MonoBehaviour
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
                // first limits the dwell path to one scheduled quit, while each E press schedules
                // another.
                first = false;
            }

            if (Input.GetKeyDown(KeyCode.E))
            {
                buttonSound.SoundDecisionSE();
                Invoke("GoScene", 1f);
            }
        }

        public void GoScene()
        {
            Application.Quit();
        }
    }
}
