using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sage.ApplicationServices.UI;
using Sage.Business.CRE;
using Sage.Business.Reporting;
using Sage.Business.Security;
using Sage.CRE300.Accounting;
using Sage.CRE300.Accounting.Domain;
using Sage.CRE300.AcctgInfrastructure.Repositories;
using Sage.CRE300.AccountingCore.Entities;
using Sage.Data.CRE;
using Sage.Messaging;
using Sage.STO.Core.Proxy;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Reporting.Proxy;
using Sage.STO.Core.Utilities;
using Sage.Configuration;
using Sage.GoldInterop;

namespace UpgradeCrystalReports
{
    public partial class UpgradeForm : Form
    {
        private CrystalReportsStatistics _statistics;
        private RichTextBoxLog _log;
        private System.Windows.Forms.Timer uiUpdateTimer;
        private bool _bOldOverwriteReportFiles;
        private Cursor _cursorOld;
        private List<Task<bool>> _taskList;
        private List<Func<bool>> _toBeScheduledList;
        private int _nNumberErrors;
        private CachedLog _logCached;
        private TextFileLog _logReportUpgradeLog;
        private LogBroadcaster _logBroadcaster;
        private readonly int MaxThreads;
        private string _strPathLoc1 = "";
        private string _strPathLoc2 = "";
        private string _strPathLoc3 = "";

        /// <summary>
        /// Design type value indicating a Crystal Reports design
        /// </summary>
        private const int CrystalDesignType = 2;

        /// <summary>
        /// Constructor; initializes the form
        /// </summary>
        public UpgradeForm(string[] commandLine)
        {
            InitializeComponent();
            SetUpContextMenuItems();
            SetTooltips();
            _log = new RichTextBoxLog(richtextboxResults, false);

            // ParseCommandLine always assigns MaxThreads, because it is the only place the
            // readonly field can be set outside an initializer. When it returns true (silent
            // upgrade or usage shown), the registry settings and the default folder are skipped.
            if (ParseCommandLine(commandLine, out MaxThreads) == false)
            {
                GetRegistrySettings();

                //  If report directory has not been saved in the registry, use 
                //  reports folder from Paths.cfg.
                if (ReportDirectory == "")
                {
                    // The Paths.cfg reports folder is used only when it exists, so a stale setting
                    // leaves the box empty instead of pointing at a missing folder.
                    ReportDirectory = Sage.Configuration.Paths.AccountingPaths.ReportsFolder;
                    if ((String.IsNullOrEmpty(ReportDirectory) == false) && (Directory.Exists(ReportDirectory) == false))
                        ReportDirectory = "";

                }
            }

            uiUpdateTimer = null;
        }

        /// <summary>
        /// Parse the command line arguments
        /// </summary>
        private bool ParseCommandLine(string[] commandLine, out int max)
        {
            //  We default to normal search/upgrade
            EnableAdvancedFeatures = commandLine.Contains("/a");
            EnableCheckReports = commandLine.Contains("/c");
            EnableSearching = commandLine.Contains("/s");
            // The default task cap is twice the core count, so 4 cores allow 8 concurrent
            // upgrades. A /t= switch overrides it.
            max = Environment.ProcessorCount*2;

            foreach (string arg in commandLine)
            {
                // The value after /t= is clamped to the range 1..99. For example, /t=8 gives 8,
                // /t=0 gives 1, /t=150 gives 99, and text that does not parse leaves max at 0 and
                // so gives 1. Only the first /t= argument is honoured.
                int index = arg.IndexOf("/t=", StringComparison.OrdinalIgnoreCase);
                if (index >= 0)
                {
                    int space = arg.Substring(index + 3).IndexOf(' ');
                    if (space < 0) space = arg.Length - 3;
                    // TryParse writes 0 to max when it fails, and the clamp below then raises that
                    // to 1.
                    if (space > 0) int.TryParse(arg.Substring(index + 3, space), out max);
                    if (max <= 0)
                        max = 1;
                    else if (max <= 99)
                        break;
                    else
                        max = 99;
                    break;
                }
            }

            //  If we are called with the /u switch, we do a "silent upgrade"
            if ((SilentUpgrade = (commandLine.Where(p => p.StartsWith("/u")).Count() != 0)) == true)
            {
                // The switch text and the path are joined with no space, so /u"C:\Reports" becomes
                // C:\Reports once the surrounding quotes are trimmed. Only the first /u argument
                // is used.
                string strPath = commandLine.Where(p => p.StartsWith("/u")).First().Substring(2).TrimStart(new[]{'"'});

                ReportDirectory = strPath.TrimEnd(new[] { '"' });

                //  If no path provided, display usage
                if (String.IsNullOrEmpty(ReportDirectory))
                {
                    using (var form = new UsageForm())
                        form.ShowDialog();
                    //  And just exit
                    Close();
                    // Returning true keeps the constructor from loading registry settings into a
                    // form that is already closing.
                    return true;
                }

                // A silent upgrade starts straight from the constructor, before the form is shown.
                // The form is made invisible, and it closes itself when the UpgradeCompleted event
                // fires.
                StartSilentUpgradeCrystalReports();
                return true;
            }

            //  Command line has /? - display usage text and exit
            if (commandLine.Contains("/?"))
            {
                using (var form = new UsageForm())
                    form.ShowDialog();
                //  And just exit
                Close();
                return true;
            }

            //  Normal search / upgrade
            return false;
        }

        /// <summary>
        /// Gets report filenames from specified report directory
        /// </summary>
        /// <returns>List of report filenames</returns>
        private List<string> GetReportFilenames()
        {
            // FilenameSpecified is true only when the text box names an existing file. A folder
            // path, or a path that does not exist, goes to Directory.GetFiles, which throws for a
            // missing folder.
            string[] arrFilenames;
            if (FilenameSpecified)
                arrFilenames = new[] { ReportDirectory };
            else
                arrFilenames = Directory.GetFiles(ReportDirectory, "*",
                    UpgradeReportsInSubdirectories ?
                    SearchOption.AllDirectories : SearchOption.TopDirectoryOnly);
            List<string> listReportFilenames = new List<string>();
            foreach (string strFilename in arrFilenames)
            {
                // Only .rpt, .crs and .crx files are kept, compared case-insensitively; every
                // other file in the folder is ignored.
                if (strFilename.ToLower().EndsWith(".rpt") ||
                        strFilename.ToLower().EndsWith(".crs") ||
                        strFilename.ToLower().EndsWith(".crx"))
                    listReportFilenames.Add(strFilename);
            }

            return listReportFilenames;
        }

        /// <summary>
        /// Gets the correct Report File Location
        /// </summary>
        private void GetReportFileLocation()
        {
            // The location stays empty when no RPT entry exists. The company-folder upgrade treats
            // empty as "search the company folder first".
            ReportFileLocation = string.Empty;
            FileOpenerUtility fou = new FileOpenerUtility(CompanyDataFolder, UserName, Password);
            
            Int16 CTLFile = fou.OpenDataFile("ts", "ctl");
            CTLRepository repoCTL = new CTLRepository();
            repoCTL.OpenSession(CompanyDataFolder, CTLFile);
            List<IControlFileLocations> controlfilelocationslist = repoCTL.GetFileLocations().ToList();
            foreach (IControlFileLocations location in controlfilelocationslist)
            {
                // The first entry whose abbreviation is RPT, in any case, wins.
                if (location.FileAbbreviation.ToUpper().Equals("RPT"))
                {
                    ReportFileLocation = location.DataPath;
                    break;
                }
            }
            fou.CloseDataFile(CTLFile);            
        }
        
        /// <summary>
        /// Searches reports
        /// </summary>
        private void SearchCrystalReports()
        {
            try
            {
                _log.ClearLog();
                if (FilenameSpecified == true)
                    _log.WriteLine(String.Format("Searching report '{0}' for '{1}' pattern...",
                        ReportDirectory, SearchPattern), true, System.Drawing.Color.Black);
                else
                    _log.WriteLine(String.Format("Searching reports in '{0}'{1} for '{2}' pattern...",
                        ReportDirectory, UpgradeReportsInSubdirectories ? " and subfolders" : "", SearchPattern),
                        true, System.Drawing.Color.Black);

                List<string> listReportFilenames = GetReportFilenames();

                int nReportNum = 0;
                int nReportsWithMatch = 0;
                int nNumberMatches = 0;
                foreach (string strReportFilename in listReportFilenames)
                {
                    // The percentage is computed from files already searched. File 3 of 8 shows
                    // 25.0%, because 2 of 8 are done.
                    string strStatus = String.Format("Searching file {0} of {1} ({2:0.0%}):  {3}...",
                        nReportNum + 1, listReportFilenames.Count, (float)nReportNum / listReportFilenames.Count,
                        strReportFilename);
                    StatusText = strStatus;
                    // A new searcher is created for each file and writes its matches straight to
                    // the results log.
                    CrystalReportSearcher searcher = new CrystalReportSearcher(_log);
                    int nNumberMatchesInReport = searcher.SearchCrystalReport(strReportFilename, 
                        SearchPattern, IgnoreCase);
                    // The report count only includes files with at least one match, while the
                    // match count sums every match found.
                    if (nNumberMatchesInReport > 0)
                    {
                        nReportsWithMatch++;
                        nNumberMatches += nNumberMatchesInReport;
                    }
                    nReportNum++;
                }
                StatusText = "";

                _log.WriteLine(String.Format("Search completed; {0} items found containing search pattern " +
                    "in {1} reports.", nNumberMatches, nReportsWithMatch));
            }
            catch (Exception e)
            {
                _log.WriteLine(String.Format("Exception error encountered:  '{0}'",
                    e.Message), true, System.Drawing.Color.Red);
            }
        }

