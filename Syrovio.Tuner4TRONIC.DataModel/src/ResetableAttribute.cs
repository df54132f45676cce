namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// Marks a feature property whose Value is set back to its DefaultValue by FeatureBase.ResetDefault.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ResetableAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetableAttribute"/> class.
        /// </summary>
        /// <param name="shouldReset">Whether the property is reset to its default.</param>
        public ResetableAttribute(bool shouldReset)
        {
            this.ShouldReset = shouldReset;
        }

        /// <summary>
        /// Gets a value indicating whether the property is reset to its default.
        /// </summary>
        public bool ShouldReset { get; private set; }
    }
}
