namespace Setting
{
    partial class WorkingSettingForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkingSettingForm));
            this.comboBoxInputMode = new System.Windows.Forms.ComboBox();
            this.labelInputMode = new System.Windows.Forms.Label();
            this.buttonApply = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDisplaySetting = new System.Windows.Forms.Button();
            this.checkBoxMultiDisplay = new System.Windows.Forms.CheckBox();
            this.labelNumberOfDisplay = new System.Windows.Forms.Label();
            this.comboBoxDisplayNumber = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // comboBoxInputMode
            // 
            resources.ApplyResources(this.comboBoxInputMode, "comboBoxInputMode");
            this.comboBoxInputMode.BackColor = System.Drawing.SystemColors.Menu;
            this.comboBoxInputMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxInputMode.Items.AddRange(new object[] {
            resources.GetString("comboBoxInputMode.Items"),
            resources.GetString("comboBoxInputMode.Items1"),
            resources.GetString("comboBoxInputMode.Items2"),
            resources.GetString("comboBoxInputMode.Items3")});
            this.comboBoxInputMode.Name = "comboBoxInputMode";
            this.comboBoxInputMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxInputMode_SelectedIndexChanged);
            // 
            // labelInputMode
            // 
            resources.ApplyResources(this.labelInputMode, "labelInputMode");
            this.labelInputMode.Name = "labelInputMode";
            // 
            // buttonApply
            // 
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click_1);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click_1);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click_1);
            // 
            // buttonDisplaySetting
            // 
            resources.ApplyResources(this.buttonDisplaySetting, "buttonDisplaySetting");
            this.buttonDisplaySetting.Name = "buttonDisplaySetting";
            this.buttonDisplaySetting.UseVisualStyleBackColor = true;
            this.buttonDisplaySetting.Click += new System.EventHandler(this.buttonDisplaySetting_Click);
            // 
            // checkBoxMultiDisplay
            // 
            resources.ApplyResources(this.checkBoxMultiDisplay, "checkBoxMultiDisplay");
            this.checkBoxMultiDisplay.Name = "checkBoxMultiDisplay";
            this.checkBoxMultiDisplay.UseVisualStyleBackColor = true;
            this.checkBoxMultiDisplay.CheckedChanged += new System.EventHandler(this.checkBoxMultiDisplay_CheckedChanged);
            // 
            // labelNumberOfDisplay
            // 
            resources.ApplyResources(this.labelNumberOfDisplay, "labelNumberOfDisplay");
            this.labelNumberOfDisplay.Name = "labelNumberOfDisplay";
            // 
            // comboBoxDisplayNumber
            // 
            resources.ApplyResources(this.comboBoxDisplayNumber, "comboBoxDisplayNumber");
            this.comboBoxDisplayNumber.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDisplayNumber.FormattingEnabled = true;
            this.comboBoxDisplayNumber.Items.AddRange(new object[] {
            resources.GetString("comboBoxDisplayNumber.Items"),
            resources.GetString("comboBoxDisplayNumber.Items1")});
            this.comboBoxDisplayNumber.Name = "comboBoxDisplayNumber";
            this.comboBoxDisplayNumber.SelectedIndexChanged += new System.EventHandler(this.comboBoxDisplayNumber_SelectedIndexChanged);
            // 
            // WorkingSettingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.comboBoxDisplayNumber);
            this.Controls.Add(this.labelNumberOfDisplay);
            this.Controls.Add(this.checkBoxMultiDisplay);
            this.Controls.Add(this.buttonDisplaySetting);
            this.Controls.Add(this.comboBoxInputMode);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.labelInputMode);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkingSettingForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WorkingSettingForm_FormClosing);
            this.Load += new System.EventHandler(this.WorkingSettingForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox comboBoxInputMode;
        private System.Windows.Forms.Label labelInputMode;
        private System.Windows.Forms.Button buttonApply;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDisplaySetting;
        private System.Windows.Forms.CheckBox checkBoxMultiDisplay;
        private System.Windows.Forms.Label labelNumberOfDisplay;
        private System.Windows.Forms.ComboBox comboBoxDisplayNumber;
    }
}
