using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Details of the first value that did not match when programming was verified: where it is
    /// stored, the value written and the value read back.
    /// </summary>
    public class VerificationError
    {
        /// <summary>
        /// True when the value is a DALI setting sent as a DALI command, not a memory bank byte.
        /// </summary>
        public bool IsDaliCommand { get; set; }

        public byte ExpectedValue { get; set; }

        public short ActualValue { get; set; }

        public ApplicationConstants.ProgInterfaceType[] InterfaceTypes { get; set; }

        public byte MemBank { get; set; }

        public short MemAddress { get; set; }

        /// <summary>
        /// Program name of the MPC property or DALI setting.
        /// </summary>
        public string PropertyName { get; set; }
    }
}
