/*
 * Exposes a report-display control, held in a host form, as a WCF service; every operation names
 * its target by the string GUID that `GetObject` resolves. The ServiceBehavior sets up one shared
 * instance that accepts one call at a time, with calls dispatched on the synchronization context
 * captured when the host opened. Setters and actions cast the resolved object to
 * `ReportUserControlHostForm`. They then run their work on the form's UI thread through
 * `Control.Invoke`, which blocks until that work finishes. Getters read through the
 * `IReportUserControl` interface directly, without `Invoke` or a cast. Any exception from the
 * lookup, the cast or the invoked work is handed to `Exceptions.ThrowFaultException` together with
 * the call's arguments.
 */
using System;
using System.ServiceModel;

using Sage.STO.Core.Reporting;

using Sage_STO_Core;

namespace Sage.CRE.CoreProxy.Reporting
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = true)]
    public partial class ReportUserControlService : ServiceBase<ReportUserControlService, IReportUserControl>, IReportUserControlService
    {
        /// <summary>
        /// Holds no per-instance state. Under `InstanceContextMode.Single` one instance serves
        /// every call, so any field added to this class would be shared by all clients.
        /// </summary>
        public ReportUserControlService()
        {
        }

        /// <summary>
        /// Static factory for the controls this service works on; creation is delegated to
        /// `MessagingForm`. The operations below cast `GetObject` results to
        /// `ReportUserControlHostForm`, so an object of another type registered under a control
        /// GUID would fail that cast and end in the catch block.
        /// </summary>
        public static IReportUserControl CreateObject()
        {
            return MessagingForm.CreateReportUserControlHostForm();
        }

        public IntPtr GetWindowHandle(string strReportUserControlGUID)
        {
            try
            {
                // An unknown GUID, or an object that is not a `ReportUserControlHostForm`, throws
                // here and lands in the catch block below.
                ReportUserControlHostForm obj = (ReportUserControlHostForm) GetObject(strReportUserControlGUID);
                // The native handle is read on the dispatch thread, not marshalled through
                // `Invoke` as the setters below are.
                return obj.Handle;
            }
            catch (Exception e)
            {
                // The GUID is passed with the exception, so the fault can name the control that
                // failed.
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                // C# requires every path of a value-returning method to return a value, and the
                // compiler does not treat the call above as ending the path. `IntPtr.Zero` is
                // returned only if that call comes back.
                return IntPtr.Zero;
            }
        }

        public void SetOpacity(string strReportUserControlGUID, double dOpacity)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm) GetObject(strReportUserControlGUID);
                // Windows Forms objects must be changed on the thread that owns their handle, so
                // the write is marshalled with `Invoke`. `Invoke` waits for the UI thread, so the
                // new opacity is in place when this method returns, and an exception inside the
                // lambda resurfaces here and reaches the catch.
                obj.Invoke(new Action(()=> { obj.Opacity = dOpacity; }));
            }
            catch (Exception e)
            {
                // Arguments after the GUID, here the requested opacity, go into the fault as well,
                // so it carries the inputs of the failed call.
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, dOpacity);
            }
        }

        public double GetOpacity(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm) GetObject(strReportUserControlGUID);
                // Read on the dispatch thread without `Invoke`. `Form.Opacity` runs from 0.0
                // (transparent) to 1.0 (opaque).
                return obj.Opacity;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                // This 0 is only the fault-path fallback and does not come from the form; as an
                // opacity it would read as fully transparent.
                return 0;
            }
        }

        public void SetReportSource(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Only the control GUID is sent, so the form works from its own state when it sets
                // the report source.
                obj.Invoke(new Action(()=> obj.SetReportSource()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void RefreshReport(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Forwards to the form's `RefreshReport`. `RefreshReportDocumentData` further down
                // calls a different method on the form.
                obj.Invoke(new Action(()=> obj.RefreshReport()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void LoadReportDocument(string strReportUserControlGUID, string strReportFilename)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // The file name is captured by the lambda and passed through unchanged. A load
                // error raised on the UI thread comes back through `Invoke` into the catch below.
                obj.Invoke(new Action(()=> obj.LoadReportDocument(strReportFilename)));
            }
            catch (Exception e)
            {
                // The requested file name is included in the fault next to the GUID.
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, strReportFilename);
            }
        }

        public void RefreshReportDocumentData(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Same UI-thread pattern as `RefreshReport`, but it calls the form's
                // `RefreshReportDocumentData`.
                obj.Invoke(new Action(()=> obj.RefreshReportDocumentData()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void ExportReport(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // `Invoke` blocks until the form's export returns. Meanwhile
                // `ConcurrencyMode.Single` admits no other call to this service, so a long export
                // holds every client.
                obj.Invoke(new Action(()=> obj.ExportReport()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void SetReportDocumentTableLocationsAndUserCredentials(string strReportUserControlGUID, string strServerName, string strTableNamePrefix, string strNewTableNamePrefix, string strUserID, string strPassword, bool bIncludeSubReports)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Server name, old and new table name prefixes, user ID, password and the
                // sub-report flag all reach the form in a single UI-thread call.
                obj.Invoke(new Action(()=> obj.SetReportDocumentTableLocationsAndUserCredentials(strServerName, strTableNamePrefix, strNewTableNamePrefix, strUserID, strPassword, bIncludeSubReports)));
            }
            catch (Exception e)
            {
                // The password is swapped for a fixed mask in the fault arguments, so it is not
                // carried in the fault details. The other inputs, including the user ID, are
                // passed as given.
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, strServerName, strTableNamePrefix, strNewTableNamePrefix, strUserID, "********", bIncludeSubReports);
            }
        }

        public void ReleaseReport(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Calls the form's `ReleaseReport` on the UI thread. This method does not remove
                // the control's GUID from the lookup, so later calls with it still resolve.
                obj.Invoke(new Action(()=> obj.ReleaseReport()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }


        public void ShowFirstPage(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // The four navigation operations share this shape: each forwards to the form
                // method of the same name and returns nothing. A caller that needs the resulting
                // page reads `GetCurrentPageNumber` afterwards.
                obj.Invoke(new Action(()=> obj.ShowFirstPage()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void ShowLastPage(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // No page bounds are checked here; what happens when the last page is already
                // shown rests with the form's `ShowLastPage`.
                obj.Invoke(new Action(()=> obj.ShowLastPage()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void ShowPreviousPage(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Being on the first page is not tested before this call; the form's
                // `ShowPreviousPage` handles that case.
                obj.Invoke(new Action(()=> obj.ShowPreviousPage()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void ShowNextPage(string strReportUserControlGUID)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Moving past `LastPageNumber` is likewise not guarded here.
                obj.Invoke(new Action(()=> obj.ShowNextPage()));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
            }
        }

        public void Zoom(string strReportUserControlGUID, int nLevel)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // `nLevel` is passed to the form without range checks, so its handling rests with
                // the form's `Zoom`. The level is also added to the fault arguments.
                obj.Invoke(new Action(()=> obj.Zoom(nLevel)));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, nLevel);
            }
        }

        public void SetReport(string strReportUserControlGUID, string strReportGUID)
        {
            try
            {
                // The report GUID is resolved first, through `ReportService` rather than this
                // service's `GetObject`, so an unknown report faults before the control is looked
                // up. The fault then lists both GUIDs.
                IReport objReport = ReportService.GetObject(strReportGUID);
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);
                // Only the `Report` assignment runs on the UI thread; the two lookups above stay
                // on the dispatch thread.
                obj.Invoke(new Action(()=> obj.Report = objReport));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, strReportGUID);
            }
        }

        public string GetReport(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);
                IReport report = obj.Report;
                // A control with no report yields null rather than a reference. Otherwise the
                // `IReport` is turned back into a string reference by `ReportService.GetReference`
                // with null as the first argument, whereas `SubreportObjectService.OpenSubreport`
                // passes the subreport object's GUID there.
                return (report == null) ? null : ReportService.GetReference(null, report);
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return null;
            }
        }

        public void SetShowCloseButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // From here on, switches come in setter/getter pairs. The setter writes through
                // `Invoke` on the UI thread after casting to the host form; the getter reads
                // through the interface, with no cast and no `Invoke`.
                obj.Invoke(new Action(()=> obj.ShowCloseButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowCloseButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // Because no cast is made, any `IReportUserControl` registered under the GUID can
                // answer this getter, while the setter above needs the concrete host form.
                return obj.ShowCloseButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                // A `false` here cannot be told apart from a hidden button, but it is only reached
                // if the fault call returns.
                return false;
            }
        }

        public void SetShowRefreshButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Controls only whether the refresh button is shown. Whether refreshing is allowed
                // is the separate `EnableRefresh` pair below, and the two are not kept in step
                // here.
                obj.Invoke(new Action(() => obj.ShowRefreshButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowRefreshButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowRefreshButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetEnableDrillDown(string strReportUserControlGUID, bool bEnable)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Written on the UI thread before this call returns, so a following
                // `GetEnableDrillDown` sees the new value.
                obj.Invoke(new Action(()=> obj.EnableDrillDown = bEnable));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bEnable);
            }
        }

        public bool GetEnableDrillDown(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.EnableDrillDown;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetDisplayBackgroundEdge(string strReportUserControlGUID, bool bDisplay)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Same write-through-`Invoke` pattern, applied to the form's
                // `DisplayBackgroundEdge` property.
                obj.Invoke(new Action(()=> obj.DisplayBackgroundEdge = bDisplay));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bDisplay);
            }
        }

        public bool GetDisplayBackgroundEdge(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.DisplayBackgroundEdge;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowExportButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Affects the export button only; `ExportReport` above does not consult this flag,
                // so exporting through this service still works when the button is hidden.
                obj.Invoke(new Action(()=> obj.ShowExportButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowExportButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowExportButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public int GetCurrentPageNumber(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // There is no matching setter among these operations. The page moves only through
                // `ShowFirstPage`, `ShowLastPage`, `ShowPreviousPage` and `ShowNextPage`.
                return obj.CurrentPageNumber;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                // This 0 is the fault-path fallback, not a page number reported by the form.
                return 0;
            }
        }

        public int GetLastPageNumber(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // Compared with `GetCurrentPageNumber`, this lets a caller tell where it stands;
                // for example, current 3 and last 3 means the final page is showing.
                return obj.LastPageNumber;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return 0;
            }
        }

        public void SetDisplayToolbar(string strReportUserControlGUID, bool bDisplay)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Governs the toolbar as a whole, apart from the individual `Show...Button`
                // switches; how the two interact is up to the form.
                obj.Invoke(new Action(()=> obj.DisplayToolbar = bDisplay));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bDisplay);
            }
        }

        public bool GetDisplayToolbar(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // Read without `Invoke`, like the other getters.
                return obj.DisplayToolbar;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }


        public void SetToolPanelView(string strReportUserControlGUID, ToolPanelViewType eType)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // `eType` is passed unchanged and, as with the bool switches, is included in the
                // fault arguments.
                obj.Invoke(new Action(()=> obj.ToolPanelView = eType));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, eType);
            }
        }

        public ToolPanelViewType GetToolPanelView(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ToolPanelView;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                // `new ToolPanelViewType()` gives that type's default value. It is the fallback
                // needed after the fault call, just as the bool getters fall back to `false`.
                return new ToolPanelViewType();
            }
        }


        public void SetEnableRefresh(string strReportUserControlGUID, bool bEnable)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Stored on the form independently of `ShowRefreshButton`; setting one here never
                // changes the other.
                obj.Invoke(new Action(()=> obj.EnableRefresh = bEnable));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bEnable);
            }
        }

        public bool GetEnableRefresh(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.EnableRefresh;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }


        public void SetEnableToolTips(string strReportUserControlGUID, bool bEnable)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Same UI-thread write, applied to the form's tooltip switch.
                obj.Invoke(new Action(()=> obj.EnableToolTips = bEnable));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bEnable);
            }
        }

        public bool GetEnableToolTips(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.EnableToolTips;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetReuseParameterValuesOnRefresh(string strReportUserControlGUID, bool bReuse)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // `RefreshReport` in this service passes no arguments, so any use of this flag
                // happens inside the form, which reads its own property.
                obj.Invoke(new Action(()=> obj.ReuseParameterValuesOnRefresh = bReuse));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bReuse);
            }
        }

        public bool GetReuseParameterValuesOnRefresh(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // Reports the stored flag; `false` also appears on the fault path.
                return obj.ReuseParameterValuesOnRefresh;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowCopyButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Shows or hides the copy button through the same `Invoke` pattern as the other
                // button switches.
                obj.Invoke(new Action(()=> obj.ShowCopyButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowCopyButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowCopyButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowGotoPageButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Applies the form's go-to-page button switch on the UI thread. The navigation
                // operations above do not depend on this flag.
                obj.Invoke(new Action(()=> obj.ShowGotoPageButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowGotoPageButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowGotoPageButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowPageNavigateButtons(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Governs the page navigation buttons only; the `Show...Page` operations still
                // work through this service whatever this flag says.
                obj.Invoke(new Action(()=> obj.ShowPageNavigateButtons = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowPageNavigateButtons(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowPageNavigateButtons;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowParameterPanelButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Sets the parameter-panel button on the UI thread; `SetToolPanelView` above sets
                // the panel view separately.
                obj.Invoke(new Action(()=> obj.ShowParameterPanelButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowParameterPanelButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowParameterPanelButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowPrintButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Applies the print button switch; this service has no print operation of its own.
                obj.Invoke(new Action(()=> obj.ShowPrintButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowPrintButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowPrintButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowTextSearchButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Applies the text-search button switch through `Invoke`, like the other button
                // flags.
                obj.Invoke(new Action(()=> obj.ShowTextSearchButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowTextSearchButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                return obj.ShowTextSearchButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }

        public void SetShowZoomButton(string strReportUserControlGUID, bool bShow)
        {
            try
            {
                ReportUserControlHostForm obj = (ReportUserControlHostForm)GetObject(strReportUserControlGUID);

                // Hides or shows the zoom button only. `Zoom` above does not consult this flag.
                obj.Invoke(new Action(()=> obj.ShowZoomButton = bShow));
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID, bShow);
            }
        }

        public bool GetShowZoomButton(string strReportUserControlGUID)
        {
            try
            {
                IReportUserControl obj = GetObject(strReportUserControlGUID);

                // The last of the pairs: a direct interface read, with `false` as the fault-path
                // fallback.
                return obj.ShowZoomButton;
            }
            catch (Exception e)
            {
                Exceptions.ThrowFaultException(e, strReportUserControlGUID);
                return false;
            }
        }
    }
}
