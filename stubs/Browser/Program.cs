// Stand-in for the web browser (another program, not rebuilt). It records each address it is asked
// to open, one line each, in <stand-in root>\BrowserLog.txt, and exits. The stand-in root is
// STANDIN_ROOT, else this program's own folder (it lives in the root).
using System;
using System.IO;

namespace Browser
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string root = Environment.GetEnvironmentVariable("STANDIN_ROOT");
            if (String.IsNullOrEmpty(root))
            {
                root = AppDomain.CurrentDomain.BaseDirectory;
            }
            foreach (string address in args)
            {
                File.AppendAllText(Path.Combine(root, "BrowserLog.txt"), address + Environment.NewLine);
            }
        }
    }
}
