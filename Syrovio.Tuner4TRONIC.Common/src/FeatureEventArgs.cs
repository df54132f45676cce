namespace Syrovio.Tuner4TRONIC.Common
{
    using System;

    /// <summary>
    /// Handler of a message sent between the features
    /// </summary>
    /// <param name="sender">sender of the message</param>
    /// <param name="e">message details</param>
    public delegate void FeatureNotification(object sender, FeatureEventArgs e);

    /// <summary>
    /// This class holds the message sent between the features.
    /// </summary>
    public class FeatureEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureEventArgs"/> class.
        /// </summary>
        /// <param name="featuresName">Name of the sending feature, empty for a broadcast.</param>
        /// <param name="propertiesName">Names of the properties the message is about.</param>
        /// <param name="catchersName">Names of the receivers that consume the message.</param>
        public FeatureEventArgs(string featuresName, string[] propertiesName, string[] catchersName)
        {
            this.FeaturesName = featuresName;
            this.PropertiesName = propertiesName;
            this.CatchersName = catchersName;
        }

        /// <summary>Gets or sets the name of the sending feature.</summary>
        public string FeaturesName { get; set; }

        /// <summary>Gets or sets the names of the properties.</summary>
        public string[] PropertiesName { get; set; }

        /// <summary>Gets or sets the names of the receivers.</summary>
        public string[] CatchersName { get; set; }
    }
}
