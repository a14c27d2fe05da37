// Stand-in for the report framework's report searcher: it opens a report through the report engine
// stand-in and counts and logs the places where a pattern occurs in its formulas, record selections
// and texts, subreports included.
using System;
using System.Drawing;
using System.Linq;
using Sage.STO.Core.Utilities;

namespace Sage.STO.Core.Reporting
{
    public class CrystalReportSearcher
    {
        private readonly RichTextBoxLog _log;

        public CrystalReportSearcher(RichTextBoxLog log)
        {
            _log = log;
        }

        public int SearchCrystalReport(string filename, string pattern, bool ignoreCase)
        {
            Report report = new Report(null);
            try
            {
                report.Load(filename);
            }
            catch (Exception e)
            {
                _log.WriteLine(String.Format("'{0}' could not be searched:  {1}", filename, e.Message), false, Color.Red);
                return 0;
            }
            int matches = 0;
            foreach (Report searched in new[] { report }.Concat(report.SectionList.SelectMany(s => s.Objects).OfType<SubreportObject>()
                .Select(o => (Report)report.OpenSubreport(o.SubreportName))))
            {
                string place = searched.IsSubreport ? "subreport '" + searched.Name + "', " : "";
                matches += Search(filename, place + "record selection", searched.RecordSelectionFormula, pattern, ignoreCase);
                foreach (FormulaFieldDefinition formula in searched.Formulas)
                {
                    matches += Search(filename, place + "formula '" + formula.Name + "'", formula.Text, pattern, ignoreCase);
                }
                foreach (ReportObject text in searched.SectionList.SelectMany(s => s.Objects).Where(o => !(o is SubreportObject)))
                {
                    matches += Search(filename, place + "text '" + text.Name + "'", text.Text, pattern, ignoreCase);
                }
            }
            return matches;
        }

        private int Search(string filename, string place, string text, string pattern, bool ignoreCase)
        {
            int count = 0;
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (int index = text.IndexOf(pattern, comparison); pattern.Length > 0 && index >= 0; index = text.IndexOf(pattern, index + pattern.Length, comparison))
            {
                count++;
            }
            if (count > 0)
            {
                _log.WriteLine(String.Format("'{0}' {1}:  {2}", filename, place, text), false, Color.Blue);
            }
            return count;
        }
    }
}
