namespace Setting
{
    partial class PenMenuForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PenMenuForm));
            this.labelTouchPenNo = new System.Windows.Forms.Label();
            this.pictureBoxRSSI = new System.Windows.Forms.PictureBox();
            this.pictureBoxBattery = new System.Windows.Forms.PictureBox();
            this.pictureBoxOperating = new System.Windows.Forms.PictureBox();
            this.pictureBoxUnderLine = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRSSI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBattery)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOperating)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnderLine)).BeginInit();
            this.SuspendLayout();
            // 
            // labelTouchPenNo
            // 
            resources.ApplyResources(this.labelTouchPenNo, "labelTouchPenNo");
            this.labelTouchPenNo.Name = "labelTouchPenNo";
            // 
            // pictureBoxRSSI
            // 
            resources.ApplyResources(this.pictureBoxRSSI, "pictureBoxRSSI");
            this.pictureBoxRSSI.Name = "pictureBoxRSSI";
            this.pictureBoxRSSI.TabStop = false;
            // 
            // pictureBoxBattery
            // 
            resources.ApplyResources(this.pictureBoxBattery, "pictureBoxBattery");
            this.pictureBoxBattery.Name = "pictureBoxBattery";
            this.pictureBoxBattery.TabStop = false;
            // 
            // pictureBoxOperating
            // 
            resources.ApplyResources(this.pictureBoxOperating, "pictureBoxOperating");
            this.pictureBoxOperating.Name = "pictureBoxOperating";
            this.pictureBoxOperating.TabStop = false;
            // 
            // pictureBoxUnderLine
            // 
            resources.ApplyResources(this.pictureBoxUnderLine, "pictureBoxUnderLine");
            this.pictureBoxUnderLine.Image = global::Setting.Properties.Resources.Separater;
            this.pictureBoxUnderLine.Name = "pictureBoxUnderLine";
            this.pictureBoxUnderLine.TabStop = false;
            // 
            // PenMenuForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ControlBox = false;
            this.Controls.Add(this.pictureBoxUnderLine);
            this.Controls.Add(this.pictureBoxBattery);
            this.Controls.Add(this.pictureBoxRSSI);
            this.Controls.Add(this.labelTouchPenNo);
            this.Controls.Add(this.pictureBoxOperating);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PenMenuForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PenMenuForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRSSI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBattery)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxOperating)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxUnderLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label labelTouchPenNo;
        private System.Windows.Forms.PictureBox pictureBoxRSSI;
        private System.Windows.Forms.PictureBox pictureBoxBattery;
        private System.Windows.Forms.PictureBox pictureBoxOperating;
        private System.Windows.Forms.PictureBox pictureBoxUnderLine;
    }
}
