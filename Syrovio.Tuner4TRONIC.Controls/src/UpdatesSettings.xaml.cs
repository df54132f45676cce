using System.IO.Compression;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Microsoft.Win32;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.VM;

namespace Syrovio.Tuner4TRONIC.Controls
{
    /// <summary>
    /// Interaction logic for UpdatesSettings.xaml
    /// </summary>
    public partial class UpdatesSettings : UserControl
    {
        /// <summary>
        /// Builds the online services settings from the markup; its DataContext is a
        /// CloudOperationsViewModel.
        /// </summary>
        public UpdatesSettings()
        {
            InitializeComponent();
        }
    }
}
