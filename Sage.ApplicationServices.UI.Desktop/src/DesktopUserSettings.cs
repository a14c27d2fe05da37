using System;
using System.Collections;
using System.IO;
using Microsoft.Win32;
using Sage.Configuration;
using Sage.Diagnostics;

namespace Sage.ApplicationServices.UI.Desktop
{
	/// <summary>
	/// Per-user settings for the desktop.
	/// </summary>
	public class DesktopUserSettings
	{
		#region Local Variables
		private const string _generalConfigDataPath = "General";
		private const string _dataTableName = "DesktopSettings";
		//the use of these string is not essential but it is in line with the resource
		//pattern used throughout ls1 projects.
		private const string _openHomePageOnSelectKey = "OpenHomepageOnSelect";
		private const string _runHomePageOnLoadKey = "RunHomePageOnLoad";
		private const string _defaultDesktopConfigKey = "DefaultDesktopConfig";
		private const string _lastConfigLocationKey = "LastConfigLocation";
		private const string _lastCrystalReportsLocationKey = "LastCrystalReportLocation";
		private const string _lastWebPageLocationKey = "LastWebPageLocation";
		private const string _defaultHomePageToServer = "DefaultHomePageFolderToServer";
		private const string _defaultHomePageProvider = "DefaultHomePageProvider";
		private static string _baseApplicationConfig;
		private static string _baseApplicationExtensionConfig;
		private const string REGISTRY_DESKTOP_SUBKEY = @"Software\Solvinor\Desktop";
		private const string DEFAULT_DESKTOP_CONFIGURATION_KEY = "DefaultDesktopConfiguration";

		/// <summary>
		/// Both bases start as "Common Desktop". They must be set before the first read of any
		/// setting, because every getter builds its path on each call.
		/// </summary>
		static DesktopUserSettings()
		{
			_baseApplicationConfig = "Common Desktop";
			_baseApplicationExtensionConfig = "Common Desktop";
		}
		#endregion

