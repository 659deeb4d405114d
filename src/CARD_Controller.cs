/*
 * Holds one selectable card's widgets: its image, outlines, text and dwell circle. The Set_Texture
 * property is the only way other code places a picture on the card.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CARD_Controller : MonoBehaviour
{
    [SerializeField] RawImage card_Rawimage;        //＊＊＊＊＊＊＊＊＊＊＊＊＊それぞれのカードに貼られたRawImageを貼る  
    [SerializeField] GameObject outline_Object;     //自身から子オブジェクトを探すとき、すべて非アクティブの状態だと、見つからないため、アウトラインのあるオブジェクトのパスを指定
    /// <summary>
    /// Awake replaces this four-slot array with however many Outline components outline_Object
    /// actually has.
    /// </summary>
    Outline[] card_Outline = new Outline[4];        //カードのoutlineを取得する
    [SerializeField] Text card_Text;                //＊＊＊＊＊＊＊＊＊＊＊＊＊それぞれのカードに貼られたTextを貼る
    [SerializeField] Image card_DwellCircle;        //カードの滞留時間を見る円形画像

    /// <summary>
    /// This property can only be written, not read. Assigning it swaps the card's RawImage texture
    /// straight away.
    /// </summary>
    public Texture Set_Texture
    {
        set
        {
            card_Rawimage.texture = value;
        }
    }

    private void Awake()
    {

        //--------------------アウトラインを取得する----------------------------------
        card_Outline = outline_Object.GetComponents<Outline>();
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
