/*
 * Code-behind for a tab with digit-only text entry; shared resources load before
 * InitializeComponent so the markup can use them.
 */
using Brimeto.AuthAPI.View;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for DuplicateTab.xaml
    /// </summary>
    public partial class DuplicateTab : UserControl {
        public DuplicateTab() {

            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("^[0-9]+$"); //regex that matches allowed text
            // Marking non-digit input handled discards it; pasted text does not raise this event.
            e.Handled = !regex.IsMatch(e.Text);
        }
    }
}
