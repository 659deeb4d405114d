/*
 * Shows a licence canvas until a text file in the streaming assets folder begins with the line OK.
 * The yes handler overwrites that file with OK, the current time, the user and machine names and
 * hardware details, then hides the canvas and plays a sound. The no handler writes No and quits.
 * Awake wires both buttons, then reads the first line to decide whether the canvas starts visible.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

//使用許諾事項の判定をするクラス
public class LicenceAcseptManager : MonoBehaviour
{
    const string LicenceAcceptName = "LicenceAccept";

    //初回ログイン時起動するキャンバス
    [SerializeField] Canvas LicenceCanvas;

    [SerializeField] Button Y_Btn, N_Btn;
    [SerializeField] AudioSource selectSE;

    /// <summary>
    /// Built once, when the class is first used, by joining the folder and the name with a
    /// backslash.
    /// </summary>
    private static string LicencePath = Application.streamingAssetsPath + "\\"+LicenceAcceptName+".txt";

    private void Awake()
    {
        //使用許諾を「はい」を押したときの挙動
        Y_Btn.onClick.AddListener(() =>
        {
            StreamWriter sw = new StreamWriter(LicencePath, false); //true=>既存のファイルに追記, false=>ファイルを上書き
            sw.WriteLine("OK");
            sw.WriteLine("Date:" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            sw.WriteLine("UserName:" + (string)Environment.UserName);
            sw.WriteLine("Host:" + (string)Environment.MachineName);
            sw.WriteLine("OS:" + (string)SystemInfo.operatingSystem);
            sw.WriteLine("CPU:" + (string)SystemInfo.processorType);
            sw.WriteLine("GPU:" + (string)SystemInfo.graphicsDeviceName);
            sw.WriteLine("GPU_API:" + SystemInfo.graphicsDeviceType.ToString());
            sw.WriteLine("Memory:" + SystemInfo.systemMemorySize.ToString() + "MB");
            sw.Close();
            LicenceCanvas.enabled = false;
            selectSE.Play();
        });


        //使用許諾を「いいえ」を押したときの挙動
        N_Btn.onClick.AddListener(() =>
        {
            StreamWriter sw = new StreamWriter(LicencePath, false); //true=>既存のファイルに追記, false=>ファイルを上書き
            sw.WriteLine("No");
            sw.Close();
            Application.Quit();
            selectSE.Play();
        });


        //すでに「OK」が出力されていたら使用許諾をしない
        if (File.Exists(LicencePath))
        {
            using (StreamReader sr = new StreamReader(LicencePath))
            {
                // Only a first line of exactly OK hides the canvas. No, any other text, or an
                // empty file (ReadLine gives null) shows it again.
                if (sr.ReadLine() != "OK") LicenceCanvas.enabled = true;
                else LicenceCanvas.enabled = false;
            }
        }
        else
        {
            LicenceCanvas.enabled = true;
        }

    }
}
