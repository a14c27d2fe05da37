/*
 * Records an exception's message as the last error of the object tree that the failing object
 * belongs to, writes the message, parameters and stack to the Windows event log, and then throws a
 * WCF FaultException to the service caller. The tree root comes from
 * ServiceObjectHierarchy.FindTopLevelParent, so an error raised by any child object is read back
 * through GetLastErrorText by the root's GUID. Both methods lock the shared dictionary before
 * using it.
 */
using System;
using System.Collections.Generic;

namespace Sage.CRE.CoreProxy
{
    static class Exceptions
    {
        /// <summary>
        /// Maps a top-level parent GUID to the message of the latest exception raised anywhere
        /// beneath it. Each new error overwrites the previous entry.
        /// </summary>
        static private Dictionary<string, string> _dictTopLevelObjectLastErrorTextDictionary = new Dictionary<string,string>();

        static internal void ThrowFaultException(Exception exception, string strSourceObjectGUID, params object[] parameters)
        {
            string strTopLevelParentGUID = ServiceObjectHierarchy.FindTopLevelParent(strSourceObjectGUID);
            lock (_dictTopLevelObjectLastErrorTextDictionary)
            {
                _dictTopLevelObjectLastErrorTextDictionary[strTopLevelParentGUID] = exception.Message;
            }

            // Write the exception and parameters to the Event Log.
            string strErrorMessage = exception.Message + "\n\nParameters:";
            foreach (object item in parameters)
            {
                // A null parameter is written as the word null, so a null argument cannot throw
                // here and hide the original error.
                strErrorMessage += "\n" + (item != null ? item.ToString() : "null");
            }
            strErrorMessage += "\n\nStack:\n" + exception.StackTrace;
            // If opening or writing the log throws, that exception propagates in place of the
            // FaultException below.
            using (System.Diagnostics.EventLog eventLog = new System.Diagnostics.EventLog("Sage"))
            {
                eventLog.Source = "Core Proxy Service";
                eventLog.WriteEntry(strErrorMessage, System.Diagnostics.EventLogEntryType.Error);
            }
            // Only the message reaches the client; the stack and parameters stay in the event log.
            throw new System.ServiceModel.FaultException(exception.Message);
        }

        static internal string GetLastErrorText(string strTopLevelParentGUID)
        {
            lock (_dictTopLevelObjectLastErrorTextDictionary)
            {
                // Returns null when nothing is recorded for this key. A child's GUID finds nothing
                // unless it is also a root, because entries are stored under roots only.
                if(_dictTopLevelObjectLastErrorTextDictionary.ContainsKey(strTopLevelParentGUID))
                {
                    return _dictTopLevelObjectLastErrorTextDictionary[strTopLevelParentGUID];
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
