/*
 * Tallies answers for the current play set. Start creates one zeroed Question entry per question
 * of the set picked by PlaySetManager.Play_Set. Each Get_Correct or Get_Incorrect call then bumps
 * the overall counters and that question's own counts.
 */
using UnityEngine;

namespace Choice
{
    public class AnswerManager : MonoBehaviour
    {
        private int correct_AllAnswerCount;
        private int allAnswerCount;

        public struct Question
        {
            public int correct_AnswerCount;
            public int answerCount;

            public Question(int correct_answer_count, int answer_count)
            {
                correct_AnswerCount = correct_answer_count;
                answerCount = answer_count;
            }

            public void Set_Correct_AnswerCount(int value) { correct_AnswerCount = value; }

            public void Set_AnswerCount(int value) { answerCount = value; }
        }

        private Question[] array_Question;
        // Start is called before the first frame update
        void Start()
        {
            array_Question
                = new Question[Save_Process_Class.Data_Set[PlaySetManager.Play_Set].Number_Of_Question];
            for (int i = 0; i < array_Question.Length; i++)
            {
                array_Question[i] = new Question(0, 0);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Get_Correct(int question_number)
        {
            correct_AllAnswerCount++;
            allAnswerCount++;
            // Question is a struct, but an array element is a variable, so the setter call changes
            // the stored entry in place rather than a copy. question_number is a zero-based index
            // below the set's question count, and Start must have run first or the array is still
            // null.
            array_Question[question_number]
                .Set_Correct_AnswerCount(array_Question[question_number].correct_AnswerCount + 1);
            array_Question[question_number].Set_AnswerCount(array_Question[question_number].answerCount + 1);
        }
        public void Get_Incorrect(int question_number)
        {
            allAnswerCount++;
            array_Question[question_number].Set_AnswerCount(array_Question[question_number].answerCount + 1);
        }
    }
}
