/*
 * Runs a slideshow over the background RawImages: the first image fades in, then every 5 seconds
 * the current image fades out and the next fades in, wrapping back to the first after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleCanvasManager : MonoBehaviour
{
    [SerializeField]
    RawImage[] background;
    // Start is called before the first frame update
    void Start()
    {

        StartCoroutine(Change_Background(background));
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Change_Background(RawImage[] target_rawimage){
        float delta=0;
        float span = 5;

        int num_texture=0;
        float color=0;


        //最初の画像の表示
        while(color < 255){
            // Fades are counted in frames, one alpha step per frame over 255 steps, so each fade
            // lasts about 4.25 s at 60 fps; this first loop stops at 254/255.
            target_rawimage[num_texture].color = new Color(1,1,1,color/255);
            yield return null;
            color=color+1f;
        }

        while(true){
            delta+=Time.deltaTime;
            if(delta>span){
                //最後から2番目の画像の最初から、最後の画像の最後から表示
                color = 255;
                while(color >0){//徐々に消す
                    Debug.Log("対象："+num_texture);

                    target_rawimage[num_texture].color = new Color(1,1,1,color/255);

                    yield return null;
                    color=color-1f;
                }

                //次の画像の表示
                num_texture++;

                // Wraps to index 0; the array needs at least one image.
                if(num_texture>=target_rawimage.Length)num_texture=0;

                color=0;

                // Runs through 255 inclusive so the new image ends fully opaque; the span timer
                // restarts only after both fades finish.
                while(color <= 255){
                    target_rawimage[num_texture].color = new Color(1,1,1,color/255);
                    yield return null;
                    color=color+1f;
                }
                delta = 0;

            }
            yield return null;


        }


    }
}
