/*
 * Colors the last Image under this object from an eight-color table, choosing the color by a digit
 * found in the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GazeTraceDropdownITem : MonoBehaviour
{
    static Color[] eight_colors = new Color[] { Color.black, Color.red, new Color(1, 1, 0), Color.magenta, Color.green, Color.cyan, Color.blue, Color.white };


    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("item name:" + gameObject.name.Split('m')[1].Substring(1, 1));
        // Takes the second character after the first 'm' in the name; it must be a digit from 0 to
        // 7, or Parse or the array index throws.
        int index_eightColors = int.Parse(gameObject.name.Split('m')[1].Substring(1, 1));
        Image[] item_images = GetComponentsInChildren<Image>();
        Debug.Log("item image length: " + item_images.Length);
        item_images[item_images.Length - 1].color = eight_colors[index_eightColors];
    }
}
