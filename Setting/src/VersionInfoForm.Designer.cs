namespace Setting
{
    partial class VersionInfoForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VersionInfoForm));
            this.labelAppVersion = new System.Windows.Forms.Label();
            this.labelDongleVersion = new System.Windows.Forms.Label();
            this.labelPenVersion = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelAppVersion
            // 
            resources.ApplyResources(this.labelAppVersion, "labelAppVersion");
            this.labelAppVersion.Name = "labelAppVersion";
            // 
            // labelDongleVersion
            // 
            resources.ApplyResources(this.labelDongleVersion, "labelDongleVersion");
            this.labelDongleVersion.Name = "labelDongleVersion";
            // 
            // labelPenVersion
            // 
            resources.ApplyResources(this.labelPenVersion, "labelPenVersion");
            this.labelPenVersion.Name = "labelPenVersion";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // VersionInfoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelAppVersion);
            this.Controls.Add(this.labelDongleVersion);
            this.Controls.Add(this.labelPenVersion);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VersionInfoForm";
            this.Load += new System.EventHandler(this.VersionInfoForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label labelAppVersion;
        private System.Windows.Forms.Label labelDongleVersion;
        private System.Windows.Forms.Label labelPenVersion;
        private System.Windows.Forms.Button buttonOK;
    }
}