        /// <summary>
        /// Start Check Crystal Reports - Setup variables and then upgrade the reports, 
        /// upon completion (ie. call the finish method)
        /// </summary>
        private void StartCheckCrystalReports()
        {
            _log.ClearLog();
            if (FilenameSpecified == true)
                _log.WriteLine(String.Format("Checking report '{0}'...",
                    ReportDirectory), true, System.Drawing.Color.Black);
            else
                _log.WriteLine(String.Format("Checking reports in '{0}'{1}...",
                    ReportDirectory, UpgradeReportsInSubdirectories ? " and subfolders" : ""), 
                    true, System.Drawing.Color.Black);
            // A check upgrades every file without saving. The user's overwrite setting is stored
            // here and restored in FinishCheckCrystalReports.
            _bOldOverwriteReportFiles = OverwriteReportFiles;
            OverwriteReportFiles = false;
            _log.SilentMode = true;
            buttonCheckReports.Enabled = false;
            // This subscription is one-shot, because OnTick clears the event after firing it.
            UpgradeCompleted += new UpgradeCompletedEventHandler(FinishCheckCrystalReports);
            // Each file is tried 5 times, and the preamble and successes are shown, but the final
            // successful count is not, since the finish handler prints its own totals.
            try
            {
                UpgradeCrystalReports(GetReportFilenames(), 5, true, true, false);
            }
            catch (Exception exc)
            {
                // A folder that cannot be read ends the check before it starts: the settings
                // changed above are put back.
                UpgradeCompleted = null;
                OverwriteReportFiles = _bOldOverwriteReportFiles;
                _log.SilentMode = false;
                buttonCheckReports.Enabled = true;
                MessageBox.Show(string.Format("You cannot run the Upgrade Crystal Reports tool at this time. Correct the following problem and then run this tool again. \n\n{0}",
                        exc.Message), this.Text);
            }
        }

        /// <summary>
        /// Called as an event when a check and upgrade but no save has completed
        /// </summary>
        private void FinishCheckCrystalReports()
        {
            // The overwrite setting and the log mode are restored first, so the report below is
            // written in normal (non-silent) mode.
            OverwriteReportFiles = _bOldOverwriteReportFiles;
            _log.SilentMode = false;
            buttonCheckReports.Enabled = true;
            StatusText = "Generating data for successful reports...";
            _log.WriteLine("");

            // Generate the "Reports that successfully load and save" output
            _log.WriteLine("Reports that successfully load and save:", true, System.Drawing.Color.Black);
            _log.IndentLevel++;
            foreach (string strReportFilename in _statistics.SuccessfulReportFilenames)
            {
                // Formula changes are counted per file. A report with 3 matching entries is listed
                // as "requires 3 formula fixes".
                int nNumberFormulaChanges = _statistics.FormulaChangeEntries.
                    Where(p => p.ReportFilename == strReportFilename).Count();
                if (nNumberFormulaChanges == 0)
                    _log.WriteLine(String.Format("'{0}'", strReportFilename), false, System.Drawing.Color.Green);
                else
                    _log.WriteLine(String.Format("'{0}' requires {1} formula fix{2}", strReportFilename,
                        nNumberFormulaChanges, nNumberFormulaChanges > 1 ? "es" : ""),
                        true, System.Drawing.Color.Green);
            }
            _log.IndentLevel--;

            _log.WriteLine(String.Format("Total:  {0}", _statistics.SuccessfulReportFilenames.Count),
                true, System.Drawing.Color.Black);

            _log.WriteLine(String.Format("Number reports requiring formula fixes:  {0}", _statistics.
                FormulaChangeEntries.Select(p => p.ReportFilename).Distinct().Count()), true, 
                System.Drawing.Color.Black);

            // Generate the "Reports that failed to load and have '(CR)' in filename" output
            StatusText = "Generating data for (CR) reports that failed to load...";
            _log.WriteLine("");
            _log.WriteLine("Reports that failed to load and have '(CR)' in filename:",
                true, System.Drawing.Color.Black);
            // This query is lazy. It is enumerated once for the list and again by Count(), and
            // both passes see the same statistics, because the run has finished.
            IEnumerable<string> filenames = _statistics.ExceptionEntries.
                Where(p => p.LoadingReport && p.ReportFilename.Contains("(CR)")).
                OrderBy(p => p.ReportFilename).Select(p => p.ReportFilename);
            _log.IndentLevel++;
            foreach (string strReportFilename in filenames)
            {
                _log.WriteLine(String.Format("'{0}'", strReportFilename), false, System.Drawing.Color.Red);
            }
            _log.IndentLevel--;
            _log.WriteLine(String.Format("Total:  {0}", filenames.Count()), true, System.Drawing.Color.Black);

            // Generate the "Reports that failed to save" output
            StatusText = "Generating data for reports that failed to save...";
            _log.WriteLine("");
            _log.WriteLine("Reports that failed to save:", true, System.Drawing.Color.Black);
            IOrderedEnumerable<CrystalReportsStatisticsExceptionEntry> entries = 
                _statistics.ExceptionEntries.Where(p => p.SavingReport).
                OrderBy(p => p.ReportFilename);
            _log.IndentLevel++;
            foreach (CrystalReportsStatisticsExceptionEntry entry in entries)
            {
                _log.WriteLine(String.Format("'{0}':  {1}", entry.ReportFilename,
                    entry.RawExceptionMessage), false, System.Drawing.Color.Red);
            }
            _log.IndentLevel--;
            _log.WriteLine(String.Format("Total:  {0}", entries.Count()), true, System.Drawing.Color.Black);

            // Generate the "Reports that encountered internal error" output
            StatusText = "Generating data for reports with internal error...";
            _log.WriteLine("");
            _log.WriteLine("Reports that encountered internal error:", true, System.Drawing.Color.Black);
            // Entries flagged as neither loading nor saving are the ones shown as internal errors.
            entries = _statistics.ExceptionEntries.Where(p => !p.LoadingReport && !p.SavingReport).
                OrderBy(p => p.ReportFilename);
            _log.IndentLevel++;
            foreach (CrystalReportsStatisticsExceptionEntry entry in entries)
            {
                _log.WriteLine(String.Format("'{0}':  {1}", entry.ReportFilename,
                    entry.RawExceptionMessage), false, System.Drawing.Color.Red);
            }
            _log.IndentLevel--;
            _log.WriteLine(String.Format("Total:  {0}", entries.Count()), true, System.Drawing.Color.Black);

            StatusText = "Generating total report data...";
            _log.WriteLine("");
            // A file that failed to load is not counted here, so the total covers only reports
            // that were opened.
            _log.WriteLine(String.Format("Total number Crystal Reports (successfully processed + " +
                "loaded but encountered an error):  {0}",
                _statistics.SuccessfulReportFilenames.Count +
                _statistics.ExceptionEntries.Where(p => !p.LoadingReport).Count()), true,
                System.Drawing.Color.Black);
        }

        /// <summary>
        /// Start upgrade Crystal Reports - Setup variables and then upgrade the reports, 
        /// upon completion (ie. call the finish method)
        /// </summary>
        private void StartSilentUpgradeCrystalReports()
        {
            OverwriteReportFiles = true;
            _log.SilentMode = false;
            this.Opacity = 0.0;                       //  No, we don't want to see the form
            UpgradeCompleted += new UpgradeCompletedEventHandler(FinishSilentUpgradeCrystalReports);
            try
            {
                UpgradeCrystalReports(GetReportFilenames(), 5, true, true, false);
            }
            catch (Exception exc)
            {
                // A folder that cannot be read ends the silent run, as a finished one does.
                MessageBox.Show(string.Format("You cannot run the Upgrade Crystal Reports tool at this time. Correct the following problem and then run this tool again. \n\n{0}",
                        exc.Message), this.Text);
                Close();
            }
        }

        /// <summary>
        /// Called as an event when a silent upgrade has completed
        /// </summary>
        private void FinishSilentUpgradeCrystalReports()
        {
            Close();
        }
        
        private bool UpgradeEnvironmentInitialized { get; set; }

        /// <summary>
        /// The old file is deleted first and then created with CreateNew. If anything holds the
        /// file open, the delete or the create throws, and the user sees a message instead of a
        /// partially written file.
        /// </summary>
        private bool ReplaceFile(string strFilename, byte[] baData)
        {
            try
            {
                if (File.Exists(strFilename) == true)
                    File.Delete(strFilename);
                using (FileStream fw = new FileStream(strFilename, FileMode.CreateNew))
                using (BinaryWriter bw = new BinaryWriter(fw))
                    bw.Write(baData);
            }
            catch (Exception e)
            {
                MessageBox.Show(String.Format(Properties.Resources.CouldNotReplaceErrorMessageFormat, strFilename, e.Message));
                return false;
            }
            return true;
        }

