/*
 * Exposes one report parameter field definition to service callers, with every operation taking
 * the definition's GUID string. Each operation passes that string to the inherited GetObject. It
 * then reads, sets or calls one member of the returned IParameterFieldDefinition, and sends any
 * exception to Exceptions.ThrowFaultException along with its arguments. Object values cross the
 * boundary in two forms: single values as InternalParameterValue wrappers, and value arrays as
 * reference strings from ParameterValueService.CreateReferences. The ServiceBehavior settings make
 * WCF use one instance for all calls, run one call at a time and dispatch on the synchronization
 * context.
 */
namespace Sage.CRE.CoreProxy.Reporting
{
    using System;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using Sage.CRE;
    using Sage.CRE.DataContracts.Reporting;
    using Sage.STO.Core.Reporting;

    [ServiceBehavior(InstanceContextMode=InstanceContextMode.Single, ConcurrencyMode=ConcurrencyMode.Single, UseSynchronizationContext=true)]
    public partial class ParameterFieldDefinitionService : ServiceBase<ParameterFieldDefinitionService, Sage.STO.Core.Reporting.IParameterFieldDefinition>, IParameterFieldDefinitionService
    {
        /// <summary>
        /// A public parameterless constructor lets WCF create the single service instance itself
        /// when the host is given the type rather than an instance.
        /// </summary>
        public ParameterFieldDefinitionService() {} 

