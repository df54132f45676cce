namespace Syrovio.Dalieco.Backend.ViewModel
{
    using System.IO;

    /// <summary>
    /// The OEM mode flag together with the key locks (serialized remote control configuration) it
    /// comes with, set as one step of the history.
    /// </summary>
    public class OemModeData
    {
        public bool OemMode { get; set; }

        public Stream KeyLocks { get; set; }
    }
}
