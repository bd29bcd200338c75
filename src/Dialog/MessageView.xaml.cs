/*
 * Code-behind for a message panel that hides itself when its close button is clicked, instead of
 * closing a window.
 */
using System.Windows;
using System.Windows.Controls;

namespace Camera_Control.View.Dialog
{
    /// <summary>
    /// Interaction logic for MessageView.xaml
    /// </summary>
    public partial class MessageView : UserControl
    {
        public MessageView()
        {
            InitializeComponent();


        }
        private void close_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }
    }
}
