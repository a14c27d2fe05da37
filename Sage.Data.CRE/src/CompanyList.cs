using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Threading;

namespace Sage.Data.CRE
{
    /// <summary>
    /// Represents a list of <see cref="Company"/> objects. Each company is associated with one or more paths to data
    /// folders.
    /// </summary>
    public class CompanyList
    {
        private const string _fileName = "CpL.xsr";
        private const string _fileNameLock = "CpL.xsr.lock";

        private Collection<Company> _companies = new Collection<Company>();
        private bool myLock;

        private CompanyList()
        {
        }

        /// <summary>
        /// Reads the shared list file from the configuration folder. If the file does not exist the
        /// result is an empty list, not an error. Reading takes no lock, so a reader can see a file
        /// that another process is writing.
        /// </summary>
        public static CompanyList GetList()
        {
            CompanyList currentList = new CompanyList();
            string path = Path.Combine(Configuration.Paths.ConfigFolder, _fileName);
            if (File.Exists(path))
            {
                // The schema is inferred from the file, so any rows nested under Companies,
                // Company and DataFolders are walked in file order.
                Connect.Internal.CompanyList list = new Connect.Internal.CompanyList();
                list.ReadXml(path, XmlReadMode.InferSchema);

                foreach (Connect.Internal.CompanyList.CompaniesRow companiesRow in list.Companies)
                {
                    foreach (Connect.Internal.CompanyList.CompanyRow companyRow in companiesRow.GetCompanyRows())
                    {
                        // Goes through AddCompany, so a company name seen twice in the file is
                        // merged into the first company, and the later paths are added to it.
                        Company company = currentList.AddCompany(companyRow);

                        foreach (Connect.Internal.CompanyList.DataFoldersRow dataFolderRow in companyRow.GetDataFoldersRows())
                        {
                            foreach (Connect.Internal.CompanyList.DataFolderHintPathRow hintPathRow in
                                dataFolderRow.GetDataFolderHintPathRows())
                            {
                                // The row carries the hint path id that WriteList stored.
                                company.DataFolders.Add(new DataFolderHintPath(hintPathRow));
                            }
                        }
                    }
                }
            }
            return currentList;
        }

        public static CompanyList GetEmptyList()
        {
            return new CompanyList();
        }

        /// <summary>
        /// Waits, polling every 10 ms, until no lock file exists, and then creates one. There is no
        /// timeout, so a lock file left behind by a process that crashed blocks this call forever.
        /// </summary>
        public void Lock()
        {
            string path = Path.Combine(Configuration.Paths.ConfigFolder, _fileNameLock);
            bool created = false;
            while (!created)
            {
                while (File.Exists(path))
                {
                    Thread.Sleep(10);
                }
                try
                {
                    // CreateNew fails when another process made the file since the check; then
                    // this one waits again.
                    File.Open(path, FileMode.CreateNew).Close();
                    created = true;
                }
                catch (IOException) when (File.Exists(path))
                {
                }
            }
            myLock = true;
        }

        /// <summary>
        /// Deletes the lock file whether or not this instance created it. Callers pair this with
        /// Lock in a finally block.
        /// </summary>
        public void Unlock()
        {
            string path = Path.Combine(Configuration.Paths.ConfigFolder, _fileNameLock);
            File.Delete(path);
            myLock = false;
        }

        /// <summary>
        /// Replaces the whole file with the list held in memory, so edits made by others since
        /// GetList are lost. Throws InvalidOperationException unless Lock was called on this same
        /// instance.
        /// </summary>
        public void WriteList()
        {
            if (!myLock)
            {
                throw new InvalidOperationException();
            }
            string path = Path.Combine(Configuration.Paths.ConfigFolder, _fileName);

            Connect.Internal.CompanyList list = new Connect.Internal.CompanyList();
            // One Companies parent row holds every company, which matches the nesting that GetList
            // walks.
            Connect.Internal.CompanyList.CompaniesRow companiesRow = list.Companies.AddCompaniesRow();

            foreach (Company company in _companies)
            {
                Connect.Internal.CompanyList.CompanyRow companyRow = list.Company.AddCompanyRow(company.CompanyId, company.CompanyName, companiesRow);
                Connect.Internal.CompanyList.DataFoldersRow dataFolderRow = list.DataFolders.AddDataFoldersRow(companyRow);

                foreach (DataFolderHintPath hintPath in company.DataFolders)
                {
                    list.DataFolderHintPath.AddDataFolderHintPathRow(hintPath.DataFolderHintPathId, hintPath.DataFolderPath, hintPath.Description,
                        hintPath.DataFolderType, hintPath.Hide, dataFolderRow);
                }
            }

            // The file is written without a schema, and GetList infers the schema again on read.
            list.WriteXml(path, XmlWriteMode.IgnoreSchema);
        }

        /// <summary>
        /// Removes a data folder from the company list based on the data folder's path.
        /// </summary>
        /// <param name="dataFolderPath"></param>
        public void Remove(string dataFolderPath)
        {
            Company oldCompany = null;
            DataFolderHintPath oldPath = null;

            foreach (Company c in _companies)
            {
                foreach (DataFolderHintPath p in c.DataFolders)
                {
                    if (String.Compare(p.DataFolderPath, dataFolderPath, true) == 0)
                    {
                        oldCompany = c;
                        oldPath = p;
                        break;
                    }
                }
                if (oldCompany != null)
                {
                    break;
                }
            }
            if (oldCompany != null && oldPath != null)
            {
                oldCompany.DataFolders.Remove(oldPath);
                if (oldCompany.DataFolders.Count == 0)
                {
                    _companies.Remove(oldCompany);
                }
            }
        }

        /// <summary>
        /// Adds a company to the company list
        /// </summary>
        /// <param name="company"></param>
        /// <returns>Returns the existing <see cref="Company"/> object or if one does not exist, the new
        /// <see cref="Company"/> object.</returns>
        public Company AddCompany(Company company)
        {
            foreach (Company c in _companies)
            {
                if (company.CompanyName == c.CompanyName)
                {
                    return c;
                }
            }
            _companies.Add(company);
            return company;
        }

        internal Company AddCompany(Connect.Internal.CompanyList.CompanyRow companyRow)
        {
            // The id and name are set before the company is added, so a name already in the list
            // gives the earlier company.
            Company newCompany = new Company();

            if (companyRow != null)
            {
                newCompany.CompanyId = companyRow.CompanyId;
                newCompany.CompanyName = companyRow.CompanyName;
            }

            return AddCompany(newCompany);
        }

        /// <summary>
        /// Gets or sets a <see cref="Collection{T}"/> of <see cref="Company"/> objects for the current 
        /// company list.
        /// </summary>
        public Collection<Company> Companies
        {
            get
            {
                return _companies;
            }
            set
            {
                _companies = value;
            }
        }
    }
}
