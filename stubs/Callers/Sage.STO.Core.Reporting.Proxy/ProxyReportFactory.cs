// Stand-in for the report framework's proxy client (Sage.STO.Core.Reporting.Proxy). Mono's WCF
// cannot carry the proxy's named-pipe calls, so the client calls the proxy's (part 002) service
// classes in this process, with one GUID per upgrader as a proxy client would. Calls are made one
// at a time, as the proxy's single-instance services take them.
using System;
using Sage.CRE.CoreProxy.Reporting;
using Sage.STO.Core.Proxy;

namespace Sage.STO.Core.Reporting.Proxy
{
    public class ProxyReportFactory
    {
        internal static readonly object CallLock = new object();

        public ICrystalReportUpgrader CreateCrystalReportUpgrader(ProxyManager proxyManager)
        {
            return new CrystalReportUpgraderClient();
        }

        private class CrystalReportUpgraderClient : ICrystalReportUpgrader
        {
            private readonly CrystalReportUpgraderService _service = new CrystalReportUpgraderService();
            private readonly string _guid = Guid.NewGuid().ToString();

            public bool UpgradeCrystalReport(string filename, bool overwriteReportFile, int numberOfTries)
            {
                lock (CallLock)
                {
                    return _service.UpgradeCrystalReport(_guid, filename, overwriteReportFile, numberOfTries);
                }
            }

            public string GetStatisticsAsXML()
            {
                lock (CallLock)
                {
                    return _service.GetStatisticsAsXML(_guid);
                }
            }

            public string GetLogAsXML()
            {
                lock (CallLock)
                {
                    return _service.GetLogAsXML(_guid);
                }
            }
        }
    }
}
