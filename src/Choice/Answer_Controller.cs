/*
 * Gives feedback on an answer: Get_Right and Get_Misstake each play their own sound, show their
 * sprite on a reaction image, and start a coroutine that hides the image one second later.
 * Get_Right also marks the current question's entry in Answer_Result_Display.question_Chunks as
 * right and stamps its end time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class Answer_Controller : MonoBehaviour
    {
        [SerializeField] private AudioSource Audio_SE;

        [SerializeField] private AudioClip Right_SE;
        [SerializeField] private AudioClip Misstake_SE;

        private SetImage_PlayScene setImage;

        [SerializeField] private Image image_Answer_Reaction;

        [SerializeField] private Sprite sprite_Right;
        [SerializeField] private Sprite sprite_Misstake;
        // Start is called before the first frame update
        void Start()
        {
            setImage = FindObjectOfType<SetImage_PlayScene>();
            // The reaction image stays hidden until the first answer comes in.
            image_Answer_Reaction.enabled = false;
        }

        // Update is called once per frame
        void Update()
        {

        }

        public void Get_Right()
        {
            Audio_SE.PlayOneShot(Right_SE);
            
            // Question_Number counts from 1, so one less is the chunk index; for question 3 the
            // entry at index 2 is marked.
            Answer_Result_Display.question_Chunks[setImage.Question_Number - 1].is_Get_Answer_Right = true;
            Answer_Result_Display.question_Chunks[setImage.Question_Number - 1].end_Time = System.DateTime.Now;

            image_Answer_Reaction.enabled = true;
            image_Answer_Reaction.sprite = sprite_Right;
            StartCoroutine(Disactive_Icon(1f));            
        }

        public void Get_Misstake()
        {
            Audio_SE.PlayOneShot(Misstake_SE);
            
            image_Answer_Reaction.enabled = true;
            image_Answer_Reaction.sprite = sprite_Misstake;
            StartCoroutine(Disactive_Icon(1f));
        }

        public IEnumerator Disactive_Icon(float wait_time)
        {
            yield return new WaitForSeconds(wait_time);

            image_Answer_Reaction.enabled = false;
        }
    }
}
