namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Read-only view of the LANVIDOR settings. Every value is exposed as a string, so ranges and
    /// number formats are not enforced by the type and callers must parse and check them.
    /// </summary>
    public interface I3DIMInterface
    {
        /// <summary>
        /// Gets the operating mode
        /// </summary>
        string OpMode { get; }

        /// <summary>
        /// Gets the AstroDIM 3 mode
        /// </summary>
        string AstroDim3Mode { get; }

        /// <summary>
        /// Gets the fade time for AstroDIM 3
        /// </summary>
        string AstroDimingFadeTime { get; }

        /// <summary>
        /// Gets the latitude
        /// </summary>
        string AstroDimLatitude { get; }

        /// <summary>
        /// Gets the AstroDIM 3 duration 1
        /// </summary>
        string AstroDimLength1 { get; }

        /// <summary>
        /// Gets the AstroDIM 3 duration 2
        /// </summary>
        string AstroDimLength2 { get; }

        /// <summary>
        /// Gets the AstroDIM 3 level 100%
        /// </summary>
        string AstroDimLevel1 { get; }

        /// <summary>
        /// Gets the AstroDIM 3 level 2
        /// </summary>
        string AstroDimLevel2 { get; }

        /// <summary>
        /// Gets the longitude
        /// </summary>
        string AstroDimLongitude { get; }

        /// <summary>
        /// Gets the AstroDIM 3 dim start 1
        /// </summary>
        string AstroDimShift1 { get; }

        /// <summary>
        /// Gets the AstroDIM 3 dim start 2
        /// </summary>
        string AstroDimShift2 { get; }

        /// <summary>
        /// Gets the UTC time shift
        /// </summary>
        string AstroDimUTCTimeShift { get; }

        /// <summary>
        /// Gets the SD inverse bit
        /// </summary>
        string SDInverseBit { get; }

        /// <summary>
        /// Gets the name of the sub-device
        /// </summary>
        string SubDeviceName { get; }
    }
}
