// Stand-in for the accounting data engine's core session (not rebuilt): Initialize opens a company
// data folder; the installed applications are the codes listed in its Applications.txt.
using System;
using System.IO;
using System.Linq;

namespace Sage.Business.CRE
{
    public static class tsxCore
    {
        public static string DataFolder { get; private set; }

        public static void Initialize(string dataFolder, string userName, string password)
        {
            if (String.IsNullOrEmpty(dataFolder) || !Directory.Exists(dataFolder))
            {
                throw new DirectoryNotFoundException(String.Format("The data folder {0} does not exist.", dataFolder));
            }
            DataFolder = dataFolder;
        }

        public static bool IsAppInstalled(string applicationCode)
        {
            string list = Path.Combine(DataFolder ?? "", "Applications.txt");
            return File.Exists(list) && File.ReadAllLines(list).Any(l => String.Equals(l.Trim(), applicationCode, StringComparison.OrdinalIgnoreCase));
        }
    }
}
