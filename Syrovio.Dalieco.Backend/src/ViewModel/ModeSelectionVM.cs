/*
 * Holds the selected configuration mode and raises a property change on each assignment, so bound
 * views update.
 */
namespace Syrovio.Dalieco.Backend.ViewModel
{
    using Syrovio.Dalieco.Backend.Model;
    using Syrovio.Tools.Mvvm;

    /// <summary>
    /// Backend of the mode selection (single office, corridor, ...).
    /// </summary>
    public class ModeSelectionVM : BaseViewModel
    {
        private DaliEcoConfigurationV1.Modes selectedMode;

        public DaliEcoConfigurationV1.Modes SelectedMode
        {
            get { return this.selectedMode; }
            set
            {
                // There is no equality check, so setting the same mode again still notifies.
                this.selectedMode = value;
                this.RaisePropertyChanged("SelectedMode");
            }
        }
    }
}
