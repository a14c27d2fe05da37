using System;
using System.Collections.Generic;
using Sage.AOF;
using Sage.Data.AOF;

namespace Sage.Data.CRE
{
    /// <summary>
    /// The session that holds the user, the company and the connections of one application. Every
    /// property is kept under its own name, so <see cref="GetObject"/> returns the same object as the
    /// property of that name (for example "CoreConnection" or "CompanyDataFolderConnection").
    /// </summary>
    public class CRESession : ISession
    {
        private readonly Dictionary<string, object> _objects = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the object stored under the name, or null.
        /// </summary>
        public object GetObject(string name)
        {
            object value;
            _objects.TryGetValue(name, out value);
            return value;
        }

        private void SetObject(string name, object value)
        {
            _objects[name] = value;
        }

        public string UserName
        {
            get { return GetObject("UserName") as string; }
            set { SetObject("UserName", value); }
        }

        public string Password
        {
            get { return GetObject("Password") as string; }
            set { SetObject("Password", value); }
        }

        public string Suite
        {
            get { return GetObject("Suite") as string; }
            set { SetObject("Suite", value); }
        }

        public string CompanyId
        {
            get { return GetObject("CompanyId") as string; }
            set { SetObject("CompanyId", value); }
        }

        /// <summary>
        /// The company's name.
        /// </summary>
        public string Company
        {
            get { return GetObject("Company") as string; }
            set { SetObject("Company", value); }
        }

        public string CompanyDataFolder
        {
            get { return GetObject("CompanyDataFolder") as string; }
            set { SetObject("CompanyDataFolder", value); }
        }

        public string CompanyDataFolderId
        {
            get { return GetObject("CompanyDataFolderId") as string; }
            set { SetObject("CompanyDataFolderId", value); }
        }

        public IConnectionInfo CoreConnection
        {
            get { return GetObject("CoreConnection") as IConnectionInfo; }
            set { SetObject("CoreConnection", value); }
        }

        public IConnectionInfo SystemConnection
        {
            get { return GetObject("SystemConnection") as IConnectionInfo; }
            set { SetObject("SystemConnection", value); }
        }

        public IConnectionInfo CompanyDataFolderConnection
        {
            get { return GetObject("CompanyDataFolderConnection") as IConnectionInfo; }
            set { SetObject("CompanyDataFolderConnection", value); }
        }
    }
}
