using System;
using System.Globalization;
using Sage.AOF;
using Sage.Data.AOF;

namespace Sage.Data.CRE
{
    /// <summary>
    /// <para>The <see cref="ConnectionProvider"/> class is responsible for establishing the Sage 50 system, core and company connections of a session.</para>
    /// </summary>
    public static class ConnectionProvider
    {

        #region Establish Connections

        /// <summary>
        /// Creates a connection to the system database and stores it in the session.
        /// </summary>
        /// <param name="session"></param>
        /// <exception cref="ArgumentException"/>
        public static void EstablishSystemConnection(CRESession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ConnectionResources.SessionNotNull);
            }
            CoreConnectionInfo systemConnection = new CoreConnectionInfo(session.UserName, session.Password);
            systemConnection.ApplyLicenses("YOUR-LICENSE-ID");
            session.SystemConnection = systemConnection;
        }

        /// <summary>
        /// <para>Attempts to make a connection to the Pervasive specific data resources that were specified in the <see cref="CRESession.CompanyDataFolder"/>.</para>
        /// </summary>
        /// <param name="session"></param>
        /// <exception cref="ArgumentException"/>
        public static void EstablishCompanyConnections(CRESession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ConnectionResources.SessionNotNull);
            }

            // Fills the company id, name and folder before the connection is built, because the
            // connection info takes the data folder path.
            GetCompanyInfo(session);

            AccountingConnectionInfo connectionInfo = new AccountingConnectionInfo(session.CompanyDataFolder);
            connectionInfo.UserId = session.UserName;
            connectionInfo.Password = session.Password;
            connectionInfo.ApplyLicenses("YOUR-LICENSE-ID");
            session.CompanyDataFolderConnection = connectionInfo;

            InitializeConnection(session, "CompanyDataFolderConnection");
        }

        /// <summary>
        /// Opens a core connection, normalizes the session, and then resolves the company. Only
        /// ArgumentException and ConnectionException reach the caller; any other exception is
        /// swallowed, and the session is left partly filled.
        /// </summary>
        public static void GetCompanyInfo(CRESession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ConnectionResources.SessionNotNull);
            }

            EstablishCoreConnection(session);

            using (WorkingSet workingSet = new WorkingSet())
            {
                try
                {
                    // Must run before FillSession, because the id and name checks and the path
                    // comparison expect non-null strings and a folder that ends in a backslash.
                    CleanSessionObject(session);

                    CompanyListManager.FillSession(session);
                }
                catch (Exception e)
                {
                    if (e is ArgumentException || e is ConnectionException)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// <para>Attempts to make a core connection for the session and initializes the core connection resources.</para>
        /// </summary>
        /// <param name="session"></param>
        /// <exception cref="ArgumentException"/>
        public static void EstablishCoreConnection(CRESession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(ConnectionResources.SessionNotNull);
            }

            CoreConnectionInfo connectionInfo = new CoreConnectionInfo(session.UserName, session.Password);
            connectionInfo.ApplyLicenses("YOUR-LICENSE-ID");
            session.CoreConnection = connectionInfo;

            InitializeConnection(session, "CoreConnection");
        }
        #endregion

        /// <summary>
        /// <para>Test method used to verify that the connection to the backing store resource is a legitimate connection.</para>
        /// </summary>
        /// <param name="info">The information needed to resolve and attempt to test the connection.</param>
        /// <param name="type">A connection type that either describes the company data folder type or core connect type.</param>
        /// <exception cref="ConnectionException"/>
        private static void TestLegacyDatabase(IConnectionInfo info, string dataFolderName, ConnectionException.ConnectionType type)
        {
            try
            {
                ITestConnection connection = info as ITestConnection;

                // A connection that does not implement ITestConnection is not tested and passes
                // silently.
                connection?.TestConnection();
            }
            catch (Exception e)
            {
                throw new ConnectionException(string.Format(CultureInfo.CurrentCulture,
                    ConnectionResources.CantConnectToDatabase, dataFolderName), e, type);
            }
        }

        public static bool DatabaseExists(CRESession session, string databaseName)
        {
            return false;
        }

        #region Test Connections
        /// <summary>
        /// <para>Attempts to test the current connections that may be active for a particular user/application session against the backing data resources to ensure 
        /// a connection can be established when other call are made to the framework.</para>
        /// </summary>
        /// <exception cref="ArgumentException"/>
        public static void TestConnections(CRESession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            if (session.CompanyDataFolderConnection != null)
            {
                TestLegacyDatabase(session.CompanyDataFolderConnection, session.CompanyDataFolder, ConnectionException.ConnectionType.CompanyDataFolderConnection);
            }
        }
        #endregion

        /// <summary>
        /// <para>Tests the existance of a relational database resource.</para>
        /// </summary>
        /// <param name="info"></param>
        /// <param name="databaseName"></param>
        /// <param name="type"></param>
        private static void AbridgedTestRelationalDatabase(IConnectionInfo info, string databaseName, ConnectionException.ConnectionType type)
        {
            DataAccessor accessor = new DataAccessor(info);
            accessor.TestConnection();
        }


        #region Clean Session Object
        /// <summary>
        /// <para>Clean the session object to make sure all string properties are initalized and that common values such as the company database folder path are ensured to be consistent.</para>
        /// </summary>
        /// <param name="session"></param>
        private static void CleanSessionObject(CRESession session)
        {
            if (session.CompanyId == null)
            {
                session.CompanyId = "";
            }
            if (session.Company == null)
            {
                session.Company = "";
            }
            // Paths of length one are left as they are. Longer paths are trimmed and end with
            // exactly one backslash, for example "C:\A\\\" becomes "C:\A\".
            if (!string.IsNullOrEmpty(session.CompanyDataFolder) && session.CompanyDataFolder.Length > 1)
            {
                session.CompanyDataFolder = session.CompanyDataFolder.Trim();
                while (session.CompanyDataFolder.EndsWith("\\"))
                {
                    session.CompanyDataFolder = session.CompanyDataFolder.Remove(session.CompanyDataFolder.Length - 1);
                }
                session.CompanyDataFolder = session.CompanyDataFolder + "\\";
            }
        }
        #endregion

        private static void InitializeConnection(CRESession session, string connectionType)
        {
            ConnectionInitializers initializers = ConnectionInitializers.Load();
            initializers.InitializeConnection(session, connectionType);
        }
    }
}
