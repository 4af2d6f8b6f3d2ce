/*
 * Lists the enabled pens and shows the selected one's parameters, read fresh from the driver into
 * its DetailInfo in Program.TouchPenList. Edits stay in the controls until Apply. Apply validates
 * the grid with ReadTable, copies the controls into DetailInfo and writes all three parameter
 * groups back through WritePen. Presets only fill the touch level and the table, and saving one
 * goes through PresetForm. The pressure table is drawn as line controls inside pictureBoxTable.
 * Import, export and firmware update act on the pen given by SelectedPen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Setting
{
    /// <summary>
    /// Settings of the paired pens: operating mode and touch level, pressure table, switch
    /// functions; presets, receiver, pen firmware and the service values of a pen in a file.
    /// </summary>
    public partial class TouchPenSettingForm : Form
    {
        /// <summary>
        /// Enabled pens in the same order as comboBoxPen's items, so a combo index is an index into
        /// this list; set once on Load, so pens paired later appear only after the form is
        /// reopened.
        /// </summary>
        private List<TouchPenList.TouchPenInfo> pens;

        public TouchPenSettingForm()
        {
            InitializeComponent();
            foreach (ComboBox box in SwitchBoxes())
            {
                // Every switch box lists all FunctionSwitch values, so its SelectedItem is a boxed
                // FunctionSwitch that ShowDetail sets and buttonApply_Click casts back.
                box.DataSource = Enum.GetValues(typeof(FunctionSwitch));
            }
        }

        /// <summary>
        /// Number of the selected pen (1 to 10), 0 when none is paired.
        /// </summary>
        public int SelectedPen
        {
            // Maps the combo index to the pen's PenID through the pens list.
            get { return comboBoxPen.SelectedIndex < 0 ? 0 : pens[comboBoxPen.SelectedIndex].PenID; }
        }

        /// <summary>
        /// Order S1 to S4 matches the arrays in ShowDetail, so index i pairs a box with its switch
        /// value.
        /// </summary>
        private ComboBox[] SwitchBoxes()
        {
            return new ComboBox[] { comboBoxS1, comboBoxS2, comboBoxS3, comboBoxS4 };
        }

        /// <summary>
        /// Same S1 to S4 order as SwitchBoxes, so index i pairs a label with the key name of that
        /// switch.
        /// </summary>
        private Label[] KeyLabels()
        {
            return new Label[] { labelKeyS1, labelKeyS2, labelKeyS3, labelKeyS4 };
        }

        private void TouchPenSettingForm_Load(object sender, EventArgs e)
        {
            pens = Program.TouchPenList.EnableItems();
            foreach (TouchPenList.TouchPenInfo pen in pens)
            {
                comboBoxPen.Items.Add(Properties.Resources.TOUCHPEN + " " + pen.PenID);
            }
            // Presets are filled before the first pen is selected, so the preset list is ready
            // when the selection event fills the other controls.
            FillPresets();
            if (0 < comboBoxPen.Items.Count)
            {
                // Setting the index raises SelectedIndexChanged, which reads the first pen and
                // fills the controls.
                comboBoxPen.SelectedIndex = 0;
            }
            else
            {
                // With no pen, SelectedPen is 0, so the buttons that act on a pen are disabled;
                // the receiver and preset buttons stay usable.
                buttonApply.Enabled = buttonFirmwareUpdate.Enabled = buttonImport.Enabled = buttonExport.Enabled = false;
            }
        }

        private void FillPresets()
        {
            // Cleared first so that the method can run again after a preset is saved without
            // listing names twice.
            comboBoxPreset.Items.Clear();
            for (int i = 0; i < Program.PresetList.Count; i++)
            {
                comboBoxPreset.Items.Add(Program.PresetList[i].Name);
            }
        }

        private void comboBoxPen_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads from the driver on each change, so edits not yet applied to the previous pen
            // are overwritten in the controls.
            ReadPen(SelectedPen);
            ShowDetail(Program.TouchPenList[SelectedPen].DetailInfo);
        }

        /// <summary>
        /// Reads the pen's settings from the driver into its DetailInfo.
        /// </summary>
        public static void ReadPen(int penId)
        {
            TouchPenDetail detail = Program.TouchPenList[penId].DetailInfo;
            PenIODllAPI.MODE_ST mode = new PenIODllAPI.MODE_ST();
            // Each of the three groups is read separately; a failed read leaves that part of
            // DetailInfo unchanged.
            if (PenIODllAPI.GetPenParam(penId, ref mode) == PenIODllAPI.DLL_SUCCEEDED)
            {
                detail.OpeMode = mode.Mode != 0;
                detail.TouchOn = mode.ThresholdON;
            }
            PenIODllAPI.TABLE_PARAM_ST table = new PenIODllAPI.TABLE_PARAM_ST();
            if (PenIODllAPI.GetPenParam(penId, ref table) == PenIODllAPI.DLL_SUCCEEDED)
            {
                // Capped at MaxSegment so at most MaxSegment points are copied even if the driver
                // reports more.
                detail.TableNum = Math.Min((int)table.TableNumber, Definition.MaxSegment);
                for (int i = 0; i < detail.TableNum; i++)
                {
                    detail.TablePoint[i] = table.TablePress[i];
                    detail.TableThick[i] = table.TableThickness[i];
                }
            }
            PenIODllAPI.SW_CONFIG_ST sw = new PenIODllAPI.SW_CONFIG_ST();
            if (PenIODllAPI.GetPenParam(penId, ref sw) == PenIODllAPI.DLL_SUCCEEDED)
            {
                EnumHelper.TryToEnum(sw.Sw1Config, out detail.S1);
                EnumHelper.TryToEnum(sw.Sw2Config, out detail.S2);
                EnumHelper.TryToEnum(sw.Sw3Config, out detail.S3);
                EnumHelper.TryToEnum(sw.Sw4Config, out detail.S4);
            }
            KeyFunctionData[] keys = { detail.KeyFunctionS1, detail.KeyFunctionS2, detail.KeyFunctionS3, detail.KeyFunctionS4 };
            for (int i = 0; i < keys.Length; i++)
            {
                // Switch i is asked with key code EXP_FUNCTION_KEY_1 + i; the result of the call
                // is not checked.
                PenIODllAPI.GetExpFunctionButton(penId, (uint)(PenIODllAPI.EXP_FUNCTION_KEY_1 + i), ref keys[i].DspName, ref keys[i].KeyCode);
            }
        }

        /// <summary>
        /// Writes DetailInfo of the pen to the driver; true when every write succeeded.
        /// </summary>
        public static bool WritePen(int penId)
        {
            TouchPenDetail detail = Program.TouchPenList[penId].DetailInfo;
            PenIODllAPI.MODE_ST mode = new PenIODllAPI.MODE_ST();
            mode.Mode = (sbyte)(detail.OpeMode ? 1 : 0);
            mode.ThresholdON = (short)detail.TouchOn;
            PenIODllAPI.TABLE_PARAM_ST table = new PenIODllAPI.TABLE_PARAM_ST();
            table.TableNumber = (sbyte)detail.TableNum;
            // Full-length arrays, so entries past TableNum are sent as zero.
            table.TablePress = new short[Definition.MaxSegment];
            table.TableThickness = new short[Definition.MaxSegment];
            for (int i = 0; i < detail.TableNum; i++)
            {
                table.TablePress[i] = (short)detail.TablePoint[i];
                table.TableThickness[i] = (short)detail.TableThick[i];
            }
            PenIODllAPI.SW_CONFIG_ST sw = new PenIODllAPI.SW_CONFIG_ST();
            sw.Sw1Config = (byte)detail.S1;
            sw.Sw2Config = (byte)detail.S2;
            sw.Sw3Config = (byte)detail.S3;
            sw.Sw4Config = (byte)detail.S4;
            // Written in the order mode, table, switches; &= does not short-circuit, so all three
            // writes are tried even after one fails.
            bool ok = PenIODllAPI.SetPenParam(penId, mode) == PenIODllAPI.DLL_SUCCEEDED;
            ok &= PenIODllAPI.SetPenParam(penId, table) == PenIODllAPI.DLL_SUCCEEDED;
            ok &= PenIODllAPI.SetPenParam(penId, sw) == PenIODllAPI.DLL_SUCCEEDED;
            // Called whether or not the writes succeeded.
            TaskTrayForm.SetEraserButtons();
            return ok;
        }

        /// <summary>
        /// True when the table has 2 to MaxSegment points within 0 to 4095, pressure rising and
        /// thickness never falling (the rules of PresetList).
        /// </summary>
        public static bool IsValidTable(int[] press, int[] thick, int count)
        {
            // One point, or more than MaxSegment, fails.
            if (count < 2 || Definition.MaxSegment < count)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                // Each pressure and thickness value must lie within 0 to 4095.
                if (press[i] < 0 || 4095 < press[i] || thick[i] < 0 || 4095 < thick[i])
                {
                    return false;
                }
                // Pressure must strictly rise while thickness may stay level: press 100, 100
                // fails, thick 500, 500 passes, thick 500, 400 fails.
                if (0 < i && (press[i] <= press[i - 1] || thick[i] < thick[i - 1]))
                {
                    return false;
                }
            }
            return true;
        }

        private void ShowDetail(TouchPenDetail detail)
        {
            checkBoxOpeMode.Checked = detail.OpeMode;
            // Clamped because the control's range is 0 to 4095, and setting Value outside Minimum
            // and Maximum throws.
            numericUpDownTouchLevel.Value = Math.Max(0, Math.Min(4095, detail.TouchOn));
            ShowTable(detail.TablePoint, detail.TableThick, detail.TableNum);
            FunctionSwitch[] functions = { detail.S1, detail.S2, detail.S3, detail.S4 };
            KeyFunctionData[] keys = { detail.KeyFunctionS1, detail.KeyFunctionS2, detail.KeyFunctionS3, detail.KeyFunctionS4 };
            ComboBox[] boxes = SwitchBoxes();
            Label[] labels = KeyLabels();
            for (int i = 0; i < functions.Length; i++)
            {
                boxes[i].SelectedItem = functions[i];
                labels[i].Text = keys[i].DspName;
            }
        }

        private void ShowTable(int[] press, int[] thick, int count)
        {
            // Old rows are removed so a shorter table leaves no stale points; the graph is redrawn
            // from the new rows.
            dataGridViewTable.Rows.Clear();
            for (int i = 0; i < count; i++)
            {
                dataGridViewTable.Rows.Add(press[i], thick[i]);
            }
            DrawTable();
        }

        /// <summary>
        /// The table in the grid as points of the picture box (x: pressure, y: thickness, up).
        /// </summary>
        private Point[] TablePoints()
        {
            List<Point> points = new List<Point>();
            foreach (DataGridViewRow row in dataGridViewTable.Rows)
            {
                int press, thick;
                // Rows whose cells don't parse as integers are skipped, so a half-edited grid
                // still draws.
                if (!row.IsNewRow && int.TryParse(Convert.ToString(row.Cells[0].Value), out press)
                    && int.TryParse(Convert.ToString(row.Cells[1].Value), out thick))
                {
                    // Multiplies before dividing to keep integer precision: width 200 and pressure
                    // 2048 give 2048 * 200 / 4095 = 100; y is measured upward and is flipped in
                    // DrawTable.
                    points.Add(new Point(press * pictureBoxTable.Width / 4095, thick * pictureBoxTable.Height / 4095));
                }
            }
            return points.ToArray();
        }

        private void DrawTable()
        {
            // Removes the segments of the previous drawing before adding new ones.
            pictureBoxTable.Controls.Clear();
            Point[] points = TablePoints();
            for (int i = 1; i < points.Length; i++)
            {
                Point a = points[i - 1], b = points[i];
                PictureBoxLine line = new PictureBoxLine();
                // Each segment is a child control spanning the bounding box of its two points; the
                // top is Height minus the larger y, flipping the axis, and width and height are at
                // least 1 so level or vertical segments stay visible.
                line.Bounds = new Rectangle(Math.Min(a.X, b.X), pictureBoxTable.Height - Math.Max(a.Y, b.Y),
                    Math.Max(1, Math.Abs(b.X - a.X)), Math.Max(1, Math.Abs(b.Y - a.Y)));
                pictureBoxTable.Controls.Add(line);
                // Same sign of dx and dy means the line rises to the right, drawn as a slash:
                // (0,0) to (100,50) gives 5000 and a slash, (0,50) to (100,0) gives -5000 and a
                // backslash.
                if ((b.X - a.X) * (b.Y - a.Y) >= 0)
                {
                    line.LineSlash();
                }
                else
                {
                    line.LineBackSlash();
                }
            }
        }

        private void dataGridViewTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Cells are not checked here; TablePoints skips any that don't parse.
            DrawTable();
        }

        private void buttonLoadPreset_Click(object sender, EventArgs e)
        {
            // Looked up by the shown name; null when nothing is selected or the name is not in
            // PresetList.
            PresetList.PresetDataInfo preset = Program.PresetList[comboBoxPreset.Text];
            if (preset == null)
            {
                MessageBox.Show(Properties.Resources.ERR_PRESET_SELECT, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only the touch level and the table change, and nothing reaches the pen until Apply.
            numericUpDownTouchLevel.Value = preset.TouchLevel;
            ShowTable(preset.TablePoint, preset.TableThick, preset.PointNum);
        }

        private void buttonSavePreset_Click(object sender, EventArgs e)
        {
            int[] press = new int[Definition.MaxSegment], thick = new int[Definition.MaxSegment];
            int count;
            // The table is checked before PresetForm opens, so an invalid table is never offered
            // for saving.
            if (!ReadTable(press, thick, out count))
            {
                return;
            }
            PresetForm form = new PresetForm();
            // The table's own values, on a scale of 4095 that PresetForm turns back into them.
            form.PressureTable = new Point[count];
            for (int i = 0; i < count; i++)
            {
                form.PressureTable[i] = new Point(press[i], thick[i]);
            }
            form.TouchLevel = (int)numericUpDownTouchLevel.Value;
            form.PictureBoxWidth = 4095;
            form.PictureBoxHeight = 4095;
            form.ShowDialog(this);
            // Refilled after the dialog closes, whatever its result, so a newly saved preset shows
            // at once.
            FillPresets();
        }

        /// <summary>
        /// Reads the grid into press and thick; false, after the table message, when the table
        /// breaks the rules of IsValidTable.
        /// </summary>
        private bool ReadTable(int[] press, int[] thick, out int count)
        {
            count = 0;
            foreach (DataGridViewRow row in dataGridViewTable.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                // A row past MaxSegment or a cell that doesn't parse sets count to 0, which
                // IsValidTable rejects, so one message covers every case; TryParse writes straight
                // into the caller's arrays.
                if (count == Definition.MaxSegment || !int.TryParse(Convert.ToString(row.Cells[0].Value), out press[count])
                    || !int.TryParse(Convert.ToString(row.Cells[1].Value), out thick[count]))
                {
                    count = 0;
                    break;
                }
                count++;
            }
            if (!IsValidTable(press, thick, count))
            {
                MessageBox.Show(Properties.Resources.ERR_PRESSURE_TABLE, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        private void buttonApply_Click(object sender, EventArgs e)
        {
            int penId = SelectedPen;
            int[] press = new int[Definition.MaxSegment], thick = new int[Definition.MaxSegment];
            int count;
            if (!ReadTable(press, thick, out count))
            {
                return;
            }
            TouchPenDetail detail = Program.TouchPenList[penId].DetailInfo;
            detail.OpeMode = checkBoxOpeMode.Checked;
            detail.TouchOn = (int)numericUpDownTouchLevel.Value;
            detail.TableNum = count;
            // Fresh arrays from this click are handed to DetailInfo, so they share nothing with
            // the grid; entries past count are zero.
            detail.TablePoint = press;
            detail.TableThick = thick;
            detail.S1 = (FunctionSwitch)comboBoxS1.SelectedItem;
            detail.S2 = (FunctionSwitch)comboBoxS2.SelectedItem;
            detail.S3 = (FunctionSwitch)comboBoxS3.SelectedItem;
            detail.S4 = (FunctionSwitch)comboBoxS4.SelectedItem;
            // DetailInfo keeps the form's values even when a write fails.
            if (!WritePen(penId))
            {
                MessageBox.Show(Properties.Resources.ERR_PEN_WRITE, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonDongle_Click(object sender, EventArgs e)
        {
            // ChNum.updateNum is set to 0 before the receiver dialog and to 1 before the firmware
            // dialog.
            ChNum.updateNum = 0;
            new DongleForm().ShowDialog(this);
        }

        private void buttonFirmwareUpdate_Click(object sender, EventArgs e)
        {
            ChNum.updateNum = 1;
            FirmwareUpdateForm form = new FirmwareUpdateForm();
            form.PenID = SelectedPen;
            form.ShowDialog(this);
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            // Load runs only after OK, so a cancelled dialog shows no error; the shown controls
            // are not reloaded after an import.
            if (openFileDialogCsv.ShowDialog(this) == DialogResult.OK && !TouchPenCsvFile.Load(openFileDialogCsv.FileName, SelectedPen))
            {
                MessageBox.Show(Properties.Resources.ERR_CSV_FILE, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            // Save runs only after OK; it writes the pen given by SelectedPen, not the values in
            // the controls.
            if (saveFileDialogCsv.ShowDialog(this) == DialogResult.OK && !TouchPenCsvFile.Save(saveFileDialogCsv.FileName, SelectedPen))
            {
                MessageBox.Show(Properties.Resources.ERR_CSV_FILE, Properties.Resources.TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
