/*
 * Finds the serial device and shows the result. A port counts as β1 once five bytes of value 44
 * arrive within 255 read bytes at 9600 baud; otherwise it counts as β2 if, after the line
 * "areyouvibeman" is written, one of up to two reply lines starts with "iamvibeman2" before any
 * '-'. A matched port stays open in VibemanState.vibe_port, and its version picks the picture and
 * the work dropdown options. VibeManSerch_Button scans every port on a worker task, while
 * COMport_DropDownChange cancels that scan and probes only the chosen port. Static fields carry
 * the results into later instances, whose Start rebuilds the UI without scanning.
 */
using System.Collections.Generic;
using TMPro;
using System.IO.Ports;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Threading;
using System.Threading.Tasks;

public class VibemanManager_20200826 : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI text_tmp;
    /// <summary>
    /// Counts value-44 bytes during the running β1 check; the scan and the single-port probe share
    /// it, and each resets it before reading.
    /// </summary>
    private int StringCoumt;
    /// <summary>
    /// Set to 1 once a port matches. VibeManSerch_Button sets it back to 0 before each scan.
    /// </summary>
    private int vibeFoundFlag;
    /// <summary>
    /// Index of the port being probed in the scan's list. Its value after the loop gives the COM
    /// dropdown selection.
    /// </summary>
    private int number;
    private int number_save;
    private int allnumber;
    /// <summary>
    /// Holds the matched port's name, or the marker "NotFound_VibeMan" when none matched.
    /// ComIsVibeman declares a local of the same name, so it never changes this field.
    /// </summary>
    private static string _portname;
    private static int _portnum;

    [SerializeField]
    private TextMeshProUGUI time_tmp;
    [SerializeField]
    private TMP_Dropdown work_dropdown_tmp;
    /// <summary>
    /// Work dropdown choices: β1 offers one option and β2 two. DropDownValueChange gives index 1
    /// special treatment.
    /// </summary>
    private List<string> dropdown_list_B1 = new List<string>(1) { "β1 + 振動まくら"};

    private List<string> dropdown_list_B2 = new List<string>(2) { "β2 + 振動まくら", "β2 + スイッチ機器(任意時間)" };

    
    /// <summary>
    /// The chosen work option is static so a later Start can reselect it, and so
    /// VibemanState.Write_Messeage can pick its message: 0 sends "9", and any other value sends a
    /// command that carries vibe_time.
    /// </summary>
    public static int dropdown_value;

    [SerializeField]
    private Image dropdown_raycastimage;

    [SerializeField]
    private TextMeshProUGUI bata_tmp;
    [SerializeField]
    private Image image;
    [SerializeField]
    private Sprite b1_sprite;
    [SerializeField]
    private Sprite b2_sprite;
    [SerializeField]
    private TMP_Dropdown com_dropdown_tmp;
    /// <summary>
    /// Index of the chosen COM entry; a scan that finds nothing sets it to -1.
    /// </summary>
    public static int comdropdownvalue;


    /// <summary>
    /// Belongs to the current scan. A new scan, a manual port choice and quitting each cancel and
    /// dispose it before going on.
    /// </summary>
    private CancellationTokenSource tokenSource;

    [SerializeField]
    private GameObject vibeman_states;
    private static GameObject VibeMan_Stats;

    /// <summary>
    /// False until a scan or probe finishes, and VibeManSerch_Button sets it false again. Start on
    /// an instance created while it is true restores the UI from the static fields instead of
    /// scanning.
    /// </summary>
    private static bool once_run=false;
    /// <summary>
    /// Duration in ms, starting at 200. ChangeTimeValue shows it, and Write_Messeage sends it when
    /// the work choice is not 0.
    /// </summary>
    public static int vibe_time=200;

    /// <summary>
    /// "β1", "β2" or empty when nothing matched; each scan and probe clears it before probing.
    /// </summary>
    private static string vibeman_ver = "";


    // Start is called before the first frame update
    void Start()
    {
        
        // The state object is created and a scan is started only while once_run is false; once a
        // scan has finished, new instances reuse the stored results.
        if (!once_run)
        {

            // The finally starts the scan even if building the dropdowns throws.
            try
            {
                Instantiate(vibeman_states, transform.position, transform.rotation);

                work_dropdown_tmp.ClearOptions();//ワーク選択ドロップダウンの選択肢のクリア
                work_dropdown_tmp.interactable = false;

                com_dropdown_tmp.ClearOptions();
                foreach (string s in SerialPort.GetPortNames())
                {
                    com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(s));
                }

                com_dropdown_tmp.value = 0;
            }
            finally
            {
                VibeManSerch_Button();
            }

            
        }
        else
        {
            // Same version-to-UI mapping as the scan's completion callback, applied from the
            // stored version.
            if (vibeman_ver == "β1")
            {
                image.sprite = b1_sprite;
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.AddOptions(dropdown_list_B1);
                work_dropdown_tmp.interactable = true;
            }
            else if (vibeman_ver == "β2")
            {
                image.sprite = b2_sprite;
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.AddOptions(dropdown_list_B2);
                work_dropdown_tmp.interactable = true;
            }
            else if (vibeman_ver == "")
            {
                bata_tmp.text = "None";
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;
            }

            work_dropdown_tmp.value = dropdown_value;


            com_dropdown_tmp.ClearOptions();
            foreach (string s in SerialPort.GetPortNames())
            {
                com_dropdown_tmp.options.Add(new TMP_Dropdown.OptionData(s));
            }

            // The port list is read fresh, so the saved index refers to the current order of port
            // names.
            com_dropdown_tmp.value = comdropdownvalue;
        }

        if(time_tmp != null)
        {
            // Adding 0 just redraws the stored vibe_time, so the new scene shows the value kept in
            // the static field.
            ChangeTimeValue(0);
        }
        
    }

    public void ChangeTimeValue(int value)
    {
        // Example: at 0, a step of -50 is turned into 0 and the time stays 0; at 200, a step of
        // +50 gives 250.
        if(vibe_time == 0 && value < 0)
        {
            value = 0;
        }
        vibe_time += value;
        time_tmp.text = vibe_time.ToString() + "ms";
    }

    /// <summary>
    /// Cancelling the old token before creating a new one means only the newest scan updates the
    /// UI, because an older scan's posted callback sees its own token cancelled and returns.
    /// </summary>
    public void VibeManSerch_Button()
    {
        bata_tmp.text = "";
        once_run = false;
        if (tokenSource != null)
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
            tokenSource = null;
        }

        tokenSource = new System.Threading.CancellationTokenSource();
        CancellationToken token = tokenSource.Token;

        // Cleared so the loop probes ports again; a match left from an earlier scan or probe would
        // otherwise skip every port.
        vibeFoundFlag = 0;

        // VibeManSerch is async void, so this call returns at its first await and does not wait
        // for the scan.
        VibeManSerch(token);
    }


    /// <summary>
    /// Probes every port on a thread pool task, then posts the UI update back to the main thread's
    /// context. A match stops the loop, so later ports are never opened.
    /// </summary>
    private async void VibeManSerch(CancellationToken cancelToken)
    {

        Image_Rotation.START_ROTATION_FLAG = true;
        // Captured before the await, because after ConfigureAwait(false) the rest of this method
        // runs off Unity's main thread and UI work must go through this context.
        SynchronizationContext main_thread = SynchronizationContext.Current;

        Debug.Log("Run");

        List<string> _portList = new List<string>();

        _portList.AddRange(SerialPort.GetPortNames());
        allnumber = _portList.Count;

        number = 0;
        _portname = "NotFound_VibeMan";

        // Closes a port kept from an earlier match so it can be probed again.
        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }
        vibeman_ver = "";


        // The reads below block for up to 2 s each, so they run on the thread pool to keep frames
        // rendering.
        await Task.Run(async () =>
        {
            foreach (string _portName in _portList)
            {
                // Checked once per port, so a cancel takes effect at the next port. The throw
                // makes the awaited task end cancelled, and the await rethrows, so a cancelled
                // scan skips both the UI post and the finally below.
                if (cancelToken.IsCancellationRequested)
                {
                    Debug.Log("Canceled");
                    cancelToken.ThrowIfCancellationRequested();
                }
                if (vibeFoundFlag == 0)
                {

                    // The \\.\ prefix is the Windows device path form, which also reaches ports
                    // numbered above COM9.
                    SerialPort port = new SerialPort(@"\\.\" +
                        _portName, 9600, Parity.None, 8, StopBits.One);
                    try
                    {
                        //開始処理
                        port.Handshake = Handshake.None;
                        // Each ReadByte waits up to 2 s; a silent port throws TimeoutException on
                        // its first read, lands in the catch and goes on to the β2 check.
                        port.ReadTimeout = 2000;//2000
                        port.RtsEnable = true;
                        port.DtrEnable = true;

                        StringCoumt = 0;
                        port.Open();


                        // Example: if the fifth byte of value 44 is the 37th byte read, the match
                        // happens at i = 36; if 255 bytes hold fewer than five, the loop ends
                        // without a match.
                        for (int i = 0; i < 255; i++)
                        {
                            byte b = (byte)port.ReadByte();

                            if (b == 44)
                            { StringCoumt++; }

                            if (StringCoumt == 5)
                            {
                                Debug.Log("Arduino Find");
                                VibemanState.vibe_port = port;
                                // A 1 ms read timeout makes later reads on the kept port return at
                                // once instead of waiting 2 s.
                                port.ReadTimeout = 1;
                                vibeFoundFlag = 1;
                                port.DiscardInBuffer();

                                _portname = _portName;
                                _portnum = number;
                                vibeman_ver = "β1";//B1
                                // This leaves only the byte loop; the β2 block then sees
                                // vibeFoundFlag and leaves the port loop.
                                break;

                            }
                        }
                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Exception" + e);
                        Debug.Log("Vibeman B1 Not Find ");
                    }
                    finally
                    {
                        Debug.Log("_portName" + _portName);
                        Debug.Log("Vibeman B1 Not Find ");
                    }

                    // β2 check on the same port object. If Open failed above, WriteLine throws
                    // InvalidOperationException and the catch below handles it. A port the β1
                    // check kept is not probed again: this leaves the foreach as a β2 match does.
                    try
                    {
                        if (vibeFoundFlag == 1) break;
                        port.Handshake = Handshake.None;
                        port.ReadTimeout = 2000;
                        port.WriteTimeout = 500;//500
                        port.RtsEnable = true;
                        port.DtrEnable = true;
                        StringCoumt = 0;
                        port.NewLine = "\n";
                        
                        await Task.Delay(1000);

                        port.WriteLine("areyouvibeman");


                        Debug.Log("write");



                        // ReadLine waits for "\n" up to the 2 s timeout; no reply throws
                        // TimeoutException, which the catch below logs.
                        string rl = port.ReadLine();
                        string[] rls = rl.Split('-');

                        Debug.Log("rl" + rl);

                        // Only the text before the first '-' is compared: a reply "iamvibeman2-x"
                        // splits into "iamvibeman2" and "x" and matches.
                        if (rls[0] == "iamvibeman2")
                        {
                            Debug.Log("Arduino Find");
                            VibemanState.vibe_port = port;
                            port.ReadTimeout = 1;
                            vibeFoundFlag = 1;

                            _portname = _portName;
                            _portnum = number;
                            vibeman_ver = "β2";//B2
                            break;
                        }
                        else
                        {
                            Debug.Log("read1");
                            // A first reply that did not match gets one more line to answer before
                            // the port is given up.
                            rl = port.ReadLine();

                            Debug.Log("rl" + rl);
                            if (rl.Split('-')[0] == "iamvibeman2")
                            {
                                Debug.Log("Arduino Find");
                                VibemanState.vibe_port = port;
                                port.ReadTimeout = 1;
                                vibeFoundFlag = 1;

                                _portname = _portName;
                                _portnum = number;
                                vibeman_ver = "β2";//B2
                                break;
                            }
                            else
                            {
                                Debug.Log("read2");
                            }
                        }

                        port.DiscardInBuffer();
                        port.DiscardOutBuffer();
                        
                    }
                    catch (Exception e)
                    {
                        Debug.Log("Exception" + e);
                    }
                    finally
                    {
                        Debug.Log("vibefoundflag" + vibeFoundFlag);
                        // A matched port stays open for VibemanState; any other port opened here
                        // is closed and disposed.
                        if (vibeFoundFlag == 0 && port.IsOpen)
                        {
                            port.Close();
                            port.Dispose();
                        }
                        // Also runs when a match breaks out, so after a match at list index k,
                        // number is k + 1.
                        number++;

                    }
                }
            }
        }).ConfigureAwait(false);

        try {
            // The try covers only the posting; the delegate runs later on the main thread, outside
            // this try.
            main_thread.Post(delegate (object _) {
                // A cancelled scan (a new scan or a manual port choice took over) shows nothing.
                if (cancelToken.IsCancellationRequested) return;
                if (_portname != "NotFound_VibeMan")
                {

                    if (vibeman_ver == "β1")
                    {
                        image.sprite = b1_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.AddOptions(dropdown_list_B1);
                        work_dropdown_tmp.interactable= true;
                    }
                    else if (vibeman_ver == "β2")
                    {
                        image.sprite = b2_sprite;
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.AddOptions(dropdown_list_B2);
                        work_dropdown_tmp.interactable = true;
                    }
                    else if (vibeman_ver == "")
                    {
                        bata_tmp.text = "None";
                        work_dropdown_tmp.ClearOptions();
                        work_dropdown_tmp.interactable = false;
                    }

                    Debug.Log("SetVibeManPort : " + vibeman_ver);


                }
                else
                {
                    image.sprite = null;
                    bata_tmp.text = "None";
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = false;
                    comdropdownvalue = -1;
                }

                com_dropdown_tmp.ClearOptions();
                // The list is rebuilt from the scan's own snapshot, so number - 1 lines up with
                // these entries.
                com_dropdown_tmp.AddOptions(_portList);
                Debug.Log("_portList.IndexOf(_portname) " + _portList.IndexOf(_portname));
                Debug.Log("number " + (number - 1));
                // When nothing matched, comdropdownvalue stays -1: no port is chosen.
                if (_portname != "NotFound_VibeMan") comdropdownvalue = (number - 1);
                // Example: with ports COM1, COM3 and COM4 and a match on COM3, number ends at 2,
                // so entry 1 is selected.
                com_dropdown_tmp.value = comdropdownvalue;

            }, null);
        }
        catch(Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            // This runs on the worker thread right after the post is queued, so once_run and the
            // rotation flag can change before the UI delegate runs.
            once_run = true;
            Image_Rotation.START_ROTATION_FLAG = false;

            // The source is disposed without Cancel, since the scan has already finished. A
            // cancelled scan's source was disposed by its canceller, and tokenSource may be a
            // newer scan's.
            if (tokenSource != null && !cancelToken.IsCancellationRequested)
            {               
                tokenSource.Dispose();
                tokenSource = null;
            }
        }
        Image_Rotation.START_ROTATION_FLAG = false;
    }

    private static void DataReceivedHandler(
                        object sender,
                        SerialDataReceivedEventArgs e)
    {
        SerialPort sp = (SerialPort)sender;
        string indata = sp.ReadLine();
        Debug.Log("data" + indata);
    }

    private void Update()
    {
        // F starts a fresh scan; the key-up flag holds for one rendered frame.
        if (Input.GetKeyUp(KeyCode.F))
        {
            Debug.Log("F");
            VibeManSerch_Button();
        }

        if (number_save != number)
        {
            number_save = number;
        }




    }
    
    /// <summary>
    /// Stops a running scan, then closes the kept port; if no port was ever matched, vibe_port is
    /// null, and the resulting exception is caught and logged.
    /// </summary>
    void OnApplicationQuit()
    {
        if (tokenSource != null)
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
            tokenSource = null;
        }

        try
        {
            if (VibemanState.vibe_port.IsOpen == true)
            {
                VibemanState.vibe_port.Close();
                VibemanState.vibe_port.Dispose();
            }
        }
        catch (
    System.Exception e)
        {
            
            Debug.Log("error:" + e);
        }

    }

    /// <summary>
    /// Saves the work choice for Write_Messeage and later Starts. Index 1, the second β2 option,
    /// disables the raycast image, and any other index enables it.
    /// </summary>
    public void DropDownValueChange()
    {
        dropdown_value = work_dropdown_tmp.value;
        if (work_dropdown_tmp.value == 1)
        {
            dropdown_raycastimage.enabled = false;
        }
        else
        {
            dropdown_raycastimage.enabled = true;
        }

    }

    /// <summary>
    /// Cancelling first makes a running scan's posted update return early, so it cannot overwrite
    /// this manual choice. The caption text is the port name shown in the dropdown.
    /// </summary>
    public void COMport_DropDownChange()
    {
        if (tokenSource != null)
        {
            tokenSource.Cancel();

            tokenSource.Dispose();
            tokenSource = null;
        }
        ComIsVibeman(com_dropdown_tmp.captionText.text);
        comdropdownvalue = com_dropdown_tmp.value;
    }

    /// <summary>
    /// Probes one named port with the same β1-then-β2 checks as the scan, but starting on the
    /// calling thread: the β1 reads block it until they finish. After the delay the method resumes
    /// through Unity's context, so it updates the UI directly.
    /// </summary>
    private async void ComIsVibeman(string _portName)
    {
        // This local shadows the static field; only this probe's UI choice reads it.
        string _portname = "NotFound_VibeMan";
        SerialPort port = new SerialPort(@"\\.\" +
            _portName, 9600, Parity.None, 8, StopBits.One);

        Image_Rotation.START_ROTATION_FLAG = true;
        if (VibemanState.vibe_port != null)
        {
            VibemanState.SelialPort_Close();
        }
        vibeman_ver = "";

        try
        {
            //開始処理
            port.Handshake = Handshake.None;
            port.ReadTimeout = 2000;//2000
            port.RtsEnable = true;
            port.DtrEnable = true;

            StringCoumt = 0;
            port.Open();


            // Unlike the scan, there is no break: after a match, reading continues with the 1 ms
            // timeout, and the block below runs again while the count stays at 5. A timeout then
            // lands in the catch with the match already recorded.
            for (int i = 0; i < 255; i++)
            {
                byte b = (byte)port.ReadByte();

                if (b == 44)
                { StringCoumt++; }

                if (StringCoumt == 5)
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1;
                    vibeFoundFlag = 1;
                    port.DiscardInBuffer();

                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = "β1";//B1
                                            
                }
            }
            port.DiscardInBuffer();
            port.DiscardOutBuffer();
        }
        catch (Exception e)
        {
            Debug.Log("Exception" + e);
            Debug.Log("Vibeman B1 Not Find ");
        }
        finally
        {
            Debug.Log("_portName" + _portName);
            Debug.Log("Vibeman B1 Not Find ");
        }

        // A port the β1 check kept is not probed again.
        if (vibeman_ver != "β1")
        {
            try
            {
                port.Handshake = Handshake.None;
                port.ReadTimeout = 2000;
                port.WriteTimeout = 500;//500
                port.RtsEnable = true;
                port.DtrEnable = true;
                StringCoumt = 0;
                port.NewLine = "\n";
                await Task.Delay(1000);

                port.WriteLine("areyouvibeman");


                Debug.Log("write");



                string rl = port.ReadLine();
                string[] rls = rl.Split('-');
            
                Debug.Log("rl" + rl);
            

                if (rls[0] == "iamvibeman2")
                {
                    Debug.Log("Arduino Find");
                    VibemanState.vibe_port = port;
                    port.ReadTimeout = 1;
                    vibeFoundFlag = 1;

                    _portname = _portName;
                    _portnum = number;
                    vibeman_ver = "β2";//B2
                
                }
                else
                {
                    Debug.Log("read1");
                    rl = port.ReadLine();

                    Debug.Log("rl" + rl);
                    if (rl.Split('-')[0] == "iamvibeman2")
                    {
                        Debug.Log("Arduino Find");
                        VibemanState.vibe_port = port;
                        port.ReadTimeout = 1;
                        vibeFoundFlag = 1;

                        _portname = _portName;
                        _portnum = number;
                        vibeman_ver = "β2";//B2
                    
                    }
                    Debug.Log("read2");
                }

                port.DiscardInBuffer();
                port.DiscardOutBuffer();
            

            }
            catch (Exception e)
            {
                Debug.Log("Exception" + e);
            }
            finally
            {
                Debug.Log("vibefoundflag" + vibeFoundFlag);

            }
        }

        try
        {

            // This is the local marker, so only a match in this probe counts here.
            if (_portname != "NotFound_VibeMan")
            {

                if (vibeman_ver == "β1")
                {
                    image.sprite = b1_sprite;
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = true;
                    work_dropdown_tmp.AddOptions(dropdown_list_B1);
                }
                else if (vibeman_ver == "β2")
                {
                    image.sprite = b2_sprite;
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = true;
                    work_dropdown_tmp.AddOptions(dropdown_list_B2);
                }
                else if (vibeman_ver == "")
                {
                    bata_tmp.text = "None";
                    work_dropdown_tmp.ClearOptions();
                    work_dropdown_tmp.interactable = false;
                }

                Debug.Log("SetVibeManPort : " + vibeman_ver);

              
            }
            else
            {
                image.sprite = null;
                bata_tmp.text = "None";
                work_dropdown_tmp.ClearOptions();
                work_dropdown_tmp.interactable = false;

                // A port that did not match is closed; a matched one stays open as
                // VibemanState.vibe_port.
                if (port.IsOpen == true)
                {
                    port.Close();
                    port.Dispose();
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        finally
        {
            once_run = true;
            Image_Rotation.START_ROTATION_FLAG = false;
            comdropdownvalue = com_dropdown_tmp.value;
            Debug.Log(comdropdownvalue);
        }
        
    }




}
