/*
 * Launches a helper executable as a child process and sends it "mouse_on", "mouse_off" and "exit"
 * commands through redirected standard input. It also reacts to the lines the helper writes to
 * standard output. Only one instance survives scene loads. On each scene change it finds the
 * tagged gaze button again and colours it from the static X_Push state, and on each load it
 * removes the caution canvas if gaze mode is on. Output lines arrive on a worker thread and may
 * bring the game window to the foreground or update the static Eyes_X and Eyes_Y screen
 * coordinates.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Exe_Awake : MonoBehaviour
{
  public AudioSource Decision_SE;
  /// <summary>
  /// Holds one parsed eye-position record; float.Parse uses the current culture and throws on text
  /// it cannot read.
  /// </summary>
  class EyePosData
  {
    public string timeStamp { get; private set; }
    public string eyeValidityLeft { get; private set; }
    public string eyeValidityRight { get; private set; }
    public float leftEyePosX { get; private set; }
    public float leftEyePosY { get; private set; }
    public float leftEyePosZ { get; private set; }
    public float rightEyePosX { get; private set; }
    public float rightEyePosY { get; private set; }
    public float rightEyePosZ { get; private set; }

    public EyePosData(string timeStamp, string lv, string rv, string lx, string ly, string lz, string rx, string ry, string rz)
    {
      this.timeStamp = timeStamp;
      eyeValidityLeft = lv;
      eyeValidityRight = rv;
      leftEyePosX = float.Parse(lx);
      leftEyePosY = float.Parse(ly);
      leftEyePosZ = float.Parse(lz);
      rightEyePosX = float.Parse(rx);
      rightEyePosY = float.Parse(ry);
      rightEyePosZ = float.Parse(rz);
    }
  }

  class HeadPosData
  {
    public string timeStamp { get; private set; }
    public string headValidity { get; private set; }
    public float headPosX { get; private set; }
    public float headPosY { get; private set; }
    public float headPosZ { get; private set; }

    public HeadPosData(string timeStamp, string hv, string x, string y, string z)
    {
      this.timeStamp = timeStamp;
      this.headValidity = hv;
      headPosX = float.Parse(x);
      headPosY = float.Parse(y);
      headPosZ = float.Parse(z);
    }
  }

  class HeadRotData
  {
    public string timeStamp { get; private set; }
    public string headValidityX { get; private set; }
    public string headValidityY { get; private set; }
    public string headValidityZ { get; private set; }
    public float headRotX { get; private set; }
    public float headRotY { get; private set; }
    public float headRotZ { get; private set; }

    public HeadRotData(string timeStamp, string hvx, string hvy, string hvz, string x, string y, string z)
    {
      this.timeStamp = timeStamp;
      headValidityX = hvx;
      headValidityY = hvy;
      headValidityZ = hvz;
      headRotX = float.Parse(x);
      headRotY = float.Parse(y);
      headRotZ = float.Parse(z);
    }
  }

  /// <summary>
  /// Converts a gaze point to Unity screen coordinates by cutting both values to whole pixels and
  /// flipping Y against Screen.height; with a 1080-pixel-high screen, an input y of "200.7" becomes
  /// 1080 - 200 = 880.
  /// </summary>
  class EyeToScreen
  {
    public string smoothingTimeStamp { get; private set; }
    public float eyeX { get; private set; }
    public float eyeY { get; private set; }

    public EyeToScreen(string smoothingTimeStamp, string x, string y)
    {
      this.smoothingTimeStamp = smoothingTimeStamp;
      eyeX = (int)float.Parse(x);
      eyeY = Screen.height - (int)float.Parse(y);
    }
    public Vector2 EyeToV2() { return new Vector2(eyeX, eyeY); }
  }

  /// <summary>
  /// Messages from the helper are split first into blocks on '#', then into words on '@', and word
  /// index 1 names the record type.
  /// </summary>
  private const char blockSepChar = '#';
  private const char wordSepChar = '@';

  /// <summary>
  /// Static so the one helper process is shared across instances; Process_Start creates one only
  /// while this is null.
  /// </summary>
  private static Process cmdprocess;
  private System.Diagnostics.ProcessStartInfo samp;
  private GameObject awaker;
  /// <summary>
  /// Shared gaze-mode flag, true after "mouse_on" is sent; read after scene changes to colour the
  /// new button and to remove the caution canvas.
  /// </summary>
  public static bool X_Push;
  private bool M_Push;
  private const string MOUSE_ON = "0";
  private const string MOUSE_OFF = "1";
  string output;             // コンソールプロセスの出力を受け取る変数
  private GameObject cautionCanvas;
  public Texture2D CursorImage;
  private Vector2 hotspot;
  private static GameObject exe_awake;
  private Image eye_image;
  private Button eye_button;
  private bool process_flag;
  private int EyeOn_Flag;
  public static bool Gaze_flag;
  /// <summary>
  /// Must be assigned before X is pressed or the gaze button is clicked, because the toggles set
  /// its colour without a null check.
  /// </summary>
  public Image eyebutton { private get; set; }
  System.Threading.SynchronizationContext main_thread;

  //Unityウィンドウのハンドル
  private static IntPtr unityWindowHandle;
  //ウィンドウハンドルの取得処理
  protected delegate bool EnumThreadDelegate(IntPtr hWnd, IntPtr lParam);
  [DllImport("user32.dll")]
  static extern bool EnumThreadWindows(int dwThreadId, EnumThreadDelegate lpfn, IntPtr lParam);
  [DllImport("Kernel32.dll")]
  static extern int GetCurrentThreadId();
  //ウィンドウをアクティブにするためのメソッド
  [DllImport("user32.dll")]
  static extern bool SetForegroundWindow(IntPtr hWnd);
  [DllImport("user32.dll")]
  public extern static System.IntPtr SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);
  [DllImport("user32.dll")]
  public static extern bool SetWindowText(System.IntPtr hwnd, string lpString);

  //デリゲート関数
  void ChangedActiveScene(Scene current, Scene next)
  {
    UnityEngine.Debug.Log("Scenes: " + (current.name ?? "Replaced") + ", " + next.name);// ここからは自分の処理
    SerchEyeMoTButtonImage();
  }
  public static float Eyes_X, Eyes_Y;

  /// <summary>
  /// Expects one object tagged "exe_awake" in the new scene, carrying both an Image and a Button.
  /// </summary>
  void SerchEyeMoTButtonImage()
  {
    GameObject exe = GameObject.FindGameObjectWithTag("exe_awake");
    eye_image = exe.GetComponent<Image>();
    eye_button = exe.GetComponent<Button>();
    // A listener is added on every scene change, so each newly loaded button gets its own
    // ClickedGazeBtn handler.
    eye_button.onClick.AddListener(() => { ClickedGazeBtn(); });
    if (X_Push)
      eye_image.color = new Color(1, 1, 1, 1);
    else
      eye_image.color = new Color(0.3f, 0.3f, 0.3f, 1);
  }

  void Awake()
  {
    //Unityウィンドウのハンドルを取得
    GetUnityWindowHandle();
    //マウスカーソルの中心にしたい場合は、画像サイズの半分の値を設定
    hotspot = new Vector2(64f,64f);
    Cursor.SetCursor(CursorImage, hotspot, CursorMode.ForceSoftware);
    EyeOn_Flag = 0;
    // DontDestroyOnLoadで消さないオブジェクトは一つのみ
    if (exe_awake == null)
    {
      if (process_flag == false)
      {
        main_thread = System.Threading.SynchronizationContext.Current;
        Process_Start();
        process_flag = true;
        //デリゲート追加
        exe_awake = gameObject;
        DontDestroyOnLoad(gameObject);
        SceneManager.activeSceneChanged += ChangedActiveScene;
        SceneManager.sceneLoaded += OnSceneLoaded;
      }
      else {
        //2枚目以降は削除する
        Destroy(gameObject);
      }
    }
    else {
      Destroy(gameObject);
    }
  }
  private void Process_Start()
  {
    DontDestroyOnLoad(gameObject);
    if (cmdprocess == null)
    {
      cmdprocess = new Process();
      // The path is built from the parent of Application.dataPath, so the helper folder must sit
      // next to the game's data folder.
      string path = UnityEngine.Application.dataPath + "/../EyeMoTMouse\\EyeMoTMouse.exe";
      cmdprocess.StartInfo.FileName = path;
      cmdprocess.StartInfo.Arguments = "30";
      cmdprocess.EnableRaisingEvents = true;
      cmdprocess.StartInfo.UseShellExecute = false;
      // コンソールを開く場合 Normal、開かない場合は Hidden
      cmdprocess.StartInfo.WindowStyle = ProcessWindowStyle.Minimized;
      // Input carries the commands written by Update, ClickedGazeBtn and OutputHandler; output
      // must be redirected, with UseShellExecute false, for BeginOutputReadLine to work.
      cmdprocess.StartInfo.RedirectStandardOutput = true; // output output_handlerへ転送
      cmdprocess.StartInfo.RedirectStandardInput = true; // input へ転送
      cmdprocess.OutputDataReceived += new DataReceivedEventHandler(OutputHandler);
      // EnableRaisingEvents above is what lets Exited fire, and its handler clears the static
      // reference so later ?. writes are skipped.
      cmdprocess.Exited += cmdprocess_Exited;
      cmdprocess.Start(); // 起動
      cmdprocess.BeginOutputReadLine(); // 非同期で出力取得開始、受け取ったデータはイベントハンドラへ
    }
    // Every session starts in the gaze-off state, even when the process already existed.
    X_Push = false;
    Gaze_flag = false;
  }

  private void Update()
  {
    // Toggles gaze mode: the helper is told "mouse_on" or "mouse_off", and the button turns full
    // white when on or dark grey (0.3) when off.
    if (Input.GetKeyDown(KeyCode.X))
    {
      Decision_SE.PlayOneShot(Decision_SE.clip);
      // After Return has closed the helper (or it has exited), X and the gaze button only
      // change the state and the button's colour.

      if (!X_Push)
      {
        cmdprocess?.StandardInput.WriteLine("mouse_on");
        X_Push = true;
        eyebutton.color = new Color(1, 1, 1);
      }
      else if (X_Push)
      {
        cmdprocess?.StandardInput.WriteLine("mouse_off");
        X_Push = false;
        eyebutton.color = new Color(0.3f, 0.3f, 0.3f);
      }
    }
    // Return asks the helper to close through its main window and releases the Process object at
    // once, without waiting for it to exit.
    if (Input.GetKeyDown(KeyCode.Return))
    {
      if (cmdprocess != null && !cmdprocess.HasExited)
      {
        cmdprocess.CloseMainWindow();
        cmdprocess.Dispose();
        cmdprocess = null;
      }
    }
    // M toggles cursor visibility, and hiding the cursor also removes the current scene's caution
    // canvas.
    if (Input.GetKeyDown(KeyCode.M))
    {
      Decision_SE.PlayOneShot(Decision_SE.clip);
      if (!M_Push)
      {
        Cursor.visible = false;
        if (cautionCanvas != null)
          Destroy(cautionCanvas);
        M_Push = true;
      }
      else if (M_Push)
      {
        Cursor.visible = true;
        M_Push = false;
      }
    }
  }
  //
  void OutputHandler(object sender, DataReceivedEventArgs args)
  {
    // Runs on the process's reader thread once per output line; a null Data marks end of stream
    // and is skipped along with empty lines.
    if (!string.IsNullOrEmpty(args.Data))
    {
      output = args.Data.Trim(); // 改行を削除
      switch (output)
      {
        case "0": // Yes!
          UnityEngine.Debug.Log("Yes!");
          break;
        // Only "1" brings the game window forward; "0" is just logged.
        case "1": // No!
          UnityEngine.Debug.Log("No!");
          SetUnityWindowHandle();
          //ウィンドウをアクティブにする
          break;
        // The helper is told "mouse_off" at once so it starts idle, matching X_Push being false.
        case "StartUp":
          //ウィンドウをアクティブにする
          cmdprocess.StandardInput.WriteLine("mouse_off");
          SetUnityWindowHandle();
          break;
        default:
          // Any other line containing the helper's name is handled as one or more data records.
          if (output.Contains("EyeMoTMouse") == true)
          {
            TobiiDataSepManage(output);
          }
          break;
      }
    }
  }
  private void cmdprocess_Exited(System.Object sender, System.EventArgs e)
  {
    // Releases the exited process and clears the shared reference, so the ?. writes in the toggles
    // do nothing afterwards.
    cmdprocess.Dispose();
    cmdprocess = null;
  }

  private void OnApplicationQuit()
  {
    if (cmdprocess != null)
    {
      // Quitting disposes the helper itself, so its own Exited handler must not run as well.
      cmdprocess.Exited -= cmdprocess_Exited;
      // Asks the helper to quit, waits up to 1.5 seconds, and kills it if it is still running.
      cmdprocess.StandardInput.WriteLine("exit");
      if (!cmdprocess.WaitForExit(1500))
      {
        cmdprocess.Kill();
      }
      cmdprocess.Dispose();
      cmdprocess = null;
    }
  }
  /// <summary>
  /// Same toggle as the X key, except that turning gaze on also removes the caution canvas.
  /// </summary>
  public void ClickedGazeBtn()
  {
    Decision_SE.PlayOneShot(Decision_SE.clip);
    
    if (!X_Push)
    {
      cmdprocess?.StandardInput.WriteLine("mouse_on");
      if (cautionCanvas != null)
        Destroy(cautionCanvas);
      X_Push = true;
      eyebutton.color = new Color(1, 1, 1);
    }
    else if (X_Push)
    {
      cmdprocess?.StandardInput.WriteLine("mouse_off");
      X_Push = false;
      eyebutton.color = new Color(0.3f, 0.3f, 0.3f);
    }
  }
  private void OnSceneLoaded(Scene loaded, LoadSceneMode mode)
  {
    // The canvas is looked up by name in each loaded scene and kept, so M or the gaze button can
    // remove it later.
    cautionCanvas = GameObject.Find("CautionCanvas");
    if (X_Push)
    {
      Destroy(cautionCanvas);
    }
  }
  public void TobiiDataSepManage(string msg)
  {
    string[] strList = msg.Split(blockSepChar);
    for (int i = 0; i < strList.Length; i++)
    {
      if (strList[i].Length > 0) TobiiDataManage(strList[i]);
    }
  }
  private void TobiiDataManage(string msg)
  {
    string[] strList = msg.Split(wordSepChar);
    // Word 0 is ignored, and a block needs at least two words or strList[1] throws; only
    // EyeToScreen records are used, reading x and y from words 2 and 3.
    switch (strList[1])
    {
      case "EyePos":
        break;
      case "HeadPos":
        break;
      case "HeadRot":
        break;
      case "EyeToScreen":
        EyeToScreen ets = new EyeToScreen("", strList[2], strList[3]);
        Eyes_X = ets.eyeX;
        Eyes_Y = ets.eyeY;
        break;
      default:
        break;
    }
  }

  //Unityウィンドウのハンドルを取得
  private static IntPtr GetWindowHandle()
  {
    // Enumerates the top-level windows of the calling thread and keeps the first one reported;
    // returns IntPtr.Zero if there are none.
    IntPtr returnHwnd = IntPtr.Zero;
    EnumThreadWindows(GetCurrentThreadId(),
                      new EnumThreadDelegate(
                          (hWnd, lParam) => {
                            if (returnHwnd == IntPtr.Zero)
                              returnHwnd = hWnd;
                            return true;
                          }),
                      IntPtr.Zero);
    return returnHwnd;
  }
  //Unityウィンドウのハンドルを取得
  private void GetUnityWindowHandle()
  {
    unityWindowHandle = GetWindowHandle();
  }
  //Unityウィンドウをアクティブにする
  private void SetUnityWindowHandle()
  {
    // Uses the handle cached by Awake; it is called from OutputHandler on the output-reading
    // thread.
    SetForegroundWindow(unityWindowHandle);
  }
}
