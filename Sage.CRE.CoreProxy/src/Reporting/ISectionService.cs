using System;

using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    /// <summary>
    /// WCF interface definition for the report section service.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/CRE.ServiceContracts.Reporting")]
    public interface ISectionService
    {
        /// <summary>
        /// Retrieves name property.
        /// </summary>
        /// <param name="strSectionGUID">Section GUID.</param>
        [OperationContract]
        String GetName(String strSectionGUID);

        /// <summary>
        /// Return all the report objects in this section.
        /// </summary>
        /// <param name="strSectionGUID">Section GUID.</param>
        [OperationContract]
        String[] GetReportObjects(String strSectionGUID);
    }
}