        private string GetFull_U2LTS_DLL_Filename()
        {
            string strWow6432 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            string strWow6432Folder = Path.Combine(strWow6432, Properties.Resources.UFLSubdirectory);
            return Path.Combine(strWow6432Folder, Properties.Resources.U2LTS_DLL_Filename);
        }

        private string GetFullCurrentVersion_U2LTS_DLL_Filename()
        {

            string strCommonFolder = Sage.Configuration.Paths.SharedFolder;

            return Path.Combine(strCommonFolder, Properties.Resources.U2LTS_DLL_Filename);
        }

        /// <summary>
        /// The shared-folder copy is the only source used to restore the real DLL afterwards.
        /// Refusing to start without it avoids leaving the version 13 DLL in place with nothing to
        /// put back.
        /// </summary>
        private bool EnsureCurrentVersion_U2LTS_DLL_Exists()
        {
            string strCUR_U2LTS_DLL_Filename = GetFullCurrentVersion_U2LTS_DLL_Filename();
            if (File.Exists(strCUR_U2LTS_DLL_Filename) == false)
            {
                MessageBox.Show(String.Format(Properties.Resources.FileNotAccessibleErrorMessageFormat, strCUR_U2LTS_DLL_Filename));
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// The version 13 DLL comes from embedded resources and overwrites the one in the UFL
        /// folder under Program Files (x86).
        /// </summary>
        private bool ActivateVersion13_U2LTS_DLL()
        {
            //  First, make sure that the REAL version of U2LTS.DLL exists
            if (EnsureCurrentVersion_U2LTS_DLL_Exists() == false) return false;

            string strU2LTS_DLL_Filename = GetFull_U2LTS_DLL_Filename();
            return ReplaceFile(strU2LTS_DLL_Filename, Properties.Resources.Version13_U2LTS_DLL);
        }

        /// <summary>
        /// The whole file is read into memory before the target is replaced, because ReplaceFile
        /// takes bytes rather than a source path.
        /// </summary>
        private bool ActivateCurrentVersion_U2LTS_DLL()
        {
            //  Read the REAL version of U2LTS.DLL
            string strCUR_U2LTS_DLL_Filename = GetFullCurrentVersion_U2LTS_DLL_Filename();

            byte[] ba = null;
            try
            {
                using (FileStream fw = new FileStream(strCUR_U2LTS_DLL_Filename, FileMode.Open, FileAccess.Read))
                using (BinaryReader br = new BinaryReader(fw))
                    ba = br.ReadBytes((int)fw.Length);
            }
            catch (Exception)
            {
                MessageBox.Show(String.Format(Properties.Resources.FileNotAccessibleErrorMessageFormat, strCUR_U2LTS_DLL_Filename));
                return false;
            }

            string strU2LTS_DLL_Filename = GetFull_U2LTS_DLL_Filename();
            return ReplaceFile(strU2LTS_DLL_Filename, ba);
        }

        /// <summary>
        /// Turns on version 13 of the RBO maps
        /// </summary>
        private bool InitializeUpgradeEnvironment()
        {
            // The flag makes these calls idempotent, so repeated runs swap the DLL only once. It
            // is also why the cleanup in Dispose does nothing when no upgrade was started.
            if (UpgradeEnvironmentInitialized == false)
            {
                if (ActivateVersion13_U2LTS_DLL() == false)
                    return false;
                UpgradeEnvironmentInitialized = true;
            }
            return true;
        }

        /// <summary>
        /// Turns off version 13 of the RBO maps
        /// </summary>
        private bool CleanUpUpgradeEnvironment()
        {
            // The flag is cleared only when the restore succeeds, so a failed restore is retried
            // by the next cleanup call, including the one in Dispose.
            if (UpgradeEnvironmentInitialized == true)
            {
                if (ActivateCurrentVersion_U2LTS_DLL() == false)
                    return false;
                UpgradeEnvironmentInitialized = false;
            }
            return true;
        }

        /// <summary>
        /// Upgrades Crystal Reports
        /// </summary>
        /// <remarks>
        /// This method is non-blocking; the UpgradeCompleted event is fired when completed
        /// </remarks>
        private void UpgradeCrystalReports(List<string> listReportFilenames, int nNumberTries, bool bDisplayPreamble, bool bDisplaySuccesses, 
            bool bDisplayFinalSuccessfulCount)
        {
            // Put the version 13 U2LTS.DLL in place
            if (InitializeUpgradeEnvironment() == false)
            {
                // Nothing is processed, but the completion handlers still run, so a silent run
                // closes and a check puts its settings back.
                _statistics = new CrystalReportsStatistics();
                if (UpgradeCompleted != null)
                {
                    UpgradeCompleted();
                    UpgradeCompleted = null;
                }
                return;
            }

            _cursorOld = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            Application.DoEvents();
            DisplaySuccesses = bDisplaySuccesses;
            DisplayFinalSuccessfulCount = bDisplayFinalSuccessfulCount;
            buttonUpgradeReports.Enabled = false;
            _nNumberErrors = 0;
            try
            {
                _logCached = new CachedLog(richtextboxResults, _log.SilentMode);
                _logReportUpgradeLog = Logging.GetCrystalReportsUpgradeLog(_log.SilentMode);
                _logBroadcaster = new LogBroadcaster(_log.SilentMode, _logCached, _logReportUpgradeLog);
                if (bDisplayPreamble == true)
                {
                    _logCached.ClearLog();
                    if (FilenameSpecified == true)
                        _logBroadcaster.WriteLine(String.Format("Upgrading report '{0}'...",
                            ReportDirectory), true, System.Drawing.Color.Black);
                    else
                        _logBroadcaster.WriteLine(String.Format("Upgrading reports in '{0}'{1}...",
                            ReportDirectory, UpgradeReportsInSubdirectories ? " and subfolders" : ""),
                            true, System.Drawing.Color.Black);
                }
                _taskList = new List<Task<bool>>();
                _toBeScheduledList = new List<Func<bool>>();

                // Create a new statistics object
                _statistics = new CrystalReportsStatistics();

                ProxyReportFactory factory = new ProxyReportFactory();

                // The remaining count shown before the first tick is simply the number of files
                // queued.
                SetRemaining(listReportFilenames.Count);
                foreach (string strInner in listReportFilenames)
                {
                    // The loop variable is copied into a local, because in C# before version 5 a
                    // foreach variable is shared across iterations. Without the copy, every queued
                    // delegate would see the last filename.
                    string strInnerReportFilename = strInner;
                    // Work is only queued here, not started. OnTick starts at most MaxThreads of
                    // these delegates at a time, each on a thread-pool task.
                    _toBeScheduledList.Add(delegate
                    {
                        // Each upgrade gets its own ProxyManager, and so its own helper process,
                        // which is shut down when the using block ends.
                        using (ProxyManager pm = new ProxyManager())
                        {

                            ICrystalReportUpgrader reportUpgrader = factory.CreateCrystalReportUpgrader(pm);

                            // If the helper process cannot be started, the file is counted as an
                            // error, with no statistics or log entries.
                            if (!pm.EnsureProxyRunning()) // error handling
                            {
                                lock (_lock) _nNumberErrors++;
                                return false;
                            }

                            bool bUpgraded = reportUpgrader.UpgradeCrystalReport(strInnerReportFilename,
                                OverwriteReportFiles, nNumberTries);
                            // This runs on a worker thread, so the statistics and broadcaster
                            // objects are written by up to MaxThreads tasks at once.
                            _statistics.AddFromXML(reportUpgrader.GetStatisticsAsXML());
                            _logBroadcaster.AppendFromXML(reportUpgrader.GetLogAsXML());
                            // The error count is shared by all running tasks, so the increment is
                            // taken under the lock to avoid lost updates.
                            if (!bUpgraded) lock (_lock) _nNumberErrors++;
                            return bUpgraded;
                        } // Shut down the proxy since we are done.
                    });
                }
                // The timer, not the caller, drives the whole run. With 1000 ms ticks, new tasks
                // start at most once a second, and completed ones are also reaped at that rate.
                uiUpdateTimer = new Timer();
                uiUpdateTimer.Tick += OnTick;
                uiUpdateTimer.Interval = 1000;
                uiUpdateTimer.Start();
            }
            catch (Exception e)
            {
                _log.WriteLine(String.Format("Exception error encountered:  '{0}'",
                    e.Message), true, System.Drawing.Color.Red);
                buttonUpgradeReports.Enabled = true;
            }
        }
        private static readonly object _lock = new object();

        /// <summary>
        /// Called on each timer tick; schedules pending upgrades and reports progress
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            // A tick can arrive after the form has closed, for example after a silent upgrade's
            // completion handler called Close. In that case nothing is touched.
            if (IsDisposed) return;
            // The lists are set to null when a run finishes. The next tick then lands here and
            // stops the timer, which is never stopped in the completion branch.
            if (_taskList == null || _toBeScheduledList == null)
            {
                uiUpdateTimer.Enabled = false;
                return;
            }
            // The number of running tasks is kept at or below MaxThreads. Queued work is taken
            // from the front, so files start in list order.
            while (_taskList.Count < MaxThreads && _toBeScheduledList.Count > 0)
            {
               _taskList.Add(Task.Factory.StartNew(_toBeScheduledList[0]));
                _toBeScheduledList.RemoveAt(0);
            }
            bool done = true;
            // Only one completed task is removed per foreach pass, because removing from a List
            // while enumerating it would throw. The scan restarts until a pass finds nothing to
            // remove. Tasks removed here free slots only on the next tick.
            while (_taskList.Count > 0 && done)
            {
                done = false;
                foreach (Task<bool> task in _taskList)
                    if (task.IsCompleted)
                    {
                        // A task that threw is counted as an error, and its message is logged.
                        if (task.IsFaulted)
                        {
                            lock (_lock) _nNumberErrors++;
                            _logBroadcaster.WriteLine(String.Format("Exception error encountered:  '{0}'",
                                task.Exception.InnerException.Message), true, System.Drawing.Color.Red);
                        }
                        _taskList.Remove(task);
                        done = true;
                        task.Dispose();
                        break;
                    }
            }
            SetRemaining(_taskList.Count + _toBeScheduledList.Count);

            // Completion means nothing is queued and nothing is running. An empty file list
            // reaches this state on the first tick and reports success with no errors.
            if (_taskList.Count + _toBeScheduledList.Count == 0)
            {
                // All done
                if (_nNumberErrors == 0)
                {
                    string strWrapUp = "";
                    if (DisplayFinalSuccessfulCount == true)
                        strWrapUp = String.Format(" for {0}", _statistics.SuccessfulReportFilenames.Count().ToString() + " reports");
                    _logBroadcaster.WriteLine("Upgrade completed successfully" + strWrapUp + ".");
                }
                else
                {
                    if (DisplayFinalSuccessfulCount == true)
                    {
                        _logBroadcaster.WriteLine("Upgrade completed:");
                        _logBroadcaster.WriteLine("Successful upgrades:  " + _statistics.SuccessfulReportFilenames.Count().ToString());
                        _logBroadcaster.WriteLine("Failures:  " + _nNumberErrors.ToString());
                        _logBroadcaster.WriteLine("Please see log for complete details.");

                    }
                    else
                    {
                        _logBroadcaster.WriteLine(String.Format("Upgrade completed with {0} error{1}.",
                            _nNumberErrors, _nNumberErrors > 1 ? "s" : ""));
                    }
                }

                // The upgrade log file is closed only after the summary lines have been written to
                // it.
                _logReportUpgradeLog.Close();
                buttonUpgradeReports.Enabled = true;
                // Clearing the lists marks the run as finished for later ticks; see the null check
                // at the top of OnTick.
                _taskList = null;
                _toBeScheduledList = null;
                // Clean up the upgrade environment (copy the current version of U2LTS.DLL back over the version 13 one)
                CleanUpUpgradeEnvironment();

                // Fire UpgradeComplete Event
                if (UpgradeCompleted != null)
                {
                    UpgradeCompleted();
                    UpgradeCompleted = null;
                }

                if (_cursorOld != null)
                    Cursor.Current = _cursorOld;

                StatusText = "Ready.";
            }

            // The cached log is flushed on every tick, so output appears about once a second.
            // After completion, this also writes the summary lines added above.
            if (!IsDisposed)
                _logCached.FlushCache(DisplaySuccesses);
        }

        private void SetRemaining(int remaining)
        {
            lock (labelStatus.Text)
            {
                StatusText = remaining + " Remaining.";
                labelStatus.Update();
            }
        }        

        /// <summary>
        /// Sets up the context menu items
        /// </summary>
        private void SetUpContextMenuItems()
        {
            ResultsTextboxContextMenuStrip = new ContextMenuStrip();
            ToolStripMenuItem menuItemCopy = new ToolStripMenuItem();
            menuItemCopy.Name = "Copy Menu Items";
            menuItemCopy.Text = "&Copy";
            menuItemCopy.Click += new EventHandler(ResultsTextboxContextMenu_Copy_Click);
            ResultsTextboxContextMenuStrip.Items.Add(menuItemCopy);

            ToolStripMenuItem menuItemSaveAsToolStripMenuItem = new ToolStripMenuItem();
            menuItemSaveAsToolStripMenuItem.Name = "Save Menu Items";
            menuItemSaveAsToolStripMenuItem.Text = "&Save contents to file...";
            menuItemSaveAsToolStripMenuItem.Click += new EventHandler(ResultsTextboxContextMenu_Save_Click);
            ResultsTextboxContextMenuStrip.Items.Add(menuItemSaveAsToolStripMenuItem);

            //  Attach to textbox
            richtextboxResults.ContextMenuStrip = ResultsTextboxContextMenuStrip;
        }

        /// <summary>
        /// Sets up the tooltips
        /// </summary>
        private void SetTooltips()
        {
            tooltipReportFilenameBrowse.SetToolTip(buttonReportFilenameBrowse, "Select file");
            tooltipReportDirectoryBrowse.SetToolTip(buttonReportDirectoryBrowse, "Select folder");
        }

        /// <summary>
        /// Settings for these options are saved in the registry when the form closes. The values are then retrieved 
        /// when the form is next opened.  
        /// </summary>
        private const string _strReportDirectorySettingName = "ReportDirectory";
        private const string _strSearchPatternSettingName = "SearchPattern";
        private const string _strIgnoreCaseSettingName = "IgnoreCase";

        /// <summary>
        /// Saves registry settings
        /// </summary>
        private void SaveRegistrySettings()
        {
            RegistryExtensions.SetValue(_strReportDirectorySettingName, ReportDirectory);
            RegistryExtensions.SetValue(_strSearchPatternSettingName, SearchPattern);
            // IgnoreCase is stored as the text True or False, matching the comparison in
            // GetRegistrySettings.
            RegistryExtensions.SetValue(_strIgnoreCaseSettingName, IgnoreCase ? "True":"False");
        }

        /// <summary>
        /// Gets registry settings
        /// </summary>
        private void GetRegistrySettings()
        {
            // Missing values are not handled here, and IgnoreCase is true only for the exact text
            // True in any case.
            ReportDirectory = RegistryExtensions.GetValue(_strReportDirectorySettingName);
            SearchPattern = RegistryExtensions.GetValue(_strSearchPatternSettingName);
            IgnoreCase = RegistryExtensions.GetValue(_strIgnoreCaseSettingName).
                Equals("True", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Handles the help button click event
        /// </summary>
        private void buttonHelp1_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(Sage.Configuration.Paths.ResolveUrl("tspath://help/upgrade_Crystal_Reports.htm"));
            }
            catch { }
        }

        /// <summary>
        /// Handles the form load event
        /// </summary>
        private void UpgradeForm_Load(object sender, EventArgs e)
        {
            if (!SilentUpgrade)
            {
                // Every run except a silent upgrade starts with the mode dialog. Cancelling it
                // closes the form and exits the application.
                SelectModeForm selectModeForm = new SelectModeForm();

                if (selectModeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Mode = selectModeForm.Mode;

                    if (Mode == SelectModeForm.ModeOfOperation.CompanyFolderMode)
                    {
                        if (LogInAndSelectDataFolder())
                            EnableCompanyFolderMode();
                        else
                        {
                            this.Close();
                            Application.Exit();
                        }
                    }
                    else
                    {
                        //  Reduce height of form
                        tlpCompanyFolderPanel.Visible = false;
                        tlpCompanyFolderVerbiagePanel.Visible = false;

                        // Rows 10 to 13 hold the company-folder controls. They are set to zero
                        // height so the form shrinks in file/folder mode.
                        tlpMain.RowStyles[10] = new RowStyle(SizeType.Absolute, 0);             // Spacer row
                        tlpMain.RowStyles[11] = new RowStyle(SizeType.Absolute, 0);             // Company folder verbiage row
                        tlpMain.RowStyles[12] = new RowStyle(SizeType.Absolute, 0);             // Spacer row
                        tlpMain.RowStyles[13] = new RowStyle(SizeType.Absolute, 0);             // Company folder row
                    }
                }
                else
                {
                    this.Close();
                    Application.Exit();
                }
            }
        }

        /// <summary>
        /// Verifies that user has Application Administrator security rights
        /// </summary>
        /// <remarks>
        /// You need Application Administrator security rights to run the tool
        /// </remarks>
        private bool IsApplicationAdministrator()
        {
            string msgUserIdentifier = SecurityServices.CurrentUserIdentifier();

            // When security is disabled, every user passes this check.
            return (IsSecurityEnabled == false) || 
                SecurityServices.UserIsRoleMember(msgUserIdentifier, "Application Administrator");
        }

        /// <summary>
        /// Used to adjust the UI appropriately when in Company Folder mode
        /// </summary>
        private void EnableCompanyFolderMode()
        {
            textboxCompanyName.Text = CompanyFolderName;

            // Hide rows but not completely out of existence, they still add a few pixels even at 0
            tlpMain.RowStyles[0] = new RowStyle(SizeType.Absolute, 0);             // Top margin row
            tlpMain.RowStyles[1] = new RowStyle(SizeType.Absolute, 0);             // Top row
            tlpMain.RowStyles[2] = new RowStyle(SizeType.Absolute, 0);             // Spacer row
            tlpMain.RowStyles[3] = new RowStyle(SizeType.Absolute, 0);             // 2nd row
            tlpMain.RowStyles[4] = new RowStyle(SizeType.Absolute, 0);             // Spacer row
            tlpMain.RowStyles[5] = new RowStyle(SizeType.Absolute, 0);             // 3rd row
            tlpMain.RowStyles[14] = new RowStyle(SizeType.Absolute, 10);           // Just put back in a minimal row so things don't look weird

            tlpReportFolderVerbiagePanel.Visible = false;
            tlpReportDirectoryPanel.Visible = false;

            tlpOptionsPanel1.Visible = false;

            // Company-folder mode always hides overwrite, check and search, whatever switches were
            // on the command line.
            EnableAdvancedFeatures = false;
            EnableCheckReports = false;
            EnableSearching = false;

        }

        /// <summary>
        /// Sign onto iTS and select a company, fires login dialog
        /// </summary>
        private bool LogInAndSelectDataFolder()
        {

            bool bLoginSuccess = false;

            try
            {

                EnterpriseMessageBoard mb = new EnterpriseMessageBoard();

                // First see if security is enabled.
                MessageTypeDescriptor messageToSend = new MessageTypeDescriptor(EnterpriseMessageIds.SECURITY_ISENABLED);
                EnterpriseMessageResponse response = new EnterpriseMessageResponse(mb.SendMessage(messageToSend, null));

                // The reply is compared with the exact text "true". Any other reply is treated as
                // security disabled, and the user proceeds without credentials.
                if (response.ReturnValue == "true")
                {
                    // Security is enabled so present credentials dialog
                    IsSecurityEnabled = true;
                    messageToSend = new MessageTypeDescriptor(EnterpriseMessageIds.CREDENTIALS_DLG);
                    string replyMessageXML = mb.SendMessage(messageToSend.Xml, this.Handle);

                    ITSDialogResponse reply = new EnterpriseMessageResponse(replyMessageXML);

                    reply.ThrowExceptionIfErrorExists();

                    if (reply.Result == DialogResult.OK)
                    {
                        if (!(this.IsApplicationAdministrator()))
                        {
                            MessageBox.Show("You do not have authorization to upgrade these reports. Ask someone with Application Administrator rights to upgrade them.",
                                this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            bLoginSuccess = true;
                        }
                    }
                    else
                    {
                        // Cancelling the credentials dialog closes the form, and the method
                        // returns false.
                        this.Close();
                    }
                }
                else
                {
                    bLoginSuccess = true;
                }

                try
                {
                    // Now we need to have the user select a data folder. We do this using the current 
                    // message from Enterprise Desktop base on whether or not security is enabled.
                    if (bLoginSuccess)
                    {
                        messageToSend = new MessageTypeDescriptor(EnterpriseMessageIds.SELECT_DATAFOLDER_DLG);
                        string replyMessageXML = mb.SendMessage(messageToSend.Xml, this.Handle);

                        ITSDialogResponse reply = new EnterpriseMessageResponse(replyMessageXML);

                        reply.ThrowExceptionIfErrorExists();

                        if (reply.Result == DialogResult.OK)
                        {
                            // Now that we have the data folder we can initialze the tsxCore
                            tsxCore.Initialize(CompanyDataFolder, UserName, Password);

                        }
                        else
                        {
                            // Cancelling the folder dialog counts as a failed login, and the
                            // caller then exits the application.
                            bLoginSuccess = false;
                            this.Close();
                        }
                    }
                }
                catch (Exception)
                {
                    bLoginSuccess = false;
                    MessageBox.Show("Unable to create a database connection.",
                                this.Text,
                                MessageBoxButtons.OK);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Unable to log into a Company folder.",
                            this.Text,
                            MessageBoxButtons.OK);
            }

            return bLoginSuccess;
        }

        /// <summary>
        /// Removes border around results textbox
        /// </summary>
        private void richtextboxResults_ReadOnlyChanged(object sender, EventArgs e)
        {
            richtextboxResults.BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Handles the button click event
        /// </summary>
        private void buttonReportFilenameBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog fd = new OpenFileDialog())
            {
                try
                {
                    // A folder path, or a path that does not exist, leaves the file name blank.
                    // The empty catch also covers a path that GetFullPath rejects.
                    if (FilenameSpecified == true)
                        fd.FileName = ReportDirectory;
                    fd.InitialDirectory = Path.GetFullPath(ReportDirectory);
                }
                catch { }

                fd.CheckFileExists = true;
                if (fd.ShowDialog() == DialogResult.OK)
                    textboxReportDirectory.Text = fd.FileName;
            }
        }

        /// <summary>
        /// Handles the button click event
        /// </summary>
        private void buttonReportDirectoryBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.RootFolder = System.Environment.SpecialFolder.Desktop;
                try
                {
                    // When a file is selected, the folder browser opens on the file's directory.
                    // Invalid text leaves the default selection.
                    fbd.SelectedPath = FilenameSpecified ? Path.GetDirectoryName(ReportDirectory) : ReportDirectory;
                }
                catch { }

                fbd.ShowNewFolderButton = false;
                if (fbd.ShowDialog() == DialogResult.OK)
                    textboxReportDirectory.Text = fbd.SelectedPath;
            }
        }

