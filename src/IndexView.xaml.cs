using System.Windows;
using AForge.Video.DirectShow;
using Camera_Control.ViewModel;
using Camera_Control.View.SubView;

namespace Camera_Control.View
{
    /// <summary>
    /// Interaction logic for IndexView.xaml
    /// </summary>
    public partial class IndexView : Window
    {
        public IndexView()
        {
            // The views read CameraData while they are built, so the first camera is opened
            // before InitializeComponent.
            FilterInfoCollection devices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (devices.Count > 0)
            {
                string moniker = devices[0].MonikerString.ToLower();
                CameraData.videoSource = new VideoCaptureDevice(devices[0].MonikerString);
                CameraData.currentDevice = devices[0].Name;
                CameraData.vid = readId(moniker, "vid_");
                CameraData.pid = readId(moniker, "pid_");
            }

            InitializeComponent();

            resetAllConfirm.DialogText.Text = "Do you want to reset all settings to their defaults?";
            resetAllConfirm.buttonOK.Click += new RoutedEventHandler(ResetAll_Click);

            if (CameraData.videoSource == null)
            {
                messageView.DialogText.Text = "No camera was found.";
                messageView.Visibility = Visibility.Visible;
            }
        }

        // The four hex digits after key in a USB moniker, or null when it has none.
        private static string readId(string moniker, string key)
        {
            int i = moniker.IndexOf(key);
            return i < 0 ? null : moniker.Substring(i + key.Length, 4);
        }

        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            advancedSettingView.ResetAll();
            resetAllConfirm.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// The current settings, marked as belonging to the open camera.
        /// </summary>
        public Profile getCurrentSetting()
        {
            Profile p = advancedSettingView.getCurrentSetting();
            p.Device = CameraData.currentDevice;
            return p;
        }

        public void applySetting(Profile p)
        {
            advancedSettingView.applySetting(p);
        }
    }
}
