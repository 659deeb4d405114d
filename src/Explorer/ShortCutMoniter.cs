using UnityEngine;
using UnityEngine.UI;
namespace Explorer{
    public class ShortCutMoniter : MonoBehaviour
    {
        Text text;
        // Start is called before the first frame update
        void Start()
        {
            text = GetComponent<Text>();
        }

        // Update is called once per frame
        void Update()
        {
            // The hint names the action the M key would take next.
            if(Cursor.visible)
            {
                text.text = "NoDisPlayCursor : [M]";
            }
            else if(!Cursor.visible)
            {
                text.text = "DisPlayCursor : [M]";
            }
        }
    }
}
