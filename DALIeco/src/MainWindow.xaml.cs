using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Microsoft.Win32;
using Syrovio.Dalieco.Backend.ViewModel;

namespace DALIeco
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the pages of the main view model, the file dialogs of
    /// its open and save as commands, and the host of its dialogs.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The windows of the dialogs shown, by their view model.
        /// </summary>
        private readonly Dictionary<DialogVM, DialogWindow> dialogs = new Dictionary<DialogVM, DialogWindow>();

        private readonly MainWindowVM viewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindow"/> class.
        /// </summary>
        /// <param name="viewModel">the main view model; its worker threads reach the UI through
        /// this window's dispatcher</param>
        public MainWindow(MainWindowVM viewModel)
        {
            this.InitializeComponent();
            this.viewModel = viewModel;
            this.viewModel.Dispatch = action => this.Dispatcher.Invoke(action);
            this.viewModel.PropertyChanged += this.OnViewModelPropertyChanged;
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Watches each dialog view model that the main view model is given.
        /// </summary>
        private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DialogVM dialog = null;
            switch (e.PropertyName)
            {
                case "MessageBoxVM": dialog = this.viewModel.MessageBoxVM; break;
                case "ConfirmBoxVM": dialog = this.viewModel.ConfirmBoxVM; break;
                case "DownloadVM": dialog = this.viewModel.DownloadVM; break;
                case "DownloadedVM": dialog = this.viewModel.DownloadedVM; break;
                case "UploadVM": dialog = this.viewModel.UploadVM; break;
                case "ResetRemoteControlVM": dialog = this.viewModel.ResetRemoteControlVM; break;
                case "AboutVM": dialog = this.viewModel.AboutVM; break;
            }

            if (dialog != null)
            {
                // A dialog may already be open when it is given (object initializer).
                dialog.PropertyChanged -= this.OnDialogPropertyChanged;
                dialog.PropertyChanged += this.OnDialogPropertyChanged;
                this.OnDialogPropertyChanged(dialog, new PropertyChangedEventArgs("IsOpen"));
            }
        }

        /// <summary>
        /// Shows a dialog when its IsOpen turns true and closes it when it turns false, on the UI
        /// thread. On the UI thread the dialog is modal: IsOpen = true returns when it is closed.
        /// </summary>
        private void OnDialogPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsOpen")
            {
                if (this.Dispatcher.CheckAccess())
                {
                    this.ShowOrClose(sender as DialogVM);
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() => this.ShowOrClose(sender as DialogVM)));
                }
            }
        }

        private void ShowOrClose(DialogVM dialog)
        {
            if (dialog.IsOpen && !this.dialogs.ContainsKey(dialog))
            {
                DialogWindow window = new DialogWindow { Owner = this, DataContext = this.viewModel, Content = dialog };
                this.dialogs.Add(dialog, window);
                window.ShowDialog();
                this.dialogs.Remove(dialog);
            }
            else if (!dialog.IsOpen && this.dialogs.ContainsKey(dialog))
            {
                this.dialogs[dialog].Close();
            }
        }

        /// <summary>
        /// Opens the project file chosen in the open file dialog.
        /// </summary>
        private void OnOpen(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = MainWindowVM.FileFilter, InitialDirectory = this.viewModel.InitialDirectory };
            if (dialog.ShowDialog(this) == true && this.viewModel.OpenConfig.CanExecute(dialog.FileName))
            {
                this.viewModel.OpenConfig.Execute(dialog.FileName);
            }
        }

        /// <summary>
        /// Saves the configuration to the file chosen in the save file dialog.
        /// </summary>
        private void OnSaveAs(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog { Filter = MainWindowVM.FileFilter, InitialDirectory = this.viewModel.InitialDirectory };
            if (dialog.ShowDialog(this) == true && this.viewModel.SaveConfigAs.CanExecute(dialog.FileName))
            {
                this.viewModel.SaveConfigAs.Execute(dialog.FileName);
            }
        }
    }
}
