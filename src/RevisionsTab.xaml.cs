/*
 * Code-behind for the revisions tab; it loads the shared resources into its dictionary before
 * building the markup-defined content.
 */
using Brimeto.AuthAPI.View;
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for RevisionsTab.xaml
    /// </summary>
    public partial class RevisionsTab : UserControl {
        public RevisionsTab() {

            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
        }
    }
}
