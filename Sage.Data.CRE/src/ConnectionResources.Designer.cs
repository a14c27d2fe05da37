namespace Sage.Data.CRE {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ConnectionResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ConnectionResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Sage.Data.CRE.ConnectionResources", typeof(ConnectionResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CantConnectToDatabase {
            get {
                return ResourceManager.GetString("CantConnectToDatabase", resourceCulture);
            }
        }

        internal static string CantConnectToDataFolder {
            get {
                return ResourceManager.GetString("CantConnectToDataFolder", resourceCulture);
            }
        }

        internal static string CheckTablesQuery {
            get {
                return ResourceManager.GetString("CheckTablesQuery", resourceCulture);
            }
        }

        internal static string CompanyDatabaseName {
            get {
                return ResourceManager.GetString("CompanyDatabaseName", resourceCulture);
            }
        }

        internal static string CompanyDataFolder {
            get {
                return ResourceManager.GetString("CompanyDataFolder", resourceCulture);
            }
        }

        internal static string CompanyDataFolderId {
            get {
                return ResourceManager.GetString("CompanyDataFolderId", resourceCulture);
            }
        }

        internal static string CompanyId {
            get {
                return ResourceManager.GetString("CompanyId", resourceCulture);
            }
        }

        internal static string CompanyIdParam {
            get {
                return ResourceManager.GetString("CompanyIdParam", resourceCulture);
            }
        }

        internal static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }

        internal static string CompanyNameAlreadyInList {
            get {
                return ResourceManager.GetString("CompanyNameAlreadyInList", resourceCulture);
            }
        }

        internal static string CompanyNameParam {
            get {
                return ResourceManager.GetString("CompanyNameParam", resourceCulture);
            }
        }

        internal static string CompanyNotFound {
            get {
                return ResourceManager.GetString("CompanyNotFound", resourceCulture);
            }
        }

        internal static string DatabaseNameParam {
            get {
                return ResourceManager.GetString("DatabaseNameParam", resourceCulture);
            }
        }

        internal static string DataFolderDescription {
            get {
                return ResourceManager.GetString("DataFolderDescription", resourceCulture);
            }
        }

        internal static string DataFolderHide {
            get {
                return ResourceManager.GetString("DataFolderHide", resourceCulture);
            }
        }

        internal static string DataFolderHintPathId {
            get {
                return ResourceManager.GetString("DataFolderHintPathId", resourceCulture);
            }
        }

        internal static string DataFolderPath {
            get {
                return ResourceManager.GetString("DataFolderPath", resourceCulture);
            }
        }

        internal static string DataFolderPathParam {
            get {
                return ResourceManager.GetString("DataFolderPathParam", resourceCulture);
            }
        }

        internal static string DataFolderType {
            get {
                return ResourceManager.GetString("DataFolderType", resourceCulture);
            }
        }

        internal static string FailedToGetDefaultPath {
            get {
                return ResourceManager.GetString("FailedToGetDefaultPath", resourceCulture);
            }
        }

        internal static string MetaDataLoadInstructions {
            get {
                return ResourceManager.GetString("MetaDataLoadInstructions", resourceCulture);
            }
        }

        internal static string PasswordParam {
            get {
                return ResourceManager.GetString("PasswordParam", resourceCulture);
            }
        }

        internal static string SessionNotNull {
            get {
                return ResourceManager.GetString("SessionNotNull", resourceCulture);
            }
        }

        internal static string SpecificDatabaseQuery {
            get {
                return ResourceManager.GetString("SpecificDatabaseQuery", resourceCulture);
            }
        }

        internal static string STOSuite {
            get {
                return ResourceManager.GetString("STOSuite", resourceCulture);
            }
        }

        internal static string TimberlineOffice {
            get {
                return ResourceManager.GetString("TimberlineOffice", resourceCulture);
            }
        }

        internal static string UnableToGainProperPermissions {
            get {
                return ResourceManager.GetString("UnableToGainProperPermissions", resourceCulture);
            }
        }

        internal static string UserNameParam {
            get {
                return ResourceManager.GetString("UserNameParam", resourceCulture);
            }
        }

        internal static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
    }
}
