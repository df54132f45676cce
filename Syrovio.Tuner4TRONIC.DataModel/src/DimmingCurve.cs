namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// DALI dimming curve as stored in the dimming curve property.
    /// </summary>
    public enum DimmingCurve
    {
        /// <summary>
        /// Logarithmic (standard) dimming curve.
        /// </summary>
        Logaritmic = 0,

        /// <summary>
        /// Linear dimming curve.
        /// </summary>
        Linear = 1
    }
}
