/*
 * Exposes a report preview form's settings and actions as WCF operations, each keyed by the form's
 * identifier string. Every operation first resolves the form through the base class's GetObject.
 * Getters then read the interface property directly, while actions and setters cast to ReportForm
 * and run the change through the form's Invoke. Any exception, including a failed lookup or cast,
 * is passed to Exceptions.ThrowFaultException together with the call's arguments. The class has no
 * fields of its own, so all state lives in the forms it looks up, and reports cross the boundary
 * as ReportService references rather than objects.
 */
using System.ServiceModel;
using Sage.STO.Core.Reporting;
using Sage.STO.Core.Proxy;
using System;
using System.Collections.Generic;

namespace Sage.CRE.CoreProxy.Reporting
{
	/// <summary>
	/// Single-instance, context-serialized host; all operations come from the base class.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Single,
		UseSynchronizationContext = true)]
	public class ReportFormService : ServiceBase<ReportFormService, IReportForm>, IReportFormService
	{
		public ReportFormService()
		{
		}

		/// <summary>
		/// Factory for a new preview window. The form is built by MessagingForm, so it belongs to that
		/// form's UI thread and not to the calling thread.
		/// </summary>
		public static IReportForm CreateObject()
		{
			return MessagingForm.CreateReportForm();
		}

		public IntPtr GetWindowHandle(string strReportFormGUID)
		{
			try
			{
				// The handle is read straight from the interface without Invoke, so this runs on
				// the dispatching thread; the setters below take the other route.
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.GetWindowHandle();
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				// This return only gives the catch path the value the compiler requires; a caller
				// sees IntPtr.Zero only if ThrowFaultException returns instead of throwing.
				return IntPtr.Zero;
			}
		}

		public void Activate(string strReportFormGUID)
		{
			try
			{
				// The cast to ReportForm is needed for Invoke; if the registered object is some
				// other IReportForm, the InvalidCastException lands in the catch and becomes a
				// fault like any other error.
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// Casting back to IReportForm inside the lambda makes the call bind to the
				// interface's Activate, which can differ from a same-named member declared on
				// ReportForm itself.
				obj.Invoke(new Action(() => ((IReportForm)obj).Activate()));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
			}
		}

		public void Close(string strReportFormGUID)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// Only GetIsFormClosed checks DoesObjectExist first; this and the other operations
				// go straight to GetObject even after the form has closed.
				obj.Invoke(new Action(() => ((IReportForm)obj).Close()));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
			}
		}

		public void SetReportSource(string strReportFormGUID)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// SetReportSource takes no argument and is reached through the ReportForm type,
				// not the interface.
				obj.Invoke(new Action(() => obj.SetReportSource()));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
			}
		}

		/// <summary>
		/// The report is looked up by its own identifier in ReportService before the form is fetched.
		/// </summary>
		public void SetReport(string strReportFormGUID, string strReportGUID)
		{
			try
			{
				// An unknown report identifier fails here, before the form is touched, and the
				// fault then carries both identifiers.
				IReport objReport = ReportService.GetObject(strReportGUID);
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The lambda captures objReport, so the form receives the object that was resolved
				// on the calling thread.
				obj.Invoke(new Action(() => obj.Report = objReport));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strReportGUID);
			}
		}

		public string GetReport(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				IReport report = obj.Report;
				// A form with no report yields null rather than a reference. Otherwise the
				// reference is taken with a null first argument, unlike subreport references,
				// which pass their owner's identifier.
				return (report == null) ? null : ReportService.GetReference(null, report);
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}

		public void SetShowEmailPDFButton(string strReportFormGUID, bool bShow)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// Like every setter here, the value is captured and assigned inside Invoke, while
				// the matching getter reads without it.
				obj.Invoke(new Action(() => obj.ShowEmailPDFButton = bShow));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, bShow);
			}
		}

		public bool GetShowEmailPDFButton(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.ShowEmailPDFButton;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				// false here is the fault-path fallback, not a reading of the form.
				return false;
			}
		}

		public void SetActivateFormMessage(string strReportFormGUID, int nMessageID)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The message ID is stored as given, and no check is made here on its value.
				obj.Invoke(new Action(() => obj.ActivateFormMessage = nMessageID));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, nMessageID);
			}
		}

		public int GetActivateFormMessage(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.ActivateFormMessage;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				// 0 is the fallback on the fault path for each of the three message-ID getters.
				return 0;
			}
		}

		public void SetReportPrintedMessage(string strReportFormGUID, int nMessageID)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				obj.Invoke(new Action(() => obj.ReportPrintedMessage = nMessageID));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, nMessageID);
			}
		}

		public int GetReportPrintedMessage(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.ReportPrintedMessage;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return 0;
			}
		}

		public void SetFormClosedMessage(string strReportFormGUID, int nMessageID)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				obj.Invoke(new Action(() => obj.FormClosedMessage = nMessageID));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, nMessageID);
			}
		}

		public int GetFormClosedMessage(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.FormClosedMessage;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return 0;
			}
		}

		public void SetIsFormClosed(string strReportFormGUID, bool bIsFormClosed)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				obj.Invoke(new Action(() => obj.IsFormClosed = bIsFormClosed));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, bIsFormClosed);
			}
		}

		public bool GetIsFormClosed(string strReportFormGUID)
		{
			try
			{
				// A closed form has dereferenced itself; GetObject would create a new one.
				if (!DoesObjectExist(strReportFormGUID))
				{
					// Any identifier that is not registered counts as closed, including one that
					// was never created. For example, a mistyped identifier gets true, not a
					// fault.
					return true;
				}
				IReportForm obj = GetObject(strReportFormGUID);
				// This is reached only for a live registration, so the form's own flag decides the
				// answer.
				return obj.IsFormClosed;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				// false is returned only if the fault call returns, which is the opposite of the
				// missing-object answer above.
				return false;
			}
		}

		public void SetTitleText(string strReportFormGUID, string strTitleText)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				obj.Invoke(new Action(() => obj.TitleText = strTitleText));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strTitleText);
			}
		}

		public string GetTitleText(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.TitleText;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}

		public void SetParentWindowHandle(string strReportFormGUID, IntPtr hwndParent)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The handle passes through unchanged, so IntPtr.Zero reaches ParentWindowHandle
				// as is.
				obj.Invoke(new Action(() => obj.ParentWindowHandle = hwndParent));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, hwndParent);
			}
		}

		public IntPtr GetParentWindowHandle(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.ParentWindowHandle;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return IntPtr.Zero;
			}
		}

		public void SetVisible(string strReportFormGUID, bool bVisible)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// Visibility is changed through Invoke, whereas GetVisible reads the property on
				// the dispatching thread.
				obj.Invoke(new Action(() => obj.Visible = bVisible));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, bVisible);
			}
		}

		public bool GetVisible(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.Visible;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return false;
			}
		}

		public void SetOpacity(string strReportFormGUID, double dOpacity)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// No range check happens here. For example, 1.5 reaches Opacity unchanged, and any
				// limiting is left to the form's property.
				obj.Invoke(new Action(() => obj.Opacity = dOpacity));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, dOpacity);
			}
		}

		public double GetOpacity(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.Opacity;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				// 0 is the fault-path fallback, which matches a fully transparent opacity value.
				return 0;
			}
		}

		public void SetKillProxyOnClose(string strReportFormGUID, bool bKillProxyOnClose)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The flag is only stored on the form here; nothing in this class acts on it.
				obj.Invoke(new Action(() => obj.KillProxyOnClose = bKillProxyOnClose));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, bKillProxyOnClose);
			}
		}

		public bool GetKillProxyOnClose(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.KillProxyOnClose;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return false;
			}
		}

		public void AddEmailAddress(string strReportFormGUID, string strEmailAddress)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// This hands over a single address, whereas SetEmailAddresses assigns a whole list
				// in one step.
				obj.Invoke(new Action(() => obj.AddEmailAddress(strEmailAddress)));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strEmailAddress);
			}
		}

		public void SetEmailAddresses(string strReportFormGUID, List<string> listEmailAddresses)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The deserialized list is assigned as one property value inside Invoke.
				obj.Invoke(new Action(() => obj.EmailAddresses = listEmailAddresses));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, listEmailAddresses);
			}
		}

		public List<string> GetEmailAddresses(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				// The form's list is returned as the property gives it and is read without Invoke.
				return obj.EmailAddresses;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}

		public void SetEmailSubjectText(string strReportFormGUID, string strText)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The subject text is assigned as given, null included, since nothing here checks
				// it.
				obj.Invoke(new Action(() => obj.EmailSubjectText = strText));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strText);
			}
		}

		public string GetEmailSubjectText(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.EmailSubjectText;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}

		public void SetEmailBodyText(string strReportFormGUID, string strText)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The body text follows the same route as the subject: captured, then assigned
				// inside Invoke.
				obj.Invoke(new Action(() => obj.EmailBodyText = strText));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strText);
			}
		}

		public string GetEmailBodyText(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				return obj.EmailBodyText;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}

		public void SetEmailAttachmentFilename(string strReportFormGUID, string strFilename)
		{
			try
			{
				ReportForm obj = (ReportForm)GetObject(strReportFormGUID);
				// The filename is passed to the form unchanged, and no path or extension handling
				// happens here.
				obj.Invoke(new Action(() => obj.EmailAttachmentFilename = strFilename));
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID, strFilename);
			}
		}

		public string GetEmailAttachmentFilename(string strReportFormGUID)
		{
			try
			{
				IReportForm obj = GetObject(strReportFormGUID);
				// Like the other string getters, this returns null only on the fault path if
				// ThrowFaultException returns.
				return obj.EmailAttachmentFilename;
			}
			catch (Exception e)
			{
				Exceptions.ThrowFaultException(e, strReportFormGUID);
				return null;
			}
		}
	}
}
