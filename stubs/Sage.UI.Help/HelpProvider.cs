// Stand-in for the HTML Help provider (Sage.UI.Help); Windows HTML Help is not available, so every
// help request, F1 on the Parent form included, is written to HelpLog.txt under the stand-in root
// ("file | topic").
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

        private Form _parent;

        /// <summary>
        /// The form whose F1 key this provider answers (Mono raises no HelpRequested for F1).
        /// </summary>
        public Form Parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent.KeyDown -= ParentKeyDown;
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent.KeyPreview = true;
                    _parent.KeyDown += ParentKeyDown;
                }
            }
        }

        /// <summary>
        /// F1 shows the focused control's page from its help file, else the form's topic page from
        /// the form's help file.
        /// </summary>
        private void ParentKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F1)
            {
                return;
            }
            Control focused = _parent.ActiveControl ?? _parent;
            string file, page;
            _files.TryGetValue(focused, out file);
            _pages.TryGetValue(focused, out page);
            if (page == null)
            {
                file = null;
                page = FormHelpTopicPage;
            }
            Log(file ?? FormHelpFile, page);
            e.Handled = true;
        }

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
