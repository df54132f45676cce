using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Communication.Communication;
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;

namespace Syrovio.Tuner4TRONIC.Communication
{
   
    public class NFCv3DataReader : NFCDataReader
    {
        private ECGDescription ecgDescription;

        public NFCv3DataReader(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo) :
            base(ecgDescription, nfcProgrammer, nfcTagInfo)
        {
            this.ecgDescription = ecgDescription;
        }

        #region Implementations for non-abstract Read Methods
        public UInt64 GetECGSerialNumberInformation(INFCTag nfcTag, ECGDescription ecgDescriptionToBeProgrammed, out FEIGStatusInfo.FEIGStatus operationStatus)
        {
            operationStatus = FEIGStatusInfo.FEIGStatus.None;
            int bank = 0;
            ulong serialNo = 0;
            string rfPasswordIndex = null;
            if (ecgDescriptionToBeProgrammed != null)
            {
                // First throws when no sub-device matches, so the null check below never sees null
                // from this call. The same holds for the property lookup on the next step.
                SubDevice bank0Device = ecgDescriptionToBeProgrammed.SubDevices.First(x => x.PgmName.Contains("Bank0"));
                if (bank0Device != null)
                {
                    MPCProperty bank0SerNo = bank0Device.PropertyList.First(p => p.PgmName == "Bank0:SerialNumber" && p.Allocation != null && p.Allocation.MemAddress != null);
                    if (bank0SerNo != null)
                    {
                        bank = bank0SerNo.Allocation.MemAddress.Bank;
                        // The bank number from the description is used as a direct index into the
                        // content table. The count check keeps that index in range.
                        if (ReadTableOfContentToTagObject(nfcTag) && (nfcTag as NFCv2Tag).TableOfContent.ContentTable.Count > bank)
                        {
                            TableOfContent.TocEntry tocEntry = (nfcTag as NFCv2Tag).TableOfContent.ContentTable[bank];
                            if (bank0SerNo.Allocations != null)
                                rfPasswordIndex = bank0SerNo.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.RF).RFPasswordIndex;
                            if (rfPasswordIndex == null)
                            {
                                // With no RF password index configured, a bank with attribute 2
                                // still needs password slot 2 presented before it can be read.
                                // Other attributes are read without a password.
                                if (tocEntry.MBAttribute == 2)
                                {
                                    if (!PresentRFPassword(2))
                                    {
                                        operationStatus = FEIGStatusInfo.FEIGStatus.WriteError;
                                        return 0;
                                    }
                                }
                            }
                            else
                            {
                                if (!PresentRFPassword(Convert.ToInt16(rfPasswordIndex)))
                                {
                                    operationStatus = FEIGStatusInfo.FEIGStatus.WriteError;
                                    return 0;
                                }
                            }
                            MemoryBank memoryBank = ReadMemoryBank(tocEntry);
                            if (memoryBank != null)
                            {
                                if (memoryBank.Data != null)
                                {
                                    int startAddress = bank0SerNo.Allocation.MemAddress.ByteField;
                                    int length = bank0SerNo.Allocation.Size.ByteCount;
                                    ByteArray serNumberInBytes = memoryBank.Data.Mid(startAddress, length);
                                    for (int i = 0; i < serNumberInBytes.Count; i++)
                                    {
                                        // Big-endian fold: each byte shifts the running value left
                                        // by 8 bits, so bytes 0x01 0x02 0x03 give 0x010203 =
                                        // 66051. Only 8 bytes fit in a ulong; with more bytes the
                                        // leading ones overflow out of the result.
                                        serialNo = (serialNo * 256) + serNumberInBytes[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // On success the status reported is whatever the last transport operation left. The
            // serial number stays 0 whenever any lookup or read fails.
            operationStatus = OperationStatus;
            return serialNo;
        }

        /// <summary>
        /// Method to read Device Identification Register
        /// </summary>
        /// <param name="nfcTag">NFCTag to store the Table of Content</param>
        /// <returns>Success when True or Failed when False</returns>
        protected override bool ReadDeviceIdentificationRegisterToTagObject(INFCTag nfcTag)
        {
            // The register is replaced with a default first, so a failed read never leaves data
            // from an earlier tag behind.
            nfcTag.DeviceIdentificationRegister = new NFCv3DeviceIdentificationRegister();

            NFCPredefinedMemoryInfo memoryInfo = nfcTag.DeviceIdentificationRegister.DeviceIdentificationRegisterMemoryInfo;
            ByteArray deviceIdentificationRegister = ReadTransponder(memoryInfo.StartAddress, memoryInfo.Length);

            // Only a full-length read is accepted. A short read leaves the tag holding the default
            // register created above.
            if (deviceIdentificationRegister != null && deviceIdentificationRegister.Count == memoryInfo.Length)
            {
                NFCLog.Add("ReadDeviceIdentificationRegister - Data: " + deviceIdentificationRegister.ToString());
                nfcTag.DeviceIdentificationRegister = new NFCv3DeviceIdentificationRegister(deviceIdentificationRegister);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Present AccessCode if Tag is locked, AuthSuccess / AuthErro
        /// after that we are able to write to the tag 
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns></returns>
        protected override bool PresentAccessCodeToTagObject(INFCTag nfcTag)
        {
            //generate accesscode
            string accessCodeStr = GenerateRFAccessCode();
            // A missing access code fails right away, before any write is sent to the tag.
            if (string.IsNullOrEmpty(accessCodeStr))
            {
                return false;
            }

            var accessCodeBa = ByteArray.FromString(accessCodeStr);

            //first check if the tag is locked ? if not --> do nothing and return 
            Write(0x10, new ByteArray(0x55, 0x01), nfcTag);      // Control Register -->Check if the tag is locked
            if (OperationStatus == FEIGStatusInfo.FEIGStatus.None)
            {
                NFCLog.Add("PresentAccessCode: Tag is not locked or already unlocked");
                //Tag not locked, do nothing
                return true;
            }

            // if the tag is locked then 
            // try generated accesscode, stop if Ok
            Write(0x30, accessCodeBa, nfcTag);                   // Access Code     -->Try generated AccessCode

            // we can read the control register now
            Write(0x10, new ByteArray(0x55, 0x01), nfcTag);      // Control Register
            if (OperationStatus == FEIGStatusInfo.FEIGStatus.None)
            {
                NFCLog.Add("PresentAccessCode: Authentication with generated password successful!");
                return true;
            }
            NFCLog.Add("PresentAccessCode: Authentication with generated password failed!");

            //all accesscodes failed but dont know if this leds to a deadlock ?
            //no output here because the caller has to decide ...
            return false;
        }
        /// <summary>
        /// Method to read Status Register
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns>Success when True or Failed when False</returns>
        protected override bool ReadStatusRegisterToTagObject(INFCTag nfcTag)
        {
            //NFCv3 tag doesn't have StatusRegister
            OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        /// <summary>
        /// Reading and Setting Tag Content Method
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns>Success, when All Tag Content is read to nfcTag object</returns>
        protected override bool ReadTagContentToTagObject(INFCTag nfcTag)
        {
            // The tag content area is a fixed 0x34 bytes from address 0, and anything shorter is
            // treated as a failed read.
            ByteArray tagContent = ReadTransponder(0x00, 0x34);
            if (tagContent != null && tagContent.Count == 0x34)
            {
                NFCLog.Add("ReadTagContent - Data: " + tagContent.ToString());
                (nfcTag as NFCv3Tag).TagContent.UpdateContent(tagContent);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to read Table of Content Memory Bank and Validates Table of Content Memory Bank
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns>Success, when Table of Content Memory Bank is read and valid</returns>
        protected override bool ReadTableOfContentToTagObject(INFCTag nfcTag)
        {
            //Tag4.2 doesn't support TableOfContent this is currently simulated
            OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        /// <summary>
        /// Read Control Register Method
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns>Success, when Control Register is read to nfcTag object</returns>
        protected override bool ReadControlRegisterToTagObject(INFCTag nfcTag)
        {
            //Tag4.2 doesn't support ControlRegister but try to simulate this
            OperationStatus = FEIGStatusInfo.FEIGStatus.None;
            return true;
        }

        /// <summary>
        /// Reads the Memory banks from Sensor Transponder
        /// </summary>
        /// <param name="nfcTag">Saves all Memory Banks in nfcTag</param>
        /// <returns>Status of the read</returns>
        protected override NFCECGProgrammingAndReadingStatus ReadAllMemoryBanksToTagObject(INFCTag nfcTag)
        {
            bool isCRCErrorDetected = false;
            bool isRFPasswordMatching = true;
            // The capacity is only a hint; with several instances more banks than table entries
            // can be added.
            List<MemoryBank> memoryBanksRead = new List<MemoryBank>((nfcTag as NFCv2Tag).TableOfContent.ContentTable.Count);
            // When the table-of-content CRC is wrong, no bank is read and the tag ends up with an
            // empty bank list while Ok is still returned.
            if ((nfcTag as NFCv2Tag).TableOfContent.CrcIsCorrect)
            {
                // An empty MaxInstance means a single instance, 0. Otherwise each supported
                // instance is read in turn, and every instance appends its banks to the same list.
                if (string.IsNullOrWhiteSpace(ecgDescription.MetaData.MaxInstance))
                {
                    if (!ReadAllMemoryBank(nfcTag, 0, ref memoryBanksRead, out isRFPasswordMatching, out isCRCErrorDetected))
                        return NFCECGProgrammingAndReadingStatus.Error;
                }
                else
                {
                    for (int i = 0; i < ecgDescription.MetaData.SupportedMaxInstance; i++)
                    {
                        if (!ReadAllMemoryBank(nfcTag, i, ref memoryBanksRead, out isRFPasswordMatching, out isCRCErrorDetected))
                            return NFCECGProgrammingAndReadingStatus.Error;
                    }
                }
            }
            (nfcTag as NFCv2Tag).MemoryBanks = memoryBanksRead;
            // The instance is reset to 0 so that later property lookups on the description are not
            // left pointing at the last instance read.
            ecgDescription.SetInstanceValue(0);
            // The flags reflect only the last instance read, because every ReadAllMemoryBank call
            // overwrites them. A CRC error takes precedence over a password mismatch.
            if (isCRCErrorDetected)
                return NFCECGProgrammingAndReadingStatus.CRCError;
            else if (!isRFPasswordMatching)
                return NFCECGProgrammingAndReadingStatus.RFPasswordMismatch;
            else
                return NFCECGProgrammingAndReadingStatus.Ok;
        }

        protected bool ReadAllMemoryBank(INFCTag nfcTag, int supportedMaxInstance, ref List<MemoryBank> memoryBanks, out bool isRFPasswordMatching, out bool isCRCErrorDetected)
        {
            isCRCErrorDetected = false;
            isRFPasswordMatching = true;
            foreach (TableOfContent.TocEntry tocEntry in (nfcTag as NFCv2Tag).TableOfContent.ContentTable)
            {
                // The instance must be set before each lookup, because the description resolves
                // bank addresses per instance.
                ecgDescription.SetInstanceValue(supportedMaxInstance);
                List<MemoryBank> memoryBankToBeReadFromECG;
                if (GetMemoryBankDetailsToBeReadFromECG(tocEntry, out memoryBankToBeReadFromECG, out isCRCErrorDetected, out isRFPasswordMatching))
                {
                    // On a password mismatch the remaining entries are skipped, but true is still
                    // returned and the caller relies on the flag. Banks read before the mismatch
                    // stay in the list.
                    if (!isRFPasswordMatching)
                        break;
                    memoryBanks.AddRange(memoryBankToBeReadFromECG);
                }
                else
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Monitoring Data Memory Bank Read Method
        /// </summary>
        /// <param name="nfcTag">NFCTag to save Data to</param>
        /// <returns>Status of the Read</returns>
        protected override bool ReadMonitoringDataMemoryBankToTagObject(MPCPropertyAllocation monitoringDataParameterActualAllocation, INFCTag nfcTag)
        {
            List<TableOfContent.TocEntry> monitoringDataTableOfContentObjects = new List<TableOfContent.TocEntry>();

            IConfigurationLock mpcConfig = new MPCDefinitionConstants.MPCConfigurationLock();
            // The master password property from the lock configuration selects the MSK bank, and
            // the BIO master password property selects the BIO bank. Each bank joins the list only
            // if the sub-device and the property exist.
            var mskSubdevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");
            if (mskSubdevice != null && mskSubdevice.PropertyList != null)
            {
                AddMemoryBankOfSubDeviceToEntryList(mskSubdevice, mpcConfig.ConfigurationLockMasterPWD, nfcTag, ref monitoringDataTableOfContentObjects);
            }

            var bioSubdevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "BIO-0");
            if (bioSubdevice != null && bioSubdevice.PropertyList != null)
            {
                AddMemoryBankOfSubDeviceToEntryList(bioSubdevice, "BIO-0:MasterPwd", nfcTag, ref monitoringDataTableOfContentObjects);
            }

            var valDataList = ecgDescription.SubDevices.Where(x => x.PgmName.Contains("ValData")).ToList();
            if (valDataList != null)
            {
                if (valDataList.Count > 0)
                {
                    foreach (SubDevice subDevice in valDataList)
                    {
                        // This lookup runs before the null check, so a ValData sub-device without
                        // a matching property fails on PgmName below.
                        var monitoringDataContentProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
                        if (subDevice != null && subDevice.PropertyList != null)
                        {
                            AddMemoryBankOfSubDeviceToEntryList(subDevice, monitoringDataContentProperty.PgmName, nfcTag, ref monitoringDataTableOfContentObjects);
                        }
                    }
                }
            }
            List<MemoryBank> memoryBanks = new List<MemoryBank>((nfcTag as NFCv2Tag).TableOfContent.ContentTable.Count);
            if (monitoringDataTableOfContentObjects != null)
            {
                foreach (TableOfContent.TocEntry monitoringDataTableOfContentObject in monitoringDataTableOfContentObjects)
                {
                    // An entry can be null when no table-of-content entry matched the property's
                    // bank.
                    MemoryBank memoryBank = ReadMemoryBank(monitoringDataTableOfContentObject);
                    // Monitoring data is all or nothing: one missing bank, bad CRC or transport
                    // error aborts the read before any bank is stored on the tag.
                    if (memoryBank != null && memoryBank.CrcIsCorrect && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
                    {
                        memoryBanks.Add(memoryBank);
                    }
                    else
                    {
                        return false;
                    }
                }
                (nfcTag as NFCv2Tag).MemoryBanks = memoryBanks;
                ecgDescription.SetInstanceValue(0);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Reads the memory banks of the monitoring data sub devices whose failure counters can be
        /// reset (ValData205-0, then ValData206-0), in the same way as the NFCv2 reader.
        /// </summary>
        /// <param name="nfcTag">NFCTag to save Data to</param>
        /// <returns>Status of the Read</returns>
        protected override bool ReadResetFailureMonitoringDataMemoryBankToTagObject(INFCTag nfcTag)
        {
            var resettableSubDevices = PgmNameLiterals.MonitoringData.MDResettableSubdevicePgmName.SelectMany(x => ecgDescription.SubDevices.Where(z => z.PgmName.Equals(x, StringComparison.InvariantCultureIgnoreCase))).ToList();
            if (!resettableSubDevices.Any())
            {
                return false;
            }

            List<TableOfContent.TocEntry> tocEntries = new List<TableOfContent.TocEntry>();
            foreach (string pgmName in new[] { "ValData205-0", "ValData206-0" })
            {
                var subDevice = resettableSubDevices.FirstOrDefault(x => x.PgmName == pgmName);
                if (subDevice != null && subDevice.PropertyList != null)
                {
                    AddMemoryBankOfSubDeviceToEntryList(subDevice, subDevice.PropertyList.First(x => x.PgmName.Contains("MonitoringDataContent")).PgmName, nfcTag, ref tocEntries);
                }
            }

            List<MemoryBank> memoryBanks = new List<MemoryBank>();
            foreach (TableOfContent.TocEntry tocEntry in tocEntries)
            {
                MemoryBank memoryBank = ReadMemoryBank(tocEntry);
                if (memoryBank == null || !memoryBank.CrcIsCorrect || OperationStatus != FEIGStatusInfo.FEIGStatus.None)
                {
                    return false;
                }

                memoryBanks.Add(memoryBank);
            }

            (nfcTag as NFCv2Tag).MemoryBanks = memoryBanks;
            ecgDescription.SetInstanceValue(0);
            return true;
        }

        /// <summary>
        /// Method to update / activate customized MCU values from PCU-Memory to MCU-Memory
        /// </summary>
        /// <param name="nfcTag">NFCTag to use</param>
        /// <returns>Status of the Write #true - when successfully updated, false - update failed</returns>
        protected override bool ForceMemoryBankUpdates(INFCTag nfcTag)
        {
            // Every bank listed in the table of content is selected, so with 5 entries the request
            // field is 0x1F.
            int[] selectedMemoryBankIndices = GetSelectedMemoryBankIndices((nfcTag as NFCv2Tag).TableOfContent.ContentTable);
            uint updateBitField = GetUpdateBitField(selectedMemoryBankIndices);

            //wait until Update Request Register is zero (2000ms) Timeout
            if (!PollControlRegisters(nfcTag, register => register.UpdateRequestRegister == 0U, 2000))
            {
                // A false result with a communication status set means a transport failure, which
                // is reported as false. Only a clean timeout raises TimeoutException.
                if (OperationStatus != FEIGStatusInfo.FEIGStatus.None) return false;
                throw new TimeoutException("Timeout waiting for Urr = 0");
            }

            //prepare Table of Contents and send Write command to the Control Registers (word0 and word1)
            (nfcTag as NFCv2Tag).ControlRegister.UpdateRequestRegister = updateBitField;
            WriteControlRegisterNFCv2(nfcTag);
            if (OperationStatus != FEIGStatusInfo.FEIGStatus.None) return false;

            //some commands just seem to hang for a maximum number of time during a new read; update refreshes memory banks and updates crc 
            //wait until Update Request Register is zero (5000ms) Timeout
            if (!PollControlRegisters(nfcTag, register => register.UpdateRequestRegister == 0U, 5000))
            {
                if (OperationStatus != FEIGStatusInfo.FEIGStatus.None) return false;
                throw new TimeoutException("Timeout waiting for Urr = 0 after MCU update");
            }
            return true;
        }

        /// <summary>
        /// Method to read the required MPCParameter from device
        /// </summary>
        /// <param name="parameterType">Huetype or Current</param>
        /// <param name="nfcTag">Save Data in Tag</param>
        /// <returns>Status of the Read</returns>
        protected override bool ReadMPCPropertyFromECG(ApplicationConstants.ParameterType parameterType, INFCTag nfcTag)
        {
            MPCProperty mpcProperty = null;
            bool status = false;

            IOTConfig otConfig4DImConfig = new MPCDefinitionConstants.MPCOTConfig4DIM();
            IOTConfig otConfig3DImConfig = new MPCDefinitionConstants.MPCOTConfig3DIM();
            IOTConfig otConfig24DImConfig = new MPCDefinitionConstants.MPCOTConfig24DIM();
            IOTConfig otConfig34DImConfig = new MPCDefinitionConstants.MPCOTConfig34DIM();

            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.HueType:
                    status = GetMPCPropertyIfSupported((ApplicationConstants.ParameterType.HueType), ecgDescription, otConfig4DImConfig.Subdevicename, otConfig3DImConfig.Subdevicename, otConfig24DImConfig.Subdevicename, otConfig4DImConfig.CsmNominalCurrent, otConfig3DImConfig.CsmNominalCurrent, otConfig24DImConfig.CsmNominalCurrent, otConfig34DImConfig.Subdevicename, otConfig34DImConfig.CsmNominalCurrent, out mpcProperty);
                    break;
                case ApplicationConstants.ParameterType.CsmTF:
                    status = GetMPCPropertyIfSupported((ApplicationConstants.ParameterType.CsmTF), ecgDescription, otConfig4DImConfig.Subdevicename, otConfig3DImConfig.Subdevicename, otConfig24DImConfig.Subdevicename, otConfig4DImConfig.CsmTuningFactor, otConfig3DImConfig.CsmTuningFactor, otConfig24DImConfig.CsmTuningFactor, otConfig34DImConfig.Subdevicename, otConfig34DImConfig.CsmTuningFactor, out mpcProperty);
                    break;
            }

            if (!status)
            {
                // An unsupported parameter is reported through the event and returns true, so the
                // caller treats it as handled rather than as a read failure.
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return true;
            }

            if (mpcProperty != null)
            {
                int memoryBankIndex = GetPropertyMemBankNumber(mpcProperty);
                if (memoryBankIndex >= 0)
                {
                    TableOfContent.TocEntry tocEntry = null;
                    if ((nfcTag as NFCv2Tag).TableOfContent.ContentTable.Count > memoryBankIndex)
                    {
                        tocEntry = (nfcTag as NFCv2Tag).TableOfContent.ContentTable[memoryBankIndex];
                    }
                    if (tocEntry != null)
                    {
                        (nfcTag as NFCv2Tag).MemoryBanks = new List<MemoryBank>(new MemoryBank[(nfcTag as NFCv2Tag).TableOfContent.ContentTable.Count]);

                        string rfPasswordIndex = null;
                        bool isReadSuccess = false;
                        if (mpcProperty.Allocations != null)
                            rfPasswordIndex = mpcProperty.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.RF).RFPasswordIndex;
                        if (rfPasswordIndex == null)
                        {
                            if (tocEntry.MBAttribute == 2)
                            {
                                isReadSuccess = PresentRFPassword(2);
                            }
                            else
                            {
                                isReadSuccess = true;
                            }
                        }
                        else
                        {
                            isReadSuccess = PresentRFPassword((Convert.ToInt16(rfPasswordIndex)));
                        }
                        MemoryBank memoryBank = null;
                        if (isReadSuccess)
                        {
                            memoryBank = ReadMemoryBank(tocEntry);
                        }
                        // The bank is kept only when the read succeeded, its CRC is valid and the
                        // transport reported no error.
                        if (memoryBank != null && memoryBank.CrcIsCorrect && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
                        {
                            (nfcTag as NFCv2Tag).MemoryBanks[memoryBankIndex] = memoryBank;

                            if (ReadFromMemoryBank(mpcProperty, memoryBank))
                            {
                                // The value is raised only when parsing found every byte of the
                                // property inside the bank.
                                var propertyValue = (nfcTag as NFCv2Tag).GetValue(mpcProperty);
                                if (propertyValue != null)
                                {
                                    RaiseResponseReceived(Convert.ToInt32(propertyValue));
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the Memory Bank
        /// E.g. Requests the Commads Read Memory Bank, Read Memory Bank_request_crc depending on the MemoryBankAttributes
        /// </summary>
        /// <param name="tocEntry">Table Of Content Entry used to Read the Memory Bank</param>
        /// <returns>Read Memory Bank (Memory Bank with readd Data and CRC validation), otherwise NULL</returns>
        private MemoryBank ReadMemoryBank(TableOfContent.TocEntry tocEntry)
        {
            int memoryBankLength = 0;
            bool isCRCCheckNotSupported = false;
            // Attribute 16 marks a bank with no trailing CRC, so exactly MbLength bytes are read
            // and the whole read is kept as Data.
            if (tocEntry.MBAttribute == 16)
            {
                memoryBankLength = tocEntry.MbLength;
                isCRCCheckNotSupported = true;
            }
            else
            {
                // Banks other than attribute 16 carry a 2-byte CRC after the data, so a bank with
                // MbLength 10 is read as 12 bytes and the last 2 are stripped from Data.
                memoryBankLength = tocEntry.MbLength + 2;
                isCRCCheckNotSupported = false;
            }

            // The range is validated before reading, so a table entry pointing outside the tag
            // memory yields null instead of a transport read.
            if (IsMemoryValid((tocEntry.MbBaseAddress), memoryBankLength))
            {
                ByteArray memoryBank = ReadTransponder((tocEntry.MbBaseAddress), memoryBankLength);
                if (memoryBank != null && memoryBank.Count == memoryBankLength)
                {
                    NFCLog.Add("Read Memory Bank - BaseAddress:" + tocEntry.MbBaseAddress+"Data: " + memoryBank.ToString());
                    MemoryBank mbank = new MemoryBank(memoryBank);
                    mbank.MemoryBankIndex = tocEntry.MemoryIndex;
                    mbank.IsCRCCheckNotSupported = isCRCCheckNotSupported;

                    if (isCRCCheckNotSupported)
                    {
                        mbank.Data = memoryBank;
                    }
                    else
                    {
                        mbank.Data = memoryBank.Left(memoryBank.Count - 2);
                    }
                    return mbank;
                }
            }
            return null;
        }
        /// <summary>
        /// Gets the value of the Update Bit Field
        /// </summary>
        /// <param name="memoryBankIndices">Indexes of the Memory Banks that has to be Re-Read</param>
        /// <returns>Value of Updatebit Field (E.g. 00010011 )</returns> 
        private uint GetUpdateBitField(int[] memoryBankIndices)
        {
            uint updateBit = 0;
            foreach (int memoryBankIndex in memoryBankIndices)
            {
                // One bit per bank index: indices {0, 1, 4} give 0b10011 = 0x13. Indices of 32 or
                // more wrap, because a C# uint shift only uses the low 5 bits of the count.
                updateBit = updateBit | ((uint)1 << memoryBankIndex);
            }
            return updateBit;
        }

        /// <summary>
        /// Gets the selected Memory Bank Indeces of Tag
        /// </summary>
        /// <param name="tableOfContents">Table of Content which holds the Memory Bank Details</param>
        /// <returns>Memory Bank Indieces</returns>
        private int[] GetSelectedMemoryBankIndices(List<TableOfContent.TocEntry> tableOfContents)
        {
            List<int> memoryBankIndices = new List<int>(tableOfContents.Count);
            for (int memoryBankIndex = 0; memoryBankIndex < tableOfContents.Count; memoryBankIndex++)
            {
                memoryBankIndices.Add(memoryBankIndex);
            }
            return memoryBankIndices.ToArray();
        }

        /// <summary>
        /// Reads the Memory Bank and parses it
        /// </summary>
        /// <param name="mpcProperty">MPC Property to be parsed</param>
        /// <param name="memoryBank">Memory Bank from where the data is to be parsed</param>
        /// <returns>Success or Failure</returns>
        private bool ReadFromMemoryBank(MPCProperty mpcProperty, MemoryBank memoryBank)
        {
            short address = mpcProperty.Allocation.MemAddress.ByteField;
            // A pure bit-field property (ByteCount 0, BitCount above 0) still needs one byte read.
            // The cast to byte limits the count to 255.
            byte loopCount = (byte)Math.Max(mpcProperty.Allocation.Size.ByteCount, (mpcProperty.Allocation.Size.BitCount > 0 ? 1 : 0));
            for (byte i = 0; i < loopCount; i++)
            {
                byte data = 0;
                if (!GetByte(address, memoryBank.GetMemoryArea(), out data))
                {
                    return false;
                }
                address++;
            }
            return true;
        }
        /// <summary>
        /// Gets a BYte from ByteArray
        /// </summary>
        /// <param name="address">Address where the byte is held</param>
        /// <param name="dataArray">Data Array which holds the byte</param>
        /// <param name="data">Byte retrieved is stored in this DataObject</param>
        /// <returns></returns>
        private bool GetByte(short address, ByteArray dataArray, out byte data)
        {
            data = 0;
            try
            {
                // The address is only checked against the upper bound; a negative ByteField gets
                // through this check.
                if (dataArray.Count > address)
                {
                    data = dataArray[address];
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Gets the Memory bank Details from LT
        /// </summary>
        /// <param name="tocEntry">Table is to be used for obtaining memory bank details</param>
        /// <param name="isCRCErrorDetected">Has the CRC check to pass?</param>
        /// <param name="isRFPasswordMatching">Does the RF Password is to be used match with what is set in the ECG?</param>
        /// <returns>Memory Bank Details are parsed by address defined in ecgdescription, fails if address, crc or RF is not proper </returns>
        private bool GetMemoryBankDetailsToBeReadFromECG(TableOfContent.TocEntry tocEntry, out List<MemoryBank> memoryBankToBeReadFromECG, out bool isCRCErrorDetected, out bool isRFPasswordMatching)
        {
            isCRCErrorDetected = false;
            isRFPasswordMatching = true;
            memoryBankToBeReadFromECG = new List<MemoryBank>();
            string rfPasswordIndex = null;
            //Get by Memory Bank from Sub Device , first will ensure subdevices actually having something to be read

            var mpcProperty = ecgDescription.SubDevices.Where(x => x.Readable && (!(x.PgmName.Contains("ValData")))).SelectMany(x => { return x.PropertyList.Where(z => z.Allocation != null && z.Allocation.MemAddress != null && z.Allocation.MemAddress.Bank == tocEntry.MemoryIndex && z.Allocation.Interface == ApplicationConstants.ProgInterfaceType.RF); }, (x, y) => y).FirstOrDefault();
            //update: this listing lacked the description of main subdevice, hence added main subdevice to search to avoid crc failure
            if (mpcProperty == null && ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null && ecgDescription.DaliProperties.Readable)
            {
                mpcProperty = ecgDescription.DaliProperties.PropertyList.Where(z => z.Allocation != null && z.Allocation.MemAddress != null && z.Allocation.MemAddress.Bank == tocEntry.MemoryIndex && z.Allocation.Interface == ApplicationConstants.ProgInterfaceType.RF).FirstOrDefault();
            }

            if (mpcProperty != null)
            {
                //Get RF Password if read property need to use one
                if (mpcProperty.Allocations != null)
                    rfPasswordIndex = mpcProperty.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.RF).RFPasswordIndex;
                if (rfPasswordIndex == null)
                {
                    if (tocEntry.MBAttribute == 2)
                    {
                        isRFPasswordMatching = PresentRFPassword(2);
                    }
                }
                else
                {
                    isRFPasswordMatching = PresentRFPassword(Convert.ToInt16(rfPasswordIndex));
                }
                if (isRFPasswordMatching)
                {
                    MemoryBank memoryBank = ReadMemoryBank(tocEntry);
                    // A null bank or a transport error fails the whole read. A bad CRC still keeps
                    // the bank and only sets the flag.
                    if (memoryBank != null && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
                    {
                        memoryBankToBeReadFromECG.Add(memoryBank);
                    }
                    else
                    {
                        return false;
                    }
                    if (!memoryBank.CrcIsCorrect)
                        isCRCErrorDetected = true;
                }
            }
            return true;
        }
        /// <summary>
        /// Add the Memory Bank Of the specified subdevice to the list used for reading data from Memory Bank
        /// </summary>
        /// <param name="subdevice">Sub Device from which the Memory Bank Index is to be read</param>
        /// <param name="subdevicePropertieName">Sub Device Properties Name as specified in DB ECG Description</param>
        /// <param name="nfcTag">Instance of NFCTag</param>
        /// <param name="tocEntryList">List in which the Table of Content is to be added which will be used for collecting monitoring data</param>
        private void AddMemoryBankOfSubDeviceToEntryList(SubDevice subdevice, string subdevicePropertieName, INFCTag nfcTag, ref List<TableOfContent.TocEntry> tocEntryList)
        {
            if (subdevice != null && subdevice.PropertyList != null)
            {
                var subDeviceProperty = subdevice.PropertyList.FirstOrDefault(x => x.PgmName == subdevicePropertieName);
                if (subDeviceProperty != null && subDeviceProperty.Allocation != null && subDeviceProperty.Allocation.MemAddress != null)
                {
                    // FirstOrDefault can add null when the bank is not listed in the table of
                    // content. The monitoring read then rejects that null entry.
                    var tocBank = (nfcTag as NFCv2Tag).TableOfContent.ContentTable.FirstOrDefault(x => x.MemoryIndex == subDeviceProperty.Allocation.MemAddress.Bank);
                    tocEntryList.Add(tocBank);
                }
            }
        }
        #endregion
    }
}
