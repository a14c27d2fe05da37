// Stand-in for the report engine's API (Sage.STO.Core.Reporting): its interfaces and enums, with
// the members that the parts call. The engine itself is the plain stand-in in Report.cs.
using System;
using System.Collections.Generic;

namespace Sage.STO.Core.Reporting
{
    public enum ExportDestinationType { NoDestination, DiskFile }

    public enum ExportFormatType { NoFormat, PortableDocFormat, Text }

    public enum FieldValueType { StringField, NumberField, CurrencyField, BooleanField, DateField, DateTimeField }

    public enum ParameterDiscreteOrRangeKind { DiscreteValue, RangeValue, DiscreteAndRangeValue }

    public enum ConnectionInfoType { Default, Odbc, OleDb }

    public enum LetterheadType { kLetterheadTypeNone, kLetterheadTypeStandard, kLetterheadTypeCustom }

    public enum ToolPanelViewType { None, GroupTree, ParameterPanel }

    public enum ReportObjectKind { TextObject, FieldObject, PictureObject, SubreportObject }

    public interface IReport
    {
        void Load(string filename);
        void Load(string filename, bool reportNeedsUpgradingError);
        void Load(string filename, bool reportNeedsUpgradingError, bool displayErrorMessage);
        void Close();
        void GetVersion(ref int majorVersion, ref int minorVersion);
        IReport OpenSubreport(string subreportName);
        void SetConnectionInformation(string serverName, string databaseName, string userId, string password,
            ref string[] namesOfReportsWithOverridenServerNames, ref string[] overrideReportServerNames,
            bool useIntegratedSecurity, bool setSubreportConnectionInformation, ConnectionInfoType type,
            bool allowCustomConnection, bool usingDsn);
        void ModifyConnectionInformation(string serverName, string userId, string password, string dataFile,
            string dataFileSearchPath, bool setSubreportConnectionInformation);
        void SetTableLocation(string tableName, string serverName, string dataFile);
        void Refresh();
        void Export(bool prompt);
        void SaveAs(string filename, bool saveDataWithReport);
        void SelectPrinter(string printerDriver, string printerName, string printerPort);
        void PrintOut();
        void PrintOut(bool prompt);
        void PrintOut(bool prompt, int numberOfCopies);
        void PrintOut(bool prompt, int numberOfCopies, bool collated, int startPage, int endPage);
        void PrintOut(bool prompt, int numberOfCopies, bool collated, List<Tuple<int, int>> pageRanges);
        int PrinterSetupEx(int hWindow);
        int PrinterSetupEx(int hWindow, bool reportPreviewOpen, int currentPageNumber);
        bool EnsureCrystalReportUpgraded(string filename, bool mustBeCrystalReport, ref string errorMessage,
            ref bool isCrystalReport, bool reportError);
        bool DoesReportNeedUpgrade(string filename);
        IParameterFieldDefinition GetParameterFieldDefinition(string name);
        IFormulaFieldDefinition GetFormulaFieldDefinition(string name);
        void InsertCustomLetterhead();
        int MinimumCrystalReportsMajorVersion { get; }
        int MinimumCrystalReportsMinorVersion { get; }
        IDatabase Database { get; }
        IParameterFieldDefinition[] ParameterFieldDefinitions { get; }
        IFormulaFieldDefinition[] FormulaFieldDefinitions { get; }
        ISection[] Sections { get; }
        IExportOptions ExportOptions { get; }
        string PrinterName { get; set; }
        int PaperSource { get; set; }
        int PaperSize { get; set; }
        int PaperOrientation { get; set; }
        DateTime PrintDate { set; }
        int TopMargin { get; set; }
        int BottomMargin { get; set; }
        int LeftMargin { get; set; }
        int RightMargin { get; set; }
        string RecordSelectionFormula { get; set; }
        string Filename { get; }
        string Name { get; }
        string ReportTitle { get; set; }
        string KeywordsInReport { get; set; }
        bool IsSubreport { get; }
        LetterheadType SelectedLetterheadType { get; set; }
        string CustomLetterheadImageFilename { get; set; }
    }

    public interface IDatabase
    {
        IDatabaseTable[] DatabaseTables { get; }
    }

    public interface IDatabaseTable
    {
        void SetLogonInfo(string serverName, string databaseName, string userId, string password);
        void SetDataSourceFromRecordsetXML(string xml);
        void AddConnectionProperty(string name, string value);
        void DeleteConnectionProperty(string name);
        void DeleteAllConnectionProperties();
        void ApplyLogonInfo();
        bool TestConnectivity();
        string Name { get; }
        string Location { get; set; }
        string DLLName { get; }
        string LogOnServerName { get; }
    }

    public interface ISection
    {
        string Name { get; }
        IReportObject[] ReportObjects { get; }
    }

