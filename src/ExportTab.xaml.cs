/*
 * Code-behind for the export tab; it loads the shared resources into its dictionary before
 * building the markup-defined content.
 */
using Brimeto.AuthAPI.View;
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for ExportTab.xaml
    /// </summary>
    public partial class ExportTab : UserControl {
        public ExportTab() {

            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
        }
    }
}
