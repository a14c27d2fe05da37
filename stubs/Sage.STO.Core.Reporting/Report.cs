// Stand-in for the report engine (a renderer, not rebuilt). A report file is a small XML document in
// this stand-in's own format:
//   <Report title="" version="12.0" keywords="" letterhead="kLetterheadTypeNone" letterheadImage="">
//     <Parameter name="" kind="DiscreteValue" type="StringField" prompt="" allowNull="false"
//                optional="false" linked="false" editDefault="true" multiple="false">
//       <Default value="" description=""/>  <Default start="" end="" description=""/>
//     </Parameter>
//     <Formula name="" type="NumberField">text</Formula>
//     <RecordSelection>text</RecordSelection>
//     <Table name="" location="" server="" database="" dll=""/>
//     <Section name=""><Object name="" kind="TextObject">text</Object>
//                      <Object name="" kind="SubreportObject" subreport="Name"/></Section>
//     <Report name="Name" ...>a subreport, the same format</Report>
//   </Report>
// Load reads it (anything else fails to load, as a damaged report would), SaveAs writes it back,
// Export writes a plain-text rendering, PrintOut appends one line per job to PrintLog.txt under the
// stand-in root. Prompts and dialogs are not shown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Stubs;

namespace Sage.STO.Core.Reporting
{
    public class ReportFactory
    {
        public IReport CreateReport()
        {
            return new Report(null);
        }
    }

    internal class Report : IReport, IDatabase
    {
        internal const int EngineMajorVersion = 13;
        internal const int EngineMinorVersion = 0;

        private readonly Report _parent;
        private readonly ExportOptions _exportOptions = new ExportOptions();
        private readonly List<Report> _subreports = new List<Report>();
        private string _filename;
        private string _name;
        internal int MajorVersion = EngineMajorVersion;
        internal int MinorVersion = EngineMinorVersion;
        internal List<ParameterFieldDefinition> Parameters = new List<ParameterFieldDefinition>();
        internal List<FormulaFieldDefinition> Formulas = new List<FormulaFieldDefinition>();
        internal List<DatabaseTable> Tables = new List<DatabaseTable>();
        internal List<Section> SectionList = new List<Section>();

        internal Report(Report parent)
        {
            _parent = parent;
            PrinterName = "";
            ReportTitle = "";
            KeywordsInReport = "";
            RecordSelectionFormula = "";
        }

        #region Load and save

        public void Load(string filename)
        {
            Load(filename, false, false);
        }

        public void Load(string filename, bool reportNeedsUpgradingError)
        {
            Load(filename, reportNeedsUpgradingError, false);
        }

        public void Load(string filename, bool reportNeedsUpgradingError, bool displayErrorMessage)
        {
            XElement root = ReadReportFile(filename);
            _filename = filename;
            _name = Path.GetFileNameWithoutExtension(filename);
            Read(root);
            if (reportNeedsUpgradingError && NeedsUpgrade)
            {
                throw new InvalidOperationException(String.Format("The report {0} needs to be upgraded.", filename));
            }
        }

        /// <summary>
        /// Throws when the file is missing or is not a report of this format.
        /// </summary>
        internal static XElement ReadReportFile(string filename)
        {
            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("The report file was not found.", filename);
            }
            XElement root;
            try
            {
                root = XDocument.Load(filename).Root;
            }
            catch (IOException)
            {
                // A file in use stays an I/O failure, which the upgrader tries again.
                throw;
            }
            catch (Exception e)
            {
                throw new InvalidDataException(String.Format("{0} is not a valid report file.", filename), e);
            }
            if (root == null || root.Name != "Report")
            {
                throw new InvalidDataException(String.Format("{0} is not a valid report file.", filename));
            }
            return root;
        }

        private void Read(XElement root)
        {
            string[] version = ((string)root.Attribute("version") ?? "13.0").Split('.');
            MajorVersion = Int32.Parse(version[0], CultureInfo.InvariantCulture);
            MinorVersion = version.Length > 1 ? Int32.Parse(version[1], CultureInfo.InvariantCulture) : 0;
            ReportTitle = (string)root.Attribute("title") ?? "";
            KeywordsInReport = (string)root.Attribute("keywords") ?? "";
            SelectedLetterheadType = (LetterheadType)Enum.Parse(typeof(LetterheadType), (string)root.Attribute("letterhead") ?? "kLetterheadTypeNone");
            CustomLetterheadImageFilename = (string)root.Attribute("letterheadImage") ?? "";
            RecordSelectionFormula = (string)root.Element("RecordSelection") ?? "";
            Parameters = root.Elements("Parameter").Select(e => new ParameterFieldDefinition(this, e)).ToList();
            Formulas = root.Elements("Formula").Select(e => new FormulaFieldDefinition(e)).ToList();
            Tables = root.Elements("Table").Select(e => new DatabaseTable(e)).ToList();
            _subreports.Clear();
            foreach (XElement element in root.Elements("Report"))
            {
                Report subreport = new Report(this);
                subreport._name = (string)element.Attribute("name");
                subreport.Read(element);
                _subreports.Add(subreport);
            }
            SectionList = root.Elements("Section").Select(e => new Section(this, e)).ToList();
        }

