/*
 * WCF contract that reads one report object's name and ReportObjectKind, and returns it as a
 * subreport object in string form.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IReportObjectService
    {
        [OperationContract]
        string GetName(string strReportObjectGUID);

        [OperationContract]
        ReportObjectKind GetKind(string strReportObjectGUID);

        /// <summary>
        /// The subreport comes back as a string, not a typed object, like the other related objects
        /// in these contracts.
        /// </summary>
        [OperationContract]
        string GetAsSubreportObject(string strReportObjectGUID);

    }
}
