/*
 * Lets the user move the wireless dongle to another channel, opens the firmware update window, and
 * shows the dongle firmware version. ChNum holds static values that the forms share. NowChNum is
 * the channel last read from the dongle (11 to 26), comboChNum is the selected combo index
 * (channel minus 11), and updateNum is read by the update window. The constructor reads the
 * channel and selects it, and the combo handler enables Setting only when the selection differs.
 * The Setting handler clears the pairings, refreshes the pen lists, writes the channel and polls
 * until the dongle reports it.
 */
using System;
using System.Windows.Forms;
namespace Setting {
	public class ChNum : System.Data.DataSet {
		public static uint comboChNum {
			get;
			set;
		}
		public static uint updateNum {
			get;
			set;
		}
		public static uint NowChNum {
			get;
			set;
		}

	}

	/// <summary>
	/// 送信設定Window
	/// </summary>
	public class DongleForm : Form {
		private Label labelChannelSetting;
		public ComboBox comboBoxChannelSetting;
		private Button buttonSetting;
		private Button buttonFirmwareUpdate;
		private Button buttonClose;
		private GroupBox groupBoxWirelessSetting;
		private Label labelDongleVersion;
		private Timer timer1;

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DongleForm() {
			InitializeComponent();
			//設定ボタンDISABLE
			buttonSetting.Enabled = false;

			byte byChNum = 0;

			//Dongle::CH(11～26)取得
			PenIODllAPI.GetDongleCH(ref byChNum);

			// NowChNum is stored before SelectedIndex is set. That way the SelectedIndexChanged
			// handler, when the selection change raises it, compares against the channel just
			// read. For channel 15 the index is 4, 4 equals 15 - 11, and Setting stays disabled.
			ChNum.NowChNum = byChNum;
			//COMBO選択
			if ((byChNum >= 11) && (byChNum <= 26)) {
				comboBoxChannelSetting.SelectedIndex = byChNum - 11;
			}
			else {
				//動作しないが、異常回帰
				comboBoxChannelSetting.SelectedIndex = 0;
			}

		}
		/// <summary>
		/// Closeボタン押下時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonClose_Click(object sender, EventArgs e) {
			Close();
		}

		/// <summary>
		/// 設定ボタン押下時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonSetting_Click(object sender, EventArgs e) {
			// Runs on the UI thread and blocks it with Sleep calls, pumping messages with DoEvents
			// in between. The pairing steps come before the channel write, so the pairings are
			// deleted even if the dongle never reports the new channel.
			DialogResult dialogResult;
			int i;
			byte byChNum = 0;

