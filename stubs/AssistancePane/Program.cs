// Stand-in for the user-assistance pane (another program, not rebuilt). It records the help and
// search requests it gets, in <stand-in root>\AssistancePane\Requests.log: its start arguments
// (shell ID, help file or application, topic or search text), then every message that the shell puts
// in <stand-in root>\AssistancePane\Inbox while it runs. The stand-in root is STANDIN_ROOT, else the
// folder two levels above this program (it lives in <root>\tspath\shared).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace AssistancePane
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            string root = Environment.GetEnvironmentVariable("STANDIN_ROOT");
            if (String.IsNullOrEmpty(root))
            {
                root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", ".."));
            }
            string folder = Path.Combine(root, "AssistancePane");
            string inbox = Path.Combine(folder, "Inbox");
            Directory.CreateDirectory(inbox);
            string log = Path.Combine(folder, "Requests.log");
            ListBox requests = new ListBox { Dock = DockStyle.Fill };
            Action<string> record = request =>
            {
                File.AppendAllText(log, request + Environment.NewLine);
                requests.Items.Add(request);
            };
            record("Started: " + String.Join(" | ", args.Select(a => a.Trim())));

            Form pane = new Form { Text = "Assistance Pane", ClientSize = new Size(300, 400) };
            pane.Controls.Add(requests);
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (string message in Directory.GetFiles(inbox, "*.xml").OrderBy(f => f))
                {
                    record("Message: " + File.ReadAllText(message));
                    File.Delete(message);
                }
            };
            timer.Start();
            Application.Run(pane);
        }
    }
}
