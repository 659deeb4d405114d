/*
 * Lets the user choose 2, 4 or 6 cards per question with three buttons, and applies the choice to
 * every question panel and to the preview. SetUp must be called once. It caches one
 * QuestionPanelCotroller per child of the question-panel parent, wires the button listeners and
 * applies the card_number passed in, and only after that adds the save listener. A click runs its
 * listeners in the order they were added: layout and the static count first, then button
 * highlighting and writing the count into the current set's data, then saving.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Choice
{
    public class CardNumberController : MonoBehaviour
    {
        /// <summary>
        /// Static, so the last chosen count is shared by every instance and survives scene loads.
        /// It is 6 until a button sets it.
        /// </summary>
        private static int panel_Number = 6;
        public static int Panel_Number { get { return panel_Number; } set { panel_Number = value; } }

        [SerializeField]
        private GameObject Palent_QuestionPanel;
        /// <summary>
        /// Filled in SetUp with one entry per child of Palent_QuestionPanel, in child order.
        /// </summary>
        private QuestionPanelCotroller[] panelCotrollers;

        [SerializeField]
        private Button button_2Panel;
        [SerializeField]
        private Button button_4Panel;
        [SerializeField]
        private Button button_6Panel;

        private Preview_Controller previewController;
        public void SetUp(int card_number)
        {
            previewController = FindObjectOfType<Preview_Controller>();
            int childs = Palent_QuestionPanel.transform.childCount;
            panelCotrollers = new QuestionPanelCotroller[childs];

            for (int n = 0; n < panelCotrollers.Length; n++)
            {
                panelCotrollers[n] = Palent_QuestionPanel.transform.GetChild(n).GetComponent<QuestionPanelCotroller>();
            }

            button_2Panel.onClick.AddListener(() =>
            {
                Set_PanelNumber(2);
                Panel_Number = 2;
            });

            button_4Panel.onClick.AddListener(() =>
            {
                Set_PanelNumber(4);
                Panel_Number = 4;
            });

            button_6Panel.onClick.AddListener(() =>
            {
                Set_PanelNumber(6);
                Panel_Number = 6;
            });

            // These listeners are added after the per-count ones, so when they run Panel_Number
            // already holds the clicked count and Number_Of_Card is saved with the new value.
            Button[] buttons = { button_2Panel, button_4Panel, button_6Panel };
            for (int n = 0; n < buttons.Length; n++)
            {
                // Copies the loop index for the closure. The clicked button is drawn full white
                // and the others are dimmed to grey.
                int num = n;
                buttons[n].onClick.AddListener(() =>
                {
                    for (int j = 0; j < buttons.Length; j++)
                    {
                        if (j == num)
                            buttons[j].GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        else
                            buttons[j].GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f, 1);
                    }
                    Save_Process_Class.Data_Set[Save_Process_Class.this_Setnumber].Number_Of_Card = panel_Number;
                }
            );
            }

            // Restores the stored choice by invoking that button's listeners. Any value other than
            // 2, 4 or 6 selects nothing and leaves layout and colours as they were.
            switch (card_number)
            {
                case 2:
                    button_2Panel.onClick.Invoke();
                    break;
                case 4:
                    button_4Panel.onClick.Invoke();
                    break;
                case 6:
                    button_6Panel.onClick.Invoke();
                    break;
                default:
                    break;
            }

            // Added after the restoring Invoke, so setting up does not save. Later clicks save
            // only after the data has been updated.
            for (int n = 0; n < buttons.Length; n++)
            {
                buttons[n].onClick.AddListener(() =>
                {
                    Save_Process_Class.Save();
                });
            }

            }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Shows the first num dropdowns of each panel and hides the rest; e.g. num 4 with six
        /// dropdowns leaves indices 0–3 active and 4–5 hidden. It then places them: 2 sit in one
        /// row at x −80 and 160, 4 sit in two rows of two at y 30 and −36, and 6 sit in two rows of
        /// three at x −120, 50 and 220. Each panel needs at least num dropdowns.
        /// </summary>
        private void Set_PanelNumber(int num)
        {
            for (int n = 0; n < panelCotrollers.Length; n++)
            {
                for (int m = 0; m < panelCotrollers[n].Dropdowns_Card.Length; m++)
                {
                    if (m < num)
                        panelCotrollers[n].Dropdowns_Card[m].gameObject.SetActive(true);
                    else
                        panelCotrollers[n].Dropdowns_Card[m].gameObject.SetActive(false);

                    switch (num)
                    {
                        case 2:
                            panelCotrollers[n].Dropdowns_Card[0].transform.localPosition = new Vector3(-80, 0);
                            panelCotrollers[n].Dropdowns_Card[1].transform.localPosition = new Vector3(160, 0);
                            break;

                        case 4:
                            panelCotrollers[n].Dropdowns_Card[0].transform.localPosition = new Vector3(-80, 30);
                            panelCotrollers[n].Dropdowns_Card[1].transform.localPosition = new Vector3(160, 30);
                            panelCotrollers[n].Dropdowns_Card[2].transform.localPosition = new Vector3(-80, -36);
                            panelCotrollers[n].Dropdowns_Card[3].transform.localPosition = new Vector3(160, -36);
                            break;

                        case 6:
                            panelCotrollers[n].Dropdowns_Card[0].transform.localPosition = new Vector3(-120, 30);
                            panelCotrollers[n].Dropdowns_Card[1].transform.localPosition = new Vector3(50, 30);
                            panelCotrollers[n].Dropdowns_Card[2].transform.localPosition = new Vector3(220, 30);
                            panelCotrollers[n].Dropdowns_Card[3].transform.localPosition = new Vector3(-120, -36);
                            panelCotrollers[n].Dropdowns_Card[4].transform.localPosition = new Vector3(50, -36);
                            panelCotrollers[n].Dropdowns_Card[5].transform.localPosition = new Vector3(220, -36);
                            break;

                        default:
                            break;
                    }

                    // Passes the same count on to the preview.
                    previewController.Set_CardNumber(num);
                }
            }
        }

    

    }
}
