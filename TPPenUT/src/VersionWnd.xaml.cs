/*
 * Fills a version dialog for up to three touch panels and for the pen hardware, then shows the
 * application's own assembly version. On load it asks the API how many panels there are and what
 * type each one is, opens the firmware port, and fills one slot per panel. Slots with no panel are
 * blanked. The port is closed after the loop. Rows that do not apply to a panel type, or whose
 * query fails, are hidden by setting their opacity to 0 rather than being removed from the layout.
 * The two RF and NXP firmware queries run afterwards whether or not any panel was found.
 */
using System;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TPPenUT
{
    /// <summary>
    /// VersionWnd.xaml 的互動邏輯
    /// </summary>
    public partial class VersionWnd : Window
    {
        public VersionWnd()
        {
            InitializeComponent();
            DPIUtil.AdjustForDPI(this);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by its background with the left button.
            if (e.ButtonState == MouseButtonState.Pressed) DragMove();
        }
        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            Close();
        }

        /// <summary>
        /// Marks slot 1 as not connected and hides its type label and its firmware, controller, LED
        /// and sensor rows; the next two methods do the same for slots 2 and 3.
        /// </summary>
        private void connect1_none()
        {
            this.name_con1.Text = TPPenUT.Properties.Resources.MainB_NotConnect;
            this.label_t1.Opacity = 0;
            this.TPFW1.Opacity = 0;
            this.TPCON1.Opacity = 0;
            this.TPLED1.Opacity = this.TPSEN1.Opacity = 0;
        }
        private void connect2_none()
        {
            this.name_con2.Text = TPPenUT.Properties.Resources.MainB_NotConnect;
            this.label_t2.Opacity = 0;
            this.TPFW2.Opacity = 0;
            this.TPCON2.Opacity = 0;
            this.TPLED2.Opacity = this.TPSEN2.Opacity = 0;
        }
        private void connect3_none()
        {
            this.name_con3.Text = TPPenUT.Properties.Resources.MainB_NotConnect;
            this.label_t3.Opacity = 0;
            this.TPFW3.Opacity = 0;
            this.TPCON3.Opacity = 0;
            this.TPLED3.Opacity = this.TPSEN3.Opacity = 0;
        }
        /// <summary>
        /// Maps index 0 and 1 to the first two slots; every other value, including 2 and any
        /// negative number, falls to slot 3.
        /// </summary>
        private void either_none(int i)
        {
            switch (i)
            {
                case 0: connect1_none(); break;
                case 1: connect2_none(); break;
                default: connect3_none(); break;
            }
        }
        private void all_none()
        {
            connect1_none();
            connect2_none();
            connect3_none();
        }

        /// <summary>
        /// Asks for the panel's model name into a 256-character buffer; if the call does not return
        /// 1, the whole slot is shown as not connected, not just the name.
        /// </summary>
        private void name_set(int i)
        {
            UInt32 len = 256;
            StringBuilder fwVer = new StringBuilder((int)len);
            if (1 == TPPenCtrlAPI.PenIODllGetTPModelName(fwVer, len, i))
            {
                string tmp = fwVer.ToString();
                switch (i)
                {
                    case 0: this.name_con1.Text = tmp; break;
                    case 1: this.name_con2.Text = tmp; break;
                    default: this.name_con3.Text = tmp; break;
                }
            }
            else
            {
                either_none(i);
            }
        }
        /// <summary>
        /// Chooses display fields by panel type. Types 7 and above hide the TPFW row and write the
        /// text to FirmVer. Lower types hide the type label and write to TPFW*Value, but only when
        /// the API reports iType 0.
        /// </summary>
        private void set_FWVer(int i, UInt32 uiType)
        {
            byte iType = 0;
            UInt32 len = 256;
            StringBuilder fwVer;
            string tmp;
            // Info code 1 is the firmware version; iType is an output that the API sets during
            // this call.
            if (1 == TPPenCtrlAPI.PenIODllGetFWVer(1, ref iType, fwVer = new StringBuilder((int)len), len, i))
            {
                tmp = fwVer.ToString();
                switch (i)
                {
                    case 0:
                        {
                            if (uiType >= 7)
                            {
                                this.TPFW1.Opacity = 0;
                                this.FirmVer1.Text = tmp;
                            }
                            else
                            {
                                this.label_t1.Opacity = 0;
                                if (iType == 0) this.TPFW1Value.Text = tmp;
                            }
                        }
                        break;
                    case 1:
                        {
                            if (uiType >= 7)
                            {
                                this.TPFW2.Opacity = 0;
                                this.FirmVer2.Text = tmp;
                            }
                            else
                            {
                                this.label_t2.Opacity = 0;
                                if (iType == 0) this.TPFW2Value.Text = tmp;
                            }
                        }
                        break;
                    default:
                        {
                            if (uiType >= 7)
                            {
                                this.TPFW3.Opacity = 0;
                                this.FirmVer3.Text = tmp;
                            }
                            else
                            {
                                this.label_t3.Opacity = 0;
                                if (iType == 0) this.TPFW3Value.Text = tmp;
                            }
                        }
                        break;
                }
            }
            else
            {
                // On a failed query the same element that a success would have hidden is hidden,
                // so the layout matches either way.
                if (uiType >= 7)
                {
                    switch (i)
                    {
                        case 0: this.TPFW1.Opacity = 0; break;
                        case 1: this.TPFW2.Opacity = 0; break;
                        default: this.TPFW3.Opacity = 0; break;
                    }
                }
                else
                {
                    switch (i)
                    {
                        case 0: this.label_t1.Opacity = 0; break;
                        case 1: this.label_t2.Opacity = 0; break;
                        default: this.label_t3.Opacity = 0; break;
                    }
                }
            }

            // Only type exactly 7 gets the extra long version from info code 6; types above 7 skip
            // it.
            if (0x07 == uiType)
            {
                if (1 == TPPenCtrlAPI.PenIODllGetFWVer(6, ref iType, fwVer = new StringBuilder((int)len), len, i))
                {
                    tmp = fwVer.ToString();
                    // The text must be a whole number, since Int32.Parse throws a FormatException
                    // otherwise; a reply of "1234" is shown as "(001234)".
                    int iVer = Int32.Parse(tmp);
                    tmp = "(" + iVer.ToString("000000") + ")";
                    switch (i)
                    {
                        case 0: this.LongVer1.Text = tmp; break;
                        case 1: this.LongVer2.Text = tmp; break;
                        default: this.LongVer3.Text = tmp; break;
                    }
                }
            }
        }
        /// <summary>
        /// Type 7 panels hide the controller row. For other types, info code 2 fills it when iType
        /// is 0, and a failed query leaves the row as it was.
        /// </summary>
        private void set_TPCON(int i, UInt32 uiType)
        {
            byte iType = 0;
            UInt32 len = 256;
            if (uiType == 0x07)
            {
                switch (i)
                {
                    case 0:
                        {
                            this.TPCON1.Opacity = 0; break;
                        }
                    case 1:
                        {
                            this.TPCON2.Opacity = 0; break;
                        }
                    default:
                        {
                            this.TPCON3.Opacity = 0; break;
                        }
                }
            }
            else
            {
                StringBuilder fwVer;
                string tmp;
                if (1 == TPPenCtrlAPI.PenIODllGetFWVer(2, ref iType, fwVer = new StringBuilder((int)len), len, i))
                {
                    tmp = fwVer.ToString();
                    switch (i)
                    {
                        case 0: { if (iType == 0) this.TPCON1Value.Text = tmp; } break;
                        case 1: { if (iType == 0) this.TPCON2Value.Text = tmp; } break;
                        default: { if (iType == 0) this.TPCON3Value.Text = tmp; } break;
                    }
                }
            }
        }
        /// <summary>
        /// Only type 3 panels show LED (info code 3) and sensor (info code 4) values; every other
        /// type hides both rows.
        /// </summary>
        private void set_TPLEDTPSEN(int i, UInt32 uiType)
        {
            byte iType = 0;
            UInt32 len = 256;
            if (0x03 == uiType)
            {
                StringBuilder fwVer;
                string tmp;
                if (1 == TPPenCtrlAPI.PenIODllGetFWVer(3, ref iType, fwVer = new StringBuilder((int)len), len, i))
                {
                    tmp = fwVer.ToString();
                    switch (i)
                    {
                        case 0: { if (iType == 0) this.TPLED1Value.Text = tmp; } break;
                        case 1: { if (iType == 0) this.TPLED2Value.Text = tmp; } break;
                        default: { if (iType == 0) this.TPLED3Value.Text = tmp; } break;
                    }
                }
                if (1 == TPPenCtrlAPI.PenIODllGetFWVer(4, ref iType, fwVer = new StringBuilder((int)len), len, i))
                {
                    tmp = fwVer.ToString();
                    switch (i)
                    {
                        case 0: { if (iType == 0) this.TPSEN1Value.Text = tmp; } break;
                        case 1: { if (iType == 0) this.TPSEN2Value.Text = tmp; } break;
                        default: { if (iType == 0) this.TPSEN3Value.Text = tmp; } break;
                    }
                }
            }
            else
            {
                switch (i)
                {
                    case 0: { this.TPLED1.Opacity = 0; this.TPSEN1.Opacity = 0; } break;
                    case 1: { this.TPLED2.Opacity = 0; this.TPSEN2.Opacity = 0; } break;
                    default: { this.TPLED3.Opacity = 0; this.TPSEN3.Opacity = 0; } break;
                }
            }
        }

        string verFormat(Byte[] ver)
        {
            byte[] data = new byte[7];
            data[0] = ver[0];
            data[1] = (byte)'.';
            data[2] = ver[1];
            data[3] = (byte)'.';
            data[4] = ver[2];
            data[5] = (byte)'.';
            data[6] = ver[3];
            return System.Text.Encoding.ASCII.GetString(data);
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UInt32 iModel = 0, iCount = 0;
            UInt32[] type = { 0, 0, 0 };
            // The API fills iModel with the panel count and type with up to three panel types; any
            // failure, here or when opening the port, blanks all three slots.
            if (1 != TPPenCtrlAPI.PenIODllCheckTouchPanel(ref iModel, type, 3))
            {
                all_none();
            }
            else if (1 != TPPenCtrlAPI.PenIODllTPFirmOpenPort())
            {
                all_none();
            }
            else
            {
                iCount = iModel;

                // Each panel is filled in a fixed order: name first, then firmware, then
                // controller, then LED and sensor rows, each looked up by its type from the same
                // array.
                for (int i = 0; i < iCount; ++i)
                {
                    name_set(i);
                    set_FWVer(i, type[i]);
                    set_TPCON(i, type[i]);
                    set_TPLEDTPSEN(i, type[i]);
                }
                // Blanks the slots above the reported count, for example slot 3 when two panels
                // are present.
                for (int i = (int)iCount; i < 3; ++i)
                {
                    either_none(i);
                }
                // The port is closed only on this path, because it was opened only here.
                TPPenCtrlAPI.PenIODllTPFirmClosePort();
            }

            byte[] bNXPFwVer = new byte[4];
            byte[] bRFFwVer = new byte[4];
            // Both buffers start zeroed, and each field stays unchanged if its query does not
            // return 1.
            Array.Clear(bNXPFwVer, 0, 4);
            Array.Clear(bRFFwVer, 0, 4);
            if (1 == TPPenCtrlAPI.PenIODllGETFIRMINFO(0, 0, 0x2, bNXPFwVer, 4)) // RF firm Ver
            {
                this.dgVernRFVal.Text = verFormat(bNXPFwVer);
            }
            if (1 == TPPenCtrlAPI.PenIODllGETFIRMINFO(0, 0, 0x3, bRFFwVer, 4)) // NXP firm Ver
            {
                this.dgVerNXPVal.Text = verFormat(bRFFwVer);
            }

            var Ver = Assembly.GetExecutingAssembly();
            // For the Russian UI culture the version value is moved right by 50 units divided by
            // App.MyPer, before the version text is set.
            if (Thread.CurrentThread.CurrentUICulture.ToString().Equals("ru"))
            {
                Thickness temp =
                new Thickness((this.utVerValue.Margin.Left + (50 / App.MyPer)), this.utVerValue.Margin.Top, this.utVerValue.Margin.Right, this.utVerValue.Margin.Bottom);
                this.utVerValue.Margin = temp;
            }
            this.utVerValue.Content = Ver.GetName().Version;
        }

        /// <summary>
        /// Swallows Alt+F4 so the dialog cannot be closed that way, leaving the OK button as the
        /// way out.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.System) && (e.SystemKey == Key.F4))
                e.Handled = true;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }
    }
}
