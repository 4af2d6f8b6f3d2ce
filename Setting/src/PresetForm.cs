/*
 * Dialog that saves the caller's pressure curve and touch level as a new preset, overwrites an
 * existing writable preset, or deletes one. It works on the shared Program.PresetList and writes
 * changes to its ini file. The caller fills PressureTable, TouchLevel and the picture box size
 * before showing the form. Load fills both combo boxes with writable preset names and selects
 * "save as". The three radio buttons share one handler that calls UpdateEnable. The single action
 * button validates the input, asks for confirmation where needed, converts the points to sensor
 * values and sets DialogResult to OK on success.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// プリセットフォーム
    /// </summary>
    public partial class PresetForm : Form
    {
        /// <summary>
        /// 筆圧テーブルポイント
        /// </summary>
        public Point[] PressureTable { get; set; }

        /// <summary>
        /// 接触判定レベル
        /// </summary>
        public int TouchLevel { get; set; }

        /// <summary>
        /// ピクチャーボックスの幅
        /// </summary>
        public int PictureBoxWidth { get; set; }

        /// <summary>
        /// ピクチャーボックスの高さ
        /// </summary>
        public int PictureBoxHeight { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PresetForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ロード
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetForm_Load(object sender, EventArgs e)
        {
            //コンボボックスにプリセット名を表示
            for (int i = 0; i < Program.PresetList.Count; i++)
            {
                PresetList.PresetDataInfo pdi = Program.PresetList[i];
                if (false == pdi.ReadOnly)
                {
                    //リードオンリー以外はコンボボックスに登録
                    comboBoxOverwritePreset.Items.Add(pdi.Name);
                    // Both boxes get the same names, so their item counts always match and the
                    // check below only needs to look at one of them.
                    comboBoxDeletePreset.Items.Add(pdi.Name);
                }
            }
            if (0 < comboBoxOverwritePreset.Items.Count)
            {
                //アイテムがある場合は先頭を選択
                comboBoxOverwritePreset.SelectedIndex = 0;
                comboBoxDeletePreset.SelectedIndex = 0;
            }
            else
            {
                //アイテムが無い場合はボタンを非活性化
                radioSaveOverwrite.Enabled = false;
                // With no writable preset, only "save as" stays available, because read-only
                // presets never appear in either box.
                radioDelete.Enabled = false;
            }

            //新規施行名のラジオボタンをデフォルトで選択
            radioSaveAs.Checked = true;

            //イネーブル状態を更新
            UpdateEnable();
        }

        /// <summary>
        /// Shown
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PresetForm_Shown(object sender, EventArgs e)
        {
            // メインフォームにテキストボックスへフォーカスを移す
            textBoxNewPreset.Focus();
        }

        /// <summary>
        /// イネーブル状態を更新
        /// </summary>
        private void UpdateEnable()
        {
            // Follows the checked radio button: the action button takes its caption from the
            // labelSave or labelDelete text, and a combo box is enabled only when it holds items.
            // If no radio button is checked, nothing changes.
            if (radioSaveAs.Checked)
            {
                //新しいプリセットのテキストボックスを使用できるように
                textBoxNewPreset.Enabled = true;
                comboBoxOverwritePreset.Enabled = false;
                comboBoxDeletePreset.Enabled = false;
                //保存ボタンを有効
                buttonSaveDelete.Text = labelSave.Text;
            }
            else if (radioSaveOverwrite.Checked)
            {
                //既存のプリセットのコンボボックスを使用できるように
                textBoxNewPreset.Enabled = false;
                comboBoxOverwritePreset.Enabled = (0 < comboBoxOverwritePreset.Items.Count);
                comboBoxDeletePreset.Enabled = false;
                //保存ボタンを有効
                buttonSaveDelete.Text = labelSave.Text;
            }
            else if (radioDelete.Checked)
            {
                //既存のプリセットのコンボボックスを使用できるように
                textBoxNewPreset.Enabled = false;
                comboBoxOverwritePreset.Enabled = false;
                comboBoxDeletePreset.Enabled = (0 < comboBoxDeletePreset.Items.Count);
                //削除ボタンを有効
                buttonSaveDelete.Text = labelDelete.Text;
            }
        }

        /// <summary>
        /// ラジオボタンチェックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void radioSaveAs_CheckedChanged(object sender, EventArgs e)
        {
            //イネーブル状態を更新
            UpdateEnable();
        }

        /// <summary>
        /// 保存/削除ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonSaveDelete_Click(object sender, EventArgs e)
        {
            // Each branch returns early after an error message, leaving the dialog open. Only a
            // completed save or delete sets DialogResult to OK, which closes the modal dialog.
            if (radioSaveAs.Checked)
            {
                //名前が設定されているか
                string name = textBoxNewPreset.Text;
                // Surrounding spaces are trimmed, so a name of only blanks counts as empty and "
                // A " is stored as "A".
                name = name.Trim();
                if (name.Length == 0)
                {
                    MessageBox.Show(Properties.Resources.ERR_PRESET_NO_NAME, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxNewPreset.Focus();
                    return;

                }

                //同名のプリセットがあるか
                PresetList.PresetDataInfo pdi = Program.PresetList[name];
                // The lookup compares names with string.CompareTo, which uses the current culture,
                // and it includes read-only presets, so the new name may not match any existing
                // preset.
                if (null != pdi)
                {
                    string msg = string.Format(Properties.Resources.ERR_PRESET_EXIST, name);
                    MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxNewPreset.Focus();
                    return;
                }

                //10を超えて追加できないようにチェックする
                if (Program.PresetList.Count >= Definition.MaxPreset)
                {
                    // The limit counts every preset in the list, read-only ones included.
                    // DialogResult is reset to None so this error leaves the dialog open.
                    string msg = string.Format(Properties.Resources.ERR_MAX_PRESET, Definition.MaxPreset);
                    MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxNewPreset.Focus();
                    this.DialogResult = DialogResult.None;
                    return;
                }

                //プリセットを追加
                pdi = Program.PresetList.Add(name);

                //筆圧テーブルを筆圧テーブルポイントに設定
                for (int i = 0; i < PressureTable.Length; i++)
                {
                    // 画像上の表示用ポイントをセンサー値用に変換
                    pdi.TablePoint[i] = 4095 * PressureTable[i].X / PictureBoxWidth;
                    // Scales picture-box pixels to the 0..4095 sensor range with integer division
                    // that truncates: X = 100 in a 400-pixel-wide box gives 4095 * 100 / 400 =
                    // 1023. The box size must be nonzero, and PressureTable may hold at most eight
                    // points, the size of TablePoint and TableThick.
                    pdi.TableThick[i] = 4095 * PressureTable[i].Y / PictureBoxHeight;
                }
                // Only the first PointNum entries of the two arrays are written out for this
                // preset.
                pdi.PointNum = PressureTable.Length;

                //接触判定レベルをプリセットに設定
                pdi.TouchLevel = TouchLevel;

                //プリセット一覧を書込む
                if (false == Program.PresetList.WritePresetList())
                {
                    // LastSection names the ini section the failed write was working on, so the
                    // message can show it. The name list is written before the preset's own
                    // section.
                    string msg = string.Format(Properties.Resources.ERR_SAVE_PRESET_INI, Program.PresetList.LastSection);
                    MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //設定したプリセットを書込む
                if (false == Program.PresetList.WritePreset(name))
                {
                    // This writes the preset's point count, touch level, read-only flag and table
                    // values into a section named after the preset.
                    string msg = string.Format(Properties.Resources.ERR_SAVE_PRESET_INI, Program.PresetList.LastSection);
                    MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;

                }

                //施行成功
                DialogResult = DialogResult.OK;
            }
            else if (radioSaveOverwrite.Checked)
            {
                //既存のプリセットを選択しているか
                string name = comboBoxOverwritePreset.Text;
                // The combo box is a drop-down list, so its text is either a listed name or empty
                // when nothing is selected.
                if (0 == name.Length)
                {
                    MessageBox.Show(Properties.Resources.ERR_PRESET_SELECT, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboBoxOverwritePreset.Focus();
                    return;
                }

                //上書き確認
                string msg = string.Format(Properties.Resources.CONF_PRESET_OVER_WRITE, name);
                // Button2 makes No the default, so pressing Enter on the confirmation cancels the
                // overwrite. Answering No leaves the dialog open and changes nothing.
                if (DialogResult.Yes == MessageBox.Show(msg, Properties.Resources.TITLE_CONFIRM, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    //プリセットデータの取得
                    PresetList.PresetDataInfo pdi = Program.PresetList[name];

                    //筆圧テーブルを筆圧テーブルポイントに設定
                    for (int i = 0; i < PressureTable.Length; i++)
                    {
                        // 画像上の表示用ポイントをセンサー値用に変換
                        pdi.TablePoint[i] = 4095 * PressureTable[i].X / PictureBoxWidth;
                        // Same conversion as for a new preset. The name came from the combo box,
                        // which lists only writable presets that were in the list, so the lookup
                        // finds it.
                        pdi.TableThick[i] = 4095 * PressureTable[i].Y / PictureBoxHeight;
                    }
                    pdi.PointNum = PressureTable.Length;

                    //接触判定レベルをプリセットに設定
                    pdi.TouchLevel = TouchLevel;

                    //プリセットデータを書込む
                    if (false == Program.PresetList.WritePreset(name))
                    {
                        // An overwrite rewrites only the preset's own section; the name list is
                        // unchanged.
                        msg = string.Format(Properties.Resources.ERR_SAVE_PRESET_INI, Program.PresetList.LastSection);
                        MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //施行成功
                    DialogResult = DialogResult.OK;
                }
            }
            else if (radioDelete.Checked)
            {
                //削除するプリセットを選択しているか
                string name = comboBoxDeletePreset.Text;
                if (0 == name.Length)
                {
                    MessageBox.Show(Properties.Resources.ERR_PRESET_SELECT, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    comboBoxDeletePreset.Focus();
                    return;
                }

                //削除確認
                string msg = string.Format(Properties.Resources.CONF_PRESET_DELETE, name);
                // As with overwriting, No is the default answer, so pressing Enter does not
                // delete.
                if (DialogResult.Yes == MessageBox.Show(msg, Properties.Resources.TITLE_CONFIRM, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
                {
                    //プリセットを削除
                    Program.PresetList.Remove(name);

                    //プリセット一覧を書込む
                    if (false == Program.PresetList.WritePresetList())
                    {
                        // After removal, the name list is rewritten with the remaining presets
                        // numbered from 1, so the deleted name no longer appears among
                        // PRESET1..PRESETn.
                        msg = string.Format(Properties.Resources.ERR_SAVE_PRESET_INI, Program.PresetList.LastSection);
                        MessageBox.Show(msg, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //施行成功
                    DialogResult = DialogResult.OK;
                }
            }
        }
    }
}
