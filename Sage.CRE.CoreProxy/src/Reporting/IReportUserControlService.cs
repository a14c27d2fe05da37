/*
 * Declares a WCF service contract through which a client drives a report viewer control that lives
 * on the service side. Every operation takes a GUID string naming one control instance, so a
 * single service can serve several controls and each call first selects which one it acts on.
 * Viewer settings appear as Set/Get operation pairs, since OperationContract applies to methods
 * and not to properties. None of the operations is marked one-way, so a client waits for each
 * reply, including on void calls.
 */
using System;

using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    /// <summary>
    /// WCF interface definition for the report user control service.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/CRE.ServiceContracts.Reporting")]
    public interface IReportUserControlService
    {
        /// <summary>
        /// Returns the HWND of the report viewer control.
        /// </summary>
        /// <param name="strReportUserControlGUID">Report user control GUID.</param>
        [OperationContract]
        IntPtr GetWindowHandle(String strReportUserControlGUID);

        /// <summary>
        /// Opacity travels as a double, and the contract sets no range for it, so any limit is left
        /// to the implementing service.
        /// </summary>
        [OperationContract]
        void SetOpacity(String strReportUserControlGUID, double dOpacity);
        [OperationContract]
        double GetOpacity(String strReportUserControlGUID);
        [OperationContract]
        void SetReportSource(String strReportUserControlGUID);
        [OperationContract]
        void RefreshReport(String strReportUserControlGUID);
        /// <summary>
        /// The report file name is passed as a plain string alongside the control GUID, so the
        /// control is told which file to load in a single call.
        /// </summary>
        [OperationContract]
        void LoadReportDocument(String strReportUserControlGUID, String strReportFilename);
        [OperationContract]
        void RefreshReportDocumentData(String strReportUserControlGUID);
        [OperationContract]
        void ExportReport(String strReportUserControlGUID);
        /// <summary>
        /// Seven values go in one call, so a single round trip covers table locations and
        /// credentials for the loaded report and, when the Boolean is true, for its subreports as
        /// well.
        /// </summary>
        [OperationContract]
        void SetReportDocumentTableLocationsAndUserCredentials(String strReportUserControlGUID, String strServerName, String strTableNamePrefix, String strNewTableNamePrefix, String strUserID, String strPassword, Boolean bIncludeSubReports);
        [OperationContract]
        void ReleaseReport(String strReportUserControlGUID);
        /// <summary>
        /// The paging operations take no page argument, so each one acts relative to the control's
        /// current page; GetCurrentPageNumber and GetLastPageNumber let a client read back where
        /// paging ended up.
        /// </summary>
        [OperationContract]
        void ShowFirstPage(String strReportUserControlGUID);
        [OperationContract]
        void ShowLastPage(String strReportUserControlGUID);
        [OperationContract]
        void ShowPreviousPage(String strReportUserControlGUID);
        [OperationContract]
        void ShowNextPage(String strReportUserControlGUID);
        /// <summary>
        /// The zoom level is a bare int, and the contract gives no valid range or meaning for
        /// particular values.
        /// </summary>
        [OperationContract]
        void Zoom(String strReportUserControlGUID, int nLevel);

        /// <summary>
        /// A second GUID string names the report, so the control and the report are each identified
        /// the same way. GetReport returns a string rather than an object.
        /// </summary>
        [OperationContract]
        void SetReport(String strReportUserControlGUID, String strReportGUID);
        [OperationContract]
        string GetReport(String strReportUserControlGUID);

        /// <summary>
        /// From here on, each Set operation has a matching Get that reads the same setting back for
        /// the control named by the GUID.
        /// </summary>
        [OperationContract]
        void SetShowCloseButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowCloseButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowRefreshButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowRefreshButton(String strReportUserControlGUID);

        [OperationContract]
        void SetEnableDrillDown(String strReportUserControlGUID, Boolean bEnable);
        [OperationContract]
        Boolean GetEnableDrillDown(String strReportUserControlGUID);

        [OperationContract]
        void SetDisplayBackgroundEdge(String strReportUserControlGUID, Boolean bDisplay);
        [OperationContract]
        Boolean GetDisplayBackgroundEdge(String strReportUserControlGUID);

        [OperationContract]
        void SetShowExportButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowExportButton(String strReportUserControlGUID);

        /// <summary>
        /// The page numbers are returned as ints, and the contract does not say what they hold
        /// before a report is loaded.
        /// </summary>
        [OperationContract]
        int GetCurrentPageNumber(String strReportUserControlGUID);

        [OperationContract]
        int GetLastPageNumber(String strReportUserControlGUID);

        [OperationContract]
        void SetDisplayToolbar(String strReportUserControlGUID, Boolean bDisplay);
        [OperationContract]
        Boolean GetDisplayToolbar(String strReportUserControlGUID);

        /// <summary>
        /// The view type is declared in STO.Core.Reporting rather than in this namespace, and both
        /// the Set and the Get use that same type.
        /// </summary>
        [OperationContract]
        void SetToolPanelView(String strReportUserControlGUID, STO.Core.Reporting.ToolPanelViewType eType);
        [OperationContract]
        STO.Core.Reporting.ToolPanelViewType GetToolPanelView(String strReportUserControlGUID);

        [OperationContract]
        void SetEnableRefresh(String strReportUserControlGUID, Boolean bEnable);
        [OperationContract]
        Boolean GetEnableRefresh(String strReportUserControlGUID);

        [OperationContract]
        void SetEnableToolTips(String strReportUserControlGUID, Boolean bEnable);
        [OperationContract]
        Boolean GetEnableToolTips(String strReportUserControlGUID);

        [OperationContract]
        void SetReuseParameterValuesOnRefresh(String strReportUserControlGUID, Boolean bReuse);
        [OperationContract]
        Boolean GetReuseParameterValuesOnRefresh(String strReportUserControlGUID);

        [OperationContract]
        void SetShowCopyButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowCopyButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowGotoPageButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowGotoPageButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowPageNavigateButtons(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowPageNavigateButtons(String strReportUserControlGUID);

        [OperationContract]
        void SetShowParameterPanelButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowParameterPanelButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowPrintButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowPrintButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowTextSearchButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowTextSearchButton(String strReportUserControlGUID);

        [OperationContract]
        void SetShowZoomButton(String strReportUserControlGUID, Boolean bShow);
        [OperationContract]
        Boolean GetShowZoomButton(String strReportUserControlGUID);
    }
}
