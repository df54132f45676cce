namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tuner4TRONIC.Resources;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Media;

    /// <summary>
    /// Custom Properties class
    /// </summary> 
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*")]
    public class LuminairePropertyInfo
    {
        /// <summary>
        /// Gets or sets the Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the Pgm Name
        /// </summary>
        public string PgmName { get; set; }

        /// <summary>
        /// Gets or sets the Program Name of the peroperty
        /// </summary>
        public string PropertyPgmName { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        public dynamic SetValue { get; set; }

        /// <summary>
        /// Gets or sets the DefaultValue
        /// </summary>
        public dynamic DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the SetValue of display
        /// </summary>
        public dynamic SetValueDisplay { get; set; }

        /// <summary>
        /// Gets or sets the DefaultValue of display
        /// </summary>
        public dynamic DefaultValueDisplay { get; set; }

        /// <summary>
        /// Gets or sets the DisplayValueColor
        /// </summary>
        public Brush DisplayValueColor { get; set; }

        /// <summary>
        /// Gets the set or default value
        /// </summary>
        public dynamic Value
        {
            // Returns the display form rather than the raw value, so bindings show SetValueDisplay
            // only once the raw set value differs from the default.
            get
            {
                    if (IsModified == false)
                    {
                        return DefaultValueDisplay;
                    }
                    else
                    {
                        return SetValueDisplay;
                    }
            }
        }

        public bool IsModified
        {
            get
            {
                // Both operands are dynamic, so != is resolved at runtime on their actual types;
                // boxed value types compared through object would use reference equality.
                return (SetValue != DefaultValue);
            }
        }

        /// <summary>
        /// Gets the FieldChanged
        /// </summary>
        public string FieldChanged
        {
            get
            {               
                // A fixed image name, so every instance reports the same path.
                return ResourceHandler.GetCommonImagePath("Field Changed.png");
            }
        }

        /// <summary>
        /// Gets or sets the FeaturePropertytobeCompared
        /// </summary>
        public bool FeaturePropertytobeCompared { get; set; }
    }

}
