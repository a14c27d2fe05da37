// Stand-in for the report engine's viewer control (a renderer, not rebuilt): a plain UserControl
// with a tool bar, the report's title, a page number and the page's plain-text rendering.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sage.STO.Core.Reporting;

namespace Sage_STO_Core
{
    public class ReportUserControl : UserControl, IReportUserControl
    {
        private readonly ToolStrip _toolbar = new ToolStrip();
        private readonly Label _titleLabel = new Label();
        private readonly Label _pageLabel = new Label();
        private readonly TextBox _pageText = new TextBox();
        private readonly ToolStripButton _printButton, _exportButton, _emailPDFButton, _refreshButton, _closeButton, _copyButton,
            _firstButton, _previousButton, _nextButton, _lastButton, _zoomButton, _searchButton, _gotoButton, _parameterButton;
        private IReport _report;
        private string[] _pages = new string[0];
        private int _currentPage;
        private int _zoomLevel = 100;

        public event EventHandler ReportPrinted;
        public event EventHandler EmailPDFButtonClicked;

        public ReportUserControl()
        {
            _printButton = AddButton("Print", (s, e) => { Report.PrintOut(false); if (ReportPrinted != null) ReportPrinted(this, EventArgs.Empty); });
            _exportButton = AddButton("Export", (s, e) => ExportReport());
            _emailPDFButton = AddButton("E-mail as PDF", (s, e) => { if (EmailPDFButtonClicked != null) EmailPDFButtonClicked(this, EventArgs.Empty); });
            _copyButton = AddButton("Copy", (s, e) => Clipboard.SetText(_pageText.Text));
            _refreshButton = AddButton("Refresh", (s, e) => RefreshReport());
            _firstButton = AddButton("|<", (s, e) => ShowFirstPage());
            _previousButton = AddButton("<", (s, e) => ShowPreviousPage());
            _nextButton = AddButton(">", (s, e) => ShowNextPage());
            _lastButton = AddButton(">|", (s, e) => ShowLastPage());
            _gotoButton = AddButton("Go to page", (s, e) => ShowPage(_currentPage));
            _zoomButton = AddButton("Zoom", (s, e) => Zoom(_zoomLevel >= 200 ? 100 : _zoomLevel + 50));
            _searchButton = AddButton("Find", (s, e) => { });
            _parameterButton = AddButton("Parameters", (s, e) => { });
            _closeButton = AddButton("Close", (s, e) => { if (ParentForm != null) ParentForm.Close(); });
            _titleLabel.Dock = DockStyle.Top;
            _titleLabel.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            _titleLabel.Height = 24;
            _pageLabel.Dock = DockStyle.Bottom;
            _pageText.Dock = DockStyle.Fill;
            _pageText.Multiline = true;
            _pageText.ReadOnly = true;
            _pageText.ScrollBars = ScrollBars.Both;
            Controls.Add(_pageText);
            Controls.Add(_pageLabel);
            Controls.Add(_titleLabel);
            Controls.Add(_toolbar);
            ShowEmailPDFButton = false;
        }

        private ToolStripButton AddButton(string text, EventHandler click)
        {
            ToolStripButton button = new ToolStripButton(text, null, click) { Name = text };
            _toolbar.Items.Add(button);
            return button;
        }

        public IReport Report
        {
            get { return _report; }
            set { _report = value; }
        }

        /// <summary>
        /// Renders the report and shows its first page.
        /// </summary>
        public void SetReportSource()
        {
            Report report = _report as Report;
            _pages = report == null ? new string[0] : report.RenderPages().ToArray();
            _titleLabel.Text = _report == null ? "" : (_report.ReportTitle.Length > 0 ? _report.ReportTitle : _report.Name);
            ShowPage(1);
        }

        private void ShowPage(int page)
        {
            _currentPage = _pages.Length == 0 ? 0 : Math.Max(1, Math.Min(page, _pages.Length));
            _pageText.Text = _currentPage == 0 ? "" : _pages[_currentPage - 1].Replace("\n", Environment.NewLine);
            _pageLabel.Text = String.Format("Page {0} of {1}", _currentPage, _pages.Length);
        }

        public int CurrentPageNumber
        {
            get { return _currentPage; }
        }

        public int LastPageNumber
        {
            get { return _pages.Length; }
        }

