/*
 * WCF contract for proxy-wide settings: the kill-on-report-close flag, the report that setting
 * refers to, and a count of open report forms, all reached through the first string argument.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IProxyInformationService
    {
        [OperationContract]
        void SetKillProxyOnReportClose(string strProxyInformationGUID, bool bKillProxyOnReportClose);

        [OperationContract]
        bool GetKillProxyOnReportClose(string strProxyInformationGUID);

        /// <summary>
        /// The report is passed and returned as a string, not as a report object.
        /// </summary>
        [OperationContract]
        void SetKillProxyOnReportCloseReport(string strProxyInformationGUID, string strReportGUID);

        [OperationContract]
        string GetKillProxyOnReportCloseReport(string strProxyInformationGUID);

        /// <summary>
        /// The form count is read-only in this contract.
        /// </summary>
        [OperationContract]
        int GetNumberReportFormsOpen(string strProxyInformationGUID);
    }
}
