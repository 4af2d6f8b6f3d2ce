using System;
using System.Threading;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// [MM]マルチディスプレイ設定フォーム
    /// </summary>
    public partial class MultiDisplaySettingForm : Form
    {
        /// <summary>
        /// [MM]ディスプレイ数
        /// </summary>
        public int m_iDisplayNum = 2;

        /// <summary>
        /// [MM]設定中フラグ
        /// </summary>
        public volatile bool m_bSetIndex = false;

        /// <summary>
        /// [MM]キャンセルフラグ
        /// </summary>
        public volatile bool m_bCancel = false;

        /// <summary>
        /// Four slots, one per display index; touchThread indexes this by the display count, so
        /// m_iDisplayNum must not exceed 4.
        /// </summary>
        private string[] m_strDeviceInstance = new string[4];

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public MultiDisplaySettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// [MM]キャンセル処理
        /// </summary>
        void Cancel()
        {
            // Only signal cancel while the touch thread is still assigning indexes.
            if (m_bSetIndex)
            {
                m_bCancel = true;
                PenIODllAPI.CancelMultiDisplayIndex();
            }
            // Waits at most 100 × 10 ms, about one second, for the touch thread to clear
            // m_bSetIndex before closing.
            for (int i = 0; i < 100; i++)
            {
                if (m_bSetIndex == false)
                {
                    break;
                }
                Thread.Sleep(10);
            }
            Close();
        }
        
        /// <summary>
        /// [MM]初期化処理
        /// </summary>
        public void touchThread()
        {
            int iScreenWidth = Screen.PrimaryScreen.Bounds.Width;
            int iScreenHeight = Screen.PrimaryScreen.Bounds.Height;
            m_bSetIndex = true;

            int iSameCnt = 0;
            int cnt;
            for (cnt = 0; cnt < 4; cnt++)
            {
                m_strDeviceInstance[cnt] = "";
            }
            cnt = 0;
            // A cancel while the thread sleeps ends the loop before another touch wait starts.
            while (cnt < m_iDisplayNum && !m_bCancel)
            {
                // Moves the prompt over the screen being assigned, on the UI thread; width 3840
                // with 2 displays puts it at x 0, then x 1920, 1920 wide.
                Invoke(new MethodInvoker(() => labelMessage.SetBounds(iScreenWidth * cnt / m_iDisplayNum, iScreenHeight / 2 - 64, iScreenWidth / m_iDisplayNum, 128)));

                uint errcode = PenIODllAPI.SetMultiDisplayIndex((uint)cnt, ref m_strDeviceInstance[cnt]);
                if (m_bCancel) {
                    break;
                }
                // A failed or empty read retries the same index after 200 ms; cnt advances only on
                // a new device.
                if (errcode != 1 || m_strDeviceInstance[cnt] == "") {
                    Thread.Sleep(200);
                    continue;
                }

                // 取得デバイスインスタンスが設定済みの場合にリトライ
                bool bDup = false;
                uint j;
                // Touching an already assigned screen repeats the same index.
                for (j = 0; j < cnt; j++)
                {
                    if (m_strDeviceInstance[cnt] == m_strDeviceInstance[j])
                    {
                        bDup = true;
                        break;
                    }
                }
                if (bDup == true)
                {
                    Thread.Sleep(200);
                    iSameCnt++;
                }
                else
                {
                    cnt++;
                    Thread.Sleep(1000);
                    iSameCnt = 0;
                }
            }
            // Also runs after cancel, so slots not yet assigned are sent as empty strings.
            for (cnt = 0; cnt < 4; cnt++)
            {
                PenIODllAPI.SetMultiDisplayDeviceInstance((uint)cnt, ref m_strDeviceInstance[cnt]);
            }

            // After a cancel, Cancel closes the form once this flag is cleared; otherwise the
            // form is closed here, on the UI thread.
            if (!m_bCancel)
            {
                BeginInvoke(new MethodInvoker(Close));
            }
            m_bSetIndex = false;
        }

        private void MultiDisplaySettingForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                Cancel();
        }

        private void MultiDisplaySettingForm_Load(object sender, EventArgs e)
        {
            // スレッドを起動する。
            Thread thread = new Thread(new ThreadStart(touchThread));
            // The touch loop runs off the UI thread, so the form still receives Escape while it
            // waits.
            thread.Start();
        }
    }
}
