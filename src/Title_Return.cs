/*
 * Returns to the scene named "Start" when the object is clicked. This needs an EventSystem so the
 * click is delivered.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class Title_Return : MonoBehaviour, IPointerClickHandler
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }



    public void OnPointerClick(PointerEventData data)
    {
        // The scene named "Start" must be in the build settings, or the load fails.
        SceneManager.LoadScene("Start");
    }

}