        /// <summary>
        /// Every getter has the same shape: look up by GUID, read one member, and convert any
        /// exception into a fault. The catch also runs when GetObject itself throws, so a bad GUID
        /// is reported the same way as a failing property.
        /// </summary>
        public string GetName(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).Name;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                // Reached only if ThrowFaultException returns instead of throwing; the compiler
                // still needs a value on this path, so null is returned.
                return null;
            }
        }

        public string GetParameterFieldName(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).ParameterFieldName;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        public string GetReportName(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).ReportName;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        public string GetPromptText(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).PromptText;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        public ParameterDiscreteOrRangeKind GetDiscreteOrRangeKind(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).DiscreteOrRangeKind;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                // The fallback builds a new ParameterDiscreteOrRangeKind only so this path returns
                // the declared type, as the getters below do with false, 0 and null.
                return new ParameterDiscreteOrRangeKind();
            }
        }

        public void SetAllowNullValue(string strParameterFieldDefinitionGUID, bool bAllow)
        {
            try
            {
				// The assignment goes straight to the definition's AllowNullValue with no check
				// here, so any rule on the value is enforced only by the object, whose exceptions
				// become faults.
				GetObject(strParameterFieldDefinitionGUID).AllowNullValue = bAllow;
            }
            catch (System.Exception ex)
            {
                // Setters pass the new value to ThrowFaultException as well as the GUID, so the
                // fault can report what was being assigned.
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID, bAllow);
            }
        }

        public bool GetAllowNullValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).AllowNullValue;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public bool GetEnableAllowEditingDefaultValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).EnableAllowEditingDefaultValue;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public bool GetEnableAllowMultipleValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).EnableAllowMultipleValue;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public bool GetIsLinked(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).IsLinked;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public void SetIsOptionalPrompt(string strParameterFieldDefinitionGUID, bool bOptional)
        {
            try
            {
				GetObject(strParameterFieldDefinitionGUID).IsOptionalPrompt = bOptional;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID, bOptional);
            }
        }

        public bool GetIsOptionalPrompt(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).IsOptionalPrompt;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public bool GetInUse(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).InUse;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public bool GetIsDefaultValueSet(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).IsDefaultValueSet;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public int GetNumberOfDefaultValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).NumberOfDefaultValues;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return 0;
            }
        }

        /// <summary>
        /// Returns null when the definition has no default-value array; an empty array is not null,
        /// so it still goes through CreateReferences, which receives this definition's GUID along
        /// with the values.
        /// </summary>
        public System.String[] GetDefaultValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				IParameterValue[] defaultValues = GetObject(strParameterFieldDefinitionGUID).DefaultValues;
				return (defaultValues == null ? null : ParameterValueService.CreateReferences(strParameterFieldDefinitionGUID, defaultValues));
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        public InternalParameterValue GetFirstDefaultValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				// Unlike GetDefaultValues, there is no null check here: FirstDefaultValue is
				// handed to the InternalParameterValue constructor whatever it holds.
				return new InternalParameterValue(GetObject(strParameterFieldDefinitionGUID).FirstDefaultValue);
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        public bool GetHasCurrentValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				// HasCurrentValue and NumberOfCurrentValues are read by separate calls, so each
				// call does its own GUID lookup and sees the object as it is at that moment.
				return GetObject(strParameterFieldDefinitionGUID).HasCurrentValue;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return false;
            }
        }

        public int GetNumberOfCurrentValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).NumberOfCurrentValues;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return 0;
            }
        }

        /// <summary>
        /// GetValue unwraps the client's InternalParameterValue before the call; a null ipvValue
        /// throws inside the try and so becomes a fault carrying the GUID and the null argument.
        /// </summary>
        public void AddCurrentDiscreteValue(string strParameterFieldDefinitionGUID, InternalParameterValue ipvValue)
        {
            try
            {
				GetObject(strParameterFieldDefinitionGUID).AddCurrentDiscreteValue(ipvValue.GetValue());
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID, ipvValue);
            }
        }

        public void AddCurrentRangeValue(string strParameterFieldDefinitionGUID, InternalParameterValue ipvStartValue, InternalParameterValue ipvEndValue)
        {
            try
            {
				// The start value is unwrapped before the end value, and both must be non-null for
				// the same reason as in AddCurrentDiscreteValue; each endpoint goes to the fault
				// as a separate argument.
				GetObject(strParameterFieldDefinitionGUID).AddCurrentRangeValue(ipvStartValue.GetValue(),ipvEndValue.GetValue());
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID, ipvStartValue, ipvEndValue);
            }
        }

        /// <summary>
        /// A null value has its own operation because a null InternalParameterValue cannot reach
        /// AddCurrentDiscreteValue's GetValue call without throwing.
        /// </summary>
        public void AddNullCurrentDiscreteValue(string strParameterFieldDefinitionGUID)
        {
            try
            {
				GetObject(strParameterFieldDefinitionGUID).AddNullCurrentDiscreteValue();
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
            }
        }

        public void ClearCurrentValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				// ClearCurrentValues, the Add operations and ApplyCurrentValues each forward to
				// the member of the same name, and nothing here checks their order. A client
				// sequence such as clear, add, then apply reaches the object exactly as sent.
				GetObject(strParameterFieldDefinitionGUID).ClearCurrentValues();
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
            }
        }

        public void ApplyCurrentValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				GetObject(strParameterFieldDefinitionGUID).ApplyCurrentValues();
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
            }
        }

        public System.String[] GetCurrentValues(string strParameterFieldDefinitionGUID)
        {
            try
            {
				IParameterValue[] currentValues = GetObject(strParameterFieldDefinitionGUID).CurrentValues;
				// Same mapping as GetDefaultValues, applied to the current values: a null array
				// gives null, and any other array is turned into reference strings by
				// CreateReferences with this definition's GUID.
				return (currentValues == null ? null : ParameterValueService.CreateReferences(strParameterFieldDefinitionGUID, currentValues));
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return null;
            }
        }

        /// <summary>
        /// The value type is returned directly as the FieldValueType data type, with no wrapping.
        /// </summary>
        public FieldValueType GetValueType(string strParameterFieldDefinitionGUID)
        {
            try
            {
				return GetObject(strParameterFieldDefinitionGUID).ValueType;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID);
                return new FieldValueType();
            }
        }

        public void SetCurrentValue(string strParameterFieldDefinitionGUID, InternalParameterValue ipvValue)
        {
            try
            {
				// Assigns a single unwrapped value through the CurrentValue property rather than
				// adding one; a null ipvValue fails at GetValue and is reported as a fault.
				GetObject(strParameterFieldDefinitionGUID).CurrentValue = ipvValue.GetValue();
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterFieldDefinitionGUID, ipvValue);
            }
        }

    }
}
