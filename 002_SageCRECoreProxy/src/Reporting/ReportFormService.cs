using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// Single-instance, context-serialized host; all operations come from the base class.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Single,
		UseSynchronizationContext = true)]
	public class ReportFormService : ServiceBase<ReportFormService, IReportForm>, IReportFormService
	{
		public ReportFormService()
		{
		}

	}
}
