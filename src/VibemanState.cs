using System.IO.Ports;
using UnityEngine;

/// <summary>
/// Holds the one open device port in a static field. Start makes this object survive scene loads.
/// </summary>
public class VibemanState : MonoBehaviour
{
    public static SerialPort vibe_port;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// The text sent depends only on the work mode. Mode 0 sends "9", and any other mode sends
    /// "8:2:" plus the pulse length, so 200 ms gives "8:2:200".
    /// </summary>
    public static void Write_Messeage(string message)
    {
        if(VibemanManager_20200826.dropdown_value == 0)
        {
            message = "9";
        }
        else
        {
            message = "8:2:" + VibemanManager_20200826.vibe_time.ToString();
        }
        
        
        // Any failed write, including one with no port set, is only logged.
        try { vibe_port.WriteLine(message); }
        catch (System.Exception e)
        {
            Debug.Log("Error" + e);
        }
    }

    public static void SelialPort_Close()
    {
        try
        {
            if (vibe_port.IsOpen == true)
            {
                vibe_port.Close();
                vibe_port.Dispose();
            }
        }
        catch (
System.Exception e)
        {

            Debug.Log("error:" + e);
        }
    }

    public static void SelialPort_Open()
    {
        try
        {
            if (vibe_port.IsOpen == false)
            {
                vibe_port.Open();
            }
        }
        catch (
System.Exception e)
        {

            Debug.Log("error:" + e);
        }
    }

    private void Update()
    {
        // Space sends a trigger from any scene while this object exists. The key-down flag
        // holds for one rendered frame, so it is polled once a frame.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            Write_Messeage("9");

        }
    }

    void OnApplicationQuit()
    {
        SelialPort_Close();
    }
}
