/*
 * Title with a line beside it whose start follows the title's width; Menu sets the title and the
 * texts and handlers of btn1 and btn2.
 */
using System.Windows;
using System.Windows.Controls;

namespace TPPenUT
{
    /// <summary>
    /// MenuTitleBtn.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuTitleBtn : System.Windows.Controls.UserControl
    {
        public MenuTitleBtn()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Example: a title with left margin 10 and width 80 starts the line at 110.
        /// </summary>
        private void title_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // メニューボタンのタイトルの長さが変更されたらラインの幅も調整
            menuLine3.X1 = title.Margin.Left + title.RenderSize.Width + 20;
        }

    }
    
}
