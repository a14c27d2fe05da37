// Stand-in for the installation's path services (Sage.Configuration): every folder and every
// tspath:// URL resolves to a folder under the stand-in root (Stubs.StandInRoot).
using System;
using System.IO;
using Stubs;

namespace Sage.Configuration
{
    public static class Paths
    {
        public static string ConfigFolder
        {
            get { return StandInRoot.SubFolder("Config"); }
        }

        public static string SharedFolder
        {
            get { return ResolveUrl("tspath://shared"); }
        }

        public static string ResolveUrl(string url)
        {
            return PathRegistrar.ResolveUrl(url);
        }

        public static class AccountingPaths
        {
            public static string ReportsFolder
            {
                get { return StandInRoot.SubFolder("Reports"); }
            }
        }
    }

    public static class PathRegistrar
    {
        /// <summary>
        /// "scheme://a/b\c" becomes root\scheme\a\b\c; "specialpath://librarymanager.SharedConfigLocation\a"
        /// starts from that folder; a plain path is returned as it is.
        /// </summary>
        public static string ResolveUrl(string url)
        {
            int schemeEnd = url == null ? -1 : url.IndexOf("://", StringComparison.Ordinal);
            if (schemeEnd < 0)
            {
                return url;
            }
            string path = Path.Combine(StandInRoot.Folder, url.Substring(0, schemeEnd).ToLowerInvariant());
            string[] special = { "librarymanager.SharedConfigLocation", "librarymanager.UserConfigLocation" };
            foreach (string name in special)
            {
                if (url.Substring(schemeEnd + 3).StartsWith(name, StringComparison.OrdinalIgnoreCase))
                {
                    path = name == special[0] ? LibraryManager.SharedConfigLocation : LibraryManager.UserConfigLocation;
                    url = url.Substring(0, schemeEnd + 3) + url.Substring(schemeEnd + 3 + name.Length);
                }
            }
            foreach (string name in url.Substring(schemeEnd + 3).Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                path = Path.Combine(path, name);
            }
            return path;
        }
    }
}