		#region Constructors/Destructor
		/// <summary>
		/// All members are static, so no instances are made.
		/// </summary>
		private DesktopUserSettings()
		{
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// sets the applications base configuration path folder. This is used explicitely for 
		/// applications that are templates that should be deployed more generally. This value is used 
		/// wherever the non-user specific portion of the code comes into play. The code will still reference as 
		/// a relative path from that point
		/// </summary>
		public static string BaseApplicationConfig
		{
			// Write-only. A null or empty value is rejected before assignment, so the base path is
			// never emptied.
			set
			{
				ArgumentValidator.ValidateNonEmptyString(value, "BaseApplicationConfig", "DesktopUserSettings");
				_baseApplicationConfig = value;
			}
		}

		/// <summary>
		/// sets the applications base configuration folder for user extension folder. This is used explicitly 
		/// for applications that are templates that should be deployed more generally. This value is used 
		/// wherever any extension files are defined that come into play. The code will still reference as 
		/// a relative path from that point.
		/// </summary>
		public static string BaseExtensionConfig
		{
			set
			{
				ArgumentValidator.ValidateNonEmptyString(value, "BaseExtensionConfig", "DesktopUserSettings");
				_baseApplicationExtensionConfig = value;
			}
		}

		/// <summary>
		/// specifies the resources used by this framework
		/// </summary>
		public static string LablesFile
		{
			get
			{
				return Path.Combine(ConfigLocator.ConfigurationFolder, "DesktopLabels.xml");
			}
		}

		/// <summary>
		/// specifies the extension folder
		/// </summary>
		public static string DesktopExtensionsLocation
		{
			get
			{
				// With the default base this gives "Common Desktop\Extensions".
				return Convert.ToString(string.Format("{0}\\Extensions", _baseApplicationExtensionConfig));
			}
		}
		
		/// <summary>
		/// specifies the settings folder
		/// </summary>
		public static string DesktopSettingsLocation
		{
			get
			{
				// With the default base this gives "Common Desktop\Settings". Changing
				// BaseApplicationConfig moves every per-user setting to a new table.
				return Convert.ToString(string.Format("{0}\\Settings", _baseApplicationConfig));
			}
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// Returns Configuration keyed set that is used to manage data specific to the desktop
		/// </summary>
		/// <returns>Configuration keyed value set</returns>
		public static IKeyedValues GetKeyedValueSet()
		{
			// A new keyed set is created on every call. Each get or set reopens it and nothing is
			// cached.
			return DataRegistry.CreateKeyedValueSet(DataScope.LocalData, DesktopSettingsLocation, _dataTableName);
		}

		/// <summary>
		/// The old desktop path is fixed and does not follow BaseApplicationConfig, so its settings
		/// keep being read from the old place after the base is changed.
		/// </summary>
		public static IKeyedValues GetKeyedValueSetForOldDesktop()
		{
			return DataRegistry.CreateKeyedValueSet(DataScope.LocalData, "Common Desktop\\Version 2.0\\Settings", _dataTableName);
		}

		/// <summary>
		/// General method to retrieve boolean value specific to the desktop.
		/// </summary>
		/// <param name="defaultValue">Default value for the current specified key.</param>
		/// <param name="key">Lookup key used to retrieve data.</param>
		/// <returns>boolean representing the setting for the specified key.</returns>
		public static bool GetBooleanDataValue(bool defaultValue, string key)
		{
			// The default applies only when the key is absent. A stored value that is not a
			// boolean string makes Convert.ToBoolean throw instead of falling back.
			bool returnValue = defaultValue;

			IKeyedValues KeySet = GetKeyedValueSet();
			if (KeySet.Contains(_generalConfigDataPath, key))
			{
				returnValue = Convert.ToBoolean(KeySet.GetValue(_generalConfigDataPath, key));
			}

			return returnValue;

		}

		/// <summary>
		/// Sets a boolean value in the data registry table for DesktopUserSettings
		/// </summary>
		/// <param name="dataValue"></param>
		/// <param name="key"></param>
		public static void SetBooleanDataValue(bool dataValue, string key)
		{
			IKeyedValues KeySet = GetKeyedValueSet();
			// Booleans are stored as the strings "True" or "False", and GetBooleanDataValue reads
			// them back with Convert.ToBoolean.
			KeySet.SetValue(_generalConfigDataPath, key,Convert.ToString(dataValue));
		}

		/// <summary>
		/// Gets a string value from the data registry table for DesktopUserSettings.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string GetStringDataValue(string key)
		{
			// A missing key yields an empty string, never null, so callers cannot tell a missing
			// key from one stored empty.
			string returnValue = string.Empty;

			IKeyedValues KeySet = GetKeyedValueSet();

			if (KeySet.Contains(_generalConfigDataPath, key))
			{
				returnValue = KeySet.GetValue(_generalConfigDataPath, key);
			}

			return returnValue;
		}

		/// <summary>
		/// Gets a string value from the data registry table for DesktopUserSettings specifically for the old Desktop.
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string GetStringDataValueForOldDesktop(string key)
		{
			string returnValue = string.Empty;

			IKeyedValues KeySet = GetKeyedValueSetForOldDesktop();

			if (KeySet.Contains(_generalConfigDataPath, key))
			{
				returnValue = KeySet.GetValue(_generalConfigDataPath, key);
			}

			return returnValue;
		}

		/// <summary>
		/// Sets a string value in the data registry table for DesktopUserSettings
		/// </summary>
		/// <param name="dataValue"></param>
		/// <param name="key"></param>
		public static void SetStringDataValue(string dataValue, string key)
		{
			IKeyedValues KeySet = GetKeyedValueSet();
			KeySet.SetValue(_generalConfigDataPath, key, dataValue);
		}
		#endregion

		#region KnownSettings Properties
		/// <summary>
		/// If true, the home page module is run when the configuration is selected.
		/// The default value is true.
		/// </summary>
		public static bool OpenHomePageOnSelect
		{
			get
			{
				// This is true when nothing has been stored yet.
				return GetBooleanDataValue(true, _openHomePageOnSelectKey);
			}
			set
			{
				SetBooleanDataValue(value, _openHomePageOnSelectKey);
			}
		}

		/// <summary>
		/// if true the code will scan the object library for a HomePageModule Record. If it finds one, it will execute that control.
		/// This control is responsible for starting the "home" page processing
		/// </summary>
		public static bool ExecuteHomePageOnConfigurationLoad
		{
			get
			{
				// This is true when nothing has been stored yet.
				return GetBooleanDataValue(true, _runHomePageOnLoadKey);
			}
			set
			{
				SetBooleanDataValue(value, _runHomePageOnLoadKey);
			}
		}

		/// <summary>
		/// This specifies the default start config for the desktop. It is stored 
		/// in the registry under
		/// HKEY_CURRENT_USER/Software/Solvinor/Desktop/
		/// under the value "DefaultDesktopConfiguration"
		/// </summary>
		public static string DefaultConfigurationFile
		{
			get
			{
				return GetDefaultConfigurationFile();
			}
			set
			{
				SetDefaultConfigurationFile(value);
			}
		}

		/// <summary>
		/// This is stored in the HKEY_CURRENT_USER registry hive, not the data registry table, so
		/// it is per Windows user and is not moved along with DesktopSettingsLocation.
		/// </summary>
		private static void SetDefaultConfigurationFile(string value)
		{
			RegistryHelper r = new RegistryHelper(RegistryHive.CurrentUser, REGISTRY_DESKTOP_SUBKEY);
			r.SetKeyValue(DEFAULT_DESKTOP_CONFIGURATION_KEY, value);
		}

		/// <summary>
		/// The registry value is returned exactly as RegistryHelper gives it back. Nothing here
		/// supplies a default when it is missing.
		/// </summary>
		private static string GetDefaultConfigurationFile()
		{
			RegistryHelper r = new RegistryHelper(RegistryHive.CurrentUser, REGISTRY_DESKTOP_SUBKEY);
			return r.GetKeyValue(DEFAULT_DESKTOP_CONFIGURATION_KEY);
		}
		
		/// <summary>
		/// This specifies the default start configuration for the old Desktop. 
		/// </summary>
		public static string DefaultConfigurationFileForOldDesktop
		{
			get
			{
				return GetStringDataValueForOldDesktop(_defaultDesktopConfigKey);
			}
		}

		/// <summary>
		/// Gets and Sets the last location that the user visited on the disk
		/// </summary>
		public static string LastConfigLocation
		{
			get
			{
				return GetStringDataValue(_lastConfigLocationKey);
			}
			set
			{
				SetStringDataValue(value, _lastConfigLocationKey);
			}
		}

		/// <summary>
		/// Gets and Set the last path to a crystal report
		/// </summary>
		public static string LastCrystalReportLocation
		{
			get
			{
				return GetStringDataValue(_lastCrystalReportsLocationKey);
			}
			set
			{
				SetStringDataValue(value, _lastCrystalReportsLocationKey);
			}
		}

		/// <summary>
		/// Gets and sets the last path to an html file
		/// </summary>
		public static string LastWebPageLocation
		{
			get
			{
				return GetStringDataValue(_lastWebPageLocationKey);
			}
			set
			{
				SetStringDataValue(value, _lastWebPageLocationKey);
			}
		}

		/// <summary>
		/// Gets and Sets the module ID for the module that defines the HomePage provider.
		/// </summary>
		public static string DefaultHomePageProvider
		{
			get
			{
				return GetStringDataValue(_defaultHomePageProvider);
			}
			set
			{
				SetStringDataValue(value, _defaultHomePageProvider);
			}
		}

		/// <summary>
		/// By default the HomePageModule and HomePageProvider have a way to register their content
		/// using a folder sync. This propertly defines whether or not to use the folder sync to 
		/// update the files on the local disk. If someone decides to convert the folder sync to a web 
		/// server sync, this should be changed to false.
		/// </summary>
		public static bool DefaultHomePageFolderToServer
		{
			get
			{
				// This is true when nothing has been stored yet.
				return GetBooleanDataValue(true, _defaultHomePageToServer);
			}
			set
			{
				SetBooleanDataValue(value, _defaultHomePageToServer);
			}
		}

		/// <summary>
		/// the extended categories registered on the applications extension directory
		/// </summary>
		public static TemplateInfo[] TemplateCategoryProviders
		{
			get
			{
				TemplateInfo[] templatesArray = null;

				// Template folders are read from global data under the extension location, unlike
				// the per-user flags, which use local data.
				IKeyedValues keydValues = DataRegistry.CreateKeyedValueSet(DataScope.GlobalData,
					DesktopExtensionsLocation, "Extensions");

				IKeyValueSet[] extended = keydValues.GetAllKeyValueSets("TemplateFolders");
				TemplateInfo common = new TemplateInfo("Common",
					PathRegistrar.ResolveUrl(string.Format(@"specialpath://librarymanager.SharedConfigLocation\{0}\Templates\{1}",
																											 ConfigLocator.BaseConfigPath, ConfigLocator.LangId)));

				// The built-in "Common" category is always element 0, whether or not any extension
				// folders are registered, so callers never get an empty or null array.
				if (extended.Length > 0)
				{
					ArrayList extensionTemplates = new ArrayList();
					for (int i = 0; i < extended.Length; i++)
					{
						// Registered values may be specialpath URLs, so each one is resolved
						// first. It is lower-cased so the trailing-slash check and later
						// comparisons do not depend on case.
						string path = PathRegistrar.ResolveUrl(extended[i].Value).ToLower();
						// A two-character path such as "c:" is a bare drive, and on its own it
						// names the current directory on that drive. GetDirectoryRoot turns "c:"
						// into "c:\", the real root, so that root keeps its slash; a registered
						// "c:\" keeps it too.
						if (path.Length == 2)				//see if this is a drive letter
						{
							path = Directory.GetDirectoryRoot(path);
						}
						else if (path.EndsWith(@"\") && !path.EndsWith(@":\"))
						{
							path = path.Substring(0, path.Length - 1);
						}
						// A folder is listed only if it exists and holds at least one subfolder.
						// Missing or empty folders are dropped without notice, so the result can
						// be shorter than the registered set.
						if (Directory.Exists(path))
						{
							if (Directory.GetDirectories(path).Length > 0)
							{
								extensionTemplates.Add(new TemplateInfo(extended[i].Key, path));
							}
						}
					}
					// One extra slot is kept for "Common". For example, 3 usable extension folders
					// give an array of length 4, with the extensions at indexes 1 to 3 in registry
					// order.
					templatesArray = new TemplateInfo[extensionTemplates.Count + 1];
					templatesArray[0] = common;
					for (int i = 0; i < extensionTemplates.Count; i++)
					{
						templatesArray[i + 1] = (TemplateInfo)extensionTemplates[i];
					}

				}
				else
				{
					templatesArray = new TemplateInfo[1];
					templatesArray[0] = common;
				}

				return templatesArray;
			}
		}
		#endregion
	}//end DesktopUserSettings
}//end namespace
