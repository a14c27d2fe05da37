/*
 * WCF contract over one report parameter field: its names and prompt text, flags such as allowing
 * null or optional prompting, its default values and its current values. Current values are edited
 * by adding discrete, range or null entries, clearing them, or setting one value.
 * ApplyCurrentValues is a separate operation, so the contract leaves the order of edits and apply
 * to the caller. Values go in as InternalParameterValue data contracts, but GetDefaultValues and
 * GetCurrentValues return them as string arrays.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface IParameterFieldDefinitionService
    {
        [OperationContract]
        string GetName(string strParameterFieldDefinitionGUID);

        [OperationContract]
        string GetParameterFieldName(string strParameterFieldDefinitionGUID);

        [OperationContract]
        string GetReportName(string strParameterFieldDefinitionGUID);

        [OperationContract]
        string GetPromptText(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// A caller can read this kind before choosing between AddCurrentDiscreteValue and
        /// AddCurrentRangeValue.
        /// </summary>
        [OperationContract]
        Sage.STO.Core.Reporting.ParameterDiscreteOrRangeKind GetDiscreteOrRangeKind(string strParameterFieldDefinitionGUID);

        [OperationContract]
        void SetAllowNullValue(string strParameterFieldDefinitionGUID, bool bAllow);

        [OperationContract]
        bool GetAllowNullValue(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// The two Enable flags have getters only and cannot be changed through this contract.
        /// </summary>
        [OperationContract]
        bool GetEnableAllowEditingDefaultValue(string strParameterFieldDefinitionGUID);

        [OperationContract]
        bool GetEnableAllowMultipleValue(string strParameterFieldDefinitionGUID);

        [OperationContract]
        bool GetIsLinked(string strParameterFieldDefinitionGUID);

        [OperationContract]
        void SetIsOptionalPrompt(string strParameterFieldDefinitionGUID, bool bOptional);

        [OperationContract]
        bool GetIsOptionalPrompt(string strParameterFieldDefinitionGUID);

        [OperationContract]
        bool GetInUse(string strParameterFieldDefinitionGUID);

        [OperationContract]
        bool GetIsDefaultValueSet(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// The count is a separate round trip from GetDefaultValues; callers can compare it with
        /// that array's length.
        /// </summary>
        [OperationContract]
        int GetNumberOfDefaultValues(string strParameterFieldDefinitionGUID);

        [OperationContract]
        string[] GetDefaultValues(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// Only the first default comes back as a typed value; the others are available only as
        /// strings through GetDefaultValues.
        /// </summary>
        [OperationContract]
        Sage.CRE.DataContracts.Reporting.InternalParameterValue GetFirstDefaultValue(string strParameterFieldDefinitionGUID);

        [OperationContract]
        bool GetHasCurrentValue(string strParameterFieldDefinitionGUID);

        [OperationContract]
        int GetNumberOfCurrentValues(string strParameterFieldDefinitionGUID);

        [OperationContract]
        void AddCurrentDiscreteValue(string strParameterFieldDefinitionGUID, Sage.CRE.DataContracts.Reporting.InternalParameterValue ipvValue);

        /// <summary>
        /// A range is sent as two values in one call, the start followed by the end.
        /// </summary>
        [OperationContract]
        void AddCurrentRangeValue(string strParameterFieldDefinitionGUID, Sage.CRE.DataContracts.Reporting.InternalParameterValue ipvStartValue, 
            Sage.CRE.DataContracts.Reporting.InternalParameterValue ipvEndValue);

        /// <summary>
        /// A null entry has its own operation, which takes no value argument.
        /// </summary>
        [OperationContract]
        void AddNullCurrentDiscreteValue(string strParameterFieldDefinitionGUID);

        [OperationContract]
        void ClearCurrentValues(string strParameterFieldDefinitionGUID);

        [OperationContract]
        void ApplyCurrentValues(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// Current values come back as strings, although they were added as typed
        /// InternalParameterValue objects.
        /// </summary>
        [OperationContract]
        string[] GetCurrentValues(string strParameterFieldDefinitionGUID);

        [OperationContract]
        Sage.STO.Core.Reporting.FieldValueType GetValueType(string strParameterFieldDefinitionGUID);

        /// <summary>
        /// Takes a single value, in contrast with the Add operations above.
        /// </summary>
        [OperationContract]
        void SetCurrentValue(string strParameterFieldDefinitionGUID, Sage.CRE.DataContracts.Reporting.InternalParameterValue ipvValue);
    }
}
