/*
 * WCF contract that upgrades one report file and returns the upgrader's statistics and log, each
 * operation naming the upgrader by its first string argument.
 */
using System.ServiceModel;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceContract(Namespace = "http://contracts.example/Sage.CRE.ServiceContracts.Reporting")]
    public interface ICrystalReportUpgraderService
    {
        [OperationContract]
        bool UpgradeCrystalReport(string strUpgraderGUID, string strReportFilename, bool bOverwriteReportFile, int nNumberTries);

        /// <summary>
        /// Statistics and log come back as XML text in plain strings, which callers parse
        /// themselves.
        /// </summary>
        [OperationContract]
        string GetStatisticsAsXML(string strUpgraderGUID);

        [OperationContract]
        string GetLogAsXML(string strUpgraderGUID);
    }
}
