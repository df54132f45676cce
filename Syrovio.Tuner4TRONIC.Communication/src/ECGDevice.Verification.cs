/*
 * Drives the ECG programming state machine forward each time a queued DALI sequence finishes, and
 * checks programmed data against data read back from the device. The completion handler looks at
 * the current state and either fires the matching action or, for a few states, sends one more
 * query or unlock before firing it. CalculateProgress builds lists of programmable and readable
 * sub-device names and their counts. It also resets the two sequence lists that CompareData
 * depends on. CompareData checks memory-bank properties byte by byte or bit by bit, then calls
 * CompareDaliSettingsData for DALI parameters. On the first mismatch it stores a VerificationError
 * and fires VerifyFailed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    using Syrovio.Tuner4TRONIC.Communication.StateMachine;
    using System.Runtime.CompilerServices;

    internal partial class ECGDevice : ControlGearBase, IECGDevice, IEquatable<IECGDevice>        
    {
        /// <summary>
        /// Runs when a queued DALI sequence completes and maps the state the machine is in to the
        /// next action. Some states need two completions before they advance, tracked by the
        /// boolean fields they toggle. Any state not listed in the switch is left unchanged.
        /// </summary>
        private void ECGDevice_DaliSequenceEnqueueComplete()
        {
            switch (ecgDeviceStateMachine.CurrentState.MyState)
            {
                case ECGStates.PWD1Verification:
                    UpdateState(ECGStatesAction.DeviceNotProtected);
                    break;
                case ECGStates.PWD2Verification:
                    UpdateState(ECGStatesAction.DeviceNotProtected);
                    break;
                    case ECGStates.UnlockPWD1:
                    UpdateState(ECGStatesAction.PWD1UnlockSuccesffull);
                    break;

                case ECGStates.UnlockPWD2:
                    UpdateState(ECGStatesAction.PWD2UnlockSuccesffull);
                    break;

                case ECGStates.Verification:
                    UpdateState(ECGStatesAction.VerifySuccessfull);
                    break;

                // The first completion in this state only sets queryDaliParam and waits. The
                // second clears it and fires ECGMatching, so the flag is reset for the next scan.
                case ECGStates.ScanningECGDetails:
                    if (!queryDaliParam)
                    {
                        queryDaliParam = true;
                    }
                    else
                    {
                        queryDaliParam = false;
                    UpdateState(ECGStatesAction.ECGMatching);
                    }

                    break;

                case ECGStates.TDCFActivate:
                    UpdateState(ECGStatesAction.ProgramComplete);
                    break;

                // The unlock code is compared as text, so only the exact string "0" counts as
                // unprotected. Any other text, including an empty string, reports the password as
                // locked.
                case ECGStates.GetPWD1:
                    if (PgmSettingsUnlockCode == "0")
                    {
                        UpdateState(ECGStatesAction.DeviceNotProtected);
                    }
                    else
                    {
                        UpdateState(ECGStatesAction.PWD1Locked);
                    }

                    break;

                case ECGStates.GetPWD2:
                    if (PgmSettingsUnlockCode == "0")
                    {
                        UpdateState(ECGStatesAction.DeviceNotProtected);
                    }
                    else
                    {
                        UpdateState(ECGStatesAction.PWD2Locked);
                    }

                    break;

                // Each of these programming or password-lock states finishes with a single
                // sequence, so one completion is enough to report ProgramComplete.
                case ECGStates.Program3DIMMPC:
                case ECGStates.ProgramPWD1MPC:
                case ECGStates.ProgramPWD2MPC:
                case ECGStates.ProgramNonLockableMPC:
                case ECGStates.PWD1PagePasswordLock:
                case ECGStates.PWD2PagePasswordLock:
                    UpdateState(ECGStatesAction.ProgramComplete);
                    break;

                    case ECGStates.GetOTPagePassword:
                    UpdateState(ECGStatesAction.PasswordMatching);
                    break;

                    case ECGStates.GetMasterPWD:
                    UpdateState(ECGStatesAction.UnlockMasterPWD);
                    break;

                    case ECGStates.UnlockMasterPWD:
                    if (PgmSettingsUnlockCode == "0x00000000")
                    {
                        UpdateState(ECGStatesAction.MasterPWDUnlockSuccesffull);
                    }
                    else
                    {
                        UpdateState(ECGStatesAction.MasterPWDUnlockFailed);
                    }
                break;

                   case ECGStates.ProgramMSKMPCInMasterMode:
                    UpdateState(ECGStatesAction.ProgramComplete);
                    break;

                case ECGStates.ReadPreRequisiteDataBeforeProgrammingNonLockableMPC:
                    UpdateState(ECGStatesAction.ReadComplete);
                    break;

                case ECGStates.UnLockDaliSettings:
                    UpdateState(ECGStatesAction.EMUnLockSuccessfull);
                    break;

                case ECGStates.QueryDaliLock:
                    // The flag makes sure the unlock command with all lock bits cleared is sent
                    // only once. Its own completion returns here while the state is unchanged, and
                    // the else branch then reports success.
                    if (!unlockDaliSettingCommandSent)
                    {
                        unlockDaliSettingCommandSent = true;
                        UnlockDaliSettings(new DaliParamConfigInfo { ConfigLockBye = 0, DaliParamLockBit = false, DCLockBit = false });
                    }
                    else
                    {
                        UpdateState(ECGStatesAction.EMUnLockSuccessfull);
                    }

                    break;

                case ECGStates.QueryDaliSettings:
                    if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.Verification)
                    {
                        UpdateState(ECGStatesAction.VerifySuccessfull);
                    }
                    else if (programmingState == ProgrammingState.Read)
                    {
                        UpdateState(ECGStatesAction.ReadComplete);
                    }
                    else if (programmingState == ProgrammingState.Write)
                    {
                    UpdateState(ECGStatesAction.ProgramComplete);
                    }

                    break;

                case ECGStates.ProgramDaliSettings:
                    // After the first write completion the DALI settings are queried once to
                    // verify them. queryDaliForVerification stops that query from being sent
                    // again, so the next completion reports ProgramComplete.
                    if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.ProgramDaliSettings && !queryDaliForVerification)
                    {
                        queryDaliForVerification = true;
                        QueryDaliSettings();
                    }
                    else
                    {
                    UpdateState(ECGStatesAction.ProgramComplete);
                    }

                    break;

                case ECGStates.VerificationFailed:
                    UpdateState(ECGStatesAction.TerminateProgramming);
                    break;

                case ECGStates.VerifySuccessfull:
                    UpdateState(ECGStatesAction.ProgramComplete);
                    break;

                case ECGStates.ProgrammingEmergency:
                    UpdateState(ECGStatesAction.ProgramComplete);
                    break;

                case ECGStates.ReadConfiguration:
                    UpdateState(ECGStatesAction.ReadComplete);
                    break;

                // These states need no action when a sequence completes. They are listed so it is
                // clear that they are handled by doing nothing.
                case ECGStates.ProgrammingComplete:
                case ECGStates.ReadComplete:
                case ECGStates.ReadConfigurationInAddressedMode:
                case ECGStates.ECGNotConnected:
                case ECGStates.StopProgramming:
                case ECGStates.ECGProtected:
                case ECGStates.ECGDoesnotMatch:
                case ECGStates.ECGMatch:
                case ECGStates.PasswordMissmatch:
                case ECGStates.DaliWriteResponseMismatch:
                case ECGStates.ProgrammingTerminated:
                case ECGStates.ReadFailed:
                case ECGStates.CRCErrorDetectedInMemoryBank:
                case ECGStates.ReadCancelled:
                case ECGStates.ReadProperty:
                case ECGStates.WriteProperty:
                case ECGStates.WriteMonitoringDataParameter:
                case ECGStates.Programming:
                case ECGStates.WrongConnection:
                case ECGStates.PasswordTimeLock:
                case ECGStates.DaliResponseTimeout:
                case ECGStates.DaliReadValueResponseTimeout:
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the progress lists from EcgDescriptionToProgram. Each entry pairs a sub-device
        /// name with false. A multiple-instance sub-device gets a second entry, so it is counted
        /// once per instance.
        /// </summary>
        private void CalculateProgress()
        {
            try
            {
                // Resets both sequence lists to empty. CompareData treats an empty extracted list
                // as a failed verification.
                daliSequenceProgrammed = new List<Tuple<DaliSequence, int>>();
                daliSequenceRead = new List<Tuple<DaliSequence, int>>();
                
                // ToDictionary throws if two qualifying sub-devices share a PgmName. The exception
                // is logged and rethrown by the catch below.
                var programmableSubDevicesDictionaryCollection =
                        EcgDescriptionToProgram.SubDevices.Where(ProgrammableConditionsForCompareData())
                            .Select(x => new KeyValuePair<string, bool>(x.PgmName, false))
                            .ToDictionary(t => t.Key, t => t.Value);

                var subDevicesWithMultipleinstance =
                      EcgDescriptionToProgram.SubDevices.Where(ProgrammableConditionsForCompareData())
                          .Where(subDevice => subDevice.IsMultipleInstanceSupported)
                          .Select(
                              subDevice => new KeyValuePair<string, bool>(subDevice.PgmName, false))
                          .ToDictionary(t => t.Key, t => t.Value);
                var readableSubDevicesDictionaryCollection =
                    EcgDescriptionToProgram.SubDevices.Where(subDevice => subDevice.Readable)
                        .Select(
                            subDevice => new KeyValuePair<string, bool>(subDevice.PgmName, false))
                        .ToDictionary(t => t.Key, t => t.Value);

                var subDevicesWithMultipleinstanceInReadableList =
                    EcgDescriptionToProgram.SubDevices.Where(subDevice => subDevice.Readable && subDevice.IsMultipleInstanceSupported)
                        .Select(subDevice => new KeyValuePair<string, bool>(subDevice.PgmName, false))
                        .ToDictionary(t => t.Key, t => t.Value);

                readableSubDevices = EcgDescriptionToProgram.SubDevices.Where(subDevice => subDevice.Readable)
                    .Select(subDevice => new Tuple<string, bool>(subDevice.PgmName, false)).ToList();
                
                programmableSubDevices = new List<Tuple<string, bool>>();
                foreach (var subDevice in programmableSubDevicesDictionaryCollection)
                {
                    programmableSubDevices.Add(new Tuple<string, bool>(subDevice.Key, subDevice.Value));
                }

                // Multiple-instance sub-devices are added to the programmable list a second time
                // only when programming in multiple-instance mode. In the readable list below they
                // are always added twice.
                if (EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode() && subDevicesWithMultipleinstance.Any())
                {
                foreach (var subDevice in subDevicesWithMultipleinstance)
                {
                    programmableSubDevices.Add(new Tuple<string, bool>(subDevice.Key, subDevice.Value));
                }
                }

                readableSubDevices = new List<Tuple<string, bool>>();
                foreach (var subDevice in readableSubDevicesDictionaryCollection)
                {
                    readableSubDevices.Add(new Tuple<string, bool>(subDevice.Key, subDevice.Value));
                }

                foreach (var subDevice in subDevicesWithMultipleinstanceInReadableList)
                {
                    readableSubDevices.Add(new Tuple<string, bool>(subDevice.Key, subDevice.Value));
                }

                // For DaliSettings-MemBank/DaliSettings-MemBankProp.
                if (EcgDescriptionToProgram.DaliProperties != null && EcgDescriptionToProgram.DaliProperties.Programming && EcgDescriptionToProgram.DaliProperties.Readable)
                {
                    // Example: 3 programmable sub-devices, one of them multiple-instance, in
                    // multiple-instance mode, plus multiple-instance DALI properties gives 3 + 1 +
                    // 2 = 6 programmable entries.
                    programmableSubDevices.Add(new Tuple<string, bool>(DaliProperties, false));

                    if (EcgDescriptionToProgram.DaliProperties.IsMultipleInstanceSupported && EcgDescriptionToProgram.IsProgrammingInMultipleInstanceMode())
                    {
                        programmableSubDevices.Add(new Tuple<string, bool>(DaliProperties, false));
                }

                    readableSubDevices.Add(new Tuple<string, bool>(DaliProperties, false));

                    if (EcgDescriptionToProgram.DaliProperties.IsMultipleInstanceSupported)
                    {
                        readableSubDevices.Add(new Tuple<string, bool>(DaliProperties, false));
                    }
                }

                // Totals are taken from the final lists, so they include the duplicated
                // multiple-instance entries and the DALI properties entries.
                if (readableSubDevices != null)
                {
                    totalSubdevicereadable = readableSubDevices.Count();
                }

                if (programmableSubDevices != null)
                {
                    totalSubdeviceprogrammable = programmableSubDevices.Count();
            }
        }
            catch (Exception exception)
            {
                // Writes the exception to the console and rethrows it unchanged, so the caller
                // still sees the failure.
                Console.WriteLine(exception);
                throw;
            }
        }

        /// <summary>
        /// Checks every property that is both readable and writable against what was written. The
        /// values come from the programmed and read sequence lists, matched by bank, address and
        /// instance. Ends with exactly one VerifyFailed or VerifySuccessfull action, unless it
        /// returns early because a list is null.
        /// </summary>
        private void CompareData()
        {
            try
            {
                // If CalculateProgress has not created the lists yet, the method returns without
                // firing any action.
                if (null == daliSequenceRead || null == daliSequenceProgrammed)
                {
                    return;
                }

                // Read values come from ReadValue commands and expected values from WriteValue
                // commands in the two sequence lists.
                List<ProgramData> compareData = ExtractProgramData(daliSequenceRead, CommandType.ReadValue);
                List<ProgramData> programDeviceData = ExtractProgramData(daliSequenceProgrammed, CommandType.WriteValue);

                var subDevices = EcgDescriptionToProgram.SubDevices.Where(ProgrammableConditionsForCompareData());

                // If either side has no extracted values there is nothing to compare, and this is
                // reported as a failure rather than a success.
                if ((null != compareData && compareData.Count() == 0) ||
                    (null != programDeviceData && programDeviceData.Count() == 0))
                {
                    UpdateState(ECGStatesAction.VerifyFailed);
                    return;
                }

                foreach (var subDevice in subDevices)
                {
                    foreach (var mpcProperty in subDevice.PropertyList)
                    {
                        // A property takes part only if it has an allocation and an access type
                        // containing both 'W' and 'R'. Write-only and read-only properties are
                        // skipped.
                        if (null == mpcProperty.Allocation || null == mpcProperty.AccessType
                            || !mpcProperty.AccessType.Contains('W') || !mpcProperty.AccessType.Contains('R'))
                        {
                            continue;
                        }

                        // A bit-oriented property fits in one byte. A byte-oriented property
                        // covers ByteCount consecutive addresses, for example ByteField 0x10 with
                        // ByteCount 2 checks 0x10 and 0x11.
                        int numberOfMemory = mpcProperty.Allocation.Size.BitCount > 0 ? 1 : mpcProperty.Allocation.Size.ByteCount;

                        var currentMemBank = mpcProperty.Allocation.MemAddress.Bank;
                        // The address is a byte, so stepping past 255 wraps around to 0.
                        var currentAddress = (byte)mpcProperty.Allocation.MemAddress.ByteField;

                        for (int currentIndex = 0; currentIndex < numberOfMemory; currentIndex++)
                        {
                            // FirstOrDefault takes the first entry with the same bank, address and
                            // instance. Any later entries for the same slot are ignored.
                            var currentValue = programDeviceData.FirstOrDefault(x => x.Bank == currentMemBank && x.Address == currentAddress && x.Instance == mpcProperty.Instance);
                            var compareValue = compareData.FirstOrDefault(x => x.Bank == currentMemBank && x.Address == currentAddress && x.Instance == mpcProperty.Instance);

                            // A byte that is missing on either side is skipped instead of failing
                            // the check.
                            if (null == currentValue || null == compareValue)
                            {
                                continue;
                            }

                            // property is bit oriented
                            if (mpcProperty.Allocation.Size.BitCount > 0)
                            {
                                // bit level operation
                                byte valueFromDevice = 0, valueFromProgram = 0;

                                // Only the BitCount bits starting at BitField are copied into the
                                // two bytes being compared. Bits outside that range stay zero on
                                // both sides, so they never cause a mismatch.
                                for (byte bitfield = mpcProperty.Allocation.MemAddress.BitField; bitfield < mpcProperty.Allocation.MemAddress.BitField + mpcProperty.Allocation.Size.BitCount; bitfield++)
                                {
                                    // Example: BitField 2 with BitCount 3 copies bits 2, 3 and 4
                                    // from both values, and only those bits take part in the
                                    // comparison.
                                    if (Binary.CheckBit((uint)compareValue.Value, bitfield))
                                    {
                                        Binary.SetBit(ref valueFromDevice, bitfield);
                                    }
                                    else
                                    {
                                        Binary.ClearBit(ref valueFromDevice, bitfield);
                                    }

                                    if (Binary.CheckBit((uint)currentValue.Value, bitfield))
                                    {
                                        Binary.SetBit(ref valueFromProgram, bitfield);
                                    }
                                    else
                                    {
                                        Binary.ClearBit(ref valueFromProgram, bitfield);
                                    }
                                }

                                // A mismatch records the masked device and program bytes, fires
                                // VerifyFailed and stops at the first differing property.
                                if (valueFromDevice != valueFromProgram)
                                {
                                    UpdateVerificationErrorDetails(false, mpcProperty, valueFromDevice, valueFromProgram);
                                    UpdateState(ECGStatesAction.VerifyFailed);
                                    return;
                                }
                            }
                            else
                            {
                                // byte oriented
                                if (compareValue.Value != currentValue.Value)
                                {
                                    // The error record stores the property's starting address, not
                                    // the address of the byte inside it that differed.
                                    UpdateVerificationErrorDetails(false, mpcProperty, compareValue.Value, currentValue.Value);
                                    UpdateState(ECGStatesAction.VerifyFailed);
                                    return;
                                }
                            }

                            // Moves to the next byte of a multi-byte property. It also runs for
                            // skipped bytes, so the addresses stay in step.
                            currentAddress++;
                        }
                    }
                }

                // DALI parameters are checked only after every memory-bank property has matched.
                if (!CompareDaliSettingsData())
                {
                    UpdateState(ECGStatesAction.VerifyFailed);
                    return;
                }

                UpdateState(ECGStatesAction.VerifySuccessfull);
            }
            catch
            {
                // Any exception is first reported as a failed verification and then rethrown to
                // the caller.
                UpdateState(ECGStatesAction.VerifyFailed);
                throw;
            }
        }

        /// <summary>
        /// Replaces verificationError with a memory-bank mismatch. The byte address is cut to its
        /// low 8 bits, and the actual value is widened to short.
        /// </summary>
        private void UpdateVerificationErrorDetails(bool isDaliCommand, MPCProperty mpcProperty, byte actualValue, byte expectedValue)
        {
            verificationError = new VerificationError { IsDaliCommand = isDaliCommand, ExpectedValue = expectedValue, ActualValue =(short) actualValue, InterfaceTypes = EcgDescriptionToProgram.MetaData.InterfaceTypes, MemBank = mpcProperty.Allocation.MemAddress.Bank, MemAddress = (short)(byte)mpcProperty.Allocation.MemAddress.ByteField, PropertyName = mpcProperty.PgmName };
        }

        /// <summary>
        /// Records a DALI parameter mismatch by name only. No bank or address is set.
        /// </summary>
        private void UpdateDaliVerificationErrorDetails(string daliProp, short actualValue, byte expectedValue)
        {
            verificationError = new VerificationError { IsDaliCommand = true, ExpectedValue = expectedValue, ActualValue = actualValue, InterfaceTypes = EcgDescriptionToProgram.MetaData.InterfaceTypes, PropertyName = daliProp };
        }

        /// <summary>
        /// Compares the dali settings data.
        /// </summary>
        /// <returns></returns>
        private bool CompareDaliSettingsData()
        {
            // If the DALI setting page is missing or not supported, nothing is compared and the
            // method returns true.
            if (daliSettingPage != null && daliSettingPage.IsSupported)
            {
            // Expected DALI values come from DaliWriteValue commands in the programmed sequences.
            var daliProgrammableParameters = ExtractProgramData(daliSequenceProgrammed, CommandType.DaliWriteValue);

            if (null != daliProgrammableParameters && null != daliParametersRead)
            {
                foreach (var daliWriteValue in daliProgrammableParameters)
                {
                    // Read parameters are matched by DALI ID and instance index. Item3 holds the
                    // instance recorded by DaliSettingPageDaliParamsQueryComplete.
                    var readDaliValue = daliParametersRead.FirstOrDefault(x => x.Item1 == daliWriteValue.DaliID && x.Item3 == daliWriteValue.Instance);

                    // A written parameter with no read value is passed over. Parameters with ID
                    // "MinLevel" are never compared. Any other difference records an error and
                    // returns false.
                    if (null != readDaliValue && readDaliValue.Item2 != daliWriteValue.DaliValue && daliWriteValue.DaliID != "MinLevel")
                    {
                        UpdateDaliVerificationErrorDetails(readDaliValue.Item1, readDaliValue.Item2, daliWriteValue.DaliValue);
                        return false;
                    }
                }
            }
            }

            return true;
        }

        /// <summary>
        /// This function handles the Dali Settings-Phase about the query of DaliParameter Page
        /// </summary>
        /// <param name="daliParameters">Dictionary which contain the DALI Parameters</param>
        private void DaliSettingPageDaliParamsQueryComplete(Dictionary<string, short> daliParameters)
        {
            // In Write mode the read parameters are stored and only the DALI settings are
            // compared. A mismatch fires DaliWriteResponseMismatch instead of VerifyFailed.
            if (programmingState == ProgrammingState.Write)
            {
                daliParametersRead = new List<Tuple<string, short, int>>();
                foreach (var daliParameter in daliParameters)
                {
                    if (!isProgrammingInAddressedMode)
                    {
                        daliParametersRead.Add(new Tuple<string, short, int>(daliParameter.Key, daliParameter.Value, 0));
                    }
                    else
                    {
                        // In addressed mode the instance is stored as
                        // currentInstanceToBeProgrammed - 1, so instance 2 is stored as index 1,
                        // matching the index used for written values.
                        daliParametersRead.Add(new Tuple<string, short, int>(daliParameter.Key, daliParameter.Value, currentInstanceToBeProgrammed - 1));
                    }
                    
                }

                if (CompareDaliSettingsData())
                {
                    UpdateState(ECGStatesAction.ProgramComplete);
                }
                else
                {
                    UpdateState(ECGStatesAction.DaliWriteResponseMismatch);
                }
            }

            else if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.Verification)
            {
                // During Verification the parameters are stored the same way, and then the full
                // memory-bank and DALI comparison runs.
                daliParametersRead = new List<Tuple<string, short, int>>();
                foreach (var daliParameter in daliParameters)
                {
                    if (!isProgrammingInAddressedMode)
                    {
                        daliParametersRead.Add(new Tuple<string, short, int>(daliParameter.Key, daliParameter.Value, 0));
                }
                    else
                    {
                        daliParametersRead.Add(new Tuple<string, short, int>(daliParameter.Key, daliParameter.Value, currentInstanceToBeProgrammed - 1));
                    }
                }

                CompareData();
            }
            else if (programmingState == ProgrammingState.Read)
            {
                // In Read mode the returned parameters are not stored here. The read is simply
                // reported as complete.
                UpdateState(ECGStatesAction.ReadComplete);
            }
            else if (programmingState == ProgrammingState.Write)
            {
                UpdateState(ECGStatesAction.ProgramComplete);
            }
        }
    }
}
