namespace Syrovio.Tuner4TRONIC.VM
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Common;
    using Common.Helper;
    using Syrovio.Tuner4TRONIC.Resources;

    /// <summary>
    /// Base class for all View Models. This class implements the INPC/Dispose pattern
    /// in order to avoid memory leakages.
    /// </summary>
    public class BaseVM : NotificationObject
    {
        #region Private members

        /// <summary>
        /// Holds the flag value to desplay or hide the busy control (loader).
        /// </summary>
        private bool isBusy;

        /// <summary>
        ///  Holds the current UI Culture Information.
        /// </summary>
        private CultureInfo currentUICulture;

        /// <summary>
        /// Holds the flag value for enabling or disabling the run as flag based on this value the menu item in file menu will be enabled or disabled.
        /// </summary>
        private bool isEnabled = true;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the BaseVM class.
        /// </summary>
        public BaseVM()
        {
            // The base constructor runs before the BaseMainWindowVM constructor body, so this uses
            // the mode left in ApplicationVariables at that time.
            if (ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Production)
            {
                // An empty setting reaches ChangeCulture through CultureName.
                this.CultureName = ProductionSettings.Properties.Settings.Default.CurrentUICulture;
            }
            else if (Common.ApplicationVariables.Instance.ApplicationMode == ApplicationConstants.AppModes.Development)
            {
                this.CultureName = "en-US";
            }
        }
        #endregion

        #region Change notification
        /// <summary>
        /// Delegate to inform to all subscribers about busy status changed. 
        /// </summary>
        [SuppressMessage(
        "Microsoft.Design", 
        "CA1009:DeclareEventHandlersCorrectly", 
        Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action BusyStatusChanged;

        #endregion

        #region public event FeatureNotification
        /// <summary>
        /// An event to notify the features busy status.
        /// </summary>
        public event FeatureNotification NotifyBusyStatus;

        #endregion

        #region public Property Methods

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="BaseVM"/> is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if busy; otherwise, <c>false</c>.
        /// </value>
        public bool Busy
        {
            get
            {
                return this.isBusy;
            }

            set
            {
                // assigning the value to local variable
                this.isBusy = value;

                // if any busy status changes parent window will inform the user with overlay form
                if (this.BusyStatusChanged != null)
                {
                    // This is raised on every assignment, even when the value is unchanged. No
                    // property changed notification is raised for Busy.
                    this.BusyStatusChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        public string CultureName
        {
            get
            {
                // if any culture info is avaialble then this save as return value
                if (currentUICulture != null)
                {
                    // This returns the name of the CultureInfo, which may be normalised from the
                    // string that was passed to ChangeCulture.
                    return currentUICulture.Name;
                }

                // return empty string incase culture info is not available
                return string.Empty;
            }

            set
            {
                // Assigning the current name again does nothing, which avoids needless
                // CultureChanged calls.
                if ((currentUICulture == null) || (currentUICulture.Name != value))
                {
                    ChangeCulture(value);
                }
            }
        }

        /// <summary>
        /// Gets the current UI Culture
        /// </summary>
        public CultureInfo CurrentUICulture
        {
            get
            {
                return this.currentUICulture;
            }
        }

        /// <summary>
        /// Gets the dispatcher of the application's UI thread, or of the current thread when no
        /// application runs.
        /// </summary>
        public System.Windows.Threading.Dispatcher Dispatcher
        {
            get
            {
                return System.Windows.Application.Current != null ? System.Windows.Application.Current.Dispatcher : System.Windows.Threading.Dispatcher.CurrentDispatcher;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Enabled or Disabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;

                RaisePropertyChanged(() => this.IsEnabled);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// For change the culture info in view model.
        /// </summary>
        /// <param name="value">culture name as string.</param>
        public void ChangeCulture(string value)
        {
            // The culture is built with user overrides enabled. An unknown name throws
            // CultureNotFoundException here, before any state changes.
            this.currentUICulture = new CultureInfo(value, true);
            // Only the resource lookups follow the chosen UI language.
            Resources.Properties.Resources.Culture = this.currentUICulture;

            // The thread's UI culture and formatting culture are always en-US, whatever language
            // is chosen, so number and date formatting does not depend on the interface language.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", true);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US", true);

            // also raise a property changed notification...
            RaisePropertyChanged(() => this.CultureName);

            // This runs after the notification, so overrides see the new culture and resources.
            CultureChanged();
        }

        /// <summary>
        /// This method will executed after culture changed and it can be useful to the each view model if they want perform any actions after culture changed.
        /// </summary>
        public virtual void CultureChanged() 
        {
        }

        /// <summary>
        /// Broadcast method to communicate with each subscribers and listeners
        /// </summary>
        /// <param name="sender"> The sender instance is generic </param>
        /// <param name="e"> The eventargs will contain the message of type FeaturEventArgs </param>
        public void SendMessage(object sender, FeatureEventArgs e)
        {
            // checking if anything has been attached to the event or not
            if (NotifyBusyStatus != null)
            {
                // This copies no handler list before the call, so an unsubscribe from another
                // thread between the check and the call could raise a NullReferenceException.
                NotifyBusyStatus(sender, e);
            }
        }

        /// <summary>
        /// A small content wrapper for sending the messages to other receivers and subscribers
        /// </summary>
        /// <param name="featureName">
        /// Each feature will have unique name. Subscriber can make use of this property to skip this message for the specific feature.
        /// </param>
        /// <param name="propertyName">
        /// All the property names shold be listed here and unique. Each receiver can skip the message if there is no property found otherwise react to that message.
        /// </param>
        /// <param name="catcherName">
        /// If the specific receiver would like to consume the message then this person should use unique value for the catcher. The other subscribers will know that the message has been processed.
        /// </param>
        /// <returns>The event arguments will be stored in FeatureEventArgs type</returns>
        public FeatureEventArgs MsgDetails(string featureName, string[] propertyName, string[] catcherName)
        {
            // return the message
            return new FeatureEventArgs(featureName, propertyName, catcherName);
        }

        /// <summary>
        /// This method will sent the message to all the features to do something with the message
        /// </summary>
        /// <param name="propertyName">Which property name the features need to check</param>
        /// <param name="catcherName">Which is the catcher of this message. Here you can set the actual feature name, which the catcher of the message</param>
        /// <returns>The event arguments will be stored in FeatureEventArgs type</returns>
        public FeatureEventArgs MsgToBroadcast(string[] propertyName, string[] catcherName)
        {
            // broadcast the message to all features
            return new FeatureEventArgs(string.Empty, propertyName, catcherName);
        }

        /// <summary>
        /// This method is used to check the red backgroung colour in UI (text boxes) and if it is red it means its has some errors.
        /// </summary>
        /// <returns>true means the focused textbox has a red border or is empty, false means otherwise or no textbox is focused</returns>
        internal bool CheckIfRedBorderIsDisplayedInUI()
        {
            // return true if the red border or an empty text is found, otherwise false

            if (Keyboard.FocusedElement is TextBox textBox1)
            {
                // A WPF BorderBrush is compared here with a System.Drawing brush.
                if (textBox1.BorderBrush.Equals(System.Drawing.Brushes.Red))
                {
                    return true;
                }

                // Comparing the string form matches any solid red brush, for example one defined
                // in XAML, and not just the shared Brushes.Red instance.
                if (textBox1.BorderBrush.ToString() == System.Windows.Media.Brushes.Red.ToString())
                {
                    return true;
                }

                // An empty focused text box counts as an error, just as a red border does.
                if (string.IsNullOrEmpty(textBox1.Text))
                {
                    return true;
                }

                return false;
            }
            else
            {
                // No focused text box means nothing to report.
                return false;
            }
        }

        /// <summary>
        /// This method is used to check the red backgroung colour in UI (text boxes) and if it is red it means its has some errors.
        /// </summary>
        /// <returns>false means someone has a textbox has a red border, true means no red border (everything is fine)</returns>
        protected bool IsUIHasValidValue()
        {
            // This is the inverse of CheckIfRedBorderIsDisplayedInUI, except that it gives true
            // when no text box has focus.
            bool flag = false;

            // return true if everything is fine and the red not found or false if found
            if (Keyboard.FocusedElement is TextBox textBox)
            {
                if (textBox.BorderBrush.Equals(System.Drawing.Brushes.Red))
                {
                    flag = false;
                }
                else if (textBox.BorderBrush.ToString() == Brushes.Red.ToString())
                {
                    flag = false;
                }
                else if (string.IsNullOrEmpty(textBox.Text))
                {
                    flag = false;
                }
                else
                {
                    flag = true;
                }
                return flag;
            }
            else
            {
                // With no focused text box the UI is treated as valid.
                return true;
            }
        }
        #endregion
    }
}
