using System.Windows;

namespace Brimeto.AuthAPI
{
    /// <summary>
    /// The window a command shows over its model.
    /// </summary>
    public interface ICMLView<TModel>
    {
        TModel Model { get; set; }
        object DataContext { get; set; }
        bool ContinueExecution { get; set; }
        bool IsModal { get; }
        bool IsClosed { get; set; }
        WindowState WindowState { get; set; }
        void Show();
        bool? ShowDialog();
        void ExecuteOnClick();
    }
}
