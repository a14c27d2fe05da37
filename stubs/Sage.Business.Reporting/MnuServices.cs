// Stand-in for the accounting application's report-menu service: the report menus of the company
// opened through tsxCore are the lines of its Reports.mnu (one report name or path a line).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sage.Business.CRE;

namespace Sage.Business.Reporting
{
    public static class MnuServices
    {
        public static HashSet<string> GetCrystalReportsFromReportMenus()
        {
            string menus = Path.Combine(tsxCore.DataFolder ?? "", "Reports.mnu");
            return new HashSet<string>(File.Exists(menus) ? File.ReadAllLines(menus).Select(l => l.Trim()).Where(l => l.Length > 0) : new string[0]);
        }
    }
}
