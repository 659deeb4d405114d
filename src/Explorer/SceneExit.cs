using UnityEngine;
using UnityEngine.SceneManagement;
namespace Explorer{
    public class SceneExit : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            // Esc returns to the title scene instead of quitting.
            if(Input.GetKeyDown(KeyCode.Escape)){
                Quit();
            }
        }

        public void Quit(){
            SceneManager.LoadScene("Title");
        }
    }
}
