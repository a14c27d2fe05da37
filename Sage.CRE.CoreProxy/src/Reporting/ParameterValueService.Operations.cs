/*
 * Exposes a single report parameter value, named by GUID string, to service callers. Each
 * operation resolves the string with the inherited GetObject and reads one member or makes one
 * conversion; failures go to Exceptions.ThrowFaultException with the GUID. Plain values come back
 * as InternalParameterValue wrappers. The discrete and range views come back as reference strings
 * from ParameterDiscreteValueService and ParameterRangeValueService.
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
    public partial class ParameterValueService : ServiceBase<ParameterValueService, Sage.STO.Core.Reporting.IParameterValue>, IParameterValueService
    {
        public ParameterValueService() {} 

        public string GetDescription(string strParameterValueGUID)
        {
            try
            {
				return GetObject(strParameterValueGUID).Description;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterValueGUID);
                return null;
            }
        }

        public bool GetIsRange(string strParameterValueGUID)
        {
            try
            {
				return GetObject(strParameterValueGUID).IsRange;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterValueGUID);
                return false;
            }
        }

        public InternalParameterValue GetDiscreteValue(string strParameterValueGUID)
        {
            try
            {
				// DiscreteValue is wrapped whatever it holds, with no null check.
				return new InternalParameterValue(GetObject(strParameterValueGUID).DiscreteValue);
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterValueGUID);
                return null;
            }
        }

        public string GetAsParameterDiscreteValue(string strParameterValueGUID)
        {
            try
            {
				IParameterDiscreteValue discreteValue = GetObject(strParameterValueGUID).GetAsParameterDiscreteValue();
				// A null conversion result gives null; otherwise
				// ParameterDiscreteValueService.GetReference builds the returned string from this
				// value's GUID and the discrete value.
				return (discreteValue == null ? null : ParameterDiscreteValueService.GetReference(strParameterValueGUID, discreteValue));
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterValueGUID);
                return null;
            }
        }

        public string GetAsParameterRangeValue(string strParameterValueGUID)
        {
            try
            {
				// Same pattern as GetAsParameterDiscreteValue, for the range view: null stays
				// null, otherwise ParameterRangeValueService.GetReference builds the string from
				// this value's GUID and the range value.
				IParameterRangeValue rangeValue = GetObject(strParameterValueGUID).GetAsParameterRangeValue();
				return (rangeValue == null ? null : ParameterRangeValueService.GetReference(strParameterValueGUID, rangeValue));
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterValueGUID);
                return null;
            }
        }

    }
}
