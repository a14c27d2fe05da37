namespace UpgradeCrystalReports
{
    partial class SelectModeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectModeForm));
            this.panelForLabelHelp = new System.Windows.Forms.Panel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.labelSelect = new System.Windows.Forms.Label();
            this.panelForRadioButtons = new System.Windows.Forms.Panel();
            this.radioButtonReportsFolder = new System.Windows.Forms.RadioButton();
            this.radioButtonCompanyFolder = new System.Windows.Forms.RadioButton();
            this.panelForBottomButtons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonContinue = new System.Windows.Forms.Button();
            this.panelForLabelHelp.SuspendLayout();
            this.panelForRadioButtons.SuspendLayout();
            this.panelForBottomButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelForLabelHelp
            // 
            this.panelForLabelHelp.Controls.Add(this.buttonHelp);
            this.panelForLabelHelp.Controls.Add(this.labelSelect);
            this.panelForLabelHelp.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelForLabelHelp.Location = new System.Drawing.Point(0, 0);
            this.panelForLabelHelp.Name = "panelForLabelHelp";
            this.panelForLabelHelp.Size = new System.Drawing.Size(334, 39);
            this.panelForLabelHelp.TabIndex = 4;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.buttonHelp.FlatAppearance.BorderSize = 0;
            this.buttonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.buttonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonHelp.Image = global::UpgradeCrystalReports.Properties.Resources.Help2;
            this.buttonHelp.Location = new System.Drawing.Point(294, 1);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(37, 40);
            this.buttonHelp.TabIndex = 1;
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // labelSelect
            // 
            this.labelSelect.AutoSize = true;
            this.labelSelect.Location = new System.Drawing.Point(14, 20);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(132, 13);
            this.labelSelect.TabIndex = 0;
            this.labelSelect.Text = "Select the upgrade option:";
            // 
            // panelForRadioButtons
            // 
            this.panelForRadioButtons.Controls.Add(this.radioButtonReportsFolder);
            this.panelForRadioButtons.Controls.Add(this.radioButtonCompanyFolder);
            this.panelForRadioButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForRadioButtons.Location = new System.Drawing.Point(0, 39);
            this.panelForRadioButtons.Name = "panelForRadioButtons";
            this.panelForRadioButtons.Size = new System.Drawing.Size(334, 102);
            this.panelForRadioButtons.TabIndex = 5;
            // 
            // radioButtonReportsFolder
            // 
            this.radioButtonReportsFolder.AutoSize = true;
            this.radioButtonReportsFolder.Location = new System.Drawing.Point(33, 29);
            this.radioButtonReportsFolder.Name = "radioButtonReportsFolder";
            this.radioButtonReportsFolder.Size = new System.Drawing.Size(134, 17);
            this.radioButtonReportsFolder.TabIndex = 3;
            this.radioButtonReportsFolder.Text = "Specific report or folder";
            this.radioButtonReportsFolder.UseVisualStyleBackColor = true;
            // 
            // radioButtonCompanyFolder
            // 
            this.radioButtonCompanyFolder.AutoSize = true;
            this.radioButtonCompanyFolder.Checked = true;
            this.radioButtonCompanyFolder.Location = new System.Drawing.Point(33, 6);
            this.radioButtonCompanyFolder.Name = "radioButtonCompanyFolder";
            this.radioButtonCompanyFolder.Size = new System.Drawing.Size(203, 17);
            this.radioButtonCompanyFolder.TabIndex = 2;
            this.radioButtonCompanyFolder.TabStop = true;
            this.radioButtonCompanyFolder.Text = "Company-specific reports and journals";
            this.radioButtonCompanyFolder.UseVisualStyleBackColor = true;
            // 
            // panelForBottomButtons
            // 
            this.panelForBottomButtons.Controls.Add(this.buttonCancel);
            this.panelForBottomButtons.Controls.Add(this.buttonContinue);
            this.panelForBottomButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelForBottomButtons.Location = new System.Drawing.Point(0, 102);
            this.panelForBottomButtons.Name = "panelForBottomButtons";
            this.panelForBottomButtons.Size = new System.Drawing.Size(334, 39);
            this.panelForBottomButtons.TabIndex = 6;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonCancel.Location = new System.Drawing.Point(250, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonContinue
            // 
            this.buttonContinue.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.buttonContinue.Location = new System.Drawing.Point(171, 8);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new System.Drawing.Size(75, 23);
            this.buttonContinue.TabIndex = 4;
            this.buttonContinue.Text = "Continue";
            this.buttonContinue.UseVisualStyleBackColor = true;
            this.buttonContinue.Click += new System.EventHandler(this.buttonContinue_Click);
            // 
            // SelectModeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 141);
            this.Controls.Add(this.panelForBottomButtons);
            this.Controls.Add(this.panelForRadioButtons);
            this.Controls.Add(this.panelForLabelHelp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(350, 179);
            this.Name = "SelectModeForm";
            this.Text = "Upgrade Crystal Reports: Select Option";
            this.panelForLabelHelp.ResumeLayout(false);
            this.panelForLabelHelp.PerformLayout();
            this.panelForRadioButtons.ResumeLayout(false);
            this.panelForRadioButtons.PerformLayout();
            this.panelForBottomButtons.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelForLabelHelp;
        private System.Windows.Forms.Panel panelForRadioButtons;
        private System.Windows.Forms.Label labelSelect;
        private System.Windows.Forms.RadioButton radioButtonReportsFolder;
        private System.Windows.Forms.RadioButton radioButtonCompanyFolder;
        private System.Windows.Forms.Panel panelForBottomButtons;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonContinue;
        private System.Windows.Forms.Button buttonHelp;
    }
}
