using System;
using System.Data;
using System.Globalization;
using Sage.Data.AOF;
using Sage.Data.CRE.Internal;
using Sage.STO.Core;

namespace Sage.Data.CRE
{
    /// <summary>
    /// Provides the methods necessary for managing the companies in an installation of Sage 50.
    /// </summary>
    public static class CompanyListManager
    {
        /// <summary>
        /// Adds a new company and a path to it's data folder to the existing list of companies.
        /// </summary>
        /// <param name="companyName"></param>
        /// <param name="dataFolderPath"></param>
        /// <param name="dataFolderDescription"></param>
        /// <param name="dataFolderType"></param>
        public static void AddNewCompanyAndPath(string companyName, string dataFolderPath, string dataFolderDescription,
            int dataFolderType)
        {
            CompanyList companyList = CompanyList.GetList();

            companyList.Lock();
            try
            {
                // Stored paths always end with exactly one backslash, so lookups ignore a trailing
                // slash. For example " C:\Data\\ " becomes "C:\Data\".
                dataFolderPath = NormalizePath(dataFolderPath);
                // Removes the path from any company first, so a folder belongs to only one company
                // after the call.
                companyList.Remove(dataFolderPath);

                Company company = new Company();
                company.CompanyName = companyName;
                // Guid.ToString() with the default format has no braces, so the replaces and Trim
                // do not change it.
                company.CompanyId = Guid.NewGuid().ToString().Replace("{", " ").Replace("}", " ").Trim();

                // If the name already exists, the existing company and its id are used and the new
                // id is discarded.
                company = companyList.AddCompany(company);

                DataFolderHintPath hintPath = new DataFolderHintPath();
                hintPath.DataFolderPath = dataFolderPath;
                hintPath.Description = dataFolderDescription;
                hintPath.DataFolderType = dataFolderType;
                hintPath.Hide = false;

                // AddPath ignores a duplicate path. Together with the Remove above, this keeps the
                // path under this company only.
                company.AddPath(hintPath);

                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        /// <summary>
        /// Removes a data folder path from the existing list of companies.
        /// </summary>
        /// <param name="path"></param>
        public static void RemoveDataFolderPath(string path)
        {
            CompanyList companyList = CompanyList.GetList();

            companyList.Lock();
            try
            {
                path = NormalizePath(path);
                companyList.Remove(path);
                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        // Scenarios included in this method are:
        //		Original name is not missing
        //		New name is missing
        //		Data folder is only child of original company
        //		Data folder has other children
        // SomeWhat complicated.
        /// <summary>
        /// Changes the name of a company within the existing list.
        /// </summary>
        /// <param name="originalCompanyName"></param>
        /// <param name="newCompanyName"></param>
        /// <param name="dataFolderPath"></param>
        /// <exception cref="ArgumentException"/>
        public static void RenameCompany(string originalCompanyName, string newCompanyName, string dataFolderPath)
        {
            if (originalCompanyName == newCompanyName)
            {
                return;
            }

            dataFolderPath = NormalizePath(dataFolderPath);
            CompanyList companyList = CompanyList.GetList();

            companyList.Lock();
            try
            {
                // Find the original company.
                Company originalCompany = FindCompany(companyList, originalCompanyName);
                // Find the new company
                Company newCompany = FindCompany(companyList, newCompanyName);

                if (originalCompany == null)
                {
                    throw new ArgumentException(ConnectionResources.CompanyNotFound);
                }

                // The count is taken before the hint path is moved. If this is the company's only
                // path and the new name is free, the company is renamed in place and keeps its id.
                bool hasMoreThanOnePath = originalCompany.DataFolders.Count > 1;

                DataFolderHintPath hintPath = FindDataFolderHintPath(originalCompany, dataFolderPath);

                if (hintPath == null)
                {
                    // A path that is not under the original company is reported as a missing
                    // company, with the same message as a missing name.
                    throw new ArgumentException(ConnectionResources.CompanyNotFound);
                }

                if (hasMoreThanOnePath)
                {
                    if (newCompany == null)
                    {
                        newCompany = new Company();
                        newCompany.CompanyId = Guid.NewGuid().ToString().Replace("{", " ").Replace("}", " ").Trim();
                        newCompany.CompanyName = newCompanyName;
                        // Added directly to the collection, bypassing the name deduplication in
                        // AddCompany. That is safe here only because FindCompany just returned
                        // null for this name.
                        companyList.Companies.Add(newCompany);
                    }
                    originalCompany.DataFolders.Remove(hintPath);
                    newCompany.DataFolders.Add(hintPath);
                }
                else
                {
                    // A new name that differs only in case finds the original company itself.
                    if (newCompany == null || newCompany == originalCompany)
                    {
                        originalCompany.CompanyName = newCompanyName;
                    }
                    else
                    {
                        // Moving the only path leaves the original company with no folders, so
                        // it is dropped from the list.
                        originalCompany.DataFolders.Remove(hintPath);
                        newCompany.DataFolders.Add(hintPath);
                        companyList.Companies.Remove(originalCompany);
                    }
                }

                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        /// <summary>
        /// Changes the string description associated with the data folder path in the current configuration.
        /// </summary>
        /// <param name="dataFolderPath"></param>
        /// <param name="newDescription"></param>
        public static void UpdateDataFolderDescription(string dataFolderPath, string newDescription)
        {
            dataFolderPath = NormalizePath(dataFolderPath);
            CompanyList companyList = CompanyList.GetList();

            companyList.Lock();
            try
            {
                foreach (Company company in companyList.Companies)
                {
                    foreach (DataFolderHintPath hintPath in company.DataFolders)
                    {
                        if (String.Compare(hintPath.DataFolderPath, dataFolderPath, true) == 0)
                        {
                            hintPath.Description = newDescription;
                            // The break leaves only the inner loop, so a path repeated under
                            // several companies is updated in every one.
                            break;
                        }
                    }
                }
                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        /// <summary>
        /// Changes the current state of the data folder's visibility in the current configuration.
        /// </summary>
        /// <param name="dataFolderPath"></param>
        /// <param name="hide"></param>
        public static void HideDataFolder(string dataFolderPath, bool hide)
        {
            dataFolderPath = NormalizePath(dataFolderPath);
            CompanyList companyList = CompanyList.GetList();

            companyList.Lock();
            try
            {
                foreach (Company company in companyList.Companies)
                {
                    foreach (DataFolderHintPath hintPath in company.DataFolders)
                    {
                        if (String.Compare(hintPath.DataFolderPath, dataFolderPath, true) == 0)
                        {
                            hintPath.Hide = hide;
                            break;
                        }
                    }
                }
                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        /// <summary>
        /// Allows management applications to write back the data table structure that was retrieved for the purpose of managing the
        /// configuration information.
        /// </summary>
        /// <param name="table"></param>
        public static void WriteDataFolders(DataTable table)
        {
            CompanyList companyList = CompanyList.GetEmptyList();

            companyList.Lock();
            try
            {
                foreach (DataRow dataRow in table.Rows)
                {
                    Company company = new Company();
                    company.CompanyId = dataRow[ConnectionResources.CompanyId].ToString();
                    company.CompanyName = dataRow[ConnectionResources.CompanyName].ToString();
                    company = companyList.AddCompany(company);

                    DataFolderHintPath hintPath = new DataFolderHintPath();
                    hintPath.DataFolderHintPathId = dataRow[ConnectionResources.DataFolderHintPathId].ToString();
                    hintPath.DataFolderPath = dataRow[ConnectionResources.DataFolderPath].ToString();
                    hintPath.DataFolderType = Convert.ToInt32(dataRow[ConnectionResources.DataFolderType]);
                    hintPath.Description = dataRow[ConnectionResources.DataFolderDescription].ToString();
                    hintPath.Hide = Convert.ToBoolean(dataRow[ConnectionResources.DataFolderHide]);
                    company.DataFolders.Add(hintPath);
                }

                companyList.WriteList();
            }
            finally
            {
                companyList.Unlock();
            }
        }

        /// <summary>
        /// Session management utility method.
        /// </summary>
        /// <param name="session"></param>
        public static void FillSession(CRESession session)
        {
            // See if we can find the company id
            if (!FillSessionById(session))
            {
                // Can't find it by company id, try by company name
                if (!FillSessionByCompanyName(session))
                {
                    // Can't find it by company name, then see by the data folder's directory info
                    FillSessionByDataFolderPath(session);
                }
            }

            // Since we are supposed to populate the session object with all the information necessary 
            // to complete the connection strings, fail miserably if we can't find a match.
            if (String.IsNullOrEmpty(session.CompanyId))
            {
                throw new ArgumentException(ConnectionResources.CompanyNotFound);
            }
        }

        /// <summary>
        /// Returns a DataTable where each row is associated with a company id and company name,
        /// one row for each company in the list.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetCompanies()
        {
            DataTable dataTable = CreateCompanyTable();

            CompanyList companyList = CompanyList.GetList();

            foreach (Company company in companyList.Companies)
            {
                AddInformation(company, dataTable);
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a <see cref="DataTable"/> filled with the specific company information the
        /// caller requested based on the company's name.
        /// </summary>
        /// <param name="companyName"></param>
        /// <returns></returns>
        public static DataTable GetCompany(string companyName)
        {
            DataTable dataTable = CreateCompanyTable();

            CompanyList companyList = CompanyList.GetList();

            foreach (Company company in companyList.Companies)
            {
                // Only the first company whose name matches, ignoring case, is returned, so the
                // table has at most one row.
                if (String.Compare(company.CompanyName, companyName, true, CultureInfo.CurrentCulture) == 0)
                {
                    AddInformation(company, dataTable);
                    break;
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a DataTable where rows that have a matching data folder path
        /// will be returned to the caller.
        /// </summary>
        /// <param name="dataFolderPath"></param>
        /// <returns></returns>
        public static DataTable GetDataFolder(string dataFolderPath)
        {
            dataFolderPath = NormalizePath(dataFolderPath);
            DataTable dataTable = CreateDataTable();

            CompanyList companyList = CompanyList.GetList();

            foreach (Company company in companyList.Companies)
            {
                foreach (DataFolderHintPath hintPath in company.DataFolders)
                {
                    if (String.Compare(hintPath.DataFolderPath, dataFolderPath, true, CultureInfo.CurrentCulture) == 0)
                    {
                        AddInformation(company, hintPath, dataTable);
                        // The break stops at the first match per company only, so a path listed
                        // under two companies gives two rows.
                        break;
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a DataTable where rows that match a specific company id
        /// will be returned to the caller.
        /// </summary>
        /// <param name="companyId"></param>
        /// <returns></returns>
        public static DataTable GetDataFoldersForCompany(string companyId)
        {
            DataTable dataTable = CreateDataTable();

            CompanyList companyList = CompanyList.GetList();

            foreach (Company company in companyList.Companies)
            {
                if (String.Compare(company.CompanyId, companyId, true, CultureInfo.CurrentCulture) == 0)
                {
                    foreach (DataFolderHintPath hintPath in company.DataFolders)
                    {
                        AddInformation(company, hintPath, dataTable);
                    }
                }
            }

            return dataTable;
        }

        /// <summary>
        /// Returns a DataTable with one row for each data folder, filtered by the data folder's hidden state.
        /// 
        /// This methods attempts to cleanup some of the data that was directly constructed by third parties. It does this by
        /// removing any extranneous whitespace from the company names and writing the result back.
        /// </summary>
        /// <param name="hideHidden">HideHidden leaves out the hidden data folders; ShowOnlyHidden returns only the hidden
        /// data folders; ShowHidden returns both.</param>
        /// <returns></returns>
        public static DataTable GetDataFolders(HiddenState hideHidden)
        {
            bool dataChanged = false;
            DataTable dataTable = CreateDataTable();

            CompanyList companyList = CompanyList.GetList();

            foreach (Company company in companyList.Companies)
            {
                // Trimming happens before the rows are built, so the table holds the trimmed
                // names. The whole list is written back, not the filtered table, so no folder
                // is lost.
                if (company.CompanyName.StartsWith(" ") || company.CompanyName.EndsWith(" "))
                {
                    dataChanged = true;
                    company.CompanyName = company.CompanyName.Trim();
                }

                foreach (DataFolderHintPath hintPath in company.DataFolders)
                {
                    // HideHidden leaves out hidden folders, ShowOnlyHidden leaves out visible
                    // ones, and ShowHidden keeps all of them.
                    if ((!hintPath.Hide || hideHidden != HiddenState.HideHidden) &&
                        (hintPath.Hide || hideHidden != HiddenState.ShowOnlyHidden))
                    {
                        AddInformation(company, hintPath, dataTable);
                    }
                }
            }

            if (dataChanged)
            {
                companyList.Lock();
                try
                {
                    companyList.WriteList();
                }
                finally
                {
                    companyList.Unlock();
                }
            }

            return dataTable;
        }

        // See if we can find a matching company id in our list
        private static bool FillSessionById(CRESession session)
        {
            if (String.IsNullOrEmpty(session.CompanyId))
            {
                return false;
            }

            bool foundCompany = false;
            CompanyList companyList = CompanyList.GetList();
            foreach (Company company in companyList.Companies)
            {
                if (String.Compare(company.CompanyId, session.CompanyId, true, CultureInfo.CurrentCulture) == 0)
                {
                    session.Company = company.CompanyName;
                    if (String.IsNullOrEmpty(session.CompanyDataFolder))
                    {
                        // Takes the first folder when the session has none. A company with an
                        // empty DataFolders collection throws ArgumentOutOfRangeException here.
                        session.CompanyDataFolder = company.DataFolders[0].DataFolderPath;
                        session.CompanyDataFolderId = company.DataFolders[0].DataFolderHintPathId;
                    }

                    foundCompany = true;
                    break;
                }
            }

            return foundCompany;
        }

        // See if we can find a matching company name in our list
        private static bool FillSessionByCompanyName(CRESession session)
        {
            if (String.IsNullOrEmpty(session.Company))
            {
                return false;
            }

            bool foundCompany = false;
            CompanyList companyList = CompanyList.GetList();
            foreach (Company company in companyList.Companies)
            {
                if (String.Compare(company.CompanyName, session.Company, true, CultureInfo.CurrentCulture) == 0)
                {
                    session.CompanyId = company.CompanyId;
                    if (String.IsNullOrEmpty(session.CompanyDataFolder))
                    {
                        session.CompanyDataFolder = company.DataFolders[0].DataFolderPath;
                        session.CompanyDataFolderId = company.DataFolders[0].DataFolderHintPathId;
                    }

                    foundCompany = true;
                    break;
                }
            }

            return foundCompany;
        }

        // Attempt to find the company from the data folder path in the session.
        private static bool FillSessionByDataFolderPath(CRESession session)
        {
            if (String.IsNullOrEmpty(session.CompanyDataFolder))
            {
                return false;
            }

            bool foundCompany = false;
            CompanyList companyList = CompanyList.GetList();
            foreach (Company company in companyList.Companies)
            {
                foreach (DataFolderHintPath hintPath in company.DataFolders)
                {
                    // The session path is compared as given, so it must already be normalized to
                    // end with a single backslash, as CleanSessionObject does.
                    if (String.Compare(session.CompanyDataFolder, hintPath.DataFolderPath, true, CultureInfo.CurrentCulture) == 0)
                    {
                        session.Company = company.CompanyName;
                        session.CompanyId = company.CompanyId;
                        session.CompanyDataFolderId = hintPath.DataFolderHintPathId;

                        foundCompany = true;
                        // Breaks only the inner loop, so a later company with the same path
                        // overwrites these session values.
                        break;
                    }
                }
            }
            return foundCompany;
        }

        private static DataTable CreateDataTable()
        {
            DataTable dataTable = new DataTable();
            DataColumnCollection dataColumns = dataTable.Columns;

            // The column order must match the order of the values built in AddInformation, because
            // rows are added by position.
            DataColumn[] dataColumnArray =
                            new DataColumn[]
                            {
                               new DataColumn(ConnectionResources.CompanyId, typeof(string)),
                               new DataColumn(ConnectionResources.CompanyName, typeof(string)),
                               new DataColumn(ConnectionResources.DataFolderHintPathId, typeof(string)),
                               new DataColumn(ConnectionResources.DataFolderPath, typeof(string)),
                               new DataColumn(ConnectionResources.DataFolderDescription, typeof(string)),
                               new DataColumn(ConnectionResources.DataFolderType, typeof(int)),
                               new DataColumn(ConnectionResources.DataFolderHide, typeof(bool))
                            };
            dataColumns.AddRange(dataColumnArray);

            return dataTable;
        }

        private static void AddInformation(Company company, DataFolderHintPath dataFolder, DataTable table)
        {
            DataRowCollection rows = table.Rows;
            object[] rowInfo = new object[]
                                   {
                                       company.CompanyId,
                                       company.CompanyName,
                                       dataFolder.DataFolderHintPathId,
                                       dataFolder.DataFolderPath,
                                       dataFolder.Description,
                                       dataFolder.DataFolderType,
                                       dataFolder.Hide
                                   };
            rows.Add(rowInfo);
        }

        private static DataTable CreateCompanyTable()
        {
            DataTable dataTable = new DataTable();
            DataColumnCollection dataColumns = dataTable.Columns;

            DataColumn[] dataColumnArray =
                            new DataColumn[]
                            {
                               new DataColumn(ConnectionResources.CompanyId, typeof(string)),
                               new DataColumn(ConnectionResources.CompanyName, typeof(string))
                            };
            dataColumns.AddRange(dataColumnArray);

            return dataTable;
        }

        private static void AddInformation(Company company, DataTable table)
        {
            DataRowCollection rows = table.Rows;
            object[] rowInfo = new object[]
                                   {
                                       company.CompanyId,
                                       company.CompanyName
                                   };
            rows.Add(rowInfo);
        }

        public static Company FindCompany(CompanyList list, string companyName)
        {
            Company foundCompany = null;
            foreach (Company company in list.Companies)
            {
                if (String.Compare(company.CompanyName, companyName, true, CultureInfo.CurrentCulture) == 0)
                {
                    foundCompany = company;
                    break;
                }
            }
            return foundCompany;
        }

        private static DataFolderHintPath FindDataFolderHintPath(Company company, string dataFolderPath)
        {
            DataFolderHintPath foundHintPath = null;
            foreach (DataFolderHintPath hintPath in company.DataFolders)
            {
                if (String.Compare(hintPath.DataFolderPath, dataFolderPath, true, CultureInfo.CurrentCulture) == 0)
                {
                    foundHintPath = hintPath;
                    break;
                }
            }
            return foundHintPath;
        }

        private static string GetCompanyId(DataTable table, string companyName)
        {
            string escapedName = companyName == null ? null : companyName.Replace("'", "''");
            DataRow[] foundRows = table.Select(String.Format(CultureInfo.CurrentCulture, "CompanyName='{0}'", escapedName));
            if (foundRows.Length > 0)
            {
                return foundRows[0].ToString();
            }
            return Guid.NewGuid().ToString().Replace("{", " ").Replace("}", " ").Trim();
        }


        /// <summary>
        /// Throws NullReferenceException on null. An empty or all-backslash input becomes "\".
        /// </summary>
        private static string NormalizePath(string dataFolderPath)
        {
            return string.Format("{0}\\", dataFolderPath.Trim().TrimEnd('\\'));
        }

        /// <summary>
        /// Filter used by GetDataFolders. The numeric values are fixed explicitly.
        /// </summary>
        public enum HiddenState
        {
            ShowHidden = 0,
            HideHidden = 1,
            ShowOnlyHidden = 2
        }
    }
}
