/*
 * WCF contract for one formula field: it reads the field's name and value type, and reads or
 * replaces its formula text.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IFormulaFieldDefinitionService
    {
        [OperationContract]
        string GetName(string strFormulaFieldDefinitionGUID);

        /// <summary>
        /// The text is the only writable member; name and value type have getters alone.
        /// </summary>
        [OperationContract]
        void SetText(string strFormulaFieldDefinitionGUID, string strText);

        [OperationContract]
        string GetText(string strFormulaFieldDefinitionGUID);

        [OperationContract]
        Sage.STO.Core.Reporting.FieldValueType GetValueType(string strFormulaFieldDefinitionGUID);
    }
}
