using System.Collections.ObjectModel;

namespace Sage.Data.CRE
{
    /// <summary>
    /// Each company located on a host machine is required to have a company id associated with it. This class
    /// and its properties are used to associate that information.
    /// </summary>
    public class Company
    {
        private string _companyId;
        private string _companyName;
        private Collection<DataFolderHintPath> _dataFolders = new Collection<DataFolderHintPath>();

        /// <summary>
        /// <para>Adds a data folder path to the list. When adding a hint path make sure that all
        /// properties are filled in prior to adding the hint path to the company. If the path is already
        /// in the list, the existing hint path is returned.</para>
        /// </summary>
        /// <param name="path"></param>
        public DataFolderHintPath AddPath(DataFolderHintPath path)
        {
            foreach (DataFolderHintPath p in _dataFolders)
            {
                if (string.Compare(p.DataFolderPath, path.DataFolderPath, true) == 0)
                {
                    return p;
                }
            }
            _dataFolders.Add(path);
            return path;
        }

        /// <summary>
        /// Gets or set the unqiue company identifier.
        /// </summary>
        public string CompanyId
        {
            get { return _companyId; }
            set { _companyId = value; }
        }

        /// <summary>
        /// Gets or sets the descriptive company name.
        /// </summary>
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="Collection{T}"/> of <see cref="DataFolderHintPath"/> objects associated with the current
        /// company.
        /// </summary>
        public Collection<DataFolderHintPath> DataFolders
        {
            get { return _dataFolders; }
            // Replacing the collection bypasses the duplicate check in AddPath. A null value makes
            // later enumerations throw.
            set { _dataFolders = value; }
        }
    }
}
