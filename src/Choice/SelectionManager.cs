/*
 * Reads one question's cards from the set chosen in PlaySetManager.Play_Set into arrays of paths,
 * flags and texts. Start gathers the card controllers under Cards_Parent in child order.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Choice
{
    public class SelectionManager : MonoBehaviour
    {
        private string path_ImageFolder = "/../YOUR_RESOURCES/Selection/";
        private string[] array_ImagePath = new string[6];
        private bool[] array_Selectable = new bool[6];
        private bool[] array_IsRight = new bool[6];
        private string[] array_Text = new string[6];

        [SerializeField] private GameObject Cards_Parent;
        private CARD_Controller[] card_Controller;

        // Start is called before the first frame update
        void Start()
        {
            card_Controller = new CARD_Controller[Cards_Parent.transform.childCount];
            for(int i = 0; i < card_Controller.Length; i++)
            {
                card_Controller[i] = Cards_Parent.transform.GetChild(i).GetComponent<CARD_Controller>();
            }
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        /// <summary>
        /// Calls Get_Line with Propertys entries 0 to 3, so it depends on their order. The flag
        /// loops fetch the line again for each card and read six entries, so the Selectable and
        /// Is_Right lines need at least six values. Convert.ToBoolean throws on text other than
        /// true or false.
        /// </summary>
        private void set_Group(int group_number)
        {
            array_ImagePath = Save_Process_Class.Get_Line(PlaySetManager.Play_Set, group_number, Save_Process_Class.Propertys[0]);
            
            for (int i = 0; i < array_Selectable.Length; i++)
            {
                array_Selectable[i] = Convert.ToBoolean(Save_Process_Class.Get_Line(PlaySetManager.Play_Set, group_number, Save_Process_Class.Propertys[1])[i]);
            }

            for (int i = 0; i < array_IsRight.Length; i++)
            {
                array_IsRight[i] = Convert.ToBoolean(Save_Process_Class.Get_Line(PlaySetManager.Play_Set, group_number, Save_Process_Class.Propertys[2])[i]);
            }

            array_Text = Save_Process_Class.Get_Line(PlaySetManager.Play_Set, group_number, Save_Process_Class.Propertys[3]);
        }
    }
}
