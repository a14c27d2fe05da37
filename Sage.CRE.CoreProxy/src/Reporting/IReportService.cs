/*
 * WCF contract for working with one loaded report. It covers loading and closing, connection and
 * table location settings, refresh, export, saving, printer selection and printing, upgrade
 * checks, page setup, formulas, titles, keywords and letterhead. Each operation takes the report's
 * identifying string first. Related objects, such as subreports, parameter and formula
 * definitions, sections and export options, come back as strings or string arrays. Variants carry
 * numbered names, such as Load2 and PrintOut5, because each method in a WCF contract needs a
 * distinct operation name, so overloads cannot be used.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IReportService
    {
        [OperationContract]
        void Load(string strReportGUID, string strReportFilename);

        /// <summary>
        /// Each numbered Load adds one boolean to the previous signature, so existing callers keep
        /// using the shorter operation.
        /// </summary>
        [OperationContract]
        void Load2(string strReportGUID, string strReportFilename, bool bReportNeedsUpgradingError);

        [OperationContract]
        void Load3(string strReportGUID, string strReportFilename, bool bReportNeedsUpgradingError, bool bDisplayErrorMessage);

        [OperationContract]
        void Close(string strReportGUID);

        /// <summary>
        /// WCF sends ref parameters with the request and returns them in the reply, so the caller
        /// receives the major and minor version through its two int arguments.
        /// </summary>
        [OperationContract]
        void GetVersion(string strReportGUID, ref int rnMajorVersion, ref int rnMinorVersion);

        [OperationContract]
        string OpenSubreport(string strReportGUID, string strSubreportName);

        /// <summary>
        /// The two ref string arrays travel both ways, so whatever the service puts in them returns
        /// to the caller unless the call ends in a fault. The flags and eType choose integrated
        /// security, subreport coverage, custom connections and DSN use.
        /// </summary>
        [OperationContract]
        void SetConnectionInformation(string strReportGUID, string strServerName, string strDatabaseName, string strUserID, string strUserPassword, ref string[] saNamesOfReportsWithOverridenServerNames,
            ref string[] saOverrideReportServerNames, bool bUseIntegratedSecurity, bool bSetSubreportConnectionInformation, STO.Core.Reporting.ConnectionInfoType eType, bool bAllowCustomConnection, bool bUsingDSN);


        /// <summary>
        /// Unlike SetConnectionInformation, this takes a data file and a search path instead of a
        /// database name, and it has no ref outputs.
        /// </summary>
        [OperationContract]
        void ModifyConnectionInformation(string strReportGUID, string strServerName, string strUserID, string strUserPassword, string strDataFile, string strDataFileSearchPath, bool bSetSubreportConnectionInformation);

        [OperationContract]
        void SetTableLocation(string strReportGUID, string strTableName, string strServerName, string strDataFile);

        [OperationContract]
        void Refresh(string strReportGUID);

        /// <summary>
        /// Export and PrintOut take a bPrompt flag, while SaveAs and SelectPrinter take everything
        /// as arguments.
        /// </summary>
        [OperationContract]
        void Export(string strReportGUID, bool bPrompt);

        [OperationContract]
        void SaveAs(string strReportGUID, string strReportFilename, bool bSaveDataWithReport);

        [OperationContract]
        void SelectPrinter(string strReportGUID, string strPrinterDriver, string strPrinterName, string strPrinterPort);

        [OperationContract]
        void PrintOut(string strReportGUID, bool bPrompt);

        [OperationContract]
        void PrintOut2(string strReportGUID, bool bPrompt, int nNumberOfCopies);

        /// <summary>
        /// PrintOut3 takes one start and end page. PrintOut4 replaces these with a list of int
        /// pairs, so several page ranges go in one call.
        /// </summary>
        [OperationContract]
        void PrintOut3(string strReportGUID, bool bPrompt, int nNumberOfCopies, bool bCollated, int nStartPage, int nEndPage);

        [OperationContract]
        void PrintOut4(string strReportGUID, bool bPrompt, int nNumberOfCopies, bool bCollated, List<Tuple<int, int>> listPageRanges);

        /// <summary>
        /// PrintOut5 takes only the report identifier, with no prompt flag, copy count or page
        /// range.
        /// </summary>
        [OperationContract]
        void PrintOut5(string strReportGUID);

        /// <summary>
        /// The window handle is an int here, unlike the IntPtr handles of IReportFormService, so it
        /// carries 32 bits. Both setup variants return an int result.
        /// </summary>
        [OperationContract]
        int PrinterSetupEx(string strReportGUID, int hWindow);

        [OperationContract]
        int PrinterSetupEx2(string strReportGUID, int hWindow, bool bReportPreviewOpen, int nCurrentPageNumber);

        /// <summary>
        /// Returns a bool and also fills two ref values, an error message and a report-type flag.
        /// Both come back in the reply unless the call ends in a fault.
        /// </summary>
        [OperationContract]
        bool EnsureCrystalReportUpgraded(string strReportGUID, string strReportFilename, bool bMustBeCrystalReport, ref string rstrErrorMessage, ref bool rbIsCrystalReport, bool bReportError);
        
        [OperationContract]
        bool DoesReportNeedUpgrade(string strReportGUID, string strReportFilename);

        [OperationContract]
        string GetLastErrorText(string strReportGUID);

        /// <summary>
        /// The minimum major and minor versions are separate operations, so reading both takes two
        /// round trips.
        /// </summary>
        [OperationContract]
        int GetMinimumCrystalReportsMajorVersion(string strReportGUID);

        [OperationContract]
        int GetMinimumCrystalReportsMinorVersion(string strReportGUID);

        [OperationContract]
        string GetDatabase(string strReportGUID);

        /// <summary>
        /// Definitions come as a plural operation returning all of them as strings and a by-name
        /// operation returning one. Formula definitions follow the same pattern.
        /// </summary>
        [OperationContract]
        string[] GetParameterFieldDefinitions(string strReportGUID);

        [OperationContract]
        string GetParameterFieldDefinition(string strReportGUID, string strParameterName);

        [OperationContract]
        string[] GetFormulaFieldDefinitions(string strReportGUID);

        [OperationContract]
        string GetFormulaFieldDefinition(string strReportGUID, string strFormulaName);

        [OperationContract]
        string[] GetSections(string strReportGUID);

        [OperationContract]
        string GetExportOptions(string strReportGUID);

        [OperationContract]
        void SetPrinterName(string strReportGUID, string strName);

        [OperationContract]
        string GetPrinterName(string strReportGUID);

        /// <summary>
        /// Paper source, size and orientation are plain ints rather than enums, so the contract
        /// does not restrict their values.
        /// </summary>
        [OperationContract]
        void SetPaperSource(string strReportGUID, int nSource);

        [OperationContract]
        int GetPaperSource(string strReportGUID);

        [OperationContract]
        void SetPaperSize(string strReportGUID, int nSize);

        [OperationContract]
        int GetPaperSize(string strReportGUID);

        [OperationContract]
        void SetPaperOrientation(string strReportGUID, int nOrientation);

        [OperationContract]
        int GetPaperOrientation(string strReportGUID);

        /// <summary>
        /// SetPrintDate is the only DateTime operation, and it has no matching getter.
        /// </summary>
        [OperationContract]
        void SetPrintDate(string strReportGUID, DateTime dtDate);

        /// <summary>
        /// The four margins are plain ints with paired getters; the contract does not state their
        /// unit.
        /// </summary>
        [OperationContract]
        void SetTopMargin(string strReportGUID, int nMargin);

        [OperationContract]
        int GetTopMargin(string strReportGUID);

        [OperationContract]
        void SetBottomMargin(string strReportGUID, int nMargin);

        [OperationContract]
        int GetBottomMargin(string strReportGUID);

        [OperationContract]
        void SetLeftMargin(string strReportGUID, int nMargin);

        [OperationContract]
        int GetLeftMargin(string strReportGUID);

        [OperationContract]
        void SetRightMargin(string strReportGUID, int nMargin);

        [OperationContract]
        int GetRightMargin(string strReportGUID);

        /// <summary>
        /// The record selection formula travels as raw formula text in a string.
        /// </summary>
        [OperationContract]
        void SetRecordSelectionFormula(string strReportGUID, string strFormula);

        [OperationContract]
        string GetRecordSelectionFormula(string strReportGUID);

        [OperationContract]
        string GetFilename(string strReportGUID);

        [OperationContract]
        string GetName(string strReportGUID);

        [OperationContract]
        void SetReportTitle(string strReportGUID, string strTitle);

        [OperationContract]
        string GetReportTitle(string strReportGUID);

        [OperationContract]
        void SetKeywordsInReport(string strReportGUID, string strKeywords);

        [OperationContract]
        string GetKeywordsInReport(string strReportGUID);

        [OperationContract]
        Boolean GetIsSubreport(string strReportGUID);

        /// <summary>
        /// The custom image file name and InsertCustomLetterhead are separate operations, and
        /// nothing in the contract orders them.
        /// </summary>
        [OperationContract]
        void SetSelectedLetterheadType(string strReportGUID, STO.Core.Reporting.LetterheadType eLetterheadType);

        [OperationContract]
        STO.Core.Reporting.LetterheadType GetSelectedLetterheadType(string strReportGUID);

        [OperationContract]
        void SetCustomLetterheadImageFilename(string strReportGUID, string strImageFilename);

        [OperationContract]
        string GetCustomLetterheadImageFilename(string strReportGUID);

        [OperationContract]
        void InsertCustomLetterhead(string strReportGUID);
    }
}
