// Stand-in for the vibration device on a serial port. It sits on one end of a socat pty pair and
// appends every line it receives to a log file. As β2 (default) it answers "areyouvibeman" with
// "iamvibeman2-<version>"; as β1 it streams comma text by itself and answers nothing.
// Usage: Vibeman.exe <pty path> [beta2|beta1] [log file]
using System.IO;
using System.Threading;

class Vibeman
{
    static void Main(string[] args)
    {
        bool beta1 = args.Length > 1 && args[1] == "beta1";
        string log = args.Length > 2 ? args[2] : "vibeman.log";
        var output = new StreamWriter(new FileStream(args[0], FileMode.Open, FileAccess.Write, FileShare.ReadWrite)) { AutoFlush = true, NewLine = "\n" };
        var input = new StreamReader(new FileStream(args[0], FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1));
        if (beta1)
            new Thread(() => { for (int n = 0; ; n++) { lock (output) output.WriteLine(n + ",0,0,0,0,0"); Thread.Sleep(50); } }) { IsBackground = true }.Start();
        for (string line; (line = input.ReadLine()) != null;)
        {
            File.AppendAllText(log, line + "\n");
            if (!beta1 && line == "areyouvibeman")
                lock (output) output.WriteLine("iamvibeman2-1.0");
        }
    }
}
