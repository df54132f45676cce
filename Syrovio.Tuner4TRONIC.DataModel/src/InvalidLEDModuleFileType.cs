namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Enumeration used to identify the different state of an invalid LEDModule file.
    /// </summary>
    public enum InvalidLEDModuleFileType
    {
        /// <summary>
        /// Not valid LED Module file.
        /// </summary>
        NotSuppportedFileType = 0,

        /// <summary>
        /// LEDModule ID field contains duplicate value.
        /// </summary>
        DuplicateLEDModuleIDExists = 1,

         /// <summary>
        /// LEDModule ID field contains value which is out of range.
        /// </summary>
        LEDModuleIDValueIsOutofRange=2,

        // Other names of the kinds above.
        UnknownModuleFile = NotSuppportedFileType,
        DuplicateID = DuplicateLEDModuleIDExists,
        OutOfRange = LEDModuleIDValueIsOutofRange
    }
}
