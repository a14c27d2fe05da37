// Stand-in for the accounting data engine's connection layer (Sage.Data.AOF). The engine is not
// rebuilt: a connection names a data folder, and DataAccessor carries out the one command the
// parts give it, Create File "X" with "D", by creating the data file X and its PVData\X_EXT folder.
using System;
using System.IO;
using System.Text.RegularExpressions;
using Sage.Configuration;

namespace Sage.Data.AOF
{
    public interface IConnectionInfo
    {
        string DataFolder { get; }
    }

    public interface ITestConnection
    {
        void TestConnection();
    }

    /// <summary>
    /// The core connection works on the installation's global accounting folder.
    /// </summary>
    public class CoreConnectionInfo : IConnectionInfo
    {
        private readonly string _userName;
        private readonly string _password;
        private string _licenseId;

        public CoreConnectionInfo(string userName, string password)
        {
            _userName = userName;
            _password = password;
        }

        /// <summary>
        /// Keeps the id only: no licence is checked here.
        /// </summary>
        public void ApplyLicenses(string licenseId)
        {
            _licenseId = licenseId;
        }

        public string DataFolder
        {
            get
            {
                string folder = PathRegistrar.ResolveUrl("tspath://accounting.applicationdata/accounting/global");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }

    public class AccountingConnectionInfo : IConnectionInfo, ITestConnection
    {
        private readonly string _dataFolder;
        private string _licenseId;

        public AccountingConnectionInfo(string dataFolderPath)
        {
            _dataFolder = dataFolderPath;
        }

        public string UserId { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// Keeps the id only: no licence is checked here.
        /// </summary>
        public void ApplyLicenses(string licenseId)
        {
            _licenseId = licenseId;
        }

        public string DataFolder
        {
            get { return _dataFolder; }
        }

        public void TestConnection()
        {
            TestDataFolder(_dataFolder);
        }

        internal static void TestDataFolder(string dataFolder)
        {
            if (!Directory.Exists(dataFolder))
            {
                throw new DirectoryNotFoundException(String.Format("The data folder {0} does not exist.", dataFolder));
            }
        }
    }

    public class DataAccessor
    {
        private static readonly Regex _createFile = new Regex("^Create File \"([^\"]+)\" with \"([^\"]+)\"$", RegexOptions.IgnoreCase);
        private readonly IConnectionInfo _connection;

        public DataAccessor(IConnectionInfo connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }
            _connection = connection;
        }

        public int ExecuteNonQueryCommand(string command)
        {
            Match match = _createFile.Match(command.Trim());
            if (!match.Success)
            {
                throw new NotSupportedException("The stand-in data engine only runs Create File commands: " + command);
            }
            TestConnection();
            string fileName = match.Groups[1].Value;
            Directory.CreateDirectory(Path.Combine(Path.Combine(_connection.DataFolder, "PVData"), fileName.Replace('.', '_')));
            File.WriteAllText(Path.Combine(_connection.DataFolder, fileName), "Created with " + match.Groups[2].Value);
            return 1;
        }

        public void TestConnection()
        {
            AccountingConnectionInfo.TestDataFolder(_connection.DataFolder);
        }
    }
}
