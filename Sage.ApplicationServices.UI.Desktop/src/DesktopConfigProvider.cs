/*
 * Finds, loads, migrates and saves desktop configuration files, which hold the task bar's XML and
 * are normally stored encrypted. LoadConfigByPrecedence chooses a file from the command line, the
 * user's default, a legacy registry value or a copied template, in that order. LoadConfiguration
 * decrypts the chosen file and runs registered updater components over it through
 * ProcessLoadedConfig. It then applies built-in migrations in ProcessSecondaryStartup, loads the
 * result into the task bar and saves it again when a migration flag was raised. Saving chains
 * AppendUpdateLogToCurrentConfig, UpdateHomePageUrl and UpdateOption, which hand pending XML to
 * one another through the shared _updatedConfigContent field that GetCurrentConfig prefers over
 * the task bar's own XML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Resources;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using Microsoft.Win32;
using System.Xml;
using System.Xml.XPath;

using Sage.Activation;
using Sage.Configuration;
using Sage.Desktop;
using Sage.Diagnostics;
using Sage.UI.AppShell;
using Sage.Xml;


namespace Sage.ApplicationServices.UI.Desktop
{
    /// <summary>
    /// Desktop Configuration Provider Interface
    /// </summary>
    public class DesktopConfigProvider : IDesktopConfigProvider
    {
        /// <summary>
        /// Shell that owns the task bar and content windows. Loading, saving and the dialogs all go
        /// through it, so every constructor requires it.
        /// </summary>
        protected readonly IAppShell _appshell;
        public static string SHORT_NAME_ATTRIBUTE = "ShortName";
        public static string NAME_ATTRIBUTE = "Name";
        public static string STARTUP_TASK_QUERY = "//Tasks/StartupTask/Task/TaskInfo";
        public static string SECONDARY_STARTUP_TASK_QUERY = "//Tasks/SecondaryStartupTask/Task/TaskInfo";
        public static string GROUP_STARTUP_URL_QUERY = "//Tasks/Group/Task/TaskInfo";

        #region Fields

        /// <summary>
        /// The URL and title below are what AddSecondaryNodes writes and what UpdateSecondaryNodes
        /// restores on an existing secondary startup task.
        /// </summary>
        private const string SECONDARY_STARTUPTASK_URL = "https://support.vendor.example/selfservice/browse?selection=1";
        private const string SECONDARY_STARTUPTASK_TITLE = "Sage Support";

        /// <summary>
        /// Filter string for the save dialog, read once from the resources when the instance is
        /// created.
        /// </summary>
        private readonly string _dskFileFilter = Strings.DesktopConfigurationFilter;
        protected string _currentConfigFile;
        /// <summary>
        /// Pending configuration XML. When it is non-null, GetCurrentConfig returns it instead of
        /// serializing the task bar, which lets the save steps feed their output into one another.
        /// Several methods set it and others clear it to null, so the order of those calls matters.
        /// </summary>
        protected string _updatedConfigContent;
        /// <summary>
        /// Static, so the value is shared by every instance of this provider.
        /// </summary>
        private static string _updatedWindowTitle = null;
        private static string informationCenter = "Information Center";
        /// <summary>
        /// Raised when a secondary startup task is added, or when its URL is corrected.
        /// LoadConfiguration reads these two flags to decide whether to save, and a successful
        /// SaveDesktop(string) clears both.
        /// </summary>
        private bool _isSecondaryStartupNodesChanged = false;
        private bool _isSageGroupNameChanged = false;
        /// <summary>
        /// Set only by the constructor that takes command-line arguments. With the other
        /// constructors it stays null, and LookForCommandLineConfig finds nothing.
        /// </summary>
        private string[] _commandLine;


        /// <summary>
        /// Used as a set of updater keys that have already been applied: keys map to null.
        /// GetPastUpdates fills it from the file's UpdateLog, ProcessLoadedConfig adds new keys,
        /// and AppendUpdateLogToCurrentConfig writes it back out in the list's sorted key order.
        /// </summary>
        protected SortedList _updateHistory = new SortedList();
        #endregion

        #region properties
        /// <summary>
        /// Exposes the secondary-startup change flag. LoadConfiguration checks it after migration
        /// to decide whether the file must be saved again.
        /// </summary>
        public bool IsSecondStartUpNodesChanged
        {
            get { return _isSecondaryStartupNodesChanged; }
            set { _isSecondaryStartupNodesChanged = value; }
        }

        public bool IsSageGroupNameChanged
        {
            get { return _isSageGroupNameChanged; }
            set { _isSageGroupNameChanged = value; }
        }

        /// <summary>
        /// Relative path of the template, starting with a backslash, that
        /// CopyDefaultTemplateToUserFolder appends straight onto the template folder path.
        /// </summary>
        protected virtual string DefaultConfigFile { get; } = @"\Default\Default.dskx";

        /// <summary>
        /// Static accessor for the shared window title. It has no effect on loading or saving here.
        /// </summary>
        public static string UpdatedWindowTitle
        {
            get { return DesktopConfigProvider._updatedWindowTitle; }
            set { DesktopConfigProvider._updatedWindowTitle = value; }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Leaves both the current file and the command line null, so LoadConfigByPrecedence starts
        /// with the user's default.
        /// </summary>
        public DesktopConfigProvider(IAppShell appshell)
        {
            _appshell = appshell;
        }

        /// <summary>
        /// Presets the current file. It is still replaced if LoadConfigByPrecedence or
        /// LoadConfiguration is called later.
        /// </summary>
        public DesktopConfigProvider(IAppShell appshell, string config)
        {
            _appshell = appshell;
            this.CurrentConfigFile = config;
        }

        /// <summary>
        /// The only constructor that stores arguments for LookForCommandLineConfig to scan.
        /// </summary>
        public DesktopConfigProvider(IAppShell appshell, string[] commandLine)
        {
            _appshell = appshell;
            _commandLine = commandLine;
        }
        #endregion

        #region Methods

        #region Basic Properties

        public string CurrentConfigFile
        {
            get { return _currentConfigFile; }
            set { _currentConfigFile = value; }
        }

        /// <summary>
        /// Uses the last folder the user saved to or loaded from, if it is still on disk. Otherwise
        /// it falls back to the standard configuration folder and creates that folder, so even
        /// reading this property can create a directory.
        /// </summary>
        public string DesktopConfigsDirectory
        {
            get
            {
                string dir = DesktopUserSettings.LastConfigLocation;

                if ((dir == null) ||
                    (dir.Length == 0) ||
                    (!Directory.Exists(dir)))
                {
                    dir = DesktopPaths.ConfigurationFolder;

                    if (!Directory.Exists(DesktopPaths.ConfigurationFolder))
                    {
                        Directory.CreateDirectory(DesktopPaths.ConfigurationFolder);
                    }
                }

                return dir;
            }
        }

        /// <summary>
        /// Search pattern for listing files, kept separate from the bare extension below so that
        /// subclasses can override each one.
        /// </summary>
        protected virtual string DesktopConfigFileExtension
        {
            get { return "*.dsk"; }
        }

        /// <summary>
        /// Compared against lowercased names. With this value, an argument "Site.DSK" matches,
        /// while "Site.dskx" does not.
        /// </summary>
        protected virtual string DesktopConfigExtension
        {
            get { return ".dsk"; }
        }

        /// <summary>
        /// Lists the configuration files in the folder chosen by DesktopConfigsDirectory.
        /// </summary>
        public string[] DesktopConfigDirectoryFiles
        {
            get
            {
                string directory = this.DesktopConfigsDirectory;

                // With a three-character extension in the pattern, Directory.GetFiles also returns
                // files whose extension only starts with it, such as .dskx.
                return Directory.GetFiles(directory, this.DesktopConfigFileExtension);
            }
        }

        /// <summary>
        /// Records the folder of the current file as the last location, which
        /// DesktopConfigsDirectory then prefers. ProcessLoadedConfig and a successful save both
        /// call this.
        /// </summary>
        public virtual void SaveCurrentConfigFolder()
        {
            DesktopUserSettings.LastConfigLocation = Path.GetDirectoryName(_currentConfigFile);
        }

        #endregion

        #region Configuration methods

        /// <summary>
        /// Attempts to locate a configuration file in order
        /// of precedence.
        /// </summary>
        public void LoadConfigByPrecedence()
        {
            // Short-circuit evaluation stops at the first lookup that finds an existing file. Each
            // lookup overwrites _currentConfigFile, and ConfigExistsWithReset sets it back to null
            // on failure, so only the winning path survives. The template copy is attempted only
            // when all three lookups fail.
            if (!LookForCommandLineConfig() && !LookForUsersDefaultConfig() && !LookForLegacyConfig())
            {
                LookForDefaultConfig();
            }
        }

        /// <summary>
        /// Stores the current file so that LookForUsersDefaultConfig picks it up on the next
        /// LoadConfigByPrecedence.
        /// </summary>
        public void SetCurrentConfigAsDefault()
        {
            DesktopUserSettings.DefaultConfigurationFile = _currentConfigFile;
        }

        public bool DoesConfigExist
        {
            get
            {
                // Checking if the file really exists allows us
                // to look for previous config settings, and reset
                // the value of the config member if we don't find it.
                bool configFileExists = false;

                if (_currentConfigFile != null &&
                    _currentConfigFile != String.Empty &&
                    File.Exists(_currentConfigFile))
                {
                    configFileExists = true;
                }

                return configFileExists;
            }
        }

        /// <summary>
        /// Every lookup method ends here. When the candidate file is missing, _currentConfigFile
        /// becomes null, so a later lookup or a save never sees a stale path.
        /// </summary>
        public bool ConfigExistsWithReset()
        {
            bool configExists = this.DoesConfigExist;

            if (!configExists)
            {
                _currentConfigFile = null;
            }

            return configExists;
        }

        /// <summary>
        /// Copies the installed template into the user's configuration folder without overwriting.
        /// If the template is missing, nothing is copied and LookForDefaultConfig then reports
        /// failure.
        /// </summary>
        protected virtual void CopyDefaultTemplateToUserFolder()
        {
            // DefaultConfigFile already begins with a backslash, so the template folder is used as
            // is. For example, a template folder "C:\T" gives "C:\T\Default\Default.dskx".
            string defaultTemplate = String.Format("{0}" + this.DefaultConfigFile, DesktopPaths.TemplateFolder);

            if (File.Exists(defaultTemplate))
            {
                // The false argument means an existing user copy is never replaced.
                // LookForDefaultConfig only calls this when that copy is absent.
                File.Copy(defaultTemplate, this.DefaultUserConfiguration, false);
            }
        }

        /// <summary>
        /// Full path of the user's default configuration. Each read goes back through
        /// DesktopConfigsDirectory, which can create the folder.
        /// </summary>
        protected virtual string DefaultUserConfiguration
        {
            get 
            {
                // Avoids a doubled separator. "C:\Cfg" gives "C:\Cfg\Default.dskx", and "C:\Cfg\"
                // gives the same result.
                string appendString = this.DesktopConfigsDirectory.EndsWith(@"\") ? "Default.dskx" : @"\Default.dskx";
                return String.Format("{0}{1}", this.DesktopConfigsDirectory, appendString); 
            }
        }

        /// <summary>
        /// Last resort in LoadConfigByPrecedence. It returns false only if the file is still
        /// missing after the copy attempt.
        /// </summary>
        private bool LookForDefaultConfig()
        {
            // Save the name of the default config to the property if the file exists, if not,
            // copy the file from the installation directory and then save the default config to the property
            if (!File.Exists(this.DefaultUserConfiguration))
            {
                this.CopyDefaultTemplateToUserFolder();
            }
            // Set even when the copy did not happen, so that the ConfigExistsWithReset call below
            // decides success and clears the path if the file is absent.
            _currentConfigFile = this.DefaultUserConfiguration;

            return ConfigExistsWithReset();
        }

        /// <summary>
        /// Takes the path saved by SetCurrentConfigAsDefault. A null, empty or deleted path yields
        /// false and a null current file.
        /// </summary>
        public virtual bool LookForUsersDefaultConfig()
        {
            _currentConfigFile = DesktopUserSettings.DefaultConfigurationFile;

            return ConfigExistsWithReset();
        }

        /// <summary>
        /// Clears the current file first, so a failed scan never leaves an earlier value behind.
        /// </summary>
        private bool LookForCommandLineConfig()
        {
            _currentConfigFile = null;

            if (_commandLine != null)
            {
                foreach (string commandLineArg in _commandLine)
                {
                    // An argument is accepted only if it ends with the configured extension,
                    // ignoring case, and the file exists. The first such argument wins.
                    if ((commandLineArg.ToLower().EndsWith(this.DesktopConfigExtension)) && File.Exists(commandLineArg))
                    {
                        _currentConfigFile = commandLineArg;
                        break; // no need to go further after we have found it.
                    }
                }
            }

            return ConfigExistsWithReset();
        }

        /// <summary>
        /// Reads an older default path from a registry value under the current user's settings. A
        /// missing value or file makes the lookup fail through ConfigExistsWithReset.
        /// </summary>
        private bool LookForLegacyConfig()
        {
            RegistryHelper publicRegistryKey = new RegistryHelper(@"Software\Solvinor\Solvinor Office Desktop\Settings");
            _currentConfigFile = publicRegistryKey.GetKeyValue("DefaultDesktopConfig");

            return ConfigExistsWithReset();
        }

        /// <summary>
        /// Decrypts the file and passes it through ProcessLoadedConfig, so it has the same side
        /// effects as a load. It sets the current file and last folder, and it may run updaters and
        /// save. It returns true only when the startup task's Name, or otherwise its ShortName,
        /// contains the Information Center text, compared case-sensitively.
        /// </summary>
        public bool CheckForInformationCenter(string fileName)
        {
            XmlDocument aDoc = new XmlDocument();
            string taskType = "";
            bool ICEnabled = false;

            string readEncryptedData = ReadEncryptedDataFromFile(fileName);
            // There is no plain-text fallback here. A file that does not decrypt throws to the
            // caller, unlike LoadConfiguration.
            string updatedConfigText = ProcessLoadedConfig(fileName, readEncryptedData);
            aDoc.LoadXml(updatedConfigText);

            System.Xml.XmlNode startNode = aDoc.SelectSingleNode(STARTUP_TASK_QUERY);
            if (startNode != null)
            {
                if (startNode.Attributes.GetNamedItem(NAME_ATTRIBUTE) != null)
                {
                    taskType = startNode.Attributes.GetNamedItem(NAME_ATTRIBUTE).Value;
                }
                else if (startNode.Attributes.GetNamedItem(SHORT_NAME_ATTRIBUTE) != null)
                {
                    taskType = startNode.Attributes.GetNamedItem(SHORT_NAME_ATTRIBUTE).Value;
                }

                // taskType stays empty when the startup task has neither attribute, and then the
                // check is false.
                if (taskType.Contains(informationCenter))
                {
                    ICEnabled = true;
                }
            }

            return(ICEnabled);

        }

        /// <summary>
        /// Loads a file and saves any migration back to the same path.
        /// </summary>
        public void LoadConfiguration(string fileName)
        {
            this.LoadConfiguration(fileName, fileName);
        }

        /// <summary>
        /// saveFileName lets a caller load one file and write the migrated result to another path.
        /// The updater pass in ProcessLoadedConfig still saves to fileName.
        /// </summary>
        public void LoadConfiguration(string fileName, string saveFileName)
        {
            string readEncrypedData = null;
            try
            {
                // ReadEncryptedDataFromFile will execute within a try block.
                // Exceptions (including FileNotFoundException) will be handled
                // below.  Otherwise, it will return a decrypted string.
                readEncrypedData = ReadEncryptedDataFromFile(fileName);
                // Applies any registered updater components that are not yet recorded in the
                // file's update log. This can already save the file.
                string updatedConfigText = ProcessLoadedConfig(fileName, readEncrypedData);

                // Built-in migrations run after the updaters. They may raise the two flags checked
                // below and leave the result in _updatedConfigContent.
                updatedConfigText = ProcessSecondaryStartup(updatedConfigText);
                
                // The task bar must hold the migrated XML before the save, because SaveDesktop
                // builds its output from GetCurrentConfig, which falls back to the task bar.
                this.LoadFromXml(updatedConfigText);

                //If we have secondary startup task creation and update, save desktop
                if (this.IsSecondStartUpNodesChanged || this.IsSageGroupNameChanged)
                {
                    // Clears _updatedConfigContent and then rewrites the file, which also resets
                    // both flags on success.
                    SaveDesktop(saveFileName);
                }
            }
            catch (Exception e) when (readEncrypedData == null || e is XmlException)
            {
                // In the case where the config file is not encoded (earlier versions or created manually),
                // this will process a non-encoded file: it does not decrypt, or decrypts to text that is
                // not XML. Any other error reaches the caller.

                string readUnEncrypedData = DesktopConfigProvider.ReadUnEncryptedDataFromFile(fileName);
                // The exception filter sends only failures from the decrypt step, or XML parse
                // errors, to this branch. In that case the file is reread as plain text and
                // processed by the updaters. The built-in secondary-startup and group migrations
                // are not run on this path.
                string updatedConfigText = ProcessLoadedConfig(fileName, readUnEncrypedData);
                this.LoadFromXml(updatedConfigText);
            }

            // Restores task bar state keyed by the bare file name, so two configurations with the
            // same name in different folders share it.
            if (_appshell.TaskBar != null)
            {
                _appshell.TaskBar.LoadState(Path.GetFileName(fileName));
            }
        }

        /// <summary>
        /// Virtual hook that pushes configuration XML into the task bar. ProcessLoadedConfig also
        /// calls it before saving updater results.
        /// </summary>
        protected virtual void LoadFromXml(string xml)
        {
            _appshell.TaskBar.LoadFromXml(xml);
        }

        /// <summary>
        /// Add new secondary startup task node to the Desktop ManagerTaskBar.Config file.  If node already exist then
        /// verify that attribtues values are updated to the current version. 
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        protected string ProcessSecondaryStartup(string xml)
        {
            // Migrates a task configuration in memory. It adds or corrects the secondary startup
            // task, moves legacy startup URLs and names to current values, renames the old web
            // group and refreshes or adds its web link tasks. Changes raise the flags that
            // LoadConfiguration uses to decide on a save.
            string strXMLTaskConfiguration = String.Empty;
            XmlDocument objXMLTaskDoument = new XmlDocument();

            objXMLTaskDoument.LoadXml(xml);

            strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;

            #region SecondaryStartupNode
            // A missing SecondaryStartupTask element is created together with an Options block. An
            // existing one has its URL and names reset in place.
            if (objXMLTaskDoument.SelectNodes("//Tasks/SecondaryStartupTask").Count == 0)
            {
                _isSecondaryStartupNodesChanged = true;
                strXMLTaskConfiguration = AddSecondaryNodes(objXMLTaskDoument);
            }
            else if (objXMLTaskDoument.SelectNodes("//Tasks/SecondaryStartupTask").Count > 0)
            {
                // This edits objXMLTaskDoument itself, so its changes appear in the OuterXml taken
                // at the end.
                UpdateSecondaryNodes(objXMLTaskDoument);
            }
            #endregion

            #region startUpNode
            // Only the first startup TaskInfo in document order is examined, and only if it has a
            // URL attribute.
            System.Xml.XmlNode startNode = objXMLTaskDoument.SelectSingleNode(STARTUP_TASK_QUERY);
            if (startNode != null && startNode.Attributes.GetNamedItem("URL") != null)
            {
                // An exact match against one of three legacy addresses moves the URL to the home
                // URL from the Strings resources. Any other URL is left alone.
                if (startNode.Attributes.GetNamedItem("URL").Value.Equals("www.vendor-home.example") ||
                    startNode.Attributes.GetNamedItem("URL").Value.Equals("http://products.vendor.example/construction/") ||
                    startNode.Attributes.GetNamedItem("URL").Value.Equals("http://www.vendor.example/us/construction-and-real-estate/product"))
                {
                    startNode.Attributes["URL"].Value = Strings.SageUrl;
                    _isSageGroupNameChanged = true;
                }

                // The null-conditional checks make a missing ShortName or LongName simply skip its
                // rewrite instead of throwing.
                if (startNode.Attributes.GetNamedItem(SHORT_NAME_ATTRIBUTE)?.Value.Contains("www.vendor-home") == true)
                {
                    startNode.Attributes[SHORT_NAME_ATTRIBUTE].Value = "Sage Home Page";
                    _isSageGroupNameChanged = true;
                }

                if (startNode.Attributes.GetNamedItem("LongName")?.Value.Contains("www.vendor-home") == true)
                {
                    startNode.Attributes["LongName"].Value = "Sage Home Page";
                    _isSageGroupNameChanged = true;
                }
            }
            #endregion

            #region Groups
            // Every Group element under Tasks must have a Name attribute; otherwise the indexer
            // returns null and the Value access throws.
            if (objXMLTaskDoument.SelectNodes("//Tasks/Group").Count > 0)
            {
                XmlNodeList xmlGroups = objXMLTaskDoument.SelectNodes("//Tasks/Group");

                foreach (System.Xml.XmlNode xmlGroup in xmlGroups)
                {
                    // The name is read before any rename. A group renamed in this pass is tested
                    // below under its old name, which does not contain the web resource text, so
                    // its tasks are handled on a later load.
                    string groupValue = xmlGroup.Attributes["Name"].Value;

                    if (groupValue.Equals("Sage on the Web"))
                    {
                        _isSageGroupNameChanged = true;
                        xmlGroup.Attributes["Name"].Value = "Web Resources";
                    }

                    // Substring match, so "Web Resources" and any longer name containing "Web
                    // Resource" both qualify. Each TaskInfo must carry ShortName.
                    if (groupValue.Contains("Web Resource"))
                    {
                        XmlNodeList xmlTaskInfo = xmlGroup.SelectNodes("child::Task/TaskInfo");
                        foreach (System.Xml.XmlNode xmlTask in xmlTaskInfo)
                        {
                            string shortNameValue = xmlTask.Attributes["ShortName"].Value;
                            if (shortNameValue.Equals("Order Forms"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"http://forms.vendor.example/", "Order Forms");
                            }

                            if (shortNameValue.Equals("Sage Software Home Page") || shortNameValue.Equals("Sage Home Page"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://www.vendor.example/us/construction/product", "Sage Home Page");
                            }


                            if (shortNameValue.Equals("Sage Software Support") || shortNameValue.Equals("Sage Service &amp; Support"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://products.vendor.example/construction/product-support/", "Sage Service &amp; Support");
                            }

                            if (shortNameValue.Equals("Sage Software News") || shortNameValue.Equals("What's New"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://products.vendor.example/newsroom/in-the-news/", "What's New");
                            }

                            if (shortNameValue.Equals("Sage Software Training") || shortNameValue.Equals("Sage Online"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "https://customers.vendor.example/portal/login/", "Sage Online");

                            }

                            if (shortNameValue.Equals("Sage City Forums"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"http://community.vendor.example/support_communities/construction_and_real_estate/", "Sage City Forums");
                            }

                            if (shortNameValue.Equals("Submit Enhancement Requests"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"https://ideas.vendor.example/construction-and-real-estate", "Submit Enhancement Requests");
                            }

                            #region Add missing resources in web resource groups
                            // These checks run once per TaskInfo in the group, so they are skipped
                            // for a group with no tasks. Each check reparses the whole document
                            // and searches every group for the ShortName. Once a link has been
                            // added, later iterations find it and do not add it again.
                            if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Order Forms"))
                            {
                                this.AddWebResourcesNodes(objXMLTaskDoument, "Order Forms", @"http://forms.vendor.example/");
                            }
                            if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Sage City Forums"))
                            {
                                this.AddWebResourcesNodes(objXMLTaskDoument, "Sage City Forums", @"http://community.vendor.example/support_communities/construction_and_real_estate/");
                            }
                            if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Connect with Support"))
                            {
                                this.AddWebResourcesNodes(objXMLTaskDoument, "Connect with Support", @"http://support.vendor.example/chat.asp");
                            }
                            if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Solvinor Users Group"))
                            {
                                this.AddWebResourcesNodes(objXMLTaskDoument, "Solvinor Users Group", @"http://www.users-group.example/");
                            }
                            if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Submit Enhancement Requests"))
                            {
                                this.AddWebResourcesNodes(objXMLTaskDoument, "Submit Enhancement Requests", @"https://ideas.vendor.example/construction-and-real-estate");
                            }
                            #endregion

                        }
                    }
                }
            }
            #endregion
            // Taken again here because the updates above edit objXMLTaskDoument in place after any
            // earlier snapshot. This keeps the returned string and _updatedConfigContent in step.
            strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;
            _updatedConfigContent = strXMLTaskConfiguration;

            return strXMLTaskConfiguration;
        }

        /// <summary>
        /// Brings one web link TaskInfo to the given URL and display name. If the node has all
        /// three of URL, ShortName and LongName, each one that differs is overwritten and the
        /// change flag is raised. Otherwise the node is rebuilt from scratch. taskName is not read.
        /// </summary>
        private void UpdateWebResourcesNode(XmlNode taskInfoNode, string taskName, string URL, string name)
        {

            // All three attributes have to be present for the in-place path. If even one is
            // missing, the node goes to the rebuild branch.
            if (taskInfoNode.Attributes["URL"] != null && taskInfoNode.Attributes["ShortName"] != null && taskInfoNode.Attributes["LongName"] != null)
            {
                string urlValue = taskInfoNode.Attributes["URL"].Value;
                string shortNameValue = taskInfoNode.Attributes["ShortName"].Value;
                string longNameValue = taskInfoNode.Attributes["LongName"].Value;

                if (!urlValue.Equals(URL))
                {
                    taskInfoNode.Attributes["URL"].Value = URL;
                    _isSageGroupNameChanged = true;
                }

                if (!(shortNameValue.Equals(name)))
                {
                    taskInfoNode.Attributes["ShortName"].Value = name;
                    _isSageGroupNameChanged = true;
                }

                if (!(longNameValue.Equals(name)))
                {
                    taskInfoNode.Attributes["LongName"].Value = name;
                    _isSageGroupNameChanged = true;
                }
            }
            else
            {
                // The existing ID and ReferenceID are kept so that references to this task stay
                // valid. Only a missing one gets a new GUID.
                var id = (taskInfoNode.Attributes["ID"] != null ? taskInfoNode.Attributes["ID"].Value : Guid.NewGuid().ToString());
                var referenceId = (taskInfoNode.Attributes["ReferenceID"] != null ? taskInfoNode.Attributes["ReferenceID"].Value : Guid.NewGuid().ToString());

                // RemoveAll drops every attribute and child of the TaskInfo, which is why the IDs
                // are captured above before it runs.
                taskInfoNode.RemoveAll();

                XmlDocumentBuilder docBuilder = new Sage.Xml.XmlDocumentBuilder(taskInfoNode.OwnerDocument);

                docBuilder.AddAttribute(taskInfoNode, "ID", id);
                docBuilder.AddAttribute(taskInfoNode, "ShortName", name);
                docBuilder.AddAttribute(taskInfoNode, "LongName", name);
                docBuilder.AddAttribute(taskInfoNode, "Assembly", "tsShellTasks");
                docBuilder.AddAttribute(taskInfoNode, "Type", "Sage.UI.AppShell.ProxyWebBrowserContentWindow");
                docBuilder.AddAttribute(taskInfoNode, "ActivationType", "DOT_NET");
                docBuilder.AddAttribute(taskInfoNode, "URL", URL);
                docBuilder.AddAttribute(taskInfoNode, "ReferenceID", referenceId);
            }
        }

        /// <summary>
        /// Another migration pass over the same elements as ProcessSecondaryStartup. It walks the
        /// group lists from the end and, for a group whose name equals the old group name,
        /// refreshes the TaskInfo nodes of every group in the document, not just that one.
        /// </summary>
        private string ProcessNodesAndReferences(string xml)
        {
            string strXMLTaskConfiguration = String.Empty;
            XmlDocument objXMLTaskDoument = new XmlDocument();
            objXMLTaskDoument.LoadXml(xml);
            strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;

            //add new secondary startup task node
            if (objXMLTaskDoument.SelectNodes("//Tasks/SecondaryStartupTask").Count == 0)
            {
                _isSecondaryStartupNodesChanged = true;
                strXMLTaskConfiguration = AddSecondaryNodes(objXMLTaskDoument);
            }
            else if (objXMLTaskDoument.SelectNodes("//Tasks/SecondaryStartupTask").Count > 0)
            {
                UpdateSecondaryNodes(objXMLTaskDoument);

            }
            // The first group loop only renames groups and snapshots the XML after each rename.
            if (objXMLTaskDoument.SelectNodes("//Tasks/Group").Count > 0)
            {
                XmlNodeList xmlGroups = objXMLTaskDoument.SelectNodes("//Tasks/Group");
                for (int i = xmlGroups.Count - 1; i >= 0; i--)
                {
                    System.Xml.XmlNode xmlGroup = xmlGroups[i];
                    string groupValue = xmlGroup.Attributes["Name"].Value;
                    if (groupValue.Equals("Sage on the Web"))
                    {
                        _isSageGroupNameChanged = true;
                        xmlGroup.Attributes["Name"].Value = "Web Resources";
                        strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;
                        _updatedConfigContent = strXMLTaskConfiguration;
                    }
                }
            }

            System.Xml.XmlNode startNode = objXMLTaskDoument.SelectSingleNode(STARTUP_TASK_QUERY);
            if (startNode != null && startNode.Attributes.GetNamedItem("URL") != null)
            {
                if (startNode.Attributes.GetNamedItem("URL").Value.Equals("www.vendor-home.example") ||
                    startNode.Attributes.GetNamedItem("URL").Value.Equals("http://products.vendor.example/construction/") ||
                    startNode.Attributes.GetNamedItem("URL").Value.Equals("http://www.vendor.example/us/construction-and-real-estate/product"))
                {
                    startNode.Attributes["URL"].Value = Strings.SageUrl;
                    _isSageGroupNameChanged = true;
                }

                if (startNode.Attributes.GetNamedItem(SHORT_NAME_ATTRIBUTE)?.Value.Contains("www.vendor-home") == true)
                {
                    startNode.Attributes[SHORT_NAME_ATTRIBUTE].Value = "Sage Home Page";
                    _isSageGroupNameChanged = true;
                }

                if (startNode.Attributes.GetNamedItem("LongName")?.Value.Contains("www.vendor-home") == true)
                {
                    startNode.Attributes["LongName"].Value = "Sage Home Page";
                    _isSageGroupNameChanged = true;
                }
            }
            // This loop tests the same old group name as the loop above, after that loop has
            // already run over the same groups.
            if (objXMLTaskDoument.SelectNodes("//Tasks/Group").Count > 0)
            {
                XmlNodeList xmlGroups = objXMLTaskDoument.SelectNodes("//Tasks/Group");
                for (int i = xmlGroups.Count - 1; i >= 0; i--)
                {
                    System.Xml.XmlNode xmlGroup = xmlGroups[i];
                    string groupValue = xmlGroup.Attributes["Name"].Value;
                    if (groupValue.Equals("Sage on the Web"))
                    {
                        _isSageGroupNameChanged = true;
                        xmlGroup.Attributes["Name"].Value = "Web Resources";
                        // GROUP_STARTUP_URL_QUERY selects TaskInfo under every group, so links in
                        // unrelated groups with a matching ShortName are also rewritten.
                        XmlNodeList xmlTaskInfo = objXMLTaskDoument.SelectNodes(GROUP_STARTUP_URL_QUERY);
                        for (int j = xmlTaskInfo.Count - 1; j >= 0; j--)
                        {
                            System.Xml.XmlNode xmlTask = xmlTaskInfo[j];
                            string shortNameValue = xmlTask.Attributes["ShortName"].Value;
                            if (shortNameValue.Equals("Order Forms"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"http://forms.vendor.example/", "Order Forms");
                            }
                            if (shortNameValue.Equals("Sage Software Home Page") || shortNameValue.Equals("Sage Home Page"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://www.vendor.example/us/construction/product/", "Sage Home Page");
                            }
                            if (shortNameValue.Equals("Sage Software Support") || shortNameValue.Equals("Sage Service &amp; Support"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://products.vendor.example/construction/product-support/", "Sage Service &amp; Support");
                            }
                            if (shortNameValue.Equals("Sage Software News") || shortNameValue.Equals("What's New"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "http://products.vendor.example/newsroom/in-the-news/", "What's New");
                            }
                            if (shortNameValue.Equals("Sage Software Training") || shortNameValue.Equals("Sage Online"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, "https://customers.vendor.example/portal/login/", "Sage Online");

                            }
                            if (shortNameValue.Equals("Sage City Forums"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"http://community.vendor.example/support_communities/construction_and_real_estate/", "Sage City Forums");
                            }
                            if (shortNameValue.Equals("Submit Enhancement Requests"))
                            {
                                this.UpdateWebResourcesNode(xmlTask, shortNameValue, @"https://ideas.vendor.example/construction-and-real-estate", "Submit Enhancement Requests");
                            }
                        }
                        if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Order Forms"))
                        {
                            this.AddWebResourcesNodes(objXMLTaskDoument, "Order Forms", @"http://forms.vendor.example/");
                        }
                        if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Sage City Forums"))
                        {
                            this.AddWebResourcesNodes(objXMLTaskDoument, "Sage City Forums", @"http://community.vendor.example/support_communities/construction_and_real_estate/");
                        }
                        if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Connect with Support"))
                        {
                            this.AddWebResourcesNodes(objXMLTaskDoument, "Connect with Support", @"http://support.vendor.example/chat.asp");
                        }
                        if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Solvinor Users Group"))
                        {
                            this.AddWebResourcesNodes(objXMLTaskDoument, "Solvinor Users Group", @"http://www.users-group.example/");
                        }
                        if (!DoesTaskNodeExist(objXMLTaskDoument.OuterXml, "Submit Enhancement Requests"))
                        {
                            this.AddWebResourcesNodes(objXMLTaskDoument, "Submit Enhancement Requests", @"https://ideas.vendor.example/construction-and-real-estate");
                        }

                    }
                }
            }
            strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;
            _updatedConfigContent = strXMLTaskConfiguration;

            return strXMLTaskConfiguration;
        }

        /// <summary>
        /// Parses the string into a new document on each call and searches TaskInfo nodes in every
        /// group for an exact, case-sensitive ShortName. Each TaskInfo is expected to have
        /// ShortName, or the lookup throws. It stops at the first match.
        /// </summary>
        public bool DoesTaskNodeExist(string xml, string shortName)
        {
            bool IsExists = false;
            XmlDocument objXMLTaskDoument = new XmlDocument();
            objXMLTaskDoument.LoadXml(xml);

            // The scan runs from the last node backwards. For a yes-or-no answer the direction
            // does not matter.
            XmlNodeList xmlTaskInfo = objXMLTaskDoument.SelectNodes(GROUP_STARTUP_URL_QUERY);
            for (int i = xmlTaskInfo.Count - 1; i >= 0; i--)
            {
                System.Xml.XmlNode xmlTask = xmlTaskInfo[i];
                string shortNameValue = xmlTask.Attributes["ShortName"].Value;
                if (shortNameValue.Equals(shortName))
                {
                    IsExists = true;
                    break;
                }
            }
            return IsExists;
        }

        /// <summary>
        /// Sets the URL of every group TaskInfo whose ShortName matches, working on a parsed copy
        /// so that the caller's document stays unchanged.
        /// </summary>
        public string UpdateTaskNode(XmlDocument taskDocument, string shortName, string url)
        {
            XmlDocument objXMLTaskDoument = new XmlDocument();
            // Copying through OuterXml is what keeps taskDocument untouched.
            objXMLTaskDoument.LoadXml(taskDocument.OuterXml);

            string strXMLTaskConfiguration = String.Empty;

            XmlNodeList xmlTaskInfo = objXMLTaskDoument.SelectNodes(GROUP_STARTUP_URL_QUERY);
            for (int i = xmlTaskInfo.Count - 1; i >= 0; i--)
            {
                System.Xml.XmlNode xmlTask = xmlTaskInfo[i];
                string shortNameValue = xmlTask.Attributes["ShortName"].Value;
                // The loop does not stop at the first match, so duplicate names all get the new
                // URL. The latest match supplies the returned XML.
                if (shortNameValue.Equals(shortName))
                {
                    xmlTask.Attributes["URL"].Value = url;
                    strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;
                    _updatedConfigContent = strXMLTaskConfiguration;
                }
            }
            // Returns an empty string, and leaves _updatedConfigContent alone, when no ShortName
            // matched.
            return strXMLTaskConfiguration;
        }

        /// <summary>
        /// Appends a new web link Task, with fresh GUIDs for ID and ReferenceID, to the first group
        /// whose Name contains the web resource text. It edits taskDocument in place and returns
        /// its XML.
        /// </summary>
        public string AddWebResourcesNodes(XmlDocument taskDocument, string shortName, string url)
        {
            String strXMLTaskConfiguration = String.Empty;
            XmlDocumentBuilder docBuilder = new Sage.Xml.XmlDocumentBuilder(taskDocument);
            // The caller must make sure such a group exists. If none does, xmlGroup is null and
            // the AppendChild below throws.
            System.Xml.XmlNode xmlGroup = taskDocument.SelectSingleNode("//Tasks/Group[contains(@Name, 'Web Resource')]");
            System.Xml.XmlNode taskNode = taskDocument.CreateElement("Task");
            docBuilder.AddAttribute(taskNode, "ActivationType", "DOT_NET");
            docBuilder.AddAttribute(taskNode, "Assembly", "tsShellTasks");
            docBuilder.AddAttribute(taskNode, "Type", "Sage.UI.AppShell.WebLinkTask");

            System.Xml.XmlNode taskInfoNode = taskDocument.CreateElement("TaskInfo");

            // New GUIDs on each call mean that adding the same link twice would create two
            // distinct tasks. ProcessSecondaryStartup avoids that by checking DoesTaskNodeExist
            // first.
            string strTaskId = Guid.NewGuid().ToString();
            docBuilder.AddAttribute(taskInfoNode, "ID", strTaskId);
            docBuilder.AddAttribute(taskInfoNode, "ShortName", shortName);
            docBuilder.AddAttribute(taskInfoNode, "LongName", shortName);
            docBuilder.AddAttribute(taskInfoNode, "Assembly", "tsShellTasks");
            docBuilder.AddAttribute(taskInfoNode, "Type", "Sage.UI.AppShell.ProxyWebBrowserContentWindow");
            docBuilder.AddAttribute(taskInfoNode, "ActivationType", "DOT_NET");
            docBuilder.AddAttribute(taskInfoNode, "URL", url);

            String refId = Guid.NewGuid().ToString();
            docBuilder.AddAttribute(taskInfoNode, "ReferenceID", refId);

            taskNode.AppendChild(taskInfoNode);
            // Appended last, so the new link appears after the group's existing tasks.
            xmlGroup.AppendChild(taskNode);

            strXMLTaskConfiguration = taskDocument.OuterXml;
            _updatedConfigContent = strXMLTaskConfiguration;

            return strXMLTaskConfiguration;
        }

        /// <summary>
        /// Modifies the Desktop ManagerTaskBar.Config StartupTask to add a Secondary Startup task configuration
        /// </summary>
        /// <param name="taskDocument"></param>
        /// <returns></returns>
        public virtual string AddSecondaryNodes(XmlDocument taskDocument)
        {
            // Appends the secondary startup task and an Options block to the first Tasks element
            // in taskDocument, then stores and returns the resulting XML. Each call appends again,
            // so callers run it only when no SecondaryStartupTask exists.
            string strXMLTaskConfiguration = String.Empty;
            System.Xml.XmlNode xmlTasks = taskDocument.SelectSingleNode("//Tasks");

            XmlDocumentBuilder docBuilder = new Sage.Xml.XmlDocumentBuilder(taskDocument);

            System.Xml.XmlNode seconConfigurationElement = taskDocument.CreateElement("SecondaryStartupTask");

            System.Xml.XmlNode taskNode = taskDocument.CreateElement("Task");
            docBuilder.AddAttribute(taskNode, "ActivationType", "DOT_NET");
            docBuilder.AddAttribute(taskNode, "Assembly", "tsShellTasks");
            //Change SecondaryStartupTask to WebLinkTask, To make sure rest of the behavior is the same as in Start Up Task and we can use Task manager code for StartUp and Secondary Task.
            docBuilder.AddAttribute(taskNode, "Type", "Sage.UI.AppShell.WebLinkTask");

            System.Xml.XmlNode taskInfoNode = taskDocument.CreateElement("TaskInfo");
            // Fixed ID and ReferenceID give the added task the same identity in every file, unlike
            // the random GUIDs used for web links.
            docBuilder.AddAttribute(taskInfoNode, "ID", "79B78ECE-CFDD-4366-853C-CE6E1EAB71B9");
            docBuilder.AddAttribute(taskInfoNode, "ShortName", SECONDARY_STARTUPTASK_TITLE);
            docBuilder.AddAttribute(taskInfoNode, "LongName", SECONDARY_STARTUPTASK_TITLE);
            docBuilder.AddAttribute(taskInfoNode, "ActivationType", "DOT_NET");
            docBuilder.AddAttribute(taskInfoNode, "Assembly", "tsShellTasks");
            docBuilder.AddAttribute(taskInfoNode, "Type", "Sage.UI.AppShell.ProxyWebBrowserContentWindow");
            docBuilder.AddAttribute(taskInfoNode, "URL", SECONDARY_STARTUPTASK_URL);

            docBuilder.AddAttribute(taskInfoNode, "ReferenceID", "9BF31F7E-1BFA-4a23-BE27-20F0B08FED62");

            taskNode.AppendChild(taskInfoNode);
            seconConfigurationElement.AppendChild(taskNode);
            xmlTasks.AppendChild(seconConfigurationElement);

            // The option is added switched on. UpdateOption later overwrites its Value from the
            // task bar on every save.
            System.Xml.XmlElement optionsElement = taskDocument.CreateElement("Options");
            System.Xml.XmlElement optionElement = taskDocument.CreateElement("Option");
            docBuilder.AddAttribute(optionElement, "ID", "ViewSecondaryStartupTask");
            docBuilder.AddAttribute(optionElement, "Value", "True");
            optionsElement.AppendChild(optionElement);

            xmlTasks.AppendChild(optionsElement);

            strXMLTaskConfiguration = taskDocument.OuterXml;
            _updatedConfigContent = strXMLTaskConfiguration;

            return strXMLTaskConfiguration;
        }

        /// <summary>
        /// Modifies the Desktop ManagerTaskBar.Config Secondary StartupTask to update existing Secondary Startup task configuration
        /// </summary>
        /// <param name="taskDocument"></param>
        public virtual string UpdateSecondaryNodes(XmlDocument taskDocument)
        {
            // Resets the secondary startup TaskInfo's URL, LongName and ShortName to the class
            // constants by editing taskDocument in place. Only a URL change raises the change
            // flag, so a name-only correction is not saved on its own.
            string strTaskConfiguration = GetCurrentConfig();
            XmlDocument objXMLTaskDoument = new XmlDocument();
            objXMLTaskDoument.LoadXml(strTaskConfiguration);

            // search for the given XPath statement with our XML document 
            XmlNode secondaryStartupNode = taskDocument.SelectSingleNode(SECONDARY_STARTUP_TASK_QUERY);
            // Looping over the attributes means that a missing URL, LongName or ShortName is never
            // added. Only attributes that are present can be corrected.
            if (secondaryStartupNode != null)
            {
                for (int j = 0; j <= secondaryStartupNode.Attributes.Count - 1; j++)
                {
                    //Find the attribute name
                    string strAttributeName = secondaryStartupNode.Attributes[j].Name.ToString();

                    //Find the value of the attribute.
                    //When value is different then replace attribute value to our current value
                    if (strAttributeName.Equals("URL"))
                    {

                        string url = secondaryStartupNode.Attributes.GetNamedItem("URL").Value;
            // Exact, case-sensitive comparison. Any difference, even in letter case, counts as
            // outdated.
            if (!url.Equals(SECONDARY_STARTUPTASK_URL))
                        {
                            _isSecondaryStartupNodesChanged = true;

                            XmlAttributeCollection attribColl = secondaryStartupNode.Attributes;
                            if (attribColl != null)
                            {
                    XmlNode xmlNode = attribColl.GetNamedItem("URL", "");
                    xmlNode.Value = SECONDARY_STARTUPTASK_URL;
                                secondaryStartupNode.Attributes.SetNamedItem(xmlNode);
                            }
                        }
                    }
                    if (strAttributeName.Equals("LongName"))
                    {
                        string longName = secondaryStartupNode.Attributes.GetNamedItem("LongName").Value;
                        if (!longName.Equals(SECONDARY_STARTUPTASK_TITLE))
                        {

                            XmlAttributeCollection attribColl = secondaryStartupNode.Attributes;
                            if (attribColl != null)
                            {
                                XmlNode xmlNode = attribColl.GetNamedItem("LongName", "");
                                xmlNode.Value = SECONDARY_STARTUPTASK_TITLE;
                                secondaryStartupNode.Attributes.SetNamedItem(xmlNode);
                            }
                        }
                    }

                    if (strAttributeName.Equals("ShortName"))
                    {
                        string shortName = secondaryStartupNode.Attributes.GetNamedItem("ShortName").Value;
                        if (!shortName.Equals(SECONDARY_STARTUPTASK_TITLE))
                        {
                            XmlAttributeCollection attribColl = secondaryStartupNode.Attributes;
                            if (attribColl != null)
                            {
                                XmlNode xmlNode = attribColl.GetNamedItem("ShortName", "");
                                xmlNode.Value = SECONDARY_STARTUPTASK_TITLE;
                                secondaryStartupNode.Attributes.SetNamedItem(xmlNode);
                            }
                        }
                    }
                }
            }

            strTaskConfiguration = taskDocument.OuterXml;
            _updatedConfigContent = strTaskConfiguration;

            return strTaskConfiguration;
        }

        /// <summary>
        /// Asks the user for a path and saves there. The dialog starts in the configuration folder
        /// with the current file preselected.
        /// </summary>
        public virtual void SaveDesktop()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = Strings.SaveDesktopConfiguration;
            saveFileDialog.Filter = _dskFileFilter;
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.InitialDirectory = this.DesktopConfigsDirectory;

            // A null current file leaves the dialog's file name empty.
            if (this.CurrentConfigFile != null)
            {
                saveFileDialog.FileName = this.CurrentConfigFile;
            }
            if (saveFileDialog.ShowDialog(_appshell as IWin32Window) == DialogResult.OK)
            {
                string file = saveFileDialog.FileName;

                // Appends the extension only when the chosen one differs after lowercasing.
                // "office" becomes "office.dsk", while "office.DSK" is kept as typed.
                if (Path.GetExtension(file).ToLower() != this.DesktopConfigExtension)
                {
                    file += this.DesktopConfigExtension;
                }
                // The save overload below reopens this dialog when it fails, so the user is asked
                // again until a save succeeds or the dialog is cancelled.
                SaveDesktop(file);
                _updatedConfigContent = null;
            }
        }

        /// <summary>
        /// Writes the current configuration to fileName. It treats read-only files, access failures
        /// and other errors by showing a message and falling back to the save dialog.
        /// </summary>
        public virtual void SaveDesktop(string fileName)
        {
            // A read-only target is refused before any write, and the user is sent to the dialog
            // to pick another path.
            if (File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
            {
                MessageBox.Show(
                    String.Format(Strings.CannotOverwriteFileIsReadOnlyFormat, fileName),
                    (string)_appshell.ApplicationInfo.GetPropertyValue("Name"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                this.SaveDesktop();
                return;
            }

            try
            {
                // Clearing the pending XML first makes the first step below serialize the live
                // task bar rather than text left over from loading.
                _updatedConfigContent = null;
                // Each step writes the whole file, and FileMode.Create truncates it first. The
                // later steps read the earlier step's output through _updatedConfigContent, so the
                // last write holds all three changes.
                WriteEncryptedDataToFile(fileName, this.AppendUpdateLogToCurrentConfig());
                // Reads either the update-log result, when AppendUpdateLogToCurrentConfig set
                // pending content, or a fresh task bar serialization otherwise. It then stores its
                // own result for UpdateOption.
                WriteEncryptedDataToFile(fileName, this.UpdateHomePageUrl());
                // UpdateOption does not store its result, so _updatedConfigContent keeps the
                // home-page version after this save.
                WriteEncryptedDataToFile(fileName, this.UpdateOption());
                CurrentConfigFile = fileName;
                this.SaveCurrentConfigFolder();
                _isSecondaryStartupNodesChanged = false;
                // Both flags are cleared only after all three writes succeed, so LoadConfiguration
                // does not save again for the same changes.
                _isSageGroupNameChanged = false;

            }
            catch (UnauthorizedAccessException)
            {
                // For example, a file whose access rights forbid writing ends up here. The user is
                // shown the message and then the dialog.
                MessageBox.Show(
                    String.Format(Strings.CannotSaveFileIsReadOnlyFormat, fileName),
                    (string)_appshell.ApplicationInfo.GetPropertyValue("Name"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                this.SaveDesktop();
            }
            catch (Exception)
            {
                MessageBox.Show(
                String.Format(Strings.ErrorOccuredSavingFormat, fileName),
                (string)_appshell.ApplicationInfo.GetPropertyValue("Name"),
                MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);

                // Any other failure is reported under the file name, and the user is offered the
                // dialog. Whichever write failed may have left the file truncated or holding an
                // earlier step's output.
                this.SaveDesktop();
            }
        }

        /// <summary>
        /// Copies the task bar's current LaunchSecondaryStartupTask setting, as text, into the
        /// Value attribute of the first Options/Option element. Configurations with no such element
        /// come back unchanged.
        /// </summary>
        protected virtual string UpdateOption()
        {
            string strXMLTaskConfiguration = String.Empty;
            string strTaskConfiguration = GetCurrentConfig();
            XmlDocument objXMLTaskDoument = new XmlDocument();
            objXMLTaskDoument.LoadXml(strTaskConfiguration);

            if (objXMLTaskDoument.SelectNodes("//Tasks/Options").Count > 0)
            {
                XmlNodeList secondaryConfigurationOptions = objXMLTaskDoument.SelectNodes("//Tasks/Options");

                if (secondaryConfigurationOptions != null)
                {
                    // Only the first Option in document order is changed, whatever its ID, and it
                    // must have a Value attribute.
                    XmlNode  secondaryConfigurationOption = objXMLTaskDoument.SelectSingleNode("//Tasks/Options/Option");

                    if (secondaryConfigurationOption != null)
                    {
                        XmlAttributeCollection attribColl = secondaryConfigurationOption.Attributes;                        
                        XmlNode xmlNode = attribColl.GetNamedItem("Value", "");                        
                        // The value comes from the live task bar, so the saved option matches the
                        // current choice rather than the value stored in the file.
                        xmlNode.Value = _appshell.TaskBar.LaunchSecondaryStartupTask.ToString();
                        secondaryConfigurationOption.Attributes.SetNamedItem(xmlNode);
                    }
                }
            }
            strXMLTaskConfiguration = objXMLTaskDoument.OuterXml;
            // The result is returned without being stored in _updatedConfigContent. As the final
            // save step, nothing reads it afterwards.
            return strXMLTaskConfiguration;
        }
        /// <summary>
        /// Replaces the startup task URL with the home URL from the Strings resources when the URL
        /// contains InformationCenter.htm. It stores its result as pending content so that
        /// UpdateOption builds on it.
        /// </summary>
        private string UpdateHomePageUrl()
        {
            string strTaskConfiguration = GetCurrentConfig();
            XmlDocument objXMLTaskDoument = new XmlDocument();
            objXMLTaskDoument.LoadXml(strTaskConfiguration);

            // search for the given XPath statement with our XML document 
            XmlNode startupNode = objXMLTaskDoument.SelectSingleNode("//Tasks/StartupTask/Task/TaskInfo");
            if (startupNode != null)
            {
                for (int j = 0; j <= startupNode.Attributes.Count - 1; j++)
                {
                    //Find the attribute name
                    string strAttributeName = startupNode.Attributes[j].Name.ToString();

                    //Find the value of the attribute.
                    //When value is different then replace attribute value to our current value
                    if (strAttributeName.Equals("URL"))
                    {
                        string url = startupNode.Attributes.GetNamedItem("URL").Value;
                        // Substring match, so any path or address that includes the page name is
                        // redirected, whatever comes before it.
                        if (url.Contains("InformationCenter.htm"))
                        {
                            XmlAttributeCollection attribColl = startupNode.Attributes;
                            if (attribColl != null)
                            {
                                XmlNode xmlNode = attribColl.GetNamedItem("URL", "");
                                xmlNode.Value = Strings.SageUrl;
                                startupNode.Attributes.SetNamedItem(xmlNode);
                            }
                        }
                    }
                }
            }

            strTaskConfiguration = objXMLTaskDoument.OuterXml;
            _updatedConfigContent = strTaskConfiguration;

            return strTaskConfiguration;
        }

        /// <summary>
        /// Rewrites the Tasks/UpdateLog element from _updateHistory so that the saved file records
        /// every updater key applied so far. With an empty history, or with no Tasks element, the
        /// XML is returned unchanged and any existing log is kept.
        /// </summary>
        private string AppendUpdateLogToCurrentConfig()
        {
            string currentConfig = this.GetCurrentConfig();

            // An empty history skips the rewrite entirely, so a file loaded without a log and with
            // no updaters keeps no log.
            if (_updateHistory.Count > 0)
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(currentConfig);

                System.Xml.XmlNode n = xmlDoc.SelectSingleNode("//Tasks");
                if (n != null)
                {
                    // remove the old Update configuration.
                    System.Xml.XmlNode u = xmlDoc.SelectSingleNode("//Tasks/UpdateLog");

                    if (u != null)
                    {
                        // Only the first existing log is removed before the new one is added. The
                        // whole list is rebuilt rather than merged.
                        System.Xml.XmlNode p = u.ParentNode;
                        if (p != null)
                        {
                            p.RemoveChild(u);
                        }
                    }

                    // add a new one.
                    System.Xml.XmlNode updates = xmlDoc.CreateElement("UpdateLog");

                    // Keys come out in the SortedList's sorted order, not the order in which
                    // updates were applied. For example, keys B and A are written as A then B.
                    foreach (string key in _updateHistory.Keys)
                    {
                        System.Xml.XmlNode add = xmlDoc.CreateElement("Update"); 
                        System.Xml.XmlAttribute att = xmlDoc.CreateAttribute("ID");
                        att.Value = key;
                        add.Attributes.Append(att);
                        updates.AppendChild(add);
                    }
                    n.AppendChild(updates);
                    currentConfig = xmlDoc.OuterXml;
                    _updatedConfigContent = currentConfig;
                }
            }

            return currentConfig;
        }

        /// <summary>
        /// Pending XML from a migration or save step takes precedence. Only when nothing is pending
        /// is the task bar serialized.
        /// </summary>
        protected virtual string GetCurrentConfig()
        {
            if (_updatedConfigContent != null)
            {
                return _updatedConfigContent;
            }

            return _appshell.TaskBar.ToXml();
        }

        /// <summary>
        /// Runs each registered configuration updater whose key is not already in the file's update
        /// log over the loaded XML, then saves the result if any updater changed it. It returns the
        /// possibly updated XML and clears the pending content.
        /// </summary>
        protected virtual string ProcessLoadedConfig(string fileName, string configContents)
        {
            CurrentConfigFile = fileName;
            SaveCurrentConfigFolder();

            // Parsing happens here, so text that is not XML throws XmlException. LoadConfiguration
            // catches that and retries as plain text.
            this.GetPastUpdates(configContents);

            // Updaters are found through the desktop registrar under the ConfigurationUpdaters
            // name, not by scanning the file.
            IExtensionSet[] updatableComponents = DesktopRegistrar.GetRegistrar("ConfigurationUpdaters").GetRegisteredExtensions();

            if (updatableComponents.Length > 0)
            {
                bool newUpdates = false;

                foreach (IExtensionSet extension in updatableComponents)
                {
                    // A key is recorded before its file is loaded, so an updater whose file is
                    // missing or throws still counts as applied. Once a later save writes the log,
                    // that updater is not tried again for this file.
                    if (!_updateHistory.ContainsKey(extension.Key))
                    {
                        // Marking the key also means a save in this method writes it into the new
                        // UpdateLog.
                        _updateHistory.Add(extension.Key, null);

                        string updateFileName = PathRegistrar.ResolveUrl(extension.Path);

                        if (File.Exists(updateFileName))
                        {
                            try
                            {
                                System.Xml.XmlDocument updates = new XmlDocument();
                                updates.Load(updateFileName);

                                XmlNodeList updateComponents = updates.SelectNodes("//Component");

                                foreach (System.Xml.XmlNode updateComponent in updateComponents)
                                {
                                    // Each Component element describes one IConfigUpdateProvider,
                                    // created by the type factory. The cast throws if the created
                                    // object does not implement it, and that is logged by the
                                    // catch below.
                                    IConfigUpdateProvider configUpdater = (IConfigUpdateProvider)TypeFactory.CreateObject(updateComponent);

                                    // Updaters are chained. Each one receives the output of the
                                    // previous successful one, and one returning false leaves the
                                    // text as it was.
                                    if (configUpdater.Update(configContents))
                                    {
                                        configContents = configUpdater.UpdatedConfig;
                                        newUpdates = true;
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A failing update file is logged to the event log and skipped.
                                // Updaters from other files still run, and loading continues.
                                string title = string.Format(Strings.ErrorOccuredLoadingUpdateComponentsFormat, e.Message);
                                Sage.Diagnostics.EventLogger.WriteMessage("DesktopDriver", title, MessageType.Error);
                            }
                        }
                    }
                }

                // The updated XML is made pending and loaded into the task bar before saving,
                // because the save reads through GetCurrentConfig.
                if (newUpdates)
                {
                    _updatedConfigContent = configContents;
                    // The save writes the task bar's state, so the updated content is loaded first.
                    this.LoadFromXml(configContents);
                    // A read-only file cannot be rewritten in place, so the user is told that it
                    // must be upgraded and is asked for another path.
                    if (File.Exists(fileName) && (File.GetAttributes(fileName) & FileAttributes.ReadOnly) != 0)
                    {
                        MessageBox.Show(
                            String.Format(Strings.CurrentConfigurationFileMustBeUpgradedFormat, fileName),
                            (string)_appshell.ApplicationInfo.GetPropertyValue("Name"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);

                        this.SaveDesktop();
                    }
                    else
                    {
                        this.SaveDesktop(fileName);
                    }
                }
            }

            // Cleared on every path, so later GetCurrentConfig calls serialize the task bar. This
            // also drops whatever the save above left behind.
            _updatedConfigContent = null;

            return configContents;
        }


        /// <summary>
        /// Rebuilds _updateHistory from the Update elements under Tasks/UpdateLog in the given XML.
        /// It throws XmlException if the text is not XML.
        /// </summary>
        protected void GetPastUpdates(string configContents)
        {
            // Cleared first, so the history reflects only the file being loaded and not one loaded
            // earlier.
            _updateHistory.Clear();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(configContents);

            XmlNodeList updates = xmlDoc.SelectNodes("//Tasks/UpdateLog/Update");

            if (updates.Count > 0)
            {
                foreach (System.Xml.XmlNode xmlNode in updates)
                {
                    if (xmlNode.Attributes.GetNamedItem("ID") != null)
                    {
                        // A duplicate ID in the log makes SortedList.Add throw ArgumentException,
                        // which reaches the caller.
                        _updateHistory.Add(xmlNode.Attributes.GetNamedItem("ID").Value, null);
                    }
                    else
                    {
                        // An Update element without an ID is logged and skipped, so loading
                        // continues.
                        Sage.Diagnostics.EventLogger.WriteMessage("DesktopDriver", Strings.NoIDNodeFoundInConfigUpdateLog, MessageType.Error);
                    }
                }
            }
        }

        //
        // Performs encryption on a DSK File.
        //
        private static byte[] Crypto(byte[] data, EncryptionAction action)
        {
            byte[] transformedData = null;

            // Fixed 8-byte key and IV, used both for writing and for reading, so files only
            // round-trip through this class.
            byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 };
            byte[] init = { 8, 7, 6, 5, 4, 3, 2, 1 };

            // DES with the provider's defaults, CBC mode and PKCS7 padding. The whole buffer is
            // processed in one final block.
            DESCryptoServiceProvider crypto = new DESCryptoServiceProvider();

            if (action == EncryptionAction.Encrypt)
            {
                transformedData = crypto.CreateEncryptor(key, init).TransformFinalBlock(
                    data,
                    0,
                    data.Length);
            }
            else
            {
                // Data that was not encrypted this way usually fails padding removal with a
                // CryptographicException. LoadConfiguration relies on that to fall back to plain
                // text.
                transformedData = crypto.CreateDecryptor(key, init).TransformFinalBlock(
                    data,
                    0,
                    data.Length);
            }

            return transformedData;
        }

        //
        // Open a binary file and decrypt its information into a string.
        // This string is expected to be XML.
        //
        public static string ReadEncryptedDataFromFile(string path)
        {
            // Reads the whole file into memory, decrypts it, and decodes the bytes as UTF-8. A
            // missing file throws FileNotFoundException, which LoadConfiguration also routes to
            // its plain-text retry.
            byte[] data = null;

            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);
            // Stream length is cast to Int32, so the file is read in a single call.
            data = reader.ReadBytes((Int32)stream.Length);
            reader.Close();
            stream.Close();

            data = Crypto(data, EncryptionAction.Decrypt);

            // The caller parses this text as XML. If decryption happened to produce bytes that do
            // not form valid XML, the error appears only at that later parse.
            return Encoding.UTF8.GetString(data, 0, data.Length);
        }

        //
        // Open an Unencrypted binary file.
        // This message can be a variety of data.
        //
        static internal string ReadUnEncryptedDataFromFile(string fileName)
        {
            // Reads a configuration stored as plain text, the fallback used when decryption or
            // parsing fails.
            string fileContents = null;

            // File.OpenText reads UTF-8 and honours a byte-order mark if the file has one.
            StreamReader sReader = File.OpenText(fileName);
            fileContents = sReader.ReadToEnd();
            sReader.Close();

            return fileContents;
        }

        //
        // Save the data to a binary file and encrypt the contents.
        // 
        public static void WriteEncryptedDataToFile(string path, string filedata)
        {
            // The byte count is taken first so the buffer fits the UTF-8 encoding exactly,
            // including characters that need more than one byte.
            byte[] data = new byte[Encoding.UTF8.GetByteCount(filedata)];

            Encoding.UTF8.GetBytes(filedata.ToCharArray(), 0, filedata.Length, data, 0);
            data = Crypto(data, EncryptionAction.Encrypt);

            // FileMode.Create replaces any existing content, which SaveDesktop relies on when it
            // writes the same file three times.
            FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);

            BinaryWriter writer = new BinaryWriter(stream);

            writer.Write(data);
            writer.Close();
            stream.Close();
        }

        /// <summary>
        /// Closes the first content window showing the same document as the task bar's startup
        /// task. Document paths are compared without regard to case. Nothing is closed when there
        /// is no startup task, when it is not document-based, or when no window matches.
        /// </summary>
        static internal void CloseMatchingContentWindow(IAppShell appshell)
        {
            int contentWindowToBeClosed = -1;
            // A direct cast, so a startup task that does not implement ITaskReference throws
            // rather than being skipped.
            ITaskReference taskReference = (ITaskReference)appshell.TaskBar.StartupTask;

            if (taskReference != null)
            {
                IDocumentBasedTask taskDocument = taskReference.ReferencedTask as IDocumentBasedTask;

                if (taskDocument != null)
                {
                    int count = appshell.ContentWindows.Count;

                    for (int i = 0; i < count; i++)
                    {
                        // Each window's task is also cast directly, so every content window is
                        // expected to carry an ITaskReference.
                        ITaskReference tr = (ITaskReference)appshell.ContentWindows.TaskForWindowAt(i);

                        if (tr.ReferencedTask is IDocumentBasedTask)
                        {
                            IDocumentBasedTask task = (IDocumentBasedTask)tr.ReferencedTask;

                            // For example, one path in lower case and another in mixed case still
                            // match, so that window is closed.
                            if (task != null &&
                                String.Compare(taskDocument.Document, task.Document, true) == 0)
                            {
                                contentWindowToBeClosed = i;

                                break;
                            }
                        }
                    }
                }
            }

            // The index is removed only after the loop finishes, so the collection is not changed
            // while it is being scanned.
            if (-1 != contentWindowToBeClosed)
            {
                appshell.ContentWindows.RemoveAt(contentWindowToBeClosed);
            }
        }
        #endregion

        #endregion

        #region Local Enums

        /// <summary>
        /// Selects which direction Crypto transforms the data.
        /// </summary>
        private enum EncryptionAction
        {
            Encrypt,
            Decrypt
        }
        #endregion
    }
}
