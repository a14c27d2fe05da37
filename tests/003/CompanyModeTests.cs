/*
 * Tests the upgrade program's company mode: choosing the company-folder option in the mode dialog,
 * picking a data folder, cancelling, the security check on login, and a full company upgrade.
 * Dialog handlers are registered with Ui.Answer before the step that opens the dialog. Nested
 * Answer calls handle a dialog that opens from inside another dialog's handler. The security test
 * overwrites a shared settings file and puts the saved text back in a finally block, so later
 * tests see the original settings even if an assert fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using UpgradeCrystalReports;
using Xunit;

namespace Tests.Part003
{
    public class CompanyModeTests
    {
        /// <summary>
        /// Path of the security settings file that one test rewrites and then restores.
        /// </summary>
        private static readonly string _securityFile = Path.Combine(TestRoot.Folder, "Config", "Security.txt");

        /// <summary>
        /// Order matters here: the radio button is set and the data-folder handler registered
        /// before Continue is clicked, which is what leads on to the data-folder dialog.
        /// </summary>
        private static void ChooseCompanyMode(Form selectMode, Action<Form> dataFolderDialog)
        {
            Ui.Find<RadioButton>(selectMode, "radioButtonCompanyFolder").Checked = true;
            Ui.Answer("SelectDataFolder", dataFolderDialog);
            Ui.Click(selectMode, "buttonContinue");
        }

        private static void SelectSampleCompany(Form dialog)
        {
            // First throws if the list holds no "Sample Company" entry, so a missing sample fails
            // the test here.
            Ui.Find<ListView>(dialog, "DataFolders").Items.Cast<ListViewItem>().First(i => i.Text == "Sample Company").Selected = true;
            Ui.Click(dialog, "OK");
        }

        private static UpgradeForm ShowForSampleCompany()
        {
            var form = new UpgradeForm(new string[0]);
            // The mode-dialog answer is registered before Show, so it is already in place when the
            // dialog appears while the form is being shown.
            Ui.Answer("SelectModeForm", f => ChooseCompanyMode(f, SelectSampleCompany));
            form.Show();
            return form;
        }

        [Fact]
        public void LogInSelectsTheDataFolderAndCancelExits()
        {
            Ui.Run(() =>
            {
                UpgradeForm form = ShowForSampleCompany();
                Assert.Equal("Sample Company", Ui.Find<TextBox>(form, "textboxCompanyName").Text);
                // In company mode the report-directory panel is hidden.
                Assert.False(Ui.Find<Control>(form, "tlpReportDirectoryPanel").Visible);
                Assert.True(File.Exists(Path.Combine(TestRoot.Folder, "Companies", "Sample", "MASTER.QYM")));
                form.Close();

                // Second run through the program's real entry point, this time cancelling the
                // data-folder dialog. The check afterwards that no undisposed UpgradeForm remains
                // shows that cancelling ends the program.
                Ui.Answer("SelectModeForm", f => ChooseCompanyMode(f, d => Ui.Click(d, "Cancel")));
                UpgradeFormTests.Main();
                Assert.Empty(Application.OpenForms.OfType<UpgradeForm>().Where(f => !f.IsDisposed));
            });
        }

        [Fact]
        public void SecurityRefusesAUserWhoIsNotAnApplicationAdministrator()
        {
            string settings = File.ReadAllText(_securityFile);
            // Three settings: security on, current user clerk, and a role other than Application
            // Administrator. The original text was read first so it can be written back.
            File.WriteAllText(_securityFile, "SecurityEnabled=true\nCurrentUser=clerk\nRole.clerk=Accounts Payable Clerk\n");
            try
            {
                Ui.Run(() =>
                {
                    var messages = new List<string>();
                    Ui.Answer("SelectModeForm", f =>
                    {
                        Ui.Answer("LogIn", login =>
                        {
                            Ui.Find<TextBox>(login, "Username").Text = "clerk";
                            Ui.Find<TextBox>(login, "Password").Text = "secret";
                            // Message boxes are captured into the list before OK is pressed, so
                            // the refusal text is recorded; Single then checks that exactly one
                            // box appeared.
                            Ui.AnswerMessageBox(messages);
                            Ui.Click(login, "OK");
                        });
                        Ui.Click(f, "buttonContinue");
                    });
                    UpgradeFormTests.Main();
                    Assert.Equal("You do not have authorization to upgrade these reports. Ask someone with Application Administrator rights to upgrade them.", messages.Single());
                    // The session still carries the user name, so the login itself succeeded and
                    // only the upgrade was refused.
                    Assert.Equal("clerk", Sage.Data.CRE.CRESessionFactory.GetCRESession().UserName);
                });
            }
            finally
            {
                File.WriteAllText(_securityFile, settings);
            }
        }

        [Fact]
        public void CompanyUpgradeCollectsLocatesAndUpgradesTheReports()
        {
            Ui.Run(() =>
            {
                UpgradeForm form = ShowForSampleCompany();
                Ui.Call(form, "buttonUpgradeReports_Click", null, EventArgs.Empty);
                // The upgrade is judged finished when the results box shows the completion text,
                // not when the handler returns, so the test pumps messages until that text
                // appears.
                Ui.PumpUntil(() => Ui.Find<RichTextBox>(form, "richtextboxResults").Text.Contains("Upgrade completed"));
                string results = Ui.Find<RichTextBox>(form, "richtextboxResults").Text;
                // Two references cannot be found, one under the company's report files, and they
                // are reported by name. The remaining 13 reports are upgraded.
                Assert.Contains("Could not locate 'Missing Report.rpt'", results);
                Assert.Contains("Could not locate 'Companies/Sample/Report Files/Missing Dispatch.rpt'", results);
                Assert.Contains("Upgrade completed successfully for 13 reports.", results);
                string company = Path.Combine(TestRoot.Folder, "Companies", "Sample", "Report Files");
                foreach (string report in new[] { "Job Cost Summary.rpt", "Transmittal.rpt", "Lien Waiver.rpt", "Subcontract.rpt", "BLCP.CRS",
                    "Progress Invoice.rpt", "Service Invoice.rpt", "Dispatch.rpt", "Purchase Order.rpt" })
                {
                    // An upgraded report is an XML file whose root version attribute reads 13.0,
                    // for both the company's files and the shared Reports folders.
                    Assert.Equal("13.0", (string)XDocument.Load(Path.Combine(company, report)).Root.Attribute("version"));
                }
                Assert.Equal("13.0", (string)XDocument.Load(Path.Combine(TestRoot.Folder, "Reports", "Service Management", "Work Order.rpt")).Root.Attribute("version"));
                Assert.Equal("13.0", (string)XDocument.Load(Path.Combine(TestRoot.Folder, "Reports", "Company Overview.rpt")).Root.Attribute("version"));
                form.Close();
            });
        }
    }
}
