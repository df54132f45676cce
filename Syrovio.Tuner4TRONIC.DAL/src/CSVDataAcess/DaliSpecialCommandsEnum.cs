namespace Syrovio.Tuner4TRONIC.DAL.CSVDataAcess
{
    /// <summary>
    /// Numeric codes of the DALI special commands, keyed by their hex opcode
    /// </summary>
    public enum DaliSpecialCommandsEnum : int
    {
        /// <summary>
        /// Each name is "Ox" plus a hex opcode so that the hex text of a step can be parsed
        /// straight into a member; the values are the numbers written to the command column.
        /// </summary>
        OxA1 = 256,
        OxA3 = 257,
        OxA5 = 258,
        OxA7 = 259,
        OxA9 = 260,
        OxAB = 261,
        OxB1 = 264,
        OxB3 = 265,
        OxB5 = 266,
        OxB7 = 267,
        OxB9 = 268,
        OxBB = 269,
        OxC1 = 272,
        OxC3 = 273,
        OxC5 = 274,
        OxC7 = 275,
        /// <summary>
        /// Values are not in name order: OxAD comes after OxC7, and numbers 262, 263 and 270, 271
        /// are unused.
        /// </summary>
        OxAD = 276,
        OxC9 = 277,
        /// <summary>
        /// DTR1 carries the memory bank of a sub-device write.
        /// </summary>
        SubDevicewrite = OxC3,
    }
}
