/*
 * WCF contract that returns one discrete parameter value as an InternalParameterValue data
 * contract.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IParameterDiscreteValueService
    {
        [OperationContract]
        Sage.CRE.DataContracts.Reporting.InternalParameterValue GetDiscreteValue(string strParameterDiscreteValueGUID);
    }
}
