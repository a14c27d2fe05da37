/*
 * Plugs a desktop driver into an app shell. Initialize adds icons, File, View, Tools and Help
 * menus, and a toolbar with quick-search and assistance-source combos, then registers message
 * handlers so the shell's local message board routes menu and toolbar message ids to private
 * methods of this class. Desktop configurations are loaded and saved through a
 * DesktopConfigProvider. _userModifiedTasks is set by task-bar events and cleared after each load
 * or save, and CanClose, New and Open use it to offer a save. Help and search go to a separate
 * user-assistance executable: the first request starts it and records its process id, and later
 * requests are sent to it as messages. The initial configuration loads only when
 * APP_DRIVERS_INITIALIZATION_COMPLETE arrives, whose handler Initialize registers.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Xml.XPath;
using System.Runtime.InteropServices;

using tsCommonDialogs = Sage.UI.CommonDialogs;
using Sage.Messaging;
using Sage.Messaging.Interfaces;
using Sage.Diagnostics;
using Sage.Activation;
using Sage.Desktop;
using Sage.UI.AppShell;
using Sage.Configuration;
using Sage.Xml;
using Sage.UI.Help;
using Sage.UI.WindowsAPI;
using Sage.Collections;

namespace Sage.ApplicationServices.UI.Desktop
{
	/// <summary>
	/// Also serves as the dispatcher provider for the shell and as the reply target for
	/// PostMessage, which passes this object so that replies arrive through the MessageResponse
	/// setter.
	/// </summary>
	public class DesktopDriver : IAppDriver, IPluginComponent, IMessageTargetDispatcherProvider, IPostMessageReturn
	{
		/// <summary>
		/// Element and attribute names read by SetAppNameFromConfigFile and written by
		/// SavePaneConfigInfo in UAConfig.xml: the root element, the QuickSearch child element and
		/// its AppName attribute.
		/// </summary>
		private const string ROOT_NODE = "UserAssistance";
		private const string VIEW = "View";
		private const string QUICKSEARCH = "QuickSearch";
		private const string APPNAME = "AppName";
		/// <summary>
		/// Id of the assistance process started by LaunchAssistancePane. Zero means none is known.
		/// The process Exited handler and Close reset it to zero, and AssistancePaneExist treats
		/// zero as "not running".
		/// </summary>
		private int processId;
		private const int ERROR_FILE_NOT_FOUND = 2;

		private const int ERROR_ACCESS_DENIED = 5;
		#region Private Declarations 
        /// <summary>
        /// Filter string for the Open configuration dialog.
        /// </summary>
        private readonly string DSK_FILE_FILTER = Strings.DesktopConfigurationFilter;
		private IAppShell _appshell;
		/// <summary>
		/// True when the task bar has changed since the last load or save. OnTaskbarModified sets
		/// it, and every load and save clears it. CanClose, NewDesktopMessageHandler and
		/// OpenDesktopMessageHandler check it to offer a save.
		/// </summary>
		public bool _userModifiedTasks;
		/// <summary>
		/// Maps help display names to help file paths, sorted by name. It is filled while the
		/// toolbar is built and then set to null. ApplicationMenuHandler rebuilds it when the
		/// Applications submenu first opens, and ApplicationHelpHandler reads it by menu item id.
		/// </summary>
		private SortedList _applicationHelpMap;
		private DesktopConfigProvider _desktopConfigProvider;
		/// <summary>
		/// Set in Initialize's finally block whether or not initialization succeeded. CanClose
		/// refuses to close until it is set.
		/// </summary>
		private bool _isInitialized;
		/// <summary>
		/// Both combos are created in AddDesktopToolBar and stay null until then. The quick-search
		/// combo holds the typed term, and the assistance-source combo holds the help source that
		/// searches run against.
		/// </summary>
		private IToolBarCombo _quickSearchCombo =null;
		private IToolBarCombo _assistSourceCombo =null;
		/// <summary>
		/// Routes local message board ids to this class's handlers. The second dispatcher is bound
		/// to the broadcast board. UnRegisterMessageHandlers clears both.
		/// </summary>
		private IMessageTargetDispatcher _messageTargetDispatcher;
		private IMessageTargetDispatcher _globalMessageTargetDispatcher;
		private string sMachineName =  string.Empty;
		/// <summary>
		/// Identifier of this driver. It is returned by ID and passed as the owner id of every menu
		/// and toolbar item the driver creates.
		/// </summary>
		private readonly string _id = "467849E1-FC82-4374-B53F-8F193A26ED0A";

		/// <summary>
		/// Image list indexes of this driver's icons. Each stays -1 until AddIconsToShell fills it,
		/// so the menus and toolbar must be built after that call.
		/// </summary>
		private int _newIconIndex = -1;
		private int _openIconIndex = -1;
		private int _saveIconIndex = -1;
		private int _homePageIconIndex = -1;
		private int _assistPaneIconIndex = -1;
		private int _goButtonIconIndex = -1;
		private string liveChatUrl = "http://chat.example/in-product-live-chat";
		private Sage.UI.Help.HelpProvider _helpProvider = new Sage.UI.Help.HelpProvider();

		/// <summary>
		/// Used by GetLongFileName to expand a short path into its long form.
		/// </summary>
		[DllImport("kernel32.dll")]
		static extern uint GetLongPathName(
			string lpszShortPath,
			[Out] StringBuilder lpszLongPath,
			uint cchBuffer);

		/// <summary>
		/// Used by AssistancePaneExist to show the running assistance window and raise it.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern int BringWindowToTop(IntPtr hwnd);

		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		#endregion

		#region IAppDriver Interface
		public string ID
		{
			get { return _id; }
		}
		
		public string Name
		{
			get { return "Desktop Driver"; }
		}

	///<summary>
	///Returns the full XML of the appshell for this driver.  This XML is full appshell serialized.  
	///</summary>
		public string Xml
		{
			// Serializes this component through the activation config builder.
			get { return ActivationConfigBuilder.ComponentXml(this); }
		}

		/// <summary>
		/// Returns true only if every step ran without an exception. The order matters: the config
		/// provider exists before anything uses it, the icons come before the menus and toolbar
		/// that use their indexes, and the toolbar comes before SetAppNameFromConfigFile, which
		/// needs the assistance-source combo. Each building helper logs, shows and rethrows its
		/// error, so any failure ends up in the catch here and returns false.
		/// </summary>
		public bool Initialize(IAppShell appshell) 
		{
			bool status = true;
			
			try
			{
				ArgumentValidator.ValidateNonNullReference(appshell, "appshell", "Desktop");

				_appshell = appshell;
				// The provider receives the shell's command line, which it can use when choosing a
				// configuration later in LoadConfigByPrecedence.
				_desktopConfigProvider = new DesktopConfigProvider(_appshell, _appshell.CommandLine);

				AddApplicationIcon();

				IStatusBar statusBar = _appshell.StatusBar;
				bool initialStatusBarVisibility = statusBar.Visible;

				statusBar.Visible = true;

				// The progress range runs from 0 to 3 to match the three IncrementProgress calls
				// that follow: images, menus and toolbar.
				statusBar.ShowProgress(Strings.InitializingDesktop, 0, 3, 0, 1);
				
				SendMessage(tsAppShellMessages.REFRESH_WINDOW_TITLE, null);

				((Form)_appshell).ShowInTaskbar = true;
				((Form)_appshell).Visible = true;
            
                // Published to the static DesktopUserSettings so that other parts of the desktop
                // can find the base application and extension configuration names.
                DesktopUserSettings.BaseApplicationConfig = (string) _appshell.ApplicationInfo.GetPropertyValue("ConfigName");
                DesktopUserSettings.BaseExtensionConfig = (string) _appshell.ApplicationInfo.GetPropertyValue("VersionIndependentConfigPath");


				statusBar.Text = Strings.LoadingImages;
				// DoEvents lets the status bar repaint the new text before each slow step runs on
				// the UI thread.
				Application.DoEvents();

				AddIconsToShell();
				statusBar.IncrementProgress();

				statusBar.Text = Strings.BuildingMenus;
				Application.DoEvents();

				AddDesktopMenus();
				statusBar.IncrementProgress();

				statusBar.Text = Strings.BuildingToolbar;
				Application.DoEvents();

				AddDesktopToolBar();
				statusBar.IncrementProgress();

				// Message handlers
				InitializeMessageHandlers();

				//Set the Application name in the quick search dropdown from the configuration file
				SetAppNameFromConfigFile();

				statusBar.Text = "";

				// Subscribed last. From then on, every window title ends with the current
				// configuration file name.
				_appshell.BeforeWindowTitleUpdate += new WindowTitleUpdateHandler(OnUpdateWindowTitle);
			}
			catch(Exception)
			{
				status = false;
			}
			finally
			{
				_isInitialized = true;
			}
			return status;
		}

		public void InitializeFromXml(string xml)
		{
			// Always throws, because this driver can only be set up through Initialize.
			throw new InvalidOperationException(Strings.XmlInitializationIsNotSupported);
		}

        /// <summary>
        /// A close is refused while desktop tasks are still running. With no running tasks and
        /// unsaved task-bar changes, the user is asked to save: Cancel refuses the close, Yes saves
        /// first and No closes without saving. An exception from SaveCurrentDesktop propagates to
        /// the caller.
        /// </summary>
        public bool CanClose()
        {
            if (!_isInitialized)
            {
                return false;
            }

            bool bCanClose = !AreDesktopTasksActive();

            // With a configuration loaded and no task-bar edits recorded, the provider's
            // CheckForInformationCenter result for the current file decides whether the
            // configuration counts as changed.
            if (_desktopConfigProvider.DoesConfigExist)
            {
                if (!_userModifiedTasks)
                {
                    _userModifiedTasks = _desktopConfigProvider.CheckForInformationCenter(_desktopConfigProvider.CurrentConfigFile);
                }
            }

            // Each non-modal task window, or its enabled popup when the window itself is disabled,
            // is disabled while the warning box is shown, so the user cannot work in a task until
            // the box is dismissed. Only the windows disabled here are re-enabled afterwards.
            if (!bCanClose)
            {
                // Modify the window states here
                ArrayList arDisabledWindows = new ArrayList();

                IActiveTaskRegistryProvider provider = (IActiveTaskRegistryProvider)_appshell;
                foreach (ITaskInstance instance in provider.ActiveTaskRegistry.RunningTaskInstances())
                {
                    if (!instance.IsModal)
                    {
                        Win32Window win = new Win32Window(instance.WindowHandle);
                        if (win.IsWindowEnabled())
                        {
                            win.EnableWindow(false);
                            arDisabledWindows.Add(win);
                        }
                        else
                        {
                            // A disabled window usually has an enabled popup of its own, such as a
                            // dialog. That popup is the window that would accept input, so it is
                            // the one disabled.
                            Win32Window winPopup = win.GetEnabledPopup();
                            if (!winPopup.IsNull && winPopup.IsWindowEnabled())
                            {
                                winPopup.EnableWindow(false);
                                arDisabledWindows.Add(winPopup);
                            }
                        }
                    }
                }

                // Info message
                MessageBox.Show(BuildActiveTaskErrorMessage(), 
                    ApplicationName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);

                // Reset window states.
                foreach (Win32Window win in arDisabledWindows)
                {
                    win.EnableWindow(true);
                }
                // Leaves the first running task in front, so the user can shut it down as the
                // message asks.
                BringActiveTaskToTop();
            }
            else if (_userModifiedTasks)
            {
                DialogResult result = MessageBox.Show(Strings.SaveConfigurationChanges, ApplicationName,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                if (result == DialogResult.Cancel)
                {
                    bCanClose = false;
                }
                else if (result == DialogResult.Yes)
                {
                    SaveCurrentDesktop();
                }
            }
            return bCanClose;
        }

        /// <summary>
        /// Writes the assistance-source combo's current text into the AppName attribute of each
        /// node reached, so that the choice is restored on the next start. Nothing is written if
        /// the shared file is missing. A read-only file is not written either; a warning is logged
        /// instead.
        /// </summary>
        private void SavePaneConfigInfo()
        {
            string UAConfigFile = LibraryManager.SharedConfigLocation + "\\Common Desktop\\Version 2.0\\User Assistance\\UAConfig.xml";
            XmlDocument doc = new XmlDocument();
            if (File.Exists(UAConfigFile))
            {
                if ((File.GetAttributes(UAConfigFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    EventLogger.WriteMessage("Sage", "UAConfig.xml cannot be updated because the file is read-only.", MessageType.Warning);
                    return;
                }
                doc.Load(UAConfigFile); 
            }
            else return;

            XmlNode nodeApplicationNameForSearch = doc.SelectSingleNode(ROOT_NODE);
            foreach (XmlNode node in nodeApplicationNameForSearch.ChildNodes)
            {
                XmlNode vs = node.SelectSingleNode(QUICKSEARCH);
                // Walks from the first QuickSearch node through all of its following siblings,
                // whatever their names. Siblings without an attribute collection, such as text
                // nodes, are skipped.
                for (XmlNode nVS = vs; nVS != null; nVS = nVS.NextSibling)
                {
                    XmlAttributeCollection viewSetting = nVS.Attributes;
                    if (viewSetting != null)
                    {   
                        XmlNode namedItem = viewSetting.GetNamedItem(APPNAME, "");
                        namedItem.Value = _assistSourceCombo.TextBoxValue;
                    }
                }
                // The document is saved once for each child of the root element, after that
                // child's nodes have been updated.
                doc.Save(UAConfigFile); 
            }
        }

		/// <summary>
		/// Saves the task-bar state under the current configuration's file name, unregisters the
		/// handlers and stores the assistance source. If this driver started an assistance process
		/// that is still running, its main window is asked to close.
		/// </summary>
		public void Close()
		{
            _appshell.TaskBar.SaveState(Path.GetFileName(_desktopConfigProvider.CurrentConfigFile));
			UnRegisterMessageHandlers();
            SavePaneConfigInfo();             
			if (processId != 0)
			{
				// AssistancePaneExist also shows and raises the assistance window as a side
				// effect.
				if (AssistancePaneExist())
				{
					Process p = Process.GetProcessById(processId);
					if (!p.HasExited)
					{
						p.CloseMainWindow();
						processId = 0;
					}
				}
			}
		}
		#endregion

		#region Error Message Support
		private string ApplicationName
		{
			// Used as the caption of every message box this driver shows.
			get { return (string)_appshell.ApplicationInfo.GetPropertyValue("Name"); }
		}

		private void LogError(string errorMessage)
		{
			EventLogger.WriteMessage(GetType().Name, errorMessage, MessageType.Error);
		}

		private void DisplayError(string errorMessage)
		{
			MessageBox.Show(errorMessage, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Writes the message to the event log under this class's name, then shows it to the user.
		/// </summary>
		private void LogAndDisplayError(string errorMessage)
		{
			LogError(errorMessage);
			DisplayError(errorMessage);
		}
		#endregion

		#region AppShell Public Interface Access
		private IMenuElementFactory MenuElementFactory
		{
			// The main menu object also acts as the factory for new menu items.
			get { return (IMenuElementFactory)MainMenu;}
		}

		private IMainMenu MainMenu
		{
			get 
			{ 
				return _appshell.MainMenu;
			}
		}
		#endregion

		#region Active Task Functionality
		/// <summary>
		/// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
		/// builds.
		/// </summary>
		[Conditional("DEBUG")] 
		private void KillRogueProcesses() 
		{ 
			ArrayList arProcesses = new ArrayList();

			IActiveTaskRegistryProvider provider = (IActiveTaskRegistryProvider)_appshell;
			foreach (ITaskInstance instance in provider.ActiveTaskRegistry.RunningTaskInstances())
			{
				Process p = Process.GetProcessById(instance.ProcessId);
				p.Refresh();
				try
				{
					if (!p.HasExited && p.MainWindowHandle == IntPtr.Zero)
					{
                    
					}
				}

				catch (InvalidOperationException)
				{
				}
			}
		}

		/// <summary>
		/// Any registered active task blocks a close.
		/// </summary>
		private bool AreDesktopTasksActive()
		{
			IActiveTaskRegistryProvider provider = (IActiveTaskRegistryProvider)_appshell;
			return provider.ActiveTaskRegistry.Count > 0;
		}

		/// <summary>
		/// Lists each running task's long name on its own tab-indented line and inserts the list
		/// into the warning text.
		/// </summary>
		private string BuildActiveTaskErrorMessage()
		{
			StringBuilder sbTaskList = new StringBuilder();
			IActiveTaskRegistryProvider provider = (IActiveTaskRegistryProvider)_appshell;
			ITask[] arrayTasks = provider.ActiveTaskRegistry.RunningTasks;

			foreach (ITask item in arrayTasks)
			{
				sbTaskList.AppendFormat("\t{0}\n", item.LongName);
			}
	
			return string.Format(Strings.PleaseShutDownTheFollowingActiveTasksFormat, sbTaskList.ToString());
		}
		/// <summary>
		/// Acts only on the first running instance. CanClose calls it after the registry has
		/// reported at least one active task. A minimized window is restored before it is raised.
		/// </summary>
		private void BringActiveTaskToTop()
		{
			IActiveTaskRegistryProvider provider = (IActiveTaskRegistryProvider)_appshell;
			ITaskInstance instance = provider.ActiveTaskRegistry.RunningTaskInstances()[0];
			Process p = Process.GetProcessById(instance.ProcessId);
			if (!p.HasExited)
			{
				IntPtr handle = IntPtr.Zero;

				try
				{
					// Check to see if the MainWindowHandle is available (already initialized)
					handle = p.MainWindowHandle;
				}
				catch (InvalidOperationException)
				{
					// ignore the exception, we have to use the handle that was passed back in when the task was launched
					handle = instance.WindowHandle;
				}
				// A zero handle means the window is not available, so nothing is raised.
				if (handle != IntPtr.Zero)
				{
					Win32Window win = new Win32Window(handle);
					if (win.Minimized)
					{
						win.ShowWindow(Win32Const.SW_RESTORE);
					}
					win.BringWindowToTop();
				}
			}
		}
		#endregion

		#region Initialize Desktop

		/// <summary>
		/// Loads six embedded icons and records their image list indexes for the menus and toolbar.
		/// A failure is logged and shown, then rethrown to Initialize.
		/// </summary>
		private void AddIconsToShell()
		{
			try
			{
				_newIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.NewDesktop.ico", "NewDesktop");
				_openIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.Open.ico", "OpenDesktop");
				_saveIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.Save.ico", "SaveDesktop");
				_homePageIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.HomePage.ico", "HomePage");
				_assistPaneIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.Help.ico", "AssistPane");
				_goButtonIconIndex = AddIconToShell("Sage.ApplicationServices.UI.Desktop.Res.Go.ico", "GoBtn");
			} 
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorInitializingDesktopIconsFormat, ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// Loads the icon from this assembly's embedded resource with the given full name and
		/// registers it under the logical name. Other code, such as the View menu, can look it up
		/// later with IndexOfIcon.
		/// </summary>
		private int AddIconToShell(string iconResource, string logicalName)
		{
			Icon icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream(iconResource));
			return _appshell.ImageManager.AddIconToImageList(logicalName, icon.Handle);
		}

		/// <summary>
		/// A Form shell gets the full multi-size icon. Any other shell is given only the handle of
		/// a 16 by 16 version.
		/// </summary>
		private void AddApplicationIcon()
		{
			if (_appshell is System.Windows.Forms.Form)
			{
				Icon icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Sage.ApplicationServices.UI.Desktop.Res.Desktop.ico"));
				((Form)_appshell).Icon = icon;
				Application.DoEvents();
			}
			else
			{
				Icon icon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("Sage.ApplicationServices.UI.Desktop.Res.Desktop.ico"), 16, 16);
				_appshell.ApplicationIcon = icon.Handle;
			}
		}

		/// <summary>
		/// Runs the menu builders in order: rename the top-level catalog menu, extend File and
		/// View, insert Tools as the fifth top-level menu and append Help last. Errors are logged,
		/// shown and rethrown.
		/// </summary>
		private void AddDesktopMenus()
		{
			try
			{
				UpdateTopLevelMenu();
				BuildFileMenu();
				BuildViewMenu();
				BuildToolsMenu();

				BuildHelpMenu();
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredInitializingApplicationMenusFormat, ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// The catalog menu is found by its fixed id and renamed with the Tasks text.
		/// </summary>
		private void UpdateTopLevelMenu()
		{
			IMainMenu mainMenu = _appshell.MainMenu;

			if (mainMenu != null)
			{
				// change name of hard coded relative name for Catalog
				IParentMenuItem catalogMenu = (IParentMenuItem)mainMenu.GetMenuItem("SHELL_CATALOG_MENU_ID");
				catalogMenu.Text = Strings.TasksItem;
			}
		}

		/// <summary>
		/// Inserts New, Open, Save and Save As at positions 0 to 3 and a separator at 4, ahead of
		/// the shell's own File items. Each item's message id matches a handler registered in
		/// InitializeMessageHandlers, and Save As reuses the Save icon.
		/// </summary>
		private void BuildFileMenu()
		{
			IParentMenuItem fileMenu = (IParentMenuItem)_appshell.MainMenu.GetMenuItem(FILE_MENU);
			fileMenu.PopupMessageId = FILE_MENU_POPUP;

			IMenuItem newMenuItem = ((IMenuElementFactory)_appshell.MainMenu).CreateMenuItem(Strings.NewConfigurationItem, "NEW_DESKTOP_MENU", _id, "NEW_DESKTOP_MENU");
			newMenuItem.ImageIndex = _newIconIndex;
			fileMenu.insertAt(newMenuItem, 0);

			IMenuItem openMenuItem = ((IMenuElementFactory)_appshell.MainMenu).CreateMenuItem(Strings.OpenConfigurationItem, "OPEN_DESKTOP_MENU", _id, "OPEN_DESKTOP_MENU");
			openMenuItem.ImageIndex = _openIconIndex;
			fileMenu.insertAt(openMenuItem, 1);

			IMenuItem saveMenuItem = ((IMenuElementFactory)_appshell.MainMenu).CreateMenuItem(Strings.SaveConfigurationItem, "SAVE_DESKTOP_MENU", _id, "SAVE_DESKTOP_MENU");
			saveMenuItem.ImageIndex = _saveIconIndex;
			fileMenu.insertAt(saveMenuItem, 2);

			IMenuItem saveAsMenuItem = ((IMenuElementFactory)_appshell.MainMenu).CreateMenuItem(Strings.SaveConfigurationAsItem, "SAVE_DESKTOP_AS_MENU", _id, "SAVE_DESKTOP_AS_MENU");
			saveAsMenuItem.ImageIndex = _saveIconIndex;
			fileMenu.insertAt(saveAsMenuItem, 3);

			fileMenu.insertAt(((IMenuElementFactory)_appshell.MainMenu).CreateSeparator(_id), 4);
		}

		/// <summary>
		/// Makes the toolbar list visible and renames the catalog item. It inserts Home Page at
		/// index 4 and Assistance Pane at index 5; ViewMenuPopupHandler flips the check mark of the
		/// item at index 4.
		/// </summary>
		private void BuildViewMenu()
		{
			IMainMenu mainMenu = _appshell.MainMenu;

			IParentMenuItem viewMenu = (IParentMenuItem)mainMenu.GetMenuItem("VIEW_MENU");
			viewMenu.PopupMessageId = "VIEW_MENU_POPUP";

			IMenuToolbarList viewTBMenu = (IMenuToolbarList)_appshell.MainMenu.GetMenuItem("TOOLBAR_VIEW_MENU");
			viewTBMenu.Visible = true;


			IMenuItem viewCatalogMenu = (IMenuItem)_appshell.MainMenu.GetMenuItem("VIEW_CATALOG_MENU");
			viewCatalogMenu.Text = Strings.TasksItem;
			
			IMenuItem startPageMenuItem = ((IMenuElementFactory)mainMenu).CreateMenuItem(Strings.HomePageItem, "SHOW_HOME_PAGE", _id, "SHOW_HOME_PAGE_MENU");
			startPageMenuItem.ImageIndex = _appshell.ImageManager.IndexOfIcon("HomePage");
			viewMenu.insertAt(startPageMenuItem, 4);

			IMenuItem assistPaneMenuItem = ((IMenuElementFactory)mainMenu).CreateMenuItem("&Assistance Pane", "ASSIST_PANE_MENU", _id, "SHOW_ASSIST_PANE_MENU");
			assistPaneMenuItem.ImageIndex = _appshell.ImageManager.IndexOfIcon("AssistPane");
			viewMenu.insertAt(assistPaneMenuItem, 5);
		}

		/// <summary>
		/// The Tools menu goes in as the fifth top-level menu, at index 4, and holds only the
		/// Options item, which opens DesktopSettingsForm.
		/// </summary>
		private void BuildToolsMenu()
		{
			IParentMenuItem toolsMenu = MenuElementFactory.CreateParentMenuItem(Strings.ToolsItem, _id, "TOOLS_MENU");
			_appshell.MainMenu.insertAt(toolsMenu, 4);
			toolsMenu.PopupMessageId = TOOLS_MENU_POPUP;

			IMenuItem optionsMenuItem = MenuElementFactory.CreateMenuItem(Strings.OptionsItem, "DESKTOP_SETTINGS_MENU", _id, "DESKTOP_SETTINGS_MENU");
			toolsMenu.Append(optionsMenuItem);
		}

		/// <summary>
		/// Selects the stored AppName in the assistance-source combo, but only when the name is one
		/// of the combo's choices. When several nodes match, the last one wins. A missing file is
		/// ignored, and any exception, including a missing AppName, silently ends the scan, so the
		/// combo keeps its current value.
		/// </summary>
		private void SetAppNameFromConfigFile()
		{
			try
			{
                string UAConfigFile = LibraryManager.SharedConfigLocation + "\\Common Desktop\\Version 2.0\\User Assistance\\UAConfig.xml";
				XmlDocument doc = new XmlDocument();
				if (File.Exists(UAConfigFile))
				{
					doc.Load(UAConfigFile);
				}
				else return;

				XmlNode nodeApplicationNameForSearch = doc.SelectSingleNode(ROOT_NODE);
				foreach (XmlNode node in nodeApplicationNameForSearch.ChildNodes)
				{
					XmlNode vs = node.SelectSingleNode(QUICKSEARCH);
					for (XmlNode nVS = vs; nVS != null; nVS = nVS.NextSibling)
					{
						XmlAttributeCollection viewSetting = nVS.Attributes;
						if (viewSetting != null)
						{   
							string appName =  XmlHelper.GetRequiredAttribute(nVS, APPNAME);
							// _applicationHelpMap is set to null at the end of AddDesktopToolBar,
							// which runs before this method during Initialize, so the combo's
							// choices, which hold the map's names, are asked instead.
							if (_assistSourceCombo != null)
							{
								if (_assistSourceCombo.ChoiceList.Contains(appName))
								{
									_assistSourceCombo.TextBoxValue = appName;
								}
							}
						}
					}
				}
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Help is appended as the last top-level menu. The Applications submenu and its separator
		/// are added only when at least one Help extension is registered, and the submenu's items
		/// are created later by ApplicationMenuHandler when it first opens. Live chat and About are
		/// always added.
		/// </summary>
		private void BuildHelpMenu()
		{
			IParentMenuItem helpMenu = MenuElementFactory.CreateParentMenuItem(Strings.HelpItem, _id, "HELP_MENU");
			_appshell.MainMenu.Append(helpMenu);

			IMenuItem helpMenuItem = MenuElementFactory.CreateMenuItem(Strings.HelpTopicsItem, "DESKTOP_HELP_TOPICS_MENU", _id, "DESKTOP_HELP_TOPICS_MENU");
			helpMenu.Append(helpMenuItem);

			// Get Help Extensions
			IExtensionSet[] extensions = DesktopRegistrar.GetRegistrar("Help").GetRegisteredExtensions();
			if (extensions.Length > 0)
			{
				IParentMenuItem applicationsMenuItem = MenuElementFactory.CreateParentMenuItem(Strings.ApplicationHelpItem, _id, "APPLICATIONS_MENU");
				applicationsMenuItem.PopupMessageId = "APPLICATION_MENU_POPUP"; 
				helpMenu.Append(applicationsMenuItem);

				helpMenu.Append(MenuElementFactory.CreateSeparator(_id));
			}
			IMenuItem liveChatMenuItem = MenuElementFactory.CreateMenuItem(Strings.LiveChat, "LIVE_CHAT_MENU", _id, "LIVE_CHAT_MENU");
			helpMenu.Append(liveChatMenuItem);
			IMenuItem aboutMenuItem = MenuElementFactory.CreateMenuItem(Strings.AboutItem, "SHOW_ABOUT_DESKTOP_DLG", _id, "ABOUT_DESKTOP_MENU");
			helpMenu.Append(aboutMenuItem);
		}

		/// <summary>
		/// Builds the toolbar from left to right: New, Open, Save, separator, the two show/hide
		/// toggles, separator, Home Page, separator, Assistance Pane, separator, the quick-search
		/// combo, the assistance-source combo and Go. Errors are logged, shown and rethrown.
		/// </summary>
		private void AddDesktopToolBar()
		{
			try
			{
				int catalogIconIndex = _appshell.ImageManager.IndexOfIcon("Catalog");
				int taskBarIconIndex = _appshell.ImageManager.IndexOfIcon("TaskBar");

				IToolBar desktopToolBar = _appshell.ToolBar;
				IToolBarButton tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(_newIconIndex, Strings.NewConfiguration, "NEW_DESKTOP_MENU", _id, "NEW_DESKTOP_MENU");
				desktopToolBar.Append(tbButton);
               
				tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(_openIconIndex, Strings.OpenConfiguration, "OPEN_DESKTOP_MENU", _id, "OPEN_DESKTOP_MENU");
				desktopToolBar.Append(tbButton);
               
				tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(_saveIconIndex, Strings.SaveConfiguration, "SAVE_DESKTOP_MENU", _id, "SAVE_DESKTOP_MENU");
				desktopToolBar.Append(tbButton);
               
				IToolBarItem tbSeparator = ((IToolBarItemFactory)desktopToolBar).CreateSeparator(_id);
				desktopToolBar.Append(tbSeparator);
               
				// The toggle and Home Page buttons get a fresh GUID as their item id on each run,
				// so those ids are not stable between sessions.
				tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(taskBarIconIndex, Strings.ShowHideMyTasks, 
					"TOGGLE_FAVORITES_MENU", _id, System.Guid.NewGuid().ToString());
				desktopToolBar.Append(tbButton);

				tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(catalogIconIndex, Strings.ShowHideTasks, 
					"TOGGLE_CATALOG_MENU", _id, System.Guid.NewGuid().ToString());
				desktopToolBar.Append(tbButton);

				tbSeparator = ((IToolBarItemFactory)desktopToolBar).CreateSeparator(_id);
				desktopToolBar.Append(tbSeparator);

				tbButton = ((IToolBarItemFactory)desktopToolBar).CreateButton(_appshell.ImageManager.IndexOfIcon("HomePage"), Strings.DisplayRefreshHomePage, 
                    "SHOW_HOME_PAGE", _id, System.Guid.NewGuid().ToString());
				desktopToolBar.Append(tbButton);

				tbSeparator = ((IToolBarItemFactory)desktopToolBar).CreateSeparator(_id);
				desktopToolBar.Append(tbSeparator);

				IToolBarItemFactory factory = (IToolBarItemFactory)desktopToolBar;
                
                tbButton = factory.CreateButton(_assistPaneIconIndex, Strings.AssistancePane, 
                    "ASSIST_PANE_MENU", _id, "ASSIST_PANE_TOOLBAR_BUTTON");
				desktopToolBar.Append(tbButton);

				// The combo is created here, but it is appended after the following separator, so
				// the separator sits to its left.
				_quickSearchCombo = factory.CreateCombo(_assistPaneIconIndex, Strings.QuickSearch, 
                    "QUICK_SEARCH_MENU", _id, "QUICK_SEARCH_TOOLBAR_COMBO");
				tbSeparator = ((IToolBarItemFactory)desktopToolBar).CreateSeparator(_id);
				desktopToolBar.Append(tbSeparator);
				_quickSearchCombo.Editable = true;
			    
				// The prompt text doubles as a placeholder. DoQuickSearch treats a box holding
				// exactly this text as empty.
				_quickSearchCombo.TextBoxValue = Strings.QuickSearchText;
				_quickSearchCombo.Width = 150;
				_quickSearchCombo.PersistTextBoxValue = true;
				((IToolBarButton)_quickSearchCombo).Text = Strings.QuickSearch;
				desktopToolBar.Append(_quickSearchCombo);

				_assistSourceCombo = factory.CreateCombo(_assistPaneIconIndex, Strings.AssistanceSource, 
                    "ASSIST_SOURCE_MENU", _id, "ASSIST_SOURCE_TOOLBAR_COMBO");
				_assistSourceCombo.Width = 150;
				_assistSourceCombo.Editable = false;
				((IToolBarButton)_assistSourceCombo).Text = Strings.AssistanceSource;

				// Each registered Help extension adds its helpMap.xml entries, and a display name
				// already present keeps its first file. The SortedList keeps the keys in order, so
				// entries named Payroll and Accounts appear in the combo as Accounts, Payroll.
				_applicationHelpMap = new SortedList();
				foreach (IExtensionSet extensions in DesktopRegistrar.GetRegistrar("Help").GetRegisteredExtensions())
				{                    
					LoadHelpMap(PathRegistrar.ResolveUrl(extensions.Path));
				}
				string key = string.Empty;

				for (int i = 0; i <= _applicationHelpMap.Count - 1; i++)
				{
					key = _applicationHelpMap.GetKey(i).ToString();
					_assistSourceCombo.Add(key);
				}
                
				desktopToolBar.Append(_assistSourceCombo);

				IToolBarButton button = factory.CreateButton(_goButtonIconIndex, Strings.GoText, 
					"GO_TOOLBAR_BTN", _id, "GO_TOOLBAR_BTN");
				button.Text = Strings.GoText;
				button.ToolTip = Strings.GoText;
				desktopToolBar.Append(button);

				// The map is cleared so that the first opening of the Applications submenu runs
				// ApplicationMenuHandler, which rebuilds the map and adds the menu items.
				_applicationHelpMap = null;
				desktopToolBar.Activate();

			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredInitializingApplicationToolbarFormat, ex.Message));
				throw ex;
			}

		}
		#endregion

		#region Menu Handlers

		private void CloseApplication()
		{
			// Asks the shell to exit through its own message rather than closing the form
			// directly.
			SendMessage(tsAppShellMessages.EXIT_APPLICATION, null);
		}

		/// <summary>
		/// Sends synchronously and parses the reply. Each error in the reply is logged; none is
		/// thrown or shown.
		/// </summary>
		private void SendMessage(string messageID, object attachment)
		{
			IMessageTypeDescriptor descriptor = new MessageTypeDescriptor(messageID);
			string response = _appshell.LocalMessageBoard.SendMessage(descriptor.Xml, attachment);
			MessageResponseCollection responses = new MessageResponseCollection(response);
			if (responses.ErrorCount > 0)
			{
				foreach (ErrorResponse item in responses.Errors)
				{
					LogError(string.Format(Strings.ErrorOccurredSendingMessageFormat, item.Message));
				}
			}
		}

		/// <summary>
		/// Posts asynchronously with this object as the reply target, so errors come back through
		/// the MessageResponse setter, which throws them.
		/// </summary>
		private void PostMessage(string messageID, object attachment)
		{
			IMessageTypeDescriptor descriptor = new MessageTypeDescriptor(messageID);
			_appshell.LocalMessageBoard.PostMessage(descriptor.Xml, attachment, this);
		}
		#endregion

		#region Initialization 
		/// <summary>
		/// Task-bar events are hooked before the configuration is loaded. The flag is then cleared,
		/// so changes made by loading itself do not count as user edits. A file is loaded only when
		/// the provider reports that one exists.
		/// </summary>
		private void LoadInitialDesktopConfiguration()
		{
			// Register with statechange events
			RegisterForTaskBarEvents();
			_desktopConfigProvider.LoadConfigByPrecedence();
			_userModifiedTasks = false;

			if (_desktopConfigProvider.DoesConfigExist)
			{
				LoadDesktop(_desktopConfigProvider.CurrentConfigFile);
			}
		}

		private void RegisterForTaskBarEvents()
		{
			_appshell.TaskBar.TaskBarModified += new EventHandler(OnTaskbarModified);
		}
		#endregion

		#region Message Support
		/// <summary>
		/// Binds each message id to a handler given by its method name as a string, so each string
		/// must match a method of this class. The WithReturn registrations bind handlers that
		/// return a reply XML string. Errors are logged, shown and rethrown to Initialize.
		/// </summary>
		private void InitializeMessageHandlers()
		{
			try
			{
				_messageTargetDispatcher = new MessageTargetDispatcher(_appshell.LocalMessageBoard);
				_messageTargetDispatcher.RegisterMessageTargetDelegate("NEW_DESKTOP_MENU", this, "NewDesktopMessageHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("OPEN_DESKTOP_MENU", this, "OpenDesktopMessageHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("SAVE_DESKTOP_MENU", this, "SaveDesktopHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("SAVE_DESKTOP_AS_MENU", this, "SaveDesktopAsHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("DESKTOP_SETTINGS_MENU", this, "DesktopSettingHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("DESKTOP_HELP_TOPICS_MENU", this, "HelpTopicsHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("APPLICATION_MENU_POPUP", this, "ApplicationMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("SAGE_ON_THE_WEB_MENU_POPUP", this, "SageOnTheWebMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("SHOW_ABOUT_DESKTOP_DLG", this, "ShowAboutHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("APPLICATION_HELP_MENU", this, "ApplicationHelpHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("LIVE_CHAT_MENU", this, "LiveChatHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("SHOW_HOME_PAGE", this, "ShowHomePageHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("ON_WEB_MENU_SELECT", this, "OnWebMenuSelect");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("ON_BEFORE_EXPAND_WEB_FOLDER_MENU", this, "OnBeforeExpandWebFolderMenu");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("ASSIST_PANE_MENU", this, "AssistPaneMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("QUICK_SEARCH_MENU", this, "QuickSearchMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("ASSIST_SOURCE_MENU", this, "AssistSourceMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("VIEW_MENU_POPUP", this, "ViewMenuPopupHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate("GO_TOOLBAR_BTN", this, "GoButtonMenuHandler");
				_messageTargetDispatcher.RegisterMessageTargetDelegate(tsAppShellMessages.APP_DRIVERS_INITIALIZATION_COMPLETE, this, "OnAppDriverInitComplete"); 
				_messageTargetDispatcher.RegisterMessageTargetWithReturnDelegate("ResolveProviderKey", this, "GetTaskProviderFolder");
				_messageTargetDispatcher.RegisterMessageTargetWithReturnDelegate(tsAppShellMessages.SHOW_HELP, this, "OnAssistancePaneRequestHandler");
				// No handlers are registered on the broadcast dispatcher here; it is created so
				// that UnRegisterMessageHandlers can clear it.
				_globalMessageTargetDispatcher = new MessageTargetDispatcher(_appshell.BroadcastMessageBoard);
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredInitializingDesktopMessageHandlersFormat, ex.Message));
				throw ex;
			}
		}

		/// <summary>
		/// Acts only on a descriptor whose message id is SHOW_HELP. With a file name it starts the
		/// assistance process or, if that process is running, sends it a LOAD_HELP message; without
		/// one it asks the user to choose a help source. A success reply is always returned.
		/// </summary>
		private string OnAssistancePaneRequestHandler(string xmlTypeDescriptor, object attachment)
		{
			string fileName = string.Empty;                       
			string helpTopicID = string.Empty;
			SuccessResponse response = new SuccessResponse();            
			IMessageTypeDescriptorReader descriptor = new MessageTypeDescriptorReader(xmlTypeDescriptor);
			System.IO.StringReader stringReader =  new System.IO.StringReader(xmlTypeDescriptor);
			System.Xml.XmlTextReader reader = new XmlTextReader(stringReader);
			if (descriptor.MessageId == "SHOW_HELP") 
			{
				// The first attribute of a Params element is taken as the file name and the next
				// one, if any, as the help topic ID. Attribute order matters, not attribute names.
				// When several Params elements appear, the last one wins.
				while(reader.Read())
				{
					if (reader.Name.Equals("Params"))
					{   
						if (reader.MoveToFirstAttribute())
						{
							fileName = reader.Value;
							helpTopicID = reader.MoveToNextAttribute() ? reader.Value : string.Empty;
						}
					}
				} 
				if (AssistancePaneExist() == false) 
				{
					if (fileName.Length >0)
					{
						LaunchAssistancePane(fileName, helpTopicID, false, null);
					}
					else
					{
						MessageBox.Show(Strings.PleaseSelectHelpSource);
					}
				}
				else
				{
					if (fileName.Length >0)
					{
						SendAssistPaneMessage(fileName, helpTopicID);
					}
					else
					{
						MessageBox.Show(Strings.PleaseSelectHelpSource);
					}
				}        
			}
			return response.Xml;
		}

		/// <summary>
		/// Runs once all drivers are initialized: the configuration is loaded first, and only then
		/// are the task bar and catalog loads announced, so those listeners see the loaded desktop.
		/// </summary>
		private void OnAppDriverInitComplete(string message, object attachment)
		{
			LoadInitialDesktopConfiguration();
			SendMessage("MyTasksInitialized", null);
			SendMessage(tsAppShellMessages.LOAD_CATALOG, null);
		}

		/// <summary>
		/// Offers to save unsaved changes, and Cancel aborts. It then saves the current task-bar
		/// state and shows the new-configuration dialog. On OK the task bar is cleared and the file
		/// the provider now reports as current is loaded; if the user setting asks for it, the
		/// startup task is run in place of any matching content window.
		/// </summary>
		private void NewDesktopMessageHandler(string message, object attachment)
		{
			try
			{
				if (_userModifiedTasks)
				{
					DialogResult result = MessageBox.Show("Save configuration changes?",
						ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

					if (result == DialogResult.Cancel)
					{
						return;
					}
					else if (result == DialogResult.Yes)
					{
						SaveCurrentDesktop();
					}
				}

				// Save Current Taskbar Items State
                _appshell.TaskBar.SaveState(Path.GetFileName(_desktopConfigProvider.CurrentConfigFile));

				NewTemplateForm newTemplateForm = new NewTemplateForm(_appshell, _appshell.Theme, _desktopConfigProvider);
				if (newTemplateForm.ShowDialog(_appshell) == DialogResult.OK)
				{
					_appshell.TaskBar.Clear();
					LoadDesktop(_desktopConfigProvider.CurrentConfigFile);
					if (DesktopUserSettings.ExecuteHomePageOnConfigurationLoad)
					{
						DesktopConfigProvider.CloseMatchingContentWindow(this._appshell);
						_appshell.TaskBar.ExecuteStartupTask();
					}
				}
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format("An error occurred while selecting a new Desktop configuration. Details: {0}", ex.Message));
			}
		}
		#endregion

		#region Launch Requested Applications

		/// <summary>
		/// Returns true when a process with the assistance executable's name is running and a
		/// process id is recorded. In that case it also shows and raises the recorded process's
		/// main window, so calling it brings an open pane forward.
		/// </summary>
		private bool AssistancePaneExist()
		{
			bool bFound = false;
			sMachineName = Environment.MachineName;
			Process[] processes = Process.GetProcesses(sMachineName);
			foreach (Process p in processes)
			{
				if (p.ProcessName.Equals("Sage.LS1.UserAssistance") && processId != 0)
				{
					bFound = true;

					Process currentP = Process.GetProcessById(processId);
					ShowWindow(currentP.MainWindowHandle, 1);
					BringWindowToTop(currentP.MainWindowHandle);
					break;
				}
			}
			return bFound;
		}
		/// <summary>
		/// Opens the desktop help file for the current language, found under the shared folder in a
		/// subfolder named by LangId; for a LangId of 1033 the folder is 1033. If a pane is already
		/// running, it is only brought forward.
		/// </summary>
		private void AssistPaneMenuHandler(string messageDesciptor, object attachment)
		{                  
			string fileName =  Path.Combine(PathRegistrar.ResolveUrl("tspath://shared"), string.Concat(ConfigLocator.LangId, @"\SageDesktop.chm"));
			if (AssistancePaneExist()== false)
			{                    
				LaunchAssistancePane(fileName, null, false, null);
			}                
		}

		/// <summary>
		/// Adds a new term to the combo's list. Then, if the pane is not running, it starts the
		/// pane with the chosen source and the term; if it is running, the search is sent to it as
		/// a message. An empty box, the placeholder or a missing source produces a message box
		/// instead.
		/// </summary>
		private void DoQuickSearch()
		{
			string search = _quickSearchCombo.TextBoxValue;
			// Each searched term is added to the combo's choice list once; an empty box or the
			// placeholder prompt is not a term.
			if (search.Length > 0 && !search.Equals(Strings.QuickSearchText) && !_quickSearchCombo.ChoiceList.Contains(search))
			{
				_quickSearchCombo.Add(search);
			}
			if (AssistancePaneExist() == false)
			{
				if (_quickSearchCombo.TextBoxValue.Length == 0 || search.Equals(Strings.QuickSearchText))
				{
					MessageBox.Show("Please type a keyword to search!");
				}
				else
				{
					if (_assistSourceCombo.TextBoxValue.Length > 0)
					{
						LaunchAssistancePane(_assistSourceCombo.TextBoxValue, null, true, search);
					}
					else
					{
						//lets user know resulting message you will see when you use "GO" if you haven't selected any file to search under
						MessageBox.Show(Strings.PleaseSelectHelpSource, Strings.ApplicationTitle,  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
			else
			{
				if (_quickSearchCombo.TextBoxValue.Length == 0 || search.Equals(Strings.QuickSearchText))
				{
					MessageBox.Show("Please type a keyword to search!");
				}
				else
				{
					if (_assistSourceCombo.TextBoxValue.Length > 0)
					{
						QuickSearchSendMessage(_assistSourceCombo.TextBoxValue, search);
					}
					else
					{
						//lets user know resulting message you will see when you use "GO" if you haven't selected any file to search under
						MessageBox.Show(Strings.PleaseSelectHelpSource,  Strings.ApplicationTitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				}
			}
		}

		/// <summary>
		/// The quick-search combo's message and the Go button both run the same search.
		/// </summary>
		private void QuickSearchMenuHandler(string messageDescriptor, object attachment)
		{                
			DoQuickSearch();
		}

		/// <summary>
		/// The values are escaped for the single-quoted attributes, so a search for O'Brien is sent
		/// as O&amp;apos;Brien.
		/// </summary>
		private void QuickSearchSendMessage(string sAppName, string sSearchKeyWord)
		{
			IMessageTypeDescriptor descriptor = new MessageTypeDescriptor(tsAppShellMessages.SHOW_SEARCH_RESULTS);
			descriptor.ExtendedXml = string.Format(@"<Params AppName='{0}' SearchText='{1}' />", System.Security.SecurityElement.Escape(sAppName), System.Security.SecurityElement.Escape(sSearchKeyWord));
			_appshell.LocalMessageBoard.SendMessage(descriptor.Xml, null);
		}

		private void AssistSourceMenuHandler(string messageDescriptor, object attachment)
		{
			// not documented, this msg is apparently used as a non-functional placeholder.
			string selection = _assistSourceCombo.TextBoxValue;
		}

		/// <summary>
		/// Raised because EnableRaisingEvents is set before the process starts. Resetting the id
		/// makes the next help request start a new pane.
		/// </summary>
		private void assistPaneExited(object sender, EventArgs args)
		{                    
            processId = 0;
		}

		/// <summary>
		/// Starts the assistance executable from the shared folder. Each argument is quoted: the
		/// shell ID, the file, then the search text for a quick search or the help topic id
		/// otherwise. Double quotes inside the search text are escaped with a backslash, so a term
		/// written ab"c is passed as ab\"c.
		/// </summary>
		private void LaunchAssistancePane(string sFileName, string sHelpTopicId, bool bQuickSearch, string sSearchText)        
		{           
            Process p = new Process();            
            p.EnableRaisingEvents = true;
            p.Exited += assistPaneExited;

			string exePath = Path.Combine(PathRegistrar.ResolveUrl("tspath://shared"), "Sage.LS1.UserAssistance.exe");
			ProcessStartInfo startInfo = new ProcessStartInfo(exePath);
                                               
			string argList = "" ;
			if (bQuickSearch)
			{
				string searchText = (sSearchText ?? string.Empty).Replace("\"", "\\\"");
				argList += " \"" + _appshell.ID + "\"" + "  \"" + sFileName + "\"" + "  \"" + searchText + "\" "  ;
			}
			else
			{
				argList += " \"" + _appshell.ID + "\"" + "  \"" + sFileName + "\"" + "  \"" + sHelpTopicId + "\" " + "\"  \"" + " " ;                    
			}
			startInfo.Arguments = argList;
			p.StartInfo = startInfo;
			// startInfo is the same object just assigned to p.StartInfo, so setting the style here
			// still applies to the start.
			startInfo.WindowStyle = ProcessWindowStyle.Normal;
			p.Start(); 
			// Recorded for AssistancePaneExist and Close.
			processId = p.Id;
		}

		/// <summary>
		/// The attachment is the View menu being opened. Each time it opens, the check mark of the
		/// item at index 4 is flipped.
		/// </summary>
		private void ViewMenuPopupHandler(string messageDescriptor, object attachment)
		{
			IParentMenuItem menuItem = (IParentMenuItem)attachment;
			IMenuItem menu = (IMenuItem)menuItem.Item(4);
			menu.Checked = !menu.Checked;
		}

		private void OpenDesktopMessageHandler(string message, object attachment)
		{
			string exceptionFileName;
			// The first block saves or discards pending changes. A failure there is shown, and the
			// current configuration stays open, so that its changes are not lost.
			try
			{
				if (_userModifiedTasks)
				{
					DialogResult result = MessageBox.Show(Strings.SaveConfigurationChanges, ApplicationName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
					if (result == DialogResult.Cancel)
					{
						return;
					}
					else if (result == DialogResult.Yes)
					{
						// Save current configuration
						SaveCurrentDesktop();
					}
				}
				// Save Current Taskbar Items State
                _appshell.TaskBar.SaveState(Path.GetFileName(_desktopConfigProvider.CurrentConfigFile));
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredSavingConfigurationFormat, ex.Message));
				return;
			}

			// The file name in the invalid-configuration message shown below is always this empty
			// string.
			exceptionFileName = string.Empty;
			try
			{
				OpenFileDialog fileDialog = new OpenFileDialog();
				fileDialog.Title = Strings.SelectDesktopConfiguration;
				fileDialog.Filter = DSK_FILE_FILTER;
				fileDialog.FilterIndex = 1;
				fileDialog.InitialDirectory = _desktopConfigProvider.DesktopConfigsDirectory;

				if (fileDialog.ShowDialog(_appshell) == DialogResult.OK)
				{
					// If loading fails, LoadDesktop reports the error and calls this handler
					// again, so the user is asked for another file until a load succeeds or the
					// dialog is cancelled.
					LoadDesktop(fileDialog.FileName);
					if (DesktopUserSettings.ExecuteHomePageOnConfigurationLoad)
					{
						DesktopConfigProvider.CloseMatchingContentWindow(this._appshell);
						_appshell.TaskBar.ExecuteStartupTask();
					}
				}
				fileDialog.Dispose();
			}
			catch(Exception ex)
			{
				LogError(string.Format(Strings.ErrorOccurredOpeningNewConfigurationFormat, ex.Message));
				DisplayError(string.Format(Strings.InvalidDesktopConfigurationFormat, exceptionFileName));
			}
		}

		/// <summary>
		/// Get the task provider key
		/// </summary>
		public string GetTaskProviderFolder(string message, object attachment)
		{

			// The attachment is a provider key string, and the first registered task info with
			// that key wins. Its path is resolved and returned as the ProviderFolder parameter.
			// With no attachment or no match, a success reply without parameters is returned.
			SuccessResponse response = new SuccessResponse();

			//If no attachment is specified, its probably an invalid condition
			if (attachment != null)
			{
				//Return the folder
				//- Get the actual mapped folder path
				string folderMap = null;
				foreach(ITaskInfoSet taskInfo in DesktopRegistrar.TaskRegistrar.GetRegisteredTaskInfo())
				{
					if (taskInfo.Key == (string) attachment)
					{
						folderMap = PathRegistrar.ResolveUrl(taskInfo.Path);
						break;
					}
				}

				//- Add it to the return param in the response if the provider was found
				if (folderMap != null)
				{
					response.ReturnParams.Add(new ReturnParam("ProviderFolder", folderMap, ""));
				}
			}
			return response.Xml;
		}

		private void DesktopSettingHandler(string message, object attachment)
		{
			try
			{
				// The settings form gets the same shell and config provider, so changes it makes
				// act on the live desktop.
				DesktopSettingsForm settingsForm = new DesktopSettingsForm(_appshell, _desktopConfigProvider);
				settingsForm.ShowDialog(_appshell);
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccuredDisplayingSettingsDialogFormat, ex.Message));
			}
		}

		private void SaveDesktopHandler(string message, object attachment)
		{
			try
			{
				// Errors from saving are logged and shown here instead of reaching the message
				// dispatcher.
				SaveCurrentDesktop();
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccuredSavingConfigurationFormat, ex.Message));
			}
		}

		/// <summary>
		/// Exceptions from either save path propagate to the caller.
		/// </summary>
		private void SaveCurrentDesktop()
		{
			// If there is a configuration file loaded into this
			// Desktop, save it to the current file.  Otherwise,
			// prompt for a new file name.
			if (_desktopConfigProvider.DoesConfigExist)
			{
				SaveDesktop(_desktopConfigProvider.CurrentConfigFile);

			}
			else
			{
				SaveDesktop();
			}
		}

		private void SaveDesktopAsHandler(string message, object attachment)
		{
			try
			{
				// Always uses the provider's save without a file name, even when a configuration
				// file is already open.
				SaveDesktop();
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredSavingConfigurationFormat, ex.Message));
			}
		}

		/// <summary>
		/// Starts from the index file in the resource folder. Each registered Help extension then
		/// overrides that path, so the last extension wins. Open HTML help windows are closed
		/// before the fixed start page is shown. HelpIndexFile rereads the settings file on every
		/// access.
		/// </summary>
		private void HelpTopicsHandler(string message, object attachment)
		{
			try
			{
				string htmlFile = Path.Combine(ConfigLocator.ResourceFolder, HelpIndexFile);

				IExtensionSet[] extensions = DesktopRegistrar.GetRegistrar("Help").GetRegisteredExtensions();
				foreach (IExtensionSet ext in extensions)
				{
					htmlFile = Path.Combine(PathRegistrar.ResolveUrl(ext.Path), HelpIndexFile);
				}

			    HtmlHelpWrapper.CloseAllOpenHtmlHelpFiles(_appshell.WindowHandle);

                _helpProvider.ShowHelpPage((Control)_appshell, htmlFile, "Get_Started_with_Desktop.htm");
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredLaunchingApplicationHelpFormat, ex.Message));
			}
		}

		/// <summary>
		/// Runs each time the Applications submenu opens, but builds the map and the items only
		/// while the map is null, so the items are added once. Each item's id is its display name;
		/// for example, Payroll gets the text Payroll... and the id Payroll, which
		/// ApplicationHelpHandler uses to look up the file.
		/// </summary>
		private void ApplicationMenuHandler(string message, object attachment)
		{
			if (_applicationHelpMap == null)
			{
				_applicationHelpMap = new SortedList();
                
				foreach (IExtensionSet extensions in DesktopRegistrar.GetRegistrar("Help").GetRegisteredExtensions())
				{
					LoadHelpMap(PathRegistrar.ResolveUrl(extensions.Path));
				}

				IParentMenuItem applicationsMenu = (IParentMenuItem)_appshell.MainMenu.GetMenuItem("APPLICATIONS_MENU");
				if (applicationsMenu != null)
				{
					foreach (string appName in _applicationHelpMap.Keys)
					{
						IMenuItem appMenuItem = MenuElementFactory.CreateMenuItem(string.Format("{0}...", appName), "APPLICATION_HELP_MENU", _id, appName);
						applicationsMenu.Append(appMenuItem);
					}
				}
			}
		}

		/// <summary>
		/// Fills the web menu only while it is empty, so it is built on the first opening only. The
		/// source is the catalog folder whose text equals WebMenuName. Subfolders become submenus
		/// that fill themselves when expanded, and tasks become items that carry their catalog
		/// node.
		/// </summary>
		private void SageOnTheWebMenuHandler(string message, object attachment)
		{
			IParentMenuItem webMenu = (IParentMenuItem)_appshell.MainMenu.GetMenuItem("SAGE_ON_THE_WEB_MENU");
			if (webMenu != null && webMenu.Count == 0)
			{
				//Locate the menu folder
				foreach (ICatalogNode cnode in _appshell.Catalog.CatalogNodes)
				{
					if (cnode is ICatalogFolder && string.Compare(cnode.Text, WebMenuName) == 0)
					{
						//Add the menu nodes
						foreach (ICatalogNode catNode in ((ICatalogFolder)cnode).SubNodes)
						{
							// Menus treat a single ampersand as an accelerator marker, so it is
							// doubled to show literally: "Tips & Tricks" becomes "Tips && Tricks".
							string menuText = catNode.Text.Replace("&", "&&");
							
							if (catNode is ICatalogFolder)
							{
								IParentMenuItem parentMenu = MenuElementFactory.CreateParentMenuItem(menuText, _id);

								parentMenu.PopupMessageId = "ON_BEFORE_EXPAND_WEB_FOLDER_MENU";
								parentMenu.ImageIndex = catNode.IconIndex;
								parentMenu.Attachment = catNode;
								webMenu.Append(parentMenu);
							}
							else if (catNode is ICatalogTask)
							{
								IMenuItem menuItem = MenuElementFactory.CreateMenuItem(menuText, "ON_WEB_MENU_SELECT", _id, ((ICatalogTask)catNode).Task.ID);
								menuItem.ImageIndex = catNode.IconIndex;
								menuItem.Attachment = catNode;
								webMenu.Append(menuItem);
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Each folder submenu is cleared and rebuilt every time it expands, from the catalog
		/// folder stored in its Attachment. Nested folders get the same popup message, so each
		/// level fills itself the same way. Errors are only logged.
		/// </summary>
		private void OnBeforeExpandWebFolderMenu(string message, object attachment)
		{
			try
			{
				if (attachment is IParentMenuItem)
				{
					IParentMenuItem parentMenu = (IParentMenuItem)attachment;
					parentMenu.Clear();
					ICatalogFolder folder = (ICatalogFolder)parentMenu.Attachment;

					//Add the menu nodes
					foreach (ICatalogNode catNode in folder.SubNodes)
					{
						string menuText = catNode.Text.Replace("&", "&&");
							
						if (catNode is ICatalogFolder)
						{
							IParentMenuItem subParentMenu = MenuElementFactory.CreateParentMenuItem(menuText, _id);

							subParentMenu.PopupMessageId = "ON_BEFORE_EXPAND_WEB_FOLDER_MENU";
							subParentMenu.ImageIndex = catNode.IconIndex;
							subParentMenu.Attachment = catNode;
							parentMenu.Append(subParentMenu);
						}
						else if (catNode is ICatalogTask)
						{
							IMenuItem menuItem = MenuElementFactory.CreateMenuItem(menuText, "ON_WEB_MENU_SELECT", _id);
							menuItem.ImageIndex = catNode.IconIndex;
							menuItem.Attachment = catNode;
							parentMenu.Append(menuItem);
						}

					}
				}
			}
			catch (Exception ex)
			{
				string error = string.Format(Strings.ErrorOccurredUpdatingTasksMenuFormat, ex.Message);
				LogError(error);
			}
		}

		/// <summary>
		/// Runs the task of the catalog node stored on the clicked item. Errors are only logged.
		/// </summary>
		private void OnWebMenuSelect(string message, object attachment)
		{
			try
			{
				if (attachment is IMenuItem)
				{
					IMenuItem menuItem = (IMenuItem)attachment;
					ICatalogTask taskNode = (ICatalogTask)menuItem.Attachment;
					taskNode.Task.Execute();
				}
			}
			catch (Exception ex)
			{
				string error = string.Format(Strings.ErrorExecutingAWebMenuTaskFormat, ex.Message);
				LogError(error);
			}
		}

		/// <summary>
		/// Reads helpMap.xml from the given folder, whether or not the path ends in a backslash:
		/// both C:\Help and C:\Help\ give C:\Help\helpMap.xml. Each Application element with both
		/// DisplayName and File attributes is added when its file exists beside the map and its
		/// name is not already present, so the first registration of a name wins.
		/// </summary>
		private void LoadHelpMap(string path)
		{
			string fileName = path.EndsWith("\\") ? string.Format("{0}{1}", path, "helpMap.xml") : string.Format("{0}\\{1}", path, "helpMap.xml");
			if (File.Exists(fileName))
			{
				XmlDocument doc = new XmlDocument();
				doc.Load(fileName);
				foreach (XmlNode node in doc.SelectNodes("//Application"))
				{
					if (node.Attributes.GetNamedItem("DisplayName") != null && node.Attributes.GetNamedItem("File") != null)
					{
						string file = string.Format(@"{0}\{1}", path, node.Attributes.GetNamedItem("File").Value);
						if (File.Exists(file) && !_applicationHelpMap.Contains(node.Attributes.GetNamedItem("DisplayName").Value))
						{
							_applicationHelpMap.Add(node.Attributes.GetNamedItem("DisplayName").Value, file);
						}
					}
				}
			}
		}

		private void ApplicationHelpHandler(string message, object attachment)
		{
			IMenuItem item = attachment as IMenuItem;
			if (item != null)
			{
				// The clicked item's id is the display name that ApplicationMenuHandler used as
				// the map key.
				string applicationFile = (string)_applicationHelpMap[item.ID];
				_appshell.LaunchHelp(applicationFile);
			}
		}

		private void LiveChatHandler(string message, object attachment)
		{
			IMenuItem item = attachment as IMenuItem;
			if (item != null)
			{
				// Opens the live chat address in a browser started as a separate process.
				Process.Start("IExplore.Exe", liveChatUrl);
			}
		}

		private void GoButtonMenuHandler(string message, object attachment)
		{
			DoQuickSearch();
		}

		/// <summary>
		/// Without a startup task, the user is told no home page is chosen. Otherwise the first
		/// content window showing that task is closed and a cached report behind it is refreshed,
		/// so running the startup task shows fresh content rather than the old window.
		/// </summary>
		private void ShowHomePageHandler(string message, object attachment)
		{
			try
			{
				if (_appshell.TaskBar.StartupTask == null)
				{
					MessageBox.Show(Strings.NoHomePageSelected, ApplicationName,
						MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					// Close Owned Window if shown
					string taskID = _appshell.TaskBar.StartupTask.ID;

					for (int i = 0; i < _appshell.ContentWindows.Count; i++)
					{
						if (_appshell.ContentWindows.TaskForWindowAt(i).ID == taskID)
						{
							_appshell.ContentWindows.RemoveAt(i);
						    break;
						}
					}

					// Refresh the report if --
					if (((ITaskReference)_appshell.TaskBar.StartupTask).ReferencedTask is IReportCache)
					{
						((IReportCache)((ITaskReference)_appshell.TaskBar.StartupTask).ReferencedTask).Refresh();
					}
					
					_appshell.TaskBar.ExecuteStartupTask();
				}
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredWhileAttemptingToDisplayHomePageFormat, ex.Message));
			}
		}

		private void SendActivateTaskFromProviderMessage(string provider, string taskId)
		{
			// Both arguments must be non-empty before they are put into the TaskInfo element.
			ArgumentValidator.ValidateNonEmptyString(provider, "provider", "Desktop Driver");
			ArgumentValidator.ValidateNonEmptyString(taskId, "taskId", "Desktop Driver");

			IMessageTypeDescriptor descriptor = new MessageTypeDescriptor(tsAppShellMessages.EXECUTE_TASK_FROM_PROVIDER);
			descriptor.ExtendedXml = string.Format(@"<TaskInfo Provider='{0}' TaskID='{1}' />", provider, taskId);
			_appshell.LocalMessageBoard.SendMessage(descriptor.Xml, null);
		}

		private void SendAssistPaneMessage(string sFileName, string sHelpTopicId)
		{
			IMessageTypeDescriptor descriptor = new MessageTypeDescriptor(tsAppShellMessages.LOAD_HELP);
			// The values are escaped, so a quote or angle bracket in either one stays text.
			descriptor.ExtendedXml = string.Format(@"<Params FileName='{0}' HelpTopicId='{1}' />", System.Security.SecurityElement.Escape(sFileName), System.Security.SecurityElement.Escape(sHelpTopicId));
			_appshell.LocalMessageBoard.SendMessage(descriptor.Xml, null);
		}

		private void ShowAboutHandler(string message, object attachment)
		{
			try
			{
				tsCommonDialogs.IGetAboutBoxData aboutBoxData = null;

				// Let's first see if someone wants to provide some additional information
				ReferenceReturnContainer returnContainer = new ReferenceReturnContainer();
				MessageTypeDescriptor sendMessage = new MessageTypeDescriptor("GetAboutBoxData");
				_appshell.LocalMessageBoard.SendMessage(sendMessage.Xml, returnContainer);
                aboutBoxData = (tsCommonDialogs.IGetAboutBoxData)returnContainer.ReferenceValue;

                // If aboutBoxData is null, we need to create it here from config file.
                if (aboutBoxData == null)
                {
                    string sProductName = this.ProductName;
                    tsCommonDialogs.AboutBoxData sd = new tsCommonDialogs.AboutBoxData();
                    sd.DialogTitle = string.Format(Strings.AboutFormat, sProductName);
                    sd.ShowSystemInfoButton = true;

                    // 1st line contains product info
                    string productInfo = string.Format("{0} ({1})", sProductName, ApplicationVersion);
                    sd.AddProductInfoTextLine(productInfo, true, false);

                    // 2nd line contains company info
                    sd.AddProductInfoTextLine(this.CompanyName, true, false);

                    // 3rd line contains copyright info
                    sd.AddProductInfoTextLine(this.Copyright, true, false);

                    sd.AddLicenseInfoTextLine(Strings.ThisProductIsLicensedTo, true, false);
                    sd.AddLicenseInfoTextLine(Environment.UserName, false, true);

                    Bitmap bitmap = new Bitmap(Path.Combine(ConfigLocator.ConfigurationFolder, "AboutBoxEULA.bmp"));
                    sd.hBitmapAboutBoxImage = bitmap.GetHbitmap();

                    aboutBoxData = sd;
                }

                tsCommonDialogs.AboutBox dlg = new tsCommonDialogs.AboutBox();
                dlg.ShowDialog(((Form)_appshell).Handle, aboutBoxData);
			}
			catch (Exception ex)
			{
				LogAndDisplayError(string.Format(Strings.ErrorOccurredWhileAttemptingToDisplayAboutDialogFormat, ex.Message));
			}
		}

		private string ConfigurationFile()
		{
			return Path.Combine(ConfigLocator.ConfigurationFolder, "ApplicationSettings.tmbs");
		}

		/// <summary>
		/// Loads and parses the settings file on every call and returns the value of the first node
		/// the expression selects, or an empty string when none matches.
		/// </summary>
		private string ConfigurationValue(string xpathExpression)
		{
			string result = string.Empty;
			XPathNavigator nav = new XPathDocument(ConfigurationFile()).CreateNavigator();
			XPathNodeIterator iterator = nav.Select(xpathExpression);
			if (iterator.MoveNext())
			{
				result = iterator.Current.Value;
			}
			return result;
		}

		/// <summary>
		/// Gets the name of this product.
		/// </summary>
		private string ProductName
		{
			get { return ConfigurationValue("//Application/@Name"); }
		}

		/// <summary>
		/// Gets the company name for this product.
		/// </summary>
		private string CompanyName
		{
			get { return ConfigurationValue("//Application/@CompanyName"); }
		}

		/// <summary>
		/// Gets the copyright information for this product.
		/// </summary>
		private string Copyright
		{
			get { return ConfigurationValue("//Application/@Copyright"); }
		}

		private string WebMenuName
		{
			get { return ConfigurationValue("//Application/@WebMenuName"); }
		}
        
		private string HelpIndexFile
		{
			get { return ConfigurationValue("//Application/@HelpIndexFile"); }
		}

		/// <summary>
		/// Gets the product version.
		/// </summary>
		private static string ApplicationVersion
		{
			get
			{
				Version version = AssemblyConfigurationFileVersion.GetVersion(System.Reflection.Assembly.GetEntryAssembly());
				return string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
			}
		}

		/// <summary>
		/// After the provider saves, the flag is cleared and the title refreshed, so
		/// OnUpdateWindowTitle can append the file name the provider now reports.
		/// </summary>
		private void SaveDesktop()
		{
			_desktopConfigProvider.SaveDesktop();
			_userModifiedTasks = false;
			SendMessage(tsAppShellMessages.REFRESH_WINDOW_TITLE, null);
		}

		/// <summary>
		/// On success the flag is cleared and the title refreshed. On failure the error is logged
		/// and shown, the flag cleared and the Open dialog shown again, which can come back here
		/// until a file loads or the user cancels.
		/// </summary>
		private void LoadDesktop(string fileName)
		{
			try
			{
				_desktopConfigProvider.LoadConfiguration(fileName);
				_userModifiedTasks = false;
				SendMessage(tsAppShellMessages.REFRESH_WINDOW_TITLE, null);
			}
			catch(Exception ex)
			{
				LogError(string.Format(Strings.ErrorLoadingDesktopConfigurationFormat, fileName, ex.Message));
				DisplayError(string.Format(Strings.InvalidDesktopConfigurationFormat, fileName));
				_userModifiedTasks = false;
				OpenDesktopMessageHandler(string.Empty, null);
			}
		}

		private void SaveDesktop(string fileName)
		{
			_desktopConfigProvider.SaveDesktop(fileName);
			_userModifiedTasks = false;
			SendMessage(tsAppShellMessages.REFRESH_WINDOW_TITLE, null);
		}

		private void UnRegisterMessageHandlers()
		{
			// The null checks cover a Close after an Initialize that failed before the dispatchers
			// were created.
			if (_messageTargetDispatcher != null)
			{
				_messageTargetDispatcher.UnRegisterAll();
			}
			if (_globalMessageTargetDispatcher != null)
			{
				_globalMessageTargetDispatcher.UnRegisterAll();
			}
		}

		#endregion
		#region Event Handlers

		/// <summary>
		/// Notification of an update to the task bar - user modification
		/// </summary>
		private void OnTaskbarModified(object sender, EventArgs arguments)
		{
			// Any task-bar change marks the configuration as changed; loads and saves clear the
			// flag afterwards.
			_userModifiedTasks = true;
		}

		/// <summary>
		/// Message ids used by BuildFileMenu and BuildToolsMenu.
		/// </summary>
		private const string FILE_MENU = "FILE_MENU";
		private const string FILE_MENU_POPUP = "FILE_MENU_POPUP";
		private const string TOOLS_MENU_POPUP = "TOOLS_MENU_POPUP";

		/// <summary>
		/// Keeps the title up to and including its first "- " and appends the current configuration
		/// file name: "App - old.dsk" becomes "App - new.dsk". A title without "- ", or with it at
		/// the very start, becomes "App - new.dsk" by appending " - " and the name.
		/// </summary>
		private void OnUpdateWindowTitle(object Sender, TitleUpdateEventArgs args)
		{
			string title = args.NewWindowTitle;
			int index = title.IndexOf("- ", 0);
            if (index > 0)
            {
                title = title.Substring(0, index + 2);
            }
            else
            {
                title = title += " - ";
            }
			title += string.Format("{0}", Path.GetFileName(_desktopConfigProvider.CurrentConfigFile));
			args.NewWindowTitle = title;
		}
		#endregion

		#region File Tools

		/// <summary>
		/// Tries a 500-character buffer first. A returned length of 500 or more is the size needed,
		/// so the call is repeated with one more character: a result of 620 gives a buffer of 621.
		/// A result of zero leaves the input path unchanged.
		/// </summary>
		private string GetLongFileName(string shortName)
		{
			string fileName = shortName;
			uint bufferSize = 500;                
			StringBuilder pathBuffer = new StringBuilder((int)bufferSize);
			uint length = GetLongPathName(shortName, pathBuffer, bufferSize);
			if (length >= bufferSize)
			{
				bufferSize = length + 1;                    
				pathBuffer = new StringBuilder((int)bufferSize);
				length = GetLongPathName(shortName, pathBuffer, bufferSize);
			}
			if (length > 0) fileName = pathBuffer.ToString();
			return fileName;
		}

		#endregion
			
		#region IMessageTargetDispatcherProvider Members

		public IMessageTargetDispatcher MessageTargetDispatcher
		{
			// Null until Initialize reaches InitializeMessageHandlers.
			get { return _messageTargetDispatcher; }
		}
		#endregion

		#region IPostMessageReturn Members

		public string MessageResponse
		{
			// Receives the reply to each message sent through PostMessage and throws if the reply
			// holds any error.
			set
			{
				MessageResponseCollection responses = new MessageResponseCollection(value);
				responses.ThrowExceptionIfErrorExists();
			}
		}



		#endregion
	}
}
