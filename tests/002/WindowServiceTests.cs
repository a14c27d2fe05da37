/*
 * Runs xUnit tests against the report form service and the embeddable viewer service. Both
 * services address each window, and each loaded report, by a string key made from a new GUID. A
 * report is first loaded into ReportService under its own key and then bound to a form or viewer
 * by passing that key to SetReport. The tests then drive the window through the service calls and
 * through the WinForms controls reached from its handle. They check page numbers, the exported
 * text file, the mail folder written for the PDF button, and that closing the form releases the
 * report.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sage.CRE.CoreProxy.Reporting;
using Sage.STO.Core.Reporting;
using Sage_STO_Core;
using Xunit;

namespace Tests.Part002
{
    public class WindowServiceTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so each test gets its own
        /// ReportService and its own loaded reports.
        /// </summary>
        private readonly ReportService _reports = new ReportService();

        public WindowServiceTests()
        {
            // Runs before each test, because each test gets a fresh instance of this class.
            ProxyUi.Start();
        }

        /// <summary>
        /// Loads the Sales sample under a fresh key so that separate calls never share a report,
        /// and returns that key for SetReport or for ReportService lookups.
        /// </summary>
        private string LoadSales()
        {
            string guid = Guid.NewGuid().ToString();
            _reports.Load(guid, ProxyUi.Sample("Sales.rpt"));
            return guid;
        }

        [Fact]
        public void PrintPreviewShowsTheReportAndMailsItAsPdf()
        {
            var info = new ProxyInformationService();
            string infoGuid = Guid.NewGuid().ToString();
            // The baseline is taken before this test creates a form, so the later counts are
            // checked relative to any forms already open: baseline plus one while the form exists,
            // and the baseline again after Close.
            int formsOpen = info.GetNumberReportFormsOpen(infoGuid);
            var forms = new ReportFormService();
            string formGuid = Guid.NewGuid().ToString(), report = LoadSales();

            // Asking for the window handle is enough for the form to count as open, as the next
            // assert shows; Control.FromHandle then gives the test the actual ReportForm object in
            // this process.
            ReportForm form = (ReportForm)Control.FromHandle(forms.GetWindowHandle(formGuid));
            Assert.Equal(formsOpen + 1, info.GetNumberReportFormsOpen(infoGuid));
            forms.SetReport(formGuid, report);
            Assert.Equal(report, forms.GetReport(formGuid));
            // Before SetTitleText the caption comes from the bound report, prefixed with "Print
            // Preview - ".
            Assert.Equal("Print Preview - Sales by Region", ProxyUi.OnUi(form, () => form.Text));
            // The backslash is kept on purpose: the mail subject keeps it, but the PDF attachment
            // name drops it, giving "SalesRegion preview.pdf".
            forms.SetTitleText(formGuid, "Sales\\Region preview");
            forms.SetReportSource(formGuid);
            forms.AddEmailAddress(formGuid, "first@example.com");
            forms.SetEmailBodyText(formGuid, "Attached.");
            Assert.Equal(new[] { "first@example.com" }, forms.GetEmailAddresses(formGuid));
            Assert.True(forms.GetShowEmailPDFButton(formGuid));

            var viewer = (ReportUserControl)form.Controls["ctlReportUserControl"];
            Assert.Equal("Sales\\Region preview", ProxyUi.OnUi(form, () => form.Text));
            // With the source set, the viewer starts on page 1 of the three-page Sales report.
            Assert.Equal(1, viewer.CurrentPageNumber);
            Assert.Equal(3, viewer.LastPageNumber);

            // No destination is set: Export asks where, and the window stays open.
            string export = Path.Combine(TestRoot.NewFolder("export"), "Sales.txt");
            form.Invoke(new Action(() =>
            {
                Ui.AnswerFileDialog("Save As", export, "Save");
                // The dialog answer is registered inside the same Invoke, before the click, so it
                // is waiting when the Save As dialog opens.
                viewer.Controls.OfType<ToolStrip>().Single().Items["Export"].PerformClick();
            }));
            Assert.StartsWith("Sales by Region", File.ReadAllText(export));
            Assert.False(form.IsDisposed);

            // The mail folder's subfolders are listed before the click, so the message written by
            // this click is found by set difference; Single fails if no new folder appears, or
            // more than one.
            string[] before = Directory.GetDirectories(Stubs.StandInRoot.SubFolder("MailDrop"));
            form.Invoke(new Action(() => viewer.Controls.OfType<ToolStrip>().Single().Items["E-mail as PDF"].PerformClick()));
            string mail = Directory.GetDirectories(Stubs.StandInRoot.SubFolder("MailDrop")).Except(before).Single();
            string message = File.ReadAllText(Path.Combine(mail, "message.txt"));
            Assert.Contains("To: first@example.com", message);
            Assert.Contains("Subject: Sales\\Region preview", message);
            Assert.Contains("Attached.", message);
            Assert.StartsWith("Sales by Region", File.ReadAllText(Path.Combine(mail, "SalesRegion preview.pdf")));

            // Closing through the service disposes the form, marks the key as closed, lowers the
            // open count back to the baseline, and unloads the report from ReportService, so its
            // filename lookup returns null.
            forms.Close(formGuid);
            Assert.True(form.IsDisposed);
            Assert.True(forms.GetIsFormClosed(formGuid));
            Assert.Equal(formsOpen, info.GetNumberReportFormsOpen(infoGuid));
            Assert.Null(_reports.GetFilename(report));
        }

        [Fact]
        public void EmbeddableViewerPagesZoomsAndKeepsItsSettings()
        {
            var viewers = new ReportUserControlService();
            string viewer = Guid.NewGuid().ToString(), report = LoadSales();
            // The viewer control is hosted in its own ReportUserControlHostForm, which its handle
            // resolves to.
            Assert.NotNull(Control.FromHandle(viewers.GetWindowHandle(viewer)) as ReportUserControlHostForm);
            viewers.SetReport(viewer, report);
            Assert.Equal(report, viewers.GetReport(viewer));
            viewers.SetReportSource(viewer);
            Assert.Equal(3, viewers.GetLastPageNumber(viewer));
            viewers.ShowNextPage(viewer);
            Assert.Equal(2, viewers.GetCurrentPageNumber(viewer));
            viewers.ShowLastPage(viewer);
            // Trace: Next moves 1 to 2, Last jumps to 3, and Previous steps back to 2.
            viewers.ShowPreviousPage(viewer);
            Assert.Equal(2, viewers.GetCurrentPageNumber(viewer));
            viewers.ShowFirstPage(viewer);
            Assert.Equal(1, viewers.GetCurrentPageNumber(viewer));
            viewers.Zoom(viewer, 150);
            viewers.SetOpacity(viewer, 0.5);
            // Compared to two decimal places, because the opacity read back may not be exactly
            // 0.5.
            Assert.Equal(0.5, viewers.GetOpacity(viewer), 2);

            // Each name is used to find a Set and a Get method through reflection. If either
            // method is missing, GetMethod returns null and Invoke throws, which fails the test.
            // Each setting is set to true and then to false, so every getter is checked against
            // both values and ends up false.
            foreach (string setting in new[] { "ShowCloseButton", "ShowRefreshButton", "EnableDrillDown", "DisplayBackgroundEdge", "ShowExportButton",
                "DisplayToolbar", "EnableRefresh", "EnableToolTips", "ReuseParameterValuesOnRefresh", "ShowCopyButton", "ShowGotoPageButton",
                "ShowPageNavigateButtons", "ShowParameterPanelButton", "ShowPrintButton", "ShowTextSearchButton", "ShowZoomButton" })
            {
                foreach (bool value in new[] { true, false })
                {
                    typeof(ReportUserControlService).GetMethod("Set" + setting).Invoke(viewers, new object[] { viewer, value });
                    Assert.Equal(value, typeof(ReportUserControlService).GetMethod("Get" + setting).Invoke(viewers, new object[] { viewer }));
                }
            }
            viewers.SetToolPanelView(viewer, ToolPanelViewType.GroupTree);
            Assert.Equal(ToolPanelViewType.GroupTree, viewers.GetToolPanelView(viewer));

            // Loading a report document straight into the viewer replaces the bound report with a
            // new key. That key resolves in ReportService, so the new report's title can be read
            // there.
            viewers.LoadReportDocument(viewer, ProxyUi.Sample("Customers.rpt"));
            Assert.Equal("Customer List", _reports.GetReportTitle(viewers.GetReport(viewer)));
            viewers.RefreshReport(viewer);
            // Releasing the report clears the viewer's binding, so GetReport then returns null.
            viewers.ReleaseReport(viewer);
            Assert.Null(viewers.GetReport(viewer));
        }
    }
}
