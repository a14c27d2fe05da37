/*
 * Runs a modal desktop settings dialog that edits the default configuration file (.dsk or .dskx),
 * a default Crystal Report home page, a default web page and three launch check boxes. The
 * constructor builds the designer layout and then rearranges it at runtime. OnLoad fills the
 * controls from the desktop configuration provider, stored window geometry, the shell's task bar
 * and the public properties, in that order. A shared dirty flag is set by change handlers and
 * cleared after loading and saving, and OnClosing asks to save when it is still set.
 * SaveNewDesktopSettings copies the controls back into the properties, stores the default
 * configuration and window geometry, and opens or closes the shell's startup content windows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Sage.UI.AppShell;

using Sage.UI.Themes;
using Sage.Security.AccessControl;
using Sage.Database;
using Sage.Diagnostics;

using Sage.Configuration;
using Sage.Resources;
using Sage.Activation;
using Sage.Xml;
using System.Xml.XPath;
using Sage.CRE300.AccountingUI;

namespace Sage.ApplicationServices.UI.Desktop
{
	/// <summary>
	/// Dialog for editing the desktop settings.
	/// </summary>
	public class DesktopSettingsForm : ThemeFormBase
	{

		private System.Windows.Forms.Button _okBtn;
		private System.Windows.Forms.Button _cancelBtn;
		private System.Windows.Forms.GroupBox _defaultDesktopConfig;
		private System.Windows.Forms.Button _useCurrentBtn;
		private System.Windows.Forms.Button _browseBtn;
		private System.Windows.Forms.TextBox _defaultConfigTxt;
        private System.Windows.Forms.GroupBox _defaultReportGroupBox;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button _useBlankBtn;
        private System.Windows.Forms.Label _homePageDescription;
        private System.Windows.Forms.Button _useDefaultBtn;
        private System.Windows.Forms.CheckBox _viewSelectedHomePage;
        private System.Windows.Forms.Button _selectHomePageBtn;
        private System.Windows.Forms.OpenFileDialog _fileDlg;

        /// <summary>
        /// Home page description shown when no report is chosen; both LoadForNewDesktop and
        /// SetCurrentHomePage fall back to it on a null report.
        /// </summary>
        private readonly string EMPTY_HOME_PAGE_DESC = Strings.NoHomePageSelected;
        /// <summary>
        /// ID of the task bar's startup task when the dialog loaded; UpdateHomePage closes that
        /// task's window if the startup task has changed since.
        /// </summary>
        private string _initialHomePageTaskId;
        private ITask _currentHomePage;
        readonly IAppShell _appshell;
        readonly DesktopConfigProvider _desktopConfigProvider;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Used as the short, long and reference name of the web link task that
        /// SetWebPageToSageDefault builds.
        /// </summary>
        private readonly string _sageHomePageName = "Sage City";
        private GroupBox _marketingWebPagesGroupBox;
        private CheckBox _viewWhatsNewPage;
        private CheckBox _displaySSO;
        private CheckBox _displaySCPC;
        private GroupBox _defaultWebPageGroupBox;
        private TextBox _defaultWebPageTextBox;
        private Label _defaultWebPageLabel;
        /// <summary>
        /// Backing fields for the public properties; the caller's values are shown by
        /// LoadForNewDesktop during OnLoad and rewritten by SaveNewDesktopSettings.
        /// </summary>
        private string _defaultConfigFile = string.Empty;
        private bool _launchMySagePage = true;
        private bool _launchSCPCPage = true;
        private bool _launchSSOPage = true;
        private string _defaultWebPage = string.Empty;
        private HomePageSelectionInfoForm _homePageDlg;
        /// <summary>
        /// Dirty flag read by OnClosing; set by _Changed, SetCurrentHomePage, Browse and Use
        /// Current, and cleared at the end of LoadForNewDesktop and SaveNewDesktopSettings.
        /// </summary>
        private bool _newDesktopSettingsChanged = false;
        /// <summary>
        /// Set only by the Cancel button so that OnClosing skips the unsaved-changes prompt.
        /// </summary>
        private bool _userCancelled = false;
        private string ApplicationSettingsFileName { get; } = "ApplicationSettings.tmbsx";
        /// <summary>
        /// Compared against lower-cased extensions, so it must stay lower case for the comparisons
        /// in SaveDefaultConfig and UpdateButtonStates to match.
        /// </summary>
        private string ConfigurationFileExtension { get; } = ".dskx";
        private readonly string DSK_FILE_FILTER = "Desktop Configuration (*.dsk)|*.dsk";
        private readonly string DSK_FILE_FILTER_EX = "Desktop Configuration (*.dskx)|*.dskx";
        /// <summary>
        /// Lists both extensions in one entry so old and upgraded configuration files appear
        /// together in the Browse dialog.
        /// </summary>
        private readonly string DSK_FILE_FILTER_COMBINED = "Desktop Configuration (*.dsk, *.dskx)|*.dsk;*.dskx";
        private ITask _defaultCrystalReport = null;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="appshell"></param>
        /// <param name="desktopConfigProvider"></param>
        public DesktopSettingsForm(IAppShell appshell, DesktopConfigProvider desktopConfigProvider)
            :base(appshell.Theme)
        {
            // The base constructor has already read appshell.Theme by the time these checks run.
            ArgumentValidator.ValidateNonNullReference(appshell, "appshell", this.GetType().Name);
            ArgumentValidator.ValidateNonNullReference(desktopConfigProvider, "desktopConfigProvider", this.GetType().Name);
            _appshell = appshell;
            _desktopConfigProvider = desktopConfigProvider;

            // UpdateForNewDesktop moves and resizes controls created here, so it must come second.
            InitializeComponent();
            this.UpdateForNewDesktop();

            // The Use Current button keeps its designer-resource enabled state unless the provider
            // passed in reports an existing configuration.
            if (_desktopConfigProvider.DoesConfigExist)
            {
                _useCurrentBtn.Enabled = true;
            }
        }

        /// <summary>
        /// Rearranges the designer layout at runtime: moves the default button into the web page
        /// group, resizes and relocates the report and launch groups, and shows the two extra
        /// launch check boxes.
        /// </summary>
        private void UpdateForNewDesktop()
        {
            this.Text = "Desktop Settings";
            // Height is fixed at 530 pixels here; OnLoad then pins both minimum and maximum height
            // to the current height, so only the width can be resized.
            this.Size = new Size(this.Width, 520 + 10);

            this._useDefaultBtn.Text = "Use Cu&rrent";
            this._defaultWebPageGroupBox.Visible = true;
            this._defaultWebPageGroupBox.Text = "Default Web Page";

            // The button is reparented from the report group to the web page group; its
            // bottom-right anchor keeps it at the right edge as the width changes.
            this._defaultReportGroupBox.Controls.Remove(this._useDefaultBtn);
            this._defaultWebPageGroupBox.Controls.Add(this._useDefaultBtn);
            this._useDefaultBtn.Location = new System.Drawing.Point(633, 68);
            this._useDefaultBtn.Size = new System.Drawing.Size(110, 24);
            this._useDefaultBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._useDefaultBtn.Text = "Use Sage De&fault";

            this._defaultReportGroupBox.Text = "Default Crystal Report Page";
            this._defaultReportGroupBox.Location = new System.Drawing.Point(8, 218);
            this._defaultReportGroupBox.Size = new System.Drawing.Size(this._defaultReportGroupBox.Width, 100);
            this.label1.Hide();
            this._homePageDescription.Visible = true;
            this._homePageDescription.Location = new System.Drawing.Point(8, 30);
            this._homePageDescription.Size = new System.Drawing.Size(this._homePageDescription.Width, 30);
            this._selectHomePageBtn.Location = new System.Drawing.Point(565, 68);

            this._marketingWebPagesGroupBox.Text = string.Empty;
            this._marketingWebPagesGroupBox.Size = new System.Drawing.Size(this._marketingWebPagesGroupBox.Width, 100);
            this._marketingWebPagesGroupBox.Location = new System.Drawing.Point(8, 330);

            this._viewWhatsNewPage.Text = "Display Sage Support page";
            this._displaySCPC.Visible = true;
            this._displaySCPC.Location = new System.Drawing.Point(8, 45);
            // These initial checks are overwritten from LaunchSCPCPage and LaunchSSOPage by
            // LoadForNewDesktop.
            this._displaySCPC.Checked = true;
            this._displaySSO.Visible = true;
            this._displaySSO.Location = new System.Drawing.Point(8, 65);
            this._displaySSO.Checked = true;

            // Attached after the Checked assignments above, so those do not mark the form dirty;
            // later assignments in LoadForNewDesktop do, which is why that method clears the flag
            // at its end.
            this._viewWhatsNewPage.CheckedChanged += new EventHandler(_Changed);
            this._displaySCPC.CheckedChanged += new EventHandler(_Changed);
            this._displaySSO.CheckedChanged += new EventHandler(_Changed);
            
        }

        /// <summary>
        /// Shared by the three launch check boxes and, through InitializeComponent, by the web page
        /// text box's TextChanged.
        /// </summary>
        private void _Changed(object sender, EventArgs e)
        {
            _newDesktopSettingsChanged = true;
        }

        /// <summary>
        /// Gets or sets the default configuration file.
        /// </summary>
        public string DefaultConfigFile
        {
            // Only written by SaveNewDesktopSettings from the configuration text box; a value set
            // before showing is not displayed, because LoadDefaultConfig fills the text box from
            // the provider instead.
            get
            {
                return _defaultConfigFile;
            }
            set
            {
                _defaultConfigFile = value;
            }
        }
        /// <summary>
        /// Gets or sets the launch MySage Page.
        /// </summary>
        public bool LaunchMySagePage
        {
            // Loaded into and saved from the _viewWhatsNewPage check box.
            get
            {
                return _launchMySagePage;
            }
            set
            {
                _launchMySagePage = value;
            }
        }
        /// <summary>
        /// Gets or sets the launch SCPC Page.
        /// </summary>
        public bool LaunchSCPCPage
        {
            get
            {
                return _launchSCPCPage;
            }
            set
            {
                _launchSCPCPage = value;
            }
        }
        /// <summary>
        /// Gets or sets the launch SSO Page.
        /// </summary>
        public bool LaunchSSOPage
        {
            get
            {
                return _launchSSOPage;
            }
            set
            {
                _launchSSOPage = value;
            }
        }
        /// <summary>
        /// Gets or sets the default web page.
        /// </summary>
        public string DefaultWebPage
        {
            get
            {
                return _defaultWebPage;
            }
            set
            {
                _defaultWebPage = value;
            }
        }
        /// <summary>
        /// Gets or sets the default Crystal Report.
        /// </summary>
        public ITask DefaultCrystalReport
        {
            // SetCurrentHomePage sets this to any chosen task whose description contains "Crystal
            // Report" and sets it to null when the blank page is chosen.
            get
            {
                return _defaultCrystalReport;
            }
            set
            {
                _defaultCrystalReport = value;
            }
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed disposal releases the designer container; the base class is disposed in
			// both cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DesktopSettingsForm));
            this._okBtn = new System.Windows.Forms.Button();
            this._cancelBtn = new System.Windows.Forms.Button();
            this._defaultDesktopConfig = new System.Windows.Forms.GroupBox();
            this._useCurrentBtn = new System.Windows.Forms.Button();
            this._browseBtn = new System.Windows.Forms.Button();
            this._defaultConfigTxt = new System.Windows.Forms.TextBox();
            this._defaultReportGroupBox = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this._viewSelectedHomePage = new System.Windows.Forms.CheckBox();
            this._useDefaultBtn = new System.Windows.Forms.Button();
            this._homePageDescription = new System.Windows.Forms.Label();
            this._useBlankBtn = new System.Windows.Forms.Button();
            this._selectHomePageBtn = new System.Windows.Forms.Button();
            this._marketingWebPagesGroupBox = new System.Windows.Forms.GroupBox();
            this._displaySSO = new System.Windows.Forms.CheckBox();
            this._displaySCPC = new System.Windows.Forms.CheckBox();
            this._viewWhatsNewPage = new System.Windows.Forms.CheckBox();
            this._defaultWebPageGroupBox = new System.Windows.Forms.GroupBox();
            this._defaultWebPageTextBox = new System.Windows.Forms.TextBox();
            this._defaultWebPageLabel = new System.Windows.Forms.Label();
            this._fileDlg = new System.Windows.Forms.OpenFileDialog();
            this._defaultDesktopConfig.SuspendLayout();
            this._defaultReportGroupBox.SuspendLayout();
            this._marketingWebPagesGroupBox.SuspendLayout();
            this._defaultWebPageGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // _okBtn
            // 
            resources.ApplyResources(this._okBtn, "_okBtn");
            this._okBtn.BackColor = System.Drawing.Color.Transparent;
            this._okBtn.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this._okBtn.Name = "_okBtn";
            this._okBtn.UseVisualStyleBackColor = false;
            this._okBtn.Click += new System.EventHandler(this._okBtn_Click);
            // 
            // _cancelBtn
            // 
            resources.ApplyResources(this._cancelBtn, "_cancelBtn");
            this._cancelBtn.BackColor = System.Drawing.Color.Transparent;
            this._cancelBtn.DialogResult = System.Windows.Forms.DialogResult.No;
            this._cancelBtn.Name = "_cancelBtn";
            this._cancelBtn.UseVisualStyleBackColor = false;
            this._cancelBtn.Click += new System.EventHandler(this._cancelBtn_Click);
            // 
            // _defaultDesktopConfig
            // 
            resources.ApplyResources(this._defaultDesktopConfig, "_defaultDesktopConfig");
            this._defaultDesktopConfig.Controls.Add(this._useCurrentBtn);
            this._defaultDesktopConfig.Controls.Add(this._browseBtn);
            this._defaultDesktopConfig.Controls.Add(this._defaultConfigTxt);
            this._defaultDesktopConfig.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._defaultDesktopConfig.Name = "_defaultDesktopConfig";
            this._defaultDesktopConfig.TabStop = false;
            // 
            // _useCurrentBtn
            // 
            resources.ApplyResources(this._useCurrentBtn, "_useCurrentBtn");
            this._useCurrentBtn.BackColor = System.Drawing.Color.Transparent;
            this._useCurrentBtn.Name = "_useCurrentBtn";
            this._useCurrentBtn.UseVisualStyleBackColor = false;
            this._useCurrentBtn.Click += new System.EventHandler(this._useCurrentBtn_Click);
            // 
            // _browseBtn
            // 
            resources.ApplyResources(this._browseBtn, "_browseBtn");
            this._browseBtn.BackColor = System.Drawing.Color.Transparent;
            this._browseBtn.Name = "_browseBtn";
            this._browseBtn.UseVisualStyleBackColor = false;
            this._browseBtn.Click += new System.EventHandler(this._browseBtn_Click);
            // 
            // _defaultConfigTxt
            // 
            resources.ApplyResources(this._defaultConfigTxt, "_defaultConfigTxt");
            this._defaultConfigTxt.Name = "_defaultConfigTxt";
            this._defaultConfigTxt.TextChanged += new System.EventHandler(this._defaultConfigTxt_TextChanged);
            // 
            // _defaultReportGroupBox
            // 
            resources.ApplyResources(this._defaultReportGroupBox, "_defaultReportGroupBox");
            this._defaultReportGroupBox.Controls.Add(this.label1);
            this._defaultReportGroupBox.Controls.Add(this._viewSelectedHomePage);
            this._defaultReportGroupBox.Controls.Add(this._useDefaultBtn);
            this._defaultReportGroupBox.Controls.Add(this._homePageDescription);
            this._defaultReportGroupBox.Controls.Add(this._useBlankBtn);
            this._defaultReportGroupBox.Controls.Add(this._selectHomePageBtn);
            this._defaultReportGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._defaultReportGroupBox.Name = "_defaultReportGroupBox";
            this._defaultReportGroupBox.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // _viewSelectedHomePage
            // 
            this._viewSelectedHomePage.Checked = true;
            this._viewSelectedHomePage.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this._viewSelectedHomePage, "_viewSelectedHomePage");
            this._viewSelectedHomePage.Name = "_viewSelectedHomePage";
            // 
            // _useDefaultBtn
            // 
            resources.ApplyResources(this._useDefaultBtn, "_useDefaultBtn");
            this._useDefaultBtn.Name = "_useDefaultBtn";
            this._useDefaultBtn.Click += new System.EventHandler(this._useDefaultBtn_Click);
            // 
            // _homePageDescription
            // 
            resources.ApplyResources(this._homePageDescription, "_homePageDescription");
            this._homePageDescription.Name = "_homePageDescription";
            // 
            // _useBlankBtn
            // 
            resources.ApplyResources(this._useBlankBtn, "_useBlankBtn");
            this._useBlankBtn.Name = "_useBlankBtn";
            this._useBlankBtn.Click += new System.EventHandler(this._useBlankBtn_Click);
            // 
            // _selectHomePageBtn
            // 
            resources.ApplyResources(this._selectHomePageBtn, "_selectHomePageBtn");
            this._selectHomePageBtn.Name = "_selectHomePageBtn";
            this._selectHomePageBtn.Click += new System.EventHandler(this._selectHomePageBtn_Click);
            // 
            // _marketingWebPagesGroupBox
            // 
            resources.ApplyResources(this._marketingWebPagesGroupBox, "_marketingWebPagesGroupBox");
            this._marketingWebPagesGroupBox.Controls.Add(this._displaySSO);
            this._marketingWebPagesGroupBox.Controls.Add(this._displaySCPC);
            this._marketingWebPagesGroupBox.Controls.Add(this._viewWhatsNewPage);
            this._marketingWebPagesGroupBox.Name = "_marketingWebPagesGroupBox";
            this._marketingWebPagesGroupBox.TabStop = false;
            // 
            // _displaySSO
            // 
            resources.ApplyResources(this._displaySSO, "_displaySSO");
            this._displaySSO.Name = "_displaySSO";
            this._displaySSO.UseVisualStyleBackColor = true;
            // 
            // _displaySCPC
            // 
            resources.ApplyResources(this._displaySCPC, "_displaySCPC");
            this._displaySCPC.Name = "_displaySCPC";
            this._displaySCPC.UseVisualStyleBackColor = true;
            // 
            // _viewWhatsNewPage
            // 
            resources.ApplyResources(this._viewWhatsNewPage, "_viewWhatsNewPage");
            this._viewWhatsNewPage.Checked = true;
            this._viewWhatsNewPage.CheckState = System.Windows.Forms.CheckState.Checked;
            this._viewWhatsNewPage.Name = "_viewWhatsNewPage";
            // 
            // _defaultWebPageGroupBox
            // 
            resources.ApplyResources(this._defaultWebPageGroupBox, "_defaultWebPageGroupBox");
            this._defaultWebPageGroupBox.Controls.Add(this._defaultWebPageTextBox);
            this._defaultWebPageGroupBox.Controls.Add(this._defaultWebPageLabel);
            this._defaultWebPageGroupBox.Name = "_defaultWebPageGroupBox";
            this._defaultWebPageGroupBox.TabStop = false;
            // 
            // _defaultWebPageTextBox
            // 
            resources.ApplyResources(this._defaultWebPageTextBox, "_defaultWebPageTextBox");
            this._defaultWebPageTextBox.Name = "_defaultWebPageTextBox";
            this._defaultWebPageTextBox.TextChanged += new System.EventHandler(this._Changed);
            // 
            // _defaultWebPageLabel
            // 
            resources.ApplyResources(this._defaultWebPageLabel, "_defaultWebPageLabel");
            this._defaultWebPageLabel.Name = "_defaultWebPageLabel";
            // 
            // _fileDlg
            // 
            resources.ApplyResources(this._fileDlg, "_fileDlg");
            this._fileDlg.FileOk += new System.ComponentModel.CancelEventHandler(this.OnOkFileDialog);
            // 
            // DesktopSettingsForm
            // 
            this.AcceptButton = this._okBtn;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._cancelBtn;
            this.Controls.Add(this._defaultWebPageGroupBox);
            this.Controls.Add(this._marketingWebPagesGroupBox);
            this.Controls.Add(this._defaultReportGroupBox);
            this.Controls.Add(this._defaultDesktopConfig);
            this.Controls.Add(this._cancelBtn);
            this.Controls.Add(this._okBtn);
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DesktopSettingsForm";
            this.ShowInTaskbar = false;
            this._defaultDesktopConfig.ResumeLayout(false);
            this._defaultDesktopConfig.PerformLayout();
            this._defaultReportGroupBox.ResumeLayout(false);
            this._marketingWebPagesGroupBox.ResumeLayout(false);
            this._marketingWebPagesGroupBox.PerformLayout();
            this._defaultWebPageGroupBox.ResumeLayout(false);
            this._defaultWebPageGroupBox.PerformLayout();
            this.ResumeLayout(false);

		}
        #endregion

        /// <summary>
        /// Non-client left-button-down message; its WParam carries the hit-test code of the part of
        /// the caption that was clicked.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;

        /// <summary>
        /// OnWndProc Windows Message Handler. Used to show help when the caption help button is clicked.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCLBUTTONDOWN)
            {
				int hitTestCode = (int)m.WParam;
				/* A hit-test code of 21 is the help button */
				if(hitTestCode == 21)
				{
					// Opens the desktop settings topic in the help file; the message still reaches
					// the base handler afterwards.
					WindowsHelp windowsHelp = new WindowsHelp();
					windowsHelp.ShowHelp("SageDesktop.chm", "Settings/windowDesktopSettings.htm");
				}
            }

            // Every message, including a help click, goes on to the base handler so normal caption
            // behaviour continues.
            base.WndProc (ref m);
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

            // Filling the text box raises TextChanged, so UpdateButtonStates runs and enables OK
            // only if the file exists.
            this.LoadDefaultConfig();
            // Width may range from 550 to 2000; height is pinned, so a stored height restored
            // below is held to the current height by these bounds.
            this.MaximumSize = new System.Drawing.Size(2000, this.Size.Height);
            this.MinimumSize = new System.Drawing.Size(550, this.Size.Height); 

            this.LoadLastSizeAndPosition();

            if (null != _appshell.TaskBar)
            {
                if (null != _appshell.TaskBar.StartupTask)
                {
                    _initialHomePageTaskId = _appshell.TaskBar.StartupTask.ID;
                }
                // Called even when the startup task is null, which shows the empty description and
                // clears DefaultCrystalReport; a web task instead replaces DefaultWebPage.
                this.SetCurrentHomePage(_appshell.TaskBar.StartupTask);

                if (_appshell.TaskBar.SecondaryStartupTask != null)
                {
                    // LoadForNewDesktop below overwrites this check with LaunchMySagePage.
                    _viewWhatsNewPage.Checked = _appshell.TaskBar.LaunchSecondaryStartupTask;
                }
            }

            // Must run last: it pushes the properties, including any set by SetCurrentHomePage
            // above, into the controls and clears the dirty flag raised during loading.
            LoadForNewDesktop();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            // Asks only when something changed, the Cancel button was not used, and the user is
            // closing the window. The answer replaces the form's DialogResult, and Yes saves
            // first. Mono passes no CloseReason and raises these events when a button sets
            // DialogResult, before its Click handler; only a window closed otherwise has None.
            if (this._newDesktopSettingsChanged && !this._userCancelled && ((e as FormClosingEventArgs)?.CloseReason ?? (DialogResult == DialogResult.None ? CloseReason.UserClosing : CloseReason.None)) == CloseReason.UserClosing)
            {
                DialogResult = MessageBox.Show("You have unsaved changes.  Would you like to save them before closing this window?", "Unsaved Changes", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (DialogResult == DialogResult.Yes)
                {
                    // Saving happens before the base handler runs; answering No closes the window
                    // without saving.
                    this.SaveNewDesktopSettings();
                }
            }

            base.OnClosing(e);
        }

        private void LoadForNewDesktop()
        {
            this._defaultWebPageTextBox.Text = this.DefaultWebPage;
            // A report description starting with "Crystal" loses its first 16 characters: "Crystal
            // Report: Sales" shows as "Sales". Such a description shorter than 16 characters makes
            // Substring throw.
            _homePageDescription.Text = this.DefaultCrystalReport == null ? EMPTY_HOME_PAGE_DESC : (this.DefaultCrystalReport.TypeDescription.StartsWith("Crystal", StringComparison.OrdinalIgnoreCase) ? this.DefaultCrystalReport.TypeDescription.Substring(16).Trim() : this.DefaultCrystalReport.TypeDescription);
            this._viewWhatsNewPage.Checked = this.LaunchMySagePage;
            this._displaySCPC.Checked = this.LaunchSCPCPage;
            this._displaySSO.Checked = this.LaunchSSOPage;
            // Sets all seven buttons to Popup, including the four that OnApplyDialogTheme styles.
            this.BackColor = Color.White;
            this._browseBtn.FlatStyle = FlatStyle.Popup;
            this._cancelBtn.FlatStyle = FlatStyle.Popup;
            this._okBtn.FlatStyle = FlatStyle.Popup;
            this._selectHomePageBtn.FlatStyle = FlatStyle.Popup;
            this._useBlankBtn.FlatStyle = FlatStyle.Popup;
            this._useCurrentBtn.FlatStyle = FlatStyle.Popup;
            this._useDefaultBtn.FlatStyle = FlatStyle.Popup;
            this._newDesktopSettingsChanged = false;
        }

        protected override void OnApplyDialogTheme(DialogTheme dlgTheme)
        {
            // The theme's style name is parsed case-insensitively, so "popup" maps to
            // FlatStyle.Popup; a name that is no FlatStyle member throws ArgumentException.
            FlatStyle buttonStyle = (FlatStyle)Enum.Parse(typeof(FlatStyle), dlgTheme.ButtonStyle, true);
            _useCurrentBtn.FlatStyle = buttonStyle;
            _browseBtn.FlatStyle = buttonStyle;
            _okBtn.FlatStyle = buttonStyle;
            _cancelBtn.FlatStyle = buttonStyle;
        }

        private void LoadDefaultConfig()
        {
            // Uses a fresh provider that chooses a configuration by precedence, not the provider
            // passed to the constructor.
            DesktopConfigProvider cp = new DesktopConfigProvider(_appshell);
            cp.LoadConfigByPrecedence();
            if (cp.DoesConfigExist)
            {
                _defaultConfigTxt.Text = cp.CurrentConfigFile;
                // Starting the selection at 0 keeps the beginning of a long path visible.
                _defaultConfigTxt.SelectionStart = 0;
            }
        }

        private string ConfigurationFile()
        {
            return System.IO.Path.Combine(ConfigLocator.ConfigurationFolder, ApplicationSettingsFileName);
        }

        /// <summary>
        /// Parses the application settings file on each read and returns the first HelpFile
        /// attribute of any Application element, or an empty string if there is none.
        /// </summary>
        private string HelpFile
        {
            get
            {
                string helpFile = string.Empty;
                XPathNavigator nav = new XPathDocument(ConfigurationFile()).CreateNavigator();
                XPathNodeIterator it = nav.Select("//Application/@HelpFile");
                if (it.MoveNext())
                {
                    helpFile = it.Current.Value;
                }
                return helpFile;
            }
        }

        private void SaveDefaultConfig()
        {
            string newDesktopConfig = _defaultConfigTxt.Text;
            // Any path not already ending in .dskx or .dsk (case-insensitive) gets the extension
            // appended: "C:\Cfg\a" becomes "C:\Cfg\a.dskx". An old "C:\Cfg\a.dsk" is kept, and it is
            // upgraded when the desktop loads it.
            if (Path.GetExtension(newDesktopConfig).ToLower() != ConfigurationFileExtension && Path.GetExtension(newDesktopConfig).ToLower() != ".dsk")
            {
                newDesktopConfig = newDesktopConfig + ConfigurationFileExtension;
            }

            // Nothing is stored when the resulting path does not exist.
            DesktopConfigProvider cp = new DesktopConfigProvider(_appshell, newDesktopConfig);
            if (cp.DoesConfigExist)
            {
                cp.SetCurrentConfigAsDefault();
            }
        }
        #region Event Handlers
        /// <summary>
        /// The flag must be set before Close so OnClosing skips the prompt.
        /// </summary>
        private void _cancelBtn_Click(object sender, EventArgs e)
		{
            _userCancelled = true;
            this.Close();
		}

		/// <summary>
		/// The dialog closes through the button's DialogResult of Yes, not through this handler.
		/// </summary>
		private void _okBtn_Click(object sender, EventArgs e)
		{
			this.SaveNewDesktopSettings();
		}

		private void _defaultConfigTxt_TextChanged(object sender, EventArgs e)
		{
			this.UpdateButtonStates();
		}
		#endregion

		/// <summary>
		/// Applies the same extension rule as SaveDefaultConfig: text "C:\Cfg\a" enables OK only if
		/// "C:\Cfg\a.dskx" exists, and empty text checks ".dskx" alone.
		/// </summary>
		private void UpdateButtonStates()
		{
			string newDesktopConfig = _defaultConfigTxt.Text;
			if (Path.GetExtension(newDesktopConfig).ToLower() != ConfigurationFileExtension && Path.GetExtension(newDesktopConfig).ToLower() != ".dsk")
			{
				newDesktopConfig = newDesktopConfig + ConfigurationFileExtension;
			}

			DesktopConfigProvider cp = new DesktopConfigProvider(_appshell, newDesktopConfig);
			_okBtn.Enabled = cp.DoesConfigExist;
		}

		private string ConfigurationFileFilter
		{
			get
			{
                return DSK_FILE_FILTER_COMBINED;
			}
		}

		private void _browseBtn_Click(object sender, EventArgs e)
		{
			// Used only to check that the chosen file exists; the folder it reports is the
			// fallback start folder.
			DesktopConfigProvider desktopConfigProvider = new DesktopConfigProvider(_appshell);

			OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Title = Strings.SelectDesktopConfiguration;

			openDlg.Filter = ConfigurationFileFilter;
			openDlg.FilterIndex = 1;
			
			string defaultDir = desktopConfigProvider.DesktopConfigsDirectory;
			string defaultFile = String.Empty;

			// try and guess at the desktop folder
			try
			{
				// Starts in the folder of the current text when that folder exists;
				// GetDirectoryName throws ArgumentException on an invalid path, which leaves the
				// fallback folder in place.
				if (_defaultConfigTxt.Text != null 
					&& _defaultConfigTxt.Text.Length > 0 
					&& Directory.Exists(Path.GetDirectoryName(_defaultConfigTxt.Text)))
				{
					defaultDir = Path.GetDirectoryName(_defaultConfigTxt.Text);
					defaultFile = _defaultConfigTxt.Text;
				}
			}
			catch(ArgumentException) {}

			openDlg.InitialDirectory = defaultDir;

			//
			// If a dialog is selected deal with the .dsk upgrade instead
			if (openDlg.ShowDialog(this) == DialogResult.OK)
			{
				// A .dsk choice is kept for an upgrade on save unless the user cancels, which
				// restores the previous text and leaves the dialog.
				if (Path.HasExtension(openDlg.FileName) && Path.GetExtension(openDlg.FileName).ToLowerInvariant() == ".dsk")
				{
					if (MessageBox.Show("You have selected an old configuration that must be upgraded.\r\n\r\nClick [OK] to have the configuration upgraded when you click [Save] in the Desktop Settings window.\r\nClick [Cancel] if you want to select another configuration instead.", "Upgrade Configuration File", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
					{
						_defaultConfigTxt.Text = defaultFile;
						openDlg.Dispose();
						return;
					}
					else
					{
						// If the upgraded sibling exists ("a.dsk" next to "a.dskx"), the user can
						// switch to it; answering No restores the previous text.
						if (File.Exists(Path.ChangeExtension( openDlg.FileName, ConfigurationFileExtension)))
						{
							if (MessageBox.Show("The upgraded file already exists. Do you want to open the upgraded file?", "Select Configuration File", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
							{
								_defaultConfigTxt.Text = defaultFile;
								openDlg.Dispose();
								return;
							}

							openDlg.FileName = Path.ChangeExtension(openDlg.FileName, ConfigurationFileExtension);
						}
					}
				}

				// The text box and the dirty flag change only if the provider finds the chosen
				// file.
				desktopConfigProvider.CurrentConfigFile = openDlg.FileName;
				if (desktopConfigProvider.DoesConfigExist)
				{
					_defaultConfigTxt.Text = openDlg.FileName;
                    this._newDesktopSettingsChanged = true;
				}
            }

			// The early returns above dispose the dialog themselves, so every path disposes it
			// once.
			openDlg.Dispose();
		}

		private void _useCurrentBtn_Click(object sender, EventArgs e)
		{
			// Copies the current configuration path of the provider passed to the constructor.
			_defaultConfigTxt.Text = _desktopConfigProvider.CurrentConfigFile;
            this._newDesktopSettingsChanged = true;
		}

        private void LoadLastSizeAndPosition()
        {
            //load the size and position of the window last used
            int intY = LoadIntVal("LocationY");
            // All four values must be stored; -1 means a missing key, so a position stored as -1
            // also counts as missing and the window keeps its default bounds.
            if (intY != -1)
            {
                int intX = LoadIntVal("LocationX");
                if (intX != -1)
                {
                    int intWidth = LoadIntVal("Width");
                    if (intWidth != -1)
                    {
                        // The key spelling must match SaveWindowSettings or the size is never
                        // restored.
                        int intHeight = LoadIntVal("Hight");
                        if (intHeight != -1)
                        {
                            this.Location = new Point(intX, intY);
                            this.Size = new Size(intWidth, intHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only from SaveNewDesktopSettings, so the geometry is stored after OK or a Yes at
        /// the closing prompt.
        /// </summary>
        private void SaveWindowSettings()
        {
            //keep track of the position last used
            SaveIntVal("LocationY", this.Location.Y);
            SaveIntVal("LocationX", this.Location.X);
            SaveIntVal("Width", this.Size.Width);
            SaveIntVal("Hight", this.Size.Height);
        }

        private const string _dialogSettingsTable = "DesktopSettings";
        private const string _dialogSettingsDataPath = "DesktopOptionsDialog"; 

        private string ApplicationSettingsFolder
        {
            get { return string.Format("{0}\\Settings", ConfigLocator.BaseConfigPath); }
        }

        private int LoadIntVal(string key)
        {
            int val = -1;

            // Opens the global keyed-value set on each call; a stored value that is not an integer
            // makes Convert.ToInt32 throw.
            IKeyedValues kv = DataRegistry.CreateKeyedValueSet(DataScope.Global, ApplicationSettingsFolder, _dialogSettingsTable);
            if (kv.Contains(_dialogSettingsDataPath, key))
            {
                val = Convert.ToInt32(kv.GetValue(_dialogSettingsDataPath, key));
            }

            return val;
        }

        private void SaveIntVal(string key, int intValue)
        {
            IKeyedValues kv = DataRegistry.CreateKeyedValueSet(DataScope.Global, ApplicationSettingsFolder, _dialogSettingsTable);
            // Values are stored as strings and parsed back by LoadIntVal.
            kv.SetValue(_dialogSettingsDataPath, key, intValue.ToString());
        }
		
        #region Home Page Methods
        private void SetCurrentHomePage(ITask newPage)
        {
            _currentHomePage = newPage;
            if (null != _currentHomePage)
            {
                // Tasks are routed by description text: any containing "Crystal Report" become the
                // report, all others feed the web page box.
                if (_currentHomePage.TypeDescription.Contains("Crystal Report"))
                {
                    _homePageDescription.Text = _currentHomePage.TypeDescription.StartsWith("Crystal", StringComparison.OrdinalIgnoreCase) ? _currentHomePage.TypeDescription.Substring(16).Trim() : _currentHomePage.TypeDescription;
                    this.DefaultCrystalReport = _currentHomePage;
                }
                else
                {
                    _defaultWebPageTextBox.Text = _currentHomePage.TypeDescription.Contains("Web address: ") ? _currentHomePage.TypeDescription.Substring(13).Trim() : _currentHomePage.TypeDescription;
                    if (_currentHomePage.TypeDescription.Contains("InformationCenter.htm"))
                        _defaultWebPageTextBox.Text = string.Format("{0}", Strings.SageUrl);
                    DefaultWebPage = _defaultWebPageTextBox.Text;
                }
            }
            else
            {
                _homePageDescription.Text = EMPTY_HOME_PAGE_DESC;
                this.DefaultCrystalReport = null;
            }
            // Marks the form dirty in every case, including the null page chosen by Use Blank.
            this._newDesktopSettingsChanged = true;
        }

        private void _useBlankBtn_Click(object sender, EventArgs e)
        {
            // Clears only the report selection; the web page text is left as it is.
            SetCurrentHomePage(null);
        }

        private void _useDefaultBtn_Click(object sender, EventArgs e)
        {
            this.SetWebPageToSageDefault();
        }
        /// <summary>
        /// Static, so the value is shared by every instance of the dialog.
        /// </summary>
        private static string _sageHomePage = Strings.SageUrl;
        private void SetWebPageToSageDefault()
        {
            TaskReference newHomePage = null;
            // The new web link task is wrapped in a reference and passed through
            // SetCurrentHomePage, which routes it by its type description.
            SDIDocumentWindowTask defaultPage = new WebLinkTask();
            if (_sageHomePage.Contains("InformationCenter.htm"))
                _sageHomePage = Strings.SageUrl;

            defaultPage.Initialize(_appshell, _sageHomePage);
            defaultPage.ShortName = _sageHomePageName;
            defaultPage.LongName = _sageHomePageName;
            newHomePage = new TaskReference(defaultPage);
            newHomePage.Name = _sageHomePageName;
            SetCurrentHomePage(newHomePage);
        }

        private void _selectHomePageBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string categoriesFolder = string.Format("{0}\\Categories", _appshell.ApplicationInfo.GetPropertyValue("BaseSharedConfigPath"));
            // Lists every component registered in the home page factory category under the shared
            // configuration path as XML.
            string factoriesXml = Sage.ComponentServices.CategorizedComponentFinder.ComponentsInCategory("DESKTOP_HOME_PAGE_FACTORY", categoriesFolder);
            StringReader sr = new StringReader(factoriesXml);
            XPathDocument factoriesDoc = new XPathDocument(sr);
            XPathNavigator xpNav = factoriesDoc.CreateNavigator();
            XPathNodeIterator xnodes = xpNav.Select("//Component");

            while (xnodes.MoveNext())
            {
                try
                {
                    object factory = TypeFactory.CreateObject(xnodes);
                    if (factory is IUserSelectTaskFactory)
                    {
                        IUserSelectTaskFactory userSelectTaskFactory = (IUserSelectTaskFactory)factory;
                        // Only factories whose description contains "Crystal" are used, and each
                        // of them shows its own selection dialog in turn; a later non-null choice
                        // replaces an earlier one.
                        if (userSelectTaskFactory.TaskTypeDescription.Contains("Crystal"))
                        {

                            userSelectTaskFactory.Initialize(_appshell);
                            userSelectTaskFactory.AllowReportParameters = true;
                            ITask newHomePage = userSelectTaskFactory.SelectTask(Handle);
                            if (null != newHomePage)
                            {
                                SetCurrentHomePage(newHomePage);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failing component is logged and the loop moves on to the next one.
                    EventLogger.WriteMessage(Strings.DesktopHomePageSelector, ex.Message, MessageType.Error);
                }
            }

            Cursor = Cursors.Default;
        }
		#endregion
        /// <summary>
        /// Leaves the event's Cancel unset, so the file dialog accepts every selection.
        /// </summary>
        private void OnOkFileDialog(object sender, CancelEventArgs e)
        {
        }

        private string GetUrl()
        {
            string url = string.Empty;
            if (null != _appshell.TaskBar)
            {
                XmlDocument tbarDoc = new XmlDocument();
                tbarDoc.LoadXml(_appshell.TaskBar.ToXml());

                // Returns the URL attribute of the secondary startup task node, or empty when
                // there is no task bar or no such node; a node lacking the attribute makes
                // urlAttrib null.
                XmlNode secondaryTaskNode = tbarDoc.SelectSingleNode(DesktopConfigProvider.SECONDARY_STARTUP_TASK_QUERY);
                if (secondaryTaskNode != null)
                {
                    XmlAttributeCollection secondaryTaskAttributes = secondaryTaskNode.Attributes;
                    XmlNode urlAttrib = secondaryTaskAttributes.GetNamedItem("URL", "");
                    url = urlAttrib.Value;
                }
            }
            return url;
        }

        private void UpdateSecondaryStartupPage()
        {
            if (null == this._appshell.TaskBar)
            {
                return;
            }

            // A hidden check box counts as unchecked, so the secondary page's window is closed.
            if (this._viewWhatsNewPage.Visible && this._viewWhatsNewPage.Checked)
            {
                if (null != _appshell.TaskBar.SecondaryStartupTask)
                {
                    _appshell.TaskBar.SecondaryStartupTask.Execute();
                }
            }
            else if (null != _appshell.TaskBar.SecondaryStartupTask)
            {
                // Only the first window showing the secondary task is removed; the break also
                // stops the loop once indices have shifted.
                for (int contentIndex = 0; contentIndex < _appshell.ContentWindows.Count; contentIndex++)
                {
                    if (_appshell.ContentWindows.TaskForWindowAt(contentIndex).ID == _appshell.TaskBar.SecondaryStartupTask.ID)
                    {
                        _appshell.ContentWindows.RemoveAt(contentIndex);
                        break;
                    }
                }
            }
        }

        private void UpdateHomePage()
        {
            //
            // Check if we should close the old startup document
            if (null != _appshell.TaskBar && null != _initialHomePageTaskId)
            {
                // The old home page window is closed only when the startup task is gone or has
                // another ID than at load time.
                if (null == _appshell.TaskBar.StartupTask || _appshell.TaskBar.StartupTask.ID != _initialHomePageTaskId)
                {
                    for (int contentIndex = 0; contentIndex < _appshell.ContentWindows.Count; contentIndex++)
                    {
                        if (_appshell.ContentWindows.TaskForWindowAt(contentIndex).ID == _initialHomePageTaskId)
                        {
                            _appshell.ContentWindows.RemoveAt(contentIndex);
                            break;
                        }
                    }
                }
            }

            //
            // See if we need to open a new startup task
            if (this._viewSelectedHomePage.Visible && this._viewSelectedHomePage.Checked)
            {
                // Runs before the startup task is executed again.
                DesktopConfigProvider.CloseMatchingContentWindow(_appshell);

                if (null != _appshell.TaskBar)
                {
                    _appshell.TaskBar.ExecuteStartupTask();
                }
            }
        }

        private void SaveNewDesktopSettings()
        {
            this._defaultConfigFile = this._defaultConfigTxt.Text;

            // An empty web page box falls back to the Sage default page through
            // SetCurrentHomePage.
            if (string.IsNullOrEmpty(this._defaultWebPageTextBox.Text))
            {
                this.SetWebPageToSageDefault();
            }
            else
            {
                // Unlike SetCurrentHomePage, this strips the 13-character prefix without trimming.
                this.DefaultWebPage = this._defaultWebPageTextBox.Text.Contains("Web address: ") ? this._defaultWebPageTextBox.Text.Substring(13) : this._defaultWebPageTextBox.Text;
            }
            this._launchMySagePage = this._viewWhatsNewPage.Checked;
            this._launchSCPCPage = this._displaySCPC.Checked;
            this._launchSSOPage = this._displaySSO.Checked;
            // The configuration and geometry are stored before the shell windows are updated; the
            // dirty flag is cleared last so closing after OK does not prompt again.
            this.SaveDefaultConfig();
            this.SaveWindowSettings();
            this.UpdateHomePage();
            this.UpdateSecondaryStartupPage();
            this._newDesktopSettingsChanged = false;
        }
    }
}
