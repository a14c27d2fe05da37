/*
 * Exposes the mail, destination, format and file-name settings of an export-options object as a
 * WCF service, with one Set and one Get method per setting. Each method finds the object by its
 * GUID string with GetObject and reads or assigns one property. Exceptions go to
 * Exceptions.ThrowFaultException with the GUID and, for setters, the new value. If that call
 * returns, getters fall back to null, NoDestination or NoFormat.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// One shared instance serves every client, one call at a time, on the synchronization context
	/// captured when the host opens.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Single,
		UseSynchronizationContext = true)]
	public class ExportOptionsService : ServiceBase<ExportOptionsService, IExportOptions >, IExportOptionsService
	{
		/// <summary>
		/// Parameterless, so WCF can build the single instance.
		/// </summary>
		public ExportOptionsService()
		{
		}

		/// <summary>
		/// Each setter here assigns the given value straight to the property of the same name, with
		/// no checks of its own.
		/// </summary>
		public void SetMailToList(string strExportOptionsGUID,string strList)
		{
			try
			{
                GetObject(strExportOptionsGUID).MailToList = strList;
			}
			catch (Exception ex)
			{
				// The new value goes into the argument array, so it is passed to
				// ThrowFaultException along with the GUID.
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strList });
			}
		}
		public string GetMailToList(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).MailToList;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			return null;
		}
		public void SetMailSubject(string strExportOptionsGUID, string strSubject)
		{
			try
			{
                GetObject(strExportOptionsGUID).MailSubject = strSubject;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strSubject });
			}
		}
		public string GetMailSubject(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).MailSubject;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			return null;
		}
		public void SetMailMessage(string strExportOptionsGUID, string strMessage)
		{
			try
			{
                GetObject(strExportOptionsGUID).MailMessage = strMessage;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strMessage });
			}
		}
		public string GetMailMessage(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).MailMessage;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			return null;
		}
		public void SetDestinationType(string strExportOptionsGUID, ExportDestinationType eType)
		{
			try
			{
                GetObject(strExportOptionsGUID).DestinationType = eType;
			}
			catch (Exception ex)
			{
				// The enum value is boxed into the object array, just like the string values in
				// the other setters.
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { eType });
			}
		}
		public ExportDestinationType GetDestinationType(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).DestinationType;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			// NoDestination is returned only if ThrowFaultException returns without throwing.
			return ExportDestinationType.NoDestination;
		}
		public void SetFormatType(string strExportOptionsGUID, ExportFormatType eType)
		{
			try
			{
                GetObject(strExportOptionsGUID).FormatType = eType;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { eType });
			}
		}
		public ExportFormatType GetFormatType(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).FormatType;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			// Same fallback as GetDestinationType, but with NoFormat.
			return ExportFormatType.NoFormat;
		}
		public void SetHTMLFileName(string strExportOptionsGUID, string strFilename)
		{
			try
			{
                // Assigns only HTMLFileName; the XML and disk file names are separate properties
                // with their own methods.
                GetObject(strExportOptionsGUID).HTMLFileName = strFilename;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strFilename });
			}
		}
		public string GetHTMLFileName(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).HTMLFileName;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			return null;
		}
		public void SetXMLFileName(string strExportOptionsGUID, string strFilename)
		{
			try
			{
                GetObject(strExportOptionsGUID).XMLFileName = strFilename;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strFilename });
			}
		}
		public string GetXMLFileName(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).XMLFileName;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			return null;
		}
		public void SetDiskFileName(string strExportOptionsGUID, string strFilename)
		{
			try
			{
                GetObject(strExportOptionsGUID).DiskFileName = strFilename;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID, new object[] { strFilename });
			}
		}
		public string GetDiskFileName(string strExportOptionsGUID)
		{
			try
			{
				return GetObject(strExportOptionsGUID).DiskFileName;
			}
			catch (Exception ex)
			{
				Exceptions.ThrowFaultException(ex, strExportOptionsGUID);
			}
			// Null is reached only if ThrowFaultException returns.
			return null;
		}

	}
}
