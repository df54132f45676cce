namespace Syrovio.Wpf.Controls.GenericAboutControl.ViewModel
{
    using System;
    using System.IO;
    using System.Threading;
    using System.Windows.Input;
    using Localization;
    using Syrovio.Tools.Logging;
    using Syrovio.Tools.Mvvm;
    using Service;

    /// <summary>
    /// The view model for the release notes.
    /// </summary>
    public class ReleaseNotesViewModel : BaseViewModel, IViewModelBase
    {
        /// <summary>
        /// Identifier for the release notes file name.
        /// </summary>
        private const string IDSReleaseNotesFileName = "IDS_ReleaseNotesFileName";

        /// <summary>
        /// The directory, where the documentation is located.
        /// </summary>
        private const string DocDir = "Doc";

        /// <summary>
        /// The release notes file name.
        /// </summary>
        private string rtfFileName;

        /// <summary>
        /// The print command.
        /// </summary>
        private RelayCommand printCommand;

        /// <summary>
        /// The service to print the release notes.
        /// </summary>
        private RichTextPrintService rtbPrinter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseNotesViewModel"/> class.
        /// </summary>
        /// <param name="rtfFileName">Name of the RTF file.</param>
        public ReleaseNotesViewModel(string rtfFileName)
        {
            this.rtfFileName = rtfFileName;
            this.rtbPrinter = new RichTextPrintService();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReleaseNotesViewModel"/> class.
        /// </summary>
        public ReleaseNotesViewModel()
        {
            try
            {
                // Unlike the EULA, the whole lookup is caught and logged, so a failure leaves the
                // printer null and the path unset.
                GenericAboutControl.Properties.Resources.Culture = new System.Globalization.CultureInfo("en-US");

                string docPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
                docPath = Path.Combine(docPath, DocDir);
                string lang = Thread.CurrentThread.CurrentUICulture.EnglishName;
                // "French (France)" becomes "French", so the file depends only on the language.
                int bracketIndex = lang.IndexOf("(");
                if (bracketIndex >= 0)
                {
                    lang = lang.Remove(bracketIndex).Trim();
                }

                // read rtf filename from resource         
                this.rtfFileName = Path.Combine(docPath, LocMgr.GetString(IDSReleaseNotesFileName));
                this.rtfFileName = string.Format(this.rtfFileName, lang);

                if (!File.Exists(this.rtfFileName))
                {
                    // The fallback name comes from the neutral "en" culture, which gives
                    // "English", the same name the EULA hard-codes.
                    System.Globalization.CultureInfo english = new System.Globalization.CultureInfo("en");
                    lang = english.EnglishName;
                    this.rtfFileName = Path.Combine(docPath, LocMgr.GetString(IDSReleaseNotesFileName));
                    this.rtfFileName = string.Format(this.rtfFileName, lang).Trim();
                    if (!File.Exists(this.rtfFileName))
                    {
                        // An empty path makes CanAddToTab false, so the tab is not added.
                        this.rtfFileName = string.Empty;
                    }
                }

                this.rtbPrinter = new RichTextPrintService();
            }
            catch (Exception exception)
            {                
                LogBook.Add(LogType.Default, exception);
            }
        }

        /// <summary>
        /// Gets the print command.
        /// </summary>
        /// <value>The print command.</value>
        public ICommand PrintCommand
        {
            get
            {
                if (this.printCommand == null)
                {
                    this.printCommand = new RelayCommand(this.PrintRTF);
                }

                return this.printCommand;
            }
        }

        /// <summary>
        /// Gets or sets the culture.
        /// </summary>
        /// <value>The culture.</value>
        public System.Globalization.CultureInfo Culture
        {
            get
            {
                return GenericAboutControl.Properties.Resources.Culture;
            }

            set
            {
                GenericAboutControl.Properties.Resources.Culture = value;
                this.RaisePropertyChanged("Culture");
            }
        }

        /// <summary>
        /// Gets or sets the RTF file name.
        /// </summary>
        /// <value>The name of the RTF file.</value>
        public string RTFFileName
        {
            get
            {
                return this.rtfFileName;
            }

            set
            {
                this.rtfFileName = value;
                this.RaisePropertyChanged("RTFFileName");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance can add to tab.
        /// </summary>
        /// <value><c>true</c> if this instance can add to tab; otherwise, <c>false</c>.</value>
        public bool CanAddToTab
        {
            get
            {
                return File.Exists(this.rtfFileName);
            }

            set
            {
            }
        }

        /// <summary>
        /// Prints the RTF file.
        /// </summary>
        /// <param name="param">The param.</param>
        private void PrintRTF(object param)
        {
            this.rtbPrinter.PrintRichText(this.RTFFileName);
        }
    }
}
