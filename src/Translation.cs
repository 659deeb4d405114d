/*
 * Sets a TextMeshProUGUI's font and text from Localize's static table, using the serialized key
 * and the column for the given language. Localize calls Set_Font and Set_Text on each instance it
 * finds. When there is no Localize in the scene, Start applies the static FontAsset and langage
 * itself. A key missing from the table leaves the text unchanged and logs "false".
 */
using UnityEngine;
using TMPro;

public class Translation : MonoBehaviour
{
    [SerializeField]
    private string key;
    private string Key
    {
        get { return key; }
        set { key = value; }
    }

    private TextMeshProUGUI textMesh;

    Localize localize;
    // Start is called before the first frame update
    void Start()
    {
        localize = FindObjectOfType<Localize>();
        // When a Localize exists, its Start does this work, so it isn't repeated here.
        if (localize == null)
        {
            Set_Font(Localize.FontAsset);
            Set_Text(Localize.langage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// フォント変換
    /// </summary>
    /// <param name="fontAsset"></param>
    public void Set_Font(TMP_FontAsset fontAsset)
    {
        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.font = fontAsset;
    }

    public void Set_Text(Langage langage)
    {
        // The component is fetched on every call because Localize may call this before this
        // object's Start runs.
        textMesh = GetComponent<TextMeshProUGUI>();

        switch (langage)
        {
            case Langage.English:
                if (Localize._localizeData.ContainsKey(Key))
                    textMesh.text = Localize._localizeData[Key][Localize.Key_English];
                else
                    Debug.Log("false");
                break;

            case Langage.Japanese:
                if (Localize._localizeData.ContainsKey(Key))
                    textMesh.text = Localize._localizeData[Key][Localize.Key_Japanese];
                else
                    Debug.Log("false");
                break;
        }
    }
}
