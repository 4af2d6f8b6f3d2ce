namespace Setting
{
    partial class PresetForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetForm));
            this.radioSaveAs = new System.Windows.Forms.RadioButton();
            this.radioSaveOverwrite = new System.Windows.Forms.RadioButton();
            this.radioDelete = new System.Windows.Forms.RadioButton();
            this.textBoxNewPreset = new System.Windows.Forms.TextBox();
            this.comboBoxOverwritePreset = new System.Windows.Forms.ComboBox();
            this.comboBoxDeletePreset = new System.Windows.Forms.ComboBox();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonSaveDelete = new System.Windows.Forms.Button();
            this.labelSave = new System.Windows.Forms.Label();
            this.labelDelete = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioSaveAs
            // 
            resources.ApplyResources(this.radioSaveAs, "radioSaveAs");
            this.radioSaveAs.Name = "radioSaveAs";
            this.radioSaveAs.TabStop = true;
            this.radioSaveAs.UseVisualStyleBackColor = true;
            this.radioSaveAs.CheckedChanged += new System.EventHandler(this.radioSaveAs_CheckedChanged);
            // 
            // radioSaveOverwrite
            // 
            resources.ApplyResources(this.radioSaveOverwrite, "radioSaveOverwrite");
            this.radioSaveOverwrite.Name = "radioSaveOverwrite";
            this.radioSaveOverwrite.TabStop = true;
            this.radioSaveOverwrite.UseVisualStyleBackColor = true;
            this.radioSaveOverwrite.CheckedChanged += new System.EventHandler(this.radioSaveAs_CheckedChanged);
            // 
            // radioDelete
            // 
            resources.ApplyResources(this.radioDelete, "radioDelete");
            this.radioDelete.Name = "radioDelete";
            this.radioDelete.TabStop = true;
            this.radioDelete.UseVisualStyleBackColor = true;
            this.radioDelete.CheckedChanged += new System.EventHandler(this.radioSaveAs_CheckedChanged);
            // 
            // textBoxNewPreset
            // 
            resources.ApplyResources(this.textBoxNewPreset, "textBoxNewPreset");
            this.textBoxNewPreset.Name = "textBoxNewPreset";
            // 
            // comboBoxOverwritePreset
            // 
            this.comboBoxOverwritePreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOverwritePreset.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxOverwritePreset, "comboBoxOverwritePreset");
            this.comboBoxOverwritePreset.Name = "comboBoxOverwritePreset";
            // 
            // comboBoxDeletePreset
            // 
            this.comboBoxDeletePreset.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDeletePreset.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDeletePreset, "comboBoxDeletePreset");
            this.comboBoxDeletePreset.Name = "comboBoxDeletePreset";
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonSaveDelete
            // 
            resources.ApplyResources(this.buttonSaveDelete, "buttonSaveDelete");
            this.buttonSaveDelete.Name = "buttonSaveDelete";
            this.buttonSaveDelete.UseVisualStyleBackColor = true;
            this.buttonSaveDelete.Click += new System.EventHandler(this.buttonSaveDelete_Click);
            // 
            // labelSave
            // 
            resources.ApplyResources(this.labelSave, "labelSave");
            this.labelSave.Name = "labelSave";
            // 
            // labelDelete
            // 
            resources.ApplyResources(this.labelDelete, "labelDelete");
            this.labelDelete.Name = "labelDelete";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioSaveAs);
            this.panel1.Controls.Add(this.radioSaveOverwrite);
            this.panel1.Controls.Add(this.radioDelete);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // PresetForm
            // 
            this.AcceptButton = this.buttonSaveDelete;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.labelDelete);
            this.Controls.Add(this.labelSave);
            this.Controls.Add(this.buttonSaveDelete);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.comboBoxDeletePreset);
            this.Controls.Add(this.comboBoxOverwritePreset);
            this.Controls.Add(this.textBoxNewPreset);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresetForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PresetForm_Load);
            this.Shown += new System.EventHandler(this.PresetForm_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.RadioButton radioSaveAs;
        private System.Windows.Forms.RadioButton radioSaveOverwrite;
        private System.Windows.Forms.RadioButton radioDelete;
        private System.Windows.Forms.TextBox textBoxNewPreset;
        private System.Windows.Forms.ComboBox comboBoxOverwritePreset;
        private System.Windows.Forms.ComboBox comboBoxDeletePreset;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonSaveDelete;
        private System.Windows.Forms.Label labelSave;
        private System.Windows.Forms.Label labelDelete;
        private System.Windows.Forms.Panel panel1;
    }
}
