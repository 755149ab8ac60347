/*
 * Dialog that shows a DataChecker's findings and lets the user continue or stop. OK closes only
 * when the file at the model's TempPath is not locked; otherwise it shows a reminder to close the
 * CSV. Every other way of closing clears the checker's KeepChecking flag.
 */
using Brimeto.AuthAPI.View;
using Brimeto.Ribbon.Utils;
using MaterialDesignExtensions.Controls;
using Newtonsoft.Json;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for SheetNamingInfoBox.xaml
    /// </summary>
    public partial class SheetNamingInfoBox : MaterialWindow {
        readonly SheeetsModel Model;
        private bool OkClicked = false;
        public SheetNamingInfoBox(DataChecker dataChecker, SheeetsModel model) {
            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
            DataContext = dataChecker;
            Model = model;
        }
        private void Ok_Button_Click(object sender, RoutedEventArgs e) {
            // The file is rechecked on every click, so the user can close it elsewhere and press
            // OK again.
            bool isLocked = Utils.Utils.IsFileLocked(new FileInfo(Model.TempPath));
            if (isLocked) {
                CloseCsvReminder.Visibility = Visibility.Visible;
            } else {
                OkClicked = true;
                CloseCsvReminder.Visibility = Visibility.Collapsed;
                this.Close();
            }
        }
        private void Cancel_Button_Click(object sender, RoutedEventArgs e) {
            ((DataChecker)DataContext).KeepChecking = false;
            this.Close();
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // The flag is consumed here; any other close counts as stopping.
            if (OkClicked)
                OkClicked = false;
            else
                ((DataChecker)DataContext).KeepChecking = false;
        }
    }
}
