using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// Single-instance host serialized on the synchronization context; all operations come from the
	/// base class.
	/// </summary>
	public partial class ReportUserControlService : ServiceBase<ReportUserControlService, IReportUserControl>, IReportUserControlService
	{

	}
}
