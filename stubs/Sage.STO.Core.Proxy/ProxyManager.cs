// Stand-in for the report framework's proxy manager (Sage.STO.Core.Proxy). The proxy program (part
// 002) reads its process IDs, its 16 service addresses and its ready-event name here. Mono's WCF
// cannot carry the named-pipe calls, so a client's manager does not start a proxy process: the
// proxy's service classes run in the client's own process, and EnsureProxyRunning only registers
// the manager so that ShutDownAllProxies can release it.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Sage.STO.Core.Proxy
{
    public class ProxyManager : IDisposable
    {
        private static readonly ProxyManager _globalInstance = new ProxyManager();
        private static readonly List<ProxyManager> _running = new List<ProxyManager>();

        public ProxyManager()
        {
            ProxyProcessID = Process.GetCurrentProcess().Id;
        }

        public static ProxyManager GlobalInstance
        {
            get { return _globalInstance; }
        }

        public int ClientProcessID { get; set; }

        public int ProxyProcessID { get; set; }

        public string ProxyProcessInitializedEventName
        {
            get { return "Sage.CRE.CoreProxy.Initialized." + ProxyProcessID; }
        }

        public ServiceInformation ServiceInformation
        {
            get { return new ServiceInformation(ProxyProcessID); }
        }

        public bool EnsureProxyRunning()
        {
            lock (_running)
            {
                if (!_running.Contains(this))
                {
                    _running.Add(this);
                }
            }
            return true;
        }

        public static void ShutDownAllProxies(bool waitForExit)
        {
            lock (_running)
            {
                _running.Clear();
            }
        }

        public void Dispose()
        {
            lock (_running)
            {
                _running.Remove(this);
            }
        }
    }

    /// <summary>
    /// The proxy's service addresses, unique to its process ID.
    /// </summary>
    public class ServiceInformation
    {
        private readonly int _proxyProcessID;

        public ServiceInformation(int proxyProcessID)
        {
            _proxyProcessID = proxyProcessID;
        }

        private string Uri(string service)
        {
            return String.Format("net.pipe://localhost/Sage.CRE.CoreProxy/{0}/{1}", _proxyProcessID, service);
        }

        public string DatabaseServiceURI { get { return Uri("DatabaseService"); } }
        public string DatabaseTableServiceURI { get { return Uri("DatabaseTableService"); } }
        public string ExportOptionsServiceURI { get { return Uri("ExportOptionsService"); } }
        public string FormulaFieldDefinitionServiceURI { get { return Uri("FormulaFieldDefinitionService"); } }
        public string ParameterFieldDefinitionServiceURI { get { return Uri("ParameterFieldDefinitionService"); } }
        public string ParameterValueServiceURI { get { return Uri("ParameterValueService"); } }
        public string ParameterDiscreteValueServiceURI { get { return Uri("ParameterDiscreteValueService"); } }
        public string ParameterRangeValueServiceURI { get { return Uri("ParameterRangeValueService"); } }
        public string ReportFormServiceURI { get { return Uri("ReportFormService"); } }
        public string ReportObjectServiceURI { get { return Uri("ReportObjectService"); } }
        public string ReportServiceURI { get { return Uri("ReportService"); } }
        public string SectionServiceURI { get { return Uri("SectionService"); } }
        public string SubreportObjectServiceURI { get { return Uri("SubreportObjectService"); } }
        public string ReportUserControlServiceURI { get { return Uri("ReportUserControlService"); } }
        public string CrystalReportUpgraderServiceURI { get { return Uri("CrystalReportUpgraderService"); } }
        public string ProxyInformationServiceURI { get { return Uri("ProxyInformationService"); } }
    }
}
