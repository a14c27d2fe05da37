/*
 * Adds a company with its data folder to the company list. It prints the companies and every data
 * folder, including hidden ones, then points the session from CRESessionFactory at the folder,
 * connects it and tests the connections.
 */
using System;
using System.Data;
using System.IO;
using Sage.Data.CRE;

namespace CompanyListExample
{
    /// <summary>
    /// Adds a company with a data folder, lists the companies and folders, and connects a session to
    /// the company: CompanyListExample.exe [company name] [data folder].
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "Example Company";
            // GetFullPath makes a relative argument absolute against the current directory, so the
            // session below uses the same absolute path that is added here. The default is
            // Companies\Example under StandInRoot.Folder.
            string folder = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Stubs.StandInRoot.Folder, "Companies", "Example"));
            // CreateDirectory does nothing if the folder already exists, so a second run does not
            // fail here.
            Directory.CreateDirectory(folder);

            CompanyListManager.AddNewCompanyAndPath(name, folder, "Example data folder", 0);
            Console.WriteLine("Added company \"{0}\" with data folder {1}", name, folder);

            Console.WriteLine("Companies:");
            foreach (DataRow row in CompanyListManager.GetCompanies().Rows)
            {
                Console.WriteLine("  {0}  {1}", row["CompanyId"], row["CompanyName"]);
            }
            Console.WriteLine("Data folders:");
            foreach (DataRow row in CompanyListManager.GetDataFolders(CompanyListManager.HiddenState.ShowHidden).Rows)
            {
                Console.WriteLine("  {0}  {1}  ({2})", row["CompanyName"], row["DataFolderPath"], row["DataFolderDescription"]);
            }

            CRESession session = CRESessionFactory.GetCRESession();
            // Only the data folder is set here; the Company and CompanyId printed below are read
            // back from the session after the connection calls.
            session.CompanyDataFolder = folder;
            ConnectionProvider.EstablishCompanyConnections(session);
            // Runs after EstablishCompanyConnections, so it tests the connections made for this
            // folder.
            ConnectionProvider.TestConnections(session);
            Console.WriteLine("Session connected to \"{0}\" (id {1}) in {2}", session.Company, session.CompanyId, session.CompanyDataFolder);
        }
    }
}
