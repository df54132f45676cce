namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// INFC Tag - Common interface for NFC tag types.   
    /// </summary>
    public interface INFCTag
    {        
        /// <summary>
        /// All three members are settable, so any holder of the interface can replace the tag data.
        /// </summary>
        NFCTagInfo NFCTagInfo { get; set; }
        DeviceIdentificationRegister DeviceIdentificationRegister { get; set; }
        StatusRegister StatusRegister { get; set; }
    }
}
