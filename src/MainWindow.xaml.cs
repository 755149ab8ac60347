/*
 * Main window that acts as the modal view for a SheeetsModel. On Loaded it subscribes to the
 * model's ContinueExec and Closing events and creates a lease helper; on Closed it drops the
 * helper and unsubscribes. ContinueExecution stays false unless the model raises ContinueExec, and
 * the model's Closing event closes the window.
 */
using Brimeto.AuthAPI;
using Brimeto.AuthAPI.View;
using MaterialDesignExtensions.Controls;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Brimeto.Ribbon.Sheeets {
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : MaterialWindow, ICMLView<SheeetsModel> {
        LeaseManagerGUIHelper LeaseManagerGUIHelper;
        public bool ContinueExecution { get; set; } = false;

        public MainWindow() {
            NORRALINResources.InitialiseResources(Resources);
            InitializeComponent();
        }

        public SheeetsModel Model { get; set; }
        public bool IsModal => true;

        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // Model must be set before the window loads; a null Model throws here.
            Model.ContinueExec += Model_ContinueExec;
            Model.Closing += Model_Closing;

            LeaseManagerGUIHelper = new LeaseManagerGUIHelper(Model.AppInfo, this);
        }

        private void Model_ContinueExec(object sender, EventArgs e) {
            ContinueExecution = true;
        }

        private void Model_Closing(object sender, EventArgs e) {
            this.Close();
        }

        private void Window_Closed(object sender, EventArgs e) {
            // Unsubscribing stops the model, which may outlive the window, from holding it and
            // calling into it.
            LeaseManagerGUIHelper = null;
            Model.ContinueExec -= Model_ContinueExec;
            Model.Closing -= Model_Closing;

        }
        public void ExecuteOnClick() {

        }

        public bool IsClosed { get; set; }

        void ICMLView<SheeetsModel>.Show() => Show();
        bool? ICMLView<SheeetsModel>.ShowDialog() => ShowDialog();
        System.Windows.WindowState ICMLView<SheeetsModel>.WindowState { get => WindowState; set => WindowState = value; }

        object ICMLView<SheeetsModel>.DataContext { get => DataContext; set => DataContext = value; }

    }
}
