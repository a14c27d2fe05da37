/*
 * Exercises the in-process report services that the proxy exposes, along with the proxy executable
 * itself. Every loaded report is named by a GUID string chosen by the caller. Parts of a report
 * such as tables, parameters, formulas, sections, objects and export options come back as further
 * GUID strings, and the matching service class reads or changes them by that GUID. ProxyUi.Sample
 * copies each sample into a fresh folder, so saving, upgrading or locking a file never touches the
 * shared originals. Failures inside a service surface to the caller as FaultException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Sage.CRE.CoreProxy;
using Sage.CRE.CoreProxy.Reporting;
using Sage.CRE.DataContracts.Reporting;
using Sage.STO.Core;
using Sage.STO.Core.Proxy;
using Sage.STO.Core.Reporting;
using Xunit;

namespace Tests.Part002
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own ReportService. Any
    /// state the services keep outside that instance is shared between tests.
    /// </summary>
    public class ReportServiceTests
    {
        private readonly ReportService _reports = new ReportService();

        private static string NewGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Loads a fresh copy of the named sample under a new GUID and returns that GUID, which
        /// serves as the report's handle in every later call.
        /// </summary>
        private string Load(string sample)
        {
            string guid = NewGuid();
            _reports.Load(guid, ProxyUi.Sample(sample));
            return guid;
        }

        /// <summary>
        /// Starts the proxy executable under mono with one command-line argument, and counts the
        /// temporary pipe socket files whose names contain "Sage.CRE.CoreProxy\&lt;pid&gt;\". All
        /// sixteen hosts must be listening, and the process must still be running two seconds
        /// later.
        /// </summary>
        [Fact]
        public void ProxyStartsAndOpensAllHosts()
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sage.CRE.CoreProxy.exe") + "\" 4242") { UseShellExecute = false };
            using (Process proxy = Process.Start(start))
            {
                try
                {
                    // Under Mono each open named-pipe host listens on a socket named after its address.
                    string prefix = "Sage.CRE.CoreProxy\\" + proxy.Id + "\\";
                    Func<int> listening = () => Directory.GetFiles(Path.GetTempPath(), "CoreFxPipe_*").Count(f => f.Contains(prefix));
                    // Polls at most 600 times with a 100 ms sleep, about 60 seconds, and stops
                    // early once 16 sockets are seen.
                    for (int i = 0; i < 600 && listening() < 16; i++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Equal(16, listening());
                    Assert.False(proxy.WaitForExit(2000));
                }
                finally
                {
                    // The proxy is killed even after a failed assertion, so no process is left
                    // listening.
                    proxy.Kill();
                }
            }
        }

        [Fact]
        public void ReportLifetimeFollowsUsageCountAndKillOnClose()
        {
            // Starts the hidden messaging form before the reports are loaded.
            ProxyUi.Start();
            string sales = NewGuid(), customers = NewGuid(), invoice = NewGuid();
            _reports.Load(sales, ProxyUi.Sample("Sales.rpt"));
            _reports.Load2(customers, ProxyUi.Sample("Customers.rpt"), false);
            _reports.Load3(invoice, ProxyUi.Sample("Invoice.rpt"), true, false);
            Assert.Equal(new[] { "Sales by Region", "Customer List", "Invoice" }, new[] { sales, customers, invoice }.Select(_reports.GetReportTitle));
            // Loading "Customers.rpt" again through Load3 with the same flags is expected to
            // fault.
            Assert.Throws<FaultException>(() => _reports.Load3(NewGuid(), ProxyUi.Sample("Customers.rpt"), true, false));

            // The extra usage count makes the first Close only decrement. The file name is still
            // available afterwards, and only the second Close releases the report, after which
            // GetFilename returns null.
            ReportService.IncrementUsageCount(ReportService.GetObject(invoice));
            _reports.Close(invoice);
            Assert.EndsWith("Invoice.rpt", _reports.GetFilename(invoice));
            _reports.Close(invoice);
            Assert.Null(_reports.GetFilename(invoice));

            var info = new ProxyInformationService();
            string infoGuid = NewGuid();
            var recorder = new RecorderForm();
            // Messages meant for the proxy's window are redirected to the recorder while the
            // kill-on-close behaviour is checked. The finally block restores the real handle.
            IntPtr messagingWindow = MessagingForm.WindowHandle;
            MessagingForm.WindowHandle = recorder.Handle;
            int shutDown = NativeFunctions.RegisterWindowMessage("Sage.CRE.Reporting.ShutDownProxy");
            try
            {
                // Kill-on-close is tied to the sales report. Closing the customers report must not
                // post the shutdown message, but closing sales must. DoEvents lets the posted
                // message reach the recorder before each check.
                info.SetKillProxyOnReportClose(infoGuid, true);
                info.SetKillProxyOnReportCloseReport(infoGuid, sales);
                _reports.Close(customers);
                Application.DoEvents();
                Assert.DoesNotContain(shutDown, recorder.Messages);
                _reports.Close(sales);
                Application.DoEvents();
                Assert.Contains(shutDown, recorder.Messages);
            }
            finally
            {
                // The kill flag is switched back off because its value is shared across GUIDs, as
                // ProxyInformationKeepsItsFlags shows. Leaving it on would make later closes in
                // other tests post the shutdown message.
                info.SetKillProxyOnReportClose(infoGuid, false);
                MessagingForm.WindowHandle = messagingWindow;
            }
        }

        [Fact]
        public void DataConnectionReachesTheTables()
        {
            string report = Load("Sales.rpt");
            string[] names = { "Customer Details" }, servers = { "SubServer" };
            // names and servers are parallel arrays passed by reference: the subreport "Customer
            // Details" is pointed at "SubServer", while the main report's tables use "Server1".
            _reports.SetConnectionInformation(report, "Server1", "Db1", "user", "pw", ref names, ref servers, false, true, ConnectionInfoType.Default, false, false);
            var tables = new DatabaseTableService();
            string[] guids = new DatabaseService().GetDatabaseTables(_reports.GetDatabase(report));
            Assert.Equal(new[] { "Sales", "Customers" }, guids.Select(tables.GetName));
            Assert.Equal("Server1", tables.GetLogOnServerName(guids[0]));
            string subreport = _reports.OpenSubreport(report, "Customer Details");
            Assert.Equal("SubServer", tables.GetLogOnServerName(new DatabaseService().GetDatabaseTables(_reports.GetDatabase(subreport))[0]));

            // The file name and folder given here are combined into the second table's location,
            // so "data" and "company.xml" become Path.Combine("data", "company.xml").
            _reports.ModifyConnectionInformation(report, "Server2", "u2", "p2", "company.xml", "data", false);
            Assert.Equal(Path.Combine("data", "company.xml"), tables.GetLocation(guids[1]));
            _reports.SetTableLocation(report, "Sales", "Server3", "sales.xml");
            Assert.Equal("sales.xml", tables.GetLocation(guids[0]));
            Assert.Equal("Server3", tables.GetLogOnServerName(guids[0]));
            Assert.Equal("standin_xml.dll", tables.GetDLLName(guids[0]));

            // The logon and connection-property calls only have to run without error. Connectivity
            // is then false for a missing file, and true once the table's data comes from an
            // inline recordset.
            tables.SetLogonInfo(guids[1], "", "Db1", "u", "p");
            tables.AddConnectionProperty(guids[1], "Timeout", "30");
            tables.DeleteConnectionProperty(guids[1], "Timeout");
            tables.DeleteAllConnectionProperties(guids[1]);
            tables.ApplyLogonInfo(guids[1]);
            tables.SetLocation(guids[1], "missing.xml");
            Assert.False(tables.TestConnectivity(guids[1]));
            tables.SetDataSourceFromRecordsetXML(guids[1], "<Rows><Row/><Row/></Rows>");
            Assert.True(tables.TestConnectivity(guids[1]));
        }

        [Fact]
        public void OutputIsSavedExportedAndPrinted()
        {
            string report = Load("Sales.rpt");
            _reports.Refresh(report);
            string folder = TestRoot.NewFolder("output");
            _reports.SetReportTitle(report, "Saved title");
            // The title is saved with SaveAs and read back from a reload under a new GUID, showing
            // that it was written into the file.
            _reports.SaveAs(report, Path.Combine(folder, "Saved.rpt"), true);
            string reloaded = NewGuid();
            _reports.Load(reloaded, Path.Combine(folder, "Saved.rpt"));
            Assert.Equal("Saved title", _reports.GetReportTitle(reloaded));

            var export = new ExportOptionsService();
            // Export settings live in a separate options object addressed by its own GUID. Export
            // then writes a PDF whose text begins with the report title.
            string options = _reports.GetExportOptions(report);
            export.SetDestinationType(options, ExportDestinationType.DiskFile);
            export.SetFormatType(options, ExportFormatType.PortableDocFormat);
            export.SetDiskFileName(options, Path.Combine(folder, "Sales.pdf"));
            Assert.Equal(ExportFormatType.PortableDocFormat, export.GetFormatType(options));
            _reports.Export(report, false);
            Assert.StartsWith("Saved title", File.ReadAllText(Path.Combine(folder, "Sales.pdf")));

            // A unique printer name lets the shared PrintLog.txt be filtered down to this test's
            // five jobs.
            string printer = "Printer " + NewGuid();
            _reports.SelectPrinter(report, "driver", printer, "LPT1");
            Assert.Equal(printer, _reports.GetPrinterName(report));
            _reports.PrintOut5(report);
            _reports.PrintOut(report, false);
            _reports.PrintOut2(report, false, 2);
            _reports.PrintOut3(report, false, 3, true, 2, 3);
            _reports.PrintOut4(report, false, 1, false, new List<Tuple<int, int>> { Tuple.Create(1, 1), Tuple.Create(3, 3) });
            // The lines follow the call order. The first call uses 1 copy, collated, pages 1-3;
            // PrintOut2 asks for 2 copies; PrintOut3 gives 3 collated copies of pages 2-3; and
            // PrintOut4 prints uncollated ranges 1-1 and 3-3.
            string[] jobs = File.ReadAllLines(Path.Combine(TestRoot.Folder, "PrintLog.txt")).Where(l => l.Contains(printer)).ToArray();
            Assert.Equal(5, jobs.Length);
            Assert.Contains("copies=1 collated=True pages=1-3", jobs[0]);
            Assert.Contains("copies=2", jobs[2]);
            Assert.Contains("copies=3 collated=True pages=2-3", jobs[3]);
            Assert.Contains("collated=False pages=1-1,3-3", jobs[4]);

            // Each page setting must read back exactly as set. The print date is set but is not
            // among the values compared.
            _reports.SetPaperSource(report, 7);
            _reports.SetPaperSize(report, 9);
            _reports.SetPaperOrientation(report, 2);
            _reports.SetTopMargin(report, 100);
            _reports.SetBottomMargin(report, 110);
            _reports.SetLeftMargin(report, 120);
            _reports.SetRightMargin(report, 130);
            _reports.SetPrintDate(report, DateTime.Today);
            Assert.Equal(new[] { 7, 9, 2, 100, 110, 120, 130 }, new[] { _reports.GetPaperSource(report), _reports.GetPaperSize(report),
                _reports.GetPaperOrientation(report), _reports.GetTopMargin(report), _reports.GetBottomMargin(report),
                _reports.GetLeftMargin(report), _reports.GetRightMargin(report) });
        }

        [Fact]
        public void ParametersAndFormulas()
        {
            string report = Load("Sales.rpt");
            var definitions = new ParameterFieldDefinitionService();
            var values = new ParameterValueService();
            Assert.Equal(new[] { "Region", "Period" }, _reports.GetParameterFieldDefinitions(report).Select(definitions.GetName));
            string region = _reports.GetParameterFieldDefinition(report, "Region");
            Assert.Equal("{?Region}", definitions.GetParameterFieldName(region));
            Assert.Equal("Choose a region", definitions.GetPromptText(region));
            Assert.Equal(ParameterDiscreteOrRangeKind.DiscreteValue, definitions.GetDiscreteOrRangeKind(region));
            Assert.True(definitions.GetInUse(region) && definitions.GetEnableAllowMultipleValue(region) && definitions.GetIsDefaultValueSet(region));
            Assert.Equal(FieldValueType.StringField, definitions.GetValueType(region));
            Assert.Equal(2, definitions.GetNumberOfDefaultValues(region));
            string east = definitions.GetDefaultValues(region)[0];
            Assert.Equal("Eastern offices", values.GetDescription(east));
            // A default value's GUID is converted to a discrete value before its underlying value
            // can be read.
            Assert.Equal("East", new ParameterDiscreteValueService().GetDiscreteValue(values.GetAsParameterDiscreteValue(east)).GetValue());
            Assert.Equal("East", definitions.GetFirstDefaultValue(region).GetValue());

            string period = _reports.GetParameterFieldDefinition(report, "Period");
            string thisYear = definitions.GetDefaultValues(period)[0];
            Assert.True(values.GetIsRange(thisYear));
            Assert.Equal(new DateTime(2026, 1, 1), new ParameterRangeValueService().GetStartValue(values.GetAsParameterRangeValue(thisYear)).GetValue());

            // Added current values are held pending: GetHasCurrentValue stays false until
            // ApplyCurrentValues runs, and after that the single value is "West".
            definitions.AddCurrentDiscreteValue(region, new InternalParameterValue("West"));
            Assert.False(definitions.GetHasCurrentValue(region));
            definitions.ApplyCurrentValues(region);
            Assert.Equal("West", values.GetDiscreteValue(definitions.GetCurrentValues(region).Single()).GetValue());
            definitions.ClearCurrentValues(region);
            Assert.Equal(0, definitions.GetNumberOfCurrentValues(region));
            // SetCurrentValue takes effect without ApplyCurrentValues, replacing whatever was
            // current.
            definitions.SetCurrentValue(region, new InternalParameterValue("North"));
            Assert.Equal("North", values.GetDiscreteValue(definitions.GetCurrentValues(region).Single()).GetValue());
            definitions.AddCurrentRangeValue(period, new InternalParameterValue(new DateTime(2026, 2, 1)), new InternalParameterValue(new DateTime(2026, 3, 1)));
            definitions.ApplyCurrentValues(period);
            Assert.True(values.GetIsRange(definitions.GetCurrentValues(period).Single()));
            // A discrete value is refused for a range parameter. A null value is refused until the
            // parameter allows nulls.
            Assert.Throws<FaultException>(() => definitions.AddCurrentDiscreteValue(period, new InternalParameterValue(DateTime.Today)));
            Assert.Throws<FaultException>(() => definitions.AddNullCurrentDiscreteValue(region));
            definitions.SetAllowNullValue(region, true);
            definitions.AddNullCurrentDiscreteValue(region);

            var formulas = new FormulaFieldDefinitionService();
            string[] formulaGuids = _reports.GetFormulaFieldDefinitions(report);
            Assert.Equal(new[] { "LineTotal", "RegionLabel" }, formulaGuids.Select(formulas.GetName));
            Assert.Equal(FieldValueType.NumberField, formulas.GetValueType(formulaGuids[0]));
            // The definition looked up by name is the same formula as formulaGuids[0], so the new
            // text is visible through that GUID.
            formulas.SetText(_reports.GetFormulaFieldDefinition(report, "LineTotal"), "{Sales.Quantity}");
            Assert.Equal("{Sales.Quantity}", formulas.GetText(formulaGuids[0]));
            Assert.StartsWith("{Sales.Region} = {?Region}", _reports.GetRecordSelectionFormula(report));
            _reports.SetRecordSelectionFormula(report, "true");
            Assert.Equal("true", _reports.GetRecordSelectionFormula(report));
            // With the selection formula replaced by "true", Period is reported as not in use.
            Assert.False(definitions.GetInUse(period));
        }

        [Fact]
        public void StructureLeadsToTheSubreport()
        {
            string report = Load("Sales.rpt");
            var sections = new SectionService();
            var objects = new ReportObjectService();
            var subreports = new SubreportObjectService();
            string[] sectionGuids = _reports.GetSections(report);
            Assert.Equal(new[] { "ReportHeader", "Details", "ReportFooter" }, sectionGuids.Select(sections.GetName));
            string[] objectGuids = sections.GetReportObjects(sectionGuids[1]);
            Assert.Equal(new[] { "CustomerName", "LineTotal", "CustomerDetails" }, objectGuids.Select(objects.GetName));
            Assert.Equal(ReportObjectKind.SubreportObject, objects.GetKind(objectGuids[2]));
            // GetAsSubreportObject returns null for an object that is not a subreport.
            Assert.Null(objects.GetAsSubreportObject(objectGuids[0]));
            string subreportObject = objects.GetAsSubreportObject(objectGuids[2]);
            Assert.Equal("Customer Details", subreports.GetSubreportName(subreportObject));
            // Opening through the subreport object yields a report GUID that the main report
            // service treats as a subreport, and its parameters report the subreport's name.
            string subreport = subreports.OpenSubreport(subreportObject, "Customer Details");
            Assert.True(_reports.GetIsSubreport(subreport));
            Assert.Equal("Customer Details", _reports.GetName(subreport));
            Assert.Equal("Customer Details", new ParameterFieldDefinitionService().GetReportName(_reports.GetParameterFieldDefinitions(subreport)[0]));
        }

        [Fact]
        public void MetadataAndLetterhead()
        {
            string file = ProxyUi.Sample("Sales.rpt");
            string report = NewGuid();
            _reports.Load(report, file);
            int major = 0, minor = 0;
            _reports.GetVersion(report, ref major, ref minor);
            Assert.Equal(new[] { 12, 0 }, new[] { major, minor });
            Assert.Equal(file, _reports.GetFilename(report));
            Assert.Equal("Sales", _reports.GetName(report));
            Assert.False(_reports.GetIsSubreport(report));
            _reports.SetKeywordsInReport(report, "north");
            Assert.Equal("north", _reports.GetKeywordsInReport(report));

            // A custom letterhead cannot be inserted while the type is None. Once the type is
            // Custom and the image file is set, insertion puts an object named "CustomLetterhead"
            // first in the first section.
            Assert.Equal(LetterheadType.kLetterheadTypeNone, _reports.GetSelectedLetterheadType(report));
            Assert.Throws<FaultException>(() => _reports.InsertCustomLetterhead(report));
            string image = Path.Combine(Path.GetDirectoryName(file), "letterhead.png");
            File.WriteAllBytes(image, new byte[] { 1 });
            _reports.SetSelectedLetterheadType(report, LetterheadType.kLetterheadTypeCustom);
            _reports.SetCustomLetterheadImageFilename(report, image);
            Assert.Equal(image, _reports.GetCustomLetterheadImageFilename(report));
            _reports.InsertCustomLetterhead(report);
            Assert.Equal("CustomLetterhead", new ReportObjectService().GetName(new SectionService().GetReportObjects(_reports.GetSections(report)[0])[0]));
        }

        [Fact]
        public void UpgradeChecks()
        {
            string report = NewGuid();
            string old = ProxyUi.Sample("Customers.rpt");
            // Only the Customers sample needs an upgrade. After EnsureCrystalReportUpgraded
            // succeeds on it, the check reports false.
            Assert.True(_reports.DoesReportNeedUpgrade(report, old));
            Assert.False(_reports.DoesReportNeedUpgrade(report, ProxyUi.Sample("Invoice.rpt")));
            Assert.Equal(13, _reports.GetMinimumCrystalReportsMajorVersion(report));
            Assert.Equal(0, _reports.GetMinimumCrystalReportsMinorVersion(report));
            string error = "";
            bool isReport = false;
            Assert.True(_reports.EnsureCrystalReportUpgraded(report, old, true, ref error, ref isReport, false));
            Assert.True(isReport);
            Assert.False(_reports.DoesReportNeedUpgrade(report, old));

            string text = Path.Combine(TestRoot.NewFolder("text"), "notes.txt");
            File.WriteAllText(text, "not a report");
            // A text file fails with a "not a valid report" error and isReport false. The same
            // call with the third argument false returns true.
            Assert.False(_reports.EnsureCrystalReportUpgraded(report, text, true, ref error, ref isReport, false));
            Assert.False(isReport);
            Assert.Contains("not a valid report", error);
            Assert.True(_reports.EnsureCrystalReportUpgraded(report, text, false, ref error, ref isReport, false));
        }

        [Fact]
        public void BatchUpgradeSavesOnlyWithOverwrite()
        {
            var upgrader = new CrystalReportUpgraderService();
            string guid = NewGuid();
            string overwritten = ProxyUi.Sample("Sales.rpt"), kept = ProxyUi.Sample("Sales.rpt");
            string keptText = File.ReadAllText(kept);
            // Both upgrades succeed, but only the overwrite call writes the new "13.0" version
            // into the file. The other file keeps its exact text.
            Assert.True(upgrader.UpgradeCrystalReport(guid, overwritten, true, 3));
            Assert.True(upgrader.UpgradeCrystalReport(guid, kept, false, 3));
            Assert.Equal("13.0", (string)XDocument.Load(overwritten).Root.Attribute("version"));
            Assert.Equal(keptText, File.ReadAllText(kept));

            string broken = Path.Combine(Path.GetDirectoryName(kept), "Broken.rpt");
            File.WriteAllText(broken, "damaged");
            Assert.False(upgrader.UpgradeCrystalReport(guid, broken, true, 3));

            // Statistics are collected per GUID. Successful files appear in call order, formula
            // changes are listed per file, and the damaged file appears as one Exception marked as
            // failing while loading and also as a log line.
            XElement statistics = XElement.Parse(upgrader.GetStatisticsAsXML(guid));
            Assert.Equal(new[] { overwritten, kept }, statistics.Elements("Successful").Select(e => (string)e.Attribute("file")));
            Assert.Equal(new[] { "RegionLabel", "Phone" }, statistics.Elements("FormulaChange").Where(e => (string)e.Attribute("file") == overwritten).Select(e => (string)e.Attribute("formula")));
            XElement failure = statistics.Elements("Exception").Single();
            Assert.Equal(broken, (string)failure.Attribute("file"));
            Assert.True((bool)failure.Attribute("loading"));
            Assert.Contains(XElement.Parse(upgrader.GetLogAsXML(guid)).Elements("Line"), l => l.Value == broken);

            // A report that another program holds for a moment is tried again.
            string locked = ProxyUi.Sample("Sales.rpt");
            // The exclusive lock blocks the upgrade until the timer disposes the stream after 300
            // ms. The using block disposes the timer once the call returns.
            FileStream hold = File.Open(locked, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            using (new System.Threading.Timer(s => hold.Dispose(), null, 300, Timeout.Infinite))
            {
                Assert.True(upgrader.UpgradeCrystalReport(guid, locked, true, 20));
            }
        }

        [Fact]
        public void FailureBecomesFaultAndLastErrorText()
        {
            string report = NewGuid();
            // The fault's message is also stored as the last error text for that report GUID. A
            // GUID with no error returns an empty string.
            FaultException fault = Assert.Throws<FaultException>(() => _reports.Load(report, Path.Combine(TestRoot.Folder, "missing.rpt")));
            Assert.Equal("The report file was not found.", fault.Message);
            Assert.Equal(fault.Message, _reports.GetLastErrorText(report));
            Assert.Equal("", _reports.GetLastErrorText(NewGuid()));
        }

        [Fact]
        public void ProxyInformationKeepsItsFlags()
        {
            var info = new ProxyInformationService();
            string guid = NewGuid(), report = Load("Invoice.rpt");
            info.SetKillProxyOnReportCloseReport(guid, report);
            Assert.Equal(report, info.GetKillProxyOnReportCloseReport(guid));
            info.SetKillProxyOnReportClose(guid, true);
            // The kill flag set through one GUID is read as true through a new GUID, so the flag
            // is not kept per GUID.
            Assert.True(info.GetKillProxyOnReportClose(NewGuid()));
            info.SetKillProxyOnReportClose(guid, false);
            Assert.False(info.GetKillProxyOnReportClose(guid));
            Assert.True(info.GetNumberReportFormsOpen(guid) >= 0);
        }
    }
}