    public interface IReportObject
    {
        string Name { get; }
        ReportObjectKind Kind { get; }
    }

    public interface ISubreportObject : IReportObject
    {
        string SubreportName { get; }
        IReport OpenSubreport(string subreportName);
    }

    public interface IFormulaFieldDefinition
    {
        string Name { get; }
        string Text { get; set; }
        FieldValueType ValueType { get; }
    }

    public interface IParameterFieldDefinition
    {
        string Name { get; }
        string ParameterFieldName { get; }
        string ReportName { get; }
        string PromptText { get; }
        ParameterDiscreteOrRangeKind DiscreteOrRangeKind { get; }
        bool AllowNullValue { get; set; }
        bool EnableAllowEditingDefaultValue { get; }
        bool EnableAllowMultipleValue { get; }
        bool IsLinked { get; }
        bool IsOptionalPrompt { get; set; }
        bool InUse { get; }
        bool IsDefaultValueSet { get; }
        int NumberOfDefaultValues { get; }
        IParameterValue[] DefaultValues { get; }
        object FirstDefaultValue { get; }
        bool HasCurrentValue { get; }
        int NumberOfCurrentValues { get; }
        void AddCurrentDiscreteValue(object value);
        void AddCurrentRangeValue(object startValue, object endValue);
        void AddNullCurrentDiscreteValue();
        void ClearCurrentValues();
        void ApplyCurrentValues();
        IParameterValue[] CurrentValues { get; }
        FieldValueType ValueType { get; }
        object CurrentValue { set; }
    }

    public interface IParameterValue
    {
        string Description { get; }
        bool IsRange { get; }
        object DiscreteValue { get; }
        IParameterDiscreteValue GetAsParameterDiscreteValue();
        IParameterRangeValue GetAsParameterRangeValue();
    }

    public interface IParameterDiscreteValue
    {
        object DiscreteValue { get; }
    }

    public interface IParameterRangeValue
    {
        object StartValue { get; }
        object EndValue { get; }
    }

    public interface IExportOptions
    {
        string MailToList { get; set; }
        string MailSubject { get; set; }
        string MailMessage { get; set; }
        ExportDestinationType DestinationType { get; set; }
        ExportFormatType FormatType { get; set; }
        string HTMLFileName { get; set; }
        string XMLFileName { get; set; }
        string DiskFileName { get; set; }
    }

    public interface ICrystalReportUpgrader
    {
        bool UpgradeCrystalReport(string filename, bool overwriteReportFile, int numberOfTries);
        string GetStatisticsAsXML();
        string GetLogAsXML();
    }

    public interface IProxyInformation
    {
        bool KillProxyOnReportClose { get; set; }
        IReport KillProxyOnReportCloseReport { get; set; }
        int NumberReportFormsOpen { get; }
        bool IsProxyDead { get; }
    }

    /// <summary>
    /// A preview window that shows one report.
    /// </summary>
    public interface IReportForm
    {
        IntPtr GetWindowHandle();
        void Activate();
        void Close();
        void SetReportSource();
        IReport Report { get; set; }
        bool ShowEmailPDFButton { get; set; }
        int ActivateFormMessage { get; set; }
        int ReportPrintedMessage { get; set; }
        int FormClosedMessage { get; set; }
        bool IsFormClosed { get; set; }
        string TitleText { get; set; }
        IntPtr ParentWindowHandle { get; set; }
        bool Visible { get; set; }
        double Opacity { get; set; }
        bool KillProxyOnClose { get; set; }
        void AddEmailAddress(string emailAddress);
        List<string> EmailAddresses { get; set; }
        string EmailSubjectText { get; set; }
        string EmailBodyText { get; set; }
        string EmailAttachmentFilename { get; set; }
    }

    /// <summary>
    /// The report viewer's settings and pages.
    /// </summary>
    public interface IReportUserControl
    {
        IReport Report { get; set; }
        bool ShowCloseButton { get; set; }
        bool ShowRefreshButton { get; set; }
        bool EnableDrillDown { get; set; }
        bool DisplayBackgroundEdge { get; set; }
        bool ShowExportButton { get; set; }
        bool DisplayToolbar { get; set; }
        ToolPanelViewType ToolPanelView { get; set; }
        bool EnableRefresh { get; set; }
        bool EnableToolTips { get; set; }
        bool ReuseParameterValuesOnRefresh { get; set; }
        bool ShowCopyButton { get; set; }
        bool ShowGotoPageButton { get; set; }
        bool ShowPageNavigateButtons { get; set; }
        bool ShowParameterPanelButton { get; set; }
        bool ShowPrintButton { get; set; }
        bool ShowTextSearchButton { get; set; }
        bool ShowZoomButton { get; set; }
        int CurrentPageNumber { get; }
        int LastPageNumber { get; }
    }
}