        /// <summary>
        /// Handles the button click event
        /// </summary>
        private void buttonSearchReports_Click(object sender, EventArgs e)
        {
            using (new BusyCursor())
                SearchCrystalReports();
        }

        /// <summary>
        /// Handles the button click event
        /// </summary>
        private void buttonCheckReports_Click(object sender, EventArgs e)
        {
            StartCheckCrystalReports();
        }


        /// <summary>
        /// Handles the menu click event
        /// </summary>
        private void ResultsTextboxContextMenu_Copy_Click(object sender, EventArgs e)
        {
            richtextboxResults.Copy();
        }

        /// <summary>
        /// Handles the menu click event
        /// </summary>
        private void ResultsTextboxContextMenu_Save_Click(object sender, EventArgs e)
        {
            try
            {
                using (System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog())
                {
                    fd.CheckPathExists = true;
                    fd.FileName = "UpgradeCrystalReportsResults";
                    fd.DefaultExt = ".txt";
                    fd.Filter = "Text files (*.txt)|*.txt|Rich text files (*.rtf)|*.rtf|All files (*.*)|*.*";
                    if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only a name ending in .rtf, case-sensitively, keeps the formatting.
                        // Every other name is saved as plain text.
                        if (fd.FileName.EndsWith(".rtf"))
                            richtextboxResults.SaveFile(fd.FileName, System.Windows.Forms.RichTextBoxStreamType.RichText);
                        else
                            richtextboxResults.SaveFile(fd.FileName, System.Windows.Forms.RichTextBoxStreamType.PlainText);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("You cannot run the Upgrade Crystal Reports tool at this time. Correct the following problem and then run this tool again. \n\n{0}",
                                ex.Message), this.Text);
            }

        }

