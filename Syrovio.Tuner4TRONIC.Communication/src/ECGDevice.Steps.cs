/*
 * Runs the programming, verification and reading of a DALI ECG as a chain of state machine steps.
 * Each step method attaches a handler to one page object (an MPC page, the memory bank reader or
 * the DALI setting page) and starts that page's work. When the page finishes, the handler turns
 * the result into an ECGStatesAction and passes it to UpdateState, which picks the next step.
 * Fields shared across steps carry the run's context: the programming state, the copied
 * description, the addressed-mode flags and the instance counters. Most steps remove a handler
 * before adding it, so it stays attached at most once however often the step runs. ResetState and
 * LeaveAddressedMode restore the saved address and counters when a run ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// The steps of the state machine of a DALI ECG (see InitializeStateTransition): each entry
    /// action starts one page of the ECG and the page's completion event reports the action that
    /// moves the machine on. With the DALI unit simulator no answer comes back; there the
    /// completion of each queued sequence moves the machine on (ECGDevice_DaliSequenceEnqueueComplete).
    /// </summary>
    internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>
    {
        #region Private Fields

        /// <summary>
        /// Set from the caller's settings at the start of a run. StartProgrammingRun reads it to
        /// decide whether the connected ECG is checked before the password steps; export runs and
        /// dummy devices skip that check even when it is true.
        /// </summary>
        private bool pgmSettingVerifyECGMatching;

        /// <summary>
        /// Short address saved when addressed mode starts, and restored by LeaveAddressedMode. It
        /// is also the base for instance addresses that InstanceShortAdressAllocated does not list:
        /// with 10 saved, instance 2 gets 12.
        /// </summary>
        private byte shortAddressBeforeAddressedMode = 255;

        /// <summary>
        /// Broadcast flag saved together with the short address when addressed mode starts, and
        /// written back when it ends.
        /// </summary>
        private bool broadcastBeforeAddressedMode = true;

        #endregion

        #region Programming run

        /// <summary>
        /// Starts programming the whole configuration: the DALI commands to run before programming
        /// first, when the configuration has them, then the check of the connected ECG and the
        /// password steps of the programming mode.
        /// </summary>
        private void ProgramConfigurationBasedOnSettings(bool firstPrograming, bool verifyProgramming, string unlockCode, bool useFileConfigurationLockCode,
                                                         ECGDescription ecgDescription, bool verifyECGMatching, bool oemLockAll,
                                                         ApplicationConstants.ProgrammingModes programmingMode, bool disableFamilyProgramming, bool broadcast)
        {
            // The addressing mode comes from the caller. IsScanMode is cleared, so a device info
            // answer during this run is not handled as a plain scan.
            Broadcast = broadcast;
            IsScanMode = false;
            // The run starts from the initial programming state, with ResetState handed to it as
            // the callback.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(ResetState);
            // The flags of the last run are cleared here so that its verification error, or its
            // DALI unlock, does not carry into this run.
            programmingState = ProgrammingState.Write;
            verificationError = null;
            queryDaliForVerification = false;
            unlockDaliSettingCommandSent = false;

            // Programming works on a copy, which loses the interface type the caller has set.
            EcgDescriptionToProgram = (ECGDescription)ecgDescription.SerializePlainFile(ecgDescription);
            // The interface type is taken from the first property of the first sub device that has
            // a property list. When no sub device has one, FirstOrDefault yields the default
            // value.
            EcgDescriptionToProgram.SetIntefaceType(ecgDescription.SubDevices.Where(x => x.PropertyList != null).SelectMany(x => x.PropertyList).Select(x => x.InterfaceType).FirstOrDefault());

            PgmSettingsIsFirstProgramming = firstPrograming;
            PgmSettingsIsVerificationRequired = verifyProgramming;
            PgmSettingsOEMLockAll = oemLockAll;
            PgmSettingsUseFileCodeToUnlock = useFileConfigurationLockCode;
            PgmSettingsUnlockCode = unlockCode;
            PgmSettingProgrammingMode = programmingMode;
            pgmSettingDisableFamilyProgramming = disableFamilyProgramming;
            pgmSettingVerifyECGMatching = verifyECGMatching;

            // The pages are set up only after the copy and all settings are stored, and the
            // progress totals are worked out after that.
            InitializeMPCPages();
            CalculateProgress();

            // OEM mode unlocks the password pages with a number, the other modes the MSK page with
            // a hex code.
            if (programmingMode == ApplicationConstants.ProgrammingModes.OEM)
            {
                // ushort.TryParse leaves pwd at 0 when it fails. So "12ab", or "70000" (too large
                // for ushort), is sent on as 0.
                ushort pwd;
                ushort.TryParse(unlockCode, out pwd);
                GetUnlockCode(useFileConfigurationLockCode, pwd);
            }
            else
            {
                GetUnlockCode(useFileConfigurationLockCode, unlockCode);
            }

            // With pre-processing commands the machine enters their own state, and
            // StartProgrammingRun is put off until DaliPreProcessing_ProcessCompleted finds the
            // queue empty.
            if (EcgDescriptionToProgram.IsDaliPreProcessingCommandsSupportedInConfiguration)
            {
                ecgDeviceStateMachine.CurrentState = programPreProcessingDaliCommandsInitialStateInstance.Instance();
                UpdateState(ECGStatesAction.ExecutePreprocessingDaliCommands);
                return;
            }

            StartProgrammingRun();
        }

        /// <summary>
        /// Checks the connected ECG against the description when asked (not when the commands are
        /// only exported), then starts the password steps.
        /// </summary>
        private void StartProgrammingRun()
        {
            // The initiated event gets the connected ECG's info, with the device type filled in
            // from the description. The event is not raised when the commands are only exported.
            if (ProgrammingInitiated != null && ECGInfo != null && !exportDaliCommandStreamToFile)
            {
                ECGInfo.DeviceType = EcgDescriptionToProgram.MetaData.DeviceTypeName;
                ProgrammingInitiated(ECGInfo);
            }

            if (pgmSettingVerifyECGMatching && !exportDaliCommandStreamToFile && !EcgDescriptionToProgram.MetaData.IsDummyDevice)
            {
                UpdateState(ECGStatesAction.VerifyECGMatching);
            }
            else
            {
                // When the check is skipped, the run goes on exactly as after a successful match.
                ECGMatchSuccessfull();
            }
        }

        /// <summary>
        /// Queries the device details for the check before programming. Unlike a scan, the answer
        /// is matched against the description in RaiseConnectionChangeEvent.
        /// </summary>
        private void ScanDeviceInfo(ECGDescription ecgDescriptionToBeProgrammed, bool isStoreScannedDetails)
        {
            // The overload is called with false as its last argument. IsScanMode is set only after
            // that call returns: it is true unless the scanned details are to be stored.
            ScanDeviceInfo(ecgDescriptionToBeProgrammed, Broadcast, false);
            IsScanMode = !isStoreScannedDetails;
        }

        private void ProgramPreProcessingDaliCommands()
        {
            // The whole queue is built first, the handler is attached once, and only the first
            // batch is started. Every later batch is started from the completion handler.
            daliCommandsProcessingPage.GeneratePreProcessingDaliCommandsSequenceQueue(null);
            daliCommandsProcessingPage.ProcessCompleted -= DaliPreProcessing_ProcessCompleted;
            daliCommandsProcessingPage.ProcessCompleted += DaliPreProcessing_ProcessCompleted;
            daliCommandsProcessingPage.CreateDaliSequenceItemForProcessing();
        }

        private void ProgramPostProcessingDaliCommands()
        {
            // Same pattern as the pre-processing commands, but the queue is built from the
            // post-processing commands and completions go to DaliPostProcessing_ProcessCompleted.
            daliCommandsProcessingPage.GeneratePostProcessingDaliCommandsSequenceQueue(null);
            daliCommandsProcessingPage.ProcessCompleted -= DaliPostProcessing_ProcessCompleted;
            daliCommandsProcessingPage.ProcessCompleted += DaliPostProcessing_ProcessCompleted;
            daliCommandsProcessingPage.CreateDaliSequenceItemForProcessing();
        }

        /// <summary>
        /// Runs the queued commands one batch after the other, then starts programming.
        /// </summary>
        private void DaliPreProcessing_ProcessCompleted(object sender, PageProcessArgs e)
        {
            // While batches remain, each completion starts the next one and returns. Only the
            // completion that finds the queue empty goes on to look at the result.
            if (daliCommandsProcessingPage.DaliCommandItemQueue != null && daliCommandsProcessingPage.DaliCommandItemQueue.Any())
            {
                daliCommandsProcessingPage.CreateDaliSequenceItemForProcessing();
                return;
            }

            // The handler is detached before the result is used, so later completions of the same
            // page, such as the post-processing commands, do not come back here.
            daliCommandsProcessingPage.ProcessCompleted -= DaliPreProcessing_ProcessCompleted;
            if (e.Result == PageProcessResult.Failed)
            {
                UpdateState(ECGStatesAction.TerminateProgramming);
                return;
            }

            // The machine goes back to the initial programming state, this time without a
            // callback, before the programming run starts.
            ecgDeviceStateMachine.CurrentState = programInitialStateInstance.Instance(null);
            StartProgrammingRun();
        }

        private void ProgramNonLockableMPCs()
        {
            SubscribeProcessCompleted(genMPCProgrammer);
            // In multiple instance mode the broadcast pass writes the common sub devices and each
            // addressed pass the sub devices of its instance.
            genMPCProgrammer.ProgramNonLockableMPCs(isProgrammingInAddressedMode);
        }

        private void Program3DIMProtectedMPCs()
        {
            // The password 1, password 2 and emergency steps below follow this same pattern, each
            // calling one write method of the shared programmer. Completions go to
            // MPCPage_ProcessCompleted.
            SubscribeProcessCompleted(genMPCProgrammer);
            genMPCProgrammer.Program3DIMProtectedMPCs();
        }

        private void ProgramPWD1ProtectedMPCs()
        {
            SubscribeProcessCompleted(genMPCProgrammer);
            genMPCProgrammer.ProgramPassword1ProtectedMpCs();
        }

        private void ProgramPWD2ProtectedMPCs()
        {
            SubscribeProcessCompleted(genMPCProgrammer);
            genMPCProgrammer.ProgramPassword2ProtectedMPCs();
        }

        private void ProgramEmergencyMode()
        {
            SubscribeProcessCompleted(genMPCProgrammer);
            genMPCProgrammer.ProgramEmergencyMode();
        }

        private void ProgramGFMPageMPC()
        {
            // The GFM step writes only the DALI auto addressing byte. Its completion goes through
            // the same handler as the general MPC steps.
            gfmMPCPage.ProcessCompleted -= MPCPage_ProcessCompleted;
            gfmMPCPage.ProcessCompleted += MPCPage_ProcessCompleted;
            gfmMPCPage.WriteGFMDALIAutoAddressingByte();
        }

        private void ProgramMSKMPCPageinMasterMode()
        {
            mskMPCPage.MSKPageProgramComplete -= MPCPageProgramComplete;
            mskMPCPage.MSKPageProgramComplete += MPCPageProgramComplete;
            // Master mode passes the stored unlock code straight to the MSK page. The page's own
            // completion event moves the machine on through MPCPageProgramComplete.
            mskMPCPage.ProgramMSKSubdeviceParametersinMasterMode(PgmSettingsUnlockCode, null);
        }

        private void ProgramDaliSetting()
        {
            daliSettingPage.ProcessCompleted -= DaliSettingPageProcessCompleted;
            // The same handler stays attached to this page until QueryDaliSettings detaches it.
            daliSettingPage.ProcessCompleted += DaliSettingPageProcessCompleted;
            daliSettingPage.ProgramDaliSettings(null);
        }

        /// <summary>
        /// Queries the DALI settings: read back after programming, for verification or for a read.
        /// </summary>
        private void QueryDaliSettings()
        {
            // The programming completion handler is detached first, so the query's result is
            // reported only through DaliParamsQueryComplete.
            daliSettingPage.ProcessCompleted -= DaliSettingPageProcessCompleted;
            daliSettingPage.DaliParamsQueryComplete -= DaliSettingPageDaliParamsQueryComplete;
            daliSettingPage.DaliParamsQueryComplete += DaliSettingPageDaliParamsQueryComplete;
            // The flag is true only in a read run; after programming, the query runs with false.
            daliSettingPage.QueryDaliParameters(programmingState == ProgrammingState.Read);
        }

        private void QueryDaliDaliLockStatus()
        {
            emergencyModeMpcPage.DaliParamLockBitReadComplete -= EmmpcPageDaliParamLockBitReadComplete;
            emergencyModeMpcPage.DaliParamLockBitReadComplete += EmmpcPageDaliParamLockBitReadComplete;
            // EmmpcPageDaliParamLockBitReadComplete gets the status of the configuration lock
            // byte; UnlockDaliSettings below needs that byte.
            emergencyModeMpcPage.GetConfigLockByteStatus(null);
        }

        private void UnlockDaliSettings(DaliParamConfigInfo daliConfigInfo)
        {
            emergencyModeMpcPage.DaliParamUnlockComplete -= EmMPCPageDaliParamUnlockComplete;
            emergencyModeMpcPage.DaliParamUnlockComplete += EmMPCPageDaliParamUnlockComplete;
            // The lock byte given to the unlock is the one carried in daliConfigInfo.
            emergencyModeMpcPage.UnlockDaliConfig(daliConfigInfo.ConfigLockBye, null);
        }

        private void TDCFActivate()
        {
            tdcfMPCPage.ProcessCompleted -= MPCPage_ProcessCompleted;
            tdcfMPCPage.ProcessCompleted += MPCPage_ProcessCompleted;
            tdcfMPCPage.ActivateTDCFMode(null);
        }

        /// <summary>
        /// Reads the bytes that hold bits of sub devices to be programmed, so the other bits are
        /// written back unchanged.
        /// </summary>
        private void ReadByteValue()
        {
            generalMPCBitHandler.ProcessCompleted -= GeneralMPCBitHandler_ProcessCompleted;
            generalMPCBitHandler.ProcessCompleted += GeneralMPCBitHandler_ProcessCompleted;
            // GeneralMPCBitHandler_ProcessCompleted turns any result except Failed into
            // ReadComplete.
            generalMPCBitHandler.ReadByteValue();
        }

        /// <summary>
        /// Writes the monitoring data parameter; in the state for insufficient permission it only
        /// reports that.
        /// </summary>
        private void ProgramMonitoringDataParameter()
        {
            // In the insufficient permission state nothing is written. The completion handler
            // receives a PermissionNotSufficient result at once, as if the write had ended that
            // way.
            if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.ProgrammingFailedDueToInsufficeintPermission)
            {
                General_WriteParameterProcessCompleted(this, new PageProcessArgs(PageProcessResult.PermissionNotSufficient));
                return;
            }

            // A new writer is made on every call, so its handlers are added without being removed
            // first. Both handlers get its completion, in the order they were added.
            GeneralPropWriter generalPropWriter = new GeneralPropWriter(EcgDescriptionToProgram, this, false);
            generalPropWriter.ProcessCompleted += General_WriteParameterProcessCompleted;
            generalPropWriter.ProcessCompleted += GeneralPropWrite_ProcessCompleted;
            // The allocation, bytes and subset indexes written are the monitoring data fields that
            // were prepared before this step.
            generalPropWriter.WriteMonitoringDataParameter(monitoringDataActualAllocation, monitoringDataBytes, monitoringDataParameterSubsetIndex);
        }

        private void ResetErrorofEachSubDevice(SubDevice subDevice)
        {
            monitoringDataMPCPage.ProcessCompleted -= MonitoringDataMPCPage_ProcessCompleted;
            monitoringDataMPCPage.ProcessCompleted += MonitoringDataMPCPage_ProcessCompleted;
            // One call resets the error counters of the single sub device it is given; completion
            // goes to MonitoringDataMPCPage_ProcessCompleted.
            monitoringDataMPCPage.ResetErrorCounters(subDevice);
        }

        /// <summary>
        /// The sequences to compare were collected while they were written, by the progress
        /// handlers of the pages.
        /// </summary>
        private void UpdateDaliSequenceToBeProgrammedQueue()
        {
            UpdateState(ECGStatesAction.UpdateComplete);
        }

        /// <summary>
        /// Ends the run, or programs the next instance in addressed mode.
        /// </summary>
        private void ProgrammingComplete()
        {
            // In addressed mode the next instance is programmed while instances remain. Because
            // the counter is raised after each switch, with 3 instances: after instance 0 it is 1,
            // then 2; after instance 2 it is 3, and 3 < 3 ends the run.
            if (isProgrammingInAddressedMode && currentInstanceToBeProgrammed < maxInstanceSupported)
            {
                SwitchToAddressedProgrammingState();
                return;
            }

            // The saved address and broadcast flag are restored first. Write progress is set to
            // 100, and read progress to 100 only when verification was asked for. Either way
            // RaiseProgressChange reports 100: 200 / 2 with verification, 100 + 0 without.
            LeaveAddressedMode();
            TotalWriteProgress = 100;
            TotalReadProgress = PgmSettingsIsVerificationRequired ? 100 : 0;
            RaiseProgressChange();
        }

        #endregion

        #region Verification

        /// <summary>
        /// Reads back what was written; the DALI settings are queried after the memory banks.
        /// </summary>
        private void VerifyPrograming()
        {
            // Only the failure event is attached here. While the machine is in the Verification
            // state, MemBankReaderReadFailed turns a failure into VerifyFailed.
            memBankReader.ReadFailed -= MemBankReaderReadFailed;
            memBankReader.ReadFailed += MemBankReaderReadFailed;
            memBankReader.ReadAllSubdevices(null, false, isProgrammingInAddressedMode);
        }

        private void MemBankReaderReadCompleteForVerification()
        {
            // The DALI settings are read back only when the page exists, is supported and is
            // readable. Otherwise the comparison starts at once.
            if (daliSettingPage != null && daliSettingPage.IsSupported && daliSettingPage.IsReadable)
            {
                QueryDaliSettings();
            }
            else
            {
                CompareData();
            }
        }

        private void VerificationSuccessfull()
        {
            // As in ProgrammingComplete, a verified instance leads to programming the next one
            // until the counter reaches the maximum. Only then is ProgramComplete reported.
            if (isProgrammingInAddressedMode && currentInstanceToBeProgrammed < maxInstanceSupported)
            {
                SwitchToAddressedProgrammingState();
                return;
            }

            UpdateState(ECGStatesAction.ProgramComplete);
        }

        private void Verificationfailed()
        {
            // UpdateState is started as a separate task, and Verificationfailed returns without
            // waiting for the termination to run.
            Task.Factory.StartNew(() => UpdateState(ECGStatesAction.TerminateProgramming));
        }

        #endregion

        #region Reading

        /// <summary>
        /// Reads the sub devices; isRootReading writes the values read into the description.
        /// </summary>
        private void ReadConfiguration(bool isRootReading, bool isReadingAddressedMode = false)
        {
            // The maximum number of instances is read again from the description before every
            // read, because the instance checks below depend on it.
            maxInstanceSupported = EcgDescriptionToProgram.MetaData.SupportedMaxInstance;
            // Both events are detached, then attached, so one read reports once, either
            // ReadComplete or ReadFailed.
            memBankReader.ReadComplete -= MemBankReaderReadComplete;
            memBankReader.ReadComplete += MemBankReaderReadComplete;
            memBankReader.ReadFailed -= MemBankReaderReadFailed;
            memBankReader.ReadFailed += MemBankReaderReadFailed;
            memBankReader.ReadAllSubdevices(null, isRootReading, isReadingAddressedMode);
        }

        private void MemBankReaderReadComplete()
        {
            UpdateState(ECGStatesAction.ReadComplete);
        }

        private void MemBankReaderReadFailed()
        {
            // The same failure leads to VerifyFailed during verification and to ReadFailed in
            // every other state.
            UpdateState(ecgDeviceStateMachine.CurrentState.MyState == ECGStates.Verification ? ECGStatesAction.VerifyFailed : ECGStatesAction.ReadFailed);
        }

        private void MemBankReaderProgress(List<string> subdevices, int totalSequence, int received, DaliSequence sequence)
        {
            // Progress is ignored until the list of sequences read and the list of readable sub
            // devices both exist.
            if (daliSequenceRead == null || readableSubDevices == null)
            {
                return;
            }

            // Each sequence is tagged with its instance. The programming counter is raised right
            // after each switch, so it is one ahead: programming instance 1 leaves it at 2, and
            // the tag is 1. The read counter is raised before each switch, so it is used as it is.
            // Broadcast reads use 0.
            int instance = isProgrammingInAddressedMode ? currentInstanceToBeProgrammed - 1 : isReadingInAddressedMode ? currentInstanceToBeRead : 0;
            daliSequenceRead.Add(new Tuple<DaliSequence, int>(sequence, instance));
            CalculateReadProgressChanged(subdevices.Count(), totalSequence, received);

            // Once every sequence has arrived, each listed sub device is marked as read. Tuples
            // cannot be changed, so the first unread entry with that name is replaced by a new
            // entry set to true.
            if (totalSequence == received)
            {
                foreach (string subdevice in subdevices)
                {
                    var page = readableSubDevices.FirstOrDefault(x => x.Item1 == subdevice && x.Item2 == false);
                    if (page != null)
                    {
                        readableSubDevices.Remove(page);
                        readableSubDevices.Add(new Tuple<string, bool>(page.Item1, true));
                    }
                }
            }
        }

        private void ReadingComplete()
        {
            // The special case and the serial number are handled while the address of the last
            // instance is still set. Only then is the original address restored and the
            // description put back to instance 0.
            HandleStepDIMInverseReadingSpecialCase();
            UpdateECGSerialNumberToMonitoringData();
            LeaveAddressedMode();
            EcgDescriptionToProgram.SetInstanceValue(0);
            TotalReadProgress = 100;
            RaiseProgressChange();
        }

        /// <summary>
        /// Puts the serial number of the ECG into the monitoring data read.
        /// </summary>
        private void UpdateECGSerialNumberToMonitoringData()
        {
            // Nothing is done without ECG info, without a description, or without a readable
            // ValData sub device. A missing feature or data object is created first, so the serial
            // number always has a place to go.
            if (ECGInfo == null || EcgDescriptionToProgram == null
                || !EcgDescriptionToProgram.SubDevices.Any(x => x.PgmName.Contains("ValData") && x.Readable))
            {
                return;
            }

            if (EcgDescriptionToProgram.MonitoringDataFeature == null)
            {
                EcgDescriptionToProgram.MonitoringDataFeature = new FeatureMonitoringData();
            }

            if (EcgDescriptionToProgram.MonitoringDataFeature.MonitoringData == null)
            {
                EcgDescriptionToProgram.MonitoringDataFeature.MonitoringData = new ValuableData();
            }

            EcgDescriptionToProgram.MonitoringDataFeature.MonitoringData.SerialNumber = ECGInfo.SerialNumber.ToString();
        }

        private bool CheckIfAnySubDeviceInstanceToBeReadFromECG()
        {
            // The read counter starts at -1. With 2 instances: -1 + 1 < 2 reads instance 0, 0 + 1
            // < 2 reads instance 1, and 1 + 1 < 2 stops. The description also needs a readable sub
            // device that supports multiple instances.
            return currentInstanceToBeRead + 1 < maxInstanceSupported
                && EcgDescriptionToProgram.SubDevices.Any(x => x.Readable && x.IsMultipleInstanceSupported);
        }

        private bool CheckIfAnyDaliSettingsInstanceToBeReadFromECG()
        {
            // Same counter test as for the sub devices, but applied to the DALI properties, which
            // must exist, be readable and support multiple instances.
            return currentInstanceToBeRead + 1 < maxInstanceSupported && EcgDescriptionToProgram.DaliProperties != null
                && EcgDescriptionToProgram.DaliProperties.Readable && EcgDescriptionToProgram.DaliProperties.IsMultipleInstanceSupported;
        }

        #endregion

        #region Addressed mode

        /// <summary>
        /// Addresses the next instance of a multiple instance ECG by its own short address (from
        /// InstanceShortAdressAllocated, else following the ECG's address).
        /// </summary>
        private void SwitchToAddressedProgrammingState()
        {
            // The address and broadcast flag are saved only when neither addressed mode is already
            // active. This keeps the ECG's own values from being overwritten by an instance
            // address.
            if (!isProgrammingInAddressedMode && !isReadingInAddressedMode)
            {
                shortAddressBeforeAddressedMode = ShortAddressAllocated;
                broadcastBeforeAddressedMode = Broadcast;
            }

            maxInstanceSupported = EcgDescriptionToProgram.MetaData.SupportedMaxInstance;
            int instance;
            // Reads raise the counter before use (starting from -1, the first instance is 0).
            // Programming uses the counter, then raises it (starting from 0, the first instance is
            // 0).
            if (programmingState == ProgrammingState.Read)
            {
                isReadingInAddressedMode = true;
                instance = ++currentInstanceToBeRead;
            }
            else
            {
                isProgrammingInAddressedMode = true;
                instance = currentInstanceToBeProgrammed++;
            }

            // Addressed mode never broadcasts. A listed instance address is used when the list has
            // an entry at that index; otherwise the saved address plus the instance is used.
            Broadcast = false;
            ShortAddressAllocated = InstanceShortAdressAllocated != null && InstanceShortAdressAllocated.Count > instance
                ? InstanceShortAdressAllocated[instance]
                : (byte)(shortAddressBeforeAddressedMode + instance);
            // The description is switched to the chosen instance before the state machine is told
            // that the switch is done.
            EcgDescriptionToProgram.SetInstanceValue(instance);
            UpdateState(ECGStatesAction.SwitchInstanceCompleted);
        }

        private void LeaveAddressedMode()
        {
            // The saved values are restored only when an addressed mode was active; otherwise the
            // current address and broadcast flag are kept. The counters are always reset, the read
            // counter to -1 so that the next switch reads instance 0.
            if (isProgrammingInAddressedMode || isReadingInAddressedMode)
            {
                ShortAddressAllocated = shortAddressBeforeAddressedMode;
                Broadcast = broadcastBeforeAddressedMode;
            }

            isProgrammingInAddressedMode = false;
            isReadingInAddressedMode = false;
            currentInstanceToBeProgrammed = 0;
            currentInstanceToBeRead = -1;
        }

        #endregion

        #region Passwords

        private void OTPageVerification()
        {
            otmpcPage.ProcessCompleted -= OtMpcPageCompleted;
            otmpcPage.ProcessCompleted += OtMpcPageCompleted;
            otmpcPage.OTPagePasswordReadComplete -= OtMPCPagePassReadComplete;
            otmpcPage.OTPagePasswordReadComplete += OtMPCPagePassReadComplete;
            // The password arrives through OtMPCPagePassReadComplete. A page that is not supported
            // is reported through OtMpcPageCompleted instead.
            otmpcPage.GetPassword(null);
        }

        /// <summary>
        /// Compares the (encrypted) password of the OT page with the unlock code; 0 means the page
        /// is not protected.
        /// </summary>
        private void OtMPCPagePassReadComplete(ushort passwordInDevice)
        {
            if (passwordInDevice == 0)
            {
                UpdateState(ECGStatesAction.DeviceNotProtected);
            }
            else
            {
                // The device value is compared as decimal text with the stored code string. So
                // 1234 matches "1234", but not "01234".
                UpdateState(passwordInDevice.ToString() == PgmSettingsUnlockCode ? ECGStatesAction.PasswordMatching : ECGStatesAction.PasswordDoesnotMatch);
            }
        }

        private void OtMpcPageCompleted(object sender, PageProcessArgs e)
        {
            // Only NotSupported is acted on here. A supported page moves the machine on through
            // its password read event.
            if (e.Result == PageProcessResult.NotSupported)
            {
                UpdateState(ECGStatesAction.DeviceNotProtected);
            }
        }

        private void PWD1ReadStatus()
        {
            pwd1MPCPage.PWD1PagePasswordStatusReadComplete -= Pwd1PagePWD1PagePasswordReadComplete;
            pwd1MPCPage.PWD1PagePasswordStatusReadComplete += Pwd1PagePWD1PagePasswordReadComplete;
            pwd1MPCPage.GetPasswordStatus(null);
        }

        private void PWD1OpenLock()
        {
            pwd1MPCPage.PWD1PageUnlockComplete -= Pwd1PageUnlockComplete;
            pwd1MPCPage.PWD1PageUnlockComplete += Pwd1PageUnlockComplete;
            ushort unlockCode;
            // A code that does not parse as a ushort is sent as 0.
            ushort.TryParse(PgmSettingsUnlockCode, out unlockCode);
            pwd1MPCPage.UnlockPassword(unlockCode, null);
        }

        private void Pwd1PageUnlockComplete()
        {
            // After an unlock the status is read again. Since the machine is then in UnlockPWD1,
            // the status handler reports whether the unlock worked rather than whether the page is
            // locked.
            pwd1MPCPage.GetPasswordStatus(null);
        }

        /// <summary>
        /// Decides from the status of the password 1 page whether it has to be unlocked, or
        /// (after the unlock) whether that worked.
        /// </summary>
        private void Pwd1PagePWD1PagePasswordReadComplete(PwdStatusInfo pwdStatusInfo)
        {
            // A time lock wins over every other case, including right after an unlock.
            if (pwdStatusInfo.TimeLock)
            {
                UpdateState(ECGStatesAction.PWD1TimeLocked);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.UnlockPWD1)
            {
                UpdateState(pwdStatusInfo.PwdLocked ? ECGStatesAction.PWD1UnlockFailed : ECGStatesAction.PWD1UnlockSuccesffull);
            }
            else
            {
                UpdateState(pwdStatusInfo.PwdLocked ? ECGStatesAction.PWD1Locked : ECGStatesAction.DeviceNotProtected);
            }
        }

        private void PWD1PagePasswordLock()
        {
            pwd1MPCPage.ProcessCompleted -= MPCPage_ProcessCompleted;
            pwd1MPCPage.ProcessCompleted += MPCPage_ProcessCompleted;
            // The lock step is attached to both the general completion event and the page's lock
            // event; MPCPage_ProcessCompleted also turns a Failed result into termination.
            pwd1MPCPage.PWD1PageLockComplete -= MPCPageProgramComplete;
            pwd1MPCPage.PWD1PageLockComplete += MPCPageProgramComplete;
            pwd1MPCPage.LockPassword(null);
        }

        private void PWD2ReadStatus()
        {
            pwd2MPCPage.PWD2PagePasswordStatusReadComplete -= Pwd2PagePWD2PagePasswordReadComplete;
            pwd2MPCPage.PWD2PagePasswordStatusReadComplete += Pwd2PagePWD2PagePasswordReadComplete;
            pwd2MPCPage.GetPasswordStatus(null);
        }

        private void PWD2OpenLock()
        {
            pwd2MPCPage.PWD2PageUnlockComplete -= Pwd2PageUnlockComplete;
            pwd2MPCPage.PWD2PageUnlockComplete += Pwd2PageUnlockComplete;
            ushort unlockCode;
            // As for password 1: the status is read again after the unlock, and a code that does
            // not parse is sent as 0.
            ushort.TryParse(PgmSettingsUnlockCode, out unlockCode);
            pwd2MPCPage.UnlockPassword(unlockCode, null);
        }

        private void Pwd2PageUnlockComplete()
        {
            pwd2MPCPage.GetPasswordStatus(null);
        }

        private void Pwd2PagePWD2PagePasswordReadComplete(PwdStatusInfo pwdStatusInfo)
        {
            if (pwdStatusInfo.TimeLock)
            {
                UpdateState(ECGStatesAction.PWD2TimeLocked);
            }
            else if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.UnlockPWD2)
            {
                UpdateState(pwdStatusInfo.PwdLocked ? ECGStatesAction.PWD2UnlockFailed : ECGStatesAction.PWD2UnlockSuccesffull);
            }
            else
            {
                UpdateState(pwdStatusInfo.PwdLocked ? ECGStatesAction.PWD2Locked : ECGStatesAction.DeviceNotProtected);
            }
        }

        private void PWD2PagePasswordLock()
        {
            pwd2MPCPage.ProcessCompleted -= MPCPage_ProcessCompleted;
            pwd2MPCPage.ProcessCompleted += MPCPage_ProcessCompleted;
            pwd2MPCPage.PWD2PageLockComplete -= MPCPageProgramComplete;
            pwd2MPCPage.PWD2PageLockComplete += MPCPageProgramComplete;
            pwd2MPCPage.LockPassword(null);
        }

        private void MasterPWDReadStatus()
        {
            // The master and service status events share one handler. The programming mode, not
            // which event fired, decides which password is unlocked.
            mskMPCPage.MSKPageMasterPasswordStatusReadComplete -= MskPagePasswordStatusReadComplete;
            mskMPCPage.MSKPageMasterPasswordStatusReadComplete += MskPagePasswordStatusReadComplete;
            mskMPCPage.GetMasterPasswordStatus(null);
        }

        private void ServicePWDReadStatus()
        {
            mskMPCPage.MSKPageServicePasswordStatusReadComplete -= MskPagePasswordStatusReadComplete;
            mskMPCPage.MSKPageServicePasswordStatusReadComplete += MskPagePasswordStatusReadComplete;
            mskMPCPage.GetServicePasswordStatus(null);
        }

        /// <summary>
        /// A set master (service) password has to be unlocked; without one the page is unlocked
        /// with the default password.
        /// </summary>
        private void MskPagePasswordStatusReadComplete(object sender, MSKPagePwdStatusInfo pwdStatusInfo)
        {
            if (!pwdStatusInfo.PWdSet)
            {
                UpdateState(ECGStatesAction.DeviceNotProtected);
            }
            else
            {
                // A set password in Service mode leads to the service unlock; in any other mode it
                // leads to the master unlock.
                UpdateState(PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service ? ECGStatesAction.UnlockServicePWD : ECGStatesAction.UnlockMasterPWD);
            }
        }

        private void WriteUnLockMasterPassword()
        {
            UnlockMSKPage(true, PgmSettingsUnlockCode);
        }

        private void WriteUnLockDefaultMasterPassword()
        {
            // Same path as the stored code, but with the fixed default code given here.
            UnlockMSKPage(true, "0x00000000");
        }

        private void WriteUnLockServicePassword()
        {
            UnlockMSKPage(false, PgmSettingsUnlockCode);
        }

        private void WriteUnLockDefaultServicePassword()
        {
            UnlockMSKPage(false, "0x00000000");
        }

        /// <summary>
        /// Writes the unlock code into the MSK page. A wrong code is refused by the ECG, which the
        /// DALI unit reports as a write response mismatch.
        /// </summary>
        private void UnlockMSKPage(bool isMasterPassword, string unlockCode)
        {
            // The flag picks the master or the service unlock call and its completion event. The
            // success event is the only outcome handled here; a refused code arrives as a write
            // response mismatch through UpdateState.
            if (isMasterPassword)
            {
                mskMPCPage.MSKPageMasterPasswordUnlockComplete -= MskPageMasterPasswordUnlockComplete;
                mskMPCPage.MSKPageMasterPasswordUnlockComplete += MskPageMasterPasswordUnlockComplete;
                mskMPCPage.UnlockMasterPassword(unlockCode, null);
            }
            else
            {
                mskMPCPage.MSKPageServicePasswordUnlockComplete -= MskPageServicePasswordUnlockComplete;
                mskMPCPage.MSKPageServicePasswordUnlockComplete += MskPageServicePasswordUnlockComplete;
                mskMPCPage.UnlockServicePassword(unlockCode, null);
            }
        }

        private void MskPageMasterPasswordUnlockComplete()
        {
            UpdateState(ECGStatesAction.MasterPWDUnlockSuccesffull);
        }

        private void MskPageServicePasswordUnlockComplete()
        {
            UpdateState(ECGStatesAction.ServicePWDUnlockSuccessfull);
        }

        private void GetPermissionServiceAccessLevelData()
        {
            mskMPCPage.MSKPagePermissionLevelReadComplete -= MskPagePermissionLevelReadComplete;
            mskMPCPage.MSKPagePermissionLevelReadComplete += MskPagePermissionLevelReadComplete;
            mskMPCPage.GetPermissionServiceAccessLevelData(null);
        }

        private void GetPermissionUserAccessLevelData()
        {
            mskMPCPage.MSKPagePermissionLevelReadComplete -= MskPagePermissionLevelReadComplete;
            mskMPCPage.MSKPagePermissionLevelReadComplete += MskPagePermissionLevelReadComplete;
            mskMPCPage.GetPermissionUserAccessLevelData(null);
        }

        /// <summary>
        /// Marks the properties the permission read from the ECG does not allow to write as not
        /// programmable.
        /// </summary>
        private void MskPagePermissionLevelReadComplete(object sender, MSKPagePermissionLevelData permissionLevelData)
        {
            // The service permission is used in Service mode, and the user permission in every
            // other mode.
            long permission = PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service ? permissionLevelData.PermissionService : permissionLevelData.PermissionUser;
            // The page turns the mode and permission value into the list of properties that may
            // not be written, and the description marks those properties as not programmable.
            EcgDescriptionToProgram.SetIsProgrammableValueofEachMPCProperty(mskMPCPage.GetListofInsufficientPermissionValue(PgmSettingProgrammingMode, permission));
            UpdateState(ECGStatesAction.ReadComplete);
        }

        /// <summary>
        /// In master mode no permission is read from the ECG.
        /// </summary>
        private void GetPermissionInSufficientAccessLevelDataInMasterMode()
        {
            // Master mode asks the page for its list with a permission value of 0.
            EcgDescriptionToProgram.SetIsProgrammableValueofEachMPCProperty(mskMPCPage.GetListofInsufficientPermissionValue(ApplicationConstants.ProgrammingModes.Master, 0));
            UpdateState(ECGStatesAction.ReadComplete);
        }

        /// <summary>
        /// Checks that the monitoring data may be written (the ValData sub device to be written is
        /// programmable, or the mode is Rework) or read (every ValData sub device is readable).
        /// </summary>
        private bool CheckIfMonitoringDataHasSufficientPermissionToProgramData()
        {
            if (programmingState == ProgrammingState.WriteMonitoringDataParameter)
            {
                // The first ValData sub device whose subset index is among those to be written. If
                // none is found, or it is not marked for programming, the result is false.
                SubDevice subDevice = EcgDescriptionToProgram.SubDevices.FirstOrDefault(
                    x => x.PgmName.Contains("ValData") && monitoringDataParameterSubsetIndex.Contains(x.SubsetIndexInInterger));
                if (subDevice != null && subDevice.Programming)
                {
                    MPCProperty mpcProp = subDevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
                    // Rework mode allows the write even when the content property is missing or
                    // not programmable.
                    return (mpcProp != null && mpcProp.IsProgrammable) || PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Rework;
                }

                return false;
            }

            if (programmingState == ProgrammingState.ReadMonitoringData)
            {
                List<SubDevice> subDevices = EcgDescriptionToProgram.SubDevices.Where(x => x.PgmName.Contains("ValData")).ToList();
                // When any ValData sub device is to be programmed, those whose content property is
                // not programmable are made unreadable. That in turn makes the check below return
                // false.
                if (subDevices.Any(x => x.Programming))
                {
                    foreach (SubDevice subDevice in subDevices)
                    {
                        MPCProperty mpcProp = subDevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
                        if (mpcProp != null && !mpcProp.IsProgrammable)
                        {
                            subDevice.Readable = false;
                        }
                    }
                }

                // The result is true only when every ValData sub device is readable. With no
                // ValData sub devices at all, the result is true.
                return !subDevices.Any(x => !x.Readable);
            }

            // Any other programming state is refused.
            return false;
        }

        #endregion

        #region State machine

        /// <summary>
        /// Moves the state machine on. Stops, timeouts and failures end the run from any state;
        /// every other action goes through the transitions of the current state.
        /// </summary>
        private void UpdateState(ECGStatesAction stateAction)
        {
            // The listed actions replace the current state outright, whatever state the machine is
            // in. All except ECGNotConnected pass ResetState as the callback; ECGNotConnected
            // passes its own handler.
            switch (stateAction)
            {
                case ECGStatesAction.TerminateProgramming:
                    ecgDeviceStateMachine.CurrentState = terminateProgrammingStateInstance.Instance(ResetState);
                    break;
                case ECGStatesAction.StopProgramming:
                    ecgDeviceStateMachine.CurrentState = stopProgrammingStateInstance.Instance(ResetState);
                    break;
                case ECGStatesAction.DaliWriteResponseMismatch:
                    ecgDeviceStateMachine.CurrentState = daliWriteResponseMismatchStateInstance.Instance(ResetState);
                    break;
                case ECGStatesAction.DaliResponseTimeout:
                    ecgDeviceStateMachine.CurrentState = daliResponseTimeoutStateInstance.Instance(ResetState);
                    break;
                case ECGStatesAction.DaliReadValueResponseTimeout:
                    ecgDeviceStateMachine.CurrentState = daliReadValueResponseTimeoutState.Instance(ResetState);
                    break;
                case ECGStatesAction.ECGNotConnected:
                    ecgDeviceStateMachine.CurrentState = ecgNotConnectedStateInstance.Instance(ECGNotConnected);
                    break;
                default:
                    // Every other action is handed to the current state, which chooses the next
                    // state from it.
                    ecgDeviceStateMachine.CurrentState.Run(ecgDeviceStateMachine, stateAction);
                    break;
            }
        }

        private void ResetState()
        {
            // The addressed mode is left first, so the saved address and broadcast flag are back
            // before the flags and progress are cleared.
            LeaveAddressedMode();
            PgmSettingsIsFirstProgramming = false;
            PgmSettingsIsVerificationRequired = false;
            TotalReadProgress = 0;
            TotalWriteProgress = 0;
        }

        /// <summary>
        /// Reports write and read progress together; with verification each counts half.
        /// </summary>
        private void RaiseProgressChange()
        {
            // Integer division: write 100 and read 50 with verification give 75, and 100 + 99 give
            // 99. Without verification the sum is reported as it is.
            int progress = TotalWriteProgress + TotalReadProgress;
            if (PgmSettingsIsVerificationRequired)
            {
                progress = progress / 2;
            }

            // The event is raised only when a handler is attached.
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ValueEventArgs(progress));
            }
        }

        private void SubscribeProcessCompleted(GeneralMPCProgrammer programmer)
        {
            programmer.ProcessCompleted -= MPCPage_ProcessCompleted;
            programmer.ProcessCompleted += MPCPage_ProcessCompleted;
        }

        /// <summary>
        /// A page step has ended: done (or nothing to do) moves on, a failure ends the run.
        /// </summary>
        private void MPCPage_ProcessCompleted(object sender, PageProcessArgs e)
        {
            // Any result except Failed, including NotSupported, moves the machine on as a
            // completed step.
            if (e.Result == PageProcessResult.Failed)
            {
                UpdateState(ECGStatesAction.TerminateProgramming);
            }
            else
            {
                UpdateState(ECGStatesAction.ProgramComplete);
            }
        }

        private void MPCPageProgramComplete()
        {
            UpdateState(ECGStatesAction.ProgramComplete);
        }

        private void GeneralMPCBitHandler_ProcessCompleted(object sender, PageProcessArgs e)
        {
            // A byte read that does not fail is reported as ReadComplete; a failure ends the run.
            UpdateState(e.Result == PageProcessResult.Failed ? ECGStatesAction.TerminateProgramming : ECGStatesAction.ReadComplete);
        }

        #endregion
    }
}
