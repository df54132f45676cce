/*
 * View model for a save-file dialog. FileName and Data share one field, so a file name typed by
 * the user and a string passed to the OK or Cancel command overwrite each other. Each command read
 * returns a new RelayCommand that stores a string parameter and then sets Result. Filter and
 * InitialDirectory read back an empty string when unset and notify only when the value changes.
 */
namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using System;
    using Common.Helpers;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="SaveFileVM" />.
    /// </summary>
    public class SaveFileVM : DialogNewVM
    {
        /// <summary>
        /// Defines the data.
        /// </summary>
        private string data;

        /// <summary>
        /// Defines the filter.
        /// </summary>
        private string filter;

        /// <summary>
        /// Defines the initialDirectory.
        /// </summary>
        private string initialDirectory;

        /// <summary>
        /// Defines the title.
        /// </summary>
        private string title = string.Empty;

        /// <summary>
        /// Gets the Data.
        /// </summary>
        public override object Data
        {
            get { return this.data; }
        }

        /// <summary>
        /// Gets or sets FileName.
        /// </summary>
        public string FileName
        {
            // Reads the same field that Data returns.
            get { return this.data; }
            set
            {
                // Writing FileName also changes Data; the notification is raised under the Data
                // property name.
                this.data = value;
                this.RaisePropertyChanged(() => this.Data);
            }
        }

        /// <summary>
        /// Gets or sets Filter.
        /// </summary>
        public string Filter
        {
            get
            {
                // A null or empty filter is returned as an empty string.
                if (!string.IsNullOrEmpty(this.filter))
                {
                    return this.filter;
                }

                return string.Empty;
            }

            set
            {
                // Notifies only when the new value differs from the stored one.
                if (!value.Equals(this.filter))
                {
                    this.filter = value;
                    this.RaisePropertyChanged(() => this.Filter);
                }
            }
        }

        /// <summary>
        /// Gets or sets InitialDirectory.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                // An unset directory reads back as an empty string.
                if (!string.IsNullOrEmpty(this.initialDirectory))
                {
                    return this.initialDirectory;
                }

                return string.Empty;
            }

            set
            {
                // As with Filter, an equal value causes no notification.
                if (!value.Equals(this.initialDirectory))
                {
                    this.initialDirectory = value;
                    this.RaisePropertyChanged(() => this.InitialDirectory);
                }
            }
        }

        /// <summary>
        /// Gets or sets Title.
        /// </summary>
        public override string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                this.RaisePropertyChanged(() => this.Title);
            }
        }

        /// <summary>
        /// Gets CancelCommand.
        /// </summary>
        public override RelayCommand CancelCommand
        {
            get
            {
                return new RelayCommand(
                    obj =>
                    {
                        // A string parameter replaces the stored file name even on Cancel; any
                        // other parameter leaves it as it was.
                        if (obj is string) this.data = obj as string;
                        this.Result = DialogResult.Cancel;

                    });
            }
        }

        /// <summary>
        /// Gets OkCommand.
        /// </summary>
        public override RelayCommand OkCommand
        {
            get
            {
                return new RelayCommand(
                    obj =>
                    {
                        // The string parameter becomes both Data and FileName before the result is
                        // set to OK.
                        if (obj is string)
                            this.data = obj as string;

                        this.Result = DialogResult.OK;
                    });
            }
        }

    }
}
