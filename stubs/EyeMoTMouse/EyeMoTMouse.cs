// Stand-in for the eye-tracker helper program that Exe_Awake starts: says StartUp, then while
// mouse_on replays the "x y" lines of gaze.txt (looping) as EyeToScreen samples, argument 1 samples
// per second, until mouse_off; exit or the end of standard input ends it.
using System;
using System.IO;
using System.Threading;

class EyeMoTMouse
{
  static volatile bool on;

  static void Say(string s) { Console.WriteLine(s); Console.Out.Flush(); }

  static void Main(string[] args)
  {
    // Started as dataPath + "/../EyeMoTMouse\\EyeMoTMouse.exe": Mono keeps that backslash in Location
    // and does not split on it (BaseDirectory ends up one folder too high), so it becomes '/' here.
    string dir = Path.GetDirectoryName(typeof(EyeMoTMouse).Assembly.Location.Replace('\\', '/'));
    string[] gaze = File.ReadAllLines(Path.Combine(dir, "gaze.txt"));
    int wait = 1000 / int.Parse(args[0]);
    new Thread(() => {
      for (int i = 0; ; Thread.Sleep(wait))
        if (on)
        {
          string[] xy = gaze[i++ % gaze.Length].Split(' ');
          Say("EyeMoTMouse@EyeToScreen@" + xy[0] + "@" + xy[1] + "#");
        }
    }) { IsBackground = true }.Start();
    Say("StartUp");
    string line;
    while ((line = Console.ReadLine()) != null && line.Trim() != "exit")
      if (line.Trim() == "mouse_on") on = true;
      else if (line.Trim() == "mouse_off") on = false;
  }
}
