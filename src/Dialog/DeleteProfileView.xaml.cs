/*
 * Code-behind for the delete-profile dialog. Its Cancel button only hides the control.
 * ProfileSettingView attaches the handler for its delete button.
 */
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Windows.Threading;

namespace Camera_Control.View.Dialog
{
    /// <summary>
    /// Interaction logic for DeleteProfileView.xaml
    /// </summary>
    public partial class DeleteProfileView : UserControl
    {
        public DeleteProfileView()
        {
            InitializeComponent();
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

    }
}
