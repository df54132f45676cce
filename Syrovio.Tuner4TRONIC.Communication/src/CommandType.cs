namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Members have implicit values, so add new ones at the end.
    /// </summary>
    public enum CommandType
    {
        ReadValue,
        WriteValue,
        DaliReadValue,
        DaliWriteValue,
        DaliWriteValueDummy,
        Other,
        ReadValueIgnoreTimeout,
        ReadDTR,
        ReadDTR1,

        /// <summary>
        /// A step whose answer is given by the step itself when a command stream is exported.
        /// </summary>
        Session,

        /// <summary>
        /// A memory bank write, verified by reading its low byte back.
        /// </summary>
        VerifyWithLowByte = WriteValue,

        /// <summary>
        /// A memory bank read of the location a write step names.
        /// </summary>
        SpecialQuery = ReadValue,

        /// <summary>
        /// A DALI query that carries its command name and expected value.
        /// </summary>
        VerifyWithData = DaliReadValue
    }
}
