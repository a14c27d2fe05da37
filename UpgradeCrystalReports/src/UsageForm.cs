/*
 * Builds a fixed-size dialog centred on screen that lists the tool's switches in a read-only
 * monospaced box; OK or Enter closes it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UpgradeCrystalReports
{
    /// <summary>
    /// Shows the command-line usage of the tool.
    /// </summary>
    public class UsageForm : Form
    {
        private TextBox textboxUsage;
        private Button buttonOK;

        public UsageForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textboxUsage = new TextBox();
            this.buttonOK = new Button();
            this.SuspendLayout();
            //
            // textboxUsage
            //
            this.textboxUsage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textboxUsage.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textboxUsage.Location = new Point(12, 12);
            this.textboxUsage.Multiline = true;
            this.textboxUsage.Name = "textboxUsage";
            this.textboxUsage.ReadOnly = true;
            this.textboxUsage.Size = new Size(560, 200);
            this.textboxUsage.TabStop = false;
            this.textboxUsage.Text = String.Join(Environment.NewLine, new[]
            {
                "UpgradeCrystalReports [/a] [/c] [/s] [/t=N] [/u\"folder\"] [/?]",
                "",
                "  /a           Show the \"Overwrite report files\" option.",
                "  /c           Show the Check Reports button: each report is loaded and upgraded",
                "               without being saved, and the results are listed.",
                "  /s           Show the search pattern and the Search Reports button.",
                "  /t=N         Run at most N upgrades at once (1 to 99; the default is twice",
                "               the number of processors).",
                "  /u\"folder\"   Upgrade and save every report in the folder and its subfolders",
                "               without showing the window, then exit.",
                "  /?           Show this text."
            });
            //
            // buttonOK
            //
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Location = new Point(497, 222);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            //
            // UsageForm
            //
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new Size(584, 257);
            this.Controls.Add(this.textboxUsage);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UsageForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Upgrade Crystal Reports: Usage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
