/*
 * Code-behind for a user control that only loads its markup through InitializeComponent and holds
 * no state or handlers of its own.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Syrovio.iTuner.ProductionUI.Views
{
    /// <summary>
    /// Interaction logic for RecentelySelectedFiles.xaml
    /// </summary>
    public partial class RecentelySelectedFiles : UserControl
    {
        #region Constructor
        public RecentelySelectedFiles()
        {
            InitializeComponent();
        }
        #endregion
    }
}
