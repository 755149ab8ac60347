// Stand-in for MaterialDesignExtensions, which the registry does not serve: its styled window, here a plain
// WPF window.
using System.Windows;

namespace MaterialDesignExtensions.Controls
{
    public class MaterialWindow : Window
    {
    }
}
