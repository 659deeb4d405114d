/*
 * Closes the menu on this object: the Close button sets Time.timeScale back to 1, disables this
 * object's Canvas and plays its AudioSource.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using Shortcut;

namespace Shortcut
{
    public class ShortcutMenu : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Button Close_Button;
        private Canvas this_Canvas;
        private AudioSource this_Audiosouce;
        // Start is called before the first frame update
        void Start()
        {
            this_Canvas = GetComponent<Canvas>();
            this_Audiosouce = GetComponent<AudioSource>();

            Close_Button.onClick.AddListener(() =>
            {
                Close_Menu();
            });
        }

        // Update is called once per frame
        void Update()
        {

        }

        private void Close_Menu()
        {
            // A time scale of 1 resumes normal speed for everything driven by scaled time.
            Time.timeScale = 1;
            this_Canvas.enabled = false;
            this_Audiosouce.Play();
        }
    }
}
