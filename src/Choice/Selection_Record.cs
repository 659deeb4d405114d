/*
 * Counts answers and correct answers, both in total and per question, for the set chosen in
 * PlaySetManager.Play_Set. Start sizes the per-question table from that set's question count.
 */
using UnityEngine;

namespace Choice
{
    public class Selection_Record : MonoBehaviour
    {
        /// <summary>
        /// Because this is a struct, its setters change the stored element only because
        /// array_Question[i] names the array slot itself. Called on a copy, such as a List item or
        /// a local, the change would be lost.
        /// </summary>
        public struct Question{
            public int correct_AnswerCount;
            public int answerCount;

            public Question(int correct_answer_count, int answer_count)
            {
                correct_AnswerCount = correct_answer_count;
                answerCount = answer_count;
            }

            public void Set_Correct_AnswerCount(int value)
            {
                correct_AnswerCount = value;
            }

            public void Set_AnswerCount(int value)
            {
                answerCount = value;
            }
        }

        private int correct_AllAnswerCount;
        private int allAnswerCount;
        private Question[] array_Question;


        // Start is called before the first frame update
        void Start()
        {
            array_Question = new Question[Save_Process_Class.Data_Set[PlaySetManager.Play_Set].Number_Of_Question];
            for (int i = 0; i < array_Question.Length; i++) {
                array_Question[i] = new Question(0, 0);
            }
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        /// <summary>
        /// question_number must be below the set's Number_Of_Question or the array access throws,
        /// and Start must have run first.
        /// </summary>
        public void Get_Correct(int question_number){
            correct_AllAnswerCount++;
            allAnswerCount++;

            array_Question[question_number].Set_Correct_AnswerCount(array_Question[question_number].correct_AnswerCount + 1);
            array_Question[question_number].Set_AnswerCount(array_Question[question_number].answerCount + 1);
        }

        public void Get_Incorrect(int question_number){
            allAnswerCount++;

            array_Question[question_number].Set_AnswerCount(array_Question[question_number].answerCount + 1);
        }

    }
}
