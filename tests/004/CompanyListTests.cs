/*
 * Drives the company list through CompanyListManager's add, rename, hide, remove and bulk-write
 * calls, and reads each result back through CompanyList.GetList. Every test makes its own uniquely
 * named folders under TestRoot, so company entries from earlier tests stay in the shared list
 * without clashing. Find rereads the whole list on each call and returns null when no company has
 * that name, which the tests use to show that a company was dropped.
 */
using System;
using System.Data;
using System.Linq;
using Sage.Data.CRE;
using Xunit;

namespace Tests.Part004
{
    public class CompanyListTests
    {
        /// <summary>
        /// Reading TestRoot.Folder runs its static initializer, which copies the data and sets the
        /// environment before any test touches the company list.
        /// </summary>
        private readonly string _root = TestRoot.Folder;

        /// <summary>
        /// Matches on the exact name with ordinal string equality, unlike GetCompany, which also
        /// matches "query co".
        /// </summary>
        private static Company Find(string name)
        {
            return CompanyList.GetList().Companies.FirstOrDefault(c => c.CompanyName == name);
        }

        [Fact]
        public void MaintenanceCallsChangeTheFile()
        {
            string a = TestRoot.NewFolder("a"), b = TestRoot.NewFolder("b");
            CompanyListManager.AddNewCompanyAndPath("Maint", a, "first", 1);
            // The literal is two backslashes, and the assert below expects exactly one, so extra
            // trailing separators collapse to one, while a, which had none, gains one.
            CompanyListManager.AddNewCompanyAndPath("Maint", b + "\\\\", "second", 2);
            Company company = Find("Maint");
            Assert.Equal(new[] { a + "\\", b + "\\" }, company.DataFolders.Select(p => p.DataFolderPath));
            // Folders keep the order they were added in, so index 1 is the folder added with type
            // 2.
            Assert.Equal(2, company.DataFolders[1].DataFolderType);

            // Both calls take the path without its trailing separator and still match the stored
            // form a + "\\".
            CompanyListManager.UpdateDataFolderDescription(a, "changed");
            CompanyListManager.HideDataFolder(b, true);
            company = Find("Maint");
            Assert.Equal("changed", company.DataFolders[0].Description);
            Assert.True(company.DataFolders[1].Hide);

            // Moving one of two folders makes a new company; the last folder renames in place.
            CompanyListManager.RenameCompany("Maint", "Moved", b);
            Assert.Equal(b + "\\", Find("Moved").DataFolders.Single().DataFolderPath);
            // The id is captured before the rename so that the assert can show the company was
            // renamed rather than recreated.
            string id = Find("Maint").CompanyId;
            CompanyListManager.RenameCompany("Maint", "Renamed", a);
            Assert.Null(Find("Maint"));
            Assert.Equal(id, Find("Renamed").CompanyId);

            // "Moved" had only folder b, so removing that folder also removes the company.
            CompanyListManager.RemoveDataFolderPath(b);
            Assert.Null(Find("Moved"));

            // ShowHidden returns hidden rows too, so every row survives when the edited table is
            // written back.
            DataTable table = CompanyListManager.GetDataFolders(CompanyListManager.HiddenState.ShowHidden);
            DataRow row = table.Rows.Cast<DataRow>().Single(r => (string)r["CompanyName"] == "Renamed");
            row["DataFolderDescription"] = "bulk";
            row["DataFolderHintPathId"] = "hint-1";
            CompanyListManager.WriteDataFolders(table);
            Assert.Equal("bulk", Find("Renamed").DataFolders.Single().Description);
            Assert.Equal("hint-1", Find("Renamed").DataFolders.Single().DataFolderHintPathId);
        }

        [Fact]
        public void QueriesAnswerFromTheFile()
        {
            string a = TestRoot.NewFolder("qa"), b = TestRoot.NewFolder("qb");
            CompanyListManager.AddNewCompanyAndPath("Query Co", a, "visible", 0);
            CompanyListManager.AddNewCompanyAndPath("Query Co", b, "hidden", 0);
            CompanyListManager.HideDataFolder(b, true);

            Assert.Contains(CompanyListManager.GetCompanies().Rows.Cast<DataRow>(), r => (string)r["CompanyName"] == "Query Co");
            // The lowercase name still finds "Query Co", so this lookup ignores case.
            DataTable company = CompanyListManager.GetCompany("query co");
            string id = (string)company.Rows[0]["CompanyId"];
            Assert.Equal("Query Co", company.Rows[0]["CompanyName"]);
            // A path with a trailing separator finds the folder that was added without one.
            Assert.Equal(id, CompanyListManager.GetDataFolder(a + "\\").Rows[0]["CompanyId"]);
            Assert.Equal(2, CompanyListManager.GetDataFoldersForCompany(id).Rows.Count);

            // Keeps only this company's rows, in the order the table returns them, so the results
            // can be compared with ordered arrays.
            Func<CompanyListManager.HiddenState, string[]> paths = state => CompanyListManager.GetDataFolders(state).Rows
                .Cast<DataRow>().Where(r => (string)r["CompanyId"] == id).Select(r => (string)r["DataFolderPath"]).ToArray();
            Assert.Equal(new[] { a + "\\", b + "\\" }, paths(CompanyListManager.HiddenState.ShowHidden));
            // A name with spaces is trimmed and written back without losing the filtered-out folders.
            CompanyListManager.AddNewCompanyAndPath("Spaced Co ", TestRoot.NewFolder("qs"), "", 0);
            // HideHidden drops the hidden folder b, and ShowOnlyHidden returns only b.
            Assert.Equal(new[] { a + "\\" }, paths(CompanyListManager.HiddenState.HideHidden));
            Assert.Equal(new[] { b + "\\" }, paths(CompanyListManager.HiddenState.ShowOnlyHidden));
        }

        [Fact]
        public void AFolderBelongsToOneCompanyOnly()
        {
            string a = TestRoot.NewFolder("one");
            CompanyListManager.AddNewCompanyAndPath("Owner One", a, "", 0);
            // The same folder given to a second company moves to it, and "Owner One", which is
            // left with no folders, disappears.
            CompanyListManager.AddNewCompanyAndPath("Owner Two", a, "", 0);
            Assert.Null(Find("Owner One"));
            Assert.Equal(a + "\\", Find("Owner Two").DataFolders.Single().DataFolderPath);

            // Moving a company's only folder to another company drops the emptied company.
            string b = TestRoot.NewFolder("two");
            CompanyListManager.AddNewCompanyAndPath("Owner One", b, "", 0);
            // Renaming to an existing company's name merges folder b into "Owner Two", giving it
            // two folders.
            CompanyListManager.RenameCompany("Owner One", "Owner Two", b);
            Assert.Null(Find("Owner One"));
            Assert.Equal(2, Find("Owner Two").DataFolders.Count);
        }

        [Fact]
        public void ErrorPaths()
        {
            string a = TestRoot.NewFolder("err");
            CompanyListManager.AddNewCompanyAndPath("Err Co", a, "", 0);
            // An unknown company and a folder the company does not own (a + "other") both raise
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => CompanyListManager.RenameCompany("No Such Co", "X", a));
            Assert.Throws<ArgumentException>(() => CompanyListManager.RenameCompany("Err Co", "X", a + "other"));
            Assert.Throws<InvalidOperationException>(() => CompanyList.GetList().WriteList());
        }
    }
}