			dialogResult = MessageBox.Show(Properties.Resources.NOTICE_CH_CHANGE, Properties.Resources.CONFIRM, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (dialogResult != DialogResult.OK)//ユーザがOKボタンを押さなかった場合は元のCH選択に戻す
        {
            buttonSetting.Enabled = false;
            // Restoring the index to NowChNum - 11 makes the combo handler see no change, so
            // Setting stays disabled. Nothing is sent to the dongle on this path.
            if ((ChNum.NowChNum >= 11) && (ChNum.NowChNum <= 26)) {
                comboBoxChannelSetting.SelectedIndex = (int)ChNum.NowChNum - 11;
            }
        }
        else
        {

            // Sized by Definition.MaxTouchPen. GetPairingList fills it, and entries that stay 0
            // are treated as empty slots.
            uint[] dwPairID = new uint[Definition.MaxTouchPen];

            // ペアリング先削除
            PenIODllAPI.DeletePairing(true, 0);

            // 削除が完了するまで待つ
            System.Threading.Thread.Sleep(200);
            // The 200 ms pause gives the deletion time before the list is read back, and DoEvents
            // lets queued window messages run after it.
            System.Windows.Forms.Application.DoEvents();

            // 登録ペン数取得で情報上書き(クリアされているはずだが、漏れがあるのかもしれないので)
            PenIODllAPI.GetPairingList(Program.DongleData.DongleID, ref Program.DongleData.m_dwPairNum, dwPairID);

              // Pair slot i maps to LocalPenSettingList[i] and to TouchPenList[i + 1], which is
              // offset by one. A nonzero ID gives that pen its ID and enables it; a zero clears
              // its local settings and disables it.
              for(i=0;i<Definition.MaxTouchPen;i++)
            {
              Program.DongleData.m_dwPairID[i] = dwPairID[i];
            		if(dwPairID[i]  != 0)
            		{
		                        Program.LocalPenSettingList[i].PenID = Program.DongleData.m_dwPairID[i];

		                        Program.TouchPenList[i+1].Enable = true;
	                	}
	                	else
      	          	{
      	          	    Program.LocalPenSettingList[i].Clear();
      	          	    Program.TouchPenList[i+1].Enable = false;
      	          	}
        	}
	
			// Hands the refreshed pairing array to the DLL before the channel is changed.
			PenIODllAPI.SetPenNum(Program.DongleData.m_dwPairID);

			// comboChNum is an index, so index 4 sends channel 15.
			PenIODllAPI.SetDongleCH((byte)(ChNum.comboChNum + 11));

			Cursor.Current = Cursors.WaitCursor;

			// Polls up to 10 times, one second apart. Each pass reads the channel back, stops when
			// it equals the request, and otherwise sends the request again, so a dongle that never
			// switches holds the window for about 10 seconds.
			for (i = 0; i < 10; i++) {
				System.Threading.Thread.Sleep(1000);// 1000msec Wait
				Application.DoEvents();

				PenIODllAPI.GetDongleCH(ref byChNum);
				//Dongle::CH(11～26)取得

				if ((ChNum.comboChNum + 11) == byChNum) {
					break;
				}
				PenIODllAPI.SetDongleCH((byte)(ChNum.comboChNum + 11));
			}

			buttonSetting.Enabled = false;
			// NowChNum takes the last value read, which is not the requested channel if all 10
			// checks failed. Setting is disabled either way.
			ChNum.NowChNum = byChNum;
			Cursor.Current = Cursors.Default;
		   }
		}

