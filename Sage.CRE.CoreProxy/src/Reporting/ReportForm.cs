/*
 * Shows a report preview window built around a report user control. It keeps the window caption in
 * step with the report and a title override, and lets the user email the report as a PDF. A parent
 * window can be told through posted messages when the report prints or the form closes, and can
 * bring the form forward with its own message. Closing the form releases the report, removes the
 * form and its child objects from the ServiceBase dictionaries, and can shut down the proxy
 * process. A one-shot timer brings the window to the foreground a second after it is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Sage.STO.Core;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Utilities;
using Sage.STO.Core.Utilities.MAPI;

namespace Sage.CRE.CoreProxy.Reporting {
    public class ReportForm : Form, IReportForm {

        //==========================================================================
        // Visual components
        //==========================================================================

        private System.ComponentModel.IContainer components;
        private Sage_STO_Core.ReportUserControl ctlReportUserControl;
        private Button buttonPageSetup;
        private Button buttonClose;
        private Sage.STO.Core.Utilities.RememberFormPosition.RememberFormPosition rememberFormPosition1;

        public ReportForm()
            : base() {

            // Set email stuff
            EmailAddresses = new List<string>();
            EmailSubjectText = "";
            // Defaults used when the caller sets nothing else. Recipients start empty, so the mail
            // window opens without addresses unless AddEmailAddress is called.
            EmailBodyText = "Here's your report.";

            // Initialize component
            InitializeComponent();

            // Add event handlers
            this.ctlReportUserControl.ReportPrinted += new EventHandler(ctlReportUserControl_ReportPrinted);
            // Handlers are attached after InitializeComponent because the control only exists from
            // then on.
            this.ctlReportUserControl.EmailPDFButtonClicked += new EventHandler(ctlReportUserControl_EmailPDFButtonClicked);
            this.ShowEmailPDFButton = true;
        }

        private string _strTitleText = "";

        /// <summary>
        /// Runs whenever Report or TitleText changes. A non-empty TitleText is used as it is.
        /// Otherwise the caption uses the report title, or, when that is blank, the file name after
        /// its last slash or backslash. For example, a blank title with Filename
        /// "C:\Reports\Sales.rpt" gives "Print Preview - Sales.rpt". With no report, the caption
        /// becomes TitleText even when it is empty.
        /// </summary>
        private void UpdateTitle() {

            //
            // Set title text for each possibility
            //

            if((Report != null) && string.IsNullOrEmpty(this.TitleText)) {
                var strTitleText = Report.ReportTitle.Trim();
                if(strTitleText == "") {
                    strTitleText = this.Report.Filename;
                    var iFind = strTitleText.LastIndexOfAny(new char[] { '/', '\\' });
                    // When the separator is the last character the whole path is kept, since
                    // Substring would otherwise give an empty name.
                    if((iFind >= 0) && (iFind + 1 < strTitleText.Length)) {
                        strTitleText = strTitleText.Substring(iFind + 1);
                    }
                }
                Text = "Print Preview - " + strTitleText;
            }
            else {
                Text = this.TitleText;
            }
        }

        /// <summary>
        /// The activation message is handled here and is not passed to base; an ActivateFormMessage
        /// of 0 turns this off. Toggling TopMost raises the window without leaving it always on
        /// top.
        /// </summary>
        protected override void WndProc(ref Message message) {

            // Activate form via message if requested
            if((this.ActivateFormMessage != 0) && (message.Msg == this.ActivateFormMessage)) {
                this.TopMost = true;
                this.TopMost = false;
                this.Activate();
            }
            else {
                base.WndProc(ref message);
            }
        }

        //==========================================================================
        // IReportForm interface
        //==========================================================================

        private int CurrentPageNumber {
            get {
                // Handed to PrinterSetupEx by the page setup button.
                return this.ctlReportUserControl.CurrentPageNumber;
            }
        }

        public IntPtr GetWindowHandle() {
            return Handle;
        }
        
        public void SetReportSource() {
            this.ctlReportUserControl.SetReportSource();
        }

        public IReport Report {
            get {
                return this.ctlReportUserControl.Report;
            }
            set {
                // The caption is rebuilt because it may come from the report's title or file name.
                this.ctlReportUserControl.Report = value;
                UpdateTitle();
            }
        }

        public bool ShowEmailPDFButton {
            get {
                return this.ctlReportUserControl.ShowEmailPDFButton;
            }
            set {
                this.ctlReportUserControl.ShowEmailPDFButton = value;
            }
        }

        public int ActivateFormMessage { get; set; }
        public int ReportPrintedMessage { get; set; }
        public int FormClosedMessage { get; set; }

        public bool IsFormClosed { get; set; }

        public string TitleText {
            get {
                return _strTitleText;
            }
            set {
                _strTitleText = value;
                UpdateTitle();
            }
        }
        
        public IntPtr ParentWindowHandle { get; set; }

        public new bool Visible {
            get {
                return base.Visible;
            }
            set {
                base.Visible = value;
            }
        }

        public new double Opacity {
            get {
                return base.Opacity;
            }
            set {
                base.Opacity = value;
            }
        }

        /// <summary>
        /// When true, closing the form requests a proxy shutdown; see ReportForm_FormClosed.
        /// </summary>
        public bool KillProxyOnClose { get; set; }

        /// <summary>
        /// The explicit interface members forward to the Form methods of the same name.
        /// </summary>
        void IReportForm.Activate() {
            Activate();
        }

        void IReportForm.Close() {
            Close();
        }
        
        //==========================================================================
        // Form events
        //==========================================================================

        private void buttonPageSetup_Click(object sender, EventArgs e) {

            // Show printer setup
            Report.PrinterSetupEx(0, true, this.CurrentPageNumber);
        }

        private void buttonClose_Click(object sender, EventArgs e) {

            // Close form
            Close();
        }

        public void AddEmailAddress(string strEmailAddress) {
            // Addresses are appended as given, and duplicates are kept.
            EmailAddresses.Add(strEmailAddress);
        }
        public List<string> EmailAddresses { get; set; }
        public string EmailSubjectText { get; set; }
        public string EmailBodyText { get; set; }
        public string EmailAttachmentFilename { get; set; }

        /// <summary>
        /// Builds a MAPI message with an optional attachment and one To recipient per address, then
        /// shows it in the mail client's send window. Failures show a message box, except the one
        /// whose message is "User cancelled process", so cancelling is silent. Nothing is thrown to
        /// the caller.
        /// </summary>
        private void SendEmail(List<string> listEmailAddresses, string strEmailSubjectText, string strEmailBodyText, string strEmailAttachmentFilename) {

            // Attach file
            try {
                var mapi = new MAPI();
                if(!string.IsNullOrEmpty(strEmailAttachmentFilename)) {
                    mapi.AddAttachment(strEmailAttachmentFilename);
                }
                foreach(var strEmailAddress in listEmailAddresses) {
                    mapi.AddRecipientTo(strEmailAddress);
                }
                mapi.SendMailPopup(strEmailSubjectText, strEmailBodyText);
            }
            catch(Exception e) {
                if(e.Message != "User cancelled process") {
                    MessageBox.Show(string.Format("Could not send e-mail:  {0}\n\nPlease ensure that your e-mail program is properly configured and try again.", e.Message));
                }
            }
        }

        /// <summary>
        /// Makes the same choice as UpdateTitle but without the "Print Preview - " prefix. With no
        /// report and no TitleText it returns TitleText, which may be empty and would give an
        /// attachment named ".pdf".
        /// </summary>
        private string GetEmailSubjectText() {
            string strTitle;
            //
            // Set title text for each possibility
            //
            if((Report != null) && string.IsNullOrEmpty(this.TitleText)) {
                    var strTitleText = Report.ReportTitle.Trim();
                    if(strTitleText == "") {
                        strTitleText = this.Report.Filename;
                        var iFind = strTitleText.LastIndexOfAny(new char[] { '/', '\\' });
                        if((iFind >= 0) && (iFind + 1 < strTitleText.Length)) {
                            strTitleText = strTitleText.Substring(iFind + 1);
                        }
                    }
                    strTitle = strTitleText;
            }
            else {
                strTitle = this.TitleText;
            }
            return strTitle;
        }

        //==========================================================================
        // Report user control events
        //==========================================================================

        void ctlReportUserControl_ReportPrinted(object sender, EventArgs e) {

            // Send message to parent window if specified
            if((this.ParentWindowHandle != IntPtr.Zero) && (this.ReportPrintedMessage != 0)) {
                // Posted rather than sent, so this form does not wait for the parent to handle it.
                NativeFunctions.PostMessage(this.ParentWindowHandle, (uint)this.ReportPrintedMessage, 0, 0);
            }
        }

        /// <summary>
        /// Exports the report to a PDF in the temp folder, named after the subject. It then opens
        /// the mail window with the file attached and deletes the file afterwards. SendEmail
        /// catches its own errors, so the delete still runs when sending fails. An export failure
        /// skips the mail and the delete and shows the same message box.
        /// </summary>
        void ctlReportUserControl_EmailPDFButtonClicked(object sender, EventArgs e) {

            // Email report to recipients
            try {
                EmailSubjectText = GetEmailSubjectText();
                // Path.GetTempPath ends with a separator, so "Sales" becomes "<temp>\Sales.pdf".
                // Characters that a file name cannot hold are stripped from the subject, so
                // "A/B: C" becomes "AB C".
                EmailAttachmentFilename = Path.GetTempPath() + string.Concat(EmailSubjectText.Split((new string(Path.GetInvalidFileNameChars()) + "\\/:*?\"<>|").ToCharArray())) + ".pdf";

                var eoOptions = this.Report.ExportOptions;
                eoOptions.DestinationType = ExportDestinationType.DiskFile;
                eoOptions.DiskFileName = EmailAttachmentFilename;
                eoOptions.FormatType = ExportFormatType.PortableDocFormat;
                // Export has to follow these settings so the file exists at
                // EmailAttachmentFilename when SendEmail attaches it.
                this.Report.Export(false);

                SendEmail(EmailAddresses, EmailSubjectText, EmailBodyText, EmailAttachmentFilename);

                //cleanup
                File.Delete(EmailAttachmentFilename);
            }
            catch(Exception ex) {
                MessageBox.Show(string.Format("Could not send e-mail:  {0}\n\nPlease ensure that your e-mail program is properly configured and try again.", ex.Message));
            }
        }

        //==========================================================================
        // Private members
        //==========================================================================

        Timer _timer;

        /// <summary>
        /// Starts a 1000 ms timer whose first tick stops it, then raises the form and gives it
        /// focus.
        /// </summary>
        private void ReportForm_Shown(object sender, EventArgs e) {

            // Create a timer with a one second interval
            _timer = new Timer();
            _timer.Interval = 1000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Start();
        }

        void _timer_Tick(object sender, EventArgs e) {

            // Stop timer
            _timer.Stop();
            // Cleared so the tick cannot repeat and Dispose does not stop the timer again.
            _timer = null;

            // Activate and bring to top with Win32 API
            this.TopMost = true;
            this.TopMost = false;
            this.Activate();
            // SetForegroundWindow asks Windows to move this window to the foreground with focus,
            // beyond what Activate does inside the application.
            NativeFunctions.SetForegroundWindow(this.Handle);
        }

        private void ReportForm_Activated(object sender, EventArgs e) {
        }

        private void ReportForm_Deactivate(object sender, EventArgs e) {
        }

        /// <summary>
        /// The order matters. The counter and the parent's notice come first. Then the report is
        /// closed, and the form and its child objects leave the reference dictionaries. Only after
        /// that is the form disposed and the proxy shutdown requested.
        /// </summary>
        private void ReportForm_FormClosed(object sender, FormClosedEventArgs e) {

            // Set form closed flag
            IsFormClosed = true;

            // Decrement global number of report forms open
            ProxyInformation.GlobalNumberReportFormsOpen--;

            // Send message to parent window if specified
            if((this.ParentWindowHandle != IntPtr.Zero) && (this.FormClosedMessage != 0)) {
                NativeFunctions.PostMessage(this.ParentWindowHandle, (uint)this.FormClosedMessage, 0, 0);
            }

            // Close report (to free up memory)
            if(Report != null) {
                ReportService.InternalClose(Report);
            }

            //
            // This is how the class (and the runtime report) dies
            //

            // Dereference object (will close report and deleted runtime reporting objects)
            ServiceBase<ReportFormService, IReportForm>.DereferenceObject(this);

            // Dispose of the form resources
            base.Dispose();
            
            //
            // Kill the process if it was ordered to die
            //

            // See if we should kill the proxy
            if(KillProxyOnClose) {
                // Posts the shutdown and returns at once; MessagingForm kills the process about
                // five seconds after it handles the message.
                MessagingForm.ShutDownProxy();
            }

            // Keep killing the proxy if messages are continuously getting through (quicker than sleep times)
            while(KillProxyOnClose && (this.ParentWindowHandle != IntPtr.Zero) && NativeFunctions.PostMessage(this.ParentWindowHandle, (uint)this.FormClosedMessage, 0, 0)) {
                System.Threading.Thread.Sleep(500);
            }
        }

        //==========================================================================
        // Designer
        //==========================================================================

        protected override void Dispose(bool bDisposing) {
            if(bDisposing && (components != null)) {
                // The timer was not added to components, so it is stopped here separately.
                if(_timer != null) {
                    _timer.Stop();
                    _timer = null;
                }
                components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportForm));
            this.ctlReportUserControl = new Sage_STO_Core.ReportUserControl();
            this.buttonPageSetup = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.rememberFormPosition1 = new Sage.STO.Core.Utilities.RememberFormPosition.RememberFormPosition(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.rememberFormPosition1)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlReportUserControl
            // 
            this.ctlReportUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlReportUserControl.DisplayBackgroundEdge = true;
            this.ctlReportUserControl.DisplayToolbar = true;
            this.ctlReportUserControl.EnableDrillDown = true;
            this.ctlReportUserControl.EnableRefresh = true;
            this.ctlReportUserControl.EnableToolTips = true;
            this.ctlReportUserControl.Location = new System.Drawing.Point(12, 12);
            this.ctlReportUserControl.Name = "ctlReportUserControl";
            this.ctlReportUserControl.ReuseParameterValuesOnRefresh = false;
            this.ctlReportUserControl.ShowCloseButton = true;
            this.ctlReportUserControl.ShowCopyButton = true;
            this.ctlReportUserControl.ShowExportButton = true;
            this.ctlReportUserControl.ShowGotoPageButton = true;
            this.ctlReportUserControl.ShowPageNavigateButtons = true;
            this.ctlReportUserControl.ShowParameterPanelButton = true;
            this.ctlReportUserControl.ShowPrintButton = true;
            this.ctlReportUserControl.ShowRefreshButton = true;
            this.ctlReportUserControl.ShowTextSearchButton = true;
            this.ctlReportUserControl.ShowZoomButton = true;
            this.ctlReportUserControl.Size = new System.Drawing.Size(976, 449);
            this.ctlReportUserControl.TabIndex = 2;
            this.ctlReportUserControl.ToolPanelView = Sage.STO.Core.Reporting.ToolPanelViewType.ParameterPanel;
            // 
            // buttonPageSetup
            // 
            this.buttonPageSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonPageSetup.Location = new System.Drawing.Point(801, 470);
            this.buttonPageSetup.Name = "buttonPageSetup";
            this.buttonPageSetup.Size = new System.Drawing.Size(90, 23);
            this.buttonPageSetup.TabIndex = 1;
            this.buttonPageSetup.Text = "Page Setup";
            this.buttonPageSetup.UseVisualStyleBackColor = true;
            this.buttonPageSetup.Visible = false;
            this.buttonPageSetup.Click += new System.EventHandler(this.buttonPageSetup_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.Location = new System.Drawing.Point(900, 470);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(90, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // rememberFormPosition1
            // 
            this.rememberFormPosition1.Form = this;
            this.rememberFormPosition1.StorageName = null;
            // 
            // ReportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 500);
            this.Controls.Add(this.ctlReportUserControl);
            this.Controls.Add(this.buttonPageSetup);
            this.Controls.Add(this.buttonClose);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ReportForm";
            this.Text = "ReportForm";
            this.Activated += new System.EventHandler(this.ReportForm_Activated);
            this.Deactivate += new System.EventHandler(this.ReportForm_Deactivate);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ReportForm_FormClosed);
            this.Shown += new System.EventHandler(this.ReportForm_Shown);
            this.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rememberFormPosition1)).EndInit();

        }
    }
}
