/*
 * Dialog that lets the user pick a home page type and, for file-based types, a default folder. The
 * constructor fills the type list from components registered in the DESKTOP_HOME_PAGE_FACTORY
 * category and fills the folder list from the HomePageFolders registrar, hiding the folder group
 * when fewer than two folders exist. Changing the type enables the folder group only for
 * file-based factories, and changing the folder text updates the resolved default folder path. On
 * OK the folder choice is saved to user settings, and the chosen factory, with its default folder
 * set, is exposed through FactoryForSelectedType.
 */
namespace Sage.ApplicationServices.UI.Desktop
{
    using System;
    using System.Windows.Forms;
    using Sage.UI.AppShell;
    using Sage.Diagnostics;
    using System.Drawing;
    using Sage.UI.Controls;
    using Sage.ComponentServices;
    using Sage.Desktop;
    using Sage.Configuration;
    using Sage.Activation;
    using Sage.Windows;
    using Sage.Windows.Utilities;
    using Sage.UI.Common;
    using Sage.Windows.Controls;
    using System.Xml.XPath;
    using System.IO;
    using Sage.UI.Themes;

    internal class HomePageSelectionInfoForm : ThemeFormBase
    {
        #region Data Members
        private Sage.UI.Controls.ComboBoxEx _typeSelector;
        private System.Windows.Forms.Label _typeLbl;
        private System.Windows.Forms.Button _ok;
        private System.Windows.Forms.Button _cancel;
        private System.Windows.Forms.ComboBox _defaultFoldersList;
        private System.Windows.Forms.GroupBox _defaultFolderGroup;
        private System.ComponentModel.IContainer components;
        private Sage.UI.Help.HelpProvider _helpProvider;
        private System.Windows.Forms.ImageList _iconList;
        private IAppShell _appshell;
        /// <summary>
        /// Null when no home page is set; otherwise it is cast to ITaskReference to preselect the
        /// matching type.
        /// </summary>
        private ITask _currentHomePage = null;
        /// <summary>
        /// Resolved path of the chosen folder, kept current by the folder list's TextChanged
        /// handler.
        /// </summary>
        private string _defaultFolder = string.Empty;
        /// <summary>
        /// Set only by OK when a factory is selected, so it stays null when the dialog is
        /// cancelled.
        /// </summary>
        private IUserSelectTaskFactory _selectedFactory = null;
        #endregion

        /// <summary>
        /// The order matters: controls must exist before the lists are filled, and the type list
        /// must be filled before the folder setup reads the selected factory to enable or disable
        /// the folder group.
        /// </summary>
        public HomePageSelectionInfoForm(IAppShell appshell, ITask currentHomePage) : base(appshell.Theme)
        {
            ArgumentValidator.ValidateNonNullReference(appshell, "appshell", this.GetType().Name);
            _appshell = appshell;
            _currentHomePage = currentHomePage;

            InitializeComponent();
           
            InitializeHomePageTypes();
            InitializeDefaultFolder();
           
            //Setup help
            _helpProvider.Parent = this;
            _helpProvider.FormHelpFile = Path.Combine(ConfigLocator.ResourceFolder, HelpFile);

        }

        #region Properties
        public IUserSelectTaskFactory FactoryForSelectedType
        {
            get { return _selectedFactory; }
        }
        #endregion

        #region Dispose Override

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Theme Methods
        /// <summary>
        /// Parses the theme's button style name ignoring case; a name that is not a FlatStyle
        /// member makes Enum.Parse throw.
        /// </summary>
        protected override void OnApplyDialogTheme(DialogTheme dlgTheme)
        {
            System.Windows.Forms.FlatStyle buttonStyle = (System.Windows.Forms.FlatStyle)Enum.Parse(typeof(System.Windows.Forms.FlatStyle), dlgTheme.ButtonStyle, true);
            _ok.FlatStyle = buttonStyle;
            _cancel.FlatStyle = buttonStyle;

        }

        #endregion

        private string ConfigurationFile()
        {
            return Path.Combine(ConfigLocator.ConfigurationFolder, "ApplicationSettings.tmbs");
        }

