/*
 * WCF contract that reads the start and the end of one parameter range value, each returned as its
 * own InternalParameterValue data contract.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IParameterRangeValueService
    {
        [OperationContract]
        Sage.CRE.DataContracts.Reporting.InternalParameterValue GetStartValue(string strParameterRangeValueGUID);

        [OperationContract]
        Sage.CRE.DataContracts.Reporting.InternalParameterValue GetEndValue(string strParameterRangeValueGUID);
    }
}
