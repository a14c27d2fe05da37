using System;
using System.IO;
using Sage.AOF;
using Sage.Data.AOF;
using Sage.Diagnostics;

namespace Sage.Data.CRE.Internal
{
	/// <summary>
	/// <para>This connection initalizer is responsible for providing the framework support for initializing
	/// the company data folder connection resources.</para>
	/// </summary>
	public class CompanyDataFolderConnection : ICREConnectionInitializer
	{
		#region ICREConnectionInitializer Members

        /// <summary>
        /// <para>Core routine that attempts to initalize the design time components necessary to complete this
        /// connection.</para>
        /// </summary>
        /// <param name="session">The session that holds the connection information that is generally
        /// resolved by the CRE connection framework at runtime.</param>
        /// <param name="connection">The actual connection information specific to an implementation of the connection interface.</param>
		public void InitializeConnection(CRESession session, IConnectionInfo connection)
		{
			// Same rebuild check as the core initializer, but inside the session's company data
			// folder. This depends on CompanyDataFolder being resolved beforehand. Errors are
			// logged and thrown again.
			try
			{
				string configPath = session.CompanyDataFolder;

                string conversionFile = Path.Combine(configPath, "MASTER.QYM");
                string configurationPath = Path.Combine(Path.Combine(configPath, "PVData"), "MASTER_QYM");

                if (!Directory.Exists(configurationPath) || (!File.Exists(conversionFile)))
                {
                    if (Directory.Exists(configurationPath))
                        Directory.Delete(configurationPath, true);

                    if (File.Exists(conversionFile))
                        File.Delete(conversionFile);

                    DataAccessor accessor = new DataAccessor(connection);
                    accessor.ExecuteNonQueryCommand("Create File \"MASTER.QYM\" with \"QYM.DCT\"");
				}
			}
			catch (Exception e)
			{
				EventLogger.LogException(e);
				throw;
			}
		}
		#endregion
	}
}
