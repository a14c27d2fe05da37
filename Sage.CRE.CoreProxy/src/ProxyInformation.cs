/*
 * Exposes process-wide report-proxy state through IProxyInformation. Each instance property reads
 * or writes a static property, so every instance sees the same values.
 */
using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy {
    class ProxyInformation : IProxyInformation {

        //==========================================================================
        // Public properties
        //==========================================================================

        public static bool GlobalKillProxyOnReportClose { get; set; }
        public static IReport GlobalKillProxyOnReportCloseReport { get; set; }
        /// <summary>
        /// Raised when MessagingForm creates a ReportForm and lowered in ReportForm's FormClosed
        /// handler; the interface offers it read-only.
        /// </summary>
        public static int GlobalNumberReportFormsOpen { get; set; }

        //==========================================================================
        // IProxyInformation interface
        //==========================================================================

        public bool KillProxyOnReportClose {
            get { return GlobalKillProxyOnReportClose; }
            set { GlobalKillProxyOnReportClose = value; }
        }

        public IReport KillProxyOnReportCloseReport {
            get { return GlobalKillProxyOnReportCloseReport; }
            set {  GlobalKillProxyOnReportCloseReport = value; }
        }

        public int NumberReportFormsOpen {
            get { return GlobalNumberReportFormsOpen; }
        }

        public bool IsProxyDead {
            // Fixed at false in this class.
            get { return false; }
        }
    }
}