        /// <summary>
        /// Reads the HelpFile attribute of Application from ApplicationSettings.tmbs in the
        /// configuration folder, giving an empty string when it is absent; the file is read again
        /// on every access.
        /// </summary>
        private string HelpFile
        {
            get
            {
                string resultPath = string.Empty;
                XPathNavigator doc = new XPathDocument(ConfigurationFile()).CreateNavigator();

                XPathNodeIterator itr = doc.Select("//Application/@HelpFile");
                if (itr.MoveNext())
                {
                    resultPath = itr.Current.Value;
                }
                return resultPath;
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomePageSelectionInfoForm));
            this._typeSelector = new Sage.UI.Controls.ComboBoxEx();
            this._iconList = new System.Windows.Forms.ImageList(this.components);
            this._typeLbl = new System.Windows.Forms.Label();
            this._defaultFolderGroup = new System.Windows.Forms.GroupBox();
            this._defaultFoldersList = new System.Windows.Forms.ComboBox();
            this._ok = new System.Windows.Forms.Button();
            this._cancel = new System.Windows.Forms.Button();
            this._helpProvider = new Sage.UI.Help.HelpProvider(this.components);
            this._defaultFolderGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _typeSelector
            // 
            resources.ApplyResources(this._typeSelector, "_typeSelector");
            this._typeSelector.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._typeSelector.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._helpProvider.SetHelpFile(this._typeSelector, null);
            this._helpProvider.SetHelpPage(this._typeSelector, "SelectHomePage_TypeOfHomePageList.htm");
            this._typeSelector.ImageList = this._iconList;
            this._typeSelector.Name = "_typeSelector";
            this._typeSelector.SelectedIndexChanged += new System.EventHandler(this._typeSelector_SelectedIndexChanged);
            // 
            // _iconList
            // 
            this._iconList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this._iconList, "_iconList");
            this._iconList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _typeLbl
            // 
            this._helpProvider.SetHelpFile(this._typeLbl, null);
            this._helpProvider.SetHelpPage(this._typeLbl, "SelectHomePage_TypeOfHomePageList.htm");
            resources.ApplyResources(this._typeLbl, "_typeLbl");
            this._typeLbl.Name = "_typeLbl";
            // 
            // _defaultFolderGroup
            // 
            this._defaultFolderGroup.Controls.Add(this._defaultFoldersList);
            this._defaultFolderGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._helpProvider.SetHelpFile(this._defaultFolderGroup, null);
            this._helpProvider.SetHelpPage(this._defaultFolderGroup, "SelectHomePage_DefaultFolderGroupBox.htm");
            resources.ApplyResources(this._defaultFolderGroup, "_defaultFolderGroup");
            this._defaultFolderGroup.Name = "_defaultFolderGroup";
            this._defaultFolderGroup.TabStop = false;
            // 
            // _defaultFoldersList
            // 
            resources.ApplyResources(this._defaultFoldersList, "_defaultFoldersList");
            this._helpProvider.SetHelpFile(this._defaultFoldersList, null);
            this._helpProvider.SetHelpPage(this._defaultFoldersList, null);
            this._defaultFoldersList.Name = "_defaultFoldersList";
            this._defaultFoldersList.Sorted = true;
            this._defaultFoldersList.TextChanged += new System.EventHandler(this._defaultFoldersList_TextChanged);
            // 
            // _ok
            // 
            resources.ApplyResources(this._ok, "_ok");
            this._ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._helpProvider.SetHelpFile(this._ok, null);
            this._helpProvider.SetHelpPage(this._ok, "Common_OKButton.htm");
            this._ok.Name = "_ok";
            this._ok.Click += new System.EventHandler(this._ok_Click);
            // 
            // _cancel
            // 
            resources.ApplyResources(this._cancel, "_cancel");
            this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._helpProvider.SetHelpFile(this._cancel, null);
            this._helpProvider.SetHelpPage(this._cancel, "Common_CancelButton.htm");
            this._cancel.Name = "_cancel";
            // 
            // _helpProvider
            // 
            this._helpProvider.FormHelpFile = null;
            this._helpProvider.FormHelpTopicPage = null;
            this._helpProvider.Parent = null;
            // 
            // HomePageSelectionInfoForm
            // 
            this.AcceptButton = this._ok;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._cancel;
            this.Controls.Add(this._cancel);
            this.Controls.Add(this._ok);
            this.Controls.Add(this._defaultFolderGroup);
            this.Controls.Add(this._typeSelector);
            this.Controls.Add(this._typeLbl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HomePageSelectionInfoForm";
            this.ShowInTaskbar = false;
            this._defaultFolderGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Asks the component finder for the XML list of home page factory components under the
        /// shared Categories folder, creates each one, and adds an item with the factory's icon and
        /// description, storing the factory in the item's Tag.
        /// </summary>
        private void InitializeHomePageTypes() 
        {          
            string homePageTypesPath = string.Format(@"{0}\Categories", _appshell.ApplicationInfo.GetPropertyValue("BaseSharedConfigPath"));              
            StringReader rdr = new StringReader(CategorizedComponentFinder.ComponentsInCategory("DESKTOP_HOME_PAGE_FACTORY", homePageTypesPath));
            XPathNavigator doc = new XPathDocument(rdr).CreateNavigator();      

            XPathNodeIterator itr = doc.Select("//Component");

            int currentIndex = 0;
            while (itr.MoveNext())
            {
                // create object from XPathNavigator positioned at config 
                // section that is defined for HomePageFactory component
                // and added to config via component registration context
                try
                {
                    object obj = TypeFactory.CreateObject(itr);
                    if (obj is IUserSelectTaskFactory)
                    {
                        IUserSelectTaskFactory factory = (IUserSelectTaskFactory)obj;
                        // Only factories whose description contains Crystal, case-sensitively, are
                        // offered; the others are skipped before Initialize is called.
                        if(!factory.TaskTypeDescription.Contains("Crystal"))
                        {
                            continue;
                        }
                        factory.Initialize(_appshell);
                        // The item's image index is the position of the icon just added, which is
                        // the last one in the image list.
                        _iconList.Images.Add(System.Drawing.Icon.FromHandle(factory.TaskIcon));
                        ComboBoxExItem item = new ComboBoxExItem(factory.TaskTypeDescription, _iconList.Images.Count - 1);
                        item.Tag = factory;
                        int index = this._typeSelector.Items.Add(item);
                        if (_currentHomePage != null &&
                            factory.IsFactoryTypeofTask(((ITaskReference)_currentHomePage).ReferencedTask))
                        {
                            currentIndex = index;
                        }

                    }
                }
                catch (Exception e)
                {
                    // Any failure creating or setting up one component is logged as a warning and
                    // that component is left out, so the rest still load.
                    EventLogger.WriteMessage(Strings.DesktopHomePageSelector, e.Message, MessageType.Warning);
                }
            }
            // currentIndex stays 0 when nothing matches, so the first type is selected; with an
            // empty list no selection is made and no factory is available.
            if(_typeSelector.Items.Count > currentIndex)
                _typeSelector.SelectedIndex = currentIndex;
        }

        /// <summary>
        /// Shows the folder group only when two or more folders exist, and otherwise shrinks the
        /// dialog by the group's height; with exactly one folder the hidden list still supplies the
        /// default folder, and with none the default is cleared.
        /// </summary>
        private void InitializeDefaultFolder()
        {
            IExtensionSet[] folderInfoCollection = DesktopRegistrar.GetRegistrar("HomePageFolders").GetRegisteredExtensions();
            InitializeDefaultFolderList(folderInfoCollection);

            if (_defaultFoldersList.Items.Count > 1)
            {
                _defaultFolderGroup.Visible = true;
            }
            else
            {
                _defaultFolderGroup.Visible = false;

                int newHeight = this.Size.Height - _defaultFolderGroup.Size.Height;
                this.SetBounds(this.Location.X, this.Location.Y, this.Size.Width, newHeight);
                if (_defaultFoldersList.Items.Count != 1)
                {
                    // no default folder found, none should be selected
                    _defaultFolder = string.Empty;
                }
            }
            UpdateDefaultFolderState();

        }
        private void UpdateDefaultFolderState()
        {
            IUserSelectTaskFactory factory = GetSelectedFactory();
            // Enabled only when a type is selected and its factory is file based.
            _defaultFolderGroup.Enabled = factory != null && factory.FileBasedTask;
        }
        /// <summary>
        /// Fills the list with the keys of registered folders whose resolved path exists, but keeps
        /// the full registered array in Tag for the TextChanged lookup. It then selects the saved
        /// provider if present, compared case-sensitively, or else the first item; the list is
        /// sorted, so the first item is the alphabetically first. Setting SelectedIndex raises
        /// TextChanged, which sets the default folder.
        /// </summary>
        private void InitializeDefaultFolderList(IExtensionSet[] folderInfoCollection)
        {
            _defaultFoldersList.Items.Clear();
            _defaultFoldersList.Tag = folderInfoCollection;

            //combobox index to select by default
            int indexToSelect = -1;
            //read last user setting and if exists,
            //find combobox index to be default
            string defaultProvider = DesktopUserSettings.DefaultHomePageProvider;

            //fill the combobox drop down with the registered folders that exist
            foreach (IExtensionSet folderInfo in folderInfoCollection)
            {
                if (Directory.Exists(PathRegistrar.ResolveUrl(folderInfo.Path)))
                {
                    _defaultFoldersList.Items.Add(folderInfo.Key);
                }
            }

            //if user default folder has been set before
            //compare it with the combobox drop down list items
            if (defaultProvider != null && defaultProvider.Length > 0)
            {
                for (int i = 0; i < _defaultFoldersList.Items.Count; i++)
                {
                    if((string)_defaultFoldersList.Items[i] == defaultProvider)
                    {
                        indexToSelect = i;
                        break;
                    }
                }
            }

            if (indexToSelect >= 0)
            {
                _defaultFoldersList.SelectedIndex = indexToSelect;
            }
            else if (_defaultFoldersList.Items.Count >= 1)
            {
                //default folder wasn't set before 
                //or the list doesn't contain default folder
                //just select the first item in the drop down
                _defaultFoldersList.SelectedIndex = 0;
            }
        }

        private void SaveDefaultFolderSelection()
        {
            // Empty text is not saved, so the earlier saved choice remains.
            if (_defaultFoldersList.Text != string.Empty)
            {
                DesktopUserSettings.DefaultHomePageProvider = _defaultFoldersList.Text;
            }
        }
        #region Event Handlers

        private void _typeSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateDefaultFolderState();
        }
        
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Returns the factory stored in the selected item's Tag, or null when nothing is selected.
        /// </summary>
        private IUserSelectTaskFactory GetSelectedFactory()
        {
            IUserSelectTaskFactory factory = null;

            if (_typeSelector.SelectedIndex >= 0)
                factory = (IUserSelectTaskFactory)((ComboBoxExItem)_typeSelector.Items[_typeSelector.SelectedIndex]).Tag;

            return factory;
        }
        #endregion

        /// <summary>
        /// Sets the chosen factory's default folder and exposes the factory to the caller.
        /// </summary>
        private void _ok_Click(object sender, EventArgs e)
        {
            SaveDefaultFolderSelection();
            IUserSelectTaskFactory factory = GetSelectedFactory();
            if(factory != null) 
            {
                factory.DefaultFolder = PathRegistrar.ResolveUrl(_defaultFolder);
                _selectedFactory = factory;
            }

        }

        private void _defaultFoldersList_TextChanged(object sender, EventArgs e)
        {
            // Looks up the typed or selected key in the full registered set; if no key matches,
            // the previous default folder is kept.
            IExtensionSet[] extensionSet = (IExtensionSet[])_defaultFoldersList.Tag;
            foreach (IExtensionSet set in extensionSet)
            {
                if(set.Key == _defaultFoldersList.Text)
                {
                    _defaultFolder = PathRegistrar.ResolveUrl(set.Path);
                    return;
                }
            }
        }
    }
}
