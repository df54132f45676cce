namespace Syrovio.Tuner4TRONIC.VM.Helper
{
    using Syrovio.Tuner4TRONIC.BL;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DevelopmentSettings;
    using Syrovio.Tuner4TRONIC.T4TCloudServices;
    using Syrovio.Tuner4TRONIC.VM.T4TDevelopment;
    using System;
    using System.Drawing;
    using System.Timers;
    using System.Windows.Media;

    /// <summary>
    /// Logging class.
    /// </summary>
    public class LoggingItem
    {
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public ImageSource Image
        {
            // Holds a WPF image source, while the text colour below is a System.Drawing colour; a
            // WPF binding cannot use it without conversion.
            get
            {
                return ecgImage;
            }

            set
            {
                ecgImage = value;
            }
        }

        /// <summary>
        /// Gets or sets the log time.
        /// </summary>
        /// <value>
        /// The log time.
        /// </value>
        public DateTime LogTime { get; set; }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message
        {
            get
            {
                return message;
            }

            set
            {
                message = value;
            }
        }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        public int StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the color of the text.
        /// </summary>
        /// <value>
        /// The color of the text.
        /// </value>
        public System.Drawing.Color TextColor
        {
            get
            {
                return textColor;
            }

            set
            {
                textColor = value;
            }
        }

        /// <summary>
        /// The ecg image.
        /// </summary>
        private ImageSource ecgImage;

        /// <summary>
        /// The text color.
        /// </summary>
        private System.Drawing.Color textColor;

        /// <summary>
        /// The message.
        /// </summary>
        private string message;
    }
}
