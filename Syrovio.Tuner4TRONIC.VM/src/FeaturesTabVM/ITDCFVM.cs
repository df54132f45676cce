namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    using System.Collections.Generic;

    /// <summary>
    /// This is the interface for the TD CF View model.
    /// </summary>
    public interface ITDCFVM
    {
        /// <summary>
        /// Gets or sets a value indicating whether CFSelected.
        /// </summary>
        bool CFSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether DaliSelected.
        /// </summary>
        bool DaliSelected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether DoublePushEnabled.
        /// </summary>
        bool DoublePushEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether LongPushEnabled.
        /// </summary>        
        bool LongPushEnabled { get; set; }

        /// <summary>
        /// Gets or sets the SelectedFadeTimeOne.
        /// </summary>
        int SelectedFadeTimeOne { get; set; }

        /// <summary>
        /// Gets or sets the SelectedFadeTimeThree.
        /// </summary>
        int SelectedFadeTimeThree { get; set; }

        /// <summary>
        /// Gets or sets the SelectedFrequency.
        /// </summary>
        int SelectedFrequency { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether ShortPushEnabled.
        /// </summary>
        bool ShortPushEnabled { get; set; }

        /// <summary>
        /// Gets the SourceFrequency.
        /// </summary>
        List<KeyValuePair<int, string>> SourceFrequency { get; }

        /// <summary>
        /// Gets or sets a value indicating whether TdCfEnabled.
        /// </summary>
        bool TdCfEnabled { get; set; }

        /// <summary>
        /// Gets the TDCFFadeTime.
        /// </summary>
        List<KeyValuePair<int, string>> TDCFFadeTime { get; }

        /// <summary>
        /// Gets the TDCFHoldeTime.
        /// </summary>
        List<KeyValuePair<int, string>> TDCFHoldeTime { get; }

        /// <summary>
        /// Gets or sets a value indicating whether TouchDimSensorSelected.
        /// </summary>
        bool TouchDimSensorSelected { get; set; }
    }
}
