using System;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Interface of luminaire
    /// </summary>
    public interface ILuminaire
    {
        /// <summary>
        /// Gets or sets the meta data.
        /// </summary>
        /// <value>The meta data.</value>
        LuminaireConfigurationMetaData MetaData
        {
            // Setter is part of the contract, so any holder of the interface can replace the meta
            // data.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ECG descriptions.
        /// </summary>
        /// <value>The ECG descriptions.</value>
        ECGDescriptionCollection ECGDescriptions
        {
            // Replaceable collection; Clone is the member that gives a separate instance.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        int Version
        {
            // Integer version of the luminaire data, kept apart from the string feature values.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is special mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is special mode; otherwise, <c>false</c>.
        /// </value>
        bool IsSpecialMode
        {
            // Flag that can be both read and set, so any caller can switch special mode.
            get;
            set;
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether TDCF enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if TDCF enabled; otherwise, <c>false</c>.
        /// </value>
        bool IsTDCFEnabled
        {
            // Settable flag that any holder of the interface can change.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the programming results.
        /// </summary>
        /// <value>The programming results.</value>
        LuminaireResults ProgrammingResults
        {
            // Results of programming, settable alongside the configuration it belongs to.
            get;
            set;
        }

        /// <summary>
        /// Clones the current instance.
        /// </summary>
        /// <returns></returns>
        ILuminaire Clone();
    }
}
