/*
 * Declares the empty public parameterless constructor of the partial upgrader service, which
 * ServiceHost uses to create it.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	public partial class CrystalReportUpgraderService : ServiceBase<CrystalReportUpgraderService, ICrystalReportUpgrader>, ICrystalReportUpgraderService
	{
        public CrystalReportUpgraderService() { }
	}
}
