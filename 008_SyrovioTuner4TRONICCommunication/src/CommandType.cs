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
        ReadDTR1
    }
}
