/*
 * A window whose click handlers record the user's choice in two flags and then close it: the
 * Update Now handler sets UpdateNow and the Download handler sets Download. A caller reads these
 * flags once the window has closed.
 */
using System;
using System.Windows;

namespace wyDay.Controls
{
    public partial class UpdateInfoWindow : Window, IDisposable
    {
        public bool UpdateNow { get; set; }

        public bool Download { get; set; }

        public UpdateInfoWindow()
        {
            InitializeComponent();
        }

        public void Initialize(string title, string updateInfo, string updateInfoDetail, string description, string details)
        {
            // Clears UpdateNow before showing, so it reads true only after the Update Now handler
            // runs.
            UpdateNow = false;
        }

        public void Dispose()
        {
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void btnUpdateNow_Click(object sender, RoutedEventArgs e)
        {
            UpdateNow = true;
            Close();
        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            Download = true;
            Close();
        }
    }
}
