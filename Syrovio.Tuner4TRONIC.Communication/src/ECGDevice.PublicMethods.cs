using Syrovio.Tools.Logging;
using System;
using System.Linq;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.Communication.MemoryBanks;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.Communication
{
    internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>
    {

        #region Methods

        #region Public methods

        #region Monitoring Data

        public void WriteMonitoringDataParameter(MPCPropertyAllocation parameterActualAllocation, byte[] valueInBytes, ECGDescription ecgDescription, List<int> parameterSubsetIndex)
        {
            Broadcast = true;
            IsScanMode = false;

            //Reset the states available in machine.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            programmingParameterType = ApplicationConstants.ParameterType.MonitoringData;
            programmingState = ProgrammingState.WriteMonitoringDataParameter;
            verificationError = null;
            queryDaliForVerification = false;
            unlockDaliSettingCommandSent = false;

            monitoringDataActualAllocation = parameterActualAllocation;
            monitoringDataParameterSubsetIndex = parameterSubsetIndex;
            monitoringDataBytes = valueInBytes;

            // The description is replaced by the result of SerializePlainFile, so later changes to
            // EcgDescriptionToProgram do not reach the caller's ecgDescription. The clear below
            // acts on the new copy.
            EcgDescriptionToProgram = ecgDescription.SerializePlainFile(ecgDescription) as ECGDescription;
            EcgDescriptionToProgram.SetIsProgrammableValueofEachMPCProperty(null);
            EcgDescriptionToProgram.SetIntefaceType(ApplicationConstants.ProgInterfaceType.IEC);

            InitializeMPCPages();

            PgmSettingsOEMLockAll = false;
            PgmSettingsIsFirstProgramming = true;
            PgmSettingsIsVerificationRequired = false;
            PgmSettingsUnlockCode = ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            PgmSettingsUseFileCodeToUnlock = ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            PgmSettingProgrammingMode = ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            pgmSettingDisableFamilyProgramming = false;
            GetUnlockCode(PgmSettingsUseFileCodeToUnlock, PgmSettingsUnlockCode);

            //If it is exported to a file then there wont be any device interaction.
            if (exportDaliCommandStreamToFile)
            {
                UpdateState(ECGStatesAction.VerifyMasterPWD);
                return;
            }

            // A dummy description skips the device identity check. Because && binds tighter than
            // ||, the GTIN, FW and HW checks only group together as the alternative. Unlike
            // IsECGMatching, this check makes no exception for HW version 255.
            if (ecgDescription.MetaData.IsDummyDevice ||
                ecgDescription.MetaData.GTIN == ECGInfo.GTIN &&
                ecgDescription.MetaData.FW_Major == ECGInfo.FWVersion &&
                ecgDescription.MetaData.HW_Major == ECGInfo.HWVersion)
            {
                //Notify the new ECG connection
                if (ProgrammingInitiated != null)
                {
                    ECGInfo.DeviceType = EcgDescriptionToProgram.MetaData.DeviceTypeName;
                    ProgrammingInitiated(ECGInfo);
                }

                // A mode other than Master, Service or User leaves the state machine in its reset
                // state, with no further action.
                if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master)
                {
                    //Write Monitoring Data MPC shall happen in Factory mode.
                    //Steps falling under Step 2 from SRD.
                    //Step 1: Verify if master PWD is writeable.
                    UpdateState(ECGStatesAction.VerifyMasterPWD);
                }
                else if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service)
                {
                    UpdateState(ECGStatesAction.VerifyServicePWD);
                }
                else if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.User)
                {
                    UpdateState(ECGStatesAction.ProgramInUserMode);
                }
            }
            else
            {
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
            }
        }


        /// <summary>
        /// Reset monitoring data error counters.
        /// </summary>
        /// <param name="ecgDescription"></param>
        public void ResetMonitoringDataErrorCounters(ECGDescription ecgDescription)
        {
            // A new page and queue replace any earlier reset run, so a second call abandons the
            // remaining queue of the first.
            monitoringDataMPCPage = new MonitoringDataMPCPage(ecgDescription, this, false);
            monitoringDataSubDeviceToBeReset = new Queue<SubDevice>();

            foreach (var subDevice in monitoringDataMPCPage.ResettableMonitoringDataSubDevices)
            {
                monitoringDataSubDeviceToBeReset.Enqueue(subDevice);
            }

            // Only the first sub-device is reset here. The rest are dequeued one by one from
            // MonitoringDataMPCPage_ProcessCompleted, so resets run strictly one after another.
            // If the page lists no resettable sub-devices, the status is reported at once.
            if (!monitoringDataSubDeviceToBeReset.Any())
            {
                RaiseResetMonitoringDataStatus(true);
                return;
            }

            var sd = monitoringDataSubDeviceToBeReset.Dequeue();

            ResetErrorofEachSubDevice(sd);
        }

        /// <summary>
        /// Allows to unlock all DALI for to activate the Special mode.
        /// </summary>
        /// <returns></returns>
        public bool ActivateSpecialMode()
        {
            // When no TDCF page exists, activation still proceeds. Only a page that reports itself
            // as unsupported blocks it.
            if (tdcfMPCPage != null && !tdcfMPCPage.IsSupported)
            {
                return false;
            }

            ecgDeviceStateMachine.CurrentState = tdcfActivateStateInstance.Instance(TDCFActivate);

            return true;
        }
        #endregion

        #region Programming

        /// <summary>
        /// This method is used to read configuration data from the ECG connected
        /// </summary>
        /// <param name="ecgDescription"></param>
        /// <param name="broadcast">if true broadcast the read commands</param>
        public void ReadConfiguration(ECGDescription ecgDescription, bool broadcast = true)
        {
            Broadcast = broadcast;
            IsScanMode = false;

            //Reset the states available in machine.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            programmingState = ProgrammingState.Read;

            EcgDescriptionToProgram = ecgDescription;

            InitializeMPCPages();

            // Progress totals are computed after the pages exist, because they depend on the
            // readable sub-devices.
            CalculateProgress();

            UpdateState(ECGStatesAction.ReadConfiguration);
        }

        /// <summary>
        /// Reads the monitoring data subdevice.
        /// </summary>
        /// <param name="ecgDescription"></param>
        /// <param name="subSetIndexOfMonitoringDataSubDevices"></param>
        public void ReadMonitoringDataSubDevice(ECGDescription ecgDescription, List<int> subSetIndexOfMonitoringDataSubDevices)
        {
            Broadcast = true;
            IsScanMode = false;

            //Reset the states available in machine.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            programmingState = ProgrammingState.ReadMonitoringData;

            EcgDescriptionToProgram = ecgDescription;
            EcgDescriptionToProgram.SetIntefaceType(ApplicationConstants.ProgInterfaceType.IEC);
            // Only monitoring data is kept in the description, so page setup and progress count
            // just those sub-devices. Because of that, this must run before InitializeMPCPages and
            // CalculateProgress.
            EcgDescriptionToProgram = EcgDescriptionToProgram.GetOnlyMonitoringDataFromEcgDescription(EcgDescriptionToProgram);

            InitializeMPCPages();
            CalculateProgress();

            PgmSettingsOEMLockAll = false;
            PgmSettingsIsFirstProgramming = true;
            PgmSettingsIsVerificationRequired = false;
            monitoringDataParameterSubsetIndex = subSetIndexOfMonitoringDataSubDevices;

            PgmSettingsUnlockCode = ApplicationVariables.ProgramSettings.UnlockCodeForMonitoringData;
            PgmSettingsUseFileCodeToUnlock = ApplicationVariables.ProgramSettings.UseCodeFromFileToUnclokMonitoringData;
            PgmSettingProgrammingMode = ApplicationVariables.ProgramSettings.MonitoringDataProgrammingMode;
            pgmSettingDisableFamilyProgramming = false;
            GetUnlockCode(PgmSettingsUseFileCodeToUnlock, PgmSettingsUnlockCode);

            if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master)
            {
                //Write Monitoring Data MPC shall happen in Factory mode.
                //Steps falling under Step 2 from SRD.

                //Step 1: Verify if master PWD is writeable.
                UpdateState(ECGStatesAction.VerifyMasterPWD);
            }
            else if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service)
            {
                UpdateState(ECGStatesAction.VerifyServicePWD);
            }
            else if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.User)
            {
                UpdateState(ECGStatesAction.ProgramInUserMode);
            }
            else
            {
                // Unknown modes fall back to master password verification here, unlike
                // WriteMonitoringDataParameter.
                UpdateState(ECGStatesAction.VerifyMasterPWD);
            }
        }

        /// <summary>
        /// Reads the property.
        /// </summary>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="parameterType">Type of the parameter.</param>
        /// <param name="broadcast">if set to <c>true</c> [broadcast].</param>
        public void ReadProperty(ECGDescription ecgDescription, ApplicationConstants.ParameterType parameterType, bool broadcast = true)
        {
            Broadcast = broadcast;
            IsScanMode = false;

            //Reset the states available in machine.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            programmingState = ProgrammingState.ReadProperty;
            EcgDescriptionToProgram = ecgDescription;
            InitializeMPCPages();

            GeneralPropReader generalPropReader = new GeneralPropReader(EcgDescriptionToProgram, this, false);
            // Removing before adding keeps exactly one subscription on this reader.
            generalPropReader.ProcessCompleted -= GeneralPropReader_ProcessCompleted;
            generalPropReader.ProcessCompleted += GeneralPropReader_ProcessCompleted;

            generalPropReader.ResponseReceived -= GeneralPropReader_ResponseReceived;
            generalPropReader.ResponseReceived += GeneralPropReader_ResponseReceived;

            generalPropReader.QueryParameter(parameterType);
        }

        #endregion

        public void StopProgramming(InitiatedBy initiatedBy)
        {
            // Only a user-initiated stop aborts the running DALI sequence. The stop action is sent
            // to the state machine in every case.
            if (initiatedBy == InitiatedBy.User)
            {
                AbortDaliSequence();
            }

            UpdateState(ECGStatesAction.StopProgramming);
        }

        /// <summary>
        /// This method is used to check the GTIN and FW version of the connected ECG with the ecgDescription information
        /// </summary>
        /// <param name="ecgDetails"></param>
        /// <param name="ecgDescription"></param>
        /// <returns></returns>
        public bool IsECGMatching(ECGDetails ecgDetails, ECGDescription ecgDescription)
        {
            if (ecgDescription == null || ecgDetails == null)
                return false;

            if (ecgDescription.MetaData.GTIN == ecgDetails.GTIN && ecgDescription.MetaData.FW_Major == ecgDetails.FWVersion)
            {
                //HW version will be 255 as it can be 0xff only if its Dual Mode ECG, in that case we need not match HW version.
                if (ecgDetails.HWVersion == 255 || ecgDescription.MetaData.HW_Major == ecgDetails.HWVersion)
                {
                    return true;
                }
            }
            return false;
        }

        public bool Equals(IECGDevice other)
        {
            if (other != null)
            {
                // If only one side has device info, control falls to the final return false.
                if (ECGInfo != null && other.ECGInfo != null)
                {
                    // With device info on both sides, equality needs the same short address, GTIN,
                    // serial number and firmware version.
                    if (ShortAddressAllocated == other.ShortAddressAllocated &&
                        ECGInfo.GTIN == other.ECGInfo.GTIN &&
                        ECGInfo.SerialNumber == other.ECGInfo.SerialNumber &&
                        ECGInfo.FWVersion == other.ECGInfo.FWVersion) return true;
                }
                else
                {
                    // Without device info, equality rests on the short address alone, and 255
                    // never counts as equal.
                    if (ShortAddressAllocated != 255 &&
                        ShortAddressAllocated == other.ShortAddressAllocated)
                    {
                        return true;
                    }
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// This method is used to check connected ECG status of On Or Off
        /// </summary>
        /// <param name="operationStatus"></param>
        /// <returns></returns>
        public bool CheckIfECGIsON(out FEIGStatusInfo.FEIGStatus operationStatus)
        {
            throw new NotSupportedException("This method is not supported in DALI/OT ECGs");
        }

        /// <summary>
        /// The serial number of a mapped description is read from NFC tags only.
        /// </summary>
        public bool GetECGSerialNumberInformationBasedOnMappedECGDescription(ECGDescription ecgDescription, out ulong serialNumber)
        {
            throw new NotSupportedException("This method is not supported in DALI/OT ECGs");
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Raises the multiple ECG connected.
        /// </summary>
        protected override void RaiseMultipleECGConnected()
        {
            // In scan mode, multiple devices are reported through the event. Otherwise they move
            // the state machine into its multiple-ECG state.
            if (IsScanMode)
            {
                if (MultipleECGsDetected != null)
                    MultipleECGsDetected(this, null);
            }
            else
            {
                UpdateState(ECGStatesAction.MultipleECGsDetected);
            }
        }

        /// <summary>
        /// Raises the connection change event.
        /// </summary>
        /// <param name="isConnected">if set to <c>true</c> [is connected].</param>
        /// <param name="queryPowerStatusOnly">if true, query for power status</param>
        /// <param name="ecgDetails"></param>
        protected override void RaiseConnectionChangeEvent(bool isConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails)
        {
            // In scan mode the connection is reported as a scan result instead of driving the
            // programming state machine.
            if (IsScanMode)
            {
                RaiseECGScanCompletedEvent(isConnected, queryPowerStatusOnly, ecgDetails);
                return;
            }
            if (isConnected)
            {
                //Means the database is still empty when the controller was not connected and we are connecting a device now.
                if (EcgDescriptionToProgram == null || EcgDescriptionToProgram.MetaData == null) return;

                // Power-status-only queries must not drive the matching state machine.
                if (queryPowerStatusOnly) return;

                //If currently connected device matches with ECG's meta data send ECG matching action.
                if (EcgDescriptionToProgram.MetaData.GTIN == ecgDetails.GTIN && EcgDescriptionToProgram.MetaData.FW_Major == ecgDetails.FWVersion)
                {
                    //HW version will be 255 as it can be 0xff only if its Dual Mode ECG, in that case we need not match HW version.
                    if (ecgDetails.HWVersion == 255 || EcgDescriptionToProgram.MetaData.HW_Major == ecgDetails.HWVersion)
                    {
                        UpdateState(ECGStatesAction.ECGMatching);
                        return;
                    }
                }
                UpdateState(ECGStatesAction.ECGDoesnotMatch);
            }
            else
            {
                UpdateState(ECGStatesAction.ECGNotConnected);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Monitoring data mpc page process completed event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MonitoringDataMPCPage_ProcessCompleted(object sender, PageProcessArgs e)
        {
            // While sub-devices remain queued, each completion starts the next reset, and the
            // overall status is reported only once the queue is empty. That status reflects only
            // the result of the last page process.
            if (monitoringDataSubDeviceToBeReset != null && monitoringDataSubDeviceToBeReset.Any())
            {
                var sd = monitoringDataSubDeviceToBeReset.Dequeue();

                ResetErrorofEachSubDevice(sd);
            }
            else
            {
                if (e.Result == PageProcessResult.Completed)
                {
                    RaiseResetMonitoringDataStatus(true);
                }
                else
                {
                    RaiseResetMonitoringDataStatus(false);
                }
            }
        }

        /// <summary>
        /// Raises the reset monitoring data status.
        /// </summary>
        /// <param name="status">if set to <c>true</c> [status].</param>
        private void RaiseResetMonitoringDataStatus(bool status)
        {
            if (ResetMDDataStatus != null)
            {
                ResetMDDataStatus(status);
            }
        }

        /// <summary>
        /// Programmables the conditions for compare data
        /// </summary>
        /// <returns></returns>
        private static Func<SubDevice, bool> ProgrammableConditionsForCompareData()
        {
            // The sub-devices named "Pwd2-1" and "Pwd1-1" are left out of the comparison, even
            // when they are marked for programming.
            return sd => sd.Programming && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase) && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Calculates the dali read progress changed.
        /// </summary>
        /// <param name="totalData">The total data.</param>
        /// <param name="receivedData">The received data.</param>
        private void CalculateDaliReadProgressChanged(int totalData, int receivedData)
        {
            // Any exception here is swallowed and not logged, so a zero totalData or zero readable
            // count never reaches the caller.
            try
            {
                lock (lockDaliReadProgres)
                {
                    if (readableSubDevices == null)
                    {
                        return;
                    }

                    // Each fully read sub-device counts one equal share of totalPercentage, and
                    // the sub-device in flight adds a fraction of a share for each data item
                    // received. For example, with 100 split over 4 readable sub-devices and 2
                    // already read, 5 of 10 items received gives 2 × 25 + 2.5 × 5 = 62.5, reported
                    // as 62.
                    var percentagePerSubDevice = totalPercentage / totalSubdevicereadable;
                    var progressPerSubDevice = (percentagePerSubDevice / totalData);
                    var readableSubDevicesCount = readableSubDevices.Count(x => x.Item2);

                    // The cast to int truncates rather than rounds, so progress stays below a full
                    // share until the next sub-device is marked read.
                    TotalReadProgress = (int)(readableSubDevicesCount * percentagePerSubDevice + progressPerSubDevice * receivedData);

                    RaiseProgressChange();
                }
            }
            catch
            {
                //No logging
            }
        }

        /// <summary>
        /// Calculates the dali write progress changed.
        /// </summary>
        /// <param name="totalData">The total data.</param>
        /// <param name="receivedData">The received data.</param>
        private void CalculateDaliWriteProgressChanged(int totalData, int receivedData)
        {
            try
            {
                lock (lockDaliWriteProgres)
                {
                    if (programmableSubDevices == null)
                    {
                        return;
                    }


                    var percentagePerSubDevice = totalPercentage / totalSubdeviceprogrammable;
                    var progressPerSubDevice = (percentagePerSubDevice / totalData);
                    var totalProgrammableSubDevicesCount = programmableSubDevices.Count(x => x.Item2);


                    TotalWriteProgress = (int)(totalProgrammableSubDevicesCount * percentagePerSubDevice + progressPerSubDevice * receivedData);

                    RaiseProgressChange();
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Calculates the read progress changed.
        /// </summary>
        /// <param name="subdeviceCount">The subdevice count.</param>
        /// <param name="totalData">The total data.</param>
        /// <param name="receivedData">The received data.</param>
        private void CalculateReadProgressChanged(int subdeviceCount, int totalData, int receivedData)
        {
            try
            {
                lock (lockReadProgres)
                {
                    if (readableSubDevices == null)
                    {
                        return;
                    }

                    // Here the fraction covers subdeviceCount shares at once. With 4 shares of 25
                    // and subdeviceCount 2 over 20 items, each item adds 2.5.
                    var percentagePerSubDevice = totalPercentage / totalSubdevicereadable;
                    var progressPerSubDevice = ((percentagePerSubDevice * subdeviceCount) / totalData);
                    var readableSubDevicesCount = readableSubDevices.Count(c => c.Item2);

                    TotalReadProgress = (int)(readableSubDevicesCount * percentagePerSubDevice + progressPerSubDevice * receivedData);

                    RaiseProgressChange();
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Calculates the write progress changed.
        /// </summary>
        /// <param name="subdeviceCount">The subdevice count.</param>
        /// <param name="totalData">The total data.</param>
        /// <param name="receivedData">The received data.</param>
        private void CalculateWriteProgressChanged(int subdeviceCount, int totalData, int receivedData)
        {
            try
            {
                lock (lockWriteProgres)
                {
                    if (programmableSubDevices == null)
                    {
                        return;
                    }

                    // This is the write counterpart of the read calculation. Only sub-devices
                    // whose Item2 flag is set count as finished.
                    var percentagePerSubDevice = totalPercentage / totalSubdeviceprogrammable;
                    var progressPerSubDevice = ((percentagePerSubDevice * subdeviceCount) / totalData);
                    var totalProgrammableSubDevicesCount = programmableSubDevices.Count(x => x.Item2);

                    TotalWriteProgress = (int)(totalProgrammableSubDevicesCount * percentagePerSubDevice + progressPerSubDevice * receivedData);

                    RaiseProgressChange();
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Error, ex);
            }
        }

        /// <summary>
        /// Programs the parameter.
        /// </summary>
        private void ProgramParameter()
        {
            GeneralPropWriter generalPropWriter = new GeneralPropWriter(EcgDescriptionToProgram, this, false);
            generalPropWriter.ProcessCompleted -= GeneralPropWrite_ProcessCompleted;
            generalPropWriter.ProcessCompleted += GeneralPropWrite_ProcessCompleted;
            // The dynamic cast picks the WriteParameter overload at run time from the actual type
            // of the stored value.
            generalPropWriter.WriteParameter(programmingParameterType, (dynamic)programmingParameterValue);
        }

        /// <summary>
        /// General property write process completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeneralPropWrite_ProcessCompleted(object sender, PageProcessArgs e)
        {
            // Only a Completed result advances the state machine. Any other result leaves the
            // state unchanged.
            if (e.Result == PageProcessResult.Completed)
            {
                UpdateState(ECGStatesAction.ProgramComplete);
            }
        }

        /// <summary>
        /// General property read process response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeneralPropReader_ResponseReceived(object sender, ValueEventArgs e)
        {
            if (ReadParameterValueReceived != null)
                ReadParameterValueReceived(sender, e);
        }

        /// <summary>
        /// Delegate of parameter read process completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GeneralPropReader_ProcessCompleted(object sender, PageProcessArgs e)
        {
            if (ReadParameterProcessCompleted != null)
                ReadParameterProcessCompleted(sender, e);
        }

        /// <summary>
        /// Delegate of parameter write process completed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void General_WriteParameterProcessCompleted(object sender, PageProcessArgs e)
        {
            if (WriteParameterProcessCompleted != null)
                WriteParameterProcessCompleted(sender, e);
        }

        /// <summary>
        /// Delegate of parameter write process response
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void General_WriteParameterResponseReceived(object sender, ValueEventArgs e)
        {
            if (WriteParameterResponseReceived != null)
                WriteParameterResponseReceived(sender, e);
        }
        #endregion

        #endregion
    }
}
