/*
 * Shows up to four choice images, each with a right/wrong mark. Slots with no matching input are
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Record_ChoiceDisplay : MonoBehaviour
{
    [SerializeField] RawImage[] Choice_Image = new RawImage[4];
    [SerializeField] Image[] Correctness_Image= new Image[4];
    [SerializeField] Sprite Right;
    [SerializeField] Sprite Wrong;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Set_Image(byte[][] bytes)
    {

        for(int i = 0; i< Choice_Image.Length; i++)
        {
            // If there are fewer images than slots, the unused slots are deactivated. Extra byte
            // arrays beyond the slot count are ignored.
            if (i < bytes.Length)
            {
                Choice_Image[i].texture = PngToTexture(bytes[i]);
            }
            else
            {
                // Hidden slots are never reactivated here, so a later call with more images leaves
                // them hidden.
                Choice_Image[i].gameObject.SetActive(false);
            }
        }
    }

    Texture PngToTexture(byte[] bytes)
    {
        Texture2D texture = new Texture2D(2, 2);
        // LoadImage replaces the 2x2 placeholder with the image's real size.
        ImageConversion.LoadImage(texture, bytes);
        return texture;
    }

    public void Set_CorrectnessImage(bool[] is_right)
    {
        

        for(int i = 0; i < Correctness_Image.Length; i++)
        {
            if(i < is_right.Length)
            {
                // Entry i in is_right must match choice i in the array passed to Set_Image.
                if( is_right[i] == true)
                {
                    Correctness_Image[i].sprite = Right;
                }
                else
                {
                    Correctness_Image[i].sprite = Wrong;
                }
            }
            else
            {
                Correctness_Image[i].gameObject.SetActive(false);
            }
        }
    }
}
