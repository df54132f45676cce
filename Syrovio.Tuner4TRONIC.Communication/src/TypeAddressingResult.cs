namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Results of an addressing step; error codes run from 11 to 19, while Finish is 10 and sits
    /// between the progress and error codes.
    /// </summary>
    public enum TypeAddressingResult : byte
    {
        Nothing = 0x00,
        /// <summary>
        /// resut new ecg found            
        /// </summary>
        See = 0x01,
        /// <summary>
        /// more than one ecg is detected        
        /// </summary>
        SeeMulti = 0x02,
        SetAddress = 0x03,
        MultiAddress = 0x04,
        FoundAddress = 0x05,
        ErrorMultiRandom = 11,
        ErrorMissingDevice = 12,
        ErrorAppearanceDevice = 13,
        ErrorDali = 14,
        ErrorNoDaliVoltage = 15,
        ErrorTryAgain = 16,
        ErrorBrokenBallast = 17,
        ErrorMoreThan64Ballast = 18,
        ErrorMoreThan64BallastClearShortAddress = 19,

        /// <summary>
        /// Not reported by the addressing run itself.
        /// </summary>
        ErrorAddressTaken = 20,

        ErrorNotAddressable = 21,

        Finish = 10,

        /// <summary>
        /// All devices are addressed (Finish, the only result raised without an error).
        /// </summary>
        AddressingNoErrors = Finish,

        /// <summary>
        /// Another name of Finish, the successful end of addressing.
        /// </summary>
        Success = Finish,

        /// <summary>
        /// Two devices answer at one random address (raised on a collision of their replies).
        /// </summary>
        AddressingMultipleEcgsFound = ErrorMultiRandom,

        /// <summary>
        /// A device that the scan did not record appeared during the addressing run.
        /// </summary>
        AddressingALotOfLastMinuteEcgs = ErrorAppearanceDevice

    }
}
