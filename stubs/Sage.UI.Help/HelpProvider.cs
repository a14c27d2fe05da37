// Stand-in for the HTML Help provider (Sage.UI.Help); Windows HTML Help is not available, so every
// help request is written to HelpLog.txt under the stand-in root ("file | topic").
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Stubs;

namespace Sage.UI.Help
{
    public class HelpProvider : Component
    {
        private readonly Dictionary<Control, string> _files = new Dictionary<Control, string>();
        private readonly Dictionary<Control, string> _pages = new Dictionary<Control, string>();

        public HelpProvider()
        {
        }

        public HelpProvider(IContainer container)
        {
            container.Add(this);
        }

        public Form Parent { get; set; }

        public string FormHelpFile { get; set; }

        public string FormHelpTopicPage { get; set; }

        public void SetHelpFile(Control control, string file)
        {
            _files[control] = file;
        }

        public void SetHelpPage(Control control, string page)
        {
            _pages[control] = page;
        }

        public void ShowHelpPage(Control owner, string file, string page)
        {
            Log(file, page);
        }

        internal static void Log(string file, string page)
        {
            File.AppendAllText(Path.Combine(StandInRoot.Folder, "HelpLog.txt"), String.Format("{0} | {1}{2}", file, page, Environment.NewLine));
        }
    }

    public static class HtmlHelpWrapper
    {
        public static void CloseAllOpenHtmlHelpFiles(IntPtr owner)
        {
        }
    }
}

namespace Sage.Resources
{
    /// <summary>
    /// Stand-in for the Windows help launcher: the request goes to the help log.
    /// </summary>
    public class WindowsHelp
    {
        public void ShowHelp(string helpFile, string topic)
        {
            Sage.UI.Help.HelpProvider.Log(helpFile, topic);
        }
    }
}
