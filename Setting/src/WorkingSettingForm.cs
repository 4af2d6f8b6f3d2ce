/*
 * Dialog that sets the pen input mode and the multi-display layout through PenIODllAPI. The
 * constructor selects the current mode. Load then removes list item 2, reads the display setting
 * into m_DisplaySetting, and hides the multi-display controls when the registry flag is 0. Every
 * display control sets m_bDisplaySetting. Apply and OK run ApplyParameter, which writes the
 * display setting only while that flag is set, then the input mode, then the local settings files.
 * Closing without a successful OK while the flag is still set writes m_DisplaySetting back to the
 * DLL.
 */
using System;
using TPPenUT;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Setting
{
    public partial class WorkingSettingForm : Form
    {
        /// <summary>
        /// 筆ID（0～ 筆1 ～7 筆2 ～15　筆3 ～23を想定）
        /// </summary>
        public int PenID { get; set; }

        // [mm]
        public bool m_bDisplaySetting = false;

        // ****** SG#6089 Add Start ******
        /// <summary>
        /// [RS53]ワイドボードモード有効化情報を取得する。
        /// </summary>
        /// <returns>ワイドボードモード有効化情報を返す。</returns>
        public int GetEnableWideBoardMode()
        {
            //[RS53]ワイドボードモード有効化情報
            string rK_SHARP_TouchPen = "Software\\SHARP\\Touch Pen";
            string rI_EnableWideBoardMode = "EnableWideBoardMode";

            // ワイドボードモードの有効可否情報を取得。(初期値:0)
            int iEnableWideBoardMode = 0;
            try
            {
                // レジストリキーを開く
                RegistryKey rKeyRoot = Registry.LocalMachine.OpenSubKey(
                    rK_SHARP_TouchPen, false);
                // EnableWideBoardModeを取得
                if (rKeyRoot != null)
                {
                    // EnableWideBoardModeを取得する (the key is closed even when the cast throws)
                    try
                    {
                        // A missing value unboxes null and throws, as does a value stored as
                        // anything other than a 32-bit integer, such as a string. The outer catch
                        // then leaves the result at 0.
                        iEnableWideBoardMode = (int)rKeyRoot.GetValue(rI_EnableWideBoardMode);
                    }
                    finally
                    {
                        rKeyRoot.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
            // 0 is returned when the key or value is absent, which makes Load hide the
            // multi-display controls.
            return iEnableWideBoardMode;
        }
        // ****** SG#6089 Add End ******

        /// <summary>
        /// 設定OKフラグ。true:OKボタンで終了。false:×ボタンで終了
        /// </summary>
        public bool m_bSettingOK = false;

        /// <summary>
        /// マルチディスプレイ設定
        /// </summary>
        private PenIODllAPI.TD_DISPLAY_SETTING m_DisplaySetting = new PenIODllAPI.TD_DISPLAY_SETTING();

        /// <summary>
        /// 入力モード切替テーブル
        /// </summary>
        private InputMode[] SwitchValTable = new InputMode[] { InputMode.Standard, InputMode.Pen, InputMode.Handwriting, InputMode.PenDigitizer };

        public WorkingSettingForm()
        {
            InitializeComponent();

            uint penId = 0;
            uint inputMode = 0;

            //現在の状態をセットする
            inputMode = PenIODllAPI.GetInputMode(ref penId);
            // On a return of 1, the value written to penId is used directly as the item index,
            // before Load removes item 2. Any other return selects item 0.
            if (inputMode == 1)
            {
                this.comboBoxInputMode.SelectedIndex = (int)penId;
            }
            else
            {
                this.comboBoxInputMode.SelectedIndex = 0;   //通信エラー時は何も変更せずに0にしておく
            }
        }

        /// <summary>
        /// Window Process プロシージャ（Windowsからのメッセージが来た時の処理）
        /// </summary>
        /// <param name="m">メッセージ</param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // WParam 1, 2 or 3 closes the form; any other value is ignored. In every case the
                // message still reaches the base WndProc.
                if (m.Msg == TaskTrayForm.WM_USER_SETTING_AP)
                {
                    switch (m.WParam.ToInt32())
                    {
                        case 1:
                        case 2:
                        case 3:
                            //通知を受けたら強制的に閉じる
                            this.Close();  //強制終了
                            break;
                        default:
                            //Invalid Message
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            //ベースクラスのメソッド呼び出し
            base.WndProc(ref m);
        }

        private void WorkingSettingForm_Load(object sender, EventArgs e)
        {
            // ****** SG#5541 Add Start ******
            // Original(2)が表示されないように、Extend-Right(1)に置き換える
            int inputModeIndex = this.comboBoxInputMode.SelectedIndex;
            // Indexes from 2 drop by one, so that Original (2) becomes Extend-Right (1) and index 3
            // still selects the same item once item 2 is removed below.
            if(inputModeIndex >= 2)
                inputModeIndex--;
            // ****** SG#5541 Add End ******

            // 設定変更ボタンを無効にしておく
            this.buttonApply.Enabled = false;

            // ****** SG#5541 Add Start ******
            // Original(2)を削除する
            this.comboBoxInputMode.Items.RemoveAt(2);

            // Original(2)が現在設定されている場合、Extend-Right(1)を現在値にする
            this.comboBoxInputMode.SelectedIndex = inputModeIndex;
            // ****** SG#5541 Add End ******

            // ****** SG#5542 Add Start ******
            // パネル数リストに数字を足して表示(0 ⇒ 2)
            PenIODllAPI.GetMultiDisplaySetting(ref m_DisplaySetting);
            // A nonzero uiMode means multi-display is active. UiNum minus 2 gives the list index
            // because UpdateDisplaySetting writes index plus 2: UiNum 3 gives index 1, and
            // anything below 2 is held at 0.
            if (m_DisplaySetting.uiMode != 0)
            {
                this.checkBoxMultiDisplay.Checked = true;
                this.buttonDisplaySetting.Enabled = true;
                this.comboBoxDisplayNumber.Enabled = true;

                //マルチディスプレイ設定中
                int nComboIndex = (int)m_DisplaySetting.UiNum - 2;
                if (nComboIndex < 0)
                    nComboIndex = 0;
                this.comboBoxDisplayNumber.SelectedIndex = nComboIndex;
            }
            else
            {
                //シングルディスプレイ設定中
                this.checkBoxMultiDisplay.Checked = false;
                this.buttonDisplaySetting.Enabled = false;
                this.comboBoxDisplayNumber.Enabled = false;

                // PCメインディスプレイの+1920ずつの数を取得
                int iWidth = Screen.PrimaryScreen.Bounds.Width;
                // Rounds up the primary width in steps of 1920. Width 1920 gives 1 and 3840 gives
                // 2, both index 0; width 5760 gives 3, index 1.
                int iMultiNum = (iWidth + 1919) / 1920;

                int nComboIndex = 0;
                if (iMultiNum > 2)
                    nComboIndex = 1;
                // Setting Checked and SelectedIndex above can raise the handlers that set
                // m_bDisplaySetting, which is why Load clears the flag at its end.
                this.comboBoxDisplayNumber.SelectedIndex = nComboIndex;
            }
            // ****** SG#5542 Add End ******
            // ****** SG#6089 Add Start ******
            // ワイドボードモードの有効可否を判定。
            // (ワイドボードモードが無効の場合のみ)
            if (GetEnableWideBoardMode() == 0)
            {
                //マルチディスプレイ関連を非表示
                this.checkBoxMultiDisplay.Visible = false;
                this.buttonDisplaySetting.Visible = false;
                this.comboBoxDisplayNumber.Visible = false;
                this.labelNumberOfDisplay.Visible = false;
            }
            // ****** SG#6089 Add End ******
            m_bDisplaySetting = false;
        }

        /// <summary>
        /// Builds the display setting from the controls and sends it to the DLL. A checked box
        /// gives uiMode 1. List index 1 gives UiNum 3, and no selection (-1) is treated as index 0,
        /// giving UiNum 2.
        /// </summary>
        private void UpdateDisplaySetting(ref PenIODllAPI.TD_DISPLAY_SETTING DisplaySetting)
        {
            // マルチディスプレイ設定
            if (this.checkBoxMultiDisplay.Checked == true)
            {
                DisplaySetting.uiMode = 1;
            }
            else
            {
                DisplaySetting.uiMode = 0;
            }
            // ****** SG#5542 Add Start ******
            int nComboIndex = comboBoxDisplayNumber.SelectedIndex;
            if (nComboIndex < 0)
                nComboIndex = 0;
            DisplaySetting.UiNum = (uint)(nComboIndex + 2);
            // ****** SG#5542 Add End ******

            PenIODllAPI.SetMultiDisplaySetting(ref DisplaySetting);
            // Each display write in this form is followed by SetDisplayInfo with 4.
            PenIODllAPI.SetDisplayInfo(4);
        }

        private bool ApplyParameter()
        {
            uint inputMode = 0;
            uint result = 0;

            //inputModeをセットする（「Extend-Left」=0 「Extend-Right」=1 「Original」=2 「Pen-Digitizer」=3）
            try
            {
                // ****** SG#5541 Mod Start ******
                // ComboBoxIndex連番でなくなったので、Stringで判別
                System.ComponentModel.ComponentResourceManager resources
                    = new System.ComponentModel.ComponentResourceManager(typeof(WorkingSettingForm));

                // Item 2 was removed in Load, so the list index no longer equals the mode value.
                // The item text is compared instead: Items maps to 0, Items1 to 1, Items3 to 3,
                // and any other text to 2. A null SelectedItem throws here and returns false.
                if (this.comboBoxInputMode.SelectedItem.ToString()
                    .CompareTo(resources.GetString("comboBoxInputMode.Items")) == 0)
                {
                    // Extend-Left
                    inputMode = 0;
                }
                else if (this.comboBoxInputMode.SelectedItem.ToString()
                    .CompareTo(resources.GetString("comboBoxInputMode.Items1")) == 0)
                {
                    // Extend-Right
                    inputMode = 1;
                }
                else if (this.comboBoxInputMode.SelectedItem.ToString()
                    .CompareTo(resources.GetString("comboBoxInputMode.Items3")) == 0)
                {
                    // Pen-Digitizer
                    inputMode = 3;
                }
                else
                {
                    // Original
                    inputMode = 2;
                }
                // ****** SG#5541 Mod End ******
            }
            catch
            {
                //ハンドルが無効な場合
                return false;
            }

            // The display setting is written before the input mode, and only when a display
            // control changed since Load or the last apply. UpdateDisplaySetting overwrites
            // m_DisplaySetting, so a later close without OK restores this applied value. Clearing
            // the flag stops the next apply from sending it again.
            if (m_bDisplaySetting)
            {
                // [mm]
                UpdateDisplaySetting(ref m_DisplaySetting);
                m_bDisplaySetting = false;
            }
            result = PenIODllAPI.SetInputMode(inputMode);
            // On failure nothing is saved locally, Apply stays enabled and OK does not close the
            // form.
            if (result != 1)
            {
                return false;
            }

            //入力モードをローカルに保持(LocalPenSettingList対応）
            Program.LocalInputMode = (InputMode)inputMode;
            // The mode is recorded in Program first, then both local settings files are written.
            LocalPenSettingsHelper.Serialize(Program.LocalSetting);
            TPPenUTLocalSettingsHelper.Serialize(Program.TPPenUTLocalSetting);  //ESによる補正で影響が出る為、TPPenUTのLocalSettingを修正

            // Pending window messages are processed before the thread sleeps for the configured
            // PenWriteAfterSleep milliseconds; the form does not respond during that sleep.
            Application.DoEvents();
            // ****** SG#8157 Mod Start ******
            System.Threading.Thread.Sleep(Setting.Properties.Settings.Default.PenWriteAfterSleep);
            // ****** SG#8157 Mod End ******

            return true;
        }

        #region [イベントハンドラ]

        private void buttonApply_Click_1(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            // On failure the handler stops here and Apply stays enabled, so the user can try
            // again.
            if(!ApplyParameter())
            {
                return;
            }

            // Focus moves to OK before Apply is disabled.
            this.buttonOK.Focus();
            this.buttonApply.Enabled = false;

            Activate();

        }

        private void buttonOK_Click_1(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            //パラメータを書き込む
            if(!ApplyParameter())
            {
                return;
            }

            // The flag is set only after a successful write, so FormClosing then skips restoring
            // the display setting.
            m_bSettingOK = true;
            Close();
        }

        private void buttonCancel_Click_1(object sender, EventArgs e)
        {
            // Closing runs FormClosing, which restores the display setting when a change is
            // pending.
            Close();
        }

        private void comboBoxInputMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            //リストが選択される毎にボタンを有効にする
            this.buttonApply.Enabled = true;
        }

        // [mm]
        private void buttonDisplaySetting_Click(object sender, EventArgs e)
        {
            // ****** SG#5542 Mod Start ******
            int nComboIndex = comboBoxDisplayNumber.SelectedIndex;
            if (nComboIndex < 0)
                nComboIndex = 0;
            // List index 0 means 2 displays and index 1 means 3.
            int iDisplayNum = nComboIndex + 2;
            // ****** SG#5542 Mod End ******

            // 現在の設定を更新
            PenIODllAPI.TD_DISPLAY_SETTING DisplaySetting = new PenIODllAPI.TD_DISPLAY_SETTING();
            // A fresh local structure is filled from the controls and sent, leaving
            // m_DisplaySetting at its loaded or last applied value for a later restore.
            UpdateDisplaySetting(ref DisplaySetting);

            // ディスプレイ設定フォーム
            MultiDisplaySettingForm f = new MultiDisplaySettingForm();
            f.m_iDisplayNum = iDisplayNum;
            // Show returns at once, so the lines below run while the assignment form is still open
            // and its own thread waits for touches.
            f.Show();

            // 設定変更を戻す
            PenIODllAPI.SetDisplayInfo(4);
            buttonApply.Enabled = true;
            // Setting the flag makes the next apply write the display setting again, and makes a
            // close without OK restore m_DisplaySetting.
            m_bDisplaySetting = true;
        }
        // ****** SG#5542 Add Start ******
        
        private void comboBoxDisplayNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ディスプレイ数変更時は再度ディスプレイ設定をしてもらう
            buttonApply.Enabled = true;
            // Same effect as the assignment button: the next apply writes the display setting, and
            // a close without OK restores it.
            m_bDisplaySetting = true;
        }
        // ****** SG#5542 Add End ******

        private void checkBoxMultiDisplay_CheckedChanged(object sender, EventArgs e)
        {
            // ディスプレイ設定時は再度ディスプレイ設定をしてもらう
            buttonApply.Enabled = true;
            m_bDisplaySetting = true;
            // The assignment button and display count list are usable only while multi-display is
            // checked.
            if (checkBoxMultiDisplay.Checked)
            {
                buttonDisplaySetting.Enabled = true;
                comboBoxDisplayNumber.Enabled = true;
            }
            else
            {
                buttonDisplaySetting.Enabled = false;
                comboBoxDisplayNumber.Enabled = false;
            }
        }
        // マルチディスプレイ設定を元に戻す。
        private void WorkingSettingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The restore runs only when the form was not closed by a successful OK and a display
            // change is still unapplied.
            if (m_bSettingOK == false)
            {
                if (m_bDisplaySetting)
                {
                    PenIODllAPI.SetMultiDisplaySetting(ref m_DisplaySetting);
                    PenIODllAPI.SetDisplayInfo(4);
                }
            }
        }

        #endregion

        #region [Definition]
        /// <summary>
        /// Pairs an InputMode with its display text.
        /// </summary>
        private class ComboData
        {
            // モード
            public InputMode Value { get; set; }

            // 表示用文字
            public string Name { get; set; }
        }
        #endregion
    }
}
