using System;
using System.Windows.Forms;

namespace UpgradeCrystalReports
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. The form takes the command line itself, and
        /// closes itself in its constructor for /? and for /u without a path, after the usage text.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            UpgradeForm form = new UpgradeForm(args);
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