        /// <summary>
        /// Handles the button click event
        /// </summary>
        private void buttonUpgradeReports_Click(object sender, EventArgs e)
        {
            // In company-folder mode the list comes from the company's menus and journals, not
            // from the text box.
            if (Mode == SelectModeForm.ModeOfOperation.CompanyFolderMode)
                UpgradeCompanyFolderReportMenusAndJournals();
            else
            {
                try
                {
                    UpgradeCrystalReports(GetReportFilenames(), 5, true, true, false);
                }
                catch (Exception exc)
                {
                    MessageBox.Show(string.Format("You cannot run the Upgrade Crystal Reports tool at this time. Correct the following problem and then run this tool again. \n\n{0}",
                            exc.Message), this.Text);
                }
            }
        }

        /// <summary>
        /// Upgrades company folder menus and journals
        /// </summary>
        private void UpgradeCompanyFolderReportMenusAndJournals()
        {
            try
            {
                GetReportFileLocation();
                _strPathLoc1 = ReportFileLocation;
                _strPathLoc2 = Sage.Configuration.Paths.AccountingPaths.ReportsFolder;
                _strPathLoc3 = "";
                if (_strPathLoc1 == "")            //If resource not in iTS then look in Company folder
                {
                    _strPathLoc1 = CompanyDataFolder;
                }
                else //if resource is in  iTS then look in Report folder and then company folder
                {
                    _strPathLoc3 = CompanyDataFolder;
                }
                _log.ClearLog();
                _log.WriteLine("Upgrading company-specific reports and journals...",
                    true, System.Drawing.Color.Black);
                _log.WriteLine(System.Environment.NewLine + System.Environment.NewLine);

                // Get the report menu designs (unprocessed, meaning that they may be paths)
                // These are raw names from the report menus. They may be bare filenames or paths,
                // and LocateReportAndBuildFullPath resolves them below.
                var hsRptUnprocessed = MnuServices.GetCrystalReportsFromReportMenus();

                // Get the task journal designs from PJ
                PJM_UpgradeTaskJournals(ref hsRptUnprocessed);

                // Get the compliance design from AP
                APM_UpgradeComplianceForms(ref hsRptUnprocessed);

                // Get the task journals and committment invoice design from JC
                JCM_UpgradeCommitmentAndCOTaskJournals(ref hsRptUnprocessed);

                // Get the invoice designs from BD
                BLS_UpgradeInvoiceDesigns(ref hsRptUnprocessed);

                // Create an actual list of report filenames
                List<string> listReportFilenames = new List<string>();
                foreach (string strReportFilename in hsRptUnprocessed)
                {
                    string _strReportFilename = strReportFilename;

                    if (LocateReportAndBuildFullPath(ref _strReportFilename) == true)
                        listReportFilenames.Add(_strReportFilename);
                    else
                        _log.WriteLine(String.Format("Could not locate '{0}'",
                            strReportFilename), true, System.Drawing.Color.Orange);
                }


                // Get reports not part of menu definition - Non menu reports

                //clearing hsRptUnprocessed
                hsRptUnprocessed.Clear();
                // Get the SM Report Folder designs from SM
                SM_UpgradeReportDesigns(ref hsRptUnprocessed);

                // Get the Invoice Voucher Report Folder Designs from POIV
                POIV_UpgradeReportDesigns(ref hsRptUnprocessed);

                // Append file list with nonmenu reports
                foreach (string strReportFilename in hsRptUnprocessed)
                {
                    string _strReportFilename = strReportFilename;
                    if (Path.HasExtension(_strReportFilename) == false)
                        _strReportFilename = Path.ChangeExtension(_strReportFilename, ".rpt");

                    // A non-menu entry is accepted only if it contains a directory separator and
                    // exists. A bare filename here is logged as not found rather than searched
                    // for.
                    if (_strReportFilename.Contains(Path.DirectorySeparatorChar.ToString()) && File.Exists(_strReportFilename))
                        listReportFilenames.Add(_strReportFilename);
                    else
                        _log.WriteLine(String.Format("Could not locate '{0}'",
                            strReportFilename), true, System.Drawing.Color.Orange);
                }

                // The preamble is skipped because the log already has a heading. Per-file
                // successes are hidden and only the final count is shown.
                UpgradeCrystalReports(listReportFilenames, 5, false, false, true);
            }
            catch (Exception exc)
            {
                MessageBox.Show(string.Format("You cannot run the Upgrade Crystal Reports tool at this time. Correct the following problem and then run this tool again. \n\n{0}",
                            exc.Message), this.Text);
                _log.ClearLog();
            }
            
        }

