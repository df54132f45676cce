/*
 * View model for an open-file dialog. Its OK and Cancel commands store a string command parameter
 * as the Data result and then set Result. Each read of these properties returns a new
 * RelayCommand. FileName keeps its own field, so the commands never change it. Filter and
 * InitialDirectory read back an empty string when unset and notify only when set to a different
 * value.
 */
namespace Syrovio.Tuner4TRONIC.VM.DialogViewModel
{
    using System;
    using Common.Helpers;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Defines the <see cref="OpenFileVM" />.
    /// </summary>
    public class OpenFileVM : DialogNewVM
    {
        #region - Private Fields -

        /// <summary>
        /// Defines the data.
        /// </summary>
        private string data;

        /// <summary>
        /// Defines the filename.
        /// </summary>
        private string filename = string.Empty;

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

        #endregion

        #region - Public Properties -

        /// <summary>
        /// Gets the Cancel Command.
        /// </summary>
        public override RelayCommand CancelCommand
        {
            get
            {
                // Cancel still keeps a string parameter, so Data can carry a value even when the
                // result is Cancel.
                return new RelayCommand(
                    obj =>
                    {
                        // A null or non-string parameter leaves the previously stored data
                        // unchanged.
                        if (obj is string)
                        {
                            this.data = obj as string;
                        }

                        // Data is stored before Result is set.
                        this.Result = DialogResult.Cancel;
                    });
            }
        }

        /// <summary>
        /// Gets the OkCommand.
        /// </summary>
        public override RelayCommand OkCommand
        {
            get
            {
                return new RelayCommand(
                    obj =>
                    {
                        if (obj is string)
                        {
                            this.data = obj as string;
                        }

                        // Same order as Cancel: store any string parameter first, then set the
                        // result to OK.
                        this.Result = DialogResult.OK;
                    });
            }
        }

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
            get
            {
                return this.filename;
            }

            set
            {
                // Independent of Data: the commands never write this field, and Data never reads
                // it.
                this.filename = value;
                this.RaisePropertyChanged(() => this.FileName);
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
                // The change event is raised only for a value that differs; setting "*.xml" twice
                // notifies once.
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
                // As with Filter, an unset directory reads back as an empty string, and the setter
                // notifies only on a real change.
                if (!string.IsNullOrEmpty(this.initialDirectory))
                {
                    return this.initialDirectory;
                }

                return string.Empty;
            }

            set
            {
                if (!value.Equals(this.initialDirectory))
                {
                    this.initialDirectory = value;
                    this.RaisePropertyChanged(() => this.InitialDirectory);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Title.
        /// </summary>
        public override string Title
        {
            // Plain stored title; every assignment raises a change notification.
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

        #endregion
    }
}
