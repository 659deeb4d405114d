using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace Choice
{
    /// <summary>
    /// Advances the play scene to the next question by button or right arrow and shows all cards
    /// again.
    /// </summary>
    public class NextQuestion : MonoBehaviour
    {
        //ButtonFunction
        [SerializeField]
        private Button Button_NextQuestion;

        //ButtonMove
        private RectTransform rectTransform;

        private Vector3 Standard_Pos;
        private Vector3 Move_Pos;

        SetImage_PlayScene setImage;

        [SerializeField]
        GameObject Panrent_Card;

        private GameObject[] CARDs;

        bool OnMouce;

        bool In_Coroutine;

        AudioSource audio_SE;
        [SerializeField]
        AudioClip se_Button;

        Selection_Record record;

        Move_On_Jugh[] move_On_Jughs;

        GazeView gazeView;

        // Start is called before the first frame update
        void Start()
        {
            gazeView = FindObjectOfType<GazeView>();

            setImage = FindObjectOfType<SetImage_PlayScene>();

            CARDs = new GameObject[Panrent_Card.transform.childCount];
            for (int n = 0; n < CARDs.Length; n++)
            {
                CARDs[n] = Panrent_Card.transform.GetChild(n).gameObject;
            }

            move_On_Jughs = FindObjectsOfType<Move_On_Jugh>();

            audio_SE = GameObject.Find("SEAudio").GetComponent<AudioSource>();
            record = FindObjectOfType<Selection_Record>();
            Button_NextQuestion.onClick.AddListener(() =>
           {
               ButtonEvent();
               audio_SE.PlayOneShot(se_Button);
           });
        }

        // Update is called once per frame
        void Update()
        {
            // The keyboard and the button both end the set by loading EndScene.
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                Go_NextQuestion();
            }
        }

        private void ButtonEvent()
        {
            Next_Chunk();
        }


        /// <summary>
        /// 次の問題へ
        /// </summary>
        private void Go_NextQuestion()
        {
            // Question_Number is one-based; the scene ends when it passes Number_of_Question, so
            // with 5 questions the set ends on leaving question 5.
            setImage.Question_Number += 1;

            //Go_NextScene
            if (setImage.Question_Number > setImage.Number_of_Question)
            {
                SceneManager.LoadScene("EndScene");
                return;
            }

            for (int n = 0; n < CARDs.Length; n++)
            {
                CARDs[n].SetActive(true);
            }
            setImage.Set_Question(setImage.Question_Number - 1);
            setImage.Change_SetQuestionText();
        }

        /// <summary>
        /// As Go_NextQuestion, the set ends on leaving the last question.
        /// </summary>
        private void Next_Chunk()
        {
            setImage.Question_Number += 1;

            if (setImage.Question_Number > setImage.Number_of_Question)
            {
                SceneManager.LoadScene("EndScene");
                return;
            }

            for (int n = 0; n < CARDs.Length; n++)
            {
                CARDs[n].SetActive(true);
            }
            // Set_Question takes a zero-based index, one less than Question_Number.
            setImage.Set_Question(setImage.Question_Number - 1);
            setImage.Change_SetQuestionText();
        }
    }
}
