/*
 * Writes ECG configuration to NFCv2 tags. Edits first land in the in-memory bytes of the tag's
 * memory banks, and the index of every touched bank is collected in one sorted list.
 * ProgramMemoryBanks then sends those banks to the transponder, reads them back to compare CRCs,
 * and sets the matching bits in the programming request register. CheckPasswordProtection stores
 * the unlock code and the file-code flag, and UpdateTagPassword reads them later, so the check has
 * to run first. InitializeProgrammingParameters empties the bank list, and the DALI completion
 * handler, UpdateTagSubDevices, UpdateTagPassword and the reset path add to it until
 * WriteAllMemoryBanks or a single-bank write consumes it.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    #region IMPORTS 

    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;
    using Syrovio.Tuner4TRONIC.DataModel;
    using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Threading.Tasks;

    #endregion IMPORTS

    /// <summary>
    /// NFCv2 data writer
    /// </summary>
    public class NFCv2DataWriter : NFCDataWriter
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// The ecg description
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// The memory bank indicies
        /// </summary>
        private List<int> memoryBankIndicies = new List<int>();

        /// <summary>
        /// The unlock code for ECG
        /// </summary>
        private string unlockCodeForECG = string.Empty;

        /// <summary>
        /// The use file code
        /// </summary>
        private bool useFileCode = false;

        #endregion PRIVATE MEMBERS

        #region CONSTRUCTOR

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCv2DataWriter"/> class.
        /// </summary>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="nfcProgrammer">The NFC programmer.</param>
        /// <param name="nfcTagInfo">The NFC tag info.</param>
        public NFCv2DataWriter(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
            : base(ecgDescription, nfcProgrammer, nfcTagInfo)
        {
            // Kept in a field because every override reads subdevices, properties, metadata and
            // the current instance value from this same description object, and several steps
            // change its programmable flags or instance value.
            this.ecgDescription = ecgDescription;

            // remove handler to avoid multiple subscriptions to events
            ProcessCompleted -= NFCv2DataWriter_ProcessCompleted;
            // The handler merges bank indices that arrive with an UpdateDaliPropertiesComplete
            // result into the pending bank list, so DALI banks are programmed together with the
            // banks from the subdevice and password steps.
            ProcessCompleted += NFCv2DataWriter_ProcessCompleted;
        }

        #endregion CONSTRUCTOR

        #region PRIVATE PROPERTIES

        /// <summary>
        /// Gets or sets the memory bank indicies.
        /// </summary>
        private List<int> MemoryBankIndicies
        {
            // The getter sorts the backing list in place on every read. Callers that pass ToArray
            // to ProgramMemoryBanks therefore get ascending bank order, and Add calls made through
            // the getter are re-sorted on the next read. Example: after Add(5), Add(1) and Add(3),
            // the next read returns 1, 3, 5.
            get
            {
                this.memoryBankIndicies.Sort();
                return this.memoryBankIndicies;
            }

            set
            {
                // The setter takes the given list reference as it is, so later Add and Clear calls
                // change that same list object.
                this.memoryBankIndicies = value;
            }
        }

        #endregion PRIVATE PROPERTIES

        #region IMPLEMENTATION OF THE METHODS IN THE DATA WRITER

        /// <summary>
        /// Sets the indices of non programmed memory banks.
        /// </summary>
        /// <param name="nfcTag">The NFC tag.</param>
        /// <returns>Returns true if process is successful</returns>
        protected override bool SetIndicesOfNonProgrammedMemoryBanks(INFCTag nfcTag)
        {
            // Only a nonzero register replaces the list. A zero register leaves whatever indices
            // were already pending. The cast throws InvalidCastException for any tag that is not
            // an NFCv2Tag.
            if (((NFCv2Tag)nfcTag).ControlRegister.ProgrammingRequestRegister != 0)
            {
                // Banks already flagged in the tag's register become the pending write list. The
                // helper turns the mask into indices, and GetUpdateBitField below builds this kind
                // of mask with one bit per bank (1 << index).
                this.MemoryBankIndicies = GetMemoryIndicesFromBitMask(((NFCv2Tag)nfcTag).ControlRegister.ProgrammingRequestRegister);
            }

            // Returns true in both cases, including when no bank is flagged.
            return true;
        }

        /// <summary>
        /// Gets the byte value from given property.
        /// </summary>
        protected override byte GetByteValueFromGivenProperty(INFCTag nfcTag, MPCProperty property)
        {
            // Stays 0 when no bank has the property's bank index or when any lookup throws, so
            // callers cannot tell a missing byte from a stored zero.
            byte propertyValue = 0;
            try
            {
                byte curMemBank = property.Allocation.MemAddress.Bank;
                short curAddress = property.Allocation.MemAddress.ByteField;
                // The bank is found by its MemoryBankIndex, not by its position in MemoryBanks.
                MemoryBank memoryBank = ((NFCv2Tag)nfcTag).MemoryBanks.FirstOrDefault(x => x.MemoryBankIndex == curMemBank);
                if (memoryBank != null)
                {
                    // Reads only the single byte at ByteField. Example: a property at bank 3 with
                    // ByteField 10 returns Data[10] of the bank whose index is 3, even if the
                    // property spans several bytes.
                    propertyValue = memoryBank.Data[curAddress];
                }
            }
            catch (Exception)
            {
            }

            // UpdateSubDeviceValueToNFCTag wraps this byte in a one-element array before framing
            // the group write.
            return propertyValue;
        }

        /// <summary>
        /// Checks the password protection.
        /// </summary>
        protected override bool CheckPasswordProtection(string unlockCode, bool useFileOEMCode, bool oemLockAll, ApplicationConstants.ProgrammingModes programmingMode, INFCTag nfcTag)
        {
            // The outcome is reported only through the raised events (matching, protected,
            // mismatch or not protected). Every path, including the exception path, returns true.
            try
            {
                var mskMPCPage = new MSKMPCPage(this.ecgDescription, null, false);

                IConfigurationLock pgmNameLiterals = null;

                // Saved for UpdateTagPassword, which chooses between this code and the file
                // password. If this method has not run first, that step uses an empty code and
                // treats the file flag as false.
                this.unlockCodeForECG = unlockCode;
                this.useFileCode = useFileOEMCode;

                // A description without a supported MSK page is treated as unprotected and raises
                // DeviceNotProtected at the end.
                if (mskMPCPage.IsSupported)
                {
                    var subDevice = mskMPCPage.ExtractMSKPagePasswordSubdevice(false);

                    if (subDevice != null)
                    {
                        // The subdevice name picks the literal set for property names. If the name
                        // is neither value, the literal set stays null, the lookup below throws,
                        // and the catch reports a password mismatch.
                        if (subDevice.PgmName == "MSK-0")
                        {
                            pgmNameLiterals = new PgmNameLiterals.MSK();
                        }
                        else if (subDevice.PgmName == "PwmConfig-0")
                        {
                            pgmNameLiterals = new PgmNameLiterals.MPCPWMConfig();
                        }

                        MemoryBank mskMemoryBankdataReadFromDevice = null;

                        // Getting the memory bank number from the master password info
                        MPCProperty masterPasswordInfo = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == pgmNameLiterals.ConfigurationLockMasterPWD);
                        // When the master password property is absent, the bank stays null. Later
                        // reads from it then throw into the mismatch path.
                        if (masterPasswordInfo != null)
                        {
                            byte memBankID = masterPasswordInfo.Allocation.MemAddress.Bank;
                            // Indexes MemoryBanks by list position using the bank number. This
                            // lookup relies on position matching MemoryBankIndex, unlike the
                            // FirstOrDefault lookups elsewhere.
                            mskMemoryBankdataReadFromDevice = ((NFCv2Tag)nfcTag).MemoryBanks[memBankID];
                        }

                        // Online mode does no password comparison. It reads the user permission
                        // value from the tag, marks properties lacking permission as not
                        // programmable, and reports a match.
                        if (programmingMode == ApplicationConstants.ProgrammingModes.Online)
                        {
                            // Get the lock status byte for online programming
                            MPCProperty lockStatusInfo = subDevice.PropertyList
                                                                  .Where(p => p.PgmName == pgmNameLiterals.ConfiguruationLockPermUser)
                                                                  .FirstOrDefault();
                            // Mid takes ByteCount bytes starting at ByteField. They are reversed
                            // before conversion, so the last stored byte comes first. Example:
                            // stored bytes 0x01, 0x02 are converted as 0x02, 0x01.
                            var lockStatus = mskMemoryBankdataReadFromDevice.Data.Mid(lockStatusInfo.Allocation.MemAddress.ByteField, lockStatusInfo.Allocation.Size.ByteCount).Reverse().ToArray();
                            long dataReadValue = (long)Binary.ConvertBytesToValue(lockStatus, lockStatusInfo.Allocation.Size.ByteCount, lockStatusInfo.Format.Scale.TypeField);

                            // The permission value decides which properties are reported as
                            // insufficient. SetIsProgrammableValueofEachMPCProperty then applies
                            // that list to the description, and this changes which subdevice
                            // properties UpdateTagSubDevices will write.
                            var listOfInsufficientPermValues = mskMPCPage.GetListofInsufficientPermissionValue(programmingMode, dataReadValue);

                            this.ecgDescription.SetIsProgrammableValueofEachMPCProperty(listOfInsufficientPermValues);

                            this.RaisePasswordMatching();
                            return true;
                        }

                        MPCProperty bioMPCProperty = null;
                        uint deviceMasterPWD;
                        MemoryBank deviceMemoryBank = null;
                        // When the BIO page is supported, the stored password comes from the BIO
                        // subdevice: its bank is the one holding its first property that has an
                        // address. Otherwise the stored password comes from the MSK master
                        // password bank.
                        var bioMPCPage = new BIOMPCPage(this.ecgDescription, null, false);
                        if (bioMPCPage != null && bioMPCPage.IsSupported)
                        {
                            var bioSubDevice = bioMPCPage.ExtractBIOPagePasswordSubdevice();
                            if (bioSubDevice != null)
                            {
                                bioMPCProperty = bioSubDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.Allocation.MemAddress != null);
                            }

                            if (bioMPCProperty != null)
                            {
                                deviceMemoryBank = ((NFCv2Tag)nfcTag).MemoryBanks.FirstOrDefault(x => x.MemoryBankIndex == bioMPCProperty.Allocation.MemAddress.Bank);
                            }

                            // The returned bytes are reversed, then read as a uint in machine byte
                            // order. Example: on a little-endian machine, bytes 12 34 56 78
                            // reversed to 78 56 34 12 give 0x12345678. ToUInt32 throws for fewer
                            // than four bytes, which ends in the mismatch path.
                            deviceMasterPWD = BitConverter.ToUInt32(this.GetPasswordFromNFC2Device(programmingMode, bioSubDevice, deviceMemoryBank).Reverse().ToArray(), 0);
                        }
                        else
                        {
                            deviceMasterPWD = BitConverter.ToUInt32(this.GetPasswordFromNFC2Device(programmingMode, subDevice, mskMemoryBankdataReadFromDevice).Reverse().ToArray(), 0);
                        }

                        // A stored password of zero means the device is not locked. Permissions
                        // are still applied for the mode before DeviceNotProtected is raised.
                        if (deviceMasterPWD > 0)
                        {
                            // Read Lock Master PWD from Configuration Lock page
                            object userEnteredMasterPWD = Binary.ConvertBytesToValue(
                                Binary.ConvertHexStringToBytes(this.GetUnlockCodeFromUser(programmingMode, useFileOEMCode, unlockCode, mskMPCPage), 4)
                                    .ToArray()
                                    .Reverse()
                                    .ToArray(),
                                4,
                                "xsd:MSKPassword");
                            // The entered or file code goes through a fixed pipeline: converted to
                            // four bytes, reversed, and formatted with the MSKPassword type. The
                            // result may carry a 0x prefix, which is stripped here so that
                            // int.Parse with HexNumber accepts it.
                            if (userEnteredMasterPWD.ToString().StartsWith("0x"))
                            {
                                userEnteredMasterPWD = userEnteredMasterPWD.ToString().Replace("0x", string.Empty);
                            }

                            // The device stores the encrypted form, so the entered value is
                            // encrypted with EncryptMsk before comparing. Example: "FFFFFFFF"
                            // parses to int -1 and casts to uint 0xFFFFFFFF, so all eight hex
                            // digits are usable.
                            if (deviceMasterPWD == Syrovio.Encryptor.Pin.EncryptMsk((uint)int.Parse(userEnteredMasterPWD.ToString(), System.Globalization.NumberStyles.HexNumber)))
                            {
                                // On a match, the permission values for the mode are applied to
                                // the description before PasswordMatching is raised.
                                this.UpdateMPCPropertyWithPermissionValueBasedonProgrammingMode(programmingMode, mskMPCPage, subDevice, mskMemoryBankdataReadFromDevice);
                                this.RaisePasswordMatching();
                                return true;
                            }
                            else
                            {
                                // When the passwords differ, the program's LockStatus setting
                                // chooses the event: false raises DeviceProtected and true raises
                                // PasswordMismatch. Both return true.
                                if (!ApplicationVariables.ProgramSettings.LockStatus)
                                {
                                    this.RaiseDeviceProtected();
                                    return true;
                                }
                                else
                                {
                                    this.RaisePasswordMismatch();
                                    return true;
                                }
                            }
                        }
                        else
                        {
                            this.UpdateMPCPropertyWithPermissionValueBasedonProgrammingMode(programmingMode, mskMPCPage, subDevice, mskMemoryBankdataReadFromDevice);
                            this.RaiseDeviceNotProtected();
                            return true;
                        }
                    }
                    else
                    {
                        this.RaiseDeviceNotProtected();
                        return true;
                    }
                }
                else
                {
                    this.RaiseDeviceNotProtected();
                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure above (unknown subdevice name, missing bank, short password bytes,
                // bad hex) is reported as a password mismatch rather than passed on.
                this.RaisePasswordMismatch();
                return true;
            }
        }

        /// <summary>
        /// Initialize programming parameters.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool InitializeProgrammingParameters()
        {
            // Clears the same list instance through the getter, so each programming run starts
            // with no pending banks. Later steps and the DALI handler then add to it.
            this.MemoryBankIndicies.Clear();
            return true;
        }

        /// <summary>
        /// Writes the byte to data block.
        /// </summary>
        protected override bool WriteByteToDataBlock(byte curMemBank, short curAddress, byte value, INFCTag nfcTag)
        {
            try
            {
                // Changes only the in-memory bank bytes of the tag object. Nothing reaches the
                // device until WriteMemoryBank sends the bank.
                MemoryBank memoryBank = ((NFCv2Tag)nfcTag).MemoryBanks.FirstOrDefault(x => x.MemoryBankIndex == curMemBank);
                if (memoryBank != null)
                {
                    // Data is indexed by the offset within the bank. An offset beyond Data throws,
                    // and the catch turns that into false.
                    memoryBank.Data[(int)curAddress] = value;
                }

                // Also returns true when no bank has this index, so the byte is dropped without a
                // failure. Only an exception yields false, and FrameWriteBlocks stops on false.
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Update the tag sub devices.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool UpdateTagSubDevices(INFCTag nfcTag, ApplicationConstants.ProgrammingModes programmingMode)
        {
            // Starts from the subdevices that the base-class IsProgrammable predicate accepts.
            // Later filters only narrow this sequence, because it is evaluated lazily in the loop.
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            IConfigurationLock configLockMPCProperties = null;
            // The MSK literal set wins when both an MSK-0 and a PwmConfig-0 subdevice exist.
            if (this.ecgDescription.SubDevices.Any(x => x.PgmName == "MSK-0"))
            {
                configLockMPCProperties = new PgmNameLiterals.MSK();
            }
            else if (this.ecgDescription.SubDevices.Any(x => x.PgmName == "PwmConfig-0"))
            {
                configLockMPCProperties = new PgmNameLiterals.MPCPWMConfig();
            }

            // In Online and Maintenance mode, the configuration lock subdevice is removed when the
            // literal set is an MPCConfigurationLock, so its bytes are not re-framed here.
            if (programmingMode == ApplicationConstants.ProgrammingModes.Online ||
                programmingMode == ApplicationConstants.ProgrammingModes.Maintenance)
            {
                if (configLockMPCProperties != null && configLockMPCProperties is MPCConfigurationLock)
                {
                    subDevices = subDevices.Where(sd => sd.PgmName != configLockMPCProperties.ConfigurationLockSubdeviceName);
                }
            }

            // The MSK page bank is added whenever its index is not negative. This puts that bank
            // in every write run, even when no subdevice touches it.
            int curIndex = GetMSKPageMemoryBankIndex(this.ecgDescription);
            if (!this.MemoryBankIndicies.Contains(curIndex) && curIndex >= 0)
            {
                this.MemoryBankIndicies.Add(curIndex);
            }

            List<int> memoryBankIndicesToBeWritten = null;
            foreach (SubDevice subDevice in subDevices)
            {
                // Multi-instance subdevices are framed once per channel. The loop runs from 0 up
                // to and including MaxNumberofChannelsSupported, so a maximum of 3 gives instances
                // 0, 1, 2 and 3.
                if (subDevice.IsMultipleInstanceSupported && this.ecgDescription.IsProgrammingInMultipleInstanceMode())
                {
                    for (int instance = 0; instance <= subDevice.MaxNumberofChannelsSupported; instance++)
                    {
                        // Each call sets the description's instance value first, so property
                        // values and addresses are taken for that channel.
                        if (!this.UpdateSubDeviceValueToNFCTag(instance, subDevice, nfcTag, out memoryBankIndicesToBeWritten))
                        {
                            // The first failed subdevice aborts the whole update without raising
                            // the completion event. Banks collected so far remain in the list.
                            return false;
                        }

                        if (memoryBankIndicesToBeWritten != null
                            && memoryBankIndicesToBeWritten.Any())
                        {
                            // Merges without duplicates. The getter's sort keeps the list ordered
                            // for the later write.
                            foreach (int memBankIndex in memoryBankIndicesToBeWritten)
                            {
                                if (!this.MemoryBankIndicies.Contains(memBankIndex))
                                {
                                    this.MemoryBankIndicies.Add(memBankIndex);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Single-instance subdevices always use instance 0.
                    if (!this.UpdateSubDeviceValueToNFCTag(0, subDevice, nfcTag, out memoryBankIndicesToBeWritten))
                    {
                        return false;
                    }

                    if (memoryBankIndicesToBeWritten != null
                        && memoryBankIndicesToBeWritten.Any())
                    {
                        foreach (int memBankIndex in memoryBankIndicesToBeWritten)
                        {
                            if (!this.MemoryBankIndicies.Contains(memBankIndex))
                            {
                                this.MemoryBankIndicies.Add(memBankIndex);
                            }
                        }
                    }
                }
            }

            // Resets the instance value to 0 so that later reads of the description see the first
            // channel again.
            this.ecgDescription.SetInstanceValue(0);
            this.RaiseUpdateSubdevicesComplete();
            return true;
        }

        /// <summary>
        /// Updates the tag password.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool UpdateTagPassword(INFCTag nfcTag, string unlockCode, bool useFileOEMCode, ApplicationConstants.ProgrammingModes programmingMode)
        {
            // Writes the unlock password, and in User mode with programming enabled also the new
            // master and service passwords, their confirmation bytes and both permission values,
            // into the MSK bank bytes.
            MemoryBank mskMemoryBankdataReadFromDevice = null;
            MSKMPCPage mskMPCPage = new MSKMPCPage(this.ecgDescription, null, false);
            SubDevice mskSubdevice = null;
            IConfigurationLock pgmNameLiterals = null;
            // Without a supported MSK page, the subdevice stays null, nothing is written, and only
            // the completion event is raised.
            if (mskMPCPage != null && mskMPCPage.IsSupported)
            {
                mskSubdevice = mskMPCPage.ExtractMSKPagePasswordSubdevice(false);
            }

            if (mskSubdevice != null)
            {
                // If the name is neither MSK-0 nor PwmConfig-0, the literal set stays null, and
                // the mode branches below dereference it.
                if (mskSubdevice.PgmName == "MSK-0")
                {
                    pgmNameLiterals = new PgmNameLiterals.MSK();
                }
                else if (mskSubdevice.PgmName == "PwmConfig-0")
                {
                    pgmNameLiterals = new PgmNameLiterals.MPCPWMConfig();
                }

                // Getting the memory bank number from the master password info
                var memBankNo = mskSubdevice.PropertyList[5].Allocation.MemAddress.Bank;
                // The bank number comes from the sixth property by position, and the bank is then
                // taken by list position. A shorter property list or bank list throws
                // ArgumentOutOfRangeException, which this method does not catch.
                mskMemoryBankdataReadFromDevice = ((NFCv2Tag)nfcTag).MemoryBanks[memBankNo];

                List<MPCProperty> mskProperties = null;
                if (mskSubdevice != null)
                {
                    mskProperties = mskSubdevice.PropertyList;
                }

                if (mskProperties != null && mskProperties.Count > 0)
                {
                    // Only properties with an address are kept, ordered by byte offset. The Set
                    // helpers search this sequence by name containment, so the lowest-address
                    // match is used when several names contain the search text.
                    var mskPropertiesSorted = mskProperties.Where(p => p.Allocation != null && p.Allocation.MemAddress != null).OrderBy(p => p.Allocation.MemAddress.ByteField);
                    // With the file-code flag from CheckPasswordProtection set, Maintenance uses
                    // the file service password and the other modes use the file master password.
                    // Otherwise the code saved from the user is used.
                    string unlockPassword = this.useFileCode ? (programmingMode == ApplicationConstants.ProgrammingModes.Maintenance ? mskMPCPage.ExtractServicePasswordInfoFromSubDevice() : mskMPCPage.ExtractMasterPasswordInfoFromSubDevice()) : this.unlockCodeForECG;
                    string mskDataFileSpecifiedPassword = string.Empty;
                    // In User and Maintenance mode, the current password is written back only when
                    // the device holds a nonzero stored password. An unlocked device receives
                    // "0x00000000" instead. Online mode leaves the value empty.
                    if (programmingMode == ApplicationConstants.ProgrammingModes.User || programmingMode == ApplicationConstants.ProgrammingModes.Maintenance)
                    {
                        var deviceMasterPassword = BitConverter.ToUInt32(this.GetPasswordFromNFC2Device(programmingMode, mskSubdevice, mskMemoryBankdataReadFromDevice).Reverse().ToArray(), 0);
                        mskDataFileSpecifiedPassword = deviceMasterPassword > 0 ? unlockPassword : "0x00000000";
                    }

                    if (programmingMode == ApplicationConstants.ProgrammingModes.User)
                    {
                        if (pgmNameLiterals.ConfigurationLockSubdeviceName == "MSK-0")
                        {
                            // Only the MSK-0 literal set writes the unlock value. In User mode it
                            // goes into the master password field.
                            this.SetUnlockPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, pgmNameLiterals.ConfigurationLockMasterPWD, mskDataFileSpecifiedPassword);
                        }

                        // New passwords and permission values are written only when the MSK
                        // subdevice itself is marked for programming.
                        if (mskSubdevice.Programming)
                        {
                            // Getting New Master PWD which should be updated in NFC Device
                            if (pgmNameLiterals.ConfigurationLockSubdeviceName == "MSK-0")
                            {
                                // For MSK-0, the value of the configured master password property
                                // is copied into the NewMasterPwd field, and the MasterPwdConfirm
                                // byte is recomputed from it.
                                this.SetNewPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, "MSK-0:NewMasterPwd", pgmNameLiterals.ConfigurationLockMasterPWD, "MSK-0:MasterPwdConfirm");
                            }
                            else if (pgmNameLiterals.ConfigurationLockSubdeviceName == "PwmConfig-0")
                            {
                                // For PwmConfig-0, no new-password property exists. Passing null
                                // makes SetNewPassword encrypt the configured master password
                                // value and write it back into the same field.
                                this.SetNewPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, null, pgmNameLiterals.ConfigurationLockMasterPWD, null);
                            }

                            // Getting New Service PWD which should be update in NFC Device
                            if (pgmNameLiterals.ConfigurationLockSubdeviceName == "MSK-0")
                            {
                                // For MSK-0, the service password uses the same name as both
                                // source and target, plus the ServicePwdConfirm byte.
                                this.SetNewPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, pgmNameLiterals.ConfiguruationLockServicePwd, pgmNameLiterals.ConfiguruationLockServicePwd, "MSK-0:ServicePwdConfirm");
                            }
                            else if (pgmNameLiterals.ConfigurationLockSubdeviceName == "PwmConfig-0")
                            {
                                this.SetNewPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, null, pgmNameLiterals.ConfiguruationLockServicePwd, null);
                            }

                            // Getting Permission value for the User which should be updated in NFC Device
                            this.SetPermissionValues(nfcTag, mskPropertiesSorted, mskMemoryBankdataReadFromDevice, pgmNameLiterals.ConfiguruationLockPermUser);

                            // Getting Permission value for the Service personnel which should be updated in NFC Device
                            this.SetPermissionValues(nfcTag, mskPropertiesSorted, mskMemoryBankdataReadFromDevice, pgmNameLiterals.ConfiguruationLockPermService);
                        }

                        // User mode adds the MSK bank itself, so the password and permission bytes
                        // are part of the next bank write.
                        if (!this.MemoryBankIndicies.Contains(memBankNo))
                        {
                            this.MemoryBankIndicies.Add(memBankNo);
                        }
                    }
                    else if (programmingMode == ApplicationConstants.ProgrammingModes.Maintenance)
                    {
                        if (pgmNameLiterals.ConfigurationLockSubdeviceName == "MSK-0")
                        {
                            // Maintenance mode writes only the unlock value, into the service
                            // password field, and changes no other password or permission bytes.
                            this.SetUnlockPassword(nfcTag, mskMemoryBankdataReadFromDevice, mskPropertiesSorted, pgmNameLiterals.ConfiguruationLockServicePwd, mskDataFileSpecifiedPassword);
                        }
                    }
                }
            }

            // Raised even when no MSK subdevice was found. The method returns true on every path
            // that does not throw.
            this.RaiseUpdatePasswordComplete();
            return true;
        }

        /// <summary>
        /// Writes all memoryBanks data.
        /// </summary>
        /// <param name="nfcTag">NFC tag</param>
        /// <param name="forceProgrammingWithOneTimeCrcError">If set to 2, the memory banks are written with a zero CRC.</param>
        /// <returns>Returns true if process is successful</returns>
        protected override bool WriteAllMemoryBanks(INFCTag nfcTag, int forceProgrammingWithOneTimeCrcError)
        {
            // The status register is read first, so the power state checked below reflects the
            // device at this moment.
            this.ReadStatusRegister(nfcTag, NFCDataFormatVersion.NFCv2);

            // With the ECG powered on, writing stops when the online programming feature is not
            // licensed or the description's metadata disallows online NFC programming.
            // ECGPowerIsON is raised and true is returned without writing.
            if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn)
            {
                if (!DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.NFC2onlineprogramming) ||
                    (ecgDescription != null &&
                    ecgDescription.MetaData != null &&
                    !ecgDescription.MetaData.IsNFCOnlineProgrammingSupported))
                {
                    this.RaiseECGPowerIsON();
                    return true;
                }
            }

            // Writes the sorted pending bank list. The force value is passed on as the repeat
            // cycle, where 2 writes the banks with a zero CRC and without read-back.
            NFCECGProgrammingAndReadingStatus programmingStatus = this.ProgramMemoryBanks(
                                                                     nfcTag,
                                                                     this.MemoryBankIndicies.ToArray(),
                                                                     forceProgrammingWithOneTimeCrcError);
            // An RF password mismatch is reported through the unlock-status event and still
            // returns true. Only an Error status reaches the false return below.
            if (programmingStatus == NFCECGProgrammingAndReadingStatus.RFPasswordMismatch)
            {
                this.RaiseRFPasswordUnlockStatus(false);
                return true;
            }
            else if (programmingStatus == NFCECGProgrammingAndReadingStatus.Ok)
            {
                // The completion event runs on a thread-pool task that is not awaited, so this
                // method returns before the handlers run.
                Task.Factory.StartNew(this.RaiseProcessCompleted);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes all.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool WriteAll(INFCTag nfcTag)
        {
            // Does nothing and reports success. For this writer, data reaches the device only
            // through the memory bank writes.
            return true;
        }

        /// <summary>
        /// Verifies all.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool VerifyAll(INFCTag nfcTag)
        {
            // Does nothing and reports success. Read-back checking happens during each normal bank
            // write in WriteMemoryBank.
            return true;
        }

        /// <summary>
        /// Writes headroom / operation time / luminaire info of the ECG.
        /// </summary>
        /// <param name="value">The value to be written.</param>
        /// <returns>Returns true if process is successful</returns>
        protected override bool WriteMPCPropertyToECG(ApplicationConstants.ParameterType parameterType, object value, INFCTag nfcTag)
        {
            MPCProperty mpcProperty = null;
            bool isMPCPropertySupported = false;

            // All four operating-time literal sets are passed to the lookup, which searches those
            // subdevice names for the requested property.
            IOTConfig mpcOTConfig4DIM = new MPCOTConfig4DIM();
            IOTConfig mpcOTConfig3DIM = new MPCOTConfig3DIM();
            IOTConfig mpcOTConfig24DIM = new MPCOTConfig24DIM();
            IOTConfig mpcOTConfig34DIM = new MPCOTConfig34DIM();
            ITuningFactorInterface mpcTuningFactor = new MPCTuningFactor();

            string currentMPCSubDeviceName = string.Empty;
            string previousMPCSubDeviceName = string.Empty;
            string currentPropertyPGMName = string.Empty;
            string previousPropertyPGMName = string.Empty;

            // Headroom looks up the CsmNominalCurrent property names, and OperationTime looks up
            // the CsmTuningFactor names. The other parameter types take the luminaire info lookup.
            if (parameterType == ApplicationConstants.ParameterType.Headroom)
            {
                isMPCPropertySupported = this.GetMPCPropertyIfSupported(
                    ApplicationConstants.ParameterType.Headroom,
                    this.ecgDescription,
                    mpcOTConfig4DIM.Subdevicename,
                    mpcOTConfig3DIM.Subdevicename,
                    mpcOTConfig24DIM.Subdevicename,
                    mpcOTConfig4DIM.CsmNominalCurrent,
                    mpcOTConfig3DIM.CsmNominalCurrent,
                    mpcOTConfig24DIM.CsmNominalCurrent,
                    mpcOTConfig34DIM.Subdevicename,
                    mpcOTConfig34DIM.CsmNominalCurrent,
                    out mpcProperty);

                currentMPCSubDeviceName = mpcOTConfig3DIM.CsmNominalCurrent;
                currentPropertyPGMName = mpcOTConfig4DIM.CsmNominalCurrent;
                previousMPCSubDeviceName = mpcOTConfig24DIM.CsmNominalCurrent;
                previousPropertyPGMName = mpcOTConfig34DIM.CsmNominalCurrent;
            }
            else if (parameterType == ApplicationConstants.ParameterType.OperationTime)
            {
                isMPCPropertySupported = this.GetMPCPropertyIfSupported(
                    ApplicationConstants.ParameterType.OperationTime,
                    this.ecgDescription,
                    mpcOTConfig4DIM.Subdevicename,
                    mpcOTConfig3DIM.Subdevicename,
                    mpcOTConfig24DIM.Subdevicename,
                    mpcOTConfig4DIM.CsmTuningFactor,
                    mpcOTConfig3DIM.CsmTuningFactor,
                    mpcOTConfig24DIM.CsmTuningFactor,
                    mpcOTConfig34DIM.Subdevicename,
                    mpcOTConfig34DIM.CsmTuningFactor,
                    out mpcProperty);

                currentMPCSubDeviceName = mpcOTConfig3DIM.CsmTuningFactor;
                currentPropertyPGMName = mpcOTConfig4DIM.CsmTuningFactor;
                previousMPCSubDeviceName = mpcTuningFactor.TuningFactorMPCProperty;
            }
            else
            {
                this.ecgDescription.SubDevices.Where(x => x.PgmName == "Bank1").FirstOrDefault(y => y.Programming = true);

                // Luminaire info properties are found by parameter type alone, without the
                // operating-time literal sets.
                isMPCPropertySupported = this.GetLuminaireInfoMPCPropertyIfSupported(parameterType, this.ecgDescription, out mpcProperty);
            }

            // An unsupported parameter raises the NotSupported result synchronously and counts as
            // success for the caller.
            if (!isMPCPropertySupported)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return true;
            }
            else if (mpcProperty != null)
            {
                // The bank must have a nonnegative number and exist on the tag. Otherwise the
                // method falls through to false without raising any event.
                int memBankNumber = this.GetPropertyMemBankNumber(mpcProperty);

                if (memBankNumber >= 0 && ((NFCv2Tag)nfcTag).MemoryBanks.Any(x => x.MemoryBankIndex == memBankNumber))
                {
                    // The value is cast to dynamic, so the overload of UpdatePropertyDataBlock is
                    // chosen at run time from the value's actual type. If no overload fits, a
                    // RuntimeBinderException is thrown to the caller.
                    if (this.UpdatePropertyDataBlock(nfcTag, (dynamic)value, currentPropertyPGMName, currentMPCSubDeviceName, previousMPCSubDeviceName, previousPropertyPGMName, mpcProperty))
                    {
                        // Only the property's own bank is programmed, with repeat cycle 1, which
                        // means a normal write with RF password handling and CRC read-back.
                        if (this.ProgramMemoryBanks(nfcTag, new int[] { (byte)memBankNumber }, 1) == NFCECGProgrammingAndReadingStatus.Ok)
                        {
                            Task.Factory.StartNew(this.RaiseProcessCompleted);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes a Monitoring data Parameter to ECG.
        /// </summary>
        /// <param name="parameterActualAllocation">The actual parameter allocation.</param>
        /// <param name="parameterValueInBytes">The parameter value in bytes.</param>
        /// <returns>Returns true if process is successful</returns>
        protected override bool WriteMonitoringDataParameterToECG(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag)
        {
            // The bytes go into the bank copy starting at the allocation address. Then only that
            // one bank is programmed, with a normal write.
            if (this.UpdateMonitoringDataPropertyBlock(parameterActualAllocation, parameterValueInBytes, nfcTag))
            {
                if (this.ProgramMemoryBanks(nfcTag, new int[] { parameterActualAllocation.MemAddress.Bank }, 1) == NFCECGProgrammingAndReadingStatus.Ok)
                {
                    Task.Factory.StartNew(this.RaiseProcessCompleted);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the NFC memoryBanks for Reset Failure Counters subdevices.
        /// </summary>
        /// <returns>Returns true if process is successful</returns>
        protected override bool WriteResetFailureCountersSupportedSubDevices(INFCTag nfcTag)
        {
            try
            {
                // The reset step adds its banks to the shared pending list, and the whole list is
                // written. Any banks collected earlier in the run are therefore written as well.
                if (this.UpdateResetFailureCountersSupportedSubDevices(nfcTag))
                {
                    if (this.ProgramMemoryBanks(nfcTag, this.MemoryBankIndicies.ToArray(), 1) == NFCECGProgrammingAndReadingStatus.Ok)
                    {
                        Task.Factory.StartNew(this.RaiseProcessCompleted);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and reported as false, and no completion event is raised.
                LogBook.Add(LogCategory.Data, LogType.Error, ex.Message);
            }

            return false;
        }

        #endregion IMPLEMENTATION OF THE METHODS IN THE DATA WRITER

        #region PRIVATE METHODS

        /// <summary>
        /// Function to update reset filure counters on nfc tag
        /// </summary>
        /// <param name="nfcTag"></param>
        /// <returns></returns>
        private bool UpdateResetFailureCountersSupportedSubDevices(INFCTag nfcTag)
        {
            try
            {
                // For each resettable name, in list order, every subdevice whose name matches
                // ignoring case is selected. A subdevice that matches two names is processed
                // twice.
                IEnumerable<SubDevice> subDevices = PgmNameLiterals.MonitoringData.MDResettableSubdevicePgmName
                                                    .SelectMany(x => this.ecgDescription.SubDevices
                                                    .Where(z => z.PgmName.Equals(x, StringComparison.InvariantCultureIgnoreCase))
                                                    , (x, y) => y);

                List<int> memoryBankIndicesToBeWritten = null;
                foreach (SubDevice subDevice in subDevices)
                {
                    // Reset failure counters are handled for instance 0 only.
                    if (!this.UpdateResetFailureCounterEachSubDevice(0, subDevice, nfcTag, out memoryBankIndicesToBeWritten))
                    {
                        return false;
                    }

                    if (memoryBankIndicesToBeWritten != null
                        && memoryBankIndicesToBeWritten.Any())
                    {
                        foreach (int memBankIndex in memoryBankIndicesToBeWritten)
                        {
                            if (!this.MemoryBankIndicies.Contains(memBankIndex))
                            {
                                this.MemoryBankIndicies.Add(memBankIndex);
                            }
                        }
                    }
                }

                // Resets the instance value so the description is left on the first channel.
                this.ecgDescription.SetInstanceValue(0);
                return true;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Data, LogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Function to update reset failure counter for a particular subdevice
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="subDevice"></param>
        /// <param name="nfcTag"></param>
        /// <param name="memoryBankIndicesToBeWrite"></param>
        /// <returns></returns>
        private bool UpdateResetFailureCounterEachSubDevice(int instance, SubDevice subDevice, INFCTag nfcTag,
            out List<int> memoryBankIndicesToBeWrite)
        {
            // Created before the try block so the out value is an empty list even when the method
            // fails.
            memoryBankIndicesToBeWrite = new List<int>();
            try
            {
                this.ecgDescription.SetInstanceValue(instance);

                // Subdevices that are not permitted and the MSK-0 subdevice are skipped. Such a
                // subdevice returns true with no banks.
                if (subDevice.IsPermittedTobeProgrammed && subDevice.PgmName != "MSK-0")
                {
                    // Properties are grouped by byte offset, so bit fields sharing one byte form a
                    // single group. The group key ignores the bank number.
                    IEnumerable<IGrouping<short, MPCProperty>> groups = subDevice.PropertyList.Where(x => this.ProgrammablePropertiesExcludingConfigurationLock(x))
                        .OrderBy(p => p.Allocation.MemAddress.ByteField).GroupBy(p => p.Allocation.MemAddress.ByteField);
                    foreach (IGrouping<short, MPCProperty> group in groups)
                    {
                        MPCProperty mpcProperty = group.First();
                        byte memBank = mpcProperty.Allocation.MemAddress.Bank;
                        byte[] propertyData = null;
                        // A shared byte is cleared to one zero byte if any of its properties is
                        // writable. If none is writable, the data stays null, nothing is written,
                        // and the bank is still recorded.
                        if (group.Count() > 1)
                        {
                            if (group.Count(pg => pg.AccessType.Contains("W")) > 0)
                            {
                                propertyData = new byte[1];
                            }
                        }
                        else if (group.Count() == 1 && mpcProperty.Allocation.Size.BitCount == 0)
                        {
                            // A lone whole-byte writable property is cleared with ByteCount zero
                            // bytes. Because BitCount is 0 here, the Max yields ByteCount, so a
                            // 4-byte counter becomes four zeros. A lone bit-field property falls
                            // through with null data.
                            if (mpcProperty.AccessType.Contains("W"))
                            {
                                propertyData = new byte[Math.Max(mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount > 0 ? 1 : 0)];
                            }
                            else
                            {
                                // A read-only whole-byte property is skipped; the groups after
                                // it are still reset.
                                continue;
                            }
                        }

                        // Any byte that fails to write aborts the whole reset with false.
                        if (!this.UpdateMonitoringDataPropertyBlock(mpcProperty.Allocation, propertyData, nfcTag))
                        {
                            return false;
                        }
                        else
                        {
                            // The bank is recorded once per group, so duplicates are possible. The
                            // caller merges them without repeats.
                            memoryBankIndicesToBeWrite.Add(memBank);
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.Data, LogType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Collects the memory banks of the updated DALI properties when the process is completed.
        /// </summary>
        private void NFCv2DataWriter_ProcessCompleted(object sender, NFCProcessArgs e)
        {
            // Only the DALI properties completion is handled. Other results leave the list
            // unchanged.
            if (e.Result == PageProcessResult.UpdateDaliPropertiesComplete)
            {
                if (this.MemoryBankIndicies != null && e.DataCollection != null && e.DataCollection.Values != null)
                {
                    // The dictionary's byte values are taken as bank indices, not its short keys.
                    // Example: an entry with key 12 and value 3 adds bank 3.
                    foreach (KeyValuePair<short, byte> item in e.DataCollection)
                    {
                        if (!this.MemoryBankIndicies.Contains(Convert.ToInt32(item.Value)))
                        {
                            this.MemoryBankIndicies.Add(Convert.ToInt32(item.Value));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the unlock code from user.
        /// </summary>
        /// <param name="programmingMode">The programming mode.</param>
        /// <param name="useFileOEMCode">if set to <c>true</c> [use file code].</param>
        /// <param name="mskPageunlockCode">The unlock code.</param>
        /// <param name="mskMPCPage">The MSK MPC page.</param>
        /// <returns></returns>
        private string GetUnlockCodeFromUser(ApplicationConstants.ProgrammingModes programmingMode, bool useFileOEMCode, string mskPageunlockCode, MSKMPCPage mskMPCPage)
        {
            // Returns an empty string when the MSK page is unsupported. In that case
            // CheckPasswordProtection has already raised DeviceNotProtected, so the empty string
            // is not used.
            string configLockCode = string.Empty;
            if (mskMPCPage != null && mskMPCPage.IsSupported)
            {
                // The file code is the master password in User mode and the service password in
                // Maintenance mode. Any other mode gets an empty string, which becomes the zero
                // code below.
                if (useFileOEMCode)
                {
                    string fileSpecifiedMasterPassword = string.Empty;
                    if (programmingMode == ApplicationConstants.ProgrammingModes.User)
                    {
                        fileSpecifiedMasterPassword = mskMPCPage.ExtractMasterPasswordInfoFromSubDevice();
                    }
                    else if (programmingMode == ApplicationConstants.ProgrammingModes.Maintenance)
                    {
                        fileSpecifiedMasterPassword = mskMPCPage.ExtractServicePasswordInfoFromSubDevice();
                    }

                    configLockCode = fileSpecifiedMasterPassword;
                }
                else
                {
                    configLockCode = mskPageunlockCode;
                }

                // An empty code and "0" are both turned into the eight-digit zero code, so the hex
                // conversion that follows always gets a parsable value.
                if (string.IsNullOrEmpty(configLockCode)
                    || configLockCode == "0")
                {
                    configLockCode = "0x00000000";
                }
            }

            return configLockCode;
        }

        /// <summary>
        /// Sets the unlock password.
        /// </summary>
        /// <param name="mskMemoryBankdataReadFromDevice">The MSK memory bankdata read from device.</param>
        /// <param name="propertiesSorted">The properties sorted.</param>
        /// <param name="passwordPropertyPgmName">Name of the password property PGM.</param>
        /// <param name="unlockPassword">The unlock password.</param>
        private void SetUnlockPassword(
            INFCTag nfcTag,
            MemoryBank mskMemoryBankdataReadFromDevice,
            IOrderedEnumerable<MPCProperty> propertiesSorted,
            string passwordPropertyPgmName,
            string unlockPassword)
        {
            // The search matches by case-insensitive containment and takes the first property in
            // address order.
            MPCProperty passwordProperty = propertiesSorted
                                       .Where(x => x.PgmName.ToUpper().Contains(passwordPropertyPgmName.ToUpper()))
                                       .FirstOrDefault();

            if (passwordProperty != null)
            {
                // The base-class handler turns the password string into bytes for this property.
                // The cast throws InvalidCastException if the tag is not an NFCTagECGOperations.
                byte[] configurationAllAddressPatches = ((NFCTagECGOperations)nfcTag).FormatScaleHandler(unlockPassword, passwordProperty);
                // The first four bytes are placed in reverse order into both the bank copy and the
                // EEPROM write collection. Example: bytes 11 22 33 44 put 44 at ByteField and 11
                // at ByteField+3. Fewer than four bytes throws IndexOutOfRangeException.
                mskMemoryBankdataReadFromDevice.Data[passwordProperty.Allocation.MemAddress.ByteField] = configurationAllAddressPatches[3];
                this.EEPromDataWriteCollection[passwordProperty.Allocation.MemAddress.ByteField] = configurationAllAddressPatches[3];
                mskMemoryBankdataReadFromDevice.Data[(short)(passwordProperty.Allocation.MemAddress.ByteField + 1)] = configurationAllAddressPatches[2];
                this.EEPromDataWriteCollection[(short)(passwordProperty.Allocation.MemAddress.ByteField + 1)] = configurationAllAddressPatches[2];
                mskMemoryBankdataReadFromDevice.Data[(short)(passwordProperty.Allocation.MemAddress.ByteField + 2)] = configurationAllAddressPatches[1];
                this.EEPromDataWriteCollection[(short)(passwordProperty.Allocation.MemAddress.ByteField + 2)] = configurationAllAddressPatches[1];
                mskMemoryBankdataReadFromDevice.Data[(short)(passwordProperty.Allocation.MemAddress.ByteField + 3)] = configurationAllAddressPatches[0];
                this.EEPromDataWriteCollection[(short)(passwordProperty.Allocation.MemAddress.ByteField + 3)] = configurationAllAddressPatches[0];

                if (passwordProperty != null)
                {
                    // The loop then writes the same bytes again in forward order, overwriting the
                    // reversed copy above.
                    short curAddress = passwordProperty.Allocation.MemAddress.ByteField;
                    // The loop writes at most ByteCount bytes and never more than the array holds.
                    // The address advances only after a successful write.
                    for (byte i = 0; i < passwordProperty.Allocation.Size.ByteCount; i++)
                    {
                        if (i < configurationAllAddressPatches.Length)
                        {
                            if (this.WriteByteToDataBlock(
                                passwordProperty.Allocation.MemAddress.Bank,
                                curAddress,
                                configurationAllAddressPatches[i],
                                nfcTag))
                            {
                                this.EEPromDataWriteCollection[curAddress] = configurationAllAddressPatches[i];
                                curAddress++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the permission values.
        /// </summary>
        /// <param name="propertiesSorted">The MSK properties sorted.</param>
        /// <param name="mskMemoryBankdataReadFromDevice">The memory bankdata read from device.</param>
        /// <param name="mskPermissionPropertyPgmName">Name of the password property PGM.</param>
        private void SetPermissionValues(INFCTag nfcTag, IOrderedEnumerable<MPCProperty> propertiesSorted, MemoryBank mskMemoryBankdataReadFromDevice, string mskPermissionPropertyPgmName)
        {
            // Found by case-insensitive containment, first in address order, like the password
            // lookup.
            MPCProperty permissionLockProperty = propertiesSorted
                                       .Where(x => x.PgmName.ToUpper().Contains(mskPermissionPropertyPgmName.ToUpper()))
                                       .FirstOrDefault();

            if (permissionLockProperty != null)
            {
                byte[] byteValues = null;
                byte numOfBytes = 0;
                ((NFCTagECGOperations)nfcTag).ByteHandler(ref numOfBytes, ref byteValues, permissionLockProperty);
                // ByteHandler fills the array with the property's bytes. The first four are placed
                // in reverse order into the bank copy and the write collection, and the loop below
                // then rewrites them in forward order through WriteByteToDataBlock.
                mskMemoryBankdataReadFromDevice.Data[(short)(permissionLockProperty.Allocation.MemAddress.ByteField)] = byteValues[3];
                this.EEPromDataWriteCollection[(short)(permissionLockProperty.Allocation.MemAddress.ByteField)] = byteValues[3];
                mskMemoryBankdataReadFromDevice.Data[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 1)] = byteValues[2];
                this.EEPromDataWriteCollection[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 1)] = byteValues[2];
                mskMemoryBankdataReadFromDevice.Data[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 2)] = byteValues[1];
                this.EEPromDataWriteCollection[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 2)] = byteValues[1];
                mskMemoryBankdataReadFromDevice.Data[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 3)] = byteValues[0];
                this.EEPromDataWriteCollection[(short)(permissionLockProperty.Allocation.MemAddress.ByteField + 3)] = byteValues[0];

                if (permissionLockProperty != null)
                {
                    short curAddress = permissionLockProperty.Allocation.MemAddress.ByteField;
                    // The loop stops at the smaller of ByteCount and the array length. A failed
                    // write leaves the address where it was, so the next byte targets the same
                    // offset.
                    for (byte i = 0; i < permissionLockProperty.Allocation.Size.ByteCount; i++)
                    {
                        if (i < byteValues.Length)
                        {
                            if (this.WriteByteToDataBlock(
                                permissionLockProperty.Allocation.MemAddress.Bank,
                                curAddress,
                                byteValues[i],
                                nfcTag))
                            {
                                this.EEPromDataWriteCollection[curAddress] = byteValues[i];
                                curAddress++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the new password.
        /// </summary>
        /// <param name="mskMemoryBankdataReadFromDevice">The memory bankdata read from device.</param>
        /// <param name="propertiesSorted">The MSK properties sorted.</param>
        /// <param name="newPasswordPropertyPgmName">New name of the password property PGM.</param>
        /// <param name="passwordFromConfigurationPropertyPgmName">Name of the password from configuration property PGM.</param>
        /// <param name="confirmationBytePropertyPgmName">Name of the confirmation byte property PGM.</param>
        private void SetNewPassword(
            INFCTag nfcTag,
            MemoryBank mskMemoryBankdataReadFromDevice,
            IOrderedEnumerable<MPCProperty> propertiesSorted,
            string newPasswordPropertyPgmName,
            string passwordFromConfigurationPropertyPgmName,
            string confirmationBytePropertyPgmName)
        {
            MPCProperty newMSKPasswordProperty = null;
            MPCProperty msktemp = null;

            // Getting the Corresponding Password property which contains the instace data of the password, which will be used in case of changing the master password
            msktemp = propertiesSorted
                      .Where(x => x.PgmName.ToUpper().Contains(passwordFromConfigurationPropertyPgmName.ToUpper()))
                      .FirstOrDefault();

            // The existence check compares names exactly, and the fetch matches by containment. A
            // null new name finds no property and leads to the re-encryption branch.
            if (propertiesSorted.Any(x => x.PgmName == newPasswordPropertyPgmName))
            {
                newMSKPasswordProperty = propertiesSorted
                                      .Where(x => x.PgmName.ToUpper().Contains(newPasswordPropertyPgmName.ToUpper()))
                                      .FirstOrDefault();
            }

            // ConfirmationByte like MasterPWDConfirm property of MSK Subdevice which has 1 byte value
            // MasterPWDConfirm will have 1 byte length
            // MasterPWDConfirm byte value is derived from the bytes of the password
            MPCProperty confirmationProperty = null;
            // Only MSK-0 callers pass a confirmation name. PwmConfig-0 callers pass null, so no
            // confirmation byte is written for them.
            if (confirmationBytePropertyPgmName != null)
            {
                confirmationProperty = propertiesSorted
                                          .Where(x => x.PgmName.ToUpper().Contains(confirmationBytePropertyPgmName.ToUpper()))
                                          .FirstOrDefault();
            }

            byte[] byteValues = null;
            byte numOfBytes = 0;
            // When a new-password field exists, the configured bytes of the source password
            // property are written into that field.
            if (newMSKPasswordProperty != null)
            {
                ((NFCTagECGOperations)nfcTag).ByteHandler(ref numOfBytes, ref byteValues, msktemp);
                this.SetNewPasswordToDataBlock(nfcTag, newMSKPasswordProperty, byteValues);
            }
            else
            {
                // In case of change in Subdevice of Type" BIOPagePasswordSubdevice", the NewPassword property has same set of allocations to the field of that subdevice
                // hence this code reads the whole propertys data bank and writes it to the DataBank again
                if (newPasswordPropertyPgmName == null)
                {
                    // With no new-password field, the configured hex text of the source property
                    // is stripped of its 0x prefix, parsed, and encrypted with EncryptMsk before
                    // being written back into the same property.
                    string passwordValue = msktemp.Format.Scale.SetValue;
                    if (passwordValue.StartsWith("0x"))
                    {
                        passwordValue = passwordValue.Replace("0x", string.Empty);
                    }

                    // GetBytes yields the least significant byte first on little-endian machines,
                    // and Reverse puts the most significant byte first. Example: encrypted
                    // 0x0A0B0C0D becomes 0A 0B 0C 0D.
                    byteValues = BitConverter.GetBytes(Syrovio.Encryptor.Pin.EncryptMsk((uint)int.Parse(passwordValue, System.Globalization.NumberStyles.HexNumber))).Reverse().ToArray();
                    if (msktemp != null)
                    {
                        this.SetNewPasswordToDataBlock(nfcTag, msktemp, byteValues);
                    }
                }
            }

            // Updating the confirmation byte value from the four bytes of the password
            // MasterPWDConfirm will have 1 byte length
            if (confirmationProperty != null && byteValues != null && byteValues.Count() >= 4)
            {
                // The confirmation byte is the sum of the first four password bytes modulo 256.
                // Example: 0x0A+0x0B+0x0C+0x0D gives 0x2E, and 0xFF+0x01+0x00+0x00 gives 0x00. It
                // is written into the bank copy and the write collection only.
                mskMemoryBankdataReadFromDevice.Data[confirmationProperty.Allocation.MemAddress.ByteField] = (byte)((byteValues[0] + byteValues[1] + byteValues[2] + byteValues[3]) & 255);
                this.EEPromDataWriteCollection[confirmationProperty.Allocation.MemAddress.ByteField] = (byte)((byteValues[0] + byteValues[1] + byteValues[2] + byteValues[3]) & 255);
            }
        }

        /// <summary>
        /// Sets the new password to data block.
        /// </summary>
        /// <param name="mskNewPasswordProperties">The MSK new password properties.</param>
        /// <param name="newPasswordCodeValues">The new password code values.</param>
        private void SetNewPasswordToDataBlock(INFCTag nfcTag, MPCProperty mskNewPasswordProperties, byte[] newPasswordCodeValues)
        {
            // The loop stops at the smaller of the allocated size and the data length.
            short curAddress = mskNewPasswordProperties.Allocation.MemAddress.ByteField;
            // Writes the password bytes consecutively from the property's address into its bank.
            for (byte i = 0; i < mskNewPasswordProperties.Allocation.Size.ByteCount; i++)
            {
                if (i < newPasswordCodeValues.Length)
                {
                    if (this.WriteByteToDataBlock(
                        mskNewPasswordProperties.Allocation.MemAddress.Bank,
                        curAddress,
                        newPasswordCodeValues[i], nfcTag))
                    {
                        // Only bytes that were stored in the bank copy are mirrored into the write
                        // collection, and only then does the address advance. A failed byte is
                        // followed by the next byte at the same offset.
                        this.EEPromDataWriteCollection[curAddress] = newPasswordCodeValues[i];
                        curAddress++;
                    }
                }
            }
        }

        /// <summary>
        /// Programs all the memory banks.
        /// </summary>
        /// <param name="nfcTag">NFC tag object</param>
        /// <param name="memoryBankIndices">List of memory banks which should be programmed</param>
        /// <param name="programmingRepeatCycle">2 to write the memory banks with a zero CRC, otherwise they are written normally</param>
        /// <returns>NFC-ECG programming and reading status</returns>
        private NFCECGProgrammingAndReadingStatus ProgramMemoryBanks(INFCTag nfcTag, int[] memoryBankIndices, int programmingRepeatCycle)
        {
            // Stays true on the zero-CRC path, because that path presents no RF password.
            bool isRFPasswordMatching = true;
            try
            {
                // The control register is read first so that the programming request register
                // holds the device's current bits before they are combined below.
                ReadControlRegisterNFCv2(nfcTag);

                // Repeat cycle 2 writes every listed bank with a CRC of 0 and no read-back check.
                // Any other value takes the normal write with RF passwords and CRC verification.
                if (programmingRepeatCycle == 2)
                {
                    /*write all memory banks - the crc is broken on purpose */
                    this.WriteMemoryBanksWithCrc((NFCv2Tag)nfcTag, memoryBankIndices, 0);
                }
                else
                {
                    this.WriteMemoryBanks((NFCv2Tag)nfcTag, memoryBankIndices, out isRFPasswordMatching);
                }

                if (isRFPasswordMatching)
                {
                    // With the ECG on, the register is set to only the banks just written, and
                    // earlier request bits are dropped. With it off, the new bits are ORed into
                    // the bits already pending. Any other power state leaves the register
                    // untouched.
                    if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOn)
                    {
                        this.SetPrrBitmask((NFCv2Tag)nfcTag, memoryBankIndices, 0);
                    }
                    else if (nfcTag.StatusRegister.EcgPowerOnStatus == EcgPowerOnState.EcgOff)
                    {
                        uint initialPrr = ((NFCv2Tag)nfcTag).ControlRegister.ProgrammingRequestRegister;
                        this.SetPrrBitmask((NFCv2Tag)nfcTag, memoryBankIndices, initialPrr);
                    }
                }
                else
                {
                    // A mismatch returns before the request register is touched. Banks written
                    // before the failing bank remain written.
                    return NFCECGProgrammingAndReadingStatus.RFPasswordMismatch;
                }

                return NFCECGProgrammingAndReadingStatus.Ok;
            }
            catch (Exception)
            {
                // Write errors, read-back failures, CRC differences and index errors all end here
                // as Error, which makes WriteAllMemoryBanks return false.
                return NFCECGProgrammingAndReadingStatus.Error;
            }
        }

        /// <summary>
        /// Sets the prr bitmask.
        /// </summary>
        /// <param name="nfcTag">NFCv2 tag object</param>
        /// <param name="memoryBankIndices">List of memory banks which should be programmed</param>
        private void SetPrrBitmask(NFCv2Tag nfcTag, int[] memoryBankIndices, uint initialPrr)
        {
            // Example: with the ECG off, a register of 0x01 and banks 2 and 5, the written value
            // is 0x01 | 0x24 = 0x25.
            uint updateBits = this.GetUpdateBitField(memoryBankIndices);
            nfcTag.ControlRegister.ProgrammingRequestRegister = initialPrr | updateBits;
            // The updated register is written to the device right away.
            this.WriteControlRegisterNFCv2(nfcTag);
        }

        /// <summary>
        /// Builds one bit per bank index. Example: indices 0, 2 and 5 give 1 | 4 | 32 = 0x25. C#
        /// masks int shift counts to five bits, so index 32 would set bit 0, and index 31 sets the
        /// top bit after the cast to uint.
        /// </summary>
        private uint GetUpdateBitField(int[] memoryBankIndices)
        {
            uint updateBit = 0;
            foreach (var index in memoryBankIndices)
            {
                updateBit |= (uint)(1 << index);
            }

            return updateBit;
        }

        /// <summary>
        /// Writes the memory banks.
        /// </summary>
        /// <param name="nfctag">The nfctag.</param>
        /// <param name="memoryBankIndices">The memory bank indices.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private void WriteMemoryBanks(NFCv2Tag nfctag, int[] memoryBankIndices, out bool isRFPasswordMatching)
        {
            // Declared outside the loop, so a value found for one bank is kept for a later bank
            // whose property has no Allocations list.
            string RFPasswordIndex = null;
            isRFPasswordMatching = true;
            foreach (int memoryBankIndex in memoryBankIndices)
            {
                // The first property in any subdevice allocated to this bank over RF decides which
                // RF password the bank needs.
                MPCProperty mpcPropertyForaMemoryBank = this.ecgDescription.SubDevices.SelectMany(
                    x => x.PropertyList.Where(
                        z => z.Allocation != null && z.Allocation.MemAddress != null && z.Allocation.MemAddress.Bank == memoryBankIndex && z.Allocation.Interface == ApplicationConstants.ProgInterfaceType.RF), (x, y) => y).FirstOrDefault();

                // The DALI properties are searched only when no subdevice property uses the bank
                // and the DALI property set is readable.
                if (mpcPropertyForaMemoryBank == null && this.ecgDescription.DaliProperties != null
                                                      && this.ecgDescription.DaliProperties.PropertyList != null && this.ecgDescription.DaliProperties.Readable)
                {
                    mpcPropertyForaMemoryBank = this.ecgDescription.DaliProperties.PropertyList.FirstOrDefault(
                    z => z.Allocation != null && z.Allocation.MemAddress != null && z.Allocation.MemAddress.Bank == memoryBankIndex && z.Allocation.Interface == ApplicationConstants.ProgInterfaceType.RF);
                }

                if (mpcPropertyForaMemoryBank != null)
                {
                    if (mpcPropertyForaMemoryBank.Allocations != null)
                    {
                        RFPasswordIndex = mpcPropertyForaMemoryBank.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.RF).RFPasswordIndex;
                    }

                    // Without a password index, password 2 is presented only when the bank's
                    // table-of-content attribute equals 2. Other banks are written without
                    // presenting a password.
                    if (RFPasswordIndex == null)
                    {
                        if (nfctag.TableOfContent.ContentTable[memoryBankIndex].MBAttribute == 2)
                        {
                            isRFPasswordMatching = this.PresentRFPassword(2);
                        }
                    }
                    else
                    {
                        // A given index is converted to a short and presented, and the result
                        // decides whether the bank may be written.
                        isRFPasswordMatching = this.PresentRFPassword(Convert.ToInt16(RFPasswordIndex));
                    }
                }

                // The first failed password presentation stops the loop before that bank is
                // written. The false out value makes ProgramMemoryBanks return RFPasswordMismatch.
                if (!isRFPasswordMatching)
                {
                    break;
                }

                // Banks with no matching property are written without presenting any password.
                this.WriteMemoryBank(nfctag, memoryBankIndex);
            }
        }

        /// <summary>
        /// Writes the memory bank.
        /// </summary>
        /// <param name="nfctag">The nfctag.</param>
        /// <param name="memoryBankIndex">Index of the memory bank.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private void WriteMemoryBank(NFCv2Tag nfctag, int memoryBankIndex)
        {
            // The index must lie within the table of contents. The entry is taken by position,
            // while the bank is looked up by its MemoryBankIndex.
            if (memoryBankIndex < 0 || memoryBankIndex >= nfctag.TableOfContent.ContentTable.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            TableOfContent.TocEntry tableOfContentEntry = nfctag.TableOfContent.ContentTable[memoryBankIndex];
            MemoryBank memoryBank = nfctag.MemoryBanks.FirstOrDefault(x => x.MemoryBankIndex == memoryBankIndex);

            // A missing bank is skipped without error.
            if (memoryBank != null)
            {
                this.WriteMemoryBank(tableOfContentEntry, memoryBank, nfctag);
            }
        }

        /// <summary>
        /// Writes the memory bank.
        /// </summary>
        /// <param name="tocEntry">The table of content entry.</param>
        /// <param name="memoryBank">The memory bank.</param>
        /// <param name="tag">The NFC v2 tag.</param>
        private void WriteMemoryBank(TableOfContent.TocEntry tocEntry, MemoryBank memoryBank, NFCv2Tag tag)
        {
            int sizeIncludingCrc = 0;

            // With attribute 16 the table length is used as it is. Any other attribute adds two
            // bytes for the CRC. Example: MbLength 30 means 32 bytes are checked and read back.
            if (tocEntry.MBAttribute == 16)
            {
                sizeIncludingCrc = tocEntry.MbLength;
            }
            else
            {
                sizeIncludingCrc = tocEntry.MbLength + 2;
            }

            if (this.IsMemoryValid(tocEntry.MbBaseAddress, sizeIncludingCrc))
            {
                // The bank is written only when its data length equals the table length or it has
                // no CRC check. Otherwise nothing is sent and IsModified keeps its value.
                if (tocEntry.MbLength == memoryBank.Data.Count || memoryBank.IsCRCCheckNotSupported)
                {
                    // A copy is built from the same memory area before the write, so its CRC can
                    // be compared with the one read back.
                    MemoryBank writtenMemory = new MemoryBank(memoryBank.GetMemoryArea());

                    this.Write(tocEntry.MbBaseAddress, memoryBank.GetMemoryArea(), tag);
                    NFCLog.Add("Write Memory Bank - BaseAddress:" + tocEntry.MbBaseAddress +
                        "Data: " + memoryBank.GetMemoryArea().ToString());
                    // A non-OK status after the write throws. ProgramMemoryBanks turns the
                    // exception into an Error status.
                    if (this.OperationStatus != FEIGStatusInfo.FEIGStatus.OK)
                    {
                        throw new Exception("NFC Read/Write Error");
                    }

                    // The full area including the CRC bytes is read back from the bank's base
                    // address.
                    ByteArray dataReadFromTransponder = this.ReadTransponder(tocEntry.MbBaseAddress, sizeIncludingCrc);

                    if (this.OperationStatus != FEIGStatusInfo.FEIGStatus.OK)
                    {
                        throw new Exception("NFC Read/Write Error");
                    }

                    // A read-back of a different length skips the CRC comparison, and the bank is
                    // still marked unmodified.
                    if (dataReadFromTransponder != null && dataReadFromTransponder.Count == sizeIncludingCrc)
                    {
                        MemoryBank dataRead = new MemoryBank(dataReadFromTransponder);
                        dataRead.MemoryBankIndex = tocEntry.MemoryIndex;

                        // Differing CRCs throw, except for banks that have no CRC check.
                        if (dataRead.Crc != writtenMemory.Crc && !memoryBank.IsCRCCheckNotSupported)
                        {
                            throw new Exception("Internal NFC verification failed.");
                        }
                    }

                    // Cleared only after the write and any verification passed.
                    memoryBank.IsModified = false;
                }
            }
        }

        /// <summary>
        /// Writes the memory banks with CRC.
        /// </summary>
        /// <param name="nfcTag">The NFC v2 tag.</param>
        /// <param name="memoryBankIndices">The memory bank indices.</param>
        /// <param name="crc">The CRC.</param>
        private void WriteMemoryBanksWithCrc(NFCv2Tag nfcTag, int[] memoryBankIndices, ushort crc)
        {
            // Each listed index is written with the same CRC value, with no RF password and no
            // read-back.
            foreach (int index in memoryBankIndices)
            {
                this.WriteMemoryBankWithCRC(nfcTag, index, crc);
            }
        }

        /// <summary>
        /// Writes the memory bank with CRC.
        /// </summary>
        /// <param name="nfcTag">The NFC v2 tag.</param>
        /// <param name="tocIndex">Index of the toc.</param>
        /// <param name="crc">The CRC.</param>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        private void WriteMemoryBankWithCRC(NFCv2Tag nfcTag, int tocIndex, ushort crc)
        {
            // Same range check as WriteMemoryBank. Here, however, the bank is taken by list
            // position, so position must match the table index.
            if (tocIndex < 0 || tocIndex >= nfcTag.TableOfContent.ContentTable.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            TableOfContent.TocEntry tocEntry = nfcTag.TableOfContent.ContentTable[tocIndex];
            this.WriteMemoryBankWithCrc(tocEntry, nfcTag.MemoryBanks[tocIndex], crc, nfcTag);
        }

        /// <summary>
        /// Writes the memory bank with CRC.
        /// </summary>
        /// <param name="tocEntry">The table of content entry.</param>
        /// <param name="memoryBank">The memory bank.</param>
        /// <param name="crc">The crc.</param>
        /// <param name="nfcTag">The NFC v2 tag.</param>
        private void WriteMemoryBankWithCrc(TableOfContent.TocEntry tocEntry, MemoryBank memoryBank, ushort crc, NFCv2Tag nfcTag)
        {
            // Requires the bank data to be exactly the table length. The area checked is that
            // length plus two CRC bytes.
            if (this.IsMemoryValid(tocEntry.MbBaseAddress, tocEntry.MbLength + 2) && tocEntry.MbLength == memoryBank.Data.Count)
            {
                ByteArray memoryBuffer = memoryBank.GetMemoryArea();

                // The given CRC is stored in the two bytes right after the bank data, at offset
                // Data.Count, replacing the computed CRC.
                memoryBuffer.SetUshort(memoryBank.Data.Count, crc);

                // The write status is not checked here, and the bank is marked unmodified right
                // after sending.
                this.Write(tocEntry.MbBaseAddress, memoryBuffer, nfcTag);
                memoryBank.IsModified = false;
            }
        }

        /// <summary>
        /// Updates the MPC property with permission value based on programming mode.
        /// </summary>
        /// <param name="programmingMode">The programming mode.</param>
        /// <param name="mskMPC">The MSK MPC.</param>
        /// <param name="mskSubdevice">The MSK subdevice.</param>
        /// <param name="mskMemoryBank">The MSK memory bank.</param>
        private void UpdateMPCPropertyWithPermissionValueBasedonProgrammingMode(ApplicationConstants.ProgrammingModes programmingMode, MSKMPCPage mskMPC, SubDevice mskSubdevice, MemoryBank mskMemoryBank)
        {
            // The literal set is chosen from the subdevice name. Any other name leaves it null,
            // and the Maintenance lookup below would then throw.
            IConfigurationLock pgmNameLiterals = null;
            if (mskSubdevice.PgmName == "MSK-0")
            {
                pgmNameLiterals = new PgmNameLiterals.MSK();
            }
            else if (mskSubdevice.PgmName == "PwmConfig-0")
            {
                pgmNameLiterals = new PgmNameLiterals.MPCPWMConfig();
            }

            // Getting Permission values from NFC Device MSK Property
            if (programmingMode == ApplicationConstants.ProgrammingModes.Maintenance)
            {
                // Get the lock status byte for maintenance programming
                MPCProperty lockStatusInfo = mskSubdevice.PropertyList
                                                      .Where(p => p.PgmName == pgmNameLiterals.ConfiguruationLockPermService)
                                                      .FirstOrDefault();
                // Reads the service permission value from the bank in the same reversed-byte way
                // CheckPasswordProtection reads the user permission in Online mode.
                var lockStatus = mskMemoryBank.Data.Mid(lockStatusInfo.Allocation.MemAddress.ByteField, lockStatusInfo.Allocation.Size.ByteCount).Reverse().ToArray();
                long dataReadValue = (long)Binary.ConvertBytesToValue(lockStatus, lockStatusInfo.Allocation.Size.ByteCount, lockStatusInfo.Format.Scale.TypeField);

                // Properties the service permission does not cover are marked as not programmable
                // on the description.
                var listOfInsufficientPermValues = mskMPC.GetListofInsufficientPermissionValue(programmingMode, dataReadValue);

                this.ecgDescription.SetIsProgrammableValueofEachMPCProperty(listOfInsufficientPermValues);
            }

            // User mode passes a permission value of 0 to the page. Online mode changes nothing
            // here.
            if (programmingMode == ApplicationConstants.ProgrammingModes.User)
            {
                var listOfInsufficientPermValues = mskMPC.GetListofInsufficientPermissionValue(programmingMode, 0);

                this.ecgDescription.SetIsProgrammableValueofEachMPCProperty(listOfInsufficientPermValues);
            }
        }

        /// <summary>
        /// Updates the monitoring data property block.
        /// </summary>
        /// <param name="parameterActualAllocation">The parameter actual allocation.</param>
        /// <param name="parameterValueInBytes">The parameter value in bytes.</param>
        /// <param name="nfcTag">The NFC v2 tag.</param>
        /// <returns>returns true if process is successful</returns>
        private bool UpdateMonitoringDataPropertyBlock(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag)
        {
            // Forwards to FrameWriteBlocks and returns its result unchanged.
            return this.FrameWriteBlocks(parameterActualAllocation, parameterValueInBytes, nfcTag) ? true : false;
        }

        /// <summary>
        /// Frames the write blocks.
        /// </summary>
        /// <param name="parameterActualAllocation">The parameter actual allocation.</param>
        /// <param name="parameterValueInBytes">The parameter value in bytes.</param>
        /// <param name="nfcTag">The NFC v2 tag.</param>
        /// <returns></returns>
        private bool FrameWriteBlocks(MPCPropertyAllocation parameterActualAllocation, byte[] parameterValueInBytes, INFCTag nfcTag)
        {
            // A null array writes nothing and returns true. The byte cast wraps lengths above 255,
            // for example 300 becomes 44.
            byte byteOfUpdateIndices = parameterValueInBytes != null ? (byte)parameterValueInBytes.Count() : (byte)0;
            byte curMemBank = parameterActualAllocation.MemAddress.Bank;
            short curAddress = parameterActualAllocation.MemAddress.ByteField;

            for (byte item = 0; item < byteOfUpdateIndices; item++)
            {
                // Bytes are written to consecutive offsets. The first failed byte stops the loop
                // and returns false.
                if (WriteByteToDataBlock(curMemBank, curAddress, parameterValueInBytes[item], nfcTag))
                {
                    curAddress++;
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Update the SubDevice Value to NFCTag
        /// </summary>
        /// <param name="instanceValue">If sub device is of MultipleChannel value of Instance</param>
        /// <param name="subDevice">Current SubDevice</param>
        /// <param name="nfcTag">Target NFC Tag</param>
        /// <param name="memoryBankIndicesToBeWritten">The memory bank indices to be written</param>
        /// <returns>Returns true if process is successful</returns>
        private bool UpdateSubDeviceValueToNFCTag(int instanceValue, SubDevice subDevice, INFCTag nfcTag, out List<int> memoryBankIndicesToBeWritten)
        {
            // The out list is always created, and the instance value is set before any property is
            // read, so reads use this channel.
            memoryBankIndicesToBeWritten = new List<int>();
            this.ecgDescription.SetInstanceValue(instanceValue);

            // Only permitted subdevices other than MSK-0 are framed. Others return true with no
            // banks.
            if (subDevice.IsPermittedTobeProgrammed && subDevice.PgmName != "MSK-0")
            {
                // Groups the programmable properties by byte offset, so bit fields sharing a byte
                // are framed together with one byte value.
                var groups = subDevice.PropertyList.Where(x => this.ProgrammablePropertiesExcludingConfigurationLock(x))
                    .OrderBy(p => p.Allocation.MemAddress.ByteField).GroupBy(p => p.Allocation.MemAddress.ByteField);
                foreach (var group in groups)
                {
                    MPCProperty property = group.First();
                    byte memBank = property.Allocation.MemAddress.Bank;
                    // The current byte for the group is read from the tag's bank copy using the
                    // group's first property. The group and this byte are then passed to the group
                    // framing overload.
                    byte[] byteValues = new[] { this.GetByteValueFromGivenProperty(nfcTag, property) };

                    if (!this.FrameWriteBlocks(group, property, nfcTag, byteValues))
                    {
                        return false;
                    }
                    else
                    {
                        // The bank is recorded once per group. Callers remove duplicates when
                        // merging.
                        memoryBankIndicesToBeWritten.Add(memBank);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Indicates whther the property is programmable apart from the Configuration lock properties.
        /// </summary>
        /// <param name="mpcProperty">The MPC property.</param>
        /// <returns></returns>
        private bool ProgrammablePropertiesExcludingConfigurationLock(MPCProperty mpcProperty)
        {
            // Always compares against the PwmConfig literal names, for any subdevice.
            IConfigurationLock mskPgmNameLiterals = new PgmNameLiterals.MPCPWMConfig();

            // Properties without an address are excluded, which lets the callers order and group
            // by ByteField without null checks. The four configuration lock password and
            // permission names are also excluded.
            return mpcProperty.Allocation != null &&
               mpcProperty.Allocation.MemAddress != null &&
               mpcProperty.IsProgrammable &&
               mpcProperty.PgmName != mskPgmNameLiterals.ConfigurationLockMasterPWD &&
               mpcProperty.PgmName != mskPgmNameLiterals.ConfiguruationLockServicePwd &&
               mpcProperty.PgmName != mskPgmNameLiterals.ConfiguruationLockPermService &&
               mpcProperty.PgmName != mskPgmNameLiterals.ConfiguruationLockPermUser;
        }

        #endregion PRIVATE METHODS
    }
}
