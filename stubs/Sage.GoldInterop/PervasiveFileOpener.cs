// Stand-in for the accounting data engine's file layer (not rebuilt). A company's data files are
// plain text files in the stand-in's own format, "Key=Value" lines (a key may repeat, '#' starts a
// comment), in the company data folder. Opening a file gives it a number that the repositories
// read it by.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sage.GoldInterop
{
    public enum PervasiveFileOpenerStatus
    {
        NotOpened,
        Opened,
        AlreadyOpened
    }

    /// <summary>
    /// The table of open data files, shared by the openers and the repositories.
    /// </summary>
    public static class DataFiles
    {
        private static readonly Dictionary<short, string> _open = new Dictionary<short, string>();
        private static short _last;

        public static short Open(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The data file was not found.", path);
            }
            lock (_open)
            {
                _open[++_last] = path;
                return _last;
            }
        }

        public static short Find(string path)
        {
            lock (_open)
            {
                return _open.Where(f => String.Equals(f.Value, path, StringComparison.OrdinalIgnoreCase)).Select(f => f.Key).FirstOrDefault();
            }
        }

        public static void Close(short fileNumber)
        {
            lock (_open)
            {
                _open.Remove(fileNumber);
            }
        }

        /// <summary>
        /// The "Key=Value" pairs of an open file, in file order.
        /// </summary>
        public static List<KeyValuePair<string, string>> Read(short fileNumber)
        {
            string path;
            lock (_open)
            {
                if (!_open.TryGetValue(fileNumber, out path))
                {
                    throw new InvalidOperationException(String.Format("Data file {0} is not open.", fileNumber));
                }
            }
            return File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#") && l.Contains("="))
                .Select(l => new KeyValuePair<string, string>(l.Substring(0, l.IndexOf('=')).Trim(), l.Substring(l.IndexOf('=') + 1).Trim())).ToList();
        }

        public static string Value(List<KeyValuePair<string, string>> values, string key)
        {
            return values.Where(v => v.Key == key).Select(v => v.Value).FirstOrDefault() ?? "";
        }
    }

    public class PervasiveFileOpener
    {
        private readonly string _dataFolder;
        private readonly List<short> _opened = new List<short>();

        public PervasiveFileOpener(string dataFolder, string userName, string password, bool readOnly)
        {
            _dataFolder = dataFolder;
            GetError = "";
        }

        public void OpenDataFile(string fileName, bool readOnly)
        {
            string path = Path.Combine(_dataFolder, fileName);
            GetFileNumber = DataFiles.Find(path);
            if (GetFileNumber > 0)
            {
                GetStatus = PervasiveFileOpenerStatus.AlreadyOpened;
                return;
            }
            try
            {
                GetFileNumber = DataFiles.Open(path);
                _opened.Add(GetFileNumber);
                GetStatus = PervasiveFileOpenerStatus.Opened;
            }
            catch (Exception e)
            {
                GetStatus = PervasiveFileOpenerStatus.NotOpened;
                GetError = String.Format("Could not open {0}:  {1}", path, e.Message);
            }
        }

        public PervasiveFileOpenerStatus GetStatus { get; private set; }

        public string GetError { get; private set; }

        public short GetFileNumber { get; private set; }

        public void ReleaseFiles()
        {
            _opened.ForEach(DataFiles.Close);
            _opened.Clear();
        }
    }
}
