/*
 * Answers remote requests for a database's tables. It finds the database by GUID and turns each
 * table into a GUID reference registered as a child of that database, so dereferencing the
 * database later also drops its tables. A null table list gives null, and errors go to
 * ThrowFaultException.
 */
using System;
using System.ServiceModel;

using Sage.STO.Core.Reporting;

namespace Sage.CRE.CoreProxy.Reporting {
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single,
                     ConcurrencyMode = ConcurrencyMode.Single,
                     UseSynchronizationContext = true)]
    public class DatabaseService : ServiceBase<DatabaseService, IDatabase>, IDatabaseService {

        //==============================================================================
        // IDatabaseService interface
        //==============================================================================

        public string[] GetDatabaseTables(string strDatabaseGUID) {
            try {
                var database = GetObject(strDatabaseGUID);
                var tables = database.DatabaseTables;
                // The DatabaseTableService instantiation uses the same ServiceObjectHierarchy
                // dictionaries, so the returned GUIDs resolve from any service.
                return (tables != null) ? ServiceBase<DatabaseTableService, IDatabaseTable>.CreateReferences(strDatabaseGUID, tables) : null;
            }
            catch(Exception e) {
                Exceptions.ThrowFaultException(e, strDatabaseGUID);

                // Never gets here, just to make compiler happy
                return null;
            }
        }
    }
}
