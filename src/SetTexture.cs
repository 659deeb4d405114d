/*
 * Fits a RawImage to a texture's proportions inside the box size it had at Awake. The outline and
 * card text are then sized to match that fitted box.
 */
using UnityEngine;
using UnityEngine.UI;

//プレオブジェクトにアタッチスクリプト

public class SetTexture : MonoBehaviour
{
    //通常の比率の縦横サイズ
    Vector2 Standard_Size;
    RawImage this_RawImage;
    [SerializeField] GameObject object_Outline;
    [SerializeField] Text thisCard_Text;    

    void Awake()
    {
        //基準のサイズを取得
        Standard_Size = GetComponent<RectTransform>().sizeDelta;

        this_RawImage = gameObject.GetComponent<RawImage>();

    }


    // Update is called once per frame
    void Update()
    {
        
    }

    public void SetToRawimage(Texture texture)
    {
        // The resize must happen first, because the outline and text copy the resulting sizeDelta.
        Set_RawImageScall(texture);
        

        //RawImageに合わせてOutlineサイズを変更
        object_Outline.GetComponent<RectTransform>().sizeDelta = this.GetComponent<RectTransform>().sizeDelta;

        //Textサイズを設定
        thisCard_Text.GetComponent<RectTransform>().sizeDelta = this.GetComponent<RectTransform>().sizeDelta;
        //Textのポジションを合わせる
        thisCard_Text.transform.localPosition = new Vector3(0,0);


        this_RawImage.texture = texture;

    }


    /// <summary>
    /// このクラスを貼ったオブジェクトのRawImageの大きさを、テクスチャの比率に合わせて変更する
    /// 基本的に横が長い感じの比率に合わせられるが調整次第で正しい比率感出せるはず。
    /// </summary>
    /// <param name="texture"></param>
    public void Set_RawImageScall(Texture texture)
    {
        //長方形のサイズを取得
        RectTransform rectTransform = this.gameObject.GetComponent<RectTransform>();

        //Textureの比率を算出----------------

        //画像ファイルの比率
        float AspectRatio_Texture = (float)texture.width / (float)texture.height;
        //長方形の比率
        float AspectRatio_Rect = Standard_Size.x / Standard_Size.y;
       
        // Wider textures keep the full box width. For example, a 400x300 box (ratio 1.33) with a
        // 1920x1080 texture (ratio 1.78) becomes 400x224 after the int cast.
        if(AspectRatio_Texture > AspectRatio_Rect)
        {
            //画像の高さを算出する
            int height = (int)(Standard_Size.x / AspectRatio_Texture);

            //画像を変更する
            rectTransform.sizeDelta = new Vector2(Standard_Size.x, height);

        }
        else
        {
            // Otherwise the full height is kept. For example, a 400x300 box with a 1080x1080
            // texture becomes 300x300.
            int width = (int)(Standard_Size.y * AspectRatio_Texture);

            rectTransform.sizeDelta = new Vector2(width, Standard_Size.y);
        }


    }




}
