namespace Setting
{
	partial class MainMenuForm
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenuForm));
			this.labelTouchPenSetting = new System.Windows.Forms.Label();
			this.labelVersionInfo = new System.Windows.Forms.Label();
			this.timerPenStatus = new System.Windows.Forms.Timer(this.components);
			this.labelClose = new System.Windows.Forms.Label();
			this.labelWorkingSetting = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelTouchPenSetting
			// 
			resources.ApplyResources(this.labelTouchPenSetting, "labelTouchPenSetting");
			this.labelTouchPenSetting.Name = "labelTouchPenSetting";
			this.labelTouchPenSetting.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.labelTouchPenSetting.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// labelVersionInfo
			// 
			resources.ApplyResources(this.labelVersionInfo, "labelVersionInfo");
			this.labelVersionInfo.Name = "labelVersionInfo";
			this.labelVersionInfo.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.labelVersionInfo.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// timerPenStatus
			// 
			this.timerPenStatus.Interval = 20;
			this.timerPenStatus.Tick += new System.EventHandler(this.timerPenStatus_Tick);
			// 
			// labelClose
			// 
			resources.ApplyResources(this.labelClose, "labelClose");
			this.labelClose.Name = "labelClose";
			this.labelClose.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.labelClose.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// labelWorkingSetting
			// 
			resources.ApplyResources(this.labelWorkingSetting, "labelWorkingSetting");
			this.labelWorkingSetting.Name = "labelWorkingSetting";
			this.labelWorkingSetting.MouseEnter += new System.EventHandler(this.label_MouseEnter);
			this.labelWorkingSetting.MouseLeave += new System.EventHandler(this.label_MouseLeave);
			// 
			// MainMenuForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ControlBox = false;
			this.Controls.Add(this.labelWorkingSetting);
			this.Controls.Add(this.labelClose);
			this.Controls.Add(this.labelVersionInfo);
			this.Controls.Add(this.labelTouchPenSetting);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MainMenuForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.Activated += new System.EventHandler(this.MainMenuForm_Activated);
			this.Deactivate += new System.EventHandler(this.FormMainMenu_Deactivate);
			this.Load += new System.EventHandler(this.FormMainMenu_Load);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
