/*
 * Shows a popup menu sized to the enabled pens. It stacks one embedded PenMenuForm row per enabled
 * pen, with an extra header row when PenTitleFlag is set and at least one pen is enabled, and four
 * fixed labels below the rows. On Load the form is sized, placed at the cursor and pushed back
 * inside the primary screen's working area, or placed at configured coordinates when
 * AppDisplayMenuFlag is set. Load then starts a 20 ms timer that polls each pen and refreshes its
 * row. Losing focus (unless AppDisplayMenuFlag is set) or a WM_USER_SETTING_AP message with wParam
 * 1 or 2 closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Setting
{
	/// <summary>
	/// タッチフォーム用メインメニュー
	/// </summary>
	public partial class MainMenuForm : Form
	{
		/// <summary>
		/// Height of each of the four bottom labels; the 128 added to the client height in Load is
		/// four times this value.
		/// </summary>
		private const int SelectMenuHeight = 32;

		/// <summary>
		/// タッチ設定ラベル
		/// </summary>
		public Label labelTouchPenSetting;
		/// <summary>
		/// バージョン情報ラベル
		/// </summary>
		public Label labelVersionInfo;
		/// <summary>
		/// タイマペン状態確認
		/// </summary>
		private Timer timerPenStatus;

		public Label labelClose;
		public Label labelWorkingSetting;

		/// <summary>
		/// Cleared whenever this form closes itself on deactivation or by message; nothing here
		/// sets it to true.
		/// </summary>
		public bool isShow = false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MainMenuForm()
		{
			InitializeComponent();
		}
		/// <summary>
		/// メニューフォーム　Load時動作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormMainMenu_Load(object sender, EventArgs e)
		{
			List<TouchPenList.TouchPenInfo> listEnablePens = Program.TouchPenList.EnableItems();
			
			//メインメニューのサイズを有効な組み合わせに合わせて変更する
			int iPens = 0;
			// Example: 3 enabled pens with the title flag set gives 4 rows, so the client height
			// becomes 128 + 50 × 4 = 328.
			if (0<listEnablePens.Count & Program.PenTitleFlag)
			{
				iPens = listEnablePens.Count + 1;
			}
			else
			{
				iPens = listEnablePens.Count;
			}

			// This instance is never shown. It only supplies the width shared by every row and
			// entry, and is disposed once read.
			PenMenuForm formPenMenu = new PenMenuForm();
			// Every row and every label is given this width, so the menu is exactly one row wide.
			int menuWidth = formPenMenu.Size.Width;
			formPenMenu.Dispose();
			
			//メインメニューのサイズを選択したペンリストに合わせて変更する
			this.ClientSize = new System.Drawing.Size(menuWidth, 128 + 50 * iPens);

			//ペンメニュー追加
			int iMenuPen = 0;

			if (0<listEnablePens.Count & Program.PenTitleFlag)
			{
				PenMenuForm menu = new PenMenuForm();
				menu.TopLevel = false;
				this.Controls.Add(menu);
				menu.Show();
				menu.BringToFront();
				// The header takes y = 0, and the post-increment makes the first pen row start at
				// y = 50.
				menu.Location = new Point(0, 50 * iMenuPen++);
				menu.SetHeader();
			}

			foreach (TouchPenList.TouchPenInfo data in listEnablePens)
			{
				bool bOperating = false;
				PenMenuForm menu = new PenMenuForm();
				// timerPenStatus_Tick finds the row by this exact name, so the format must stay
				// the same in both places.
				menu.Name = string.Format("PenInfo{0}", data.PenID);
				// Rows start as not operating; the timer supplies the real state from the next
				// tick.
				menu.Operating = bOperating;
				menu.PenID = data.PenID;
				menu.Battery = data.Battery;
				menu.Rssi = data.Rssi;
				//重要：追加したダイアログはフォームの枠の外にメニューが表示されてしまう。
				menu.TopLevel = false;
				this.Controls.Add(menu);
				menu.Show();
				menu.BringToFront();
				menu.Location = new Point(0, 50 * iMenuPen++);
			}

			//ラベルのサイズなどを選択したペンリストに合わせて変更する
			int iLabelXPoint = 0;
			// Labels follow the rows: with 4 rows they sit at y = 200, 232, 264 and 296, and the
			// last one ends at 328, the client height.
			int iTouchPenYPoint = 50 * iPens;
			int iWorkingYPoint = 50 * iPens + SelectMenuHeight;
			int iVersionInfoYPoint = 50 * iPens + SelectMenuHeight * 2;
			int iCloseYPoint = 50 * iPens + SelectMenuHeight * 3;
			labelTouchPenSetting.Size = new Size(menuWidth, SelectMenuHeight);
			labelTouchPenSetting.Location = new System.Drawing.Point(iLabelXPoint, iTouchPenYPoint);
			labelWorkingSetting.Size = new Size(menuWidth, SelectMenuHeight);
			labelWorkingSetting.Location = new System.Drawing.Point(iLabelXPoint, iWorkingYPoint);
			labelVersionInfo.Size = new Size(menuWidth, SelectMenuHeight);
			labelVersionInfo.Location = new System.Drawing.Point(iLabelXPoint, iVersionInfoYPoint);
			labelClose.Size = new Size(menuWidth, SelectMenuHeight);
			labelClose.Location = new System.Drawing.Point(iLabelXPoint, iCloseYPoint);

			// Bounds the form would have if its top-left corner were at the cursor.
			Rectangle rectangle = new Rectangle(new Point(Control.MousePosition.X, Control.MousePosition.Y), this.Size);
			Rectangle workingArea = new Rectangle(
				System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.X,
				System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Y,
				System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Width,
				System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Size.Height);

			// The union equals the form rectangle only if that rectangle already covers the whole
			// working area. Otherwise the form is moved to the cursor, shifted by the amount it
			// overhangs.
			if (Rectangle.Union(workingArea, rectangle) != rectangle)
			{
				Point location = new Point();

				// 上
				if ((workingArea.Top) > rectangle.Top)
				{
					location.Y = (workingArea.Top) - rectangle.Top;
				}
				// 下
				if ((workingArea.Bottom) < rectangle.Bottom)
				{
					// Checked after the top, so the bottom shift wins if both apply. Example:
					// bottom 1040, cursor y 900, height 328 gives a bottom of 1228, a shift of
					// −188 and a top of 712.
					location.Y = (workingArea.Bottom) - rectangle.Bottom;
				}
				// 左
				if ((workingArea.Left) > rectangle.Left)
				{
					location.X = (workingArea.Left) - rectangle.Left;
				}
				// 右
				if ((workingArea.Right) < rectangle.Right)
				{
					location.X = (workingArea.Right) - rectangle.Right;
				}

				rectangle.Offset(location);
				this.Location = rectangle.Location;
			}

			//起動時、画面位置の設定が指定されている場合は以下の処理を行う
			if (Program.AppDisplayMenuFlag)
			{
				labelClose.Text = Setting.Properties.Resources.CLOSE;

				// Manual start position so that the Location assigned below is used.
				StartPosition = FormStartPosition.Manual;

				// X軸
				int locAppDisplayMenuX;
				// For each axis, the first non-negative setting wins (Center, then Left or Top,
				// then Right or Bottom); negative values count as unset. Example: XCenter 960 with
				// width 300 gives X = 810.
				if (0 <= Program.AppDisplayMenuXCenter)
				{
					locAppDisplayMenuX = Program.AppDisplayMenuXCenter - ((this.Width) / 2);
				}
				else if (0 <= Program.AppDisplayMenuXLeft)
				{
					locAppDisplayMenuX = Program.AppDisplayMenuXLeft;
				}
				else if (0 <= Program.AppDisplayMenuXRight)
				{
					locAppDisplayMenuX = Program.AppDisplayMenuXRight - (this.Width);
				}
				else
				{
					//XCenterと同値
					locAppDisplayMenuX = Screen.PrimaryScreen.WorkingArea.Width / 2 - ((this.Width) / 2);
				}

				// Y軸
				int locAppDisplayMenuY;
				if (0 <= Program.AppDisplayMenuYCenter)
				{
					locAppDisplayMenuY = Program.AppDisplayMenuYCenter - ((this.Height) / 2);
				}
				else if (0 <= Program.AppDisplayMenuYTop)
				{
					locAppDisplayMenuY = Program.AppDisplayMenuYTop;
				}
				else if (0 <= Program.AppDisplayMenuYBottom)
				{
					locAppDisplayMenuY = Program.AppDisplayMenuYBottom - (this.Height);
				}
				else
				{
					// Without a Y setting, the menu sits 40 pixels above the bottom of the working
					// area.
					locAppDisplayMenuY = Screen.PrimaryScreen.WorkingArea.Height - (this.Height) - 40;
				}

				//位置に反映
				Location = new System.Drawing.Point(locAppDisplayMenuX, locAppDisplayMenuY);
			}

			// Started only after the rows exist, because each tick looks them up by name.
			timerPenStatus.Enabled = true;
		}
		/// <summary>
		/// メニューフォーム　Activation時動作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MainMenuForm_Activated(object sender, EventArgs e)
		{
		}
		/// <summary>
		/// メニューフォーム　非アクティブ時動作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormMainMenu_Deactivate(object sender, EventArgs e)
		{
			// With AppDisplayMenuFlag the menu stays open when focus leaves; otherwise
			// deactivation closes it.
			if (Program.AppDisplayMenuFlag)
			{
			}
			else
			{
				Close();
				isShow = false;
			}
		}
		/// <summary>
		/// タッチペンのコマンドを判定し、該当する動作を行う
		/// </summary>
		/// <param name="wParam">タッチペン動作コマンド番号</param>
		private void TestPenID(int wParam)
		{
			List<TouchPenList.TouchPenInfo> listEnablePens = Program.TouchPenList.EnableItems();

			// Commands 1 and 2 close the menu; 3, 4 and any other value do nothing.
			switch (wParam)
			{
				case 1:
					//タッチペン設定フォームを終了
					Close();
					isShow = false;
					break;
				case 2:
					//タッチペン設定フォームを終了
					Close();
					isShow = false;
					break;
				case 3:
					break;
				case 4:
					break;
			}

		}

		//SendMessageで受け取ることができるメッセージはProcessCmdKeyでは受け取れない。
		protected override void WndProc(ref Message m)
		{
			try
			{
#pragma warning disable 0665
				// Only this message is acted on, and every message, including this one, still goes
				// on to base.WndProc. Exceptions are rethrown as a plain Exception that carries
				// only the message text.
				if (m.Msg == TaskTrayForm.WM_USER_SETTING_AP)
				{
					TestPenID(m.WParam.ToInt32());
				}
#pragma warning restore 0665
			}
			catch (Exception e)
			{
				throw new Exception(string.Format("{0}", e.Message));
			}

			base.WndProc(ref m);
		}

		private void label_MouseLeave(object sender, EventArgs e)
		{
			// An exact type match, so a control whose type derives from Label gets no hover
			// colour.
			if (sender.GetType().Equals(typeof(Label)))
			{
				// 指定したオブジェクトをラベルにキャスト
				Label label = (Label)sender;
				label.BackColor = SystemColors.Control;
			}
		}

		private void label_MouseEnter(object sender, EventArgs e)
		{
			if (sender.GetType().Equals(typeof(Label)))
			{
				// 指定したオブジェクトをラベルにキャスト
				Label label = (Label)sender;
				label.BackColor = SystemColors.MenuHighlight;
			}
		}

		/// <summary>
		/// ペンの状態を確認する
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void timerPenStatus_Tick(object sender, EventArgs e)
		{
			List<TouchPenList.TouchPenInfo> listEnablePens = Program.TouchPenList.EnableItems();

			foreach (TouchPenList.TouchPenInfo data in listEnablePens)
			{
				string strMenuName = string.Format("PenInfo{0}", data.PenID);
				Control[] ctrls = Controls.Find(strMenuName, true);
				// A pen is updated only when exactly one control has that name, searched through
				// nested controls. Pens enabled after Load have no row and are skipped.
				if (1 == ctrls.Length)
				{
					PenMenuForm mf = (PenMenuForm)ctrls[0];
					
					//ペンのステータス確認
					PenIODllAPI.PEN_DATA_ST data_status = new PenIODllAPI.PEN_DATA_ST();
					uint retStatus = PenIODllAPI.GetPenData(data.PenID, ref data_status);
					// Only a return value of 1 updates the row; any other value leaves its
					// previous state.
					if (1u == retStatus)
					{
						bool bOperating = false;
						// The pen counts as operating if any of switches 1 to 5 is reported on in
						// DataSw.
						if (SwitchHelper.GetSw1(data_status.sw_data_st.DataSw) || SwitchHelper.GetSw2(data_status.sw_data_st.DataSw) ||
							SwitchHelper.GetSw3(data_status.sw_data_st.DataSw) || SwitchHelper.GetSw4(data_status.sw_data_st.DataSw) ||
							SwitchHelper.GetSw5(data_status.sw_data_st.DataSw))
						{
							bOperating = true;
						}
						mf.Operating = bOperating;
						mf.UpdateImage();
					}
				}
			}
		}
	}
}
