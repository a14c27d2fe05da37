namespace UpgradeCrystalReports
{
    partial class UpgradeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Restores the upgrade environment and cleans up any resources being used.
        /// </summary>
        /// <param name="bDisposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool bDisposing)
        {
            CleanUpUpgradeEnvironment();
            if (bDisposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(bDisposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UpgradeForm));
            this.labelUpgradeResults = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkboxUpgradeReportsInSubdirectories = new System.Windows.Forms.CheckBox();
            this.tlpMain = new System.Windows.Forms.TableLayoutPanel();
            this.tlpReportFolderVerbiagePanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonHelp1 = new System.Windows.Forms.Button();
            this.labelReportFileVerbiage = new System.Windows.Forms.Label();
            this.tlpCompanyFolderVerbiagePanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonHelp2 = new System.Windows.Forms.Button();
            this.labelCompanyFolderVerbiage = new System.Windows.Forms.Label();
            this.tlpCompanyFolderPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelCompanyName = new System.Windows.Forms.Label();
            this.textboxCompanyName = new System.Windows.Forms.TextBox();
            this.tlpReportDirectoryPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelReportDirectory = new System.Windows.Forms.Label();
            this.textboxReportDirectory = new System.Windows.Forms.TextBox();
            this.buttonReportFilenameBrowse = new System.Windows.Forms.Button();
            this.buttonReportDirectoryBrowse = new System.Windows.Forms.Button();
            this.tlpOptionsPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkboxOverwriteReportFiles = new System.Windows.Forms.CheckBox();
            this.tlpSearchPatternPanel = new System.Windows.Forms.TableLayoutPanel();
            this.labelSearchPattern = new System.Windows.Forms.Label();
            this.textboxSearchPattern = new System.Windows.Forms.TextBox();
            this.tlpSearchOptionsPattern = new System.Windows.Forms.TableLayoutPanel();
            this.checkboxIgnoreCase = new System.Windows.Forms.CheckBox();
            this.tlpUpgradeResultsPanel = new System.Windows.Forms.TableLayoutPanel();
            this.richtextboxResults = new System.Windows.Forms.RichTextBox();
            this.tlpButtonPanel = new System.Windows.Forms.TableLayoutPanel();
            this.buttonSearchReports = new System.Windows.Forms.Button();
            this.buttonCheckReports = new System.Windows.Forms.Button();
            this.buttonUpgradeReports = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.tooltipReportFilenameBrowse = new System.Windows.Forms.ToolTip(this.components);
            this.tooltipReportDirectoryBrowse = new System.Windows.Forms.ToolTip(this.components);
            this.tlpMain.SuspendLayout();
            this.tlpReportFolderVerbiagePanel.SuspendLayout();
            this.tlpCompanyFolderVerbiagePanel.SuspendLayout();
            this.tlpCompanyFolderPanel.SuspendLayout();
            this.tlpReportDirectoryPanel.SuspendLayout();
            this.tlpOptionsPanel1.SuspendLayout();
            this.tlpSearchPatternPanel.SuspendLayout();
            this.tlpSearchOptionsPattern.SuspendLayout();
            this.tlpUpgradeResultsPanel.SuspendLayout();
            this.tlpButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUpgradeResults
            // 
            this.labelUpgradeResults.AutoSize = true;
            this.labelUpgradeResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelUpgradeResults.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelUpgradeResults.Location = new System.Drawing.Point(10, 0);
            this.labelUpgradeResults.Margin = new System.Windows.Forms.Padding(0);
            this.labelUpgradeResults.Name = "labelUpgradeResults";
            this.labelUpgradeResults.Size = new System.Drawing.Size(759, 20);
            this.labelUpgradeResults.TabIndex = 0;
            this.labelUpgradeResults.Text = "Upgrade Results:";
            this.labelUpgradeResults.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCancel.Location = new System.Drawing.Point(659, 0);
            this.buttonCancel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(110, 24);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "Close";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // checkboxUpgradeReportsInSubdirectories
            // 
            this.checkboxUpgradeReportsInSubdirectories.AutoSize = true;
            this.checkboxUpgradeReportsInSubdirectories.Checked = true;
            this.checkboxUpgradeReportsInSubdirectories.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkboxUpgradeReportsInSubdirectories.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkboxUpgradeReportsInSubdirectories.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkboxUpgradeReportsInSubdirectories.Location = new System.Drawing.Point(122, 0);
            this.checkboxUpgradeReportsInSubdirectories.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.checkboxUpgradeReportsInSubdirectories.Name = "checkboxUpgradeReportsInSubdirectories";
            this.checkboxUpgradeReportsInSubdirectories.Size = new System.Drawing.Size(185, 20);
            this.checkboxUpgradeReportsInSubdirectories.TabIndex = 0;
            this.checkboxUpgradeReportsInSubdirectories.Text = "Also upgrade reports in subfolders";
            this.checkboxUpgradeReportsInSubdirectories.UseVisualStyleBackColor = true;
            // 
            // tlpMain
            // 
            this.tlpMain.ColumnCount = 1;
            this.tlpMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.Controls.Add(this.tlpReportFolderVerbiagePanel, 0, 1);
            this.tlpMain.Controls.Add(this.tlpCompanyFolderVerbiagePanel, 0, 11);
            this.tlpMain.Controls.Add(this.tlpCompanyFolderPanel, 0, 13);
            this.tlpMain.Controls.Add(this.tlpReportDirectoryPanel, 0, 3);
            this.tlpMain.Controls.Add(this.tlpOptionsPanel1, 0, 5);
            this.tlpMain.Controls.Add(this.tlpSearchPatternPanel, 0, 7);
            this.tlpMain.Controls.Add(this.tlpSearchOptionsPattern, 0, 9);
            this.tlpMain.Controls.Add(this.tlpUpgradeResultsPanel, 0, 15);
            this.tlpMain.Controls.Add(this.tlpButtonPanel, 0, 17);
            this.tlpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpMain.Location = new System.Drawing.Point(0, 0);
            this.tlpMain.Margin = new System.Windows.Forms.Padding(0);
            this.tlpMain.Name = "tlpMain";
            this.tlpMain.RowCount = 19;
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 1F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this.tlpMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpMain.Size = new System.Drawing.Size(779, 457);
            this.tlpMain.TabIndex = 0;
            // 
            // tlpReportFolderVerbiagePanel
            // 
            this.tlpReportFolderVerbiagePanel.ColumnCount = 5;
            this.tlpReportFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpReportFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpReportFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpReportFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpReportFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpReportFolderVerbiagePanel.Controls.Add(this.buttonHelp1, 3, 0);
            this.tlpReportFolderVerbiagePanel.Controls.Add(this.labelReportFileVerbiage, 1, 0);
            this.tlpReportFolderVerbiagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpReportFolderVerbiagePanel.Location = new System.Drawing.Point(0, 5);
            this.tlpReportFolderVerbiagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpReportFolderVerbiagePanel.Name = "tlpReportFolderVerbiagePanel";
            this.tlpReportFolderVerbiagePanel.RowCount = 1;
            this.tlpReportFolderVerbiagePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpReportFolderVerbiagePanel.Size = new System.Drawing.Size(779, 25);
            this.tlpReportFolderVerbiagePanel.TabIndex = 8;
            // 
            // buttonHelp1
            // 
            this.buttonHelp1.AutoSize = true;
            this.buttonHelp1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonHelp1.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.buttonHelp1.FlatAppearance.BorderSize = 0;
            this.buttonHelp1.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp1.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHelp1.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp1.Image")));
            this.buttonHelp1.Location = new System.Drawing.Point(739, 0);
            this.buttonHelp1.Margin = new System.Windows.Forms.Padding(0);
            this.buttonHelp1.Name = "buttonHelp1";
            this.buttonHelp1.Size = new System.Drawing.Size(30, 25);
            this.buttonHelp1.TabIndex = 6;
            this.buttonHelp1.UseVisualStyleBackColor = true;
            this.buttonHelp1.Click += new System.EventHandler(this.buttonHelp1_Click);
            // 
            // labelReportFileVerbiage
            // 
            this.labelReportFileVerbiage.AutoSize = true;
            this.labelReportFileVerbiage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelReportFileVerbiage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelReportFileVerbiage.Location = new System.Drawing.Point(10, 0);
            this.labelReportFileVerbiage.Margin = new System.Windows.Forms.Padding(0);
            this.labelReportFileVerbiage.Name = "labelReportFileVerbiage";
            this.labelReportFileVerbiage.Size = new System.Drawing.Size(724, 25);
            this.labelReportFileVerbiage.TabIndex = 1;
            this.labelReportFileVerbiage.Text = "Select the report file or folder to upgrade, and then click [Upgrade Reports].";
            this.labelReportFileVerbiage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpCompanyFolderVerbiagePanel
            // 
            this.tlpCompanyFolderVerbiagePanel.ColumnCount = 5;
            this.tlpCompanyFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpCompanyFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCompanyFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpCompanyFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpCompanyFolderVerbiagePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpCompanyFolderVerbiagePanel.Controls.Add(this.buttonHelp2, 3, 0);
            this.tlpCompanyFolderVerbiagePanel.Controls.Add(this.labelCompanyFolderVerbiage, 1, 0);
            this.tlpCompanyFolderVerbiagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCompanyFolderVerbiagePanel.Location = new System.Drawing.Point(0, 139);
            this.tlpCompanyFolderVerbiagePanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpCompanyFolderVerbiagePanel.Name = "tlpCompanyFolderVerbiagePanel";
            this.tlpCompanyFolderVerbiagePanel.RowCount = 1;
            this.tlpCompanyFolderVerbiagePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCompanyFolderVerbiagePanel.Size = new System.Drawing.Size(779, 30);
            this.tlpCompanyFolderVerbiagePanel.TabIndex = 7;
            // 
            // buttonHelp2
            // 
            this.buttonHelp2.AutoSize = true;
            this.buttonHelp2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonHelp2.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.buttonHelp2.FlatAppearance.BorderSize = 0;
            this.buttonHelp2.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp2.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHelp2.Image = ((System.Drawing.Image)(resources.GetObject("buttonHelp2.Image")));
            this.buttonHelp2.Location = new System.Drawing.Point(739, 0);
            this.buttonHelp2.Margin = new System.Windows.Forms.Padding(0);
            this.buttonHelp2.Name = "buttonHelp2";
            this.buttonHelp2.Size = new System.Drawing.Size(30, 30);
            this.buttonHelp2.TabIndex = 6;
            this.buttonHelp2.UseVisualStyleBackColor = true;
            this.buttonHelp2.Click += new System.EventHandler(this.buttonHelp1_Click);
            // 
            // labelCompanyFolderVerbiage
            // 
            this.labelCompanyFolderVerbiage.AutoSize = true;
            this.labelCompanyFolderVerbiage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelCompanyFolderVerbiage.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCompanyFolderVerbiage.Location = new System.Drawing.Point(10, 0);
            this.labelCompanyFolderVerbiage.Margin = new System.Windows.Forms.Padding(0);
            this.labelCompanyFolderVerbiage.Name = "labelCompanyFolderVerbiage";
            this.labelCompanyFolderVerbiage.Size = new System.Drawing.Size(724, 30);
            this.labelCompanyFolderVerbiage.TabIndex = 1;
            this.labelCompanyFolderVerbiage.Text = "Click [Upgrade Reports] to upgrade the report designs and task journals for the following company:";
            this.labelCompanyFolderVerbiage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpCompanyFolderPanel
            // 
            this.tlpCompanyFolderPanel.ColumnCount = 5;
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpCompanyFolderPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpCompanyFolderPanel.Controls.Add(this.labelCompanyName, 1, 0);
            this.tlpCompanyFolderPanel.Controls.Add(this.textboxCompanyName, 3, 0);
            this.tlpCompanyFolderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpCompanyFolderPanel.Location = new System.Drawing.Point(0, 174);
            this.tlpCompanyFolderPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpCompanyFolderPanel.Name = "tlpCompanyFolderPanel";
            this.tlpCompanyFolderPanel.RowCount = 1;
            this.tlpCompanyFolderPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpCompanyFolderPanel.Size = new System.Drawing.Size(779, 20);
            this.tlpCompanyFolderPanel.TabIndex = 6;
            // 
            // labelCompanyName
            // 
            this.labelCompanyName.AutoSize = true;
            this.labelCompanyName.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelCompanyName.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCompanyName.Location = new System.Drawing.Point(11, 0);
            this.labelCompanyName.Name = "labelCompanyName";
            this.labelCompanyName.Size = new System.Drawing.Size(83, 20);
            this.labelCompanyName.TabIndex = 0;
            this.labelCompanyName.Text = "Company name:";
            this.labelCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textboxCompanyName
            // 
            this.textboxCompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textboxCompanyName.Enabled = false;
            this.textboxCompanyName.Location = new System.Drawing.Point(100, 0);
            this.textboxCompanyName.Margin = new System.Windows.Forms.Padding(0);
            this.textboxCompanyName.Name = "textboxCompanyName";
            this.textboxCompanyName.Size = new System.Drawing.Size(669, 20);
            this.textboxCompanyName.TabIndex = 1;
            // 
            // tlpReportDirectoryPanel
            // 
            this.tlpReportDirectoryPanel.ColumnCount = 9;
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpReportDirectoryPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpReportDirectoryPanel.Controls.Add(this.labelReportDirectory, 1, 0);
            this.tlpReportDirectoryPanel.Controls.Add(this.textboxReportDirectory, 3, 0);
            this.tlpReportDirectoryPanel.Controls.Add(this.buttonReportFilenameBrowse, 5, 0);
            this.tlpReportDirectoryPanel.Controls.Add(this.buttonReportDirectoryBrowse, 7, 0);
            this.tlpReportDirectoryPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpReportDirectoryPanel.Location = new System.Drawing.Point(0, 31);
            this.tlpReportDirectoryPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpReportDirectoryPanel.Name = "tlpReportDirectoryPanel";
            this.tlpReportDirectoryPanel.RowCount = 1;
            this.tlpReportDirectoryPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpReportDirectoryPanel.Size = new System.Drawing.Size(779, 28);
            this.tlpReportDirectoryPanel.TabIndex = 0;
            // 
            // labelReportDirectory
            // 
            this.labelReportDirectory.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelReportDirectory.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelReportDirectory.Location = new System.Drawing.Point(11, 0);
            this.labelReportDirectory.Name = "labelReportDirectory";
            this.labelReportDirectory.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.labelReportDirectory.Size = new System.Drawing.Size(105, 28);
            this.labelReportDirectory.TabIndex = 0;
            this.labelReportDirectory.Text = "Report File or Folder:";
            this.labelReportDirectory.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // textboxReportDirectory
            // 
            this.textboxReportDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textboxReportDirectory.Location = new System.Drawing.Point(122, 8);
            this.textboxReportDirectory.Margin = new System.Windows.Forms.Padding(0);
            this.textboxReportDirectory.Name = "textboxReportDirectory";
            this.textboxReportDirectory.Size = new System.Drawing.Size(591, 20);
            this.textboxReportDirectory.TabIndex = 1;
            // 
            // buttonReportFilenameBrowse
            // 
            this.buttonReportFilenameBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReportFilenameBrowse.Location = new System.Drawing.Point(716, 8);
            this.buttonReportFilenameBrowse.Margin = new System.Windows.Forms.Padding(0);
            this.buttonReportFilenameBrowse.Name = "buttonReportFilenameBrowse";
            this.buttonReportFilenameBrowse.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.buttonReportFilenameBrowse.Size = new System.Drawing.Size(25, 20);
            this.buttonReportFilenameBrowse.TabIndex = 2;
            this.buttonReportFilenameBrowse.Text = "...";
            this.buttonReportFilenameBrowse.UseVisualStyleBackColor = true;
            this.buttonReportFilenameBrowse.Click += new System.EventHandler(this.buttonReportFilenameBrowse_Click);
            // 
            // buttonReportDirectoryBrowse
            // 
            this.buttonReportDirectoryBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonReportDirectoryBrowse.Image = ((System.Drawing.Image)(resources.GetObject("buttonReportDirectoryBrowse.Image")));
            this.buttonReportDirectoryBrowse.Location = new System.Drawing.Point(744, 8);
            this.buttonReportDirectoryBrowse.Margin = new System.Windows.Forms.Padding(0);
            this.buttonReportDirectoryBrowse.Name = "buttonReportDirectoryBrowse";
            this.buttonReportDirectoryBrowse.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.buttonReportDirectoryBrowse.Size = new System.Drawing.Size(25, 20);
            this.buttonReportDirectoryBrowse.TabIndex = 3;
            this.buttonReportDirectoryBrowse.UseVisualStyleBackColor = true;
            this.buttonReportDirectoryBrowse.Click += new System.EventHandler(this.buttonReportDirectoryBrowse_Click);
            // 
            // tlpOptionsPanel1
            // 
            this.tlpOptionsPanel1.ColumnCount = 6;
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpOptionsPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 437F));
            this.tlpOptionsPanel1.Controls.Add(this.checkboxUpgradeReportsInSubdirectories, 1, 0);
            this.tlpOptionsPanel1.Controls.Add(this.checkboxOverwriteReportFiles, 3, 0);
            this.tlpOptionsPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpOptionsPanel1.Location = new System.Drawing.Point(0, 64);
            this.tlpOptionsPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tlpOptionsPanel1.Name = "tlpOptionsPanel1";
            this.tlpOptionsPanel1.RowCount = 1;
            this.tlpOptionsPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpOptionsPanel1.Size = new System.Drawing.Size(779, 20);
            this.tlpOptionsPanel1.TabIndex = 1;
            // 
            // checkboxOverwriteReportFiles
            // 
            this.checkboxOverwriteReportFiles.AutoSize = true;
            this.checkboxOverwriteReportFiles.Checked = true;
            this.checkboxOverwriteReportFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkboxOverwriteReportFiles.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkboxOverwriteReportFiles.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkboxOverwriteReportFiles.Location = new System.Drawing.Point(335, 0);
            this.checkboxOverwriteReportFiles.Margin = new System.Windows.Forms.Padding(0);
            this.checkboxOverwriteReportFiles.Name = "checkboxOverwriteReportFiles";
            this.checkboxOverwriteReportFiles.Size = new System.Drawing.Size(122, 20);
            this.checkboxOverwriteReportFiles.TabIndex = 1;
            this.checkboxOverwriteReportFiles.Text = "Overwrite report files";
            this.checkboxOverwriteReportFiles.UseVisualStyleBackColor = true;
            this.checkboxOverwriteReportFiles.Visible = false;
            // 
            // tlpSearchPatternPanel
            // 
            this.tlpSearchPatternPanel.ColumnCount = 5;
            this.tlpSearchPatternPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tlpSearchPatternPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpSearchPatternPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this.tlpSearchPatternPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchPatternPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpSearchPatternPanel.Controls.Add(this.labelSearchPattern, 1, 0);
            this.tlpSearchPatternPanel.Controls.Add(this.textboxSearchPattern, 3, 0);
            this.tlpSearchPatternPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchPatternPanel.Location = new System.Drawing.Point(0, 89);
            this.tlpSearchPatternPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearchPatternPanel.Name = "tlpSearchPatternPanel";
            this.tlpSearchPatternPanel.RowCount = 1;
            this.tlpSearchPatternPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchPatternPanel.Size = new System.Drawing.Size(779, 20);
            this.tlpSearchPatternPanel.TabIndex = 2;
            // 
            // labelSearchPattern
            // 
            this.labelSearchPattern.AutoSize = true;
            this.labelSearchPattern.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelSearchPattern.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelSearchPattern.Location = new System.Drawing.Point(34, 0);
            this.labelSearchPattern.Name = "labelSearchPattern";
            this.labelSearchPattern.Size = new System.Drawing.Size(81, 20);
            this.labelSearchPattern.TabIndex = 0;
            this.labelSearchPattern.Text = "Search Pattern:";
            this.labelSearchPattern.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textboxSearchPattern
            // 
            this.textboxSearchPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textboxSearchPattern.Location = new System.Drawing.Point(121, 0);
            this.textboxSearchPattern.Margin = new System.Windows.Forms.Padding(0);
            this.textboxSearchPattern.Name = "textboxSearchPattern";
            this.textboxSearchPattern.Size = new System.Drawing.Size(648, 20);
            this.textboxSearchPattern.TabIndex = 1;
            // 
            // tlpSearchOptionsPattern
            // 
            this.tlpSearchOptionsPattern.ColumnCount = 6;
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 210F));
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpSearchOptionsPattern.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 437F));
            this.tlpSearchOptionsPattern.Controls.Add(this.checkboxIgnoreCase, 1, 0);
            this.tlpSearchOptionsPattern.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchOptionsPattern.Location = new System.Drawing.Point(0, 114);
            this.tlpSearchOptionsPattern.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearchOptionsPattern.Name = "tlpSearchOptionsPattern";
            this.tlpSearchOptionsPattern.RowCount = 1;
            this.tlpSearchOptionsPattern.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchOptionsPattern.Size = new System.Drawing.Size(779, 20);
            this.tlpSearchOptionsPattern.TabIndex = 3;
            // 
            // checkboxIgnoreCase
            // 
            this.checkboxIgnoreCase.AutoSize = true;
            this.checkboxIgnoreCase.Checked = true;
            this.checkboxIgnoreCase.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkboxIgnoreCase.Dock = System.Windows.Forms.DockStyle.Left;
            this.checkboxIgnoreCase.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.checkboxIgnoreCase.Location = new System.Drawing.Point(122, 0);
            this.checkboxIgnoreCase.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.checkboxIgnoreCase.Name = "checkboxIgnoreCase";
            this.checkboxIgnoreCase.Size = new System.Drawing.Size(82, 20);
            this.checkboxIgnoreCase.TabIndex = 0;
            this.checkboxIgnoreCase.Text = "Ignore case";
            this.checkboxIgnoreCase.UseVisualStyleBackColor = true;
            // 
            // tlpUpgradeResultsPanel
            // 
            this.tlpUpgradeResultsPanel.ColumnCount = 3;
            this.tlpUpgradeResultsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpUpgradeResultsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpUpgradeResultsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpUpgradeResultsPanel.Controls.Add(this.labelUpgradeResults, 1, 0);
            this.tlpUpgradeResultsPanel.Controls.Add(this.richtextboxResults, 1, 2);
            this.tlpUpgradeResultsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpUpgradeResultsPanel.Location = new System.Drawing.Point(0, 199);
            this.tlpUpgradeResultsPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpUpgradeResultsPanel.Name = "tlpUpgradeResultsPanel";
            this.tlpUpgradeResultsPanel.RowCount = 3;
            this.tlpUpgradeResultsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpUpgradeResultsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpUpgradeResultsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpUpgradeResultsPanel.Size = new System.Drawing.Size(779, 224);
            this.tlpUpgradeResultsPanel.TabIndex = 4;
            // 
            // richtextboxResults
            // 
            this.richtextboxResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richtextboxResults.Location = new System.Drawing.Point(10, 25);
            this.richtextboxResults.Margin = new System.Windows.Forms.Padding(0);
            this.richtextboxResults.Name = "richtextboxResults";
            this.richtextboxResults.Size = new System.Drawing.Size(759, 199);
            this.richtextboxResults.TabIndex = 1;
            this.richtextboxResults.Text = "";
            this.richtextboxResults.ReadOnlyChanged += new System.EventHandler(this.richtextboxResults_ReadOnlyChanged);
            // 
            // tlpButtonPanel
            // 
            this.tlpButtonPanel.ColumnCount = 11;
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 5F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tlpButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this.tlpButtonPanel.Controls.Add(this.buttonSearchReports, 3, 0);
            this.tlpButtonPanel.Controls.Add(this.buttonCheckReports, 5, 0);
            this.tlpButtonPanel.Controls.Add(this.buttonUpgradeReports, 7, 0);
            this.tlpButtonPanel.Controls.Add(this.buttonCancel, 9, 0);
            this.tlpButtonPanel.Controls.Add(this.labelStatus, 1, 0);
            this.tlpButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpButtonPanel.Location = new System.Drawing.Point(0, 428);
            this.tlpButtonPanel.Margin = new System.Windows.Forms.Padding(0);
            this.tlpButtonPanel.Name = "tlpButtonPanel";
            this.tlpButtonPanel.RowCount = 1;
            this.tlpButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpButtonPanel.Size = new System.Drawing.Size(779, 24);
            this.tlpButtonPanel.TabIndex = 5;
            // 
            // buttonSearchReports
            // 
            this.buttonSearchReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonSearchReports.Location = new System.Drawing.Point(314, 0);
            this.buttonSearchReports.Margin = new System.Windows.Forms.Padding(0);
            this.buttonSearchReports.Name = "buttonSearchReports";
            this.buttonSearchReports.Size = new System.Drawing.Size(110, 24);
            this.buttonSearchReports.TabIndex = 1;
            this.buttonSearchReports.Text = "Search Reports";
            this.buttonSearchReports.UseVisualStyleBackColor = true;
            this.buttonSearchReports.Visible = false;
            this.buttonSearchReports.Click += new System.EventHandler(this.buttonSearchReports_Click);
            // 
            // buttonCheckReports
            // 
            this.buttonCheckReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonCheckReports.Location = new System.Drawing.Point(429, 0);
            this.buttonCheckReports.Margin = new System.Windows.Forms.Padding(0);
            this.buttonCheckReports.Name = "buttonCheckReports";
            this.buttonCheckReports.Size = new System.Drawing.Size(110, 24);
            this.buttonCheckReports.TabIndex = 2;
            this.buttonCheckReports.Text = "Check Reports";
            this.buttonCheckReports.UseVisualStyleBackColor = true;
            this.buttonCheckReports.Visible = false;
            this.buttonCheckReports.Click += new System.EventHandler(this.buttonCheckReports_Click);
            // 
            // buttonUpgradeReports
            // 
            this.buttonUpgradeReports.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonUpgradeReports.Location = new System.Drawing.Point(544, 0);
            this.buttonUpgradeReports.Margin = new System.Windows.Forms.Padding(0);
            this.buttonUpgradeReports.Name = "buttonUpgradeReports";
            this.buttonUpgradeReports.Size = new System.Drawing.Size(110, 24);
            this.buttonUpgradeReports.TabIndex = 3;
            this.buttonUpgradeReports.Text = "Upgrade Reports";
            this.buttonUpgradeReports.UseVisualStyleBackColor = true;
            this.buttonUpgradeReports.Click += new System.EventHandler(this.buttonUpgradeReports_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelStatus.Location = new System.Drawing.Point(10, 0);
            this.labelStatus.Margin = new System.Windows.Forms.Padding(0);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(299, 24);
            this.labelStatus.TabIndex = 0;
            this.labelStatus.Text = "Ready.";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UpgradeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(779, 457);
            this.Controls.Add(this.tlpMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "UpgradeForm";
            this.Text = "Upgrade Crystal Reports";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.UpgradeForm_FormClosing);
            this.Load += new System.EventHandler(this.UpgradeForm_Load);
            this.tlpMain.ResumeLayout(false);
            this.tlpReportFolderVerbiagePanel.ResumeLayout(false);
            this.tlpReportFolderVerbiagePanel.PerformLayout();
            this.tlpCompanyFolderVerbiagePanel.ResumeLayout(false);
            this.tlpCompanyFolderVerbiagePanel.PerformLayout();
            this.tlpCompanyFolderPanel.ResumeLayout(false);
            this.tlpCompanyFolderPanel.PerformLayout();
            this.tlpReportDirectoryPanel.ResumeLayout(false);
            this.tlpReportDirectoryPanel.PerformLayout();
            this.tlpOptionsPanel1.ResumeLayout(false);
            this.tlpOptionsPanel1.PerformLayout();
            this.tlpSearchPatternPanel.ResumeLayout(false);
            this.tlpSearchPatternPanel.PerformLayout();
            this.tlpSearchOptionsPattern.ResumeLayout(false);
            this.tlpSearchOptionsPattern.PerformLayout();
            this.tlpUpgradeResultsPanel.ResumeLayout(false);
            this.tlpUpgradeResultsPanel.PerformLayout();
            this.tlpButtonPanel.ResumeLayout(false);
            this.tlpButtonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tlpMain;
        private System.Windows.Forms.TableLayoutPanel tlpReportDirectoryPanel;
        private System.Windows.Forms.TableLayoutPanel tlpOptionsPanel1;
        private System.Windows.Forms.TableLayoutPanel tlpSearchPatternPanel;
        private System.Windows.Forms.TableLayoutPanel tlpSearchOptionsPattern;
        private System.Windows.Forms.TableLayoutPanel tlpUpgradeResultsPanel;
        private System.Windows.Forms.TableLayoutPanel tlpButtonPanel;
        private System.Windows.Forms.Label labelReportDirectory;
        private System.Windows.Forms.TextBox textboxReportDirectory;
        private System.Windows.Forms.Button buttonReportFilenameBrowse;
        private System.Windows.Forms.ToolTip tooltipReportFilenameBrowse;
        private System.Windows.Forms.Button buttonReportDirectoryBrowse;
        private System.Windows.Forms.ToolTip tooltipReportDirectoryBrowse;
        private System.Windows.Forms.CheckBox checkboxUpgradeReportsInSubdirectories;
        private System.Windows.Forms.CheckBox checkboxOverwriteReportFiles;
        private System.Windows.Forms.Label labelSearchPattern;
        private System.Windows.Forms.TextBox textboxSearchPattern;
        private System.Windows.Forms.CheckBox checkboxIgnoreCase;
        private System.Windows.Forms.Label labelUpgradeResults;
        private System.Windows.Forms.RichTextBox richtextboxResults;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonSearchReports;
        private System.Windows.Forms.Button buttonCheckReports;
        private System.Windows.Forms.Button buttonUpgradeReports;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tlpCompanyFolderPanel;
        private System.Windows.Forms.Label labelCompanyName;
        private System.Windows.Forms.TextBox textboxCompanyName;
        private System.Windows.Forms.TableLayoutPanel tlpCompanyFolderVerbiagePanel;
        private System.Windows.Forms.Label labelCompanyFolderVerbiage;
        private System.Windows.Forms.Button buttonHelp2;
        private System.Windows.Forms.TableLayoutPanel tlpReportFolderVerbiagePanel;
        private System.Windows.Forms.Button buttonHelp1;
        private System.Windows.Forms.Label labelReportFileVerbiage;
    }
}
