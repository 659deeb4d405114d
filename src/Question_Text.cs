using UnityEngine;
using UnityEngine.UI;

public class Question_Text : MonoBehaviour
{

    InputField inputField;
    public string QuestionText { get; private set; }

    // Start is called before the first frame update
    void Start()
    {
        // Needs an InputField on this same GameObject.
        inputField = GetComponent<InputField>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InputText()
    {
        
    }
}
