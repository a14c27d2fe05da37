/*
 * WCF contract for one database table's connection: logon details, named connection properties, an
 * XML recordset data source, the table location, DLL and logon server names, and a connectivity
 * test. Each operation names the table by its first string argument. SetLogonInfo and
 * ApplyLogonInfo are separate operations, and nothing in the contract orders the calls between
 * them.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IDatabaseTableService
    {
        [OperationContract]
        void SetLogonInfo(string strDatabaseTableGUID, string strServerName, string strDatabaseName, string strUserID, string strUserPassword);

        /// <summary>
        /// The recordset arrives as a single XML string; the contract does not fix its schema.
        /// </summary>
        [OperationContract]
        void SetDataSourceFromRecordsetXML(string strDatabaseTableGUID, string strXML);

        /// <summary>
        /// Connection properties are name and value string pairs. A single one is deleted by name,
        /// or all of them at once with DeleteAllConnectionProperties.
        /// </summary>
        [OperationContract]
        void AddConnectionProperty(string strDatabaseTableGUID, string strName, string strValue);

        [OperationContract]
        void DeleteConnectionProperty(string strDatabaseTableGUID, string strName);
        
        [OperationContract]
        void DeleteAllConnectionProperties(string strDatabaseTableGUID);

        [OperationContract]
        void ApplyLogonInfo(string strDatabaseTableGUID);

        [OperationContract]
        bool TestConnectivity(string strDatabaseTableGUID);

        [OperationContract]
        string GetName(string strDatabaseTableGUID);

        [OperationContract]
        void SetLocation(string strDatabaseTableGUID, string strLocation);

        [OperationContract]
        string GetLocation(string strDatabaseTableGUID);

        [OperationContract]
        string GetDLLName(string strDatabaseTableGUID);

        [OperationContract]
        string GetLogOnServerName(string strDatabaseTableGUID);
    }
}
