/*
 * Fills in the end-of-set texts and keeps the jump label in step with the set dropdown.
 */
using UnityEngine;
using TMPro;

namespace Choice
{
    public class EndPanelController : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI now_Questionnumber, text_SetNumber;

        [SerializeField]
        private TMP_Dropdown dropdown;

        [SerializeField]
        private TextMeshProUGUI set_NextButton;

        // Start is called before the first frame update
        void Start()
        {
            // Play_Set is zero-based, so Play_Set 0 shows "Set1 Clear!" and a next button labelled
            // Set2.
            now_Questionnumber.text = "Set" + (PlaySetManager.Play_Set + 1) + " Clear!";
            set_NextButton.text = "Next Set(Set" + (PlaySetManager.Play_Set + 2) + ")";

            dropdown.onValueChanged.AddListener((int a) =>
            {
                Set_Dropbox();
            });
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// dropdown.value is also zero-based, so value 2 shows "Go Set3". Runs on every dropdown
        /// change.
        /// </summary>
        public void Set_Dropbox()
        {
            text_SetNumber.text = "Go Set" + (dropdown.value + 1);
        }
    }
}
