/*************************************************************************
 【LoadImage.cs】
 指定したフォルダから画像をドロップボックスにし、背景画像を表示する
*************************************************************************/
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;
using B83.Image.BMP;

/// <summary>
/// Fills a dropdown with the images in the Selection folder and shows the image named in one slot
/// of a line in the save file.
/// </summary>
public class LoadImage : MonoBehaviour
{
    private string TextFile_Path = "/Savedata/SaveFile0.txt";
    private List<string> Path_List = new List<string>();

    [SerializeField]
    Text label;

    [SerializeField]
    int CARD_Num;
    int question_Num;

    static string Folder_Path = "/../YOUR_RESOURCES/Selection";

    Dropdown dropdown;

    [SerializeField]
    RawImage rawImage;

    string Image_Path;

    bool is_GetPath = false;
    private void Awake()
    {
        TextFile_Path = Application.dataPath + TextFile_Path; // 選択肢の画像のパス

        // Only these four extensions are listed, one after another, so the options are grouped by
        // extension rather than sorted by name.
        Path_List = GetFiles(Application.dataPath + Folder_Path); // リストに格納

        dropdown = GetComponent<Dropdown>();              // ドロップボックス取得

        Dropbox_Edit(Path_List);                        // ドロップボックスへ追加

        // question_Num is never assigned here, so it keeps the default 0 and line 0 of the save
        // file is used. CARD_Num picks the comma-separated field in that line.
        string[] path = Load_Text(question_Num, TextFile_Path);

        Image_Path = path[CARD_Num];
        // Only the file name is kept, so the image always loads from the Selection folder whatever
        // folder the save file names.
        Set_Image(Path.GetFileName(Image_Path)); // 画像を設置

    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Every frame the caption is set to the shown file name: the saved one, then the one
        // chosen in the dropdown (OnSelected).
        dropdown.captionText.text = Path.GetFileName(Image_Path);
    }

    private void Set_Image(string image_name)
    {
        if (dropdown.captionText != null)
        {
            rawImage.texture = Get_Image(image_name);
        }
    }

    private List<string> GetFiles(string path)
    {
        var lst = new List<string>();

        // 複数の拡張子を検索
        foreach (string extension in new[] { "*.png", "*.jpg", "*.jpeg", "*.bmp" })
            lst.AddRange(Directory.GetFiles(path, extension));

        return lst;
    }

    private void Dropbox_Edit(List<string> path_list)
    {
        dropdown.ClearOptions();

        foreach (string path in path_list)
            dropdown.options.Add(new Dropdown.OptionData() { text = Path.GetFileName(path) });

        dropdown.RefreshShownValue();

    }

    private string[] Load_Text(int question_num, string path)
    {
        // ファイルを開く
        StreamReader sr = new StreamReader(path);

        // Room for 10 lines only; later lines are not read.
        string[][] path_name = new string[10][];

        int i = 0;
        while (sr.EndOfStream == false && i < path_name.Length)
        {
            path_name[i] = sr.ReadLine().Split(',');

            i++;
        }
        sr.Close();

        is_GetPath = true;

        return path_name[question_num];
    }

    Texture2D Get_Image(string image_name)
    {
        string fullpath = Application.dataPath + Folder_Path + "/" + image_name;

        byte[] image;
        Texture2D texture = new Texture2D(1, 1);

        // Decided by the last three characters only, in any case (the file search lists ".BMP"
        // too): ".bmp" uses BMPLoader and anything else goes to Texture2D.LoadImage.
        if (fullpath.Substring(fullpath.Length - 3).ToLower() == "bmp")
        {
            image = File.ReadAllBytes(fullpath);
            BMPLoader loader = new BMPLoader();
            BMPImage img = loader.LoadBMP(image);
            texture = img.ToTexture2D();
        }
        else
        {
            image = ReadFile(fullpath);
            texture.LoadImage(image);
        }
        return texture;
    }

    private byte[] ReadFile(string path)
    {
        BinaryReader bin = new BinaryReader(new FileStream(path, FileMode.Open, FileAccess.Read));
        byte[] rb = bin.ReadBytes((int)bin.BaseStream.Length);
        bin.Close();

        return rb;
    }

    public void OnSelected()
    {
        Image_Path = dropdown.captionText.text;
        Set_Image(dropdown.captionText.text);
    }
}
