/*
 * Hosts a WPF window of type T as a modal dialog that is opened and closed through the bindable
 * IsOpen property. Setting IsOpen to true builds the window on first use, gives it this control's
 * DataContext and the stored owner, and shows it with ShowDialog. Setting it to false closes the
 * window and drops it, so the next open builds a fresh one. While a window exists, PropertyChanged
 * events from a BaseVM data context go to Dispatch, which runs the command bound to the same-named
 * property of this control.
 */
namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Controls;
    using Common.Helpers;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="ModalDialog{T}" />.
    /// </summary>
    /// <typeparam name="T">Generic parameter defines a window view class.</typeparam>
    [ExcludeFromCodeCoverage]
    public class ModalDialog<T> : Control
         where T : Window, new()
    {
        /// <summary>
        /// Defines the mutex.
        /// </summary>
        private readonly object mutex = new object();

        /// <summary>
        /// Defines the dialog.
        /// </summary>
        private T dialog;

        /// <summary>
        /// Defines the <see cref="IsOpenProperty" />.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register(
                "IsOpen",
                typeof(bool),
                typeof(ModalDialog<T>),
                new PropertyMetadata(
                    false,
                    (o, e) =>
                    {
                        // Any exception while showing or closing ends in the catch block, which
                        // closes and discards the window so the next open starts from a new
                        // instance built by the Dialog getter.
                        try
                        {
                            // WPF calls this callback only when the value actually changes, so
                            // setting IsOpen to true while it is already true shows nothing a
                            // second time; ShowDialog blocks here until the window is closed.
                            if ((bool)e.NewValue)
                            {
                                // The owner is applied only at open time, so changing Owner while
                                // the window is showing does not affect the current window.
                                if ((o as ModalDialog<T>).owner != null)
                                {
                                    (o as ModalDialog<T>).Dialog.Owner = (o as ModalDialog<T>).owner;
                                }

                                (o as ModalDialog<T>).Dialog.ShowDialog();
                            }
                            else
                            {
                                // The mutex serializes closing and clearing the shared dialog
                                // field, the same work the catch block does.
                                lock ((o as ModalDialog<T>).mutex)
                                {
                                    // The check reads the field, not the Dialog property, because
                                    // the property would build a new window only to close it
                                    // again.
                                    if ((o as ModalDialog<T>).dialog != null)
                                    {
                                        (o as ModalDialog<T>).Dialog.Close();
                                        (o as ModalDialog<T>).dialog = null;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Close the existing dialog.
                            lock ((o as ModalDialog<T>).mutex)
                            {
                                // Same guard as the normal close path: an instance that was never
                                // created is not built just to be closed.
                                if ((o as ModalDialog<T>).dialog != null)
                                {
                                    (o as ModalDialog<T>).Dialog.Close();
                                    (o as ModalDialog<T>).dialog = null;
                                }
                            }
                        }
                    }));

        /// <summary>
        /// Defines the <see cref="OwnerProperty" />.
        /// </summary>
        public static readonly DependencyProperty OwnerProperty =
            DependencyProperty.Register(
                "Owner",
                typeof(Window),
                typeof(ModalDialog<T>),
                new PropertyMetadata(
                    null,
                    (o, e) =>
                    {
                        // A null or non-Window value is ignored, so the previously stored owner
                        // stays in effect.
                        if (e.NewValue is Window)
                        {
                            (o as ModalDialog<T>).owner = e.NewValue as Window;
                        }
                    }));

        /// <summary>
        /// Defines the ok command property.
        /// </summary>
        public static readonly DependencyProperty OkCommandProperty =
           DependencyProperty.Register(
               "OK",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the cancel command property.
        /// </summary>
        public static readonly DependencyProperty CancelCommandProperty =
           DependencyProperty.Register(
               "Cancel",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the AbortCommandProperty command property.
        /// </summary>
        public static readonly DependencyProperty AbortCommandProperty =
           DependencyProperty.Register(
               "Abort",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the RetryCommandProperty command property.
        /// </summary>
        public static readonly DependencyProperty RetryCommandProperty =
           DependencyProperty.Register(
               "Retry",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the IgnoreCommandProperty command property.
        /// </summary>
        public static readonly DependencyProperty IgnoreCommandProperty =
           DependencyProperty.Register(
               "Ignore",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the YesCommandProperty command property.
        /// </summary>
        public static readonly DependencyProperty YesCommandProperty =
           DependencyProperty.Register(
               "Yes",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the NoCommandProperty command property.
        /// </summary>
        public static readonly DependencyProperty NoCommandProperty =
           DependencyProperty.Register(
               "No",
               typeof(RelayCommand),
               typeof(ModalDialog<T>));

        /// <summary>
        /// Defines the owner.
        /// </summary>
        private Window owner;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModalDialog{T}"/> class.
        /// </summary>
        public ModalDialog()
        {
            // Keeps an existing window's DataContext equal to this control's DataContext whenever
            // the control's changes.
            this.DataContextChanged += (o, e) =>
            {
                // If no window exists yet there is nothing to update; the Dialog getter copies the
                // DataContext when it creates one.
                if (this.dialog != null)
                {
                    // Unsubscribing from the old view model before replacing it leaves exactly one
                    // Dispatch handler, on the current view model only, so an old view model can
                    // no longer trigger commands.
                    if (this.dialog.DataContext != null && this.dialog.DataContext is BaseVM)
                    {
                        (this.dialog.DataContext as BaseVM).PropertyChanged -= this.Dispatch;
                    }

                    this.dialog.DataContext = this.DataContext;

                    if (this.dialog.DataContext != null && this.dialog.DataContext is BaseVM)
                    {
                        (this.dialog.DataContext as BaseVM).PropertyChanged += this.Dispatch;
                    }
                }
            };
        }

        /// <summary>
        /// Defines the Dialog.
        /// </summary>
        protected T Dialog
        {
            get
            {
                // Lazy creation: the instance is reused across accesses until a close path sets
                // the field back to null.
                if (this.dialog == null)
                {
                    this.dialog = new T();

                    if (this.dialog != null)
                    {
                        // Removes Dispatch from whatever data context the new window set for
                        // itself before that context is replaced.
                        if (this.dialog.DataContext is BaseVM)
                        {
                            (this.dialog.DataContext as BaseVM).PropertyChanged -= this.Dispatch;
                        }

                        // The window takes the control's DataContext, and Dispatch is attached to
                        // it as a BaseVM.
                        this.dialog.DataContext = this.DataContext;
                        (this.dialog.DataContext as BaseVM).PropertyChanged += this.Dispatch;
                    }
                }

                return this.dialog;
            }
        }

        /// <summary>
        /// Gets or sets OK.
        /// </summary>
        public RelayCommand OK
        {
            // These CLR wrappers read and write the dependency properties; Dispatch reads them
            // back through reflection to find the command to run.
            get { return this.GetValue(OkCommandProperty) as RelayCommand; }
            set { this.SetValue(OkCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets Cancel.
        /// </summary>
        public RelayCommand Cancel
        {
            get { return this.GetValue(CancelCommandProperty) as RelayCommand; }
            set { this.SetValue(CancelCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets Abort.
        /// </summary>
        public RelayCommand Abort
        {
            get { return this.GetValue(AbortCommandProperty) as RelayCommand; }
            set { this.SetValue(AbortCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets Retry.
        /// </summary>
        public RelayCommand Retry
        {
            get { return this.GetValue(RetryCommandProperty) as RelayCommand; }
            set { this.SetValue(RetryCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets Ignore.
        /// </summary>
        public RelayCommand Ignore
        {
            get { return this.GetValue(IgnoreCommandProperty) as RelayCommand; }
            set { this.SetValue(IgnoreCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets Yes.
        /// </summary>
        public RelayCommand Yes
        {
            get { return this.GetValue(YesCommandProperty) as RelayCommand; }
            set { this.SetValue(YesCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets No.
        /// </summary>
        public RelayCommand No
        {
            get { return this.GetValue(NoCommandProperty) as RelayCommand; }
            set { this.SetValue(NoCommandProperty, value); }
        }

        /// <summary>
        /// Sets a value indicating whether IsOpen.
        /// </summary>
        public bool IsOpen
        {
            // Setter only: the dialog is driven from a binding, and all open and close work
            // happens in the IsOpen property callback.
            set
            {
                this.SetValue(IsOpenProperty, value);
            }
        }

        /// <summary>
        /// Sets Owner.
        /// </summary>
        public Window Owner
        {
            // Stored through the Owner callback and used the next time IsOpen becomes true.
            set
            {
                this.SetValue(OwnerProperty, value);
            }
        }

        /// <summary>
        /// The Dispatch.
        /// </summary>
        /// <param name="sender">The sender <see cref="object"/> var.</param>
        /// <param name="e">The e <see cref="PropertyChangedEventArgs"/>var .</param>
        private void Dispatch(object sender, PropertyChangedEventArgs e)
        {
            // Looks among this control's public properties of type RelayCommand (OK, Cancel,
            // Abort, Retry, Ignore, Yes, No) for one whose name equals the changed property name.
            // For example, if the view model raises PropertyChanged for "Cancel", the Cancel
            // property is matched and its command runs; a name such as "Title" matches nothing.
            var result = typeof(ModalDialog<T>).GetProperties().Where(prop => prop.PropertyType.Equals(typeof(RelayCommand)) && prop.Name.Equals(e.PropertyName));

            if (result.Count() == 1)
            {
                PropertyInfo property = result.ElementAt(0);

                // When no command is bound to the matched property, the notification is ignored; a
                // bound command is executed with a null parameter.
                if (property.GetValue(this, null) != null)
                {
                    (property.GetValue(this, null) as RelayCommand).Execute(null);
                }
            }
        }
    }
}
