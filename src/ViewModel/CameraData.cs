using System.Windows;
using System.Windows.Media;
using AForge.Video.DirectShow;

namespace Camera_Control.ViewModel
{
    /// <summary>
    /// The open camera, shared by the views. IndexView fills it before the views are built; with
    /// no camera every member stays null.
    /// </summary>
    public static class CameraData
    {
        public static VideoCaptureDevice videoSource;
        // USB vendor and product id, lowercase four-digit hex such as "342e".
        public static string vid;
        public static string pid;
        // Stored as Profile.Device; profiles are filtered by it.
        public static string currentDevice;

        /// <summary>
        /// The nearest visual ancestor of type T, or null.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
            {
                parent = VisualTreeHelper.GetParent(parent);
            }
            return parent as T;
        }
    }
}
