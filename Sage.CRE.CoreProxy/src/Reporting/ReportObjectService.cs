/*
 * Serves a report object's name and kind over WCF and, for subreports, hands out a reference
 * through SubreportObjectService. Each method finds the object by its GUID string and passes any
 * failure to Exceptions.ThrowFaultException.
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
	public class ReportObjectService : ServiceBase<ReportObjectService,IReportObject>, IReportObjectService
	{
		public ReportObjectService()
		{
		}

		public string GetName(string strReportObjectGUID)
		{
			try
			{
				return GetObject(strReportObjectGUID).Name;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportObjectGUID);
				// Here the fallback return sits inside the catch; it runs only if
				// ThrowFaultException returns.
				return null;
			}
		}

		public ReportObjectKind GetKind(string strReportObjectGUID)
		{
			try
			{
				return GetObject(strReportObjectGUID).Kind;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportObjectGUID);
				return default(ReportObjectKind);
			}
		}

		/// <summary>
		/// Returns the subreport object's reference, registered under the report object, or null when the
		/// report object is not a subreport.
		/// </summary>
		public string GetAsSubreportObject(string strReportObjectGUID)
		{
			try
			{
				// Unlike a direct cast, as does not throw for an object without ISubreportObject;
				// the resulting null chooses the null branch below.
				ISubreportObject objSubreport = GetObject(strReportObjectGUID) as ISubreportObject;
				return (objSubreport == null) ? null : SubreportObjectService.GetReference(strReportObjectGUID, objSubreport);
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportObjectGUID);
				return null;
			}
		}
	}
}
