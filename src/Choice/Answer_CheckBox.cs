using UnityEngine;
using UnityEngine.EventSystems;

namespace Choice
{
    /// <summary>
    /// Each frame, shows or hides this card's check icon from
    /// the editor set's Is_Rights[Question_Num][Card_Number]. Both indices must be in range.
    /// </summary>
    public class Answer_CheckBox : MonoBehaviour, IPointerClickHandler
    {
        private Dropdown_Option dropdown_Option;

        [SerializeField] private int Question_Num;
        [SerializeField] private int Card_Number;
        [SerializeField] private GameObject CheckIcon;
        // Start is called before the first frame update
        void Start()
        {
            // A Dropdown_Option must be in the scene, or the line below throws.
            dropdown_Option = FindObjectOfType<Dropdown_Option>();
            print(dropdown_Option.Is_Right);
        }

        // Update is called once per frame
        void Update()
        {
            Display_CheckIcon();
        }

        public void OnPointerClick(PointerEventData data)
        {
        }

        private void Display_CheckIcon()
        {
            if(Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].questions[Question_Num].Is_Rights[Card_Number] == true.ToString())
            {
                CheckIcon.SetActive(true);
            }
            else
            {
                CheckIcon.SetActive(false);
            }
        }
    }
}
