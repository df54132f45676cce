/*
 * Wraps a Win32 file dialog in an invisible WPF control so that XAML bindings can configure it,
 * open it and react to its result. Each configuration dependency property has a change callback
 * that copies the new value by reflection onto the same-named property of the Win32 dialog
 * supplied by a subclass. The dialog opens through ShowDialogCommand or when IsOpen becomes true.
 * A confirmed choice runs the Ok command from the dialog's FileOk event, and a false result from
 * ShowDialog runs the Cancel command. FileNames, SafeFileName and SafeFileNames read the Win32
 * dialog directly, so bindings get no change notification for them.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Syrovio.Tools.Mvvm;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Controls;

namespace Syrovio.Wpf.Dialogs
{
     [DesignTimeVisible(false)]
     public abstract class FileDialog : Control
     {

          public FileDialog()
          {
               // The control exists only to carry bindings and commands, so collapsing it keeps it
               // out of layout.
               Visibility = Visibility.Collapsed;
               // The abstract Dialog getter is called here, before the derived constructor body
               // runs, so it must not depend on state that body sets. It must also keep returning
               // this same instance, or FileOk events would be lost.
               Dialog.FileOk += Dialog_FileOk;
          }

          /// <summary>
          /// The registered name is also the Win32 property name that RaisePropertyChanged looks
          /// up. The callback fires only on a change, so a default value is never pushed to the
          /// Win32 dialog unless the property is set.
          /// </summary>
          public static readonly DependencyProperty FilterProperty =
               DependencyProperty.Register("Filter", typeof(string), typeof(FileDialog), new UIPropertyMetadata(String.Empty, RaisePropertyChanged));

          public string Filter
          {
               get { return (string)GetValue(FilterProperty); }
               set { SetValue(FilterProperty, value); }
          }

          public static readonly DependencyProperty FileNameProperty =
               DependencyProperty.Register("FileName", typeof (string), typeof (FileDialog), new UIPropertyMetadata(String.Empty, RaisePropertyChanged));

          public string FileName
          {
               get { return (string)GetValue(FileNameProperty); }
               set { SetValue(FileNameProperty, value); }
          }

          public static readonly DependencyProperty TitleProperty =
               DependencyProperty.Register("Title", typeof (string), typeof (FileDialog), new UIPropertyMetadata("Select a file", RaisePropertyChanged));

          public string Title
          {
               get { return (string)GetValue(TitleProperty); }
               set { SetValue(TitleProperty, value); }
          }

          public static readonly DependencyProperty AddExtensionProperty =
               DependencyProperty.Register("AddExtension", typeof (bool), typeof (FileDialog), new UIPropertyMetadata(true, RaisePropertyChanged));

          public bool AddExtension
          {
               get { return (bool)GetValue(AddExtensionProperty); }
               set { SetValue(AddExtensionProperty, value); }
          }

          public static readonly DependencyProperty CheckFileExistsProperty =
               DependencyProperty.Register("CheckFileExists", typeof(bool), typeof(FileDialog), new UIPropertyMetadata(false, RaisePropertyChanged));

          public bool CheckFileExists
          {
               get { return (bool)GetValue(CheckFileExistsProperty); }
               set { SetValue(CheckFileExistsProperty, value); }
          }

          public static readonly DependencyProperty CheckPathExistsProperty =
               DependencyProperty.Register("CheckPathExists", typeof (bool), typeof (FileDialog), new UIPropertyMetadata(true, RaisePropertyChanged));

          public bool CheckPathExists
          {
               get { return (bool)GetValue(CheckPathExistsProperty); }
               set { SetValue(CheckPathExistsProperty, value); }
          }

          public static readonly DependencyProperty DefaultExtProperty =
               DependencyProperty.Register("DefaultExt", typeof(string), typeof(FileDialog), new UIPropertyMetadata(String.Empty, RaisePropertyChanged));

          public string DefaultExt
          {
               get { return (string)GetValue(DefaultExtProperty); }
               set { SetValue(DefaultExtProperty, value); }
          }

          public static readonly DependencyProperty DereferenceLinksProperty =
               DependencyProperty.Register("DereferenceLinks", typeof (bool), typeof (FileDialog), new UIPropertyMetadata(false, RaisePropertyChanged));

          public bool DereferenceLinks
          {
               get { return (bool)GetValue(DereferenceLinksProperty); }
               set { SetValue(DereferenceLinksProperty, value); }
          }

          /// <summary>
          /// This property is read live from the Win32 dialog, so it holds the selection from the
          /// most recent ShowDialog.
          /// </summary>
          public string[] FileNames
          {
               get { return Dialog.FileNames; }
          }

          public static readonly DependencyProperty FilterIndexProperty =
               DependencyProperty.Register("FilterIndex", typeof (int), typeof (FileDialog), new UIPropertyMetadata(1, RaisePropertyChanged));

          public int FilterIndex
          {
               get { return (int)GetValue(FilterIndexProperty); }
               set { SetValue(FilterIndexProperty, value); }
          }

          public static readonly DependencyProperty InitialDirectoryProperty =
               DependencyProperty.Register("InitialDirectory", typeof(string), typeof(FileDialog), new UIPropertyMetadata(String.Empty, RaisePropertyChanged));

          public string InitialDirectory
          {
               get { return (string)GetValue(InitialDirectoryProperty); }
               set { SetValue(InitialDirectoryProperty, value); }
          }

          public string SafeFileName
          {
               get { return Dialog.SafeFileName; }
          }

          public string[] SafeFileNames
          {
               get { return Dialog.SafeFileNames; }
          }

          public static readonly DependencyProperty ValidateNamesProperty =
               DependencyProperty.Register("ValidateNames", typeof (bool), typeof (FileDialog), new UIPropertyMetadata(false, RaisePropertyChanged));

          public bool ValidateNames
          {
               get { return (bool)GetValue(ValidateNamesProperty); }
               set { SetValue(ValidateNamesProperty, value); }
          }

          /// <summary>
          /// Ok and Cancel have no change callback, so they are never mirrored onto the Win32
          /// dialog.
          /// </summary>
          public static readonly DependencyProperty OkCommandProperty =
               DependencyProperty.Register("Ok", typeof(ICommand), typeof(FileDialog));

          public ICommand Ok
          {
               get { return (ICommand)GetValue(OkCommandProperty); }
               set { SetValue(OkCommandProperty, value); }
          }

          public static readonly DependencyProperty CancelCommandProperty =
               DependencyProperty.Register("Cancel", typeof(ICommand), typeof(FileDialog));

          public ICommand Cancel
          {
               get { return (ICommand)GetValue(CancelCommandProperty); }
               set { SetValue(CancelCommandProperty, value); }
          }

          public static readonly DependencyProperty ShowDialogCommandProperty =
               DependencyProperty.Register("ShowDialogCommand", typeof (ICommand), typeof (FileDialog));

          /// <summary>
          /// The command is created on the first read and stored in the dependency property, so
          /// every later read returns that same RelayCommand.
          /// </summary>
          public ICommand ShowDialogCommand
          {
               get
               {
                    if (((ICommand)GetValue(ShowDialogCommandProperty)) == null)
                    {
                         SetValue(ShowDialogCommandProperty, new RelayCommand(p => ShowDialog()));
                    }
                    return ((ICommand)GetValue(ShowDialogCommandProperty));
               }
          }

          /// <summary>
          /// Only a change to true opens the dialog. Nothing here resets IsOpen afterwards, so it
          /// must return to false before another true opens it again.
          /// </summary>
          public static readonly DependencyProperty IsOpenProperty =
               DependencyProperty.Register("IsOpen", typeof(bool), typeof(FileDialog), new UIPropertyMetadata(false, IsOpenChanged));

          public bool IsOpen
          {
               get { return (bool)GetValue(IsOpenProperty); }
               set { SetValue(IsOpenProperty, value); }
          }

          /// <summary>
          /// Resolves the Win32 property by the dependency property's name and copies the value if
          /// that property has a setter. For example, setting Filter to "Text|*.txt" assigns
          /// Dialog.Filter the same string.
          /// </summary>
          protected static void RaisePropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
          {
               FileDialog dia = obj as FileDialog;

               var prop = dia.Dialog.GetType().GetProperty(args.Property.Name);
               if (prop.CanWrite)
               {
                    prop.SetValue(dia.Dialog, args.NewValue, null);
               }
          }

          protected static void IsOpenChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
          {
               FileDialog dia = obj as FileDialog;
               if ((bool)e.NewValue)
               {
                    dia.ShowDialog();
               }
          }

          /// <summary>
          /// Supplied by a subclass, for example as an open or save dialog. All mirrored values,
          /// the FileOk handler and the result properties target whatever instance this returns.
          /// </summary>
          protected abstract Microsoft.Win32.FileDialog Dialog { get; }

          protected virtual void ExecuteFileOkCommand()
          {
               if (Ok != null)
               {
                    // Dialog.FileName is the first selected path. With multiple selection, the
                    // rest are available only through FileNames.
                    Ok.Execute(Dialog.FileName);
               }
          }

          protected virtual void ExecuteFileCancelCommand()
          {
               if (Cancel != null)
               {
                    Cancel.Execute(null);
               }
          }

          /// <summary>
          /// FileOk is raised while the dialog is still open, before ShowDialog returns. Because
          /// e.Cancel is left alone, the dialog then closes normally.
          /// </summary>
          private void Dialog_FileOk(object sender, CancelEventArgs e)
          {
               ExecuteFileOkCommand();
          }

          private bool? ShowDialog()
          {
               // Blocks modally until the user closes the dialog.
               bool? res = Dialog.ShowDialog();

               // Cancel runs only on an explicit false. A true result was already handled through
               // FileOk, and a null result runs neither command.
               if (res.HasValue && !res.Value)
               {
                    ExecuteFileCancelCommand();
               }
               return res;
          }

     }
}
