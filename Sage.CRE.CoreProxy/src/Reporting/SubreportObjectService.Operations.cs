/*
 * Serves subreport objects by GUID to WCF clients. It returns a subreport object's name, or opens
 * a named subreport and hands back the resulting `IReport` as a string reference from
 * `ReportService`. Failures in the lookup or in opening go to `Exceptions.ThrowFaultException`
 * with the call's arguments. The service runs as one instance taking one call at a time.
 */
using System;
using System.ServiceModel;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = true)]
    public partial class SubreportObjectService : ServiceBase<SubreportObjectService, ISubreportObject>, ISubreportObjectService
    {
        /// <summary>
        /// This constructor holds no state; the one instance serves every call.
        /// </summary>
        public SubreportObjectService()
        {

        }

        public string GetSubreportName(string strSubreportObjectGUID)
        {
            try
            {
                ISubreportObject obj = GetObject(strSubreportObjectGUID);

                return obj.SubreportName;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strSubreportObjectGUID);
                return null;
            }
        }

        public string OpenSubreport(string strSubreportObjectGUID, string strReportName)
        {
            try
            {
                ISubreportObject obj = GetObject(strSubreportObjectGUID);

                // `strReportName` is passed straight to the object's `OpenSubreport`; no check on
                // it is made here.
                IReport objReport = obj.OpenSubreport(strReportName);
                // A null result gives the caller null. Otherwise `ReportService.GetReference`
                // builds the reference with this subreport object's GUID as its first argument,
                // unlike `ReportUserControlService.GetReport`, which passes null.
                return (objReport == null) ? null : ReportService.GetReference(strSubreportObjectGUID, objReport);
            }
            catch (Exception e)
            {
                // Both the subreport object GUID and the requested name go into the fault
                // arguments.
                Exceptions.ThrowFaultException(e, strSubreportObjectGUID, strReportName);
                return null;
            }
        }
    }
}
