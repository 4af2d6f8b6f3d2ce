namespace Setting
{
    partial class TouchPenSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TouchPenSettingForm));
            this.labelPen = new System.Windows.Forms.Label();
            this.comboBoxPen = new System.Windows.Forms.ComboBox();
            this.checkBoxOpeMode = new System.Windows.Forms.CheckBox();
            this.labelTouchLevel = new System.Windows.Forms.Label();
            this.numericUpDownTouchLevel = new System.Windows.Forms.NumericUpDown();
            this.labelTable = new System.Windows.Forms.Label();
            this.dataGridViewTable = new System.Windows.Forms.DataGridView();
            this.pictureBoxTable = new System.Windows.Forms.PictureBox();
            this.labelPreset = new System.Windows.Forms.Label();
            this.comboBoxPreset = new System.Windows.Forms.ComboBox();
            this.buttonLoadPreset = new System.Windows.Forms.Button();
            this.buttonSavePreset = new System.Windows.Forms.Button();
            this.labelS1 = new System.Windows.Forms.Label();
            this.comboBoxS1 = new System.Windows.Forms.ComboBox();
            this.labelKeyS1 = new System.Windows.Forms.Label();
            this.labelS2 = new System.Windows.Forms.Label();
            this.comboBoxS2 = new System.Windows.Forms.ComboBox();
            this.labelKeyS2 = new System.Windows.Forms.Label();
            this.labelS3 = new System.Windows.Forms.Label();
            this.comboBoxS3 = new System.Windows.Forms.ComboBox();
            this.labelKeyS3 = new System.Windows.Forms.Label();
            this.labelS4 = new System.Windows.Forms.Label();
            this.comboBoxS4 = new System.Windows.Forms.ComboBox();
            this.labelKeyS4 = new System.Windows.Forms.Label();
            this.buttonDongle = new System.Windows.Forms.Button();
            this.buttonFirmwareUpdate = new System.Windows.Forms.Button();
            this.buttonImport = new System.Windows.Forms.Button();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.columnPress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnThick = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.openFileDialogCsv = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogCsv = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTouchLevel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTable)).BeginInit();
            this.SuspendLayout();
            // 
            // labelPen
            // 
            resources.ApplyResources(this.labelPen, "labelPen");
            this.labelPen.Name = "labelPen";
            // 
            // comboBoxPen
            // 
            resources.ApplyResources(this.comboBoxPen, "comboBoxPen");
            this.comboBoxPen.Name = "comboBoxPen";
            this.comboBoxPen.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPen.SelectedIndexChanged += new System.EventHandler(this.comboBoxPen_SelectedIndexChanged);
            // 
            // checkBoxOpeMode
            // 
            resources.ApplyResources(this.checkBoxOpeMode, "checkBoxOpeMode");
            this.checkBoxOpeMode.Name = "checkBoxOpeMode";
            // 
            // labelTouchLevel
            // 
            resources.ApplyResources(this.labelTouchLevel, "labelTouchLevel");
            this.labelTouchLevel.Name = "labelTouchLevel";
            // 
            // numericUpDownTouchLevel
            // 
            resources.ApplyResources(this.numericUpDownTouchLevel, "numericUpDownTouchLevel");
            this.numericUpDownTouchLevel.Name = "numericUpDownTouchLevel";
            this.numericUpDownTouchLevel.Maximum = new decimal(new int[] { 4095, 0, 0, 0 });
            // 
            // labelTable
            // 
            resources.ApplyResources(this.labelTable, "labelTable");
            this.labelTable.Name = "labelTable";
            // 
            // dataGridViewTable
            // 
            resources.ApplyResources(this.dataGridViewTable, "dataGridViewTable");
            this.dataGridViewTable.Name = "dataGridViewTable";
            this.dataGridViewTable.AllowUserToResizeRows = false;
            this.dataGridViewTable.RowHeadersVisible = false;
            this.dataGridViewTable.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.columnPress, this.columnThick });
            this.dataGridViewTable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTable_CellEndEdit);
            // 
            // pictureBoxTable
            // 
            resources.ApplyResources(this.pictureBoxTable, "pictureBoxTable");
            this.pictureBoxTable.Name = "pictureBoxTable";
            this.pictureBoxTable.BackColor = System.Drawing.SystemColors.Window;
            this.pictureBoxTable.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxTable.TabStop = false;
            // 
            // labelPreset
            // 
            resources.ApplyResources(this.labelPreset, "labelPreset");
            this.labelPreset.Name = "labelPreset";
            // 
            // comboBoxPreset
            // 
            resources.ApplyResources(this.comboBoxPreset, "comboBoxPreset");
            this.comboBoxPreset.Name = "comboBoxPreset";
            this.comboBoxPreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // buttonLoadPreset
            // 
            resources.ApplyResources(this.buttonLoadPreset, "buttonLoadPreset");
            this.buttonLoadPreset.Name = "buttonLoadPreset";
            this.buttonLoadPreset.Click += new System.EventHandler(this.buttonLoadPreset_Click);
            // 
            // buttonSavePreset
            // 
            resources.ApplyResources(this.buttonSavePreset, "buttonSavePreset");
            this.buttonSavePreset.Name = "buttonSavePreset";
            this.buttonSavePreset.Click += new System.EventHandler(this.buttonSavePreset_Click);
            // 
            // labelS1
            // 
            resources.ApplyResources(this.labelS1, "labelS1");
            this.labelS1.Name = "labelS1";
            // 
            // comboBoxS1
            // 
            resources.ApplyResources(this.comboBoxS1, "comboBoxS1");
            this.comboBoxS1.Name = "comboBoxS1";
            this.comboBoxS1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelKeyS1
            // 
            resources.ApplyResources(this.labelKeyS1, "labelKeyS1");
            this.labelKeyS1.Name = "labelKeyS1";
            // 
            // labelS2
            // 
            resources.ApplyResources(this.labelS2, "labelS2");
            this.labelS2.Name = "labelS2";
            // 
            // comboBoxS2
            // 
            resources.ApplyResources(this.comboBoxS2, "comboBoxS2");
            this.comboBoxS2.Name = "comboBoxS2";
            this.comboBoxS2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelKeyS2
            // 
            resources.ApplyResources(this.labelKeyS2, "labelKeyS2");
            this.labelKeyS2.Name = "labelKeyS2";
            // 
            // labelS3
            // 
            resources.ApplyResources(this.labelS3, "labelS3");
            this.labelS3.Name = "labelS3";
            // 
            // comboBoxS3
            // 
            resources.ApplyResources(this.comboBoxS3, "comboBoxS3");
            this.comboBoxS3.Name = "comboBoxS3";
            this.comboBoxS3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelKeyS3
            // 
            resources.ApplyResources(this.labelKeyS3, "labelKeyS3");
            this.labelKeyS3.Name = "labelKeyS3";
            // 
            // labelS4
            // 
            resources.ApplyResources(this.labelS4, "labelS4");
            this.labelS4.Name = "labelS4";
            // 
            // comboBoxS4
            // 
            resources.ApplyResources(this.comboBoxS4, "comboBoxS4");
            this.comboBoxS4.Name = "comboBoxS4";
            this.comboBoxS4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // labelKeyS4
            // 
            resources.ApplyResources(this.labelKeyS4, "labelKeyS4");
            this.labelKeyS4.Name = "labelKeyS4";
            // 
            // buttonDongle
            // 
            resources.ApplyResources(this.buttonDongle, "buttonDongle");
            this.buttonDongle.Name = "buttonDongle";
            this.buttonDongle.Click += new System.EventHandler(this.buttonDongle_Click);
            // 
            // buttonFirmwareUpdate
            // 
            resources.ApplyResources(this.buttonFirmwareUpdate, "buttonFirmwareUpdate");
            this.buttonFirmwareUpdate.Name = "buttonFirmwareUpdate";
            this.buttonFirmwareUpdate.Click += new System.EventHandler(this.buttonFirmwareUpdate_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(this.buttonImport, "buttonImport");
            this.buttonImport.Name = "buttonImport";
            this.buttonImport.Click += new System.EventHandler(this.buttonImport_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(this.buttonExport, "buttonExport");
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // columnPress
            // 
            resources.ApplyResources(this.columnPress, "columnPress");
            this.columnPress.Name = "columnPress";
            // 
            // columnThick
            // 
            resources.ApplyResources(this.columnThick, "columnThick");
            this.columnThick.Name = "columnThick";
            // 
            // openFileDialogCsv
            // 
            resources.ApplyResources(this.openFileDialogCsv, "openFileDialogCsv");
            // 
            // saveFileDialogCsv
            // 
            resources.ApplyResources(this.saveFileDialogCsv, "saveFileDialogCsv");
            // 
            // TouchPenSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelPen);
            this.Controls.Add(this.comboBoxPen);
            this.Controls.Add(this.checkBoxOpeMode);
            this.Controls.Add(this.labelTouchLevel);
            this.Controls.Add(this.numericUpDownTouchLevel);
            this.Controls.Add(this.labelTable);
            this.Controls.Add(this.dataGridViewTable);
            this.Controls.Add(this.pictureBoxTable);
            this.Controls.Add(this.labelPreset);
            this.Controls.Add(this.comboBoxPreset);
            this.Controls.Add(this.buttonLoadPreset);
            this.Controls.Add(this.buttonSavePreset);
            this.Controls.Add(this.labelS1);
            this.Controls.Add(this.comboBoxS1);
            this.Controls.Add(this.labelKeyS1);
            this.Controls.Add(this.labelS2);
            this.Controls.Add(this.comboBoxS2);
            this.Controls.Add(this.labelKeyS2);
            this.Controls.Add(this.labelS3);
            this.Controls.Add(this.comboBoxS3);
            this.Controls.Add(this.labelKeyS3);
            this.Controls.Add(this.labelS4);
            this.Controls.Add(this.comboBoxS4);
            this.Controls.Add(this.labelKeyS4);
            this.Controls.Add(this.buttonDongle);
            this.Controls.Add(this.buttonFirmwareUpdate);
            this.Controls.Add(this.buttonImport);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "TouchPenSettingForm";
            this.Load += new System.EventHandler(this.TouchPenSettingForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownTouchLevel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTable)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelPen;
        private System.Windows.Forms.ComboBox comboBoxPen;
        private System.Windows.Forms.CheckBox checkBoxOpeMode;
        private System.Windows.Forms.Label labelTouchLevel;
        private System.Windows.Forms.NumericUpDown numericUpDownTouchLevel;
        private System.Windows.Forms.Label labelTable;
        private System.Windows.Forms.DataGridView dataGridViewTable;
        private System.Windows.Forms.PictureBox pictureBoxTable;
        private System.Windows.Forms.Label labelPreset;
        private System.Windows.Forms.ComboBox comboBoxPreset;
        private System.Windows.Forms.Button buttonLoadPreset;
        private System.Windows.Forms.Button buttonSavePreset;
        private System.Windows.Forms.Label labelS1;
        private System.Windows.Forms.ComboBox comboBoxS1;
        private System.Windows.Forms.Label labelKeyS1;
        private System.Windows.Forms.Label labelS2;
        private System.Windows.Forms.ComboBox comboBoxS2;
        private System.Windows.Forms.Label labelKeyS2;
        private System.Windows.Forms.Label labelS3;
        private System.Windows.Forms.ComboBox comboBoxS3;
        private System.Windows.Forms.Label labelKeyS3;
        private System.Windows.Forms.Label labelS4;
        private System.Windows.Forms.ComboBox comboBoxS4;
        private System.Windows.Forms.Label labelKeyS4;
        private System.Windows.Forms.Button buttonDongle;
        private System.Windows.Forms.Button buttonFirmwareUpdate;
        private System.Windows.Forms.Button buttonImport;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnPress;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnThick;
        private System.Windows.Forms.OpenFileDialog openFileDialogCsv;
        private System.Windows.Forms.SaveFileDialog saveFileDialogCsv;
    }
}