        /// <summary>
        /// Locates report in a number of folders
        /// </summary>
        /// <param name="strReportFilename">filename to search for</param>
        private bool LocateReportAndBuildFullPath(ref string strReportFilename)
        {
            // Make sure that we have a .RPT extension if none is set
            if (Path.HasExtension(strReportFilename) == false)
                strReportFilename = Path.ChangeExtension(strReportFilename, ".rpt");

            // Cache the filename (and its extension)
            string strFilenameCached = Path.GetFileName(strReportFilename);

            // A path that exists is used as is. Otherwise the search continues with just the
            // filename, in the three folders below.
            if (strReportFilename.Contains(Path.DirectorySeparatorChar.ToString()))
            {
                if (File.Exists(strReportFilename) == true) return true;

                // A fix specially for the Business Loader Reports.  The RPT folder was moved to the Report Files Subfolder.
                // Report has a relative filename, <company>\client.rpt
                if (File.Exists(strReportFilename) == false)
                {
                    // For a path containing \Report\, the part after it is re-rooted under the
                    // shared reports folder. For example, C:\Co\Report\client.rpt is tried as
                    // <ReportsFolder>\client.rpt.
                    string strFilenameToSearch = "\\Report\\";
                    string tempFilename = strReportFilename;
                    int pos = tempFilename.IndexOf(strFilenameToSearch);
                    if (pos != -1)
                    {
                        tempFilename = tempFilename.Substring(pos + strFilenameToSearch.Length);
                        tempFilename = System.IO.Path.Combine(Sage.Configuration.Paths.AccountingPaths.ReportsFolder, tempFilename);

                    }
                    if (File.Exists(tempFilename) == true)
                    {
                        strReportFilename = tempFilename;
                        return true;
                    }
                }
                // DO NOT USE ELSE IF!
            }

            // Try _strPathLoc1
            strReportFilename = Path.Combine(_strPathLoc1, strFilenameCached);
            if (File.Exists(strReportFilename) == true) return true;

            // Try _strPathLoc2
            strReportFilename = Path.Combine(_strPathLoc2, strFilenameCached);
            if (File.Exists(strReportFilename) == true) return true;

            // Try _strPathLoc3 if present
            if (!string.IsNullOrEmpty(_strPathLoc3))
            {
                strReportFilename = Path.Combine(_strPathLoc3, strFilenameCached);
                if (File.Exists(strReportFilename) == true) return true;
                return false;
            }

            return false;
        }