        private XElement Write(string elementName)
        {
            XElement root = new XElement(elementName);
            if (IsSubreport)
            {
                root.SetAttributeValue("name", _name);
            }
            root.SetAttributeValue("title", ReportTitle);
            root.SetAttributeValue("version", MajorVersion + "." + MinorVersion);
            root.SetAttributeValue("keywords", KeywordsInReport);
            root.SetAttributeValue("letterhead", SelectedLetterheadType);
            root.SetAttributeValue("letterheadImage", CustomLetterheadImageFilename);
            root.Add(Parameters.Select(p => p.Write()));
            root.Add(Formulas.Select(f => new XElement("Formula", new XAttribute("name", f.Name), new XAttribute("type", f.ValueType), f.Text)));
            root.Add(new XElement("RecordSelection", RecordSelectionFormula));
            root.Add(Tables.Select(t => t.Write()));
            root.Add(SectionList.Select(s => s.Write()));
            root.Add(_subreports.Select(r => r.Write("Report")));
            return root;
        }

        public void SaveAs(string filename, bool saveDataWithReport)
        {
            Write("Report").Save(filename);
            if (!IsSubreport)
            {
                _filename = filename;
            }
        }

        public void Close()
        {
            Parameters.Clear();
            Formulas.Clear();
            Tables.Clear();
            SectionList.Clear();
            _subreports.Clear();
        }

        public void GetVersion(ref int majorVersion, ref int minorVersion)
        {
            majorVersion = MajorVersion;
            minorVersion = MinorVersion;
        }

        #endregion

        #region Upgrade checks

        internal bool NeedsUpgrade
        {
            get { return MajorVersion * 100 + MinorVersion < MinimumCrystalReportsMajorVersion * 100 + MinimumCrystalReportsMinorVersion; }
        }

        public int MinimumCrystalReportsMajorVersion
        {
            get { return EngineMajorVersion; }
        }

        public int MinimumCrystalReportsMinorVersion
        {
            get { return EngineMinorVersion; }
        }

        public bool DoesReportNeedUpgrade(string filename)
        {
            Report report = new Report(null);
            report.Load(filename);
            return report.NeedsUpgrade;
        }

