/*
 * Wraps an inner button and re-raises its click as this control's own bubbling Click routed event.
 * Menu subscribes to Click for its New and Panel buttons and greys the control's TextLabel when
 * disabling it.
 */
using System.Windows;
using System.Windows.Controls;

namespace TPPenUT
{
    /// <summary>
    /// MenuButton.xaml の相互作用ロジック
    /// </summary>
    public partial class MenuButton : System.Windows.Controls.UserControl
    {

        public static readonly RoutedEvent ClickEvent =
        EventManager.RegisterRoutedEvent("Click",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MenuButton));

        public event RoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        public MenuButton()
        {
            InitializeComponent();
        }

        private void uc_btn_Click(object sender, RoutedEventArgs e)
        {
            // The new args name only ClickEvent; RaiseEvent sets this control as the source, so
            // handlers see the control rather than the inner button.
            RoutedEventArgs args
                = new RoutedEventArgs(MenuButton.ClickEvent);
            this.RaiseEvent(args);
        }

    }
}
