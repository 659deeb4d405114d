/*
 * Loads a CSV of translations into the static _localizeData table, keyed first by text key and
 * then by a column-header name. It then pushes the chosen language to every Translation,
 * Translation_Text and Translation_Dropdown. Start reads the saved language and keeps the header
 * line plus only the rows under the "#3DG04,," marker. Other components then read
 * _localizeData[key][Key_English or Key_Japanese]. If a TMP dropdown is assigned, it switches the
 * language, saves it and refreshes every component. Because the table is static, it keeps its
 * contents across scenes.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;
using UnityEngine.Animations;

public class Localize : MonoBehaviour
{
    /***********************************************************************
        言語ごとの文章の一覧
    ************************************************************************/
    public static Dictionary<string, Dictionary<string, string>> _localizeData = new Dictionary<string, Dictionary<string, string>>();

    const string _localizeCSVPath = "/StreamingAssets/Localize_TextFile.csv";

    Translation[] array_Translation;

    public static Langage langage = Langage.English;

    public static string Key_English;
    public static string Key_Japanese;

    /// <summary>
    /// The setter also saves the value. Start assigns the field directly, so loading the language
    /// doesn't save it again.
    /// </summary>
    Langage Langage
    {
        get { return langage; }
        set
        {
            langage = value;
            SaveGame.Save<Langage>("Langage", langage);
        }
    }

    const string GAME_NAME = "3DG04";

    [SerializeField]
    TMP_FontAsset font_Asset;
    public static TMP_FontAsset FontAsset;

    [SerializeField]
    TMP_Dropdown dropdown;

    public static string Mode_Text { get; set; }

    void Start()
    {
        //言語を呼ぶ
        langage = SaveGame.Load<Langage>("Langage", langage);

        FontAsset = font_Asset;

        // Resources.FindObjectsOfTypeAll also returns inactive objects, so hidden UI gets
        // translated too.
        array_Translation = Resources.FindObjectsOfTypeAll<Translation>();

        // The table is static and outlives the scene, so it is emptied before being filled again.
        if (_localizeData.Count != 0)
            _localizeData.Clear();

        string[] lines = Load_File_GetLine(Application.dataPath + _localizeCSVPath);

        // Header cells 1 and 2 become the column names used for English and Japanese.
        string[] names = lines[0].Split(',');

        Key_English = names[1];
        Key_Japanese = names[2];

        string t = "";

        //lines の0行目は読み込まない
        for (int i = 1; i < lines.Length; ++i)
        {
            //#から始まる文字列なら読み捨て
            if (lines[i].StartsWith("#") == true)
                continue;

            //カンマ区切りで分割する
            string[] words = lines[i].Split(',');

            Dictionary<string, string> texts = new Dictionary<string, string>();

            // Cell j is stored under header name j. A row with more cells than the header throws
            // on names[j], and a row with fewer leaves those languages out.
            for (int j = 1; j < words.Length; ++j)
            {
                texts.Add(names[j], words[j]);
            }

            // The first row with a given key wins, and later duplicates are ignored. t collects
            // the loaded keys for the log.
            if (_localizeData.ContainsKey(words[0]) == false)
            {
                t += words[0] + ",";
                _localizeData.Add(words[0], texts);
            }
        }

        Debug.Log(t);

        for (int i = 0; i < array_Translation.Length; ++i)
        {
            array_Translation[i].Set_Font(FontAsset);
            array_Translation[i].Set_Text(langage);
        }
        foreach (var d in Resources.FindObjectsOfTypeAll<Translation_Dropdown>()) d.Set_Font(FontAsset);
        Set_Others(langage);

        if (dropdown != null)
        {
            dropdown.ClearOptions();

            string[] options = { "English", "日本語" };

            List<TMP_Dropdown.OptionData> optionDatas = new List<TMP_Dropdown.OptionData>();

            for (int i = 0; i < options.Length; ++i)
            {
                optionDatas.Add(new TMP_Dropdown.OptionData(options[i]));
            }

            dropdown.AddOptions(optionDatas);

            // The dropdown index is the language's int value, so the option order must match the
            // Langage values.
            dropdown.value = (int)langage;

            dropdown.onValueChanged.AddListener((int val) =>
            {
                // Goes through the property so the new choice is saved.
                Langage = (Langage)dropdown.value;
                for (int i = 0; i < array_Translation.Length; ++i)
                {
                    array_Translation[i].Set_Text(Langage);
                }
                Set_Others(Langage);
            });
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Always keeps the first line. After that, any line starting with a single "#" switches
    /// copying on if it is exactly "#3DG04,," and off otherwise. The marker line itself is skipped.
    /// For example, the lines "#3DG04,,", "a,b", "#X,,", "c,d" keep only "a,b".
    /// </summary>
    private string[] Load_File_GetLine(string file_path)
    {
        List<string> t = new List<string>();

        bool isStopWtite = false;

        using (var sr = new System.IO.StreamReader(file_path))
        {
            t.Add(sr.ReadLine());
            while (!sr.EndOfStream)
            {
                string it = sr.ReadLine();
                if (it.StartsWith("#") == true && it.StartsWith("##") == false)
                {
                    if (it == "#" + GAME_NAME + ",,")
                    {
                        isStopWtite = true;
                       it = sr.ReadLine();
                    }
                    else
                        isStopWtite = false;
                }
                if (isStopWtite == true)
                    t.Add(it);
            }
        }

        return t.ToArray();
    }

    // Translation_Text and Translation_Dropdown follow the language as Translation does.
    void Set_Others(Langage l)
    {
        foreach (var t in Resources.FindObjectsOfTypeAll<Translation_Text>()) t.Set_Text(l);
        foreach (var d in Resources.FindObjectsOfTypeAll<Translation_Dropdown>()) d.Set_Dropdown(l);
    }

    /// <summary>
    /// Any value other than English maps to the Japanese column.
    /// </summary>
    public static string Get_Key_Lanage(Langage langage) => (langage == Langage.English) ? Key_English : Key_Japanese;
}
