using System;

using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    /// <summary>
    /// WCF interface definition for the report subreport object service.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/CRE.ServiceContracts.Reporting")]
    public interface ISubreportObjectService
    {
        /// <summary>
        /// Retrieves subreport name.
        /// </summary>
        /// <param name="strSubreportObjectGUID">Subreport object GUID.</param>
        [OperationContract]
        String GetSubreportName(String strSubreportObjectGUID);

        /// <summary>
        /// Opens the named subreport.
        /// </summary>
        /// <param name="strSubreportObjectGUID">Subreport object GUID.</param>
        /// <param name="strReportName">Subreport Name.</param>
        [OperationContract]
        String OpenSubreport(String strSubreportObjectGUID, String strReportName);
    }
}
