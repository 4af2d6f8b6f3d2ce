/*
 * Puts an icon in the task tray and opens the settings menu from it. InitializeComponent creates
 * the NotifyIcon inside a private container, loads its image from the resources, sets its tooltip
 * text, makes it visible and hooks the click handler. A click opens a modal Menu window that gets
 * App.myParams and App.MenuPen, and a flag stops further clicks from opening a second menu while
 * that one is showing. Disposing the wrapper disposes the container, and the icon with it.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace TPPenUT
{
    /// <summary>
    /// NotifyIconを利用したタスク トレイアイコンのコンポーネント。
    /// </summary>
    public class NotifyIconWrapper : Component
    {
        #region メンバ変数
        /// <summary>
        /// True only while the Menu dialog is open, so a click that arrives during ShowDialog is
        /// ignored.
        /// </summary>
        private bool bMenuExist = false;
        #endregion

        #region メンバ変数(デザイナ管理用)
        private IContainer components;
        public NotifyIcon notifyIcon1;
        #endregion

        #region コンストラクタ
        public NotifyIconWrapper()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Adding the wrapper to the caller's container means that container's disposal also
        /// disposes the wrapper.
        /// </summary>
        public NotifyIconWrapper(IContainer container)
        {
            // Windows フォーム デザイナ サポートに必要
            container.Add(this);

            // Windows フォーム コンポーネント デザイナでサポートされる
            // コンポーネント操作の特性で使用される
            this.InitializeComponent();
        }
        #endregion

        #region イベント
        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            if (!bMenuExist)
            {
                bMenuExist = true;
                try
                {
                    Menu M1 = new Menu();
                    M1.myParams = App.myParams;
                    M1.MenuPen = App.MenuPen;
                    M1.ShowDialog();
                }
                finally
                {
                    // The flag is reset in finally, so a dialog that throws still leaves the icon
                    // clickable again.
                    bMenuExist = false;
                }
            }
        }

        private void notifyIcon1_MouseDown(object sender, MouseEventArgs e)
        {
        }
        #endregion
        #region アンマネージリソースの解放
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナのサポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NotifyIconWrapper));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = Properties.Resources.MyName;
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
            this.notifyIcon1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDown);
        }

        #endregion
    }
}
