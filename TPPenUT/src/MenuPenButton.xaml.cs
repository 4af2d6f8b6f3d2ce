/*
 * Pen entry in the menu: re-raises its inner button's click as its own bubbling Click event,
 * separate from MenuButton's. Menu reads the sender's DataContext to find the pen slot.
 */
using System.Windows;
using System.Windows.Controls;

namespace TPPenUT
{
    /// <summary>
    /// MenuPenButton.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuPenButton : System.Windows.Controls.UserControl
    {

        public static readonly RoutedEvent ClickEvent =
        EventManager.RegisterRoutedEvent("Click",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MenuPenButton));

        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        public MenuPenButton()
        {
            InitializeComponent();
        }
        
        private void uc_btn_Click(object sender, RoutedEventArgs e)
        {
            RoutedEventArgs args
                = new RoutedEventArgs(MenuPenButton.ClickEvent);
            this.RaiseEvent(args);
        }

    }
}
