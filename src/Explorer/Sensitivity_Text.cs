/*
 * Shows the game manager's standardization_function as text, scaled by 10000 and rounded, so
 * 0.00123 becomes 12 and the label reads sensitivity:12.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Explorer{
    public class Sensitivity_Text : MonoBehaviour
    {
        Text text;
        public void Start()
        {
            Explorer_GameManager gm = FindObjectOfType<Explorer_GameManager>();
            text = GetComponent<Text>();
            TextChange(gm.standardization_function);
        }
        // Update is called once per frame
        void Update()
        {
            
        }
        public void TextChange(float value){
            value *= 10000;
            value = Mathf.Round(value);
            text.text = "sensitivity:" + value.ToString();
        }
    }   
}