		/// <summary>
		/// Firmware Update ボタン押下時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonFirmwareUpdate_Click_1(object sender, EventArgs e) {
			//送信機更新
			FirmwareUpdateForm dlgFirmwareUpdate = new FirmwareUpdateForm();
			// This form is disabled while the update window is open and enabled again only when
			// that window closes.
			dlgFirmwareUpdate.FormClosed += (s, ea) => {
				this.Enabled = true;
			};
			this.Enabled = false;
			dlgFirmwareUpdate.Show(this);
		}

		/// <summary>
		/// Channel設定ComboBox変更時のイベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comboBoxChannelSetting_SelectedIndexChanged(object sender, EventArgs e) {
			ChNum.comboChNum = (uint)comboBoxChannelSetting.SelectedIndex;

			// Both values are uint, so a NowChNum below 11 makes NowChNum - 11 wrap to a very
			// large number. No index matches it, and Setting is then enabled for every selection.
			if (ChNum.comboChNum == (ChNum.NowChNum - 11)) {
				buttonSetting.Enabled = false;
			}
			else {
				buttonSetting.Enabled = true;
			}
		}

		/// <summary>
		/// Tick event of the timer1 control. タイマー更新処理
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs" />
		/// instance containing the event data.</param>
		private void timer1_Tick(object sender, EventArgs e) {
			// Each version byte is cast to char, so the bytes are shown as characters, not
			// numbers: byte 0x31 appears as "1". The label is rewritten on every tick, so a
			// version stored by the update window shows up while this form is open.
			labelDongleVersion.Text = String.Format("{0}.{1}.{2}.{3}", (char)Program.DongleData.Version[0], (char)Program.DongleData.Version[1], (char)Program.DongleData.Version[2], (char)Program.DongleData.Version[3]);
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-built layout. The channel combo gets 16 items, one for each channel from 11 to
		/// 26, and timer1 starts enabled with the default 100 ms interval.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DongleForm));
			this.labelChannelSetting = new System.Windows.Forms.Label();
			this.comboBoxChannelSetting = new System.Windows.Forms.ComboBox();
			this.buttonSetting = new System.Windows.Forms.Button();
			this.buttonFirmwareUpdate = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.groupBoxWirelessSetting = new System.Windows.Forms.GroupBox();
			this.labelDongleVersion = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.groupBoxWirelessSetting.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelChannelSetting
			// 
			resources.ApplyResources(this.labelChannelSetting, "labelChannelSetting");
			this.labelChannelSetting.Name = "labelChannelSetting";
			// 
			// comboBoxChannelSetting
			// 
			this.comboBoxChannelSetting.AutoCompleteCustomSource.AddRange(new string[] {
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource1"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource2"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource3"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource4"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource5"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource6"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource7"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource8"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource9"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource10"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource11"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource12"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource13"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource14"),
				resources.GetString("comboBoxChannelSetting.AutoCompleteCustomSource15")});
			this.comboBoxChannelSetting.BackColor = System.Drawing.SystemColors.Window;
			this.comboBoxChannelSetting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChannelSetting.FormattingEnabled = true;
			this.comboBoxChannelSetting.Items.AddRange(new object[] {
				resources.GetString("comboBoxChannelSetting.Items"),
				resources.GetString("comboBoxChannelSetting.Items1"),
				resources.GetString("comboBoxChannelSetting.Items2"),
				resources.GetString("comboBoxChannelSetting.Items3"),
				resources.GetString("comboBoxChannelSetting.Items4"),
				resources.GetString("comboBoxChannelSetting.Items5"),
				resources.GetString("comboBoxChannelSetting.Items6"),
				resources.GetString("comboBoxChannelSetting.Items7"),
				resources.GetString("comboBoxChannelSetting.Items8"),
				resources.GetString("comboBoxChannelSetting.Items9"),
				resources.GetString("comboBoxChannelSetting.Items10"),
				resources.GetString("comboBoxChannelSetting.Items11"),
				resources.GetString("comboBoxChannelSetting.Items12"),
				resources.GetString("comboBoxChannelSetting.Items13"),
				resources.GetString("comboBoxChannelSetting.Items14"),
				resources.GetString("comboBoxChannelSetting.Items15")});
			resources.ApplyResources(this.comboBoxChannelSetting, "comboBoxChannelSetting");
			this.comboBoxChannelSetting.Name = "comboBoxChannelSetting";
			this.comboBoxChannelSetting.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannelSetting_SelectedIndexChanged);
			// 
			// buttonSetting
			// 
			resources.ApplyResources(this.buttonSetting, "buttonSetting");
			this.buttonSetting.Name = "buttonSetting";
			this.buttonSetting.UseVisualStyleBackColor = true;
			this.buttonSetting.Click += new System.EventHandler(this.buttonSetting_Click);
			// 
			// buttonFirmwareUpdate
			// 
			resources.ApplyResources(this.buttonFirmwareUpdate, "buttonFirmwareUpdate");
			this.buttonFirmwareUpdate.Name = "buttonFirmwareUpdate";
			this.buttonFirmwareUpdate.UseVisualStyleBackColor = true;
			this.buttonFirmwareUpdate.Click += new System.EventHandler(this.buttonFirmwareUpdate_Click_1);
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// groupBoxWirelessSetting
			// 
			this.groupBoxWirelessSetting.Controls.Add(this.labelDongleVersion);
			this.groupBoxWirelessSetting.Controls.Add(this.buttonFirmwareUpdate);
			this.groupBoxWirelessSetting.Controls.Add(this.buttonSetting);
			this.groupBoxWirelessSetting.Controls.Add(this.comboBoxChannelSetting);
			this.groupBoxWirelessSetting.Controls.Add(this.labelChannelSetting);
			resources.ApplyResources(this.groupBoxWirelessSetting, "groupBoxWirelessSetting");
			this.groupBoxWirelessSetting.Name = "groupBoxWirelessSetting";
			this.groupBoxWirelessSetting.TabStop = false;
			// 
			// labelDongleVersion
			// 
			resources.ApplyResources(this.labelDongleVersion, "labelDongleVersion");
			this.labelDongleVersion.Name = "labelDongleVersion";
			// 
			// timer1
			// 
			this.timer1.Enabled = true;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// DongleForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxWirelessSetting);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DongleForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopMost = true;
			this.groupBoxWirelessSetting.ResumeLayout(false);
			this.groupBoxWirelessSetting.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
