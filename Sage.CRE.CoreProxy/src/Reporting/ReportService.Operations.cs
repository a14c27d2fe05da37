/*
 * Exposes report operations as a WCF service in which each caller names a report by a GUID string;
 * every call resolves the GUID through GetObject, forwards the call to the IReport, and hands any
 * exception to Exceptions.ThrowFaultException together with the GUID and the call's arguments.
 * Child objects such as subreports, the database, field definitions, sections and export options
 * go back to the caller as reference strings from the matching service class. A static,
 * lock-guarded table counts holders per report: CreateObject starts a report at one, and Close
 * goes through InternalClose, which closes and releases the report, and may shut the proxy down,
 * only when that count reaches zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = true)]
    public partial class ReportService : ServiceBase<ReportService, IReport>, IReportService
    {
        /// <summary>
        /// With InstanceContextMode.Single and ConcurrencyMode.Single on the class, one instance
        /// serves every call and calls run one at a time. The usage table and its lock are static,
        /// so they are shared by every path that reaches these methods, whether through this
        /// instance or through the static members directly.
        /// </summary>
        public ReportService()
        {
        }

        #region Static Methods

        /// <summary>
        /// Builds a new report through ReportFactory and records it in the usage table before
        /// handing it out. Because the report is new, IncrementUsageCount takes its count from
        /// nothing to 1, so a single later InternalClose brings it back to 0 and closes it. Each
        /// extra holder must call IncrementUsageCount for the report to survive that first close.
        /// </summary>
        public static IReport CreateObject()
        {
            ReportFactory reportFactory = new ReportFactory();
            IReport report = reportFactory.CreateReport();

            IncrementUsageCount(report);

            return (report);
        }

        /// <summary>
        /// Adds one holder to a report and returns the new count. A report not yet in the table is
        /// first given 0, so its first call returns 1 and a second call returns 2. The whole
        /// read-modify-write runs under _lock, so two callers cannot read the same count and lose
        /// an increment. A null report makes the dictionary throw ArgumentNullException.
        /// </summary>
        public static int IncrementUsageCount(IReport report)
        {
            lock (_lock)
            {
                // Seeding a missing entry with 0 lets the next line treat new and existing reports
                // the same way.
                if (!NumberReportUsagesDictionary.ContainsKey(report))
                    NumberReportUsagesDictionary[report] = 0;
                NumberReportUsagesDictionary[report] = NumberReportUsagesDictionary[report] + 1;

                // The count is read back while the lock is still held, so the value returned is
                // the one just stored, not one changed by another thread in between.
                return NumberReportUsagesDictionary[report];
            }
        }

        /// <summary>
        /// Removes one caller's hold and returns the count left. A report that was never counted
        /// returns 0 and its entry is not created. An entry whose count reaches 0 is removed, so
        /// the released report is not kept alive.
        /// </summary>
        public static int DecrementUsageCount(IReport report)
        {
            // Uses the same lock as IncrementUsageCount, so an increment and a decrement on one
            // report never interleave.
            lock (_lock)
            {
                if (!NumberReportUsagesDictionary.ContainsKey(report))
                    return (0);
                NumberReportUsagesDictionary[report] = NumberReportUsagesDictionary[report] - 1;
                int iCount = NumberReportUsagesDictionary[report];
                // Worked case: a report from CreateObject that was counted once more holds 2; the
                // first decrement leaves 1 and keeps the entry, the second leaves 0 and drops it,
                // and InternalClose then sees 0.
                if (iCount == 0)
                    NumberReportUsagesDictionary.Remove(report);

                return iCount;
            }
        }

        /// <summary>
        /// Releases one hold on a report and tears it down once no holder is left. A null report is
        /// ignored, and a report with holders remaining stays open. When the count reaches zero,
        /// which also happens for a report never counted because DecrementUsageCount returns 0 for
        /// it, the report is closed, dereferenced and a garbage collection is forced. The proxy
        /// then shuts down if the global kill flag is set and either no particular report was named
        /// for it or this report is the named one.
        /// </summary>
        public static void InternalClose(IReport report)
        {
            if (report != null)
            {
                if (DecrementUsageCount(report) == 0)
                {
                    // Compares by reference against the report registered in ProxyInformation as
                    // the one whose close ends the proxy. The result is captured before Close and
                    // DereferenceObject run, so the shutdown test below uses the answer for the
                    // report exactly as it was passed in.
                    bool bCloseOnThatReportObject = (report == ProxyInformation.GlobalKillProxyOnReportCloseReport) ? true : false;

                    // The order is close, then drop this side's reference, then collect;
                    // GC.Collect forces a full collection so objects released by the dereference
                    // are collected now rather than at some later, unknown point.
                    report.Close();
                    DereferenceObject(report);
                    GC.Collect();

                    // Flag off means no shutdown. Flag on with no named report means any report
                    // reaching zero ends the proxy. Flag on with a named report ends it only when
                    // that report is the one closed. In every case the report is closed before
                    // shutdown starts.
                    if (ProxyInformation.GlobalKillProxyOnReportClose == true
                        && (ProxyInformation.GlobalKillProxyOnReportCloseReport == null || bCloseOnThatReportObject == true))
                        MessagingForm.ShutDownProxy();
                }
            }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy; the counting methods in this class read and
        /// write it only while holding _lock.
        /// </summary>
        internal static Dictionary<IReport, int> NumberReportUsagesDictionary { get { return (_dictNumberReportUsagesDictionary); } }

        /// <summary>
        /// Single static lock object guarding every change made here to the usage table.
        /// </summary>
        static readonly object _lock = new object();
        /// <summary>
        /// Maps each counted report to its number of holders. IncrementUsageCount creates an entry
        /// at 1, and DecrementUsageCount removes it when the count falls to 0.
        /// </summary>
        static Dictionary<IReport, int> _dictNumberReportUsagesDictionary = new Dictionary<IReport, int>();
        
        #endregion Static Methods


        #region Interface IReportService Implementation
        /// <summary>
        /// Pattern shared by the interface methods: look the report up by GUID, forward the call,
        /// and on any exception pass the exception, the GUID and the call's arguments, packed in an
        /// object array in parameter order, to Exceptions.ThrowFaultException.
        /// </summary>
        public void Load(string strReportGUID, string strReportFilename)
        {
            try
            {
                ReportService.GetObject(strReportGUID).Load(strReportFilename);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename });
            }
        }

        /// <summary>
        /// Same as Load, with the upgrade-error flag forwarded to the two-argument Load overload
        /// and added to the error context.
        /// </summary>
        public void Load2(string strReportGUID, string strReportFilename, bool bReportNeedsUpgradingError)
        {
            try
            {
                ReportService.GetObject(strReportGUID).Load(strReportFilename, bReportNeedsUpgradingError);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename, bReportNeedsUpgradingError });
            }
        }

        /// <summary>
        /// Same as Load2, with the display-error flag also forwarded to the three-argument Load
        /// overload and recorded on failure.
        /// </summary>
        public void Load3(string strReportGUID, string strReportFilename, bool bReportNeedsUpgradingError, bool bDisplayErrorMessage)
        {
            try
            {
                ReportService.GetObject(strReportGUID).Load(strReportFilename, bReportNeedsUpgradingError, bDisplayErrorMessage);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename, bReportNeedsUpgradingError, bDisplayErrorMessage });
            }
        }

        /// <summary>
        /// Close does not close the report directly; it releases one hold through InternalClose, so
        /// the report stays open while other holders remain and is closed only on the last release.
        /// </summary>
        public void Close(string strReportGUID)
        {
            try
            {
                IReport report = ReportService.GetObject(strReportGUID);

                InternalClose(report);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);
            }
        }

        /// <summary>
        /// The ref values placed in the error context are whatever they hold when the exception
        /// surfaces, which may be the caller's inputs or values the report's GetVersion had already
        /// written.
        /// </summary>
        public void GetVersion(string strReportGUID, ref int rnMajorVersion, ref int rnMinorVersion)
        {
            try
            {
                ReportService.GetObject(strReportGUID).GetVersion(ref rnMajorVersion, ref rnMinorVersion);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { rnMajorVersion, rnMinorVersion });
            }
        }

        /// <summary>
        /// A subreport goes back as a reference string from GetReference, registered under the
        /// parent report's GUID; when the report returns no subreport for that name the caller gets
        /// null.
        /// </summary>
        public string OpenSubreport(string strReportGUID, string strSubreportName)
        {
            try
            {
                IReport subreport = ReportService.GetObject(strReportGUID).OpenSubreport(strSubreportName);

                return ((subreport == null) ? null : ReportService.GetReference(strReportGUID, subreport));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strSubreportName });

                // This return satisfies the compiler, which needs a value on every path; the
                // caller sees null only if ThrowFaultException returns instead of throwing. Every
                // method below with a fallback return uses it the same way.
                return (null);
            }
        }

        /// <summary>
        /// Passes every connection setting through unchanged. The two ref arrays are handed to the
        /// report's SetConnectionInformation and flow back to the caller with whatever it leaves in
        /// them; on failure their contents at that moment go into the error context along with the
        /// other arguments.
        /// </summary>
        public void SetConnectionInformation(string strReportGUID, string strServerName
                , string strDatabaseName, string strUserID, string strUserPassword
                , ref string[] saNamesOfReportsWithOverridenServerNames
                , ref string[] saOverrideReportServerNames
                , bool bUseIntegratedSecurity, bool bSetSubreportConnectionInformation
                , ConnectionInfoType eType, bool bAllowCustomConnection, bool bUsingDSN)
        {
            try
            {
                ReportService.GetObject(strReportGUID).SetConnectionInformation(strServerName, strDatabaseName, strUserID
                    , strUserPassword, ref saNamesOfReportsWithOverridenServerNames
                    , ref saOverrideReportServerNames, bUseIntegratedSecurity
                    , bSetSubreportConnectionInformation, eType, bAllowCustomConnection, bUsingDSN);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strServerName, strDatabaseName, strUserID
                    , strUserPassword, saNamesOfReportsWithOverridenServerNames, saOverrideReportServerNames
                    , bUseIntegratedSecurity, bSetSubreportConnectionInformation, eType, bAllowCustomConnection, bUsingDSN });
            }
        }

        /// <summary>
        /// Forwards server, user, data file and search path to the report in the same order they
        /// arrive, with the subreport flag last.
        /// </summary>
        public void ModifyConnectionInformation(string strReportGUID, string strServerName
            , string strUserID, string strUserPassword, string strDataFile, string strDataFileSearchPath
            , bool bSetSubreportConnectionInformation)
        {
            try
            {
                ReportService.GetObject(strReportGUID).ModifyConnectionInformation(strServerName, strUserID
                    , strUserPassword, strDataFile, strDataFileSearchPath, bSetSubreportConnectionInformation);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strServerName, strUserID
                    , strUserPassword, strDataFile, strDataFileSearchPath, bSetSubreportConnectionInformation });
            }
        }

        /// <summary>
        /// Sets where one named table reads its data; the table name, server and data file are
        /// forwarded and recorded on failure.
        /// </summary>
        public void SetTableLocation(string strReportGUID, string strTableName, string strServerName, string strDataFile)
        {
            try
            {
                ReportService.GetObject(strReportGUID).SetTableLocation(strTableName, strServerName, strDataFile);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strTableName, strServerName, strDataFile });
            }
        }

        public void Refresh(string strReportGUID)
        {
            try
            {
                ReportService.GetObject(strReportGUID).Refresh();
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);
            }
        }

        /// <summary>
        /// The prompt flag is forwarded to the report's Export and is the only extra error context.
        /// </summary>
        public void Export(string strReportGUID, bool bPrompt)
        {
            try
            {
                ReportService.GetObject(strReportGUID).Export(bPrompt);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { bPrompt });
            }
        }

        /// <summary>
        /// Saves to the given file name; the save-data flag is forwarded as is.
        /// </summary>
        public void SaveAs(string strReportGUID, string strReportFilename, bool bSaveDataWithReport)
        {
            try
            {
                ReportService.GetObject(strReportGUID).SaveAs(strReportFilename, bSaveDataWithReport);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename, bSaveDataWithReport });
            }
        }

        public void SelectPrinter(string strReportGUID, string strPrinterDriver, string strPrinterName, string strPrinterPort)
        {
            try
            {
                ReportService.GetObject(strReportGUID).SelectPrinter(strPrinterDriver, strPrinterName, strPrinterPort);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strPrinterDriver, strPrinterName, strPrinterPort });
            }
        }

        /// <summary>
        /// PrintOut through PrintOut5 map onto the report's PrintOut overloads by argument count,
        /// so each numbered method reaches a different overload.
        /// </summary>
        public void PrintOut(string strReportGUID, bool bPrompt)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintOut(bPrompt);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { bPrompt });
            }
        }

        public void PrintOut2(string strReportGUID, bool bPrompt, int nNumberOfCopies)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintOut(bPrompt, nNumberOfCopies);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { bPrompt, nNumberOfCopies });
            }
        }

        /// <summary>
        /// PrintOut3 passes a single start and end page; PrintOut4 below passes a list of page
        /// ranges as Tuple pairs instead.
        /// </summary>
        public void PrintOut3(string strReportGUID, bool bPrompt, int nNumberOfCopies, bool bCollated, int nStartPage, int nEndPage)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintOut(bPrompt, nNumberOfCopies, bCollated, nStartPage, nEndPage);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { bPrompt, nNumberOfCopies, bCollated, nStartPage, nEndPage });
            }
        }

        /// <summary>
        /// The list of ranges is passed through as given and put into the error context as one
        /// object.
        /// </summary>
        public void PrintOut4(string strReportGUID, bool bPrompt, int nNumberOfCopies, bool bCollated, List<Tuple<int, int>> listPageRanges)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintOut(bPrompt, nNumberOfCopies, bCollated, listPageRanges);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { bPrompt, nNumberOfCopies, bCollated, listPageRanges });
            }
        }

        /// <summary>
        /// Calls the no-argument PrintOut, so the error context holds only the GUID.
        /// </summary>
        public void PrintOut5(string strReportGUID)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintOut();
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);
            }
        }

        /// <summary>
        /// Returns the report's PrinterSetupEx result for the given window handle; 0 is the
        /// fallback value.
        /// </summary>
        public int PrinterSetupEx(string strReportGUID, int hWindow)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PrinterSetupEx(hWindow));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { hWindow });

                return (0);
            }
        }

        /// <summary>
        /// Forwards the preview flag and the current page number to the three-argument
        /// PrinterSetupEx and falls back to 0 like PrinterSetupEx.
        /// </summary>
        public int PrinterSetupEx2(string strReportGUID, int hWindow, bool bReportPreviewOpen, int nCurrentPageNumber)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PrinterSetupEx(hWindow, bReportPreviewOpen, nCurrentPageNumber));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { hWindow, bReportPreviewOpen });

                return (0);
            }
        }

        /// <summary>
        /// Returns the report's upgrade result; the error message and the Crystal report flag come
        /// back through the ref parameters, and their values at the time of failure go into the
        /// error context. The fallback is false.
        /// </summary>
        public bool EnsureCrystalReportUpgraded(string strReportGUID, string strReportFilename, bool bMustBeCrystalReport
            , ref string rstrErrorMessage, ref bool rbIsCrystalReport, bool bReportError)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).EnsureCrystalReportUpgraded(strReportFilename, bMustBeCrystalReport
                    , ref rstrErrorMessage, ref rbIsCrystalReport, bReportError));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename, bMustBeCrystalReport, rstrErrorMessage
                         , rbIsCrystalReport, bReportError });

                return (false);
            }
        }

        /// <summary>
        /// Asks the report whether the given file needs upgrading; the fallback is false.
        /// </summary>
        public bool DoesReportNeedUpgrade(string strReportGUID, string strReportFilename)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).DoesReportNeedUpgrade(strReportFilename));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strReportFilename });

                return (false);
            }
        }

        /// <summary>
        /// Reads the last error text recorded by Exceptions for this GUID and turns null into an
        /// empty string, so the caller always gets a string. The report itself is not looked up
        /// here.
        /// </summary>
        public string GetLastErrorText(string strReportGUID)
        {
            return (Exceptions.GetLastErrorText(strReportGUID) ?? "");
        }

        /// <summary>
        /// Has no try/catch, so an exception from the lookup or the property reaches the caller
        /// without passing through ThrowFaultException.
        /// </summary>
        public int GetMinimumCrystalReportsMajorVersion(string strReportGUID)
        {
            return (ReportService.GetObject(strReportGUID).MinimumCrystalReportsMajorVersion);
        }

        /// <summary>
        /// Same lookup without a try/catch as the major version getter.
        /// </summary>
        public int GetMinimumCrystalReportsMinorVersion(string strReportGUID)
        {
            return (ReportService.GetObject(strReportGUID).MinimumCrystalReportsMinorVersion);
        }

        /// <summary>
        /// The database is returned as a reference string made by DatabaseService under the
        /// report's GUID; a report with no database gives null.
        /// </summary>
        public string GetDatabase(string strReportGUID)
        {
            try
            {
                IDatabase database = ReportService.GetObject(strReportGUID).Database;

                return ((database == null) ? null : DatabaseService.GetReference(strReportGUID, database));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Each definition in the array becomes a reference string through CreateReferences under
        /// the report's GUID; a null array gives null rather than an empty array.
        /// </summary>
        public string[] GetParameterFieldDefinitions(string strReportGUID)
        {
            try
            {
                IParameterFieldDefinition[] parameterFieldDefinitions = ReportService.GetObject(strReportGUID).ParameterFieldDefinitions;

                return ((parameterFieldDefinitions == null) ? null : ParameterFieldDefinitionService.CreateReferences(strReportGUID, parameterFieldDefinitions));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Looks a single parameter definition up by name and returns its reference, or null when
        /// the report finds none.
        /// </summary>
        public string GetParameterFieldDefinition(string strReportGUID, string strParameterName)
        {
            try
            {
                IParameterFieldDefinition parameterFieldDefinition = ReportService.GetObject(strReportGUID).GetParameterFieldDefinition(strParameterName);

                return ((parameterFieldDefinition == null) ? null : ParameterFieldDefinitionService.GetReference(strReportGUID, parameterFieldDefinition));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strParameterName });

                return (null);
            }
        }

        /// <summary>
        /// Same shape as GetParameterFieldDefinitions, with references made by
        /// FormulaFieldDefinitionService.
        /// </summary>
        public string[] GetFormulaFieldDefinitions(string strReportGUID)
        {
            try
            {
                IFormulaFieldDefinition[] formulaFieldDefinitions = ReportService.GetObject(strReportGUID).FormulaFieldDefinitions;

                return ((formulaFieldDefinitions == null) ? null : FormulaFieldDefinitionService.CreateReferences(strReportGUID, formulaFieldDefinitions));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Looks a single formula definition up by name and returns its reference, or null when
        /// none is found.
        /// </summary>
        public string GetFormulaFieldDefinition(string strReportGUID, string strFormulaName)
        {
            try
            {
                IFormulaFieldDefinition formulaFieldDefinition = ReportService.GetObject(strReportGUID).GetFormulaFieldDefinition(strFormulaName);

                return ((formulaFieldDefinition == null) ? null : FormulaFieldDefinitionService.GetReference(strReportGUID, formulaFieldDefinition));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strFormulaName });

                return (null);
            }
        }

        /// <summary>
        /// Sections go back as reference strings through SectionService; a null array from the
        /// report gives null.
        /// </summary>
        public string[] GetSections(string strReportGUID)
        {
            try
            {
                ISection[] sections = ReportService.GetObject(strReportGUID).Sections;

                return ((sections == null) ? null : SectionService.CreateReferences(strReportGUID, sections));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Export options go back as one reference string from ExportOptionsService, or null when
        /// the report has none.
        /// </summary>
        public string GetExportOptions(string strReportGUID)
        {
            try
            {
                IExportOptions exportOptions = ReportService.GetObject(strReportGUID).ExportOptions;

                return ((exportOptions == null) ? null : ExportOptionsService.GetReference(strReportGUID, exportOptions));
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Setter pattern: assign the property on the looked-up report; the value being set is the
        /// only extra error context.
        /// </summary>
        public void SetPrinterName(string strReportGUID, string strName)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrinterName = strName;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strName });
            }
        }

        /// <summary>
        /// Getter pattern: return the property; reference-typed getters fall back to null.
        /// </summary>
        public string GetPrinterName(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PrinterName);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        public void SetPaperSource(string strReportGUID, int nSource)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PaperSource = nSource;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nSource });
            }
        }

        /// <summary>
        /// Numeric getters fall back to 0 on the error path.
        /// </summary>
        public int GetPaperSource(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PaperSource);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        public void SetPaperSize(string strReportGUID, int nSize)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PaperSize = nSize;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nSize });
            }
        }

        public int GetPaperSize(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PaperSize);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        public void SetPaperOrientation(string strReportGUID, int nOrientation)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PaperOrientation = nOrientation;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nOrientation });
            }
        }

        public int GetPaperOrientation(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).PaperOrientation);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        /// <summary>
        /// Only a setter for the print date is exposed here; there is no matching getter.
        /// </summary>
        public void SetPrintDate(string strReportGUID, DateTime dtDate)
        {
            try
            {
                ReportService.GetObject(strReportGUID).PrintDate = dtDate;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { dtDate });
            }
        }

        public void SetTopMargin(string strReportGUID, int nMargin)
        {
            try
            {
                ReportService.GetObject(strReportGUID).TopMargin = nMargin;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nMargin });
            }
        }

        public int GetTopMargin(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).TopMargin);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        public void SetBottomMargin(string strReportGUID, int nMargin)
        {
            try
            {
                ReportService.GetObject(strReportGUID).BottomMargin = nMargin;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nMargin });
            }
        }

        public int GetBottomMargin(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).BottomMargin);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        public void SetLeftMargin(string strReportGUID, int nMargin)
        {
            try
            {
                ReportService.GetObject(strReportGUID).LeftMargin = nMargin;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nMargin });
            }
        }

        public int GetLeftMargin(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).LeftMargin);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        public void SetRightMargin(string strReportGUID, int nMargin)
        {
            try
            {
                ReportService.GetObject(strReportGUID).RightMargin = nMargin;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { nMargin });
            }
        }

        public int GetRightMargin(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).RightMargin);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (0);
            }
        }

        /// <summary>
        /// The formula string is assigned to the report as given, null included, and recorded on
        /// failure.
        /// </summary>
        public void SetRecordSelectionFormula(string strReportGUID, string strFormula)
        {
            try
            {
                ReportService.GetObject(strReportGUID).RecordSelectionFormula = strFormula;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strFormula });
            }
        }

        public string GetRecordSelectionFormula(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).RecordSelectionFormula);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        public string GetFilename(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).Filename);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        public string GetName(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).Name);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        public void SetReportTitle(string strReportGUID, string strTitle)
        {
            try
            {
                ReportService.GetObject(strReportGUID).ReportTitle = strTitle;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strTitle });
            }
        }

        public string GetReportTitle(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).ReportTitle);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        public void SetKeywordsInReport(string strReportGUID, string strKeywords)
        {
            try
            {
                ReportService.GetObject(strReportGUID).KeywordsInReport = strKeywords;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strKeywords });
            }
        }

        public string GetKeywordsInReport(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).KeywordsInReport);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }

        /// <summary>
        /// Falls back to false on the error path.
        /// </summary>
        public bool GetIsSubreport(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).IsSubreport);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (false);
            }
        }

        /// <summary>
        /// Assigns the letterhead type chosen by the caller; the enum value is the only extra error
        /// context.
        /// </summary>
        public void SetSelectedLetterheadType(string strReportGUID, LetterheadType eLetterheadType)
        {
            try
            {
                ReportService.GetObject(strReportGUID).SelectedLetterheadType = eLetterheadType;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { eLetterheadType });
            }
        }

        /// <summary>
        /// Falls back to kLetterheadTypeNone on the error path.
        /// </summary>
        public LetterheadType GetSelectedLetterheadType(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).SelectedLetterheadType);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (LetterheadType.kLetterheadTypeNone);
            }
        }

        /// <summary>
        /// Stores the image file name on the report as given.
        /// </summary>
        public void SetCustomLetterheadImageFilename(string strReportGUID, string strImageFilename)
        {
            try
            {
                ReportService.GetObject(strReportGUID).CustomLetterheadImageFilename = strImageFilename;
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID, new object[] { strImageFilename });
            }
        }

        public string GetCustomLetterheadImageFilename(string strReportGUID)
        {
            try
            {
                return (ReportService.GetObject(strReportGUID).CustomLetterheadImageFilename);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);

                return (null);
            }
        }
        #endregion Interface IReportService Implementation


        #region IReportService implementaion

        /// <summary>
        /// Follows the same lookup, forward and fault pattern, with only the GUID as error context.
        /// </summary>
        public void InsertCustomLetterhead(string strReportGUID)
        {
            try
            {
                ReportService.GetObject(strReportGUID).InsertCustomLetterhead();
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strReportGUID);
            }
        }

        #endregion
    }
}
