/*
 * Runs a firmware update for either one touch pen or the dongle, chosen by ChNum.updateNum: 1
 * means the pen given by PenID, any other value means the dongle. The user picks a folder that
 * lists matching files and then a file, and OK arms a state machine driven every 10 ms by
 * timerProgressbar. START calls FirmUpdateStart, CONTINUE repeats FirmUpdateContinue until the DLL
 * reports progress 200, and END calls FirmUpdateEnd, re-initializes the DLL and reads the new
 * version back. The state and counters are static, so every instance of this form shares them.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.IO;

namespace Setting
{
    /// <summary>
    /// Firmware更新設定Window
    /// </summary>
    public class FirmwareUpdateForm : Form
    {
        /// <summary>
        /// Update states: NONE is idle, START calls FirmUpdateStart once, CONTINUE calls
        /// FirmUpdateContinue on each tick, and END calls FirmUpdateEnd until it succeeds or fails
        /// five times in a row.
        /// </summary>
        private const uint UPDSTS_NONE = 0;
        private const uint UPDSTS_START = 1;
        private const uint UPDSTS_CONTINUE = 2;
        private const uint UPDSTS_END = 3;

        /// <summary>
        /// Progress bar bounds. Once the bar reaches 100 it is no longer overwritten by reported
        /// progress.
        /// </summary>
        private const int PROGRESS_NONE = 0;
        private const int PROGRESS_100 = 100;

        /// <summary>
        /// Counts consecutive failures of the current step; OK and each success reset it.
        /// </summary>
        private static uint uiRetryCount = 0;

        private static uint uiUpDateState = 0;

        /// <summary>
        /// Ticks still to skip before the next DLL call. The 300 set after a failure is nominally 3
        /// seconds at the 10 ms interval.
        /// </summary>
        private static uint uiWaitNum = 0;

        private Button buttonOK;
        private Button buttonCancel;
        private Label labelFolder;
        private Label labelUpdatedata;
        private Label label0;
        private Label label100;
        private ProgressBar progressBar1;
        private Label labelTouchReceiver;
        private Label labelStateInfo;
        private FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Timer timerProgressbar;
        private ComboBox comboBox1;
        private Button button1;
        private TextBox textBox2;
        private TextBox textBoxState;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pen number used for selecting, updating and version reading when updateNum is 1. Load
        /// formats the title with it, so it must be set before the window is shown.
        /// </summary>
        public int PenID { get; set; }
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FirmwareUpdateForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Load時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirmwareUpdateForm_Load(object sender, EventArgs e)
        {
            // For a pen the text is formatted with the TOUCHPEN text followed by PenID, so PenID 2
            // adds "2". Otherwise it is formatted with the PENADAPTER text.
            labelTouchReceiver.Text = Properties.Resources.FIRM_UPDATE;

            if (ChNum.updateNum == 1)
            {
                string penName = Properties.Resources.TOUCHPEN + PenID.ToString();
                labelTouchReceiver.Text = string.Format(labelTouchReceiver.Text, penName);
            }
            else
            {
                labelTouchReceiver.Text = string.Format(labelTouchReceiver.Text, Properties.Resources.PENADAPTER);
            }
        }

        /// <summary>
        /// Helpボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folderBrowserDialog1_HelpRequest(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// ペンまたはドングルからバージョン取得
        /// </summary>
        private void GetParam()
        {
            // Stores the version after a finished update. For a pen it selects the pen, reads the
            // version into TouchPenList[PenID] and deselects it on every exit path. For the dongle
            // it waits 5 seconds and then stores the version in DongleData.Version, which the
            // dongle window's timer displays. A failed call leaves the old version in place, and
            // the sleep blocks the UI thread.
            uint uiResult;//関数帰り値

            if (ChNum.updateNum == 1)
            {
                uiResult = PenIODllAPI.SetSelect((int)PenID, true);
                if (1 != uiResult)
                {
                    PenIODllAPI.SetSelect((int)PenID, false);
                    return;
                }

                byte[] byVersion = new byte[4];

                uiResult = PenIODllAPI.GetPenVersion((int)PenID, byVersion);
                if (1 != uiResult)
                {
                    PenIODllAPI.SetSelect((int)PenID, false);
                    return;
                }

		            //ペンバージョン格納
                Program.TouchPenList[PenID].Version = byVersion;

                PenIODllAPI.SetSelect((int)PenID, false);
            }
            else
            {
                //ドングルバージョン取得
                byte[] byVersion = new byte[4];
                System.Threading.Thread.Sleep(5000);
                uiResult = PenIODllAPI.GetDongleVersion(byVersion);
                if (1 == uiResult)
                {
                    // Dongleデータ構造体に格納
                    Program.DongleData.Version = byVersion;
                }
            }
        }

        /// <summary>
        /// OKボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only a pen is selected here. The selection is released by Cancel, or by GetParam
            // once the update has finished.
            if (ChNum.updateNum == 1)
            {
                PenIODllAPI.SetSelect((int)PenID, true);
            }
            // Both counters are static, so they are reset here to drop values left by an earlier
            // run or failure.
            uiRetryCount = 0;
            uiWaitNum = 0;

            uiUpDateState = UPDSTS_START;

            // A running update is not started again; OK comes back when it fails.
            buttonOK.Enabled = false;
            // The update begins on the next tick.
            timerProgressbar.Enabled = true;
        }

        /// <summary>
        /// Cancelボタン押下時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Cancel releases the pen selection, resets the state and stops the timer, whatever
            // step the update is in, and then closes the window.
            if (ChNum.updateNum == 1)
            {
                PenIODllAPI.SetSelect((int)PenID, false);
            }

            uiUpDateState = UPDSTS_NONE;

            timerProgressbar.Enabled = false;

            Close();
        }

        /// <summary>
        /// ボタン、ラベル等の状態設定
        /// </summary>
        /// <param name="iProgress"></param>
        private void SetParam(int iProgress)
        {
            // Picks the status text from the bar value: 0 or 1 give MSG_UPDATE_SELECT, 2 to 99
            // give UPDATING, and 100 or more give MSG_UPDATE_COMP_CONFIRM for a pen or
            // MSG_UPDATE_COMP for the dongle.
            if ((iProgress > 1) && (iProgress < PROGRESS_100))
            {//ファイル更新中
                labelStateInfo.Text = Properties.Resources.UPDATING;
            }
            else if (iProgress >= PROGRESS_100)
            {//ファイル更新 100%
                if (ChNum.updateNum == 1)
                {
                    labelStateInfo.Text = Properties.Resources.MSG_UPDATE_COMP_CONFIRM;
                }
                else
                {
                    labelStateInfo.Text = Properties.Resources.MSG_UPDATE_COMP;
                }
            }
            else
            {
                labelStateInfo.Text = Properties.Resources.MSG_UPDATE_SELECT;
            }
        }

        /// <summary>
        /// ファイルDrive変更時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void driveListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// ファイルDirectory変更時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dirListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Progressbar更新状態クリック時のイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void progressBar1_Click(object sender, EventArgs e)
        {

        }
  
        /// <summary>
        /// Progressbar更新処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timerProgressbar_Tick(object sender, EventArgs e)
        {
            uint uiResult = 1;//関数帰り値
            uint uiProgress = 0;

            // While a retry wait is pending, the tick only counts down, with no DLL call and no
            // progress poll, so 300 ticks pass before the failed step runs again.
            if (uiWaitNum != 0)
            {
                uiWaitNum--;
                return;
            }

            switch (uiUpDateState)
            {
                case UPDSTS_START:
                    // The chosen folder joined with the name in comboBox1. Its Simple style also
                    // lets the user type the name.
                    string sFileName = Path.Combine(textBox2.Text, comboBox1.Text);//comboBox1::textBox2

                    // updateNum and PenID tell the DLL whether to update the dongle or that pen.
                    uiResult = PenIODllAPI.FirmUpdateStart(ChNum.updateNum, sFileName, (uint)PenID);

                    // A failed start stops the update and says so.
                    if (1 != uiResult)
                    {
                        UpdateFailed();
                        return;
                    }
                    else
                    {
                        uiUpDateState = UPDSTS_CONTINUE;
                    }
               
                    break;
                case UPDSTS_CONTINUE:
                    uiResult = PenIODllAPI.FirmUpdateContinue(ChNum.updateNum);
                    if (1 != uiResult)
                    {
                        uiWaitNum = 300;
                        uiRetryCount++;
                        // Failures one to four wait 300 ticks and retry; the fifth in a row stops
                        // the timer and tells the user. A success resets the count, so only
                        // consecutive failures count.
                        if (uiRetryCount > 4)
                        {
                            UpdateFailed();
                            return;
                        }

                    }
                    else
                    {
                        uiRetryCount = 0;
                    }
                    break;
                case UPDSTS_END:
                    // END follows the same five-failure rule as CONTINUE. On success it waits 5
                    // seconds, re-initializes the DLL, stops the timer and reads the new version,
                    // all on the UI thread.
                    uiResult = PenIODllAPI.FirmUpdateEnd(ChNum.updateNum);
                    if (1 != uiResult)
                    {
                        uiWaitNum = 300;
                        uiRetryCount++;
                        if (uiRetryCount > 4)
                        {
                            UpdateFailed();
                            return;
                        }
                    }
                    else
                    {
                        Thread.Sleep(5000);
                        PenIODllAPI.PenIODllInitialize(1);

                        uiRetryCount = 0;

                        // Stopped before GetParam, so no further tick runs the state machine after
                        // completion.
                        timerProgressbar.Enabled = false;

                        GetParam();

                        // Set to 100 only when FirmUpdateEnd succeeds; from then on the check
                        // below keeps later reports from overwriting it.
                        progressBar1.Value = PROGRESS_100;
                    }
                    break;
                default:
                    break;
            }

            // Polled after every state step, including a failed step still within its retries. A
            // failed poll skips the status update for this tick.
            uiResult = PenIODllAPI.FirmUpdateProgress(ref uiProgress);

            if (1 != uiResult)
            {
                return;
            }
            // A reported 200 is not shown on the bar. It moves the machine to END, and the next
            // tick calls FirmUpdateEnd.
            if (uiProgress == 200)
            {
                uiUpDateState = UPDSTS_END;
            }
            else
            {
                // Other values are copied as percentages: 37 fills the bar to 37, and SetParam
                // then shows UPDATING.
                if ((progressBar1.Value >= PROGRESS_NONE) && (progressBar1.Value < PROGRESS_100))
                {
                    progressBar1.Value = (int)uiProgress;
                }
            }

            SetParam(progressBar1.Value);
        }

        /// <summary>
        /// Stops a failed update, tells the user and lets OK start it again.
        /// </summary>
        private void UpdateFailed()
        {
            uiUpDateState = UPDSTS_NONE;
            timerProgressbar.Enabled = false;
            buttonOK.Enabled = true;
            labelStateInfo.Text = Properties.Resources.MSG_UPDATE_FAILED;
        }

        /// <summary>
        /// ファイルPathのdialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Lists firmware files from the top level of the chosen folder only: *.zbp for a pen
            // and *.zbd for the dongle. Cancelling the dialog leaves the folder and the list as
            // they were.
            string[] filePaths;

            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    textBox2.Text = fbd.SelectedPath;
                }
                else
                {
                    return;
                }
            }
            if (ChNum.updateNum == 1)
            {
                //ペンファームアップデート
                filePaths = Directory.GetFiles(textBox2.Text, "*.zbp", SearchOption.TopDirectoryOnly);
            }
            else
            {
                //ドングルファームアップデート
                filePaths = Directory.GetFiles(textBox2.Text, "*.zbd", SearchOption.TopDirectoryOnly);
            }
            //特定の拡張子を持つファイルのみ取得

            //取得したファイルの名前を取得する
            comboBox1.Items.Clear();
            for (int i = 0; i < filePaths.Length; i++)
            {
                comboBox1.Items.Add(Path.GetFileName(filePaths[i]));
            }
        }
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a nonempty name enables OK. Nothing here disables it again.
            if (!string.IsNullOrEmpty(comboBox1.Text))
            {
                buttonOK.Enabled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. timerProgressbar ticks every 10 ms and stays disabled until OK
        /// enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label labelState;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirmwareUpdateForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelFolder = new System.Windows.Forms.Label();
            this.labelUpdatedata = new System.Windows.Forms.Label();
            this.label0 = new System.Windows.Forms.Label();
            this.label100 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelTouchReceiver = new System.Windows.Forms.Label();
            this.labelStateInfo = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.timerProgressbar = new System.Windows.Forms.Timer(this.components);
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.textBoxState = new System.Windows.Forms.TextBox();
            labelState = new System.Windows.Forms.Label();
            System.Windows.Forms.TextBox textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelState
            // 
            resources.ApplyResources(labelState, "labelState");
            labelState.BackColor = System.Drawing.SystemColors.Window;
            labelState.Name = "labelState";
            // 
            // textBox1
            // 
            textBox1.BackColor = System.Drawing.SystemColors.Control;
            textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            textBox1.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(textBox1, "textBox1");
            textBox1.HideSelection = false;
            textBox1.Name = "textBox1";
            textBox1.ReadOnly = true;
            textBox1.TabStop = false;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Name = "labelFolder";
            // 
            // labelUpdatedata
            // 
            resources.ApplyResources(this.labelUpdatedata, "labelUpdatedata");
            this.labelUpdatedata.Name = "labelUpdatedata";
            // 
            // label0
            // 
            resources.ApplyResources(this.label0, "label0");
            this.label0.Name = "label0";
            // 
            // label100
            // 
            resources.ApplyResources(this.label100, "label100");
            this.label100.Name = "label100";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Click += new System.EventHandler(this.progressBar1_Click);
            // 
            // labelTouchReceiver
            // 
            resources.ApplyResources(this.labelTouchReceiver, "labelTouchReceiver");
            this.labelTouchReceiver.Name = "labelTouchReceiver";
            // 
            // labelStateInfo
            // 
            resources.ApplyResources(this.labelStateInfo, "labelStateInfo");
            this.labelStateInfo.BackColor = System.Drawing.SystemColors.Window;
            this.labelStateInfo.Name = "labelStateInfo";
            // 
            // folderBrowserDialog1
            // 
            resources.ApplyResources(this.folderBrowserDialog1, "folderBrowserDialog1");
            // 
            // timerProgressbar
            // 
            this.timerProgressbar.Interval = 10;
            this.timerProgressbar.Tick += new System.EventHandler(this.timerProgressbar_Tick);
            // 
            // comboBox1
            // 
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.comboBox1.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.textBox2, "textBox2");
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            // 
            // textBoxState
            // 
            this.textBoxState.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxState.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxState.CausesValidation = false;
            this.textBoxState.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.textBoxState, "textBoxState");
            this.textBoxState.HideSelection = false;
            this.textBoxState.Name = "textBoxState";
            this.textBoxState.ReadOnly = true;
            this.textBoxState.ShortcutsEnabled = false;
            this.textBoxState.TabStop = false;
            // 
            // FirmwareUpdateForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button1);
            this.Controls.Add(labelState);
            this.Controls.Add(this.labelStateInfo);
            this.Controls.Add(this.labelTouchReceiver);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label100);
            this.Controls.Add(this.label0);
            this.Controls.Add(this.labelUpdatedata);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.textBoxState);
            this.Controls.Add(textBox1);
            this.Controls.Add(this.comboBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FirmwareUpdateForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FirmwareUpdateForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
