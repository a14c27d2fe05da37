using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// Single-instance, context-serialized host; all operations come from the base class.
	/// </summary>
	public partial class SectionService : ServiceBase<SectionService, ISection>, ISectionService
	{

	}
}
