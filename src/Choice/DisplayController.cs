/*
 * Caches the Button and Image of every child of Parent_Object at Start, so a question panel can be
 * tinted by its zero-based child index. Select_Question marks one panel yellow.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class DisplayController : MonoBehaviour
    {

        [SerializeField]
        GameObject Parent_Object;

        Button[] QuestionPanels;
        Image[] QuestionPanel_Images;

        void Start()
        {
            int child_Count = Parent_Object.transform.childCount;
            QuestionPanels = new Button[child_Count];
            QuestionPanel_Images = new Image[child_Count];

            for (int n = 0; n < Parent_Object.transform.childCount; n++)
            {
                QuestionPanels[n] = Parent_Object.transform.GetChild(n).GetComponent<Button>();
                QuestionPanel_Images[n] = Parent_Object.transform.GetChild(n).GetComponent<Image>();
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Needs Start to have run, and question_num must be between 0 and the child count minus
        /// one.
        /// </summary>
        private void Select_Question(int question_num)
        {
            QuestionPanel_Images[question_num].color = Color.yellow;
        }
    }
}
