/*
 * WCF contract for driving one report viewer form from another process. It covers window handles,
 * activation and closing, the bound report, visibility, opacity, title text, three integer message
 * IDs, the kill-proxy-on-close flag, and the email address, subject, body and attachment settings
 * beside the email PDF button flag. Each operation names the form by its first string argument,
 * and almost every setting has a matching getter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Windows.Forms;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IReportFormService
    {
        /// <summary>
        /// An IntPtr window handle means something only within the same desktop session, so it is
        /// of use only to callers on that machine.
        /// </summary>
        [OperationContract]
        IntPtr GetWindowHandle(string strReportFormGUID);

        [OperationContract]
        void Activate(string strReportFormGUID);

        [OperationContract]
        void Close(string strReportFormGUID);

        /// <summary>
        /// SetReportSource takes no argument beyond the form, unlike SetReport, which names the
        /// report by a string.
        /// </summary>
        [OperationContract]
        void SetReportSource(string strReportFormGUID);

        [OperationContract]
        void SetReport(string strReportFormGUID, string strReportGUID);

        [OperationContract]
        string GetReport(string strReportFormGUID);

        [OperationContract]
        void SetShowEmailPDFButton(string strReportFormGUID, bool bShow);

        [OperationContract]
        bool GetShowEmailPDFButton(string strReportFormGUID);

        /// <summary>
        /// Each of the three message settings is a separate integer per form, read back through its
        /// matching getter.
        /// </summary>
        [OperationContract]
        void SetActivateFormMessage(string strReportFormGUID, int nMessageID);

        [OperationContract]
        int GetActivateFormMessage(string strReportFormGUID);

        [OperationContract]
        void SetReportPrintedMessage(string strReportFormGUID, int nMessageID);

        [OperationContract]
        int GetReportPrintedMessage(string strReportFormGUID);

        [OperationContract]
        void SetFormClosedMessage(string strReportFormGUID, int nMessageID);

        [OperationContract]
        int GetFormClosedMessage(string strReportFormGUID);

        /// <summary>
        /// The closed flag can be written as well as read, so callers can change it directly rather
        /// than only observe it.
        /// </summary>
        [OperationContract]
        void SetIsFormClosed(string strReportFormGUID, bool bIsFormClosed);

        [OperationContract]
        bool GetIsFormClosed(string strReportFormGUID);

        [OperationContract]
        void SetTitleText(string strReportFormGUID, string strTitleText);

        [OperationContract]
        string GetTitleText(string strReportFormGUID);

        /// <summary>
        /// The parent handle uses IntPtr, like GetWindowHandle, so its width follows the process
        /// bitness.
        /// </summary>
        [OperationContract]
        void SetParentWindowHandle(string strReportFormGUID, IntPtr hwndParent);

        [OperationContract]
        IntPtr GetParentWindowHandle(string strReportFormGUID);

        [OperationContract]
        void SetVisible(string strReportFormGUID, bool bVisible);

        [OperationContract]
        bool GetVisible(string strReportFormGUID);

        /// <summary>
        /// Opacity is passed as a double, and the contract sets no range for it.
        /// </summary>
        [OperationContract]
        void SetOpacity(string strReportFormGUID, double dOpacity);

        [OperationContract]
        double GetOpacity(string strReportFormGUID);

        /// <summary>
        /// This per-form flag sits beside the proxy-wide kill setting in IProxyInformationService.
        /// The contract does not say how the two interact.
        /// </summary>
        [OperationContract]
        void SetKillProxyOnClose(string strReportFormGUID, bool bKillProxyOnClose);

        [OperationContract]
        bool GetKillProxyOnClose(string strReportFormGUID);

        /// <summary>
        /// AddEmailAddress takes one address and SetEmailAddresses a whole List&lt;string&gt;. WCF
        /// sends such a list as a plain array, so a generated client may see it as string[].
        /// </summary>
        [OperationContract]
        void AddEmailAddress(string strReportFormGUID, string strEmailAddress);

        [OperationContract]
        void SetEmailAddresses(string strReportFormGUID, List<string> listEmailAddresses);

        [OperationContract]
        List<string> GetEmailAddresses(string strReportFormGUID);

        [OperationContract]
        void SetEmailSubjectText(string strReportFormGUID, string strText);

        [OperationContract]
        string GetEmailSubjectText(string strReportFormGUID);

        [OperationContract]
        void SetEmailBodyText(string strReportFormGUID, string strText);

        [OperationContract]
        string GetEmailBodyText(string strReportFormGUID);

        /// <summary>
        /// The attachment file name is a plain string, and the contract does not state which
        /// directory it is resolved against.
        /// </summary>
        [OperationContract]
        void SetEmailAttachmentFilename(string strReportFormGUID, string strFilename);

        [OperationContract]
        string GetEmailAttachmentFilename(string strReportFormGUID);
    }
}