        /// <summary>
        /// Brings the report file to the engine's version, saving it when it changed. A file that is
        /// not a report fails only when a report is required.
        /// </summary>
        public bool EnsureCrystalReportUpgraded(string filename, bool mustBeCrystalReport, ref string errorMessage,
            ref bool isCrystalReport, bool reportError)
        {
            Report report = new Report(null);
            try
            {
                report.Load(filename);
            }
            catch (Exception e)
            {
                isCrystalReport = false;
                errorMessage = e.Message;
                return !mustBeCrystalReport && File.Exists(filename);
            }
            isCrystalReport = true;
            try
            {
                if (report.Upgrade() != null)
                {
                    report.SaveAs(filename, true);
                }
                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }

        /// <summary>
        /// Raises an older report to the engine's version. Formulas that call the function library
        /// by its old prefix "U2L" are rewritten to the version-13 prefix "U2LTS"; the names of the
        /// changed formulas are returned, or null when the report was already current.
        /// </summary>
        internal List<string> Upgrade()
        {
            if (!NeedsUpgrade)
            {
                return null;
            }
            List<string> changed = new List<string>();
            foreach (Report report in WithSubreports(true))
            {
                report.MajorVersion = EngineMajorVersion;
                report.MinorVersion = EngineMinorVersion;
                foreach (FormulaFieldDefinition formula in report.Formulas)
                {
                    string text = System.Text.RegularExpressions.Regex.Replace(formula.Text, @"\bU2L(?!TS)(\w+)\(", "U2LTS$1(");
                    if (text != formula.Text)
                    {
                        formula.Text = text;
                        changed.Add(formula.Name);
                    }
                }
            }
            return changed;
        }

        #endregion

        #region Data connection

        public IDatabase Database
        {
            get { return this; }
        }

        public IDatabaseTable[] DatabaseTables
        {
            get { return Tables.ToArray(); }
        }

        private IEnumerable<Report> WithSubreports(bool subreports)
        {
            return subreports ? new[] { this }.Concat(_subreports) : new[] { this };
        }

        public void SetConnectionInformation(string serverName, string databaseName, string userId, string password,
            ref string[] namesOfReportsWithOverridenServerNames, ref string[] overrideReportServerNames,
            bool useIntegratedSecurity, bool setSubreportConnectionInformation, ConnectionInfoType type,
            bool allowCustomConnection, bool usingDsn)
        {
            foreach (Report report in WithSubreports(setSubreportConnectionInformation))
            {
                string server = serverName;
                int index = namesOfReportsWithOverridenServerNames == null ? -1 : Array.IndexOf(namesOfReportsWithOverridenServerNames, report.Name);
                if (index >= 0 && overrideReportServerNames != null && index < overrideReportServerNames.Length)
                {
                    server = overrideReportServerNames[index];
                }
                foreach (DatabaseTable table in report.Tables)
                {
                    table.SetLogonInfo(server, databaseName, useIntegratedSecurity ? "" : userId, useIntegratedSecurity ? "" : password);
                    table.Properties["ConnectionType"] = type.ToString();
                }
            }
        }

        public void ModifyConnectionInformation(string serverName, string userId, string password, string dataFile,
            string dataFileSearchPath, bool setSubreportConnectionInformation)
        {
            foreach (DatabaseTable table in WithSubreports(setSubreportConnectionInformation).SelectMany(r => r.Tables))
            {
                table.SetLogonInfo(serverName, table.DatabaseName, userId, password);
                if (!String.IsNullOrEmpty(dataFile))
                {
                    table.Location = String.IsNullOrEmpty(dataFileSearchPath) ? dataFile : Path.Combine(dataFileSearchPath, dataFile);
                }
            }
        }

        public void SetTableLocation(string tableName, string serverName, string dataFile)
        {
            DatabaseTable table = Tables.FirstOrDefault(t => String.Equals(t.Name, tableName, StringComparison.OrdinalIgnoreCase));
            if (table == null)
            {
                throw new ArgumentException(String.Format("The report has no table {0}.", tableName));
            }
            table.SetLogonInfo(serverName, table.DatabaseName, table.UserId, table.Password);
            table.Location = dataFile;
        }

        #endregion

        #region Output

        /// <summary>
        /// Reads the tables' data files again (a recordset file gives the row count).
        /// </summary>
        public void Refresh()
        {
            foreach (DatabaseTable table in WithSubreports(true).SelectMany(r => r.Tables))
            {
                table.ReadData();
            }
            LastRefreshed = DateTime.Now;
        }

        internal DateTime? LastRefreshed;

        public IExportOptions ExportOptions
        {
            get { return _exportOptions; }
        }

        /// <summary>
        /// Whether the export options name a disk file to export to.
        /// </summary>
        internal bool HasExportDestination
        {
            get { return _exportOptions.DestinationType == ExportDestinationType.DiskFile && !String.IsNullOrEmpty(_exportOptions.DiskFileName); }
        }

        public void Export(bool prompt)
        {
            if (!HasExportDestination)
            {
                throw new InvalidOperationException("No export destination file is set.");
            }
            File.WriteAllText(_exportOptions.DiskFileName, Render());
        }

        /// <summary>
        /// The plain-text rendering.
        /// </summary>
        internal string Render()
        {
            return String.Concat(RenderPages());
        }

        /// <summary>
        /// The plain-text rendering, one page per section; the first page also holds the report's header.
        /// </summary>
        internal List<string> RenderPages()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine(ReportTitle.Length > 0 ? ReportTitle : Name);
            text.AppendLine("Report: " + Name + (Filename == null ? "" : " (" + Filename + ")"));
            foreach (ParameterFieldDefinition parameter in Parameters)
            {
                text.AppendLine("Parameter " + parameter.Name + " = " + String.Join(", ", parameter.CurrentValues.Select(v => v.ToString())));
            }
            foreach (FormulaFieldDefinition formula in Formulas)
            {
                text.AppendLine("Formula " + formula.Name + " = " + formula.Text);
            }
            text.AppendLine("Record selection: " + RecordSelectionFormula);
            foreach (DatabaseTable table in Tables)
            {
                text.AppendLine("Table " + table.Name + " at " + table.Location + (table.Rows.HasValue ? ", " + table.Rows + " rows" : ""));
            }
            List<string> pages = new List<string>();
            foreach (Section section in SectionList)
            {
                text.AppendLine(String.Format("--- Page {0}: {1} ---", pages.Count + 1, section.Name));
                foreach (ReportObject reportObject in section.Objects)
                {
                    text.AppendLine(reportObject.Name + ": " + reportObject.Text);
                }
                pages.Add(text.ToString());
                text.Clear();
            }
            if (pages.Count == 0)
            {
                pages.Add(text.ToString());
            }
            return pages;
        }

