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
    /// The view model for the eula.
    /// </summary>
    public class EulaViewModel : BaseViewModel, IViewModelBase
    {
        /// <summary>
        /// Identifier for the eula file name.
        /// </summary>
        private const string IDSEulaFileName = "IDS_EulaFileName";

        /// <summary>
        /// The directory, where the documentation is located.
        /// </summary>
        private const string DocDir = "Doc";

        /// <summary>
        /// The eula file name.
        /// </summary>
        private string rtfFileName;

        /// <summary>
        /// The print command.
        /// </summary>
        private RelayCommand printCommand;

        /// <summary>
        /// The service to print the eula.
        /// </summary>
        private RichTextPrintService rtbPrinter;

        /// <summary>
        /// Initializes a new instance of the <see cref="EulaViewModel"/> class.
        /// </summary>
        /// <param name="rtfFileName">Name of the RTF file.</param>
        public EulaViewModel(string rtfFileName)
        {
            // This constructor takes the path as given, with no culture lookup or existence check;
            // CanAddToTab decides later whether the tab appears.
            this.rtfFileName = rtfFileName;
            this.rtbPrinter = new RichTextPrintService();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EulaViewModel"/> class.
        /// </summary>
        public EulaViewModel()
        {
            // The resource culture is set to en-US before the lookup, so the file-name pattern is
            // read in English.
            GenericAboutControl.Properties.Resources.Culture = new System.Globalization.CultureInfo("en-US");

            // BaseDirectory ends with a separator, so GetDirectoryName only drops that separator;
            // "C:\App\" becomes "C:\App", then "C:\App\Doc".
            string docPath = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
            docPath = Path.Combine(docPath, DocDir);
            string lang = Thread.CurrentThread.CurrentUICulture.EnglishName;
            // Region suffixes are cut off: "German (Germany)" becomes "German", so one file serves
            // every region of a language.
            int bracketIndex = lang.IndexOf("(");
            if (bracketIndex >= 0)
            {
                lang = lang.Remove(bracketIndex).Trim();
            }

            // read rtf filename from resource                   
            this.rtfFileName = Path.Combine(docPath, LocMgr.GetString(IDSEulaFileName));
            // The resource string is a format pattern whose {0} takes the language name.
            this.rtfFileName = string.Format(this.rtfFileName, lang);

            if (!File.Exists(this.rtfFileName))
            {
                this.rtfFileName = Path.Combine(docPath, LocMgr.GetString(IDSEulaFileName));
                // Fallback to the English document; if that is missing too, the path becomes empty
                // and CanAddToTab hides the tab.
                this.rtfFileName = string.Format(this.rtfFileName, "English").Trim();
                if (!File.Exists(this.rtfFileName))
                {
                    this.rtfFileName = string.Empty;
                }
            }
           
            this.rtbPrinter = new RichTextPrintService();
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
                // File.Exists returns false for an empty path, so a failed lookup hides the tab.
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
