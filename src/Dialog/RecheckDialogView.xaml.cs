/*
 * Code-behind for a recheck dialog whose Cancel button hides the control without closing a window
 * or returning a result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Camera_Control.View.Dialog
{
    /// <summary>
    /// Interaction logic for RecheckDialogView.xaml
    /// </summary>
    public partial class RecheckDialogView : UserControl
    {
        public RecheckDialogView()
        {
            InitializeComponent();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

    }
}
