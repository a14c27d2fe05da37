/*
 * Tests the upgrade program's main window in reports-folder mode and the upgrader classes behind
 * it. Covered are the switches that show or hide controls, upgrading a folder, its subfolders or
 * one file, checking and searching without saving, silent /u runs and usage, the /t thread cap,
 * the shared library file, copying and saving the results box, and settings kept between runs.
 * Most tests build a new folder of sample reports, open the form through ShowInFolderMode, call a
 * button handler by name, and pump until the results text shows the run has ended. Whether a
 * report was upgraded is read from the version attribute on the report XML's root. The last test
 * feeds the upgrader's statistics and log XML into the statistics and log classes directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Utilities;
using UpgradeCrystalReports;
using Xunit;

namespace Tests.Part003
{
    public class UpgradeFormTests
    {
        private readonly string _root = TestRoot.Folder;

        /// <summary>
        /// Sales.rpt (12.0) and Invoice.rpt (13.0) at the top, Customers.rpt (11.5) in Sub, a text file,
        /// and optionally a damaged report.
        /// </summary>
        private static string ReportsFolder(bool broken)
        {
            // Every call makes a new folder, so runs within one test, and separate tests, never
            // see each other's files.
            string folder = TestRoot.NewFolder("upgrade");
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            foreach (string name in new[] { "Sales.rpt", "Invoice.rpt", "Customers.rpt" })
            {
                // Only Customers.rpt goes into Sub; for the others the empty middle part makes
                // Path.Combine place the copy at the top of the folder.
                File.Copy(Path.Combine(TestRoot.Folder, "Reports", name), Path.Combine(folder, name == "Customers.rpt" ? "Sub" : "", name));
            }
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a report");
            if (broken)
            {
                // Written as plain text so it cannot load as a report, which gives one load error
                // in upgrade and check runs.
                File.WriteAllText(Path.Combine(folder, "Broken (CR).rpt"), "damaged");
            }
            return folder;
        }

        private static string Version(string file)
        {
            // The cast yields null if the root has no version attribute; Load throws if the file
            // is not XML.
            return (string)XDocument.Load(file).Root.Attribute("version");
        }

        private static void ChooseFolderMode(Form selectMode)
        {
            Ui.Find<RadioButton>(selectMode, "radioButtonReportsFolder").Checked = true;
            Ui.Click(selectMode, "buttonContinue");
        }

        /// <summary>
        /// The mode answer is registered before Show. The folder is set after Show, so it replaces
        /// whatever folder the form restored from its saved settings.
        /// </summary>
        private static UpgradeForm ShowInFolderMode(string folder, params string[] args)
        {
            var form = new UpgradeForm(args);
            Ui.Answer("SelectModeForm", ChooseFolderMode);
            form.Show();
            Ui.Find<TextBox>(form, "textboxReportDirectory").Text = folder;
            return form;
        }

        private static string Results(Form form)
        {
            return Ui.Find<RichTextBox>(form, "richtextboxResults").Text;
        }

        /// <summary>
        /// Completion is detected by the text the run writes last, not by the handler returning, so
        /// the test keeps pumping messages until that text appears.
        /// </summary>
        private static void RunAndWait(Form form, string handler, string endText)
        {
            Ui.Call(form, handler, null, EventArgs.Empty);
            Ui.PumpUntil(() => Results(form).Contains(endText));
        }

        internal static void Main(params string[] args)
        {
            // Starts the program through its real entry point. The args array is wrapped in an
            // object array so that it is passed as the single string[] parameter rather than
            // spread out as separate arguments.
            typeof(UpgradeForm).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void StartShowsTheModeDialogThenTheWindowWithItsSwitches()
        {
            Ui.Run(() =>
            {
                // Visibility is captured inside the handler, because the form is closed before
                // Main returns.
                var shown = new Dictionary<string, bool>();
                Ui.Answer("SelectModeForm", selectMode =>
                {
                    ChooseFolderMode(selectMode);
                    // Registered inside the mode-dialog handler so that it catches the main window
                    // shown after the mode is chosen; it matches by type instead of by name.
                    Ui.Answer(f => f is UpgradeForm, form =>
                    {
                        foreach (string name in new[] { "buttonSearchReports", "buttonCheckReports", "checkboxOverwriteReportFiles", "tlpCompanyFolderPanel" })
                        {
                            shown[name] = Ui.Find<Control>(form, name).Visible;
                        }
                        form.Close();
                    });
                });
                // With /s and /c both given, the search and check buttons are shown, while the
                // overwrite checkbox and the company panel stay hidden.
                Main("/s", "/c");
                Assert.True(shown["buttonSearchReports"] && shown["buttonCheckReports"]);
                Assert.False(shown["checkboxOverwriteReportFiles"] || shown["tlpCompanyFolderPanel"]);
            });
        }

        [Fact]
        public void UpgradeReportsInAFolderItsSubfoldersOrOneFile()
        {
            Ui.Run(() =>
            {
                string folder = ReportsFolder(true);
                // The /a switch is what makes the overwrite checkbox visible.
                UpgradeForm form = ShowInFolderMode(folder, "/a");
                Assert.True(Ui.Find<CheckBox>(form, "checkboxOverwriteReportFiles").Visible);
                Ui.Find<CheckBox>(form, "checkboxOverwriteReportFiles").Checked = true;
                RunAndWait(form, "buttonUpgradeReports_Click", "Upgrade completed");
                // One damaged report gives one error while the others are still upgraded,
                // including Customers.rpt in Sub. The same summary is also written to the log
                // file.
                Assert.Contains("Upgrade completed with 1 error.", Results(form));
                Assert.Contains(Path.Combine(folder, "Sub", "Customers.rpt"), Results(form));
                Assert.Equal(new[] { "13.0", "13.0" }, new[] { Version(Path.Combine(folder, "Sales.rpt")), Version(Path.Combine(folder, "Sub", "Customers.rpt")) });
                Assert.Contains("Upgrade completed with 1 error.", File.ReadAllText(Path.Combine(TestRoot.Folder, "Logs", "CrystalReportsUpgrade.log")));

                string second = ReportsFolder(false);
                Ui.Find<TextBox>(form, "textboxReportDirectory").Text = second;
                // With subfolders turned off, the top-level Sales.rpt is upgraded to 13.0 but
                // Sub/Customers.rpt stays at 11.5.
                Ui.Find<CheckBox>(form, "checkboxUpgradeReportsInSubdirectories").Checked = false;
                RunAndWait(form, "buttonUpgradeReports_Click", "Upgrade completed");
                Assert.Contains("Upgrade completed successfully.", Results(form));
                Assert.Equal(new[] { "13.0", "11.5" }, new[] { Version(Path.Combine(second, "Sales.rpt")), Version(Path.Combine(second, "Sub", "Customers.rpt")) });

                string third = ReportsFolder(false);
                // A file path instead of a folder upgrades only that report: Customers.rpt becomes
                // 13.0 and Sales.rpt keeps 12.0.
                Ui.Find<TextBox>(form, "textboxReportDirectory").Text = Path.Combine(third, "Sub", "Customers.rpt");
                RunAndWait(form, "buttonUpgradeReports_Click", "Upgrade completed");
                Assert.StartsWith("Upgrading report '", Results(form));
                Assert.Equal(new[] { "12.0", "13.0" }, new[] { Version(Path.Combine(third, "Sales.rpt")), Version(Path.Combine(third, "Sub", "Customers.rpt")) });
                form.Close();
            });
        }

        [Fact]
        public void CheckReportsSummarizesWithoutSaving()
        {
            Ui.Run(() =>
            {
                string folder = ReportsFolder(true);
                string sales = File.ReadAllText(Path.Combine(folder, "Sales.rpt"));
                UpgradeForm form = ShowInFolderMode(folder, "/c");
                RunAndWait(form, "buttonCheckReports_Click", "Total number Crystal Reports");
                string results = Results(form);
                Assert.StartsWith("Checking reports in '" + folder + "'", results);
                // Sales.rpt is the one report needing fixes, two of them, and the damaged file is
                // listed by its full path. The check saves nothing: Sales.rpt's text and
                // Customers.rpt's version are unchanged.
                Assert.Contains("'" + Path.Combine(folder, "Sales.rpt") + "' requires 2 formula fixes", results);
                Assert.Contains("Number reports requiring formula fixes:  1", results);
                Assert.Contains("'" + Path.Combine(folder, "Broken (CR).rpt") + "'", results);
                Assert.Contains("(successfully processed + loaded but encountered an error):  3", results);
                Assert.Equal(sales, File.ReadAllText(Path.Combine(folder, "Sales.rpt")));
                Assert.Equal("11.5", Version(Path.Combine(folder, "Sub", "Customers.rpt")));

                // Without the shared copy of the function library the check cannot start; it ends
                // and can be run again.
                string shared = Path.Combine(Sage.Configuration.Paths.SharedFolder, "U2LTS.dll");
                // The handler is called without pumping, since the run stops at the message. The
                // file is moved back before any assert, so a failing assert cannot leave it
                // missing for later tests.
                File.Move(shared, shared + ".gone");
                var messages = new List<string>();
                Ui.AnswerMessageBox(messages);
                Ui.Call(form, "buttonCheckReports_Click", null, EventArgs.Empty);
                File.Move(shared + ".gone", shared);
                Assert.Equal("The file " + shared + " cannot be accessed.", messages.Single());
                // After the refusal the button is enabled again, so the check can be rerun.
                Assert.True(Ui.Find<Button>(form, "buttonCheckReports").Enabled);
                form.Close();
            });
        }

        [Fact]
        public void SearchReportsCountsThePatternWithOrWithoutCase()
        {
            Ui.Run(() =>
            {
                UpgradeForm form = ShowInFolderMode(ReportsFolder(false), "/s");
                // Lower-case pattern: ignoring case finds 2 matches in 1 report, while the
                // case-sensitive search finds none.
                Ui.Find<TextBox>(form, "textboxSearchPattern").Text = "u2l";
                Ui.Find<CheckBox>(form, "checkboxIgnoreCase").Checked = true;
                Ui.Call(form, "buttonSearchReports_Click", null, EventArgs.Empty);
                Assert.Contains("Search completed; 2 items found containing search pattern in 1 reports.", Results(form));
                Ui.Find<CheckBox>(form, "checkboxIgnoreCase").Checked = false;
                Ui.Call(form, "buttonSearchReports_Click", null, EventArgs.Empty);
                Assert.Contains("Search completed; 0 items found containing search pattern in 0 reports.", Results(form));
                form.Close();
            });
        }

        [Fact]
        public void SilentUpgradeExitsByItselfAndUsageShowsForNoPath()
        {
            Ui.Run(() =>
            {
                string folder = ReportsFolder(false);
                // The folder follows /u directly, quoted and with no space. The run needs no
                // interaction and returns by itself, and Customers.rpt in Sub is upgraded, so
                // subfolders are included here.
                Main("/u\"" + folder + "\"");
                Assert.Equal("13.0", Version(Path.Combine(folder, "Sub", "Customers.rpt")));

                // A folder that does not exist is reported, and the run ends.
                var messages = new List<string>();
                Ui.AnswerMessageBox(messages);
                // A folder that does not exist gives exactly one message, which names it.
                Main("/u" + Path.Combine(folder, "Missing"));
                Assert.Contains("Missing", messages.Single());

                var usage = new List<string>();
                // Both /u with no path and /? open the usage window. A handler is registered
                // before each run, and it records the usage text and presses OK.
                foreach (string args in new[] { "/u", "/?" })
                {
                    Ui.Answer("UsageForm", f =>
                    {
                        usage.Add(Ui.Find<TextBox>(f, "textboxUsage").Text);
                        Ui.Click(f, "buttonOK");
                    });
                    Main(args);
                }
                Assert.Equal(2, usage.Count);
                Assert.Contains("/t=N", usage[1]);
            });
        }

        /// <summary>
        /// Trace of the rows: 3 stays 3; an upper-case /T is read the same way and 0 is raised to
        /// 1; 150 is capped at 99; a non-number gives 1. The form is never shown, so the value is
        /// set when the form is constructed.
        /// </summary>
        [Theory]
        [InlineData("/t=3", 3)]
        [InlineData("/T=0", 1)]
        [InlineData("/t=150", 99)]
        [InlineData("/t=x", 1)]
        public void ThreadSwitchCapsTheUpgradesRunningAtOnce(string argument, int expected)
        {
            Ui.Run(() =>
            {
                using (var form = new UpgradeForm(new[] { argument }))
                {
                    Assert.Equal(expected, (int)Ui.Get(form, "MaxThreads"));
                }
            });
        }

        [Fact]
        public void U2ltsCopyIsRestoredAndItsAbsenceStopsTheUpgrade()
        {
            Ui.Run(() =>
            {
                string current = Path.Combine(TestRoot.Folder, "tspath", "shared", "U2LTS.dll");
                UpgradeForm form = ShowInFolderMode(ReportsFolder(false));
                RunAndWait(form, "buttonUpgradeReports_Click", "Upgrade completed");
                // After an upgrade, the library file in the shared folder has the same content as
                // the copy under UFL.
                Assert.Equal(File.ReadAllText(current), File.ReadAllText(Path.Combine(TestRoot.Folder, "UFL", "U2LTS.dll")));
                form.Close();

                // With the shared file moved away, the upgrade stops at one message naming it,
                // writes nothing to the results, and leaves its button enabled. The finally block
                // restores the file whatever the asserts do.
                File.Move(current, current + ".away");
                try
                {
                    form = ShowInFolderMode(ReportsFolder(false));
                    var messages = new List<string>();
                    Ui.AnswerMessageBox(messages);
                    Ui.Call(form, "buttonUpgradeReports_Click", null, EventArgs.Empty);
                    Assert.Equal("The file " + current + " cannot be accessed.", messages.Single());
                    Assert.Equal("", Results(form));
                    Assert.True(Ui.Find<Button>(form, "buttonUpgradeReports").Enabled);
                    form.Close();
                }
                finally
                {
                    File.Move(current + ".away", current);
                }
            });
        }


        [Fact]
        public void ResultsBoxIsCopiedAndSavedAndBrowseButtonsFillTheFolderBox()
        {
            Ui.Run(() =>
            {
                string folder = ReportsFolder(false);
                UpgradeForm form = ShowInFolderMode(folder, "/s");
                Ui.Find<TextBox>(form, "textboxSearchPattern").Text = "Region";
                Ui.Call(form, "buttonSearchReports_Click", null, EventArgs.Empty);
                RichTextBox box = Ui.Find<RichTextBox>(form, "richtextboxResults");
                // The whole text is selected so that the copy takes all of it; the clipboard is
                // then read in RTF form.
                box.Select(0, box.TextLength);
                Ui.Call(form, "ResultsTextboxContextMenu_Copy_Click", null, EventArgs.Empty);
                Assert.Contains("Search completed", (string)Clipboard.GetData(DataFormats.Rtf));

                // The same save handler runs twice. The extension of the chosen name decides the
                // format: plain text for .txt, and RTF, beginning with {\rtf, for .rtf.
                foreach (string name in new[] { "Results.txt", "Results.rtf" })
                {
                    Ui.AnswerFileDialog("Save As", Path.Combine(folder, name), "Save");
                    Ui.Call(form, "ResultsTextboxContextMenu_Save_Click", null, EventArgs.Empty);
                }
                Assert.Contains("Search completed", File.ReadAllText(Path.Combine(folder, "Results.txt")));
                Assert.StartsWith("{\\rtf", File.ReadAllText(Path.Combine(folder, "Results.rtf")));

                TextBox folderBox = Ui.Find<TextBox>(form, "textboxReportDirectory");
                // The box holds a file path. Browsing for a folder and pressing OK puts that
                // file's folder, Sub, into the box. The file browse then resolves the bare name
                // inside Sub and puts back the full path.
                folderBox.Text = Path.Combine(folder, "Sub", "Customers.rpt");
                Ui.Answer(f => f.Text == "Browse For Folder", f => f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick());
                Ui.Call(form, "buttonReportDirectoryBrowse_Click", null, EventArgs.Empty);
                Assert.Equal(Path.Combine(folder, "Sub"), folderBox.Text);
                Ui.AnswerFileDialog("Open", "Customers.rpt", "Open");
                Ui.Call(form, "buttonReportFilenameBrowse_Click", null, EventArgs.Empty);
                Assert.Equal(Path.Combine(folder, "Sub", "Customers.rpt"), folderBox.Text);
                form.Close();
            });
        }

        [Fact]
        public void SettingsAreSavedOnCloseAndReadAtTheNextStart()
        {
            Ui.Run(() =>
            {
                // Both values are tried, so a true result cannot come from a default, and the
                // second round overwrites the first. Closing saves the settings. The next form is
                // only constructed, not shown, so the saved values must be loaded in its
                // constructor.
                foreach (bool ignoreCase in new[] { true, false })
                {
                    string folder = TestRoot.NewFolder("settings");
                    UpgradeForm form = ShowInFolderMode(folder, "/s");
                    Ui.Find<TextBox>(form, "textboxSearchPattern").Text = "Region " + ignoreCase;
                    Ui.Find<CheckBox>(form, "checkboxIgnoreCase").Checked = ignoreCase;
                    form.Close();
                    using (var next = new UpgradeForm(new string[0]))
                    {
                        Assert.Equal(folder, Ui.Find<TextBox>(next, "textboxReportDirectory").Text);
                        Assert.Equal("Region " + ignoreCase, Ui.Find<TextBox>(next, "textboxSearchPattern").Text);
                        Assert.Equal(ignoreCase, Ui.Find<CheckBox>(next, "checkboxIgnoreCase").Checked);
                    }
                }
            });
        }

        [Fact]
        public void UpgraderXmlFeedsTheStatisticsAndTheLogs()
        {
            string folder = ReportsFolder(true), sales = Path.Combine(folder, "Sales.rpt"), broken = Path.Combine(folder, "Broken (CR).rpt");
            var upgraded = new CrystalReportUpgrader(null, null);
            var failed = new CrystalReportUpgrader(null, null);
            // The upgrader is used directly: it returns true for Sales.rpt and false for the
            // damaged file.
            Assert.True(upgraded.UpgradeCrystalReport(sales, false, 1));
            Assert.False(failed.UpgradeCrystalReport(broken, false, 1));
            var statistics = new CrystalReportsStatistics();
            // Statistics from both upgraders are merged. Only Sales.rpt counts as successful, with
            // its two formula changes, and the damaged file gives one exception entry marked as
            // failing on load, not on save.
            statistics.AddFromXML(upgraded.GetStatisticsAsXML());
            statistics.AddFromXML(failed.GetStatisticsAsXML());
            Assert.Equal(new[] { sales }, statistics.SuccessfulReportFilenames);
            Assert.Equal(2, statistics.FormulaChangeEntries.Count(e => e.ReportFilename == sales));
            CrystalReportsStatisticsExceptionEntry error = statistics.ExceptionEntries.Single();
            Assert.True(error.LoadingReport && !error.SavingReport && error.ReportFilename == broken);

            Ui.Run(() =>
            {
                var box = new RichTextBox();
                var cached = new CachedLog(box, false);
                var broadcaster = new LogBroadcaster(false, cached);
                broadcaster.AppendFromXML(upgraded.GetLogAsXML());
                broadcaster.AppendFromXML(failed.GetLogAsXML());
                // Flushing with false shows the damaged file's path but not the successful
                // report's. After a flush with true and a fresh append, the successful report's
                // path appears too.
                cached.FlushCache(false);
                Assert.DoesNotContain(sales, box.Text);
                Assert.Contains(broken, box.Text);
                cached.FlushCache(true);
                broadcaster.AppendFromXML(upgraded.GetLogAsXML());
                cached.FlushCache(true);
                Assert.Contains(sales, box.Text);
            });
        }
    }
}
