namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System;

    /// <summary>
    /// Backend of the message box; Finish is called when the user closes it.
    /// </summary>
    public class MessageBoxVM : DialogVM
    {
        private readonly string title;

        private MessageBoxType messageBoxType;

        private string messageText;

        private string buttonText;

        public MessageBoxVM(string title)
        {
            this.title = title;
            this.AllowQuit = true;
        }

        public override string Title
        {
            get { return this.title; }
        }

        /// <summary>
        /// Gets or sets the action called with the command parameter when the box is closed.
        /// </summary>
        public Action<object> Finish { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user may close the box.
        /// </summary>
        public bool AllowQuit { get; set; }

        public MessageBoxType MessageBoxType
        {
            get { return this.messageBoxType; }
            set
            {
                this.messageBoxType = value;
                this.RaisePropertyChanged("MessageBoxType");
            }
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

        public string ButtonText
        {
            get { return this.buttonText; }
            set
            {
                this.buttonText = value;
                this.RaisePropertyChanged("ButtonText");
            }
        }
    }
}
