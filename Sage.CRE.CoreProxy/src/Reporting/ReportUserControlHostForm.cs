/*
 * Builds a form whose only child is a Sage_STO_Core.ReportUserControl filling the client area.
 * Each action and property declared here passes straight through to that control. The form keeps
 * no state of its own, so any value read back is whatever the control holds at that moment.
 * Exceptions from the control reach the caller unchanged.
 */
using System;
using System.Windows.Forms;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting {
    /// <summary>
    /// Top-level window that hosts one report viewer, so that a client can take its handle and
    /// embed the viewer in its own window. Every member is forwarded to the viewer.
    /// </summary>
    public class ReportUserControlHostForm : Form, IReportUserControl {

        //==========================================================================
        // Visual components
        //==========================================================================

        private Sage_STO_Core.ReportUserControl ctlReportUserControl;

        /// <summary>
        /// Builds the layout by hand. Every member below dereferences ctlReportUserControl with no
        /// null check, so the control must exist before any of them is called.
        /// </summary>
        public ReportUserControlHostForm()
            : base() {

            // Initialize component
            this.ctlReportUserControl = new Sage_STO_Core.ReportUserControl();
            // Fill docking makes the viewer take the whole client area and follow it whenever the
            // form is resized.
            this.ctlReportUserControl.Dock = DockStyle.Fill;
            this.ctlReportUserControl.Name = "ctlReportUserControl";
            // 1000 by 500 is only the initial client size; because of Fill docking the viewer
            // starts at the same 1000 by 500.
            this.ClientSize = new System.Drawing.Size(1000, 500);
            // The viewer must be in Controls to become a child window of the form, to be laid out
            // and shown, and to be disposed together with the form.
            this.Controls.Add(this.ctlReportUserControl);
            this.Name = "ReportUserControlHostForm";
            // Keeps this host window off the taskbar.
            this.ShowInTaskbar = false;
            this.Text = "Report";
        }

        //==========================================================================
        // Viewer actions
        //==========================================================================

        public void SetReportSource() {
            // Takes no arguments, so which source is set is decided entirely inside the control.
            this.ctlReportUserControl.SetReportSource();
        }

        public void RefreshReport() {
            this.ctlReportUserControl.RefreshReport();
        }

        public void RefreshReportDocumentData() {
            this.ctlReportUserControl.RefreshReportDocumentData();
        }

        public void ExportReport() {
            this.ctlReportUserControl.ExportReport();
        }

        /// <summary>
        /// Only the control's report is released here; the form and the control stay alive until
        /// the form itself is disposed.
        /// </summary>
        public void ReleaseReport() {
            this.ctlReportUserControl.ReleaseReport();
        }

        /// <summary>
        /// The four page methods only forward the request; read CurrentPageNumber afterwards to see
        /// where the viewer actually is.
        /// </summary>
        public void ShowFirstPage() {
            this.ctlReportUserControl.ShowFirstPage();
        }

        public void ShowLastPage() {
            this.ctlReportUserControl.ShowLastPage();
        }

        public void ShowPreviousPage() {
            this.ctlReportUserControl.ShowPreviousPage();
        }

        public void ShowNextPage() {
            this.ctlReportUserControl.ShowNextPage();
        }

        /// <summary>
        /// The file name is passed as given, with no null or existence check here, so any failure
        /// to load comes from the control.
        /// </summary>
        public void LoadReportDocument(string strReportFilename) {
            this.ctlReportUserControl.LoadReportDocument(strReportFilename);
        }

        /// <summary>
        /// All six arguments go through unchanged and in the same order, including the plain-text
        /// password.
        /// </summary>
        public void SetReportDocumentTableLocationsAndUserCredentials(string strServerName, string strTableNamePrefix, string strNewTableNamePrefix, string strUserID, string strPassword, bool bIncludeSubReports) {
            this.ctlReportUserControl.SetReportDocumentTableLocationsAndUserCredentials(strServerName, strTableNamePrefix, strNewTableNamePrefix, strUserID, strPassword, bIncludeSubReports);
        }

        /// <summary>
        /// No range check on nLevel here; the control alone decides which zoom levels it accepts.
        /// </summary>
        public void Zoom(int nLevel) {
            this.ctlReportUserControl.Zoom(nLevel);
        }

        //==========================================================================
        // IReportUserControl interface
        //==========================================================================

        public IReport Report {
            // Getting and setting both go to the control, so a report assigned through the control
            // directly is also what this returns.
            get { return this.ctlReportUserControl.Report; }
            set { this.ctlReportUserControl.Report = value; }
        }

        /// <summary>
        /// Each of these boolean options is read from and written to the control on every access;
        /// the form caches nothing, so a get right after a set returns whatever the control kept.
        /// </summary>
        public bool ShowCloseButton {
            get { return this.ctlReportUserControl.ShowCloseButton; }
            set { this.ctlReportUserControl.ShowCloseButton = value; }
        }

        public bool ShowRefreshButton {
            get { return this.ctlReportUserControl.ShowRefreshButton; }
            set { this.ctlReportUserControl.ShowRefreshButton = value; }
        }

        public bool EnableDrillDown {
            get { return this.ctlReportUserControl.EnableDrillDown; }
            set { this.ctlReportUserControl.EnableDrillDown = value; }
        }

        public bool DisplayBackgroundEdge {
            get { return this.ctlReportUserControl.DisplayBackgroundEdge; }
            set { this.ctlReportUserControl.DisplayBackgroundEdge = value; }
        }

        public bool ShowExportButton {
            get { return this.ctlReportUserControl.ShowExportButton; }
            set { this.ctlReportUserControl.ShowExportButton = value; }
        }

        public bool DisplayToolbar {
            get { return this.ctlReportUserControl.DisplayToolbar; }
            set { this.ctlReportUserControl.DisplayToolbar = value; }
        }

        public bool EnableRefresh {
            get { return this.ctlReportUserControl.EnableRefresh; }
            set { this.ctlReportUserControl.EnableRefresh = value; }
        }

        public bool EnableToolTips {
            get { return this.ctlReportUserControl.EnableToolTips; }
            set { this.ctlReportUserControl.EnableToolTips = value; }
        }

        public bool ReuseParameterValuesOnRefresh {
            get { return this.ctlReportUserControl.ReuseParameterValuesOnRefresh; }
            set { this.ctlReportUserControl.ReuseParameterValuesOnRefresh = value; }
        }

        public bool ShowCopyButton {
            get { return this.ctlReportUserControl.ShowCopyButton; }
            set { this.ctlReportUserControl.ShowCopyButton = value; }
        }

        public bool ShowGotoPageButton {
            get { return this.ctlReportUserControl.ShowGotoPageButton; }
            set { this.ctlReportUserControl.ShowGotoPageButton = value; }
        }

        public bool ShowPageNavigateButtons {
            get { return this.ctlReportUserControl.ShowPageNavigateButtons; }
            set { this.ctlReportUserControl.ShowPageNavigateButtons = value; }
        }

        public bool ShowParameterPanelButton {
            get { return this.ctlReportUserControl.ShowParameterPanelButton; }
            set { this.ctlReportUserControl.ShowParameterPanelButton = value; }
        }

        public bool ShowPrintButton {
            get { return this.ctlReportUserControl.ShowPrintButton; }
            set { this.ctlReportUserControl.ShowPrintButton = value; }
        }

        public bool ShowTextSearchButton {
            get { return this.ctlReportUserControl.ShowTextSearchButton; }
            set { this.ctlReportUserControl.ShowTextSearchButton = value; }
        }

        public bool ShowZoomButton {
            get { return this.ctlReportUserControl.ShowZoomButton; }
            set { this.ctlReportUserControl.ShowZoomButton = value; }
        }

        /// <summary>
        /// Forwarded both ways like the boolean options above.
        /// </summary>
        public ToolPanelViewType ToolPanelView {
            get { return this.ctlReportUserControl.ToolPanelView; }
            set { this.ctlReportUserControl.ToolPanelView = value; }
        }

        /// <summary>
        /// Read-only here: the page is changed through the Show...Page methods and read back
        /// through this property.
        /// </summary>
        public int CurrentPageNumber {
            get { return this.ctlReportUserControl.CurrentPageNumber; }
        }

        /// <summary>
        /// With CurrentPageNumber this tells a caller whether ShowNextPage has any page left to
        /// move to.
        /// </summary>
        public int LastPageNumber {
            get { return this.ctlReportUserControl.LastPageNumber; }
        }
    }
}
