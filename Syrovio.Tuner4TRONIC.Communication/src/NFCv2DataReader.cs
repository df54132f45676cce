using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;


namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// This class reads all the tags having data version as NFCv2.
	/// </summary>
	public class NFCv2DataReader : NFCDataReader
	{
		/// <summary>
		/// ecg description
		/// </summary>
		private ECGDescription ecgDescription;

		/// <summary>
		/// Initializes a new instance of the <see cref="NFCv2DataReader"/> class.
		/// </summary>
		/// <param name="ecgDescription">The ecg description.</param>
		/// <param name="nfcProgrammer">The nfc programmer.</param>
		/// <param name="nfcTagInfo">The nfc tag information.</param>
		public NFCv2DataReader(ECGDescription ecgDescription, INFCUnit nfcProgrammer, NFCTagInfo nfcTagInfo)
			: base(ecgDescription, nfcProgrammer, nfcTagInfo)
		{
			this.ecgDescription = ecgDescription;
		}

		/// <summary>
		/// Gets the ECG Serial Number Information
		/// </summary>
		/// <param name="nfcTag">The NFC tag</param>
		/// <param name="ecgDescriptionToBeProgrammed">The ECG description To Be Programmed</param>
		/// <param name="operationStatus">The status of the operation</param>
		/// <returns>Serial Number In Long Type</returns>
		public ulong GetECGSerialNumberInformation(INFCTag nfcTag, ECGDescription ecgDescriptionToBeProgrammed, out FEIGStatusInfo.FEIGStatus operationStatus)
		{
			operationStatus = FEIGStatusInfo.FEIGStatus.None;
			int memoryIndex = 0;
			ulong serialNumber = 0;
			string serialNumberRfPassword = null;

			if (ecgDescriptionToBeProgrammed != null)
			{
				SubDevice bank0SubDevice = ecgDescriptionToBeProgrammed.SubDevices.FirstOrDefault(x => x.PgmName.Contains("Bank0"));

				if (bank0SubDevice != null)
				{
					MPCProperty serialNumberPropertyFromBank0SubDevice = bank0SubDevice.PropertyList.FirstOrDefault(p => p.PgmName == "Bank0:SerialNumber" && p.Allocation != null && p.Allocation.MemAddress != null);

					if (serialNumberPropertyFromBank0SubDevice != null)
					{
						memoryIndex = serialNumberPropertyFromBank0SubDevice.Allocation.MemAddress.Bank;
						// The table of contents is re-read before each lookup. The bank index from
						// the description must fall inside it, otherwise the serial number stays
						// 0.
						if (ReadTableOfContentToTagObject(nfcTag) && ((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count > memoryIndex)
						{
							TableOfContent.TocEntry currentTocEntry = ((NFCv2Tag)nfcTag).TableOfContent.ContentTable[memoryIndex];
							if (serialNumberPropertyFromBank0SubDevice.Allocations != null)
							{
								serialNumberRfPassword = serialNumberPropertyFromBank0SubDevice.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.NFC).RFPasswordIndex;
							}

							// If the property names no password index, a password is needed only
							// for banks marked conditional-read, and then the application password
							// is presented. Failing to present it ends the call with WriteError
							// and the value 0.
							if (serialNumberRfPassword == null)
							{
								if (currentTocEntry.MBAttribute == (byte)NFCMemoryBankAttribute.ConditionalReadRequireRFPWD && !PresentRFPassword((byte)NFCPasswordType.ApplicationPassword))
								{
									operationStatus = FEIGStatusInfo.FEIGStatus.WriteError;
									return 0;
								}
							}
							else if (!PresentRFPassword(Convert.ToInt16(serialNumberRfPassword)))
							{
								operationStatus = FEIGStatusInfo.FEIGStatus.WriteError;
								return 0;
							}

							MemoryBank memoryBank = ReadMemoryBank(currentTocEntry);
							if (memoryBank != null && memoryBank.Data != null)
							{
								int address = serialNumberPropertyFromBank0SubDevice.Allocation.MemAddress.ByteField;
								int length = serialNumberPropertyFromBank0SubDevice.Allocation.Size.ByteCount;
								ByteArray tempData = memoryBank.Data.Mid(address, length);
								for (int index = 0; index < tempData.Count; index++)
								{
									// Big-endian assembly: each byte shifts the value left by 8
									// bits, so bytes 0x01 0x02 0x03 give 0x010203 = 66051. More
									// than 8 bytes would overflow the ulong and drop the leading
									// bytes.
									serialNumber = (serialNumber * 256) + tempData[index];
								}
							}
						}
					}
				}
			}

			// The communication status is reported even after a successful read. A zero serial
			// number with status None means the description or the table did not give a usable
			// bank.
			operationStatus = this.OperationStatus;
			return serialNumber;
		}

		/// <summary>
		/// Reads the device identification register to tag object.
		/// </summary>
		/// <param name="nfcTag">The nfc tag object to read the device identification register to.</param>
		protected override bool ReadDeviceIdentificationRegisterToTagObject(INFCTag nfcTag)
		{
			nfcTag.DeviceIdentificationRegister = new NFCv2DeviceIdentificationRegister();
			NFCPredefinedMemoryInfo deviceIdentificationRegisterMemoryInfo = nfcTag.DeviceIdentificationRegister.DeviceIdentificationRegisterMemoryInfo;
			ByteArray data = ReadTransponder(deviceIdentificationRegisterMemoryInfo.StartAddress, deviceIdentificationRegisterMemoryInfo.Length);
			if (data != null && data.Count == deviceIdentificationRegisterMemoryInfo.Length)
			{
                Communication.NFC.NFCLog.Add("ReadDeviceIdentificationRegister - Data: " + data.ToString());
				nfcTag.DeviceIdentificationRegister = new NFCv2DeviceIdentificationRegister(data);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Presents the access code to tag object.
		/// </summary>
		/// <param name="nfcTag">The nfc tag object to present the access code to.</param>
		protected override bool PresentAccessCodeToTagObject(INFCTag nfcTag)
		{
			//Do nothing.
			return true;
		}

		/// <summary>
		/// Reads the status register into the tag object.
		/// </summary>
		/// <param name="nfcTag">The NFC tag object to read the status register to.</param>
		protected override bool ReadStatusRegisterToTagObject(INFCTag nfcTag)
		{
			return this.ReadStatusRegister(nfcTag, NFCDataFormatVersion.NFCv2);
		}

		/// <summary>
		/// Reads the tag content to tag object.
		/// </summary>
		/// <param name="nfcTag">The nfc tag object to read the tag content to.</param>
		/// <returns></returns>
		protected override bool ReadTagContentToTagObject(INFCTag nfcTag)
		{
			// This format has no separate content block, so reading it only resets the status.
			OperationStatus = FEIGStatusInfo.FEIGStatus.None;
			return true;
		}

		/// <summary>
		/// Reads the table of content to tag object.
		/// </summary>
		/// <param name="nfcTag">The nfc tag object to read the table of contents to.</param>
		protected override bool ReadTableOfContentToTagObject(INFCTag nfcTag)
		{
			((NFCv2Tag)nfcTag).TableOfContent = new TableOfContent();
			// The table holds one fixed-size entry per memory bank, followed by a CRC16. For
			// example, 4 banks with 8-byte entries read 4 * 8 + 2 = 34 bytes, if the CRC16 is 2
			// bytes long.
			int tocDataLength = (((NFCv2DeviceIdentificationRegister)nfcTag.DeviceIdentificationRegister).MemoryBankCount * ((NFCv2Tag)nfcTag).TableOfContent.TocEntrySize) + NFCDataConstants.CRC16Length;

			if (IsMemoryValid(((NFCv2Tag)nfcTag).TableOfContent.TOCStartAddress, tocDataLength))
			{
				ByteArray data = ReadTransponder(((NFCv2Tag)nfcTag).TableOfContent.TOCStartAddress, tocDataLength);
				if (data != null && data.Count > 0)
				{
                    Communication.NFC.NFCLog.Add("ReadTableOfContent - Data: " + data.ToString());
					((NFCv2Tag)nfcTag).TableOfContent = new TableOfContent(data);
					// A table whose CRC does not match is rejected. Callers index banks through
					// this table, so a corrupt table must never be used.
					if (((NFCv2Tag)nfcTag).TableOfContent.CrcIsCorrect)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Reads the control register to tag object.
		/// </summary>
		/// <param name="nfcTag">The nfc tag object to read the control register to.</param>
		protected override bool ReadControlRegisterToTagObject(INFCTag nfcTag)
		{
			return this.ReadControlRegisterNFCv2(nfcTag);
		}

		/// <summary>
		/// Reads All memory banks to tag object.
		/// </summary>
		/// <param name="nfcTag">The NFC tag object to read all memory banks to.</param>
		protected override NFCECGProgrammingAndReadingStatus ReadAllMemoryBanksToTagObject(INFCTag nfcTag)
		{
			bool isCRCErrorDetected = false;
			bool isRFPasswordMatching = true;

			// The list is left empty when the table CRC is bad. The tag then ends up with no
			// banks, and the result is still Ok unless a flag was raised.
			List<MemoryBank> memoryBanks = new List<MemoryBank>(((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count);
			if (((NFCv2Tag)nfcTag).TableOfContent.CrcIsCorrect)
			{
				if (string.IsNullOrWhiteSpace(ecgDescription.MetaData.MaxInstance))
				{
					if (!this.ReadAllMemoryBank(nfcTag, 0, ref memoryBanks, out isRFPasswordMatching, out isCRCErrorDetected))
					{
						return NFCECGProgrammingAndReadingStatus.Error;
					}
				}
				else
				{
					// Each supported instance reads the full set of banks with the description
					// switched to that instance. Banks from all instances are added to the same
					// list.
					for (int supportedMaxInstance = 0; supportedMaxInstance < ecgDescription.MetaData.SupportedMaxInstance; supportedMaxInstance++)
					{
						if (!this.ReadAllMemoryBank(nfcTag, supportedMaxInstance, ref memoryBanks, out isRFPasswordMatching, out isCRCErrorDetected))
						{
							return NFCECGProgrammingAndReadingStatus.Error;
						}
					}
				}
			}

			((NFCv2Tag)nfcTag).MemoryBanks = memoryBanks;
			// The description is set back to instance 0 so that later callers do not see the last
			// instance that was read.
			ecgDescription.SetInstanceValue(0);
			// A CRC error takes precedence over a password mismatch. Only the flags from the last
			// instance pass survive here, because each call resets them.
			if (isCRCErrorDetected)
			{
				return NFCECGProgrammingAndReadingStatus.CRCError;
			}
			else if (!isRFPasswordMatching)
			{
				return NFCECGProgrammingAndReadingStatus.RFPasswordMismatch;
			}

			return NFCECGProgrammingAndReadingStatus.Ok;
		}

		/// <summary>
		/// Reads all memory banks.
		/// </summary>
		/// <param name="nfcTag">NFC Tag</param>
		/// <param name="supportedMaxInstance">Supported Max Instance</param>
		/// <param name="memoryBanks">Memory Banks</param>
		/// <param name="isRFPasswordMatching">Falg to check RF password matching</param>
		/// <param name="isCRCErrorDetected">Flag to check CRC error</param>
		/// <returns>Returns true if reading all memory banks is successful else returns false.</returns>
		protected bool ReadAllMemoryBank(INFCTag nfcTag, int supportedMaxInstance, ref List<MemoryBank> memoryBanks, out bool isRFPasswordMatching, out bool isCRCErrorDetected)
		{
			isCRCErrorDetected = false;
			isRFPasswordMatching = true;
			foreach (TableOfContent.TocEntry tocEntry in ((NFCv2Tag)nfcTag).TableOfContent.ContentTable)
			{
				// The instance is set again for each entry, so property lookups resolve against
				// the instance being read.
				ecgDescription.SetInstanceValue(supportedMaxInstance);

				List<MemoryBank> memoryBankToBeReadFromECG = null;
				if (this.GetMemoryBankDetailsToBeReadFromECG(tocEntry, out memoryBankToBeReadFromECG, out isCRCErrorDetected, out isRFPasswordMatching))
				{
					// A rejected password stops the walk for this instance, but the method still
					// returns true. The caller sees the mismatch through the flag, and later banks
					// are not read.
					if (!isRFPasswordMatching)
					{
						break;
					}

					memoryBanks.AddRange(memoryBankToBeReadFromECG);
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the monitoring data memory bank to tag object.
		/// </summary>
		/// <param name="monitoringDataParameterActualAllocation">The MPC property object of the monitoring data parameter actual allocation property.</param>
		/// <param name="nfcTag">The NFC tag object to read the monitoring data memory banks to.</param>
		protected override bool ReadMonitoringDataMemoryBankToTagObject(MPCPropertyAllocation monitoringDataParameterActualAllocation, INFCTag nfcTag)
		{
			List<TableOfContent.TocEntry> monitoringDataTableOfContentEntryList = new List<TableOfContent.TocEntry>();
			IConfigurationLock configurationLock = new MPCDefinitionConstants.MPCConfigurationLock();
			SubDevice metarSubdevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "MSK-0");

			if (metarSubdevice != null && metarSubdevice.PropertyList != null)
			{
				// Banks are collected in a fixed order: the MSK-0 master password bank, then
				// BIO-0, then every ValData subdevice. A subdevice that is not found adds nothing.
				this.AddMemoryBankOfSubDeviceToEntryList(metarSubdevice, configurationLock.ConfigurationLockMasterPWD, nfcTag, ref monitoringDataTableOfContentEntryList);
			}

			SubDevice maifSubdevice = ecgDescription.SubDevices.FirstOrDefault(x => x.PgmName == "BIO-0");
			if (maifSubdevice != null && maifSubdevice.PropertyList != null)
			{
				this.AddMemoryBankOfSubDeviceToEntryList(maifSubdevice, "BIO-0:MasterPwd", nfcTag, ref monitoringDataTableOfContentEntryList);
			}

			List<SubDevice> monitoringDataSubdeviceList = ecgDescription.SubDevices.Where(x => x.PgmName.Contains("ValData")).ToList();
			if (monitoringDataSubdeviceList != null && monitoringDataSubdeviceList.Count > 0)
			{
				foreach (SubDevice monitoringDataSubdevice in monitoringDataSubdeviceList)
				{
					MPCProperty monitoringDataContentSubDeviceProperty = monitoringDataSubdevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
					if (monitoringDataSubdevice != null && monitoringDataSubdevice.PropertyList != null)
					{
						this.AddMemoryBankOfSubDeviceToEntryList(monitoringDataSubdevice, monitoringDataContentSubDeviceProperty.PgmName, nfcTag, ref monitoringDataTableOfContentEntryList);
					}
				}
			}

			List<MemoryBank> memoryBanks = new List<MemoryBank>(((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count);
			if (monitoringDataTableOfContentEntryList != null)
			{
				foreach (TableOfContent.TocEntry targetTocEntry in monitoringDataTableOfContentEntryList)
				{
					MemoryBank memoryBank = this.ReadMemoryBank(targetTocEntry);
					// Monitoring data must be complete and intact. A single bank that is missing,
					// has a bad CRC or returns a communication error fails the whole read, and the
					// tag's banks are then left unchanged.
					if (memoryBank != null && memoryBank.CrcIsCorrect && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
					{
						memoryBanks.Add(memoryBank);
					}
					else
					{
						return false;
					}
				}

				((NFCv2Tag)nfcTag).MemoryBanks = memoryBanks;
				ecgDescription.SetInstanceValue(0);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Reads the Reset Failure Monitoring Data Memory Bank To NFC Tag Object.
		/// </summary>
		/// <param name="nfcTag">The NFC Object.</param>
		/// <returns>The operation status.</returns>
		protected override bool ReadResetFailureMonitoringDataMemoryBankToTagObject(INFCTag nfcTag)
		{
			try
			{
				List<TableOfContent.TocEntry> resetFailtureMonitoringDataTableOfContentEntryList = new List<TableOfContent.TocEntry>();
				// This keeps only the subdevices whose names appear in the resettable list,
				// compared without regard to case. Only ValData205-0 and ValData206-0 are actually
				// read.
				IEnumerable<SubDevice> resetFailtureMonitoringDataSubDeviceList = PgmNameLiterals.MonitoringData.MDResettableSubdevicePgmName.SelectMany(x => ecgDescription.SubDevices.Where(z => z.PgmName.Equals(x, StringComparison.InvariantCultureIgnoreCase)), (x, y) => y);

				if (resetFailtureMonitoringDataSubDeviceList.Any())
				{
					SubDevice resetFailureMonitoringSubDevice = resetFailtureMonitoringDataSubDeviceList.FirstOrDefault(x => x.PgmName == "ValData205-0");
					if (resetFailureMonitoringSubDevice != null && resetFailureMonitoringSubDevice.PropertyList != null)
					{
						MPCProperty resetFailureMonitoringSubDeviceProperty = resetFailureMonitoringSubDevice.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
						this.AddMemoryBankOfSubDeviceToEntryList(resetFailureMonitoringSubDevice, resetFailureMonitoringSubDeviceProperty.PgmName, nfcTag, ref resetFailtureMonitoringDataTableOfContentEntryList);
					}

					SubDevice resetFailureMonitoringSubDeviceTemperature = resetFailtureMonitoringDataSubDeviceList.FirstOrDefault(x => x.PgmName == "ValData206-0");
					if (resetFailureMonitoringSubDeviceTemperature != null && resetFailureMonitoringSubDeviceTemperature.PropertyList != null)
					{
						MPCProperty resetFailureMonitoringSubDevicePropertyTemperature = resetFailureMonitoringSubDeviceTemperature.PropertyList.FirstOrDefault(x => x.PgmName.Contains("MonitoringDataContent"));
						this.AddMemoryBankOfSubDeviceToEntryList(resetFailureMonitoringSubDeviceTemperature, resetFailureMonitoringSubDevicePropertyTemperature.PgmName, nfcTag, ref resetFailtureMonitoringDataTableOfContentEntryList);
					}

					List<MemoryBank> memoryBanks = new List<MemoryBank>(((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count);
					if (resetFailtureMonitoringDataTableOfContentEntryList != null)
					{
						foreach (TableOfContent.TocEntry resetFailtureMonitoringDataTargetTocEntry in resetFailtureMonitoringDataTableOfContentEntryList)
						{
							MemoryBank memoryBank = this.ReadMemoryBank(resetFailtureMonitoringDataTargetTocEntry);
							if (memoryBank != null && memoryBank.CrcIsCorrect && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
							{
								memoryBanks.Add(memoryBank);
							}
							else
							{
								return false;
							}
						}

						((NFCv2Tag)nfcTag).MemoryBanks = memoryBanks;
						ecgDescription.SetInstanceValue(0);
						return true;
					}
				}
			}
			catch (Exception exception)
			{
                // Any exception is logged and turned into a false result, so it is not passed on
                // to the caller.
                Tools.Logging.LogBook.Add(Tools.Logging.LogCategory.Communication, Tools.Logging.LogType.Error, exception.Message);
			}

			return false;
		}

		/// <summary>
		/// Forces the memory bank updates.
		/// </summary>
		/// <param name="nfcTag">The NFC tag.</param>
		protected override bool ForceMemoryBankUpdates(INFCTag nfcTag)
		{
			int[] memoryBankIndices = this.GetSelectedMemoryBankIndices(((NFCv2Tag)nfcTag).TableOfContent.ContentTable);
			uint urrBit = this.GetUpdateBitField(memoryBankIndices);

			// A new update request is only written once the register reads zero, so no pending
			// request from the device is overwritten. A poll that fails while OperationStatus is
			// still None counts as a timeout and is thrown. Any other failure has already set a
			// communication status and returns false.
			if (!this.PollControlRegisters(nfcTag, register => register.UpdateRequestRegister == 0, 2000))
			{
				if (OperationStatus == FEIGStatusInfo.FEIGStatus.None)
				{
					throw new TimeoutException("Timeout waiting for Urr = 0");
				}
				else
				{
					return false;
				}
			}

			((NFCv2Tag)nfcTag).ControlRegister.UpdateRequestRegister = urrBit;
			WriteControlRegisterNFCv2(nfcTag);

			if (OperationStatus != FEIGStatusInfo.FEIGStatus.None)
			{
				return false;
			}

			//---- Wait for MCU to acknowledge control register change 
			if (!this.PollControlRegisters(nfcTag, register => register.UpdateRequestRegister == 0, 5000))
			{
				if (OperationStatus == FEIGStatusInfo.FEIGStatus.None)
				{
					throw new TimeoutException("Timeout waiting for Urr = 0 after MCU update");
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads MPC property from tag.
		/// </summary>
		/// <param name="parameterType">Type of parameter which has to be read.</param>
		/// <param name="nfcTag">NFC tag object.</param>
		/// <returns>Returns true if reading is successful otherwise returns false.</returns>
		protected override bool ReadMPCPropertyFromECG(ApplicationConstants.ParameterType parameterType, INFCTag nfcTag)
		{
			MPCProperty mpcProperty = null;
			bool isSupported = false;

			IOTConfig metar_MPCOTConfig = new MPCDefinitionConstants.MPCOTConfig4DIM();
			IOTConfig maif_MPCDALIIFConfig = new MPCDefinitionConstants.MPCOTConfig3DIM();
			IOTConfig daliif_IOTConfig = new MPCDefinitionConstants.MPCOTConfig24DIM();
			IOTConfig bio_MPCIOTConfig = new MPCDefinitionConstants.MPCOTConfig34DIM();

			if (parameterType == ApplicationConstants.ParameterType.CSMNominalCurrent)
			{
				isSupported = this.GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.CSMNominalCurrent, this.ecgDescription, metar_MPCOTConfig.Subdevicename, maif_MPCDALIIFConfig.Subdevicename, daliif_IOTConfig.Subdevicename, metar_MPCOTConfig.CsmNominalCurrent, maif_MPCDALIIFConfig.CsmNominalCurrent, daliif_IOTConfig.CsmNominalCurrent, bio_MPCIOTConfig.Subdevicename, bio_MPCIOTConfig.CsmNominalCurrent, out mpcProperty);
			}
			else if (parameterType == ApplicationConstants.ParameterType.CSMTuningFactor)
			{
				isSupported = this.GetMPCPropertyIfSupported(ApplicationConstants.ParameterType.CSMTuningFactor, this.ecgDescription, metar_MPCOTConfig.Subdevicename, maif_MPCDALIIFConfig.Subdevicename, daliif_IOTConfig.Subdevicename, metar_MPCOTConfig.CsmTuningFactor, maif_MPCDALIIFConfig.CsmTuningFactor, daliif_IOTConfig.CsmTuningFactor, bio_MPCIOTConfig.Subdevicename, bio_MPCIOTConfig.CsmTuningFactor, out mpcProperty);
			}

			if (!isSupported)
			{
				// An unsupported parameter is reported through the event and returns true, so the
				// caller does not treat it as a read failure.
				this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
				return true;
			}

			if (mpcProperty != null)
			{
				int propertyMemBankNumber = GetPropertyMemBankNumber(mpcProperty);
				if (propertyMemBankNumber >= 0)
				{
					TableOfContent.TocEntry currentTableOfContentEntry = null;
					if (((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count > propertyMemBankNumber)
					{
						currentTableOfContentEntry = ((NFCv2Tag)nfcTag).TableOfContent.ContentTable[propertyMemBankNumber];
					}

					if (currentTableOfContentEntry != null)
					{
						((NFCv2Tag)nfcTag).MemoryBanks = new List<MemoryBank>(new MemoryBank[((NFCv2Tag)nfcTag).TableOfContent.ContentTable.Count]);
						string propertyMemBankRfPassword = null;
						bool isRfPasswordMatching = false;

						if (mpcProperty.Allocations != null)
						{
							propertyMemBankRfPassword = mpcProperty.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.NFC).RFPasswordIndex;
						}

						if (propertyMemBankRfPassword == null)
						{
							if (currentTableOfContentEntry.MBAttribute == (byte)NFCMemoryBankAttribute.ConditionalReadRequireRFPWD)
							{
								isRfPasswordMatching = PresentRFPassword((byte)NFCPasswordType.ApplicationPassword);
							}
							else
							{
								isRfPasswordMatching = true;
							}
						}
						else
						{
							isRfPasswordMatching = PresentRFPassword(Convert.ToInt16(propertyMemBankRfPassword));
						}

						MemoryBank memoryBank = null;
						if (isRfPasswordMatching)
						{
							memoryBank = this.ReadMemoryBank(currentTableOfContentEntry);
						}

						if (memoryBank != null && memoryBank.CrcIsCorrect && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
						{
							((NFCv2Tag)nfcTag).MemoryBanks[propertyMemBankNumber] = memoryBank;
							if (this.ReadFromMemoryBank(mpcProperty, memoryBank))
							{
								dynamic propertyValue = ((NFCTagECGOperations)(NFCv2Tag)nfcTag).GetValue(mpcProperty);
								if (propertyValue != null)
								{
									this.RaiseResponseReceived(propertyValue);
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
		/// Reads the memory bank.
		/// </summary>
		/// <param name="tocEntry">The TOC entry.</param>
		/// <returns></returns>
		private MemoryBank ReadMemoryBank(TableOfContent.TocEntry tocEntry)
		{
			int dataLength = 0;
			bool isCrcNotSupported = false;

			// Static-read banks carry no CRC, so exactly MbLength bytes are read. All other banks
			// have a CRC16 appended, which is read along with the data and then cut off from Data.
			if (tocEntry.MBAttribute == (byte)NFCMemoryBankAttribute.StaticRead)
			{
				dataLength = tocEntry.MbLength;
				isCrcNotSupported = true;
			}
			else
			{
				dataLength = tocEntry.MbLength + NFCDataConstants.CRC16Length;
				isCrcNotSupported = false;
			}

			if (IsMemoryValid(tocEntry.MbBaseAddress, dataLength))
			{
				ByteArray data = ReadTransponder(tocEntry.MbBaseAddress, dataLength);
				// A short read is treated as a failure. A partial bank is never returned.
				if (data != null && data.Count == dataLength)
				{
                    Communication.NFC.NFCLog.Add("Read Memory Bank - BaseAddress:" + tocEntry.MbBaseAddress + "Data: " + data.ToString());
					MemoryBank memoryBank = new MemoryBank(data);
					// The index is taken from the table entry, not from the bank's position in the
					// list, so the bank can be matched to its properties later.
					memoryBank.MemoryBankIndex = tocEntry.MemoryIndex;
					memoryBank.IsCRCCheckNotSupported = isCrcNotSupported;
					if (isCrcNotSupported)
					{
						memoryBank.Data = data;
					}
					else
					{
						memoryBank.Data = data.Left(data.Count - NFCDataConstants.CRC16Length);
					}

					return memoryBank;
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the update bit field.
		/// </summary>
		/// <param name="memoryBankIndices">An array of memory bank indices.</param>
		/// <returns></returns>
		private uint GetUpdateBitField(int[] memoryBankIndices)
		{
			uint urrBit = 0;
			foreach (int index in memoryBankIndices)
			{
				// Bit n of the update request register stands for memory bank n. Indices 0, 1 and
				// 3 give 0b1011 = 11. An index of 32 or more wraps around, because C# masks a uint
				// shift count to its low 5 bits.
				urrBit |= 1U << index;
			}

			return urrBit;
		}

		/// <summary>
		/// Gets the memory bank indices to be read from tag.
		/// </summary>
		/// <param name="tableOfContents">The table of content to get the memory bank indices from.</param>
		/// <returns></returns>
		private int[] GetSelectedMemoryBankIndices(List<TableOfContent.TocEntry> tableOfContents)
		{
			List<int> selectedMemoryBankIndices = new List<int>(tableOfContents.Count);
			for (int memBankIndex = 0; memBankIndex < tableOfContents.Count; memBankIndex++)
			{
				selectedMemoryBankIndices.Add(memBankIndex);
			}

			return selectedMemoryBankIndices.ToArray();
		}

		/// <summary>
		/// Reads from memory bank.
		/// </summary>
		/// <param name="mpcProperty">The MPC property.</param>
		/// <param name="memoryBank">The memory bank.</param>
		private bool ReadFromMemoryBank(MPCProperty mpcProperty, MemoryBank memoryBank)
		{
			short address = mpcProperty.Allocation.MemAddress.ByteField;
			// A property made only of bits, with a ByteCount of 0 and a BitCount above 0, still
			// needs one byte checked.
			byte byteCount = (byte)Math.Max((int)mpcProperty.Allocation.Size.ByteCount, mpcProperty.Allocation.Size.BitCount > 0 ? 1 : 0);
			for (byte byteIndex = 0; byteIndex < byteCount; byteIndex++)
			{
				byte propertyByte = 0;
				// This only checks that every byte of the property lies inside the bank. The bytes
				// themselves are not kept. Decoding the value is left to GetValue.
				if (!this.GetByte(address, memoryBank.GetMemoryArea(), out propertyByte))
				{
					return false;
				}

				address++;
			}

			return true;
		}

		/// <summary>
		/// Gets the byte at address from data array.
		/// </summary>
		/// <param name="address">The address of the byte to get.</param>
		/// <param name="dataArray">The array to get the byte from.</param>
		/// <param name="data">The byte which was read and to be return to calling function.</param>
		private bool GetByte(short address, ByteArray dataArray, out byte data)
		{
			data = 0;
			try
			{
				// An address past the end of the array returns false instead of throwing. A
				// negative address would still throw.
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
		/// Gets the memory bank details to be read from ECG.
		/// </summary>
		/// <param name="tocEntry">TOC entry.</param>
		/// <param name="memoryBankToBeReadFromECG">Memory bank to be read from ECG.</param>
		/// <param name="isCRCErrorDetected">Flag to check whether CRC error is detected.</param>
		/// <param name="isRFPasswordMatching">Flag to check whether RF password is matching.</param>
		/// <returns>Returns true if reading the memory bank is successful otherwise returns false.</returns>
		private bool GetMemoryBankDetailsToBeReadFromECG(TableOfContent.TocEntry tocEntry, out List<MemoryBank> memoryBankToBeReadFromECG, out bool isCRCErrorDetected, out bool isRFPasswordMatching)
		{
			isCRCErrorDetected = false;
			isRFPasswordMatching = true;
			memoryBankToBeReadFromECG = new List<MemoryBank>();

			string propertyMemBankRfPassword = null;

			// The first readable, non-ValData property allocated to this bank over NFC decides the
			// password. ValData subdevices are left out here because monitoring data is read by
			// its own methods.
			MPCProperty memBankProp = ecgDescription.SubDevices.Where(x => x.Readable && !x.PgmName.Contains("ValData")).SelectMany(x => x.PropertyList.Where(z => z.Allocation != null && z.Allocation.MemAddress != null &&
					  z.Allocation.MemAddress.Bank == tocEntry.MemoryIndex && z.Allocations.Any(a => a.Interface == ApplicationConstants.ProgInterfaceType.NFC)), (x, y) => y).FirstOrDefault();

			// DALI properties are consulted only when no subdevice property maps to this bank.
			if (memBankProp == null && ecgDescription.DaliProperties != null && ecgDescription.DaliProperties.PropertyList != null && ecgDescription.DaliProperties.Readable)
			{
				memBankProp = ecgDescription.DaliProperties.PropertyList.FirstOrDefault(z => z.Allocation != null && z.Allocation.MemAddress != null &&
					  z.Allocation.MemAddress.Bank == tocEntry.MemoryIndex && z.Allocations.Any(a => a.Interface == ApplicationConstants.ProgInterfaceType.NFC));
			}

			// A bank that no property maps to is skipped and counts as success, so it does not
			// stop the full read.
			if (memBankProp != null)
			{
				if (memBankProp.Allocations != null)
				{
					propertyMemBankRfPassword = memBankProp.Allocations.FirstOrDefault(x => x.Interface == ApplicationConstants.ProgInterfaceType.NFC).RFPasswordIndex;
				}

				if (propertyMemBankRfPassword == null)
				{
					if (tocEntry.MBAttribute == (byte)NFCMemoryBankAttribute.ConditionalReadRequireRFPWD)
					{
						isRFPasswordMatching = PresentRFPassword((byte)NFCPasswordType.ApplicationPassword);
					}
				}
				else
				{
					isRFPasswordMatching = PresentRFPassword(Convert.ToInt16(propertyMemBankRfPassword));
				}

				if (isRFPasswordMatching)
				{
					MemoryBank memoryBank = this.ReadMemoryBank(tocEntry);
					if (memoryBank != null && OperationStatus == FEIGStatusInfo.FEIGStatus.None)
					{
						memoryBankToBeReadFromECG.Add(memoryBank);
					}
					else
					{
						return false;
					}

					// A bad CRC does not drop the bank. It is kept and flagged, so the caller can
					// report CRCError while still holding the data.
					if (!memoryBank.CrcIsCorrect)
					{
						isCRCErrorDetected = true;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Adds the memory bank details to entry list with respect to the subDevice.
		/// </summary>
		/// <param name="subdevice">The subdevice which contains Memory bank property.</param>
		/// <param name="subdevicePropertieName">The subdevice properitie name.</param>
		/// <param name="nfcTag">The NFC tag.</param>
		/// <param name="tocEntryList">The TOC entry list.</param>
		private void AddMemoryBankOfSubDeviceToEntryList(SubDevice subdevice, string subdevicePropertieName, INFCTag nfcTag, ref List<TableOfContent.TocEntry> tocEntryList)
		{
			if (subdevice != null && subdevice.PropertyList != null)
			{
				MPCProperty subDeviceProperty = subdevice.PropertyList.FirstOrDefault(x => x.PgmName == subdevicePropertieName);
				if (subDeviceProperty != null && subDeviceProperty.Allocation != null && subDeviceProperty.Allocation.MemAddress != null)
				{
					// When no table entry matches the bank, this adds null. ReadMemoryBank would
					// then fail on that entry.
					tocEntryList.Add(((NFCv2Tag)nfcTag).TableOfContent.ContentTable.FirstOrDefault(x => x.MemoryIndex == subDeviceProperty.Allocation.MemAddress.Bank));
				}
			}
		}
	}
}