        public void ShowFirstPage()
        {
            ShowPage(1);
        }

        public void ShowLastPage()
        {
            ShowPage(_pages.Length);
        }

        public void ShowPreviousPage()
        {
            ShowPage(_currentPage - 1);
        }

        public void ShowNextPage()
        {
            ShowPage(_currentPage + 1);
        }

        public void Zoom(int level)
        {
            _zoomLevel = level;
            _pageText.Font = new Font(FontFamily.GenericMonospace, 8.25f * level / 100);
        }

        public void RefreshReport()
        {
            _report.Refresh();
            SetReportSource();
        }

        public void RefreshReportDocumentData()
        {
            RefreshReport();
        }

        public void LoadReportDocument(string filename)
        {
            IReport report = new ReportFactory().CreateReport();
            report.Load(filename);
            Report = report;
            SetReportSource();
        }

        /// <summary>
        /// With no destination file set, asks the user for one each time, as the engine's viewer
        /// does; Cancel exports nothing.
        /// </summary>
        public void ExportReport()
        {
            Report report = (Report)_report;
            if (!report.HasExportDestination)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        File.WriteAllText(dialog.FileName, report.Render());
                    }
                }
                return;
            }
            _report.Export(true);
        }

        /// <summary>
        /// Points every table whose location starts with the prefix at the new prefix, with the
        /// server and credentials given.
        /// </summary>
        public void SetReportDocumentTableLocationsAndUserCredentials(string serverName, string tableNamePrefix, string newTableNamePrefix,
            string userId, string password, bool includeSubReports)
        {
            string[] none = new string[0];
            _report.SetConnectionInformation(serverName, "", userId, password, ref none, ref none, false, includeSubReports, ConnectionInfoType.Default, false, false);
            foreach (IDatabaseTable table in _report.Database.DatabaseTables.Where(t => t.Location.StartsWith(tableNamePrefix ?? "")))
            {
                table.Location = newTableNamePrefix + table.Location.Substring((tableNamePrefix ?? "").Length);
            }
        }

        public void ReleaseReport()
        {
            if (_report != null)
            {
                _report.Close();
            }
            _report = null;
            SetReportSource();
        }

        public bool ShowEmailPDFButton
        {
            get { return _emailPDFButton.Available; }
            set { _emailPDFButton.Available = value; }
        }

        public bool ShowCloseButton { get { return _closeButton.Available; } set { _closeButton.Available = value; } }

        public bool ShowRefreshButton { get { return _refreshButton.Available; } set { _refreshButton.Available = value; } }

        public bool ShowExportButton { get { return _exportButton.Available; } set { _exportButton.Available = value; } }

        public bool ShowCopyButton { get { return _copyButton.Available; } set { _copyButton.Available = value; } }

        public bool ShowGotoPageButton { get { return _gotoButton.Available; } set { _gotoButton.Available = value; } }

        public bool ShowParameterPanelButton { get { return _parameterButton.Available; } set { _parameterButton.Available = value; } }

        public bool ShowPrintButton { get { return _printButton.Available; } set { _printButton.Available = value; } }

        public bool ShowTextSearchButton { get { return _searchButton.Available; } set { _searchButton.Available = value; } }

        public bool ShowZoomButton { get { return _zoomButton.Available; } set { _zoomButton.Available = value; } }

        public bool ShowPageNavigateButtons
        {
            get { return _nextButton.Available; }
            set { _firstButton.Available = _previousButton.Available = _nextButton.Available = _lastButton.Available = value; }
        }

        public bool DisplayToolbar
        {
            get { return _displayToolbar; }
            set { _toolbar.Visible = _displayToolbar = value; }
        }

        private bool _displayToolbar = true;

        public bool DisplayBackgroundEdge
        {
            get { return BorderStyle != BorderStyle.None; }
            set { BorderStyle = value ? BorderStyle.Fixed3D : BorderStyle.None; }
        }

        public bool EnableRefresh { get { return _refreshButton.Enabled; } set { _refreshButton.Enabled = value; } }

        public bool EnableDrillDown { get; set; }

        public bool EnableToolTips { get { return _toolbar.ShowItemToolTips; } set { _toolbar.ShowItemToolTips = value; } }

        public bool ReuseParameterValuesOnRefresh { get; set; }

        public ToolPanelViewType ToolPanelView { get; set; }
    }
}
