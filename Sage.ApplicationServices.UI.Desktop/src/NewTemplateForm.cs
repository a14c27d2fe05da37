/*
 * Runs a dialog that builds a new desktop configuration file from a template the user picks by
 * category, names and places in a folder. The constructor gathers template category providers into
 * a sorted list, OnLoad turns them into the category tree and selects a first node, and the tree
 * and list handlers fill the template list and the suggested name. When the dialog closes with OK,
 * the Closing handler checks the name and folder and builds the target path. It then writes a
 * filtered copy of the template, with tasks dropped when their disabled reasons match filter text
 * from the labels file, and records the file as the current configuration. The _userModifiedName
 * flag is shared by the text, tree and list handlers so a name the user typed is not replaced by
 * template names.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Xml.XPath;

using Sage.Diagnostics;
using Sage.Configuration;
using Sage.UI.AppShell;
using Sage.UI.WindowsAPI;
using System.Collections.Specialized;

namespace Sage.ApplicationServices.UI.Desktop
{
	/// <summary>
	/// Dialog for creating a new desktop configuration from a template.
	/// </summary>
	public class NewTemplateForm : ThemeFormBase
	{
        /// <summary>
        /// Checked for null in both constructors; WriteFilteredTemplate hands it to the
        /// TaskReferenceFactory that evaluates each template task.
        /// </summary>
        private Sage.UI.AppShell.IAppShell _appshell;

        // Use a sorted list of templates for deterministic access to the templates. Useful for living with any number of
        // templates/categories sets while displaying them in a consistent way.
        private SortedList _templateCatagories = new SortedList();

		#region Constants
		/// <summary>
		/// Combined with ConfigLocator.ConfigurationFolder by ConfigurationFile and read only to
		/// find the help file name.
		/// </summary>
		private readonly string ApplicationConfigurationFile = "ApplicationSettings.tmbsx";
		/// <summary>
		/// Appended to the new configuration's path unless the typed name already ends with it,
		/// compared without regard to case.
		/// </summary>
		private readonly string ConfigurationFileExtension = ".dskx";
		#endregion

		#region Member Variables
        /// <summary>
        /// Supplies the default folder for new configurations and receives the new file as current
        /// and, optionally, default configuration.
        /// </summary>
        private DesktopConfigProvider _desktopConfigProvider;
        private LabelReader _labelReader;
        private ShellFolderBrowser _folderBrowser;
		private Panel _ctrlPanel;
		private Splitter _ctrlSplitter;
		private TextBox _nameTxt;
		private Label _nameLabel;
		private Button _browseBtn;
		private Label _locationLabel;
		private TextBox _locationTxt;
		private CheckBox _defConfigCheckbox;
		private Button _okBtn;
		private Button _cancelBtn;
		private Panel _templateListPanel;
		private Label _templateLabel;
		private Panel _categoryListPanel;
		private TreeView _categoryTree;
		private Label _categoryLabel;
		/// <summary>
		/// Set by _nameTxt_TextChanged whenever the box holds text; while false, selecting a
		/// template may overwrite the name.
		/// </summary>
		private bool _userModifiedName = false;
		private Sage.UI.Help.HelpProvider _helpProvider;
        private ListBox _templateList;
        private ImageList _imageList;
        private System.ComponentModel.IContainer components;
		#endregion

		#region Constructors
		#region NewTemplateForm(Sage.UI.AppShell.ITheme theme, DesktopConfigProvider desktopConfigProvider)
		/// <summary>
        /// Initializes a new instance of the <see cref="NewTemplateForm"/> class.
		/// </summary>
        /// <param name="appshell">A <see cref="Sage.UI.AppShell.IAppShell"/> instance.</param>
        /// <param name="theme">A <see cref="Sage.UI.AppShell.ITheme"/> instance.</param>
        /// <param name="desktopConfigProvider">A <see cref="DesktopConfigProvider"/> instance.</param>
        public NewTemplateForm(Sage.UI.AppShell.IAppShell appshell, Sage.UI.AppShell.ITheme theme, DesktopConfigProvider desktopConfigProvider)
            : base(theme)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(appshell, "appshell", this.GetType().Name);
            _appshell = appshell;
            InitializeComponent();
            _desktopConfigProvider = desktopConfigProvider;
            // Only fills _templateCatagories; the tree nodes are created later in OnLoad, once the
            // controls exist.
            this.LoadCategories();
            _labelReader = new LabelReader();
            // Initialize the new desktop configuration folder browser.
            _folderBrowser = new ShellFolderBrowser();
            _folderBrowser.Title = Strings.DesktopConfigFolderSelection;
		}
		#endregion
		#region NewTemplateForm()
		/// <summary>
        /// Initializes a new instance of the <see cref="NewTemplateForm"/> class.
		/// </summary>
        /// <param name="appshell">A <see cref="Sage.UI.AppShell.IAppShell"/> instance.</param>
        public NewTemplateForm(Sage.UI.AppShell.IAppShell appshell)
        {
            Sage.Diagnostics.ArgumentValidator.ValidateNonNullReference(appshell, "appshell", this.GetType().Name);
            _appshell = appshell;
            InitializeComponent();
            // This overload builds its own provider from the shell instead of taking one from the
            // caller.
            _desktopConfigProvider = new DesktopConfigProvider(_appshell);
            this.LoadCategories();
            _labelReader = new LabelReader();
            // Initialize the new desktop configuration folder browser.
            _folderBrowser = new ShellFolderBrowser();
            _folderBrowser.Title = Strings.DesktopConfigFolderSelection;
		}
		#endregion
        #endregion
        #region Dispose(bool disposing)
        /// <summary>
        /// components owns the image list and help provider created in InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }
        #endregion
        #region FormLoad(EventArgs e)


        /// <summary>
        /// Order matters: InitializeCategoryTree selects a node, which fires
        /// _categoryTree_AfterSelect and fills the template list and name; SetOkButtonState then
        /// runs again so an empty tree, where nothing gets selected, still leaves the name box and
        /// OK disabled.
        /// </summary>
        protected override void OnLoad(EventArgs e)
		{
            base.OnLoad(e);
            _labelReader.SetText(_categoryLabel);
            _labelReader.SetText(_templateLabel);
            _labelReader.SetText(_nameLabel);
            _labelReader.SetText(_locationLabel);
            _helpProvider.Parent = this;
            // HelpFile reopens and queries the application settings file on each read; an empty
            // result leaves the resource folder itself as the help file path.
            _helpProvider.FormHelpFile = Path.Combine(ConfigLocator.ResourceFolder, this.HelpFile);

            this.InitializeCategoryTree();
            this.PopulateLocationText();
            this.SetOkButtonState();
		}
		#endregion
        #region OnApplyDialogTheme(Sage.UI.Themes.DialogTheme dlgTheme)
        protected override void OnApplyDialogTheme(Sage.UI.Themes.DialogTheme dlgTheme)
        {
            // Parsed ignoring case, so a theme value such as "flat" maps to FlatStyle.Flat; a
            // value naming no FlatStyle member makes Enum.Parse throw.
            FlatStyle themeFlatStyle = (FlatStyle)Enum.Parse(typeof(FlatStyle), dlgTheme.ButtonStyle, true);
            this._browseBtn.FlatStyle = themeFlatStyle;
            this._okBtn.FlatStyle = themeFlatStyle;
            this._cancelBtn.FlatStyle = themeFlatStyle;
        }
        #endregion

        #region ConfigurationFile()
        private string ConfigurationFile()
        {
            return Path.Combine(ConfigLocator.ConfigurationFolder, this.ApplicationConfigurationFile);
        }
		#endregion
        #region HelpFile
		/// <summary>
		/// Returns the first HelpFile attribute of any Application element in the settings file, or
		/// an empty string when none exists.
		/// </summary>
		private string HelpFile
		{
            get
            {
                string helpFile = string.Empty;
                IXPathNavigable xpn = new XPathDocument(this.ConfigurationFile());
                XPathNavigator nav = xpn.CreateNavigator();
                XPathNodeIterator iterator = nav.Select("//Application/@HelpFile");
                if (iterator.MoveNext())
                {
                    helpFile = iterator.Current.Value;
                }
                return helpFile;
            }
		}
		#endregion
        #region LoadCategories()
        /// <summary>
        /// Copies each distinct provider's TemplateInfo from DesktopUserSettings into the sorted
        /// list; later entries for an already seen provider are skipped.
        /// </summary>
        private void LoadCategories()
        {
            foreach (TemplateInfo templateInfo in DesktopUserSettings.TemplateCategoryProviders)
            {
                if (!_templateCatagories.Contains(templateInfo.CatagoryProvider))
                {
                    _templateCatagories.Add(templateInfo.CatagoryProvider, templateInfo);
                }
            }
        }
        #endregion
        #region InitializeCategoryTree()
        /// <summary>
        /// With one provider, rootNode stays null and its categories become top-level nodes; with
        /// two or more, each provider gets an untagged root node and its categories nest below it.
        /// Example: providers "A" and "B" give roots A and B, and the first child of A is selected.
        /// With no providers, nothing is added or selected.
        /// </summary>
        private void InitializeCategoryTree()
		{
            if (_templateCatagories.Count >= 1)
            {
                TreeNode rootNode = null;
                foreach (TemplateInfo info in _templateCatagories.Values)
                {
                    if (_templateCatagories.Count > 1)
                        rootNode = this.CreateRootNode(info.CatagoryProvider);
                    foreach (DesktopTemplateCategory cat in info.TemplateCategory.Categories)
                    {
                        this.PopulateCategoriesTree(rootNode, cat);
                    }
                }
            }

			_categoryTree.ExpandAll();
            if (_categoryTree.Nodes.Count > 0)
            {
                // If there is only lowest level category, pick it otherwise pick first child node category
                if (_categoryTree.Nodes[0].Tag != null && _categoryTree.Nodes[0].Tag is DesktopTemplateCategory)
                {
                    _categoryTree.SelectedNode = _categoryTree.Nodes[0];
                }
                else if (_categoryTree.Nodes[0].Nodes.Count > 0)
                {
                    _categoryTree.SelectedNode = _categoryTree.Nodes[0].Nodes[0];
                }
            }
		}
        #endregion
        #region CreateRootNode(string name)
        /// <summary>
        /// Root nodes use image 0 and carry no Tag, which _categoryTree_AfterSelect reads as a null
        /// category.
        /// </summary>
        private TreeNode CreateRootNode(string name)
        {
            TreeNode node = new TreeNode(name, 0, 0);
            _categoryTree.Nodes.Add(node);
            return node;
        }
        #endregion
        #region PopulateCategoriesTree(TreeNode parentNode, DesktopTemplateCategory templateCat)
        /// <summary>
        /// Walks the category hierarchy depth first; images 1 and 2 are the normal and selected
        /// images, and the Tag lets the selection handler find the category.
        /// </summary>
        private void PopulateCategoriesTree(TreeNode parentNode, DesktopTemplateCategory templateCat)
		{
            TreeNode node = new TreeNode(templateCat.CategoryName, 1, 2);
            node.Tag = templateCat;

			if (parentNode == null)
			{
                _categoryTree.Nodes.Add(node);
			}
			else
			{
                parentNode.Nodes.Add(node);
            }

            foreach (DesktopTemplateCategory cat in templateCat.Categories)
            {
                this.PopulateCategoriesTree(node, cat);
            }
		}
        #endregion
        #region PopulateLocationText()
        private void PopulateLocationText()
        {          
            // Also used by the Closing handler to put the default folder back after a folder could
            // not be created.
            _locationTxt.Text = _desktopConfigProvider.DesktopConfigsDirectory; 
        }
        #endregion
        #region _nameTxt_TextChanged(object sender, System.EventArgs e)
        private void _nameTxt_TextChanged(object sender, System.EventArgs e)
		{
			// A name of only spaces still counts as user-modified but keeps OK disabled, because
			// only the trimmed length enables it.
			_userModifiedName = _nameTxt.Text.Length > 0 ? true : false;
            _okBtn.Enabled = _nameTxt.Text.Trim().Length > 0 ? true : false;
        }
		#endregion
		#region PersistConfigSettings(string newDesktopConfig)
		/// <summary>
		/// Does nothing if the file is missing, so settings change only after a file was written;
		/// the checkbox decides whether it also becomes the default.
		/// </summary>
		private void PersistConfigSettings(string newDesktopConfig)
		{
            if (File.Exists(newDesktopConfig))
            {
                _desktopConfigProvider.CurrentConfigFile = newDesktopConfig;
                if (_defConfigCheckbox.Checked)
                {
                    _desktopConfigProvider.SetCurrentConfigAsDefault();
                }
            }
        }
		#endregion
        #region _categoryTree_AfterSelect(object sender, TreeViewEventArgs e)
        /// <summary>
        /// The list is cleared on every selection; a category node refills it, while a provider
        /// root node has a null Tag and leaves it empty.
        /// </summary>
        private void _categoryTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            _templateList.Items.Clear();
            DesktopTemplateCategory cat = (DesktopTemplateCategory)e.Node.Tag;

            if (cat != null)
            {
                foreach (DesktopTemplate dt in cat.Templates)
                {
                    TemplateListItem tli = new TemplateListItem(dt);
                    _templateList.Items.Add(tli);
                }

                // Selecting index 0 fires _templateList_SelectedIndexChanged, which suggests that
                // template's name.
                if (_templateList.Items.Count > 0)
                    _templateList.SelectedIndex = 0;
            }
            else if (e.Node.Nodes.Count > 0 && !_userModifiedName)
            {
                // Clearing fires TextChanged, which sets the flag from an empty box; the flag is
                // set false here as well.
                _nameTxt.Text = String.Empty;
                _userModifiedName = false;
            }

            // Recomputed last so the name box and OK follow whether this category has any
            // templates.
            this.SetOkButtonState();
        }
        #endregion
        #region _templateList_SelectedIndexChanged(object sender, EventArgs e)
        private void _templateList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_templateList.SelectedItems.Count > 0)
            {
                // The list holds TemplateListItem wrappers, so the selected item is unwrapped to
                // its DesktopTemplate.
                this.PopulateNameTextBox(((TemplateListItem)_templateList.Items[_templateList.SelectedIndex]).Template);
            }
        }
        #endregion
        #region PopulateNameTextBox(DesktopTemplate dt)
        /// <summary>
        /// The Tag always tracks the selected template, even when a typed name is kept, and the
        /// Closing handler copies whatever template it holds.
        /// </summary>
        private void PopulateNameTextBox(DesktopTemplate dt)
        {
            if (!_userModifiedName)
            {
                _nameTxt.Text = dt.TemplateName; 
                // Assigning Text fires TextChanged, which marks a non-empty name as user-modified;
                // resetting here keeps a template's own name replaceable by the next selection.
                _userModifiedName = false;
            }

            _nameTxt.Tag = dt;
        }
        #endregion
        #region _browseBtn_Click(object sender, System.EventArgs e)
        /// <summary>
        /// Opens the picker at the typed folder when it exists, otherwise at the provider's default
        /// folder; the text changes only when the picker returns true.
        /// </summary>
        private void _browseBtn_Click(object sender, System.EventArgs e)
		{
            if (Directory.Exists(_locationTxt.Text))
			{
                _folderBrowser.InitFolderPath = _locationTxt.Text;
			}
			else
			{
                _folderBrowser.InitFolderPath = _desktopConfigProvider.DesktopConfigsDirectory;
            }
            _folderBrowser.BrowseFlags = BrowseFlags.NewDialogStyle;
            if (_folderBrowser.ShowDialog(this))
            {
                _locationTxt.Text = _folderBrowser.FolderPath;
            }
        }
        #endregion


        #region _ctrlSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        /// <summary>
        /// Keeps the template label 4 pixels right of the template list's left edge after the
        /// splitter moves.
        /// </summary>
        private void _ctrlSplitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			Point newtemplateLabelLocation = _templateLabel.Location;
			newtemplateLabelLocation.X = _templateList.Location.X + 4;
			_templateLabel.Location = newtemplateLabelLocation;
		}
		#endregion

		#region NewTemplateForm_Closing(object sender, CancelEventArgs e)
		/// <summary>
		/// Validation runs only for an OK close; any step that sets e.Cancel keeps the dialog open
		/// so the user can correct the input.
		/// </summary>
		private void NewTemplateForm_Closing(object sender, CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				// Characters Windows does not allow in file names; only the name is checked here,
				// not the location.
				string illegalFileChars = "\\/:*?\"<>|";
				char[] illegalChars = illegalFileChars.ToCharArray();

				if (_nameTxt.Text.IndexOfAny(illegalChars) >= 0)
				{
					string msg = Strings.ConfigurationNameIsInvalid;
                    MessageBox.Show(this, msg, Strings.NewDesktopConfiguration, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					_nameTxt.SelectAll();
					_nameTxt.Focus();
					// Resetting the result means the form no longer reports OK while it stays
					// open.
					DialogResult = DialogResult.None;
					e.Cancel = true;
					return;
				}

                // If the entered path is not valid, create the new path
                if (!Directory.Exists(_locationTxt.Text))
                {
                    // Stays false if the user answers No or creation throws; either way the
                    // location is reset to the default folder and closing is cancelled.
                    bool created = false;
                    
                    // Give user a message about destination folder not existing and create a new one if they agree
                    string msg = "The location that you specified does not exist.\n\nWould you like to create the ";
                    msg += _locationTxt.Text;
                    msg += " folder?";
                    
                    DialogResult diagRes = MessageBox.Show(this, msg,
                                                    Strings.NewDesktopConfiguration,
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning);
                    
                    if (DialogResult.Yes == diagRes)                    
                    {
                        try
                        {
                            Directory.CreateDirectory(_locationTxt.Text);
                            created = true;
                        }
                        catch (Exception)
                        {
                            string msgCreationError = Strings.FolderCouldNotBeCreated;

                            MessageBox.Show(this, msgCreationError,
                                                 Strings.NewDesktopConfiguration,
                                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    if (!created)
                    {
                        this.PopulateLocationText();
                        e.Cancel = true;
                        return;
                    }
                }

				//Validate if a DesktopTemplate is available for the entered name
				DesktopTemplate dt = _nameTxt.Tag as DesktopTemplate;

				// Null until a template has been selected; then no file is written and the close
				// proceeds.
				if (dt != null)
				{
					// Avoids a doubled separator: "C:\Cfg" or "C:\Cfg\" with name "Sales" both
					// give "C:\Cfg\Sales".
					string formatString = _locationTxt.Text.EndsWith(@"\") ? "{0}{1}" : @"{0}\{1}";
					string desktopCfgPath = String.Format(formatString, _locationTxt.Text, _nameTxt.Text);

					// "Sales" has no extension and becomes "Sales.dskx"; "Sales.DSKX" is kept;
					// "v1.2" has extension ".2" and becomes "v1.2.dskx".
					string fileExtension = Path.GetExtension(desktopCfgPath).ToLower();
					if (fileExtension != this.ConfigurationFileExtension.ToLower())
						desktopCfgPath += this.ConfigurationFileExtension;

					try
					{
						// If there is already a file with this name there, don't overwrite it, unless user opts to do so.
						if (File.Exists(desktopCfgPath))
						{
							// An existing file is only replaced after the user agrees.
							DialogResult result = MessageBox.Show(this,
								Strings.FileAlreadyExistsOverwrite, Strings.NewDesktopConfig,
								MessageBoxButtons.YesNo);


							// Attributes are set to Normal first, clearing a read-only flag that
							// would block the overwrite.
							if (result == DialogResult.Yes)
							{
								//Change the file attributes before overwriting it.
								File.SetAttributes(desktopCfgPath, FileAttributes.Normal);

								//Copy the file from the template to the destination
                                this.CopyTemplateFile(dt.TemplateFullPath, desktopCfgPath);
							}
							else
							{
								// Declining keeps the dialog open with focus on the name so a
								// different one can be entered.
								e.Cancel = true;
								_nameTxt.Focus();
							}
						}
						else
						{
							//File does not already exist, go ahead and copy the template
                            this.CopyTemplateFile(dt.TemplateFullPath, desktopCfgPath);
						}
					}
					catch (Exception copyEx)
					{
						// Any failure while changing attributes, reading, parsing, filtering,
						// writing or saving settings is reported, and the dialog stays open.
						string errorMsg = string.Format(Strings.ErrorCopyingTemplateToDestinationFormat,
							dt.TemplateFullPath, desktopCfgPath, copyEx.Message);
						MessageBox.Show(this, errorMsg);
						e.Cancel = true;
					}
				}
			}
		}
		#endregion

		#region CopyTemplateFile(string source, string destination)
		/// <summary>
		/// Writes the filtered template rather than a byte copy, then registers it; the order
		/// matters because PersistConfigSettings acts only when the file exists.
		/// </summary>
		private void CopyTemplateFile(string source, string destination)
		{
            this.WriteFilteredTemplate(source, destination);
			PersistConfigSettings(destination);
		}
		#endregion

		#region ReadTemplateFile(string templateFile)
		/// <summary>
		/// Tries the encrypted reader first and falls back to the plain reader on any exception; an
		/// exception from the fallback reaches the Closing handler.
		/// </summary>
		private string ReadTemplateFile(string templateFile)
		{
			string content = null;

			try
			{
				content = DesktopConfigProvider.ReadEncryptedDataFromFile(templateFile);
			}
			catch(Exception)
			{
				//Go ahead and try to read it as non-encrypted data file
				content = DesktopConfigProvider.ReadUnEncryptedDataFromFile(templateFile);
			}
			return content;
		}
		#endregion

        #region WriteFilteredTemplate(string source, string destinationFile)
        /// <summary>
        /// Loads the template as XML, drops tasks whose disabled reasons match a filter, drops task
        /// groups left without tasks, and writes the result encrypted.
        /// </summary>
        private void WriteFilteredTemplate(string source, string destinationFile)
        {
            string templateContent = this.ReadTemplateFile(source);

            XmlDocument xssDoc = new XmlDocument();
            xssDoc.LoadXml(templateContent);

            // Load the labels xml file.
            XmlDocument labelsDoc = new XmlDocument();
            // Filters come from Text attributes of Filter elements under the Form named
            // NewTemplateForm; with no filters, no task is removed.
            labelsDoc.Load(DesktopUserSettings.LablesFile);

             // Get the filters from the file.
            StringCollection filters = new StringCollection();
            foreach (XmlAttribute attrib in labelsDoc.SelectNodes("//Form[@Name='NewTemplateForm']/Filters/Filter/@Text"))
            {
                filters.Add(attrib.Value);
            }

            // Get the tasks node and create a TaskReferenceFactory to use to create tasks.
            XmlNode tasksNode = xssDoc.SelectSingleNode("//Tasks");            
            ITaskFactory taskFactory = new TaskReferenceFactory();
            // The factory is initialized with the shell before any task is created from the
            // template XML.
            taskFactory.Initialize(_appshell);

            XmlNodeList tgroups = xssDoc.SelectNodes("//Tasks/Group");
            // Groups and tasks are walked from last to first so removing a node does not shift the
            // indexes still to be visited.
            for (int igroup = tgroups.Count - 1; igroup >= 0; igroup--)
            {
                XmlNode tgroup = tgroups[igroup];
                XmlNodeList ttasks = tgroup.SelectNodes("child::Task");
                for (int itask = ttasks.Count - 1; itask >= 0; itask--)
                {
                    // Create an ITask from the XmlNode.
                    XmlNode tasknode = ttasks[itask];

                    try
                    {
                        // Builds a live task from the node's XML so its Enabled, Visible and
                        // DisabledReasons reflect the running shell.
                        ITask tsk = taskFactory.CreateTask(tasknode.OuterXml);
                        // The task could be set to not visible for various reasons. We only want to try
                        // and filter out ones that were set to not visible because security blocks
                        // its use, not ones that were designed not to show for some other reason.
                        if (!(tsk.Enabled && tsk.Visible))
                        {
                            // Only tasks that are disabled or hidden and report at least one
                            // reason are tested against the filters.
                            IList reasons = tsk.DisabledReasons;
                            if (reasons.Count > 0)
                            {
                                bool isBlocked = false;
                                // Iterate through the values that can be returned from the ITask.DisabledReasons property
                                // and compare them with the filters read from the labels file.
                                foreach (string s in reasons)
                                {
                                    foreach (string f in filters)
                                    {
                                        // Case-insensitive substring test: a reason "No Access
                                        // Granted" matches the filter "access".
                                        if (s.ToLower().IndexOf(f.ToLower()) >= 0)
                                        {
                                            isBlocked = true;
                                            break;
                                        }
                                    }
                                    if (isBlocked)
                                    {
                                        break;
                                    }
                                }
                                // Tasks hidden or disabled for reasons matching no filter stay in
                                // the output.
                                if (isBlocked)
                                {
                                    // Remove the task from the group if it's disabled because of security filtering.
                                    tgroup.RemoveChild(tasknode);
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // If we had problems reading the task, log the error.
                        string msg = string.Format(Strings.ErrorAddingTaskFromXmlFormat, ex.Message);
                        // A task that cannot be built is logged and left in the document.
                        EventLogger.WriteMessage(this.GetType().Name, msg, MessageType.Error);
                    }
                }
                // Remove the task group if it is emptied as a result of security filtering.
                if (tgroup.SelectNodes("child::Task").Count == 0)
                    tasksNode.RemoveChild(tgroup);                
            }
            // The output is always written encrypted, whether the template was read encrypted or
            // plain.
            DesktopConfigProvider.WriteEncryptedDataToFile(destinationFile, xssDoc.OuterXml);
        }
		#endregion

        #region SetOkButtonState()
        /// <summary>
        /// Ties the name box and OK button to whether the template list has items, overriding the
        /// enablement set by _nameTxt_TextChanged.
        /// </summary>
        private void SetOkButtonState()
        {
            _nameTxt.Enabled = _templateList.Items.Count > 0;
            _okBtn.Enabled = _templateList.Items.Count > 0;
        }
        #endregion

        #region InitializeComponent()
        /// <summary>
        /// Besides layout, this wires the handlers above: OK carries DialogResult.OK, which makes
        /// the Closing handler validate; the image list holds the three images the tree nodes
        /// index; and the default checkbox starts checked, so a new configuration becomes the
        /// default unless cleared.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewTemplateForm));
            this._okBtn = new System.Windows.Forms.Button();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._ctrlPanel = new System.Windows.Forms.Panel();
            this._templateListPanel = new System.Windows.Forms.Panel();
            this._templateList = new System.Windows.Forms.ListBox();
            this._templateLabel = new System.Windows.Forms.Label();
            this._ctrlSplitter = new System.Windows.Forms.Splitter();
            this._categoryListPanel = new System.Windows.Forms.Panel();
            this._categoryLabel = new System.Windows.Forms.Label();
            this._categoryTree = new System.Windows.Forms.TreeView();
            this._imageList = new System.Windows.Forms.ImageList(this.components);
            this._nameTxt = new System.Windows.Forms.TextBox();
            this._nameLabel = new System.Windows.Forms.Label();
            this._locationTxt = new System.Windows.Forms.TextBox();
            this._browseBtn = new System.Windows.Forms.Button();
            this._locationLabel = new System.Windows.Forms.Label();
            this._defConfigCheckbox = new System.Windows.Forms.CheckBox();
            this._helpProvider = new Sage.UI.Help.HelpProvider(this.components);
            this._ctrlPanel.SuspendLayout();
            this._templateListPanel.SuspendLayout();
            this._categoryListPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _okBtn
            // 
            resources.ApplyResources(this._okBtn, "_okBtn");
            this._okBtn.BackColor = System.Drawing.Color.Transparent;
            this._okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._helpProvider.SetHelpFile(this._okBtn, null);
            this._helpProvider.SetHelpPage(this._okBtn, "Common_OKButton.htm");
            this._okBtn.Name = "_okBtn";
            this._okBtn.UseVisualStyleBackColor = false;
            // 
            // _cancelBtn
            // 
            resources.ApplyResources(this._cancelBtn, "_cancelBtn");
            this._cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this._cancelBtn.CausesValidation = false;
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._helpProvider.SetHelpFile(this._cancelBtn, null);
            this._helpProvider.SetHelpPage(this._cancelBtn, "Common_CancelButton.htm");
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.UseVisualStyleBackColor = false;
            // 
            // _ctrlPanel
            // 
            resources.ApplyResources(this._ctrlPanel, "_ctrlPanel");
            this._ctrlPanel.Controls.Add(this._templateListPanel);
            this._ctrlPanel.Controls.Add(this._ctrlSplitter);
            this._ctrlPanel.Controls.Add(this._categoryListPanel);
            this._helpProvider.SetHelpFile(this._ctrlPanel, null);
            this._helpProvider.SetHelpPage(this._ctrlPanel, null);
            this._ctrlPanel.Name = "_ctrlPanel";
            // 
            // _templateListPanel
            // 
            this._templateListPanel.Controls.Add(this._templateList);
            this._templateListPanel.Controls.Add(this._templateLabel);
            resources.ApplyResources(this._templateListPanel, "_templateListPanel");
            this._helpProvider.SetHelpFile(this._templateListPanel, null);
            this._helpProvider.SetHelpPage(this._templateListPanel, null);
            this._templateListPanel.Name = "_templateListPanel";
            // 
            // _templateList
            // 
            resources.ApplyResources(this._templateList, "_templateList");
            this._helpProvider.SetHelpFile(this._templateList, null);
            this._helpProvider.SetHelpPage(this._templateList, "NewDesktopConfiguration_TemplateList.htm");
            this._templateList.Name = "_templateList";
            this._templateList.Sorted = true;
            this._templateList.SelectedIndexChanged += new System.EventHandler(this._templateList_SelectedIndexChanged);
            // 
            // _templateLabel
            // 
            resources.ApplyResources(this._templateLabel, "_templateLabel");
            this._helpProvider.SetHelpFile(this._templateLabel, null);
            this._helpProvider.SetHelpPage(this._templateLabel, "NewDesktopConfiguration_TemplateList.htm");
            this._templateLabel.Name = "_templateLabel";
            // 
            // _ctrlSplitter
            // 
            this._helpProvider.SetHelpFile(this._ctrlSplitter, null);
            this._helpProvider.SetHelpPage(this._ctrlSplitter, null);
            resources.ApplyResources(this._ctrlSplitter, "_ctrlSplitter");
            this._ctrlSplitter.Name = "_ctrlSplitter";
            this._ctrlSplitter.TabStop = false;
            this._ctrlSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this._ctrlSplitter_SplitterMoved);
            // 
            // _categoryListPanel
            // 
            this._categoryListPanel.Controls.Add(this._categoryLabel);
            this._categoryListPanel.Controls.Add(this._categoryTree);
            resources.ApplyResources(this._categoryListPanel, "_categoryListPanel");
            this._helpProvider.SetHelpFile(this._categoryListPanel, null);
            this._helpProvider.SetHelpPage(this._categoryListPanel, null);
            this._categoryListPanel.Name = "_categoryListPanel";
            // 
            // _categoryLabel
            // 
            resources.ApplyResources(this._categoryLabel, "_categoryLabel");
            this._categoryLabel.BackColor = System.Drawing.Color.Transparent;
            this._helpProvider.SetHelpFile(this._categoryLabel, null);
            this._helpProvider.SetHelpPage(this._categoryLabel, "NewDesktopConfiguration_CategoryList.htm");
            this._categoryLabel.Name = "_categoryLabel";
            // 
            // _categoryTree
            // 
            resources.ApplyResources(this._categoryTree, "_categoryTree");
            this._helpProvider.SetHelpFile(this._categoryTree, null);
            this._helpProvider.SetHelpPage(this._categoryTree, "NewDesktopConfiguration_CategoryList.htm");
            this._categoryTree.HideSelection = false;
            this._categoryTree.ImageList = this._imageList;
            this._categoryTree.Name = "_categoryTree";
            this._categoryTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._categoryTree_AfterSelect);
            // 
            // _imageList
            // 
            this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            this._imageList.Images.SetKeyName(0, "");
            this._imageList.Images.SetKeyName(1, "");
            this._imageList.Images.SetKeyName(2, "");
            // 
            // _nameTxt
            // 
            resources.ApplyResources(this._nameTxt, "_nameTxt");
            this._helpProvider.SetHelpFile(this._nameTxt, null);
            this._helpProvider.SetHelpPage(this._nameTxt, "NewDesktopConfiguration_NameTextBox.htm");
            this._nameTxt.Name = "_nameTxt";
            this._nameTxt.TextChanged += new System.EventHandler(this._nameTxt_TextChanged);
            // 
            // _nameLabel
            // 
            resources.ApplyResources(this._nameLabel, "_nameLabel");
            this._nameLabel.BackColor = System.Drawing.Color.Transparent;
            this._helpProvider.SetHelpFile(this._nameLabel, null);
            this._helpProvider.SetHelpPage(this._nameLabel, "NewDesktopConfiguration_NameTextBox.htm");
            this._nameLabel.Name = "_nameLabel";
            // 
            // _locationTxt
            // 
            resources.ApplyResources(this._locationTxt, "_locationTxt");
            this._helpProvider.SetHelpFile(this._locationTxt, null);
            this._helpProvider.SetHelpPage(this._locationTxt, "NewDesktopConfiguration_SaveToTextBox.htm");
            this._locationTxt.Name = "_locationTxt";
            // 
            // _browseBtn
            // 
            resources.ApplyResources(this._browseBtn, "_browseBtn");
            this._browseBtn.BackColor = System.Drawing.Color.Transparent;
            this._helpProvider.SetHelpFile(this._browseBtn, null);
            this._helpProvider.SetHelpPage(this._browseBtn, "Common_BrowseButton.htm");
            this._browseBtn.Name = "_browseBtn";
            this._browseBtn.UseVisualStyleBackColor = false;
            this._browseBtn.Click += new System.EventHandler(this._browseBtn_Click);
            // 
            // _locationLabel
            // 
            resources.ApplyResources(this._locationLabel, "_locationLabel");
            this._locationLabel.BackColor = System.Drawing.Color.Transparent;
            this._helpProvider.SetHelpFile(this._locationLabel, null);
            this._helpProvider.SetHelpPage(this._locationLabel, "NewDesktopConfiguration_SaveToTextBox.htm");
            this._locationLabel.Name = "_locationLabel";
            // 
            // _defConfigCheckbox
            // 
            resources.ApplyResources(this._defConfigCheckbox, "_defConfigCheckbox");
            this._defConfigCheckbox.BackColor = System.Drawing.Color.Transparent;
            this._defConfigCheckbox.Checked = true;
            this._defConfigCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this._helpProvider.SetHelpFile(this._defConfigCheckbox, null);
            this._helpProvider.SetHelpPage(this._defConfigCheckbox, "NewDesktopConfiguration_SetAsDefaultCheckBox.htm");
            this._defConfigCheckbox.Name = "_defConfigCheckbox";
            this._defConfigCheckbox.UseVisualStyleBackColor = false;
            // 
            // _helpProvider
            // 
            this._helpProvider.FormHelpFile = null;
            this._helpProvider.FormHelpTopicPage = null;
            this._helpProvider.Parent = null;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._cancelBtn;
            this.CausesValidation = false;
            this.Controls.Add(this._defConfigCheckbox);
            this.Controls.Add(this._locationLabel);
            this.Controls.Add(this._browseBtn);
            this.Controls.Add(this._locationTxt);
            this.Controls.Add(this._nameLabel);
            this.Controls.Add(this._nameTxt);
            this.Controls.Add(this._ctrlPanel);
            this.Controls.Add(this._cancelBtn);
            this.Controls.Add(this._okBtn);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewTemplateForm";
            this.ShowInTaskbar = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NewTemplateForm_Closing);
            this._ctrlPanel.ResumeLayout(false);
            this._templateListPanel.ResumeLayout(false);
            this._categoryListPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
