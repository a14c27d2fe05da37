/*
 * WCF contract over one parameter value that may be discrete or a range. GetIsRange tells the two
 * apart, and GetDiscreteValue returns a typed value. The two GetAs operations return strings
 * rather than typed objects.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IParameterValueService
    {
        [OperationContract]
        string GetDescription(string strParameterValueGUID);

        [OperationContract]
        bool GetIsRange(string strParameterValueGUID);

        [OperationContract]
        Sage.CRE.DataContracts.Reporting.InternalParameterValue GetDiscreteValue(string strParameterValueGUID);

        [OperationContract]
        string GetAsParameterDiscreteValue(string strParameterValueGUID);

        [OperationContract]
        string GetAsParameterRangeValue(string strParameterValueGUID);
    }
}
