// Stand-in for the accounting modules' COM report-list servers (not rebuilt). Each returns the
// report files of a company as a '|'-separated list, read from a plain list file in the company data
// folder (SMReportList.txt, POReportList.txt, IVReportList.txt; one file name a line). The service
// module's server takes the company that the data engine (tsxCore) was opened on.
using System.IO;
using System.Linq;
using Sage.Business.CRE;

namespace Interop
{
    internal static class ReportListFile
    {
        public static string Read(string dataFolder, string listName)
        {
            string file = Path.Combine(dataFolder ?? "", listName);
            return File.Exists(file) ? string.Join("|", File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0)) : "";
        }
    }
}

namespace Interop.SMServer
{
    public class SMReportListClass
    {
        public void GetSMReportList(ref string reportList)
        {
            reportList = Interop.ReportListFile.Read(tsxCore.DataFolder, "SMReportList.txt");
        }
    }
}

namespace Interop.poBusinessLayer
{
    public class poReportListClass
    {
        public void GetPOReportList(ref string reportList, string companyFolder)
        {
            reportList = Interop.ReportListFile.Read(companyFolder, "POReportList.txt");
        }
    }
}

namespace Interop.ivBusinessLayer
{
    public class ivReportListClass
    {
        public void GetIVReportList(ref string reportList, string companyFolder)
        {
            reportList = Interop.ReportListFile.Read(companyFolder, "IVReportList.txt");
        }
    }
}
