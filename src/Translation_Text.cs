/*
 * Sets a legacy UI Text from Localize's static table, using the serialized key and the column for
 * the given language. Localize calls Set_Text on each instance. When there is no Localize in the
 * scene, Start applies the static langage itself. The font is never changed, and a missing key
 * leaves the text as it was and logs "false".
 */
using UnityEngine;
using UnityEngine.UI;

public class Translation_Text : MonoBehaviour
{
    [SerializeField]
    private string key;
    private string Key
    {
        get { return key; }
        set { key = value; }
    }

    private Text text;

    Localize localize;
    // Start is called before the first frame update
    void Start()
    {
        localize = FindObjectOfType<Localize>();
        if (localize == null)
        {
            Set_Text(Localize.langage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Set_Text(Langage langage)
    {
        // The component is fetched on every call because Localize may call this before this
        // object's Start runs.
        text = GetComponent<Text>();

        switch (langage)
        {
            case Langage.English:
                if (Localize._localizeData.ContainsKey(Key))
                    text.text = Localize._localizeData[Key][Localize.Key_English];
                else
                    Debug.Log("false");
                break;

            case Langage.Japanese:
                if (Localize._localizeData.ContainsKey(Key))
                    text.text = Localize._localizeData[Key][Localize.Key_Japanese];
                else
                    Debug.Log("false");
                break;
        }
    }
}
