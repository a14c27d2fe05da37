/*
 * Serves remote calls for Crystal report upgraders that are identified by GUID strings. Each call
 * looks up the upgrader with GetObject and forwards the call to it. For an unknown GUID, GetObject
 * creates an upgrader through CreateObject and registers it under that GUID. Any exception is
 * handed to Exceptions.ThrowFaultException together with the GUID. The attribute gives one service
 * instance, handles one call at a time, and runs calls on the synchronization context the host was
 * opened on.
 */
using System;
using System.ServiceModel;
using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Single,
                     UseSynchronizationContext = true)]
    public partial class CrystalReportUpgraderService : ServiceBase<CrystalReportUpgraderService, ICrystalReportUpgrader>, ICrystalReportUpgraderService {

        //==============================================================================
        // Object creation
        //==============================================================================

        public static ICrystalReportUpgrader CreateObject() {
            // Called by ServiceBase.GetObject through reflection, which looks for a public static
            // method with exactly this name.
            return new CrystalReportUpgrader(null, null);
        }

        //==============================================================================
        // ICrystalReportUpgraderService interface
        //==============================================================================

        public bool UpgradeCrystalReport(string strUpgraderGUID, string strReportFilename, bool bOverwriteReportFile, int nNumberTries) {
            try {
                var upgrader = GetObject(strUpgraderGUID);
                // The upgrader stays registered after the call, so later calls with the same GUID
                // reach the same object and its statistics and log.
                return upgrader.UpgradeCrystalReport(strReportFilename, bOverwriteReportFile, nNumberTries);
            }
            catch(Exception e) {
                Exceptions.ThrowFaultException(e, strUpgraderGUID);
                // Reached only if ThrowFaultException returns.
                return false;
            }
        }

        public string GetStatisticsAsXML(string strUpgraderGUID) {
            try {
                var upgrader = GetObject(strUpgraderGUID);
                return upgrader.GetStatisticsAsXML();
            }
            catch(Exception e) {
                Exceptions.ThrowFaultException(e, strUpgraderGUID);
                return null;
            }
        }

        public string GetLogAsXML(string strUpgraderGUID) {
            try {
                var upgrader = GetObject(strUpgraderGUID);
                return upgrader.GetLogAsXML();
            }
            catch(Exception e) {
                Exceptions.ThrowFaultException(e, strUpgraderGUID);
                return null;
            }
        }
    }
}
