/*
 * A dialog for editing four integer settings of one numbered pen. The caller fills the public
 * fields before showing it. Window_Loaded copies them into the four sliders, and OK writes the
 * slider values back before closing. Cancel closes without writing, so the fields keep what the
 * caller set. Every slider change is snapped down to a whole step of that slider's SmallChange.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TPPenUT
{
    public partial class PtDetails : Window
    {
        /// <summary>
        /// Input and output of the dialog: only okBtn_Click writes new values here, so after Cancel
        /// the caller still reads its own values.
        /// </summary>
        public int MyNumber;
        public int speed;
        public int threshold;
        public int starttime;
        public int centering;

        public PtDetails()
        {
            InitializeComponent();
            DPIUtil.AdjustForDPI(this);

            //高のみ倍率で、
            //slider、ithkness、margin、fontsize
            if (App.MyPer != 1)
            {
                // Each side is divided by App.MyPer, so a 2-unit border with MyPer 2 becomes 1.
                Thickness myThickness = new Thickness(BorderThickness.Left / App.MyPer, BorderThickness.Top / App.MyPer, BorderThickness.Right / App.MyPer, BorderThickness.Bottom / App.MyPer);
                BorderThickness = myThickness;

                // Larger factors are checked first: 4 picks the 200 style and 3 picks the 150
                // style. At 2 or below, the XAML styles stay.
                if (App.MyPer > 3)
                {
                    slider1.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                    slider2.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                    slider3.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                    slider4.Style = (Style)Application.Current.Resources["CustomSliderStyle200"];
                }
                else if (App.MyPer > 2)
                {
                    slider1.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                    slider2.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                    slider3.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                    slider4.Style = (Style)Application.Current.Resources["CustomSliderStyle150"];
                }
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            slider1.Value = speed;
            slider2.Value = threshold;
            slider3.Value = starttime;
            slider4.Value = centering;
            PenLabel.Content = Properties.Resources.MainB_Pen + MyNumber;

            // This runs at Load, after layout, so RenderSize holds the label's real width. Each
            // line starts 20 units past its label's right edge.
            TitleLineDetail.X1 = TitleLabel.Margin.Left + TitleLabel.RenderSize.Width + 20;
            OtherLineDetail.X1 = TagOtherDetail.Margin.Left + TagOtherDetail.RenderSize.Width + 20;
        }

        private void okBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            speed = (int)slider1.Value;
            threshold = (int)slider2.Value;
            starttime = (int)slider3.Value;
            centering = (int)slider4.Value;

            Close();
        }

        private void cancelBtn_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            Close();
        }

        //ウィンドウドラッグ
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void slider_changed(object sender, RoutedPropertyChangedEventArgs<Double> e)
        {
            Slider sdr = (Slider)sender;
            // With SmallChange 5, a value of 23.7 floors to 23, then loses 23 % 5 = 3 to give 20.
            // Setting Value raises this handler again, but 20 is already snapped, so it stops.
            sdr.Value = Math.Floor(sdr.Value);
            sdr.Value = sdr.Value - sdr.Value % sdr.SmallChange;
        }

        private void RestorePDetail_Click(object sender, RoutedEventArgs e)
        {
            App.ButtonClickDelay();
            // These values pass through slider_changed, and the fields change only if OK is
            // clicked.
            slider1.Value = 20;
            slider2.Value = 0;
            slider3.Value = 150;
            slider4.Value = 5000;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        //alt＋f4とか止める
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F4 arrives as Key.System with SystemKey F4. Marking it handled keeps it from
            // closing the window.
            if (e.Key == Key.System && e.SystemKey == Key.F4) e.Handled = true;
        }

    }
}
