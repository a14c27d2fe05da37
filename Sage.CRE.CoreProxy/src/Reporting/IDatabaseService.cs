/*
 * WCF contract with a single operation, which lists a database's tables as an array of strings.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IDatabaseService
    {
        [OperationContract]
        string[] GetDatabaseTables(string strDatabaseGUID);
    }
}
