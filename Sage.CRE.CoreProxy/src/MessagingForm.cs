/*
 * Runs an invisible helper window that creates report forms on its own thread when other threads
 * ask for them, and that schedules the process to end on request. A caller uses one of the
 * internal static methods, which all go through SendTransaction. SendTransaction registers a
 * transaction under a free ID in a static dictionary, then sends or posts a registered window
 * message carrying that ID to WindowHandle. WndProc builds the form, stores it in the transaction
 * and returns. The caller then takes the result and removes the entry. OnLoad must run first,
 * since it sets WindowHandle and registers the three message IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Sage.CRE.CoreProxy.Reporting;
using Sage.STO.Core;
using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy {
    /// <summary>
    /// Carries one cross-thread request: WndProc fills oResult for the ID found in the message's
    /// WParam, and SendTransaction reads it back once the message has been handled.
    /// </summary>
    class MessagingFormTransaction {

        public object oParameters;
        public object oResult;

    }

    class MessagingForm : Form {

        //==============================================================================================
        // Private members
        //==============================================================================================

        private static readonly object _lock = new object();
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Maps transaction IDs to pending requests. Reads and writes go under _lock because
        /// callers on other threads and WndProc on the form's thread both reach it. Each
        /// constructor call replaces it with a new empty dictionary.
        /// </summary>
        private static Dictionary<int, MessagingFormTransaction> MessagingFormTransactionDictionary { get; set; }

        private Button buttonOK;

        //==============================================================================================
        // Public members
        //==============================================================================================

        public static IntPtr WindowHandle { get; set; }
        /// <summary>
        /// These three IDs stay zero until OnLoad registers them.
        /// </summary>
        private static int CreateReportFormMessage { get; set; }
        private static int CreateReportUserControlHostFormMessage { get; set; }
        private static int ShutDownProxyMessage { get; set; }

        //==============================================================================================
        // Constructor/destructor
        //==============================================================================================

        public MessagingForm()
            : base() {
                    
            // Create dictionary
            MessagingFormTransactionDictionary = new Dictionary<int, MessagingFormTransaction>();

            // Initialize visual components
            this.InitializeComponent();

        }

        //==============================================================================================
        // Protected methods
        //==============================================================================================

        protected override void OnLoad(EventArgs e) {

            // Call base class
            base.OnLoad(e);

            // Remove window from task bar
            var extendedStyle = NativeFunctions.GetWindowLong(Handle, GetWindowLong.GWL_EXSTYLE);
            // WS_EX_TOOLWINDOW keeps the window off the taskbar and out of the Alt+Tab list.
            NativeFunctions.SetWindowLong(Handle, GetWindowLong.GWL_EXSTYLE, extendedStyle | ExtendedWindowStyles.WS_EX_TOOLWINDOW);

            // Setup messages
            WindowHandle = Handle;
            // RegisterWindowMessage returns the same ID for the same string throughout the
            // session, so any code that registers this name gets a matching number.
            CreateReportFormMessage = NativeFunctions.RegisterWindowMessage("Sage.CRE.Reporting.CreateReportForm");
            CreateReportUserControlHostFormMessage = NativeFunctions.RegisterWindowMessage("Sage.CRE.Reporting.CreateReportUserControlHostForm");
            ShutDownProxyMessage = NativeFunctions.RegisterWindowMessage("Sage.CRE.Reporting.ShutDownProxy");
        }

        protected override void OnClosing(CancelEventArgs e) {
            base.OnClosing(e);
        }

        /// <summary>
        /// Runs on the thread that owns this window, so forms created here belong to that thread's
        /// message loop whichever thread asked for them.
        /// </summary>
        protected override void WndProc(ref Message message) {

            // Handle messages
            if(message.Msg == CreateReportFormMessage) {

                // Create report form
                var frmReport = new ReportForm();
                // TopMost is set and then cleared around Activate so the new form comes to the
                // front without staying above other windows.
                frmReport.Show();
                frmReport.TopMost = true;
                frmReport.Activate();
                frmReport.TopMost = false;

                // Set result
                var iTransactionID = (int)message.WParam;
                lock(_lock) {
                    // The indexer throws if the ID is absent. With SendMessage the entry exists,
                    // because the sender is still blocked waiting for this handler.
                    var transaction = MessagingFormTransactionDictionary[iTransactionID];
                    transaction.oResult = frmReport;
                }

                // Increment global number of report forms open
                ProxyInformation.GlobalNumberReportFormsOpen++;
            }
            else if(message.Msg == CreateReportUserControlHostFormMessage) {
                
                // Create report form
                var frm = new ReportUserControlHostForm();
                frm.Show();

                // Set result
                var iTransactionID = (int)message.WParam;
                lock(_lock) {
                    var transaction = MessagingFormTransactionDictionary[iTransactionID];
                    transaction.oResult = frm;
                }
            }
            else if(message.Msg == ShutDownProxyMessage) {

                // Ending the process from a separate thread lets WndProc return first. The thread
                // waits 5000 ms and then kills its own process.
                var thread = new Thread(new ThreadStart(() => {

                    // Allow time for response to get to caller
                    Thread.Sleep(5000);

                    // Kill myself
                    var proc = Process.GetProcessById(Process.GetCurrentProcess().Id);
                    if(proc != null) {
                        proc.Kill();
                    }

                }));

                // Fire and forget, since caller should have received confirmation already
                thread.Start();
            }

            // Obviously passes along all messages to base class
            base.WndProc(ref message);
        }
        
        //==============================================================================================
        // Static methods
        //==============================================================================================

        private static int GetFreeTransactionID() {

            // Finds the lowest unused ID at or above 10000; for example, with 10000 and 10001
            // pending it returns 10002. Callers must hold _lock, as SendTransaction does.
            var iStart = 10000;

            for(; ; ++iStart) {
                if(!MessagingFormTransactionDictionary.ContainsKey(iStart)) {
                    break;
                }
            }

            return iStart;
        }

        /// <summary>
        /// With SendMessage the call blocks until WndProc has run, so oResult is already filled in.
        /// With bPostMessage the message is only queued and the entry is removed straight away, so
        /// the result is whatever oResult holds at that moment.
        /// </summary>
        private static ResultType SendTransaction<ResultType>(uint uMessage, object oParameters, bool bPostMessage = false) {

            // Lock access to dictionary
            var iTransactionID = -1;
            var transaction = new MessagingFormTransaction();
            lock(_lock) {
                iTransactionID = GetFreeTransactionID();
                MessagingFormTransactionDictionary[iTransactionID] = transaction;
                transaction.oParameters = oParameters;
                transaction.oResult = null;
            }

            // Send message
            if(bPostMessage) {
                // The ID travels in wParam, and WndProc casts it back to int.
                NativeFunctions.PostMessage(WindowHandle, uMessage, iTransactionID, 0);
            }
            else {
                NativeFunctions.SendMessage(WindowHandle, uMessage, iTransactionID, 0);
            }

            // Lock access to dictionary
            var result = default(ResultType);
            lock(_lock) {
                // A null result stays as default(ResultType), for example null for a form or 0 for
                // int.
                if(transaction.oResult != null) {
                    result = (ResultType)transaction.oResult;
                }
                // Removed in every case so that GetFreeTransactionID can hand the ID out again.
                MessagingFormTransactionDictionary.Remove(iTransactionID);
            }

            // Return member from dictionary
            return result;
        }

        internal static ReportForm CreateReportForm() {
            return SendTransaction<ReportForm>((uint)CreateReportFormMessage, null);
        }
        
        internal static ReportUserControlHostForm CreateReportUserControlHostForm() {
            return SendTransaction<ReportUserControlHostForm>((uint)CreateReportUserControlHostFormMessage, null);
        }
        
        internal static int ShutDownProxy() {
            // Posted rather than sent, so it returns before the process is killed. WndProc's
            // shutdown branch never sets oResult, so this returns 0.
            return SendTransaction<int>((uint)ShutDownProxyMessage, null, true);
        }

        protected override void Dispose(bool bDisposing) {
            if(bDisposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        /// <summary>
        /// Zero client size, zero opacity and no border leave the window unseen; it only needs a
        /// handle to receive messages.
        /// </summary>
        private void InitializeComponent() {
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(110, 18);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // MessagingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MessagingForm";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.Text = "Sage.CRE.CoreProxy Messaging";
            this.ResumeLayout(false);

        }
    }
}
