using System;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Luminaire-level controller that addresses, scans, reads and programs every ECG it holds, and
    /// reports each step through events.
    /// </summary>
    public interface ILuminaireDevice
    {
        event EventHandler<BoolEventArgs> ECGDetectionUpdates;

        event EventHandler<AddressingResultEventArgs> AddresingCompleted;

        event EventHandler<ECGDetailsArgs> ECGProgrammingInitiated;

        event EventHandler<ValueEventArgs> ECGProgressChanged;

        event EventHandler<ECGDetailsArgs> ECGScanCompleted;

        event EventHandler<ECGDetailsArgs> LuminaireConfigurationMatching;

        event EventHandler<ECGDetailsArgs> LuminaireConfigurationNotMatching;

        event EventHandler LuminaireProgrammingComplete;

        event EventHandler LuminaireProgrammingFailed;

        event EventHandler MultipleECGDetected;

        event EventHandler<ECGStatesArgs> ECGStateChanged;

        event EventHandler DeviceResponseTimeout;

        event EventHandler<PageProcessArgs> ReadParameterProcessCompleted;

        event EventHandler<PageProcessArgs> WriteParameterProcessCompleted;

        event EventHandler<ValueEventArgs> ReadParameterValueReceived;

        event EventHandler<ValueEventArgs> WriteParameterResponseReceived;

        event EventHandler<MapConfigurationECGDetailsEventrgs> MapLuminaireConfiguration;

        event EventHandler<bool> PoweronProgrammingInterfaceIsFailed;

        event Action<bool> ResetMDDataStatus;

        /// <summary>
        /// Together with ECGsToBeProgrammedCount this gives programming progress, for example 2 of
        /// 5 ECGs done.
        /// </summary>
        int ECGsProgrammedCount { get; }

        int ECGsToBeProgrammedCount { get; }

        /// <summary>
        /// This function give number of ECG's detected in the luminaire controller
        /// </summary>
        int TotalsECGs { get; }

        /// <summary>
        /// Just only Created getter for DI purpose.
        /// </summary>
        ControlGearContainer ControlGearContainer { get; }

        /// <summary>
        /// Get the ECG Device corresponding to selected DaliECGMapping
        /// </summary>
        IECGDevice CurrentECGDevice { get; }

        bool IsAutoProgramming { get; set; }

        /// <summary>
        /// Only used for D-TE ELV+ KNX Programming 
        /// </summary>
        /// <param name="deleteShortAddressresultEventHandler"></param>
        void DeleteAllShortAddress(AddressingResultsEventHandler deleteShortAddressresultEventHandler);

        /// <summary>
        /// </summary>
        /// <param name="deleteShortAddressresultEventHandler"></param>
        void DeleteAllShortAddressBasedOnDaliAddressingMode(AddressingResultsEventHandler deleteShortAddressresultEventHandler);

        /// <summary>
        /// This function is used to query all ECG's and Sensors short addressec devices in DALI bus, 
        /// and responds the each ECG's or Sensors short address query.
        /// </summary>
        /// <param name="queryShortAddressresultEventHandler">Every short address query response is responded as EventArgs using -  AddressingResultsEventHandler</param>
        void QueryAllShortAddress(AddressingResultsEventHandler queryShortAddressresultEventHandler, int daliAddressingModeBasedOnProgrammingOptions);

        void Dispose();

        /// <summary>
        /// This Function either we can start Device Identifiation or ECG Scanning
        /// Caller of this function either one of the caller should send the luminaireConfigurationLoaded or PreferredECGCatalogInfo along with flag isDeviceScanOnly
        /// </summary>
        /// <param name="luminaireConfigurationLoaded">Mapped LuminaireConfiguration</param>
        /// <param name="isDeviceScanOnly">if the flag isDeviceScanOnly is true, Controller will be just identifying the ECGs Connected to it</param>
        void IdentifyECGsConnected(ILuminaire luminaireConfigurationLoaded, bool isDeviceScanOnly = false);

        /// <summary>
        /// isResetAllowed defaults to true; shortadressAllocated is the address the detected ECG is
        /// matched against.
        /// </summary>
        void IdentifyECGConnectedBasedOnProgrammingOptions(byte shortadressAllocated, bool isDeviceScanOnly = false, bool isResetAllowed = true);

        /// <summary>
        /// Programs every ECG of the luminaire; enableSingleProgramming limits the run to a single
        /// ECG.
        /// </summary>
        void ProgramLuminaire(bool enableSingleProgramming, bool firstPrograming, bool verifyProgramming, string programmingUnlockLockCode, bool programminguseFileCode, ILuminaire luminaireConfiguration, bool verifyECGMatching, ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming);

        /// <summary>
        /// </summary>
        /// <param name="enableSingleProgramming"></param>
        /// <param name="firstPrograming"></param>
        /// <param name="verifyProgramming"></param>
        /// <param name="programmingUnlockLockCode"></param>
        /// <param name="programminguseFileCode"></param>
        /// <param name="luminaireConfiguration"></param>
        /// <param name="verifyECGMatching"></param>
        /// <param name="programmingMode"></param>
        /// <param name="disableFamilyProgramming"></param>
        /// <param name="shortAddress"></param>
        void ProgramLuminaire(bool enableSingleProgramming, bool firstPrograming, bool verifyProgramming, string programmingUnlockLockCode, bool programminguseFileCode, ILuminaire luminaireConfiguration, bool verifyECGMatching, ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming, byte shortAddress);

        void WriteParameter(ApplicationConstants.ParameterType parameterType, string unlockCode, bool useFileCode, ILuminaire luminaireConfiguration, Object value);

        /// <summary>
        /// This method used to set minor device value.
        /// </summary>
        /// <param name="luminaireConfiguration"></param>
        /// <param name="parameterActualAllocation"></param>
        /// <param name="valueInBytes"></param>
        void WriteMonitoringDataParameter(ILuminaire luminaireConfiguration, MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, System.Collections.Generic.List<int> parameterSubsetIndex);

        /// <summary>
        /// </summary>
        /// <param name="luminaireConfiguration"></param>
        void ResetMonitoringDataErrorCounters(ILuminaire luminaireConfiguration);

        void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true);

        /// <summary>
        /// This method is used to query the configuration based on the DALI / MODBUS addressing mode of the selected program device
        /// </summary>
        void ReadConfiguration(ECGDescription ecgDescription, byte shortAddress, bool broadcast = true);

        void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, System.Collections.Generic.List<int> subSetIndexOfMonitoringDataSubDevices, bool broadcast = true);

        void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true);

        /// <summary>
        /// isJustDetectionRequired limits the scan to finding devices; startAddressing chains
        /// addressing after the scan.
        /// </summary>
        void ScanDeviceInfo(ILuminaire luminaireConfiguration, bool startAddressing, bool getPowerStatusOnly, bool isJustDetectionRequired);

        void StartAddressing();

        void StartAddressingBasedOnDaliAddesrringOptions();

        void StartDeviceIdentification(ILuminaire luminaireConfiguration, bool broadCast, bool enableSingleProgramming);

        void StartDeviceIdentificationBasedOnShortAddress(ILuminaire luminaireConfiguration, bool broadCast, bool enableSingleProgramming, byte shortAddress);

        void StopProgramming(InitiatedBy initiatedBy);

        /// <summary>
        /// initiatedBy records whether the user, the programmer or the ECG ended the scan.
        /// </summary>
        void StopScanning(InitiatedBy initiatedBy);

        /// <summary>
        /// Returns the power state, with the reader status in operationStatus.
        /// </summary>
        bool CheckIfLuminaireIsON(out FEIGStatusInfo.FEIGStatus operationStatus);

        bool CheckIfLuminaireSupportsNFCOnlineProgramming();

        void ResetParams();
    }
}
