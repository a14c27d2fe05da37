// Stand-in for the accounting data engine's file opener (see Sage.GoldInterop/PervasiveFileOpener.cs).
using System;
using System.IO;
using Sage.GoldInterop;

namespace Sage.CRE300.Accounting
{
    public class FileOpenerUtility
    {
        private readonly string _dataFolder;

        public FileOpenerUtility(string dataFolder, string userName, string password)
        {
            _dataFolder = dataFolder;
        }

        public Int16 OpenDataFile(string name, string extension)
        {
            return DataFiles.Open(Path.Combine(_dataFolder, name + "." + extension));
        }

        public void CloseDataFile(Int16 fileNumber)
        {
            DataFiles.Close(fileNumber);
        }
    }
}
