namespace Syrovio.Dalieco.Backend.ViewModel.DialogViewModel
{
    using Syrovio.Dalieco.Backend.Properties;

    /// <summary>
    /// Backend of the box that asks the user to confirm (yes or no).
    /// </summary>
    public class ConfirmBoxVM : DialogVM
    {
        private string messageText;

        public override string Title
        {
            get { return Resources.IDS_Warning; }
        }

        public string MessageText
        {
            get { return this.messageText; }
            set
            {
                this.messageText = value;
                this.RaisePropertyChanged("MessageText");
            }
        }
    }
}
