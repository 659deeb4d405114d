/*
 * Lets the user step through the saved sets with two buttons and shows the current set number
 * counting from one. SetUp fetches save_Process and wires the buttons; each press moves the number
 * by one, clamps it and passes it to save_Process.Set.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Choice
{
    public class Select_SET : MonoBehaviour
    {
        /// <summary>
        /// セットの番号を表示する
        /// </summary>
        [SerializeField] TextMeshProUGUI Number_Display;
        [SerializeField] Button DownButton;
        [SerializeField] Button UpButton;

        [SerializeField] AudioSource audioSource;

        private Save_Process_Class save_Process;

        public void SetUp()
        {
            save_Process = FindObjectOfType<Save_Process_Class>();

            // this_Setnumber counts from 0, so set 0 is shown as "1".
            Number_Display.text = (Save_Process_Class.this_Setnumber + 1).ToString();

            DownButton.onClick.AddListener(() =>
            {
                Set_SetNumber(Save_Process_Class.this_Setnumber - 1);
                audioSource.Play();
            });
            UpButton.onClick.AddListener(() =>
            {
                Set_SetNumber(Save_Process_Class.this_Setnumber + 1);
                audioSource.Play();
            });
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        private void Set_SetNumber(int number)
        {
            //0~9でカウントをクランプしておく
            number = Mathf.Clamp(number, 0, 9);

            // Example: pressing Down on set 0 asks for -1, which the clamp turns into 0, so the
            // same set is passed to Set again; pressing Up on set 9 likewise stays at 9.
            save_Process.Set(number);
            Number_Display.text = (number + 1).ToString();
        }
    }

}