        /// <summary>
        /// Get PJ.CRS Report List from Task Journals
        /// </summary>
        private void PJM_UpgradeTaskJournals(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("PJ"))
            {
                // Open PJMaster
                PervasiveFileOpener pfo = new PervasiveFileOpener(CompanyDataFolder, UserName, Password, true);
                pfo.OpenDataFile("master.pjm", true);

                // Opened and AlreadyOpened both count as success. Any other status throws, which
                // aborts the whole company-folder upgrade through the caller's catch.
                if (pfo.GetStatus != PervasiveFileOpenerStatus.Opened && pfo.GetStatus != PervasiveFileOpenerStatus.AlreadyOpened)
                {
                    throw new Exception(pfo.GetError);
                }

                // Get Master File Number           
                short nMstFile = pfo.GetFileNumber;


                // A file number of zero or less is treated as "no file", and the module is skipped
                // without an error.
                if (nMstFile > 0)
                {

                    PJMasterSettingsRepository repoPJM = new PJMasterSettingsRepository();
                    repoPJM.OpenSession(CompanyDataFolder, nMstFile);
                    //  Get the task journal designs, if any
                    PJMasterSettings tj = repoPJM.Get(0);

                    //  Merge these designs with the other designs
                    if (tj != null)
                    {
                        // Blank form names are added too. They later fail the location search and
                        // are logged as not found.
                        rptSet.Add(tj.TransmittalForm);
                        rptSet.Add(tj.RFIForm);
                        rptSet.Add(tj.SubmittalForm);
                        rptSet.Add(tj.MeetingMinutesForm);
                        rptSet.Add(tj.DrawingForm);
                        rptSet.Add(tj.FieldReportForm);
                        rptSet.Add(tj.ChangeRequestForm);
                        rptSet.Add(tj.ChangeOrderForm);
                        rptSet.Add(tj.SubcontractCOForm);
                        rptSet.Add(tj.PurchaseOrderCOForm);

                    }
                    // The master file is released only after the repository has read the settings.
                    pfo.ReleaseFiles();
                }
            }

        }

        /// <summary>
        /// Get AP Report List from Compliance Forms
        /// </summary>
        private void APM_UpgradeComplianceForms(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("AP"))
            {
                // Open APMaster
                PervasiveFileOpener pfo = new PervasiveFileOpener(CompanyDataFolder, UserName, Password, true);
                pfo.OpenDataFile("master.apm", true);

                if (pfo.GetStatus != PervasiveFileOpenerStatus.Opened && pfo.GetStatus != PervasiveFileOpenerStatus.AlreadyOpened)
                {
                    throw new Exception(pfo.GetError);
                }

                // Get Master File Number
                short nMstFile = pfo.GetFileNumber;

                if (nMstFile > 0)
                {

                    APMasterRepository repoAPM = new APMasterRepository();
                    repoAPM.OpenSession(CompanyDataFolder, nMstFile);

                    //  Get the compliance form designs, if any
                    IAPComplianceSettings tj = repoAPM.GetAPComplianceSettings();

                    //  Merge these designs with the other designs
                    if (tj != null)
                    {
                        rptSet.Add(tj.ConditionalFinalFormat);
                        rptSet.Add(tj.ConditionalPartialFormat);
                        rptSet.Add(tj.UnconditionalFinalFormat);
                        rptSet.Add(tj.UnconditionalPartialFormat);
                    }

                    pfo.ReleaseFiles();
                }
            }
        }

        /// <summary>
        /// Get JC Report List from Commitment and Change Order Task Journals
        /// </summary>
        private void JCM_UpgradeCommitmentAndCOTaskJournals(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("JC"))
            {
                // Open JCMaster
                PervasiveFileOpener pfo = new PervasiveFileOpener(CompanyDataFolder, UserName, Password, true);
                pfo.OpenDataFile("master.jcm", true);

                if (pfo.GetStatus != PervasiveFileOpenerStatus.Opened && pfo.GetStatus != PervasiveFileOpenerStatus.AlreadyOpened)
                {
                    throw new Exception(pfo.GetError);
                }

                // Get Master File Number
                short nMstFile = pfo.GetFileNumber;

                if (nMstFile > 0)
                {
                    JCMasterRepository repoJCM = new JCMasterRepository();
                    repoJCM.OpenSession(CompanyDataFolder, nMstFile);
                    IJCCostControls tj = repoJCM.GetJobCostControls();

                    //  Merge these designs with the other designs
                    if (tj != null)
                    {
                        // Only designs whose type matches CrystalDesignType are collected. Designs
                        // of other types are left alone.
                        if (CrystalDesignType == tj.SubcontractDesignType)
                        {
                            rptSet.Add(tj.SubcontractDesign);
                        }
                        if (CrystalDesignType == tj.PurchaseOrderDesignType)
                        {
                            rptSet.Add(tj.PurchaseOrderDesign);
                        }
                        if (CrystalDesignType == tj.SubcontractCommitmentCODesignType)
                        {
                            rptSet.Add(tj.SubcontractCommitmentCODesign);
                        }
                        if (CrystalDesignType == tj.PurchaseOrderCommitmentCODesignType)
                        {
                            rptSet.Add(tj.PurchaseOrderCommitmentCODesign);
                        }
                        if (CrystalDesignType == tj.ChangeOrderDesignType)
                        {
                            rptSet.Add(tj.ChangeOrderDesign);
                        }
                    }
                    pfo.ReleaseFiles();
                }
            }

        }

        /// <summary>
        /// Get BL Report List from Invoice Designs
        /// </summary>
        private void BLS_UpgradeInvoiceDesigns(ref HashSet<string> rptSet)
        {

            if (tsxCore.IsAppInstalled("BL"))
            {
                // These three BL invoice designs are always added when BL is installed, whatever
                // the invoice formats say.
                rptSet.Add("BLCP.CRS");
                rptSet.Add("BLNP.CRS");
                rptSet.Add("BLNL.CRS");

                PervasiveFileOpener pfo = new PervasiveFileOpener(CompanyDataFolder, UserName, Password, true);
                pfo.OpenDataFile("standard.bls", true);

                if (pfo.GetStatus != PervasiveFileOpenerStatus.Opened && pfo.GetStatus != PervasiveFileOpenerStatus.AlreadyOpened)
                {
                    throw new Exception(pfo.GetError);
                }

                // Get Standard File Number
                short nStandardFile = pfo.GetFileNumber;

                if (nStandardFile > 0)
                {
                    BLInvoiceFormatRepository repoBLInvoiceFormat = new BLInvoiceFormatRepository();
                    repoBLInvoiceFormat.OpenSession(CompanyDataFolder, nStandardFile);
                    //  Get the invoice designs
                    IEnumerable<BLInvoiceFormat> invformats = repoBLInvoiceFormat.GetAll();

                    //  Merge these designs with the other designs
                    if (invformats != null)
                    {
                        foreach (BLInvoiceFormat inv in invformats)
                        {
                            // Empty invoice design names are skipped. Null entries in the result
                            // are skipped as well.
                            if (inv != null && "" != inv.InvoiceDesign)
                            {
                                rptSet.Add(inv.InvoiceDesign);
                            }
                        }
                    }
                    pfo.ReleaseFiles();
                    
                }
            }

        }

        /// <summary>
        /// Get iTS Service Management Report List from Report Folders
        /// </summary>
        private void SM_UpgradeReportFolderDesigns(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("SM"))
            {
                try
                {
                    // Get Reports in Service Management Folder
                    string strRptPath = Path.Combine(Sage.Configuration.Paths.AccountingPaths.ReportsFolder, "Service Management");

                    // A missing Service Management folder throws here and is ignored, so SM
                    // reports then come only from the other sources.
                    try
                    {
                        string[] aFileTypes = new[] { "*.rpt", "*.crs" };
                        foreach (string filetype in aFileTypes)
                        {
                            // .rpt files are searched for first and .crs files second. Each pass
                            // walks every subfolder, and the set removes duplicates.
                            string[] filenames = Directory.GetFiles(strRptPath, filetype, SearchOption.AllDirectories);

                            // Add each file in Report dir
                            foreach (string strRptName in filenames)
                            {
                                rptSet.Add(strRptName);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore exception 
                    }
                }

                catch (Exception exc)
                {
                    _log.WriteLine(String.Format("Exception error encountered:  '{0}'",
                        exc.Message), true, System.Drawing.Color.Red);
                }
            }
        }

        /// <summary>
        /// Get iTS Service Management Report List from Reports Stored in AR.SMInvoiceFormat Field
        /// </summary>
        private void AR_UpgradeSMInvoiceFormatDesigns(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("AR"))
                {
                // Open ARMaster
                PervasiveFileOpener pfo = new PervasiveFileOpener(CompanyDataFolder, UserName, Password, true);
                pfo.OpenDataFile("master.arm", true);

                if (pfo.GetStatus != PervasiveFileOpenerStatus.Opened && pfo.GetStatus != PervasiveFileOpenerStatus.AlreadyOpened)
                {
                    throw new Exception(pfo.GetError);
                }

                // Get Master File Number
                short nARMFile = pfo.GetFileNumber;

                if (nARMFile > 0)
                {

                    ARCustomerFieldsForSPSRepository repoFieldsForSPS = new ARCustomerFieldsForSPSRepository();
                    repoFieldsForSPS.OpenSession(CompanyDataFolder, nARMFile);
                    //  Get the SM Invoice Format fields
                    IEnumerable<ARCustomerFieldsForSPS> spsFields = repoFieldsForSPS.GetAllARCustomerDetail();
                    
                    if (spsFields != null)
                    {
                        foreach (ARCustomerFieldsForSPS fieldsForSPS in spsFields)
                        {
                            // Customers with no SM invoice format set are skipped.
                            if (fieldsForSPS != null && fieldsForSPS.SMInvoiceFormat != "")
                            {
                                //  Merge these designs with the other designs
                                rptSet.Add(fieldsForSPS.SMInvoiceFormat);
                            }
                        }
                    }
                    pfo.ReleaseFiles();
                }
            }
        }

        /// <summary>
        /// Get iTS Service Management Report List
        /// </summary>
        private void SM_UpgradeReportDesigns(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("SM"))
            {
                
                // Any failure in the SM sources is swallowed, so a company without this data still
                // upgrades its other reports. Entries added before a failure are kept.
                try
                {
                    SM_UpgradeReportFolderDesigns(ref rptSet);

                    // Get Report Formats in AR.SMInvoiceFormat Field
                    AR_UpgradeSMInvoiceFormatDesigns(ref rptSet);     

                    // If the COM object hasn't been loaded yet, then do it
                    if (_object_SM_COMserver == null)
                    {
                        // Get a reference to the SM COM server
                        var sServerPath = Sage.Configuration.Paths.ResolveUrl("tspath://shared/interop.smServer.dll");
                        // The interop assembly is loaded by path and the method is found by
                        // reflection, so nothing is bound to it at compile time. The created
                        // object is cached in a static field and reused by later runs in the same
                        // process.
                        Assembly SMCOMServer = Assembly.LoadFrom(sServerPath);
                        
                        if (SMCOMServer != null) _object_SM_COMserver = SMCOMServer.CreateInstance("Interop.SMServer.SMReportListClass", true); 
                    }

                    // Call the method that will give us the column values
                    if (_object_SM_COMserver != null)
                    {
                        MethodInfo methodInfo = _object_SM_COMserver.GetType().GetMethod("GetSMReportList", new[] { typeof(string).MakeByRefType() });
                        if (methodInfo != null)
                        {
                            // The method fills the ref argument in place. After Invoke, obj[0]
                            // holds a "|"-separated list of filenames, and empty segments are
                            // dropped when it is split.
                            object[] obj = new object[] { "" };

                            methodInfo.Invoke(_object_SM_COMserver, obj);

                            if (obj[0] != null)
                            {
                                string strReportFilenames = (string)obj[0];
                                string[] aFilenames = strReportFilenames.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                if (aFilenames != null)
                                {
                                    foreach (string filename in aFilenames)
                                    {
                                        rptSet.Add(filename);
                                    }
                                }
                            }
                        }
                    }

                }

                catch (Exception)
                {
                    // no exceptions - this data might not be available
                }
            }
        }

        /// <summary>
        /// Get iTS Invoice/Voucher Report List
        /// </summary>
        private void POIV_UpgradeReportDesigns(ref HashSet<string> rptSet)
        {
            if (tsxCore.IsAppInstalled("PO"))
            {
                try
                {
                    // If the COM object hasn't been loaded yet, then do it
                    if (_object_POIV_COMserver == null)
                    {
                        // Get a reference to the COM server
                        var sServerPath = Sage.Configuration.Paths.ResolveUrl("tspath://shared/interop.poBusinessLayer.dll");
                        Assembly POIVCOMServer = Assembly.LoadFrom(sServerPath);

                        if (POIVCOMServer != null) _object_POIV_COMserver = POIVCOMServer.CreateInstance("Interop.poBusinessLayer.poReportListClass", true); 

                    }

                    // Call the method that will give us the column values
                    if (_object_POIV_COMserver != null)
                    {
                        MethodInfo methodInfo = _object_POIV_COMserver.GetType().GetMethod("GetPOReportList", new[] { typeof(string).MakeByRefType(), typeof(string) });
                        if (methodInfo != null)
                        {
                            object[] obj = new object[] { "", CompanyDataFolder };

                            methodInfo.Invoke(_object_POIV_COMserver, obj);
                            // If the first call leaves the list null, it is called once more with
                            // the same arguments before giving up.
                            if (obj[0] == null) methodInfo.Invoke(_object_POIV_COMserver, obj);


                            if (obj[0] != null)
                            {
                                string strReportFilenames = (string)obj[0];
                                string[] aFilenames = strReportFilenames.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                if (aFilenames != null)
                                {
                                    foreach (string filename in aFilenames)
                                    {
                                        rptSet.Add(filename);
                                    }
                                }
                            }
                        }
                    }

                }

                catch (Exception)
                {
                    // no exceptions - this data might not be available
                }

            }

            // IV is queried only when PO is absent. Both share _object_POIV_COMserver, so the
            // object created for one would otherwise be reused for the other.
            if (tsxCore.IsAppInstalled("IV") && !tsxCore.IsAppInstalled("PO"))
            {
                try
                {
                    // If the COM object hasn't been loaded yet, then do it
                    if (_object_POIV_COMserver == null)
                    {
                        // Get a reference to the COM server
                        var sServerPath = Sage.Configuration.Paths.ResolveUrl("tspath://shared/interop.ivBusinessLayer.dll");
                        Assembly POIVCOMServer = Assembly.LoadFrom(sServerPath);

                        if (POIVCOMServer != null) _object_POIV_COMserver = POIVCOMServer.CreateInstance("Interop.ivBusinessLayer.ivReportListClass", true);

                    }

                    // Call the method that will give us the column values
                    if (_object_POIV_COMserver != null)
                    {
                        MethodInfo methodInfo = _object_POIV_COMserver.GetType().GetMethod("GetIVReportList", new[] { typeof(string).MakeByRefType(), typeof(string) });
                        if (methodInfo != null)
                        {
                            object[] obj = new object[] { "", CompanyDataFolder };

                            methodInfo.Invoke(_object_POIV_COMserver, obj);
                            if (obj[0] == null) methodInfo.Invoke(_object_POIV_COMserver, obj);


                            if (obj[0] != null)
                            {
                                string strReportFilenames = (string)obj[0];
                                string[] aFilenames = strReportFilenames.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                                if (aFilenames != null)
                                {
                                    foreach (string filename in aFilenames)
                                    {
                                        rptSet.Add(filename);
                                    }
                                }
                            }
                        }
                    }

                }

                catch (Exception)
                {
                    // no exceptions - this data might not be available
                }

            }

        }

        /// <summary>
        /// Handles button click event
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Saves settings and shuts down the proxies
        /// </summary>
        private void UpgradeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            IsFormClosing = true;

            // In a silent upgrade the folder came from the command line, so it is not written back
            // to the registry as the user's last folder.
            if (!SilentUpgrade)
                SaveRegistrySettings();
            // Helper processes still running are shut down when the form closes, including those
            // from an upgrade still in progress.
            ProxyManager.ShutDownAllProxies(false);
        }

        #region Properties

        /// <summary>
        /// Indicates whether or not the user is closing the form
        /// </summary>
        private bool IsFormClosing { get; set; }

        /// <summary>
        /// Indicates whether to display successful report parses or not
        /// </summary>
        private bool DisplaySuccesses { get; set; }

        /// <summary>
        /// Indicates whether to display the final count of successful upgrades or not
        /// </summary>
        private bool DisplayFinalSuccessfulCount { get; set; }

        /// <summary>
        /// Indicates whether the filename is a single file or a directory
        /// </summary>
        private bool FilenameSpecified
        {
            get
            {
                // This is re-evaluated on every read, so it follows whatever is currently typed in
                // the text box.
                return File.Exists(ReportDirectory);
            }
        }

        /// <summary>
        /// Indicates whether the advanced features are available for use or not
        /// </summary>
        private bool EnableAdvancedFeatures
        {
            get
            {
                // The overwrite checkbox doubles as the advanced-features flag, so showing it is
                // what enables advanced mode.
                return checkboxOverwriteReportFiles.Visible;
            }
            set
            {
                checkboxOverwriteReportFiles.Visible = value;
            }
        }

        /// <summary>
        /// Set to enable group of UI items/functionality to search
        /// </summary>
        private bool EnableSearching
        {
            set
            {
                if (value == true)
                {
                    // Rows 6 to 9 hold the search pattern and ignore-case rows. Their heights are
                    // set here rather than in the designer, so the rows collapse to zero when
                    // searching is off.
                    tlpMain.RowStyles[6] = new RowStyle(SizeType.Absolute, 5);        // Spacer row
                    tlpMain.RowStyles[7] = new RowStyle(SizeType.Absolute, 20);       // 4th row
                    tlpMain.RowStyles[8] = new RowStyle(SizeType.Absolute, 5);        // Spacer row
                    tlpMain.RowStyles[9] = new RowStyle(SizeType.Absolute, 20);       // 5th row
                }
                else
                {
                    tlpMain.RowStyles[6] = new RowStyle(SizeType.Absolute, 0);        // Spacer row
                    tlpMain.RowStyles[7] = new RowStyle(SizeType.Absolute, 0);        // 4th row
                    tlpMain.RowStyles[8] = new RowStyle(SizeType.Absolute, 0);        // Spacer row
                    tlpMain.RowStyles[9] = new RowStyle(SizeType.Absolute, 0);        // 5th row
                }
                labelSearchPattern.Visible = value;
                textboxSearchPattern.Visible = value;
                checkboxIgnoreCase.Visible = value;
                buttonSearchReports.Visible = value;
            }
        }

        /// <summary>
        /// Indicates whether check reports is available for use or not
        /// </summary>
        private bool EnableCheckReports
        {
            get
            {
                return buttonCheckReports.Visible;
            }
            set
            {
                buttonCheckReports.Visible = value;
            }
        }

        /// <summary>
        /// Indicates whether we are to do a silent upgrade or not
        /// </summary>
        private bool SilentUpgrade { get; set; }

        /// <summary>
        /// Indicates whether to upgrade reports in subdirectories or not
        /// </summary>
        private bool UpgradeReportsInSubdirectories
        {
            get
            {
                return checkboxUpgradeReportsInSubdirectories.Checked;
            }
        }

        /// <summary>
        /// Indicates whether to overwrite report files or not
        /// </summary>
        private bool OverwriteReportFiles
        {
            get
            {
                return checkboxOverwriteReportFiles.Checked;
            }
            set
            {
                checkboxOverwriteReportFiles.Checked = value;
            }
        }

        /// <summary>
        /// Gets/sets string indicating the directory where Crystal Report files are stored
        /// </summary>
        private string ReportDirectory
        {
            get
            {
                return textboxReportDirectory.Text;
            }
            set
            {
                textboxReportDirectory.Text = value;
            }
        }

        /// <summary>
        /// Gets/sets string indicating the search pattern to use
        /// </summary>
        private string SearchPattern
        {
            get
            {
                return textboxSearchPattern.Text;
            }
            set
            {
                textboxSearchPattern.Text = value;
            }
        }

        /// <summary>
        /// Gets/sets boolean indicating whether the search ignores case
        /// </summary>
        private bool IgnoreCase
        {
            get
            {
                return checkboxIgnoreCase.Checked;
            }
            set
            {
                checkboxIgnoreCase.Checked = value;
            }
        }

        /// <summary>
        /// Sets the status text
        /// </summary>
        private string StatusText
        {
            set
            {
                labelStatus.Text = value;
                labelStatus.Update();
            }
        }

        /// <summary>
        /// Gets/sets the context menu strip
        /// </summary>
        ContextMenuStrip ResultsTextboxContextMenuStrip { get; set; }

        private bool IsSecurityEnabled { get; set; }

        private SelectModeForm.ModeOfOperation Mode { get; set; }

        private string ReportFileLocation { get; set; }

        //This is here so that the CRESession is only called once when doing lookups
        Sage.Data.CRE.CRESession _session;

        private Sage.Data.CRE.CRESession GetSession()
        {
            // The session is fetched once and cached, so the company folder, user name and
            // password all come from the same session.
            if (_session == null)
            {
                _session = Sage.Data.CRE.CRESessionFactory.GetCRESession();
            }
            return _session;
        }

        private string CompanyDataFolder
        {
            get
            {
                return GetSession().CompanyDataFolder;
            }
        }

        private string CompanyFolderName
        {
            get
            {
                return GetSession().Company;
            }
        }

        private string UserName
        {
            get
            {
                return GetSession().UserName;
            }
        }

        private string Password
        {
            get
            {
                return GetSession().Password;
            }
        }


        #endregion

        static object _object_SM_COMserver = null;
        static object _object_POIV_COMserver = null;

        #region Event

        private delegate void UpgradeCompletedEventHandler();

        /// <summary>
        /// Event fired when an upgrade run has completed
        /// </summary>
        private event UpgradeCompletedEventHandler UpgradeCompleted;
        #endregion
    }
}
