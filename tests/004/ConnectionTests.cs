/*
 * Checks that CRESessionFactory returns one shared session that has core and system connections,
 * and a global folder holding MASTER.QYM and its PVData files.
 * ConnectionProvider.EstablishCompanyConnections fills in a session's company name, id and folder
 * from the company list when given any one of the three. The tests also cover an unknown company
 * name, and TestConnections and reconnection after a company's folder has been deleted.
 */
using System;
using System.IO;
using Sage.Configuration;
using Sage.Data.CRE;
using Xunit;

namespace Tests.Part004
{
    public class ConnectionTests
    {
        private readonly string _root = TestRoot.Folder;

        [Fact]
        public void SharedSessionHasCoreConnectionAndGlobalQueryFile()
        {
            CRESession session = CRESessionFactory.GetCRESession();
            // The second call returns the same instance, so the factory keeps one session.
            Assert.Same(session, CRESessionFactory.GetCRESession());
            Assert.NotNull(session.CoreConnection);
            Assert.NotNull(session.SystemConnection);
            Assert.False(string.IsNullOrEmpty(session.Suite));
            string global = PathRegistrar.ResolveUrl("tspath://accounting.applicationdata/accounting/global");
            Assert.True(File.Exists(Path.Combine(global, "MASTER.QYM")));
            Assert.True(Directory.Exists(Path.Combine(global, "PVData", "MASTER_QYM")));
        }

        [Theory]
        [InlineData("folder")]
        [InlineData("name")]
        [InlineData("id")]
        public void CompanyConnectionFillsSessionFromTheList(string by)
        {
            string folder = TestRoot.NewFolder("company");
            // The folder's random suffix makes the name unique, so each theory case adds its own
            // company.
            string name = "Connect " + Path.GetFileName(folder);
            CompanyListManager.AddNewCompanyAndPath(name, folder, "", 0);
            string id = (string)CompanyListManager.GetCompany(name).Rows[0]["CompanyId"];

            CRESession session = new CRESession();
            if (by == "folder") session.CompanyDataFolder = folder;
            if (by == "name") session.Company = name;
            if (by == "id") session.CompanyId = id;
            // Only one of the three properties is set, chosen by the by argument, and the call
            // must fill in the other two.
            ConnectionProvider.EstablishCompanyConnections(session);

            Assert.Equal(name, session.Company);
            Assert.Equal(id, session.CompanyId);
            // The folder comes back with the trailing separator that the company list stores.
            Assert.Equal(folder + "\\", session.CompanyDataFolder);
            Assert.NotNull(session.CompanyDataFolderConnection);
            // NewFolder creates an empty folder, so these query files are created by the add or
            // connect calls.
            Assert.True(File.Exists(Path.Combine(folder, "MASTER.QYM")));
            Assert.True(Directory.Exists(Path.Combine(folder, "PVData", "MASTER_QYM")));
        }

        [Fact]
        public void UnknownCompanyIsNotFound()
        {
            CRESession session = new CRESession { Company = "No Such Company" };
            ArgumentException e = Assert.Throws<ArgumentException>(() => ConnectionProvider.EstablishCompanyConnections(session));
            Assert.Equal("The company was not found in the company list.", e.Message);
        }

        [Fact]
        public void TestConnectionsFailsForAMissingFolder()
        {
            string folder = TestRoot.NewFolder("tested");
            CompanyListManager.AddNewCompanyAndPath("Tested " + Path.GetFileName(folder), folder, "", 0);
            CRESession session = new CRESession { CompanyDataFolder = folder };
            ConnectionProvider.EstablishCompanyConnections(session);
            // Passes while the folder exists, which sets up the failure that follows.
            ConnectionProvider.TestConnections(session);

            Directory.Delete(folder, true);
            ConnectionException e = Assert.Throws<ConnectionException>(() => ConnectionProvider.TestConnections(session));
            // The exception's connectionType identifies the company data folder as the failing
            // connection.
            Assert.Equal(ConnectionException.ConnectionType.CompanyDataFolderConnection, e.connectionType);
            // Connecting a new session to the deleted folder raises DirectoryNotFoundException,
            // not the ArgumentException given for an unknown name.
            Assert.Throws<DirectoryNotFoundException>(() => ConnectionProvider.EstablishCompanyConnections(new CRESession { CompanyDataFolder = folder }));
        }
    }
}
