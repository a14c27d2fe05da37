// Stand-in for the installation's configuration locations (Sage.Configuration), all under the
// stand-in root: SharedConfig, UserConfig, Configuration (application settings and labels) and
// Resources (help files).
using System;
using System.Reflection;
using Stubs;

namespace Sage.Configuration
{
    public static class ConfigLocator
    {
        public static string ConfigurationFolder
        {
            get { return StandInRoot.SubFolder("Configuration"); }
        }

        public static string ResourceFolder
        {
            get { return StandInRoot.SubFolder("Resources"); }
        }

        public static string BaseConfigPath
        {
            get { return "Common Desktop"; }
        }

        public static int LangId
        {
            get { return 1033; }
        }
    }

    public static class LibraryManager
    {
        public static string SharedConfigLocation
        {
            get { return StandInRoot.SubFolder("SharedConfig"); }
        }

        public static string UserConfigLocation
        {
            get { return StandInRoot.SubFolder("UserConfig"); }
        }
    }

    public static class AssemblyConfigurationFileVersion
    {
        public static Version GetVersion(Assembly assembly)
        {
            return (assembly ?? Assembly.GetExecutingAssembly()).GetName().Version;
        }
    }
}
