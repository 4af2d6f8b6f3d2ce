/*
 * Shows one touch pen's status as a borderless, always-on-top row: a label with the pen number,
 * battery and signal-strength icons, and an icon marking the pen in use. The caller sets PenID and
 * Operating before the form loads. Load then builds the label text and calls UpdateImage, which
 * can be called again later to refresh the icons for the same pen number. SetHeader instead turns
 * the row into a dark title strip with a shorter height and no battery or signal icons.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// タッチペンメニューForm
    /// </summary>
    public partial class PenMenuForm : Form
    {
        /// <summary>
        /// タッチペンNo.
        /// </summary>
        public int PenID { get; set; }

        /// <summary>
        /// バッテリー残量
        /// </summary>
        public int Battery { get; set; }

        /// <summary>
        /// 動作中ペンか
        /// </summary>
        public bool Operating { get; set; }

        /// <summary>
        /// RSSI強度
        /// </summary>
        public int Rssi { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PenMenuForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PenMenuForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Appends the number to the label's resource text, so a label reading "No." with
                // PenID 3 becomes "No.3". Any failure here or while loading the icon is swallowed,
                // so the form still shows.
                labelTouchPenNo.Text = string.Format(@"{0}{1}",labelTouchPenNo.Text, PenID);
                pictureBoxOperating.Image = global::Setting.Properties.Resources.OPERATION.ToBitmap();
            }
            catch
            {
            }

            // 選択中タッチペン情報の設定
            UpdateImage();

            if(Program.PenTitleFlag)
            {
                //アンダーラインの表示
                pictureBoxUnderLine.Visible = true;
                this.Height = 50;
            }
        }

        /// <summary>
        /// 画像更新
        /// </summary>
        public void UpdateImage()
        {
            pictureBoxBattery.Image = BatteryHelper.GetImage(PenID);
            pictureBoxRSSI.Image = RssiHelper.GetImage(PenID);
            pictureBoxOperating.Visible = Operating;
        }

        /// <summary>
        /// ヘッダー用
        /// </summary>
        public void SetHeader()
        {
            labelTouchPenNo.Text = Properties.Resources.TOUCHPEN_INFO;
            labelTouchPenNo.ForeColor = SystemColors.Window;
            labelTouchPenNo.Left = 20;

            this.Height = 45;

            int s = 12;

            // The culture name must match exactly, so "es-ES" keeps size 12. Only the neutral "es"
            // gets 10, and "pt-BR" gets 11.
            if (Thread.CurrentThread.CurrentUICulture.Name == "es")
            {
                s = 10;

            }
            else if (Thread.CurrentThread.CurrentUICulture.Name == "pt-BR")
            {
                s = 11;

            }
            Font fontText = new Font(labelTouchPenNo.Font.Name, s);
            labelTouchPenNo.Font = fontText;

            this.BackColor = SystemColors.ControlText;

            //アンダーラインの非表示
            pictureBoxUnderLine.Visible = false;

            pictureBoxBattery.Visible = false;
            pictureBoxRSSI.Visible = false;
        }
    }
}
