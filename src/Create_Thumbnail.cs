/*
 * Finds the movie files in a resources folder next to the project's data folder when the object
 * starts. If listing fails, it creates that folder, and movie_files stays null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Linq;


public class Create_Thumbnail : MonoBehaviour
{
    
    
    string[] movie_files;
    string Path_MovieFolder = @"/../YOUR_RESOURCES/Slection/";

    // Start is called before the first frame update
    void Start()
    {
        //動画が入ったフォルダへのパスを指定
        string folder_path = Application.dataPath + Path_MovieFolder;
        //動画ファイルのリストを取得する。
        try
        {
             // Both patterns are searched, so .mov and .mp4 files are both collected.
             movie_files = Get_File(folder_path, new string[] { "*.mov", "*.mp4" });
        }
        catch
        {
            //指定したフォルダに何もなかった場合、フォルダを作成する
            Directory.CreateDirectory(folder_path);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //複数種類の拡張子を指定して、ファイル一覧を配列で返し
    private string[] Get_File(string folder_path, string[] file_types)
    {
        //空のリストを作成
        List<string> List_FilePath = new List<string>() { };

        //拡張子のぶん繰り返し
        foreach (string type in file_types)
        {
            // The results are grouped by pattern: every .mov match comes before any .mp4 match. A
            // missing folder throws here, which the catch in Start handles.
            List_FilePath.AddRange(Directory.GetFiles(folder_path, type));

        }
        //リストを配列に変換して返す
        return List_FilePath.ToArray();
    }

}
