namespace Syrovio.Tuner4TRONIC.DataModel.Helper
{
    using System;

    /// <summary>
    /// Marks a calculated tunable white parameter that is checked for NaN and infinity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class TWCalculatedParameterAttribute : Attribute
    {
    }
}
