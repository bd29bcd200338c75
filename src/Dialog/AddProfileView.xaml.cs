/*
 * Code-behind for the add-profile dialog, whose Cancel button hides the control and clears the
 * typed name.
 */
using System.Windows;
using System.Windows.Controls;

namespace Camera_Control.View.Dialog
{
    /// <summary>
    /// Interaction logic for AddProfileView.xaml
    /// </summary>
    public partial class AddProfileView : UserControl
    {
        public AddProfileView()
        {
            InitializeComponent();

        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            // Clearing the name means the dialog opens empty the next time it is shown.
            nameText.Text = "";
        }

    }
}
