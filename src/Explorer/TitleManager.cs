/*
 * Drives the title screen. Start shows the cursor and finds the ButtonSound. Escape or GameExit
 * plays the decision sound and quits. Each Go method loads a scene by name: the first two play the
 * decision sound first, and GoHiddenMode_360 loads with no sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Explorer{
    public class TitleManager : MonoBehaviour
    {
        ButtonSound buttonSound;
        // Start is called before the first frame update
        void Start()
        {
            Cursor.visible = true;

            buttonSound = FindObjectOfType<ButtonSound>();
        }

        // Update is called once per frame
        void Update()
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                GameExit();
            }
        }

        public void GoVisibleMode_360()
        {
            buttonSound.SoundDecisionSE();
            // Scene names must match build entries; DwellSlider loads the same NomalMode and
            // DarknessMode names through its enum.
            SceneManager.LoadScene("NomalMode");
        }

        public void GoDarknessMode(){

            buttonSound.SoundDecisionSE();
            SceneManager.LoadScene("DarknessMode");
        }
        
        public void GoHiddenMode_360()
        {
            
            SceneManager.LoadScene("HiddenMode_360");
            
        }

        public void GameExit()
        {
            buttonSound.SoundDecisionSE();
            Application.Quit();
        }
    }
}
