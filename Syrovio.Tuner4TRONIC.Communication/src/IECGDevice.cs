using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// One electronic control gear on the bus or tag, with its lock codes, operating times,
    /// addresses and the events for reading, writing and programming.
    /// </summary>
    public interface IECGDevice : IEquatable<IECGDevice>
    {
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event ECGStatusInfoEventHandler ECGScanCompleted;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action<ECGDetails> ProgrammingInitiated;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event ValueChangeEventHandler ProgressChanged;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action<ECGStates> StateChanged;

        event EventHandler MultipleECGsDetected;

        event EventHandler<PageProcessArgs> ReadParameterProcessCompleted;

        event EventHandler<PageProcessArgs> WriteParameterProcessCompleted;

        event EventHandler<ValueEventArgs> ReadParameterValueReceived;

        event EventHandler<ValueEventArgs> WriteParameterResponseReceived;

        event Action<bool> ResetMDDataStatus;

        DevicePwdType DevicePwdType { get; set; }

        bool DeviceLockStatus { get; set; }

        bool DeviceServiceModeLockStatus { get; set; }

        string LockCode { get; set; }

        string ServiceLockCode { get; set; }

        int LampOperatingTimeForCH1 { get; set; }

        int LampOperatingTimeForCH2 { get; set; }

        bool IsLampOperatingTimeSupportedForCH2 { get; set; }

        bool IsLampOperatingTimeSupportedForCH1 { get; set; }

        bool PgmSettingsIsVerificationRequired { get; set; }

        ECGDescription ECGDescription { get; }

        VerificationError VerificationErrorDetails { get; }

        ECGStates State { get; }

        ECGDetails ECGInfo { get; }

        byte ShortAddress { get; }

        /// <summary>
        /// Short address given to this ECG during addressing, kept apart from ShortAddress.
        /// </summary>
        byte ShortAddressAllocated { get; }

        /// <summary>
        /// address non sequential support.
        /// </summary>
        List<byte> InstanceShortAdressAllocated { get; set; }

        Queue<DaliSequence> DaliSequenceQueue { get; }

        /// <summary>
        /// Validates the NFC format version supported by the ECG.
        /// </summary>
        NFCDataFormatVersion NfcDataFormatVersion { get; }

        /// <summary>
        /// This function Check whether ecg is matching with luminaire schema
        /// </summary>
        /// <param name="ecgDetails"></param>
        /// <param name="ecgDescription"></param>
        /// <returns></returns>
        bool IsECGMatching(ECGDetails ecgDetails, ECGDescription ecgDescription);

        /// <summary>
        /// Programs the ECG from the given description; broadcast defaults to true, so the command
        /// addresses every device unless told otherwise. An empty password unlocks with an empty
        /// code; command generation records the commands without checking a connected device.
        /// </summary>
        void ProgramConfiguration(bool pgmSettingfirstPrograming, bool pgmSettingverifyProgramming, string pgmsettingunlockCode, bool pgmSettinguseFileCode, ECGDescription ecgDescriptionToBeProgrammed, bool pgmSettingverifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode, bool disableFamilyProgramming = false, bool broadcast = true, bool emptyPassword = false, bool isCommandGeneration = false);

        /// <summary>
        /// Same as the overload above, but also takes the kind of verification to run after
        /// programming.
        /// </summary>
        void ProgramConfiguration(bool pgmSettingfirstPrograming, bool pgmSettingverifyProgramming, string pgmsettingunlockCode, bool pgmSettinguseFileCode, ECGDescription ecgDescriptionToBeProgrammed, bool pgmSettingverifyECGMatching, bool oemLockAll, ApplicationConstants.ProgrammingModes pgmsettingprogrammingMode, bool disableFamilyProgramming, ApplicationConstants.VerifyProgrammingOptionType verifyOptionType, bool broadcast = true);

        void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool useFileCode, ECGDescription ecgDescription, Object value);

        /// <summary>
        /// </summary>
        /// <param name="parameterActualAllocation"></param>
        /// <param name="valueInBytes"></param>
        /// <param name="ecgDescription"></param>
        void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, ECGDescription ecgDescription, List<int> parameterSubsetIndex);

        /// <summary>
        /// </summary>
        /// <param name="ecgDescription"></param>
        void ResetMonitoringDataErrorCounters(ECGDescription ecgDescription);

        bool ActivateSpecialMode();

        void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true);

        void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, List<int> subSetIndexOfMonitoringDataSubDevices);

        void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true);

        void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, bool broadcast, bool getPowerStatusOnly);

        void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, Action<ECGDetails> scanCallBack, bool broadcast, bool getPowerStatusOnly);

        void StopProgramming(InitiatedBy initiatedBy);

        /// <summary>
        /// Returns whether the ECG is powered, with the reader status in operationStatus for the
        /// caller to inspect on failure.
        /// </summary>
        bool CheckIfECGIsON(out FEIGStatusInfo.FEIGStatus operationStatus);

        /// <summary>
        /// This Function Takes the Mapped ECG Device, With the mapped ECG SchemaId we get the ECG Family
        /// Gtin and Serial Number
        /// </summary>
        /// <param name="ecgDescription"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        bool GetECGSerialNumberInformationBasedOnMappedECGDescription(ECGDescription ecgDescription, out ulong serialNumber);
    }
}
