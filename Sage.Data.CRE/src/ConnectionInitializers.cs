using System;
using System.Globalization;
using Sage.AOF;
using Sage.Data.AOF;

namespace Sage.Data.CRE
{
    /// <summary>
    /// Provides methods to facilitate the initialization of Sage 50 configuration resources and company databases for
    /// <see cref="ICREConnectionInitializer"/> implementations.
    /// </summary>
    public class ConnectionInitializers
    {
        /// <summary>
        /// Creates a <see cref="ConnectionInitializers"/> instance.
        /// </summary>
        /// <returns></returns>
        public static ConnectionInitializers Load()
        {
            return new ConnectionInitializers();
        }

        /// <summary>
        /// Initializes the core configuration resource or the company data folder, depending on the
        /// specified connection type. Errors are logged and thrown again.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="connectionType"></param>
        public void InitializeConnection(CRESession session, string connectionType)
        {
            try
            {
                ICREConnectionInitializer connectionInitializer = null;

                if (String.Compare(connectionType, "CoreConnection", true, CultureInfo.CurrentCulture) == 0)
                {
                    connectionInitializer = new Internal.CoreConnection();
                }
                else if (String.Compare(connectionType, "CompanyDataFolderConnection", true, CultureInfo.CurrentCulture) == 0)
                {
                    connectionInitializer = new Internal.CompanyDataFolderConnection();
                }

                // The name is also used as the key for the session object, so the name and the
                // stored connection must match.
                connectionInitializer.InitializeConnection(session, session.GetObject(connectionType) as IConnectionInfo);
            }
            catch (Exception e)
            {
                Sage.Diagnostics.EventLogger.LogException(e);
                throw;
            }
        }
    }
}
