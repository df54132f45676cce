namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// Marks a feature property that the configuration API exposes as a programmable parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ProgrammableDLLParameterAttribute : Attribute
    {
    }
}
