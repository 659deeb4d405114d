/*
 * Rebuilds a TMP_Dropdown's options from Localize's table, one option per entry of Keys in the
 * same order, using the given language's column. The selected index is kept across the rebuild.
 * Localize drives both methods here, and nothing is applied on this object's own Start.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Translation_Dropdown : MonoBehaviour
{
    [SerializeField]
    string[] Keys;

    private TMP_Dropdown dropdown;


    // Start is called before the first frame update
    void Start()
    {
        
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
        dropdown = GetComponent<TMP_Dropdown>();
        dropdown.captionText.font = fontAsset;
        dropdown.itemText.font = fontAsset;
    }

    public void Set_Dropdown(Langage langage)
    {
        dropdown = GetComponent<TMP_Dropdown>();

        string[] text = new string[Keys.Length];

        string key = "";

        if (langage == Langage.English)
            key = Localize.Key_English;
        else
            key = Localize.Key_Japanese;

        for (int i = 0; i < text.Length; i++)
        {
            // A key missing from the table throws here, whereas the text classes only log "false".
            text[i] = Localize._localizeData[Keys[i]][key];
        }

        // The index is saved before ClearOptions and restored afterwards, so the same position
        // stays selected in the new language.
        int val = dropdown.value;
        dropdown.ClearOptions();

        var optionDatas = new List<TMP_Dropdown.OptionData>();

        for (int i = 0; i < text.Length; ++i)
        {
            optionDatas.Add(new TMP_Dropdown.OptionData(text[i]));
        }

        dropdown.AddOptions(optionDatas);

        dropdown.value = val;
    }
}
