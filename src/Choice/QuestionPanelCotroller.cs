/*
 * Holds the inspector-assigned controls of one question panel: six-slot arrays for the cards plus
 * the question text box. CardNumberController shows, hides and places its Dropdowns_Card.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class QuestionPanelCotroller : MonoBehaviour
    {
        [SerializeField]
        public Button[] CheckBox_Select = new Button[6];
        [SerializeField]
        public Button[] CheckBox_Answer = new Button[6];
        /// <summary>
        /// Index m is the m-th card, so with 4 cards slots 0–3 are used.
        /// </summary>
        [SerializeField]
        public Dropdown[] Dropdowns_Card = new Dropdown[6];
        [SerializeField]
        public InputField[] Textbox = new InputField[6];
        [SerializeField]
        public InputField Question_Textbox; 
        [SerializeField]
        public GameObject[] Check_Answer = new GameObject[6];
        [SerializeField]
        public GameObject[] Check_Selectable = new GameObject[6];

        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        private void Change_Selectable()
        {
        }
    }
}
