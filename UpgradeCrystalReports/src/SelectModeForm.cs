using System;
using System.Windows.Forms;

namespace UpgradeCrystalReports
{
    /// <summary>
    /// Display this dialog box when the user is choosing between the two starting modes:
    /// bulk upgrade of company-specific reports and journals,
    /// or upgrade of explicitly-specified folders and reports.
    /// </summary>
    public partial class SelectModeForm : Form
    {
        /// <summary>
        /// Indicate which upgrade mode the user selected
        /// </summary>
        public enum ModeOfOperation
        { 
            /// <summary>
            /// Folders related to a single company - company-specific reports and journals.
            /// </summary>
            CompanyFolderMode,

            /// <summary>
            /// Specific folder and reports - either default optional report folder or the user got a specific one.
            /// </summary>
            ReportFolderMode
        }

        public SelectModeForm()
        {
            InitializeComponent();
        }

        private void buttonContinue_Click(object sender, EventArgs e)
        {
            Mode = ModeOfOperation.ReportFolderMode;
            if (radioButtonCompanyFolder.Checked)
            {
                Mode = ModeOfOperation.CompanyFolderMode;
            }
            else
            {
                Mode = ModeOfOperation.ReportFolderMode;
            }
            // Only Continue sets OK. Cancel closes the modal form without a result, so ShowDialog
            // returns Cancel and Mode should not be read.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Keeps its default, CompanyFolderMode, until Continue is clicked.
        /// </summary>
        public ModeOfOperation Mode { get; set; }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Any failure resolving the help path or launching it is ignored, so the dialog stays
            // usable without help.
            try
            {
                System.Diagnostics.Process.Start(Sage.Configuration.Paths.ResolveUrl(@"tspath://help/upgrade_Crystal_Reports.htm"));
            }
            catch
            {
                //ignore error message
            }
        }
    }
}
