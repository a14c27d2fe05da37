using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Sage.ApplicationServices.UI.Desktop;
using Sage.Desktop;
using Sage.Messaging;
using Sage.UI.AppShell;
using Xunit;

namespace Tests.Part001
{
    /// <summary>
    /// The desktop driver loaded into the stand-in shell, as examples/DesktopHost does it; messages
    /// go through the shell's local message board with the menu item as attachment.
    /// </summary>
    internal sealed class Desktop : IDisposable
    {
        public readonly ShellForm Shell;
        public readonly DesktopDriver Driver = new DesktopDriver();

        public static string ConfigurationFolder
        {
            get { return Path.Combine(TestRoot.Folder, "UserConfig", "Common Desktop", "Configuration"); }
        }

        /// <summary>
        /// Forgets the user's configurations, settings and registry values (the folders stay, as
        /// Mono's file dialogs remember them).
        /// </summary>
        public static void Reset()
        {
            foreach (string folder in new[] { "UserConfig", "DataRegistry" })
            {
                if (Directory.Exists(Path.Combine(TestRoot.Folder, folder)))
                {
                    foreach (string file in Directory.GetFiles(Path.Combine(TestRoot.Folder, folder), "*", SearchOption.AllDirectories))
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                }
            }
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Solvinor", false);
        }

        public Desktop(params string[] commandLine)
        {
            Shell = new ShellForm(commandLine);
            Assert.True(Driver.Initialize(Shell));
        }

        public void Start()
        {
            Send(tsAppShellMessages.APP_DRIVERS_INITIALIZATION_COMPLETE, null);
        }

        public string Send(string messageId, object attachment)
        {
            return Shell.LocalMessageBoard.SendMessage(new MessageTypeDescriptor(messageId).Xml, attachment);
        }

        public string Click(string menuId)
        {
            return Send(menuId, Shell.MainMenu.GetMenuItem(menuId));
        }

        public string[] TaskGroups
        {
            get { return Ui.Find<TreeView>(Shell, "TaskBar").Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray(); }
        }

        public ToolStrip ToolBar
        {
            get { return Shell.Controls.OfType<ToolStrip>().Single(t => !(t is MenuStrip) && !(t is StatusStrip)); }
        }

        public static string Template(string name)
        {
            return Directory.GetFiles(Path.Combine(TestRoot.Folder, "SharedConfig", "Common Desktop", "Templates", "1033"), name, SearchOption.AllDirectories).Single();
        }

        public void Dispose()
        {
            Shell.Dispose();
        }
    }

    /// <summary>
    /// A configuration updater that a test registers: it adds an "Updated" group once.
    /// </summary>
    public class GroupUpdater : IConfigUpdateProvider
    {
        public string UpdatedConfig { get; private set; }

        public bool Update(string config)
        {
            UpdatedConfig = config.Replace("</Tasks>", "<Group Name=\"Updated\" /></Tasks>");
            return !config.Contains("<Group Name=\"Updated\"");
        }
    }
}
