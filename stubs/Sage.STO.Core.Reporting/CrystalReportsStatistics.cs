// Stand-in for the report framework's upgrade statistics: it reads the statistics XML of the
// upgrader stand-in (CrystalReportUpgrader.cs) and can be filled from several threads at once.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Sage.STO.Core.Reporting
{
    public class CrystalReportsStatisticsFormulaChangeEntry
    {
        public string ReportFilename { get; internal set; }
        public string FormulaName { get; internal set; }
    }

    public class CrystalReportsStatisticsExceptionEntry
    {
        public string ReportFilename { get; internal set; }
        public bool LoadingReport { get; internal set; }
        public bool SavingReport { get; internal set; }
        public string RawExceptionMessage { get; internal set; }
    }

    public class CrystalReportsStatistics
    {
        private readonly List<string> _successful = new List<string>();
        private readonly List<CrystalReportsStatisticsFormulaChangeEntry> _formulaChanges = new List<CrystalReportsStatisticsFormulaChangeEntry>();
        private readonly List<CrystalReportsStatisticsExceptionEntry> _exceptions = new List<CrystalReportsStatisticsExceptionEntry>();

        public void AddFromXML(string xml)
        {
            XElement statistics = XElement.Parse(xml);
            lock (this)
            {
                _successful.AddRange(statistics.Elements("Successful").Select(e => (string)e.Attribute("file")));
                _formulaChanges.AddRange(statistics.Elements("FormulaChange").Select(e => new CrystalReportsStatisticsFormulaChangeEntry
                {
                    ReportFilename = (string)e.Attribute("file"),
                    FormulaName = (string)e.Attribute("formula")
                }));
                _exceptions.AddRange(statistics.Elements("Exception").Select(e => new CrystalReportsStatisticsExceptionEntry
                {
                    ReportFilename = (string)e.Attribute("file"),
                    LoadingReport = (bool)e.Attribute("loading"),
                    SavingReport = (bool)e.Attribute("saving"),
                    RawExceptionMessage = (string)e.Attribute("message")
                }));
            }
        }

        public List<string> SuccessfulReportFilenames
        {
            get { lock (this) return new List<string>(_successful); }
        }

        public IEnumerable<CrystalReportsStatisticsFormulaChangeEntry> FormulaChangeEntries
        {
            get { lock (this) return _formulaChanges.ToArray(); }
        }

        public IEnumerable<CrystalReportsStatisticsExceptionEntry> ExceptionEntries
        {
            get { lock (this) return _exceptions.ToArray(); }
        }
    }
}
