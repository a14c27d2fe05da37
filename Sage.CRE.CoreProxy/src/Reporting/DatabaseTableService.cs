/*
 * Exposes a database table's logon, connection-property and location operations as a WCF service
 * addressed by GUID strings. Each method looks up the target with GetObject, then forwards the
 * call or property access. Any exception goes to Exceptions.ThrowFaultException with the GUID and
 * the call's other arguments. One service instance handles all calls, one at a time.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;
using IDatabaseTable = Sage.STO.Core.Reporting.IDatabaseTable;

namespace Sage.CRE.CoreProxy.Reporting
{
    /// <summary>
    /// InstanceContextMode.Single keeps one service object for all clients, and
    /// ConcurrencyMode.Single lets only one call run at a time. UseSynchronizationContext
    /// dispatches calls on the synchronization context captured when the host opens.
    /// </summary>
    [ServiceBehavior(
        InstanceContextMode = InstanceContextMode.Single,
        ConcurrencyMode = ConcurrencyMode.Single,
        UseSynchronizationContext = true)]
    public class DatabaseTableService : ServiceBase< DatabaseTableService, IDatabaseTable >, IDatabaseTableService
    {
        /// <summary>
        /// Parameterless, so WCF can create the single instance.
        /// </summary>
        public DatabaseTableService()
        {
        }

		public void SetLogonInfo(string strDatabaseTableGUID, string strServerName, string strDatabaseName, string strUserID, string strUserPassword)
		{
            try
            {
                GetObject(strDatabaseTableGUID).SetLogonInfo(strServerName, strDatabaseName, strUserID, strUserPassword);
            }
            catch (Exception ex)
            {
                // The argument array lists the call's parameters after the GUID, in their declared
                // order.
                Exceptions.ThrowFaultException(ex, strDatabaseTableGUID, new object[] { strServerName,strDatabaseName,strUserID, strUserPassword });
            }
        }

        public void SetDataSourceFromRecordsetXML(string strDatabaseTableGUID, string strXML)
		{
			try
			{
                GetObject(strDatabaseTableGUID).SetDataSourceFromRecordsetXML(strXML);
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID, new object[] { strXML });
			} 
		}
		public void AddConnectionProperty(string strDatabaseTableGUID, string strName, string strValue)
		{
			try
			{
                GetObject(strDatabaseTableGUID).AddConnectionProperty(strName, strValue);
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID, new object[] { strName, strValue });
			}			
		}
		public void DeleteConnectionProperty(string strDatabaseTableGUID, string strName)
		{
			try
			{
                GetObject(strDatabaseTableGUID).DeleteConnectionProperty(strName);
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID, new object[] { strName });
			}			
		}
        public void DeleteAllConnectionProperties(string strDatabaseTableGUID)
		{
			try
			{
                GetObject(strDatabaseTableGUID).DeleteAllConnectionProperties();
			}
			catch (Exception ex)
			{            
				// With no other parameters, only the exception and the GUID are passed on.
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			}
        }

        public void ApplyLogonInfo(string strDatabaseTableGUID)
		{
			try
			{
                GetObject(strDatabaseTableGUID).ApplyLogonInfo();
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			} 
		}
        public bool TestConnectivity(string strDatabaseTableGUID)
        {
            try
            {
                // The table object's own result is returned unchanged.
                return GetObject(strDatabaseTableGUID).TestConnectivity();
            }
            catch (Exception ex)
            {
                Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
            }
            // Reached only if ThrowFaultException returns without throwing; the caller then
            // receives false.
            return false;
        }

        public string GetName(string strDatabaseTableGUID)
		{
			try
			{
                return GetObject(strDatabaseTableGUID).Name;
			}
			catch (Exception ex)
			{				
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			}
			// As in TestConnectivity, null is returned only when ThrowFaultException returns.
			return null;
		}
		public void SetLocation(string strDatabaseTableGUID, string strLocation)
		{
			try
			{
                // Location is a settable property on the table object, and GetLocation reads it
                // back.
                GetObject(strDatabaseTableGUID).Location = strLocation;
			}
			catch (Exception ex)
			{				
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID, new object[] { strLocation });
			}					
		}
        public string GetLocation(string strDatabaseTableGUID)
		{
			try
			{
                return GetObject(strDatabaseTableGUID).Location;
			}
			catch (Exception ex)
			{				
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			}
			return null;
		}
		public string GetDLLName(string strDatabaseTableGUID)
		{
			try
			{
                return GetObject(strDatabaseTableGUID).DLLName;
			}
			catch (Exception ex)
			{				
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			}
			return null;
		}
        public string GetLogOnServerName(string strDatabaseTableGUID)
		{
			try
			{
                return GetObject(strDatabaseTableGUID).LogOnServerName;
			}
			catch (Exception ex)
			{				
				Exceptions.ThrowFaultException(ex, strDatabaseTableGUID);
			}
			return null;
		}
    }
}
