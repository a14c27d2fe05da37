using System;
using System.Windows.Forms;
using Sage.ApplicationServices.UI.Desktop;
using Sage.Messaging;
using Sage.UI.AppShell;

namespace DesktopHost
{
    /// <summary>
    /// Does the desktop host's part and no more: creates the shell (the stand-in ShellForm), loads the
    /// desktop driver into it, tells the drivers that initialization is complete, runs the shell, and
    /// asks the driver before the shell closes. DesktopHost.exe [configuration file]
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            ShellForm shell = new ShellForm(args);
            DesktopDriver driver = new DesktopDriver();
            if (!driver.Initialize(shell))
            {
                Console.Error.WriteLine("The desktop driver did not initialize.");
            }
            shell.LocalMessageBoard.SendMessage(new MessageTypeDescriptor(tsAppShellMessages.APP_DRIVERS_INITIALIZATION_COMPLETE).Xml, null);
            shell.FormClosing += (sender, e) =>
            {
                if (!driver.CanClose())
                {
                    e.Cancel = true;
                }
                else
                {
                    driver.Close();
                }
            };
            Application.Run(shell);
        }
    }
}
