/*
 * User control that re-raises its inner button's click as its own bubbling routed Click event.
 * Containers can therefore handle PenSwButton.Click, with this control as the source. The event is
 * registered once, statically, under the name Click.
 */
using System.Windows;
using System.Windows.Controls;


namespace TPPenUT
{
    /// <summary>
    /// PenSwButton.xaml の相互作用ロジック
    /// </summary>
    public partial class PenSwButton : UserControl
    {
        public int MyNumber = 0;

        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PenSwButton));

        public event RoutedEventHandler Click
        {
            add
            {
                AddHandler(ClickEvent, value);
            }
            remove
            {
                RemoveHandler(ClickEvent, value);
            }
        }

        private void uc_btn_Click(object sender, RoutedEventArgs e)
        {
            // A new args object is raised rather than forwarding the inner event, so handlers see
            // this control as the source.
            RoutedEventArgs eventArgs = new RoutedEventArgs(PenSwButton.ClickEvent);
            RaiseEvent(eventArgs);
        }

        public PenSwButton()
        {
            InitializeComponent();
        }
    }
}