        internal int PageCount
        {
            get { return Math.Max(1, SectionList.Count); }
        }

        public string PrinterName { get; set; }

        public void SelectPrinter(string printerDriver, string printerName, string printerPort)
        {
            PrinterName = printerName;
        }

        public void PrintOut()
        {
            PrintOut(false, 1, true, 1, PageCount);
        }

        public void PrintOut(bool prompt)
        {
            PrintOut(prompt, 1, true, 1, PageCount);
        }

        public void PrintOut(bool prompt, int numberOfCopies)
        {
            PrintOut(prompt, numberOfCopies, true, 1, PageCount);
        }

        public void PrintOut(bool prompt, int numberOfCopies, bool collated, int startPage, int endPage)
        {
            PrintOut(prompt, numberOfCopies, collated, new List<Tuple<int, int>> { Tuple.Create(startPage, endPage) });
        }

        public void PrintOut(bool prompt, int numberOfCopies, bool collated, List<Tuple<int, int>> pageRanges)
        {
            string pages = String.Join(",", pageRanges.Select(r => r.Item1 + "-" + r.Item2));
            File.AppendAllText(Path.Combine(StandInRoot.Folder, "PrintLog.txt"), String.Format(CultureInfo.InvariantCulture,
                "{0:s} printer={1} report={2} copies={3} collated={4} pages={5}{6}", DateTime.Now, PrinterName, Name,
                numberOfCopies, collated, pages, Environment.NewLine));
        }

        /// <summary>
        /// No printer dialog is shown; the settings stay as they are and 1 (OK) is returned.
        /// </summary>
        public int PrinterSetupEx(int hWindow)
        {
            return 1;
        }

        public int PrinterSetupEx(int hWindow, bool reportPreviewOpen, int currentPageNumber)
        {
            return 1;
        }

        public int PaperSource { get; set; }

        public int PaperSize { get; set; }

        public int PaperOrientation { get; set; }

        public DateTime PrintDate { set { PrintDateValue = value; } }

        internal DateTime PrintDateValue;

        public int TopMargin { get; set; }

        public int BottomMargin { get; set; }

        public int LeftMargin { get; set; }

        public int RightMargin { get; set; }

        #endregion

        #region Structure and metadata

        public IReport OpenSubreport(string subreportName)
        {
            Report subreport = _subreports.FirstOrDefault(r => String.Equals(r.Name, subreportName, StringComparison.OrdinalIgnoreCase));
            if (subreport == null)
            {
                throw new ArgumentException(String.Format("The report has no subreport {0}.", subreportName));
            }
            return subreport;
        }

        public IParameterFieldDefinition[] ParameterFieldDefinitions
        {
            get { return Parameters.ToArray(); }
        }

        public IParameterFieldDefinition GetParameterFieldDefinition(string name)
        {
            return Parameters.FirstOrDefault(p => String.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public IFormulaFieldDefinition[] FormulaFieldDefinitions
        {
            get { return Formulas.ToArray(); }
        }

        public IFormulaFieldDefinition GetFormulaFieldDefinition(string name)
        {
            return Formulas.FirstOrDefault(f => String.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public ISection[] Sections
        {
            get { return SectionList.ToArray(); }
        }

        public string RecordSelectionFormula { get; set; }

        public string Filename
        {
            get { return _parent != null ? _parent.Filename : _filename; }
        }

        public string Name
        {
            get { return _name ?? ""; }
        }

        public string ReportTitle { get; set; }

        public string KeywordsInReport { get; set; }

        public bool IsSubreport
        {
            get { return _parent != null; }
        }

        public LetterheadType SelectedLetterheadType { get; set; }

        public string CustomLetterheadImageFilename { get; set; }

        /// <summary>
        /// Puts the custom letterhead image at the top of the first section.
        /// </summary>
        public void InsertCustomLetterhead()
        {
            if (SelectedLetterheadType != LetterheadType.kLetterheadTypeCustom || !File.Exists(CustomLetterheadImageFilename))
            {
                throw new InvalidOperationException("A custom letterhead type and an existing image file are needed.");
            }
            if (SectionList.Count == 0)
            {
                SectionList.Add(new Section(this, new XElement("Section", new XAttribute("name", "ReportHeader"))));
            }
            SectionList[0].Objects.RemoveAll(o => o.Name == "CustomLetterhead");
            SectionList[0].Objects.Insert(0, new ReportObject("CustomLetterhead", ReportObjectKind.PictureObject, CustomLetterheadImageFilename));
        }

        #endregion
    }
}
