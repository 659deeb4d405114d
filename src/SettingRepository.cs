/*
 * Keeps general settings in an XML file at the data path plus SavePath, with one element per
 * GeneralSetting name under a root named General. Awake and Load create the folder and a default
 * file when they are missing. Save and Load reopen the file on every call, so each read comes from
 * disk.
 */
using System.Xml.Linq;
using System.IO;
using UnityEngine;

public class SettingRepository : MonoBehaviour
{
    //それぞれのプレイヤーの環境設定情報
    public const string SavePath = @"/../YOUR_RESOURCES/Settings/GeneralSetting.xml";
    const string Player = "General";


    public enum GeneralSetting
    {
        None,
        GazeTraceEnable,
        GazeTraceTime,
        GazeTraceWidth,
        GazeTraceColor,
        GazeView,
        GazeViewImageNumber,
    }

    private void Awake()
    {
        Check_ExitFile(Application.dataPath + SavePath);
    }


    // 指定された名前のファイルが存在しなかったら，生成する処理
    static void Check_ExitFile(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }
        if (!File.Exists(path))
        {
            Generation(path);
        }
    }


    //環境設定情報のxmlファイルの生成
    public static void Generation(string full_path)
    {
        // Defaults: trace off (0), time 3, width 5, colour index 1, GazeView false and image
        // number 0. None gets no element, and saving replaces any existing file.
        var xDocument = new XDocument(
            new XDeclaration("1.0", "utf-8", "true"),
            new XElement(Player,
                    new XElement(GeneralSetting.GazeTraceEnable.ToString(), 0),
                    new XElement(GeneralSetting.GazeTraceTime.ToString(), 3),
                    new XElement(GeneralSetting.GazeTraceWidth.ToString(), 5),
                    new XElement(GeneralSetting.GazeTraceColor.ToString(), 1),
                    new XElement(GeneralSetting.GazeView.ToString(),false),
                    new XElement(GeneralSetting.GazeViewImageNumber.ToString(),0)
                )
            );


        xDocument.Save(full_path);
    }

    public static void Save(GeneralSetting setting, string to_value)
    {
        // Unlike Load, this does not create the file first, so Awake or an earlier Load must
        // already have run.
        string full_path = Application.dataPath + SavePath;

        var xmlFile = XElement.Load(full_path);
        xmlFile.Element(setting.ToString()).Value = to_value;
        xmlFile.Save(full_path);
    }

    public static string Load(GeneralSetting setting)
    {
        string full_path = Application.dataPath + SavePath;

        Check_ExitFile(full_path);

        // Values come back as strings for callers to parse. A setting with no element, such as
        // None, makes Element return null.
        return XElement.Load(full_path).Element(setting.ToString()).Value;
    }


}
