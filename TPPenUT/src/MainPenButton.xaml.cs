using System.Windows;
using System.Windows.Controls;

namespace TPPenUT {
    /// <summary>
    /// MainPenButton control class.
    /// </summary>
    public partial class MainPenButton : UserControl {
        /// <summary>
        /// Bubbling Click, so handlers on this control or on any ancestor receive it.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(MainPenButton));
        public int MyNumber = 0;

        /// <summary>
        /// Wrapper that lets XAML and code attach Click like an ordinary event.
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public MainPenButton() {
            this.InitializeComponent();
        }

        // Responsible for raising a routed event which can be caught by container UserControl (in this case, from parent of this control)
        void uc_btn_Click(object sender, RoutedEventArgs e) {
            // Invoke an instance of RoutedEventArgs whose RoutedEvent property is set the "Click"
            // RoutedEventArgs e contains the first sender object whose value is button
            RoutedEventArgs args = new RoutedEventArgs(ClickEvent);
            // invoke raise, since this object contains a routed event
            this.RaiseEvent(args);
        }
    }
}
