/*
 * Shows one MySheet; the overloaded constructor runs the markup setup first, then binds the given
 * sheet as its data context.
 */
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for SheetView.xaml
    /// </summary>
    public partial class SheetView : UserControl {
        public SheetView() {
            InitializeComponent();
        }

        public SheetView(MySheet sheet) : this() {
            DataContext = sheet;
        }
    }
}
