/*
 * Names luminaire-level operations, most matching an ILuminaireDevice method; Ready, value 0, is
 * the default of any field of this type.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    public enum LumianireActionType
    {
        Ready,
        ReadConfiguration,
        ScanPowerStatus,
        ScanDeviceInfo,
        IdentifyECGsConnected,
        IdentifyECGConnectdBasedOnProgrammingOption,
        StartAddressing,
        StartAddressingBasedOnProgrammingOption,
        StartDeviceIdentification,
        DeleteAllShortAddress,
        ProgramLuminaire,
        StopProgramming,
        QueryShortAddress
    }
}
