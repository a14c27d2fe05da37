/*
 * Exposes proxy-information settings to service callers by GUID string: the KillProxyOnReportClose
 * flag, the report tied to it, and the count of open report forms. Each operation resolves the
 * string with the inherited GetObject, reads or sets one member, and turns any exception into a
 * fault through Exceptions.ThrowFaultException. The report crosses the boundary as a GUID string,
 * which ReportService resolves or produces. A static CreateObject makes new ProxyInformation
 * instances.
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
    public class ProxyInformationService : ServiceBase<ProxyInformationService, Sage.STO.Core.Reporting.IProxyInformation>, IProxyInformationService
    {
        public ProxyInformationService() {} 
        /// <summary>
        /// Returns a fresh ProxyInformation on each call, and this method keeps no reference to it.
        /// </summary>
        public static Sage.STO.Core.Reporting.IProxyInformation CreateObject()
        {
            return new ProxyInformation();
        }

        public void SetKillProxyOnReportClose(string strProxyInformationGUID, bool bKillProxyOnReportClose)
        {
            try
            {
				GetObject(strProxyInformationGUID).KillProxyOnReportClose = bKillProxyOnReportClose;
            }
            catch (System.Exception ex)
            {
                // Only the GUID goes to the fault here, not the flag being set.
                Exceptions.ThrowFaultException(ex, strProxyInformationGUID);
            }
        }

        public bool GetKillProxyOnReportClose(string strProxyInformationGUID)
        {
            try
            {
				return GetObject(strProxyInformationGUID).KillProxyOnReportClose;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strProxyInformationGUID);
                return false;
            }
        }

        public void SetKillProxyOnReportCloseReport(string strProxyInformationGUID, string strReportGUID)
        {
            try
            {
				// The report GUID is resolved first, so if ReportService.GetObject throws, the
				// assignment below never runs; the fault then carries both GUIDs.
				IReport report = ReportService.GetObject(strReportGUID);
				GetObject(strProxyInformationGUID).KillProxyOnReportCloseReport = report;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strProxyInformationGUID, strReportGUID);
            }
        }

        public string GetKillProxyOnReportCloseReport(string strProxyInformationGUID)
        {
            try
            {
				IReport report = GetObject(strProxyInformationGUID).KillProxyOnReportCloseReport;
				// Null is passed as the first GetReference argument, where the parameter services
				// pass the owning object's GUID; a missing report gives null.
				return (report == null ? null : ReportService.GetReference(null, report));
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strProxyInformationGUID);
                return null;
            }
        }

        public int GetNumberReportFormsOpen(string strProxyInformationGUID)
        {
            try
            {
				return GetObject(strProxyInformationGUID).NumberReportFormsOpen;
            }
            catch (System.Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strProxyInformationGUID);
                return 0;
            }
        }

    }
}
