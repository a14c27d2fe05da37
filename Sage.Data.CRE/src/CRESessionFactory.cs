using Sage.AOF;

namespace Sage.Data.CRE
{
    /// <summary>
    /// Manages the creation and retreival of <see cref="CRESession"/> instances.
    /// </summary>
    public class CRESessionFactory :
		ISessionFactory
	{
		/// <summary>
		/// Returns the session cached in the session working set, creating and caching one the
		/// first time, with core and system connections already set. Suite is assigned again on
		/// every call.
		/// </summary>
		public static CRESession GetCRESession()
		{
			WorkingSet workingSet = new WorkingSet();
			try
			{
				CRESession session = null;
				if (workingSet.Contains(Constants.Session, WorkingSetScope.Session))
				{
					session = workingSet.GetValue(Constants.Session, WorkingSetScope.Session) as CRESession;
				}
				if (!workingSet.Contains(ConnectionResources.MetaDataLoadInstructions, WorkingSetScope.Session))
				{
					workingSet.AddValue(ConnectionResources.MetaDataLoadInstructions, ConnectionResources.TimberlineOffice, WorkingSetScope.Session);
				}

				if (session == null)
				{
					session = new CRESession();
					ConnectionProvider.EstablishCoreConnection(session);
					ConnectionProvider.EstablishSystemConnection(session);

					workingSet.AddValue(Constants.Session, session, WorkingSetScope.Session);
				}

                session.Suite = ConnectionResources.STOSuite;
				return session;
			}
			finally
			{
				workingSet.Dispose();
			}
		}

		#region ISessionFactory Members

		public ISession GetSession()
		{
			return GetCRESession();
		}

		#endregion
	}
}
