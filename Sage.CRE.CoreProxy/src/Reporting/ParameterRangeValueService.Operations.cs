/*
 * Exposes the two endpoints of a range parameter value to service callers by GUID string. Each
 * getter resolves the string with the inherited GetObject, wraps StartValue or EndValue in a new
 * InternalParameterValue, and turns any exception into a fault through
 * Exceptions.ThrowFaultException. WCF runs the service as one instance serving one call at a time.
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
    public partial class ParameterRangeValueService : ServiceBase<ParameterRangeValueService, Sage.STO.Core.Reporting.IParameterRangeValue>, IParameterRangeValueService
    {
        public ParameterRangeValueService() {} 

        public InternalParameterValue GetStartValue(string strParameterRangeValueGUID)
        {
            try
            {
				return new InternalParameterValue(GetObject(strParameterRangeValueGUID).StartValue);
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterRangeValueGUID);
                // Reached only if ThrowFaultException returns without throwing.
                return null;
            }
        }

        public InternalParameterValue GetEndValue(string strParameterRangeValueGUID)
        {
            try
            {
				return new InternalParameterValue(GetObject(strParameterRangeValueGUID).EndValue);
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterRangeValueGUID);
                return null;
            }
        }

    }
}
