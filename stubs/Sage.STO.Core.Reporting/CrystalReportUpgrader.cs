// Stand-in for the report engine's batch upgrader. It loads a report, raises it to the engine's
// version (Report.Upgrade), saves it when asked, and keeps statistics and a log as XML:
//   <Statistics><Successful file=""/><FormulaChange file="" formula=""/>
//               <Exception file="" loading="true" saving="false" message=""/></Statistics>
//   <Log><Line indent="0" bold="true" color="Black">text</Line></Log>
using System;
using System.IO;
using System.Threading;
using System.Xml.Linq;

namespace Sage.STO.Core.Reporting
{
    public class CrystalReportUpgrader : ICrystalReportUpgrader
    {
        private readonly XElement _statistics = new XElement("Statistics");
        private readonly XElement _log = new XElement("Log");

        /// <summary>
        /// The two arguments are not used by the stand-in.
        /// </summary>
        public CrystalReportUpgrader(object log, object statistics)
        {
        }

        public bool UpgradeCrystalReport(string filename, bool overwriteReportFile, int numberOfTries)
        {
            Log(0, true, "Black", filename);
            Report report = new Report(null);
            if (!Try(numberOfTries, () => report.Load(filename), filename, true, false))
            {
                return false;
            }
            System.Collections.Generic.List<string> changed = null;
            if (!Try(1, () => changed = report.Upgrade(), filename, false, false))
            {
                return false;
            }
            if (changed == null)
            {
                Log(1, false, "Black", String.Format("Already at version {0}.{1}", Report.EngineMajorVersion, Report.EngineMinorVersion));
            }
            else
            {
                foreach (string formula in changed)
                {
                    _statistics.Add(new XElement("FormulaChange", new XAttribute("file", filename), new XAttribute("formula", formula)));
                    Log(1, false, "Blue", "Fixed formula " + formula);
                }
                if (overwriteReportFile)
                {
                    if (!Try(numberOfTries, () => report.SaveAs(filename, true), filename, false, true))
                    {
                        return false;
                    }
                    Log(1, false, "Green", String.Format("Upgraded to version {0}.{1} and saved", Report.EngineMajorVersion, Report.EngineMinorVersion));
                }
                else
                {
                    Log(1, false, "Black", "Upgrade checked, file not saved");
                }
            }
            _statistics.Add(new XElement("Successful", new XAttribute("file", filename)));
            return true;
        }

        /// <summary>
        /// Runs the step, trying again after a short wait while the file is locked (IOException).
        /// A failure is logged and kept as an exception entry.
        /// </summary>
        private bool Try(int numberOfTries, Action step, string filename, bool loading, bool saving)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    step();
                    return true;
                }
                catch (Exception e)
                {
                    if (e is IOException && !(e is FileNotFoundException) && attempt < numberOfTries)
                    {
                        Thread.Sleep(100);
                        continue;
                    }
                    _statistics.Add(new XElement("Exception", new XAttribute("file", filename), new XAttribute("loading", loading),
                        new XAttribute("saving", saving), new XAttribute("message", e.Message)));
                    Log(1, true, "Red", String.Format("Error {0}: {1}", loading ? "loading" : saving ? "saving" : "upgrading", e.Message));
                    return false;
                }
            }
        }

        private void Log(int indent, bool bold, string color, string text)
        {
            _log.Add(new XElement("Line", new XAttribute("indent", indent), new XAttribute("bold", bold), new XAttribute("color", color), text));
        }

        public string GetStatisticsAsXML()
        {
            return _statistics.ToString();
        }

        public string GetLogAsXML()
        {
            return _log.ToString();
        }
    }
}
