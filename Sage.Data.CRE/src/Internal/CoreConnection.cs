using System;
using System.IO;
using Sage.AOF;
using Sage.Configuration;
using Sage.Data.AOF;
using Sage.Diagnostics;

namespace Sage.Data.CRE.Internal
{
	/// <summary>
	/// <para>This connection initalizer is responsible for providing the framework support for initializing
	/// the core connection resources necessary to provide services to all clients.</para>
	/// </summary>
	public class CoreConnection : ICREConnectionInitializer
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
            // Recreates the query file when either MASTER.QYM or the PVData\MASTER_QYM folder is
            // missing. Both are deleted first so the pair is always rebuilt together. Failures are
            // logged and thrown again.
            try
            {
                string configPath = PathRegistrar.ResolveUrl("tspath://accounting.applicationdata/accounting/global");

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
