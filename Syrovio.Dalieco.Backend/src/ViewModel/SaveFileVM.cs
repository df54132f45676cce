namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.Windows;
    using Microsoft.Win32;
    using Properties;
    using Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="SaveFileVM" />
    /// </summary>
    public class SaveFileVM : DialogVM
    {
        #region Fields
        /// <summary>
        /// Defines the data
        /// </summary>
        private string data;

        /// <summary>
        /// Defines the filter
        /// </summary>
        private string filter;

        /// <summary>
        /// Defines the initialDirectory
        /// </summary>
        private string initialDirectory;
        private string _defaultExt;
        private bool _warningFileExisting;
        private bool _openAgin;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveFileVM"/> class.
        /// </summary>
        public SaveFileVM()
        {

        }

        /// <summary>
        /// Gets the Ok
        /// </summary>
        public override RelayCommand OkCommand
        {
            // A string parameter replaces the stored path. Any other parameter, null included,
            // keeps the previous data, and the result is still set to OK.
            get { return new RelayCommand(e => { if (e is string) { this.data = e as string; } this.Result = DialogResult.OK; }); }
        }

        #region Properties
        /// <summary>
        /// Gets the Title
        /// </summary>
        public override string Title
        {
            // The title is looked up by resource name at run time. A misspelt name returns null
            // rather than failing at compile time.
            get { return Resources.ResourceManager.GetString("IDS_ApplicationTitle"); }
        }

        /// <summary>
        /// Gets the Data
        /// </summary>
        public override object Data
        {
            get { return this.data; }
        }

        /// <summary>
        /// Gets or sets the Filter
        /// </summary>
        public string Filter
        {
            get
            {
                // Null and empty are both reported as empty, so bindings never receive null.
                if (!string.IsNullOrEmpty(this.filter))
                {
                    return this.filter;
                }

                return string.Empty;
            }

            set
            {
                // Null always assigns and raises. A non-null value raises only when it differs
                // from the stored one.
                if (value == null || !value.Equals(this.filter))
                {
                    this.filter = value;
                    this.RaisePropertyChanged("Filter");
                }
            }
        }
        /// <summary>
        /// Gets or sets the DefaultExt
        /// </summary>
        public string DefaultExt
        {
            get { return _defaultExt; }
            set
            {
                _defaultExt = value;
                this.RaisePropertyChanged("DefaultExt");
            }
        }

        /// <summary>
        /// Gets or sets the WarningFileExisting
        /// </summary>
        public bool WarningFileExisting
        {
            get { return _warningFileExisting; }
            set
            {
                _warningFileExisting = value;
                // The event raised is "OverwriteSavePrompt", not the property's own name, so a
                // binding to WarningFileExisting is not refreshed by it.
                this.RaisePropertyChanged("OverwriteSavePrompt");
            }
        }
        /// <summary>
        /// Gets or sets the InitialDirectory
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                if (!string.IsNullOrEmpty(this.initialDirectory))
                {
                    return this.initialDirectory;
                }

                return string.Empty;
            }

            set
            {
                if (value == null || !value.Equals(this.initialDirectory))
                {
                    this.initialDirectory = value;
                    this.RaisePropertyChanged("InitialDirectory");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether OpenAgin
        /// </summary>
        public bool OpenAgin
        {
            get { return _openAgin; }
            // No change notification is raised, so the value has to be set before any binding
            // reads it.
            set { _openAgin = value; }
        }
        #endregion
    }
}
