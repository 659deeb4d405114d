/*
 * Drives question navigation and gaze review on the play screen. Next works in two presses: the
 * first shows the gaze heat map and line canvases and the dwell-time text of every Move_On_Jugh,
 * and the second moves to the next question, restarts the gaze view and puts those objects back
 * into counting mode. Back and the left arrow key go to the previous question. Move_Chunk clamps
 * the number, shows all cards again and reloads the question text. The 0 key reveals a button that
 * opens the record selection canvas.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using Shortcut;

namespace Choice
{
    public class ButtonController_Selection : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Button NextButton;
        [SerializeField] private UnityEngine.UI.Button BackButton;
        [SerializeField] private GameObject Parent_Card;
        private GameObject[] Cards;
        private SetImage_PlayScene setImage;
        private AudioSource audio_SE;

        private bool is_Display_Gazeview;//注視点表示をするかどうか.
        private GazeView gazeView;
        private Move_On_Jugh[] move_On_Jughs;

        [SerializeField] private UnityEngine.UI.Button button_GoSelectRecord;
        [SerializeField] private Canvas canvas_SelectRecord;

        // Start is called before the first frame update
        void Start()
        {
            setImage = FindObjectOfType<SetImage_PlayScene>();
            audio_SE = GameObject.FindGameObjectWithTag("SEObject").GetComponent<AudioSource>();
            move_On_Jughs = FindObjectsOfType<Move_On_Jugh>();

            Cards = new GameObject[Parent_Card.transform.childCount];
            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i] = Parent_Card.transform.GetChild(i).gameObject;
            }

            NextButton.onClick.AddListener(() =>
            {
                if (is_Display_Gazeview)
                {
                    // The pre-increment stores the raised number in setImage before Move_Chunk
                    // runs, and Move_Chunk clamps it, so Next on the last question stays on that
                    // question.
                    Move_Chunk(++setImage.Question_Number);
                    is_Display_Gazeview = false;
                    gazeView.Start();
                    gazeView.hm_canvas.SetActive(false);
                    gazeView.line_canvas.SetActive(false);

                    foreach (var mov_On_Jugh in move_On_Jughs)
                    {
                        mov_On_Jugh.CountMode_Start();
                    }
                }
                else
                {
                    // is_Display_Gazeview starts false, so the first press always comes here and
                    // looks up gazeView before the other branch ever uses it.
                    gazeView = FindObjectOfType<GazeView>();
                    is_Display_Gazeview = true;
                    gazeView.HeatMapCreating();
                    gazeView.hm_canvas.SetActive(true);
                    gazeView.line_canvas.SetActive(true);

                    foreach (var mov_On_Jugh in move_On_Jughs)
                    {
                        mov_On_Jugh.DiplayText_Dwelltime_Distance();
                    }
                }

                
                audio_SE.Play();
            });

            BackButton.onClick.AddListener(() =>
            {
                // The pre-decrement can reach 0 on the first question, and Move_Chunk clamps it
                // back to 1.
                Move_Chunk(--setImage.Question_Number);
                audio_SE.Play();
            });

            button_GoSelectRecord.onClick.AddListener(() =>
            {
                canvas_SelectRecord.enabled = true;
                FindObjectOfType<Answer_Result_Display>().Set();
            });
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                // The key runs the button's listeners directly, so it plays the sound and moves
                // just as a click would, even while BackButton is hidden on question 1.
                BackButton.onClick.Invoke();
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                // This only reveals the button; its click listener opens the canvas and fills
                // Answer_Result_Display.
                button_GoSelectRecord.gameObject.SetActive(true);
            }
        }

        private void Move_Chunk(int to_chunk)
        {
            // Example: with 10 questions, 11 becomes 10 and 0 becomes 1. Writing the value back
            // keeps setImage.Question_Number in range after the listeners' ++ or --.
            to_chunk = Mathf.Clamp(to_chunk, 1, setImage.Number_of_Question);
            setImage.Question_Number = to_chunk;

            for (int i = 0; i < Cards.Length; i++)
            {
                Cards[i].SetActive(true);
            }

            // Question_Number counts from 1, so the value passed is one less.
            setImage.Set_Question(setImage.Question_Number - 1);
            setImage.Change_SetQuestionText();

            if (to_chunk == 1)
            {
                BackButton.gameObject.SetActive(false);
            }
            else
            {
                BackButton.gameObject.SetActive(true);
            }
        }
    }
}
