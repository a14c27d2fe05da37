namespace Sage.Data.CRE
{
    /// <summary>
    /// Each company has at least one path to its company data folder
    /// This class is used to associate the information related to the 
    /// path itself and a common company id.
    /// </summary>
    public class DataFolderHintPath
    {
        private string _dataFolderHintPathId;
        private string _dataFolderPath;
        private string _description;
        private int _dataFolderType;
        private bool _hide;

        public DataFolderHintPath()
        {
        }

        /// <summary>
        /// A null row gives an empty hint path.
        /// </summary>
        internal DataFolderHintPath(Connect.Internal.CompanyList.DataFolderHintPathRow hintPathRow)
        {
            if (hintPathRow != null)
            {
                _dataFolderHintPathId = hintPathRow.DataFolderHintPathId;
                _dataFolderPath = hintPathRow.DataFolderPath;
                _description = hintPathRow.Description;
                _dataFolderType = hintPathRow.DataFolderType;
                _hide = hintPathRow.Hide;
            }
        }

        /// <summary>
        /// Gets or sets the unique data folder path id. 
        /// </summary>
        public string DataFolderHintPathId
        {
            get { return _dataFolderHintPathId; }
            set { _dataFolderHintPathId = value; }
        }

        /// <summary>
        /// Gets or sets the data folder path.
        /// </summary>
        public string DataFolderPath
        {
            get { return _dataFolderPath; }
            set { _dataFolderPath = value; }
        }

        /// <summary>
        /// Gets or sets the data folder description.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        /// <summary>
        /// Gets or sets the data folder type.
        /// </summary>
        public int DataFolderType
        {
            get { return _dataFolderType; }
            set { _dataFolderType = value; }
        }

        /// <summary>
        /// Gets or sets a <see cref="Boolean"/> value indicating that the data folder should be hidden
        /// or not.
        /// </summary>
        public bool Hide
        {
            get { return _hide; }
            set { _hide = value; }
        }
    }
}
