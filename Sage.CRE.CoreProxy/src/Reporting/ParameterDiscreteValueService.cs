/*
 * Serves one parameter discrete value over WCF. GetDiscreteValue finds the object by its GUID
 * string and wraps its DiscreteValue in a new InternalParameterValue data contract for the reply.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Single,
        UseSynchronizationContext = true)]
    public class ParameterDiscreteValueService : ServiceBase<ParameterDiscreteValueService, IParameterDiscreteValue>, IParameterDiscreteValueService
    {
        public ParameterDiscreteValueService()
        {
        }

        public DataContracts.Reporting.InternalParameterValue GetDiscreteValue(string strParameterDiscreteValueGUID)
        {
            try
            {
                // The wrapper is built inside the try, so a failure in the InternalParameterValue
                // constructor also goes to ThrowFaultException.
                return new DataContracts.Reporting.InternalParameterValue(GetObject(strParameterDiscreteValueGUID).DiscreteValue);
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strParameterDiscreteValueGUID);
            }
            return null;
        }
    }
}
