/*
 * Event handlers of the device class that react to progress and completion callbacks from the
 * memory-bank pages and the DALI unit, and drive the ECG state machine. Progress handlers record
 * each processed DaliSequence, tagged with an instance index, into daliSequenceProgrammed or
 * daliSequenceRead. Once a page reports all its commands done, they flag it in
 * programmableSubDevices or readableSubDevices. ExtractProgramData later turns those recorded
 * sequences into ProgramData lists for verification. InitializeMPCPages has to run before any of
 * this, because it builds the page objects and attaches the progress handlers. The GetUnlockCode
 * overloads pick the code stored in PgmSettingsUnlockCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Encryptor;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Communication.MemoryBanks;
using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Task = System.Threading.Tasks.Task;
// ReSharper disable MacEmbeddedParameterNameHint
// ReSharper disable UseFormatSpecifierInFormatString
// ReSharper disable RedundantStringFormatCall

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// This class handles the communication between the ECG Device and PC
	/// </summary>
	partial class ECGDevice : ControlGearBase, IECGDevice
	{
		/// <summary>
		/// Handles DaliSettings.DaliProgress and does nothing until both sequence lists exist.
		/// Update sequences go to the programmed list and the two query actions go to the read
		/// list. In addressed mode the instance tag is currentInstanceToBeProgrammed minus one, so
		/// instance 3 is stored as 2; otherwise it is 0. The matching write or read progress
		/// calculation follows.
		/// </summary>
		private void DaliSettingPageDaliProgress(int totalDaliCommand, int receivedCount, DaliSettings.PageAction action, DaliSequence sequence)
		{
			if (daliSequenceProgrammed == null || daliSequenceRead == null)
			{
				return;
			}

			if (action == DaliSettings.PageAction.Update)
			{
				if(!isProgrammingInAddressedMode)
					daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, 0));
				else
					daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, currentInstanceToBeProgrammed-1));
				CalculateDaliWriteProgressChanged(totalDaliCommand, receivedCount);
			}
			else if (action == DaliSettings.PageAction.QueryUpdateConfiguration)
			{
				daliSequenceRead.Add(new Tuple<DaliSequence, int>(sequence, 0));
				CalculateDaliReadProgressChanged(totalDaliCommand, receivedCount);
			}
			else if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.Verification && action ==DaliSettings.PageAction.Query)
			{
				if (!isProgrammingInAddressedMode)
					daliSequenceRead.Add(new Tuple<DaliSequence, int>(sequence, 0));
				else
					daliSequenceRead.Add(new Tuple<DaliSequence, int>(sequence, currentInstanceToBeProgrammed-1));

				CalculateDaliReadProgressChanged(totalDaliCommand, receivedCount);
			}

			// Because && binds tighter than ||, QueryUpdateConfiguration reaches the read-marking
			// block in any state, while Query reaches it only in Verification.
			if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.Verification &&
				action == DaliSettings.PageAction.Query ||
				action == DaliSettings.PageAction.QueryUpdateConfiguration)
			{
				// The page counts as done only when every command has been answered, for example
				// 12 received out of 12 total.
				if (totalDaliCommand == receivedCount)
				{
					// mark the page as read
					var page = readableSubDevices.FirstOrDefault(x => x.Item1 == DaliProperties && x.Item2 == false);
					// Tuples are immutable, so the first unmarked DaliProperties entry is removed
					// and re-added with true, which moves it to the end of the list.
					if (page != null)
					{
						var markedPage = new Tuple<string, bool>(page.Item1, true);
						readableSubDevices.Remove(page);
						readableSubDevices.Add(markedPage);
					}
				}
			}
			else if (action == DaliSettings.PageAction.Update && totalDaliCommand == receivedCount)
			{
				var page = programmableSubDevices.FirstOrDefault(x => x.Item1 == DaliProperties && x.Item2 == false);
				if (page != null)
				{
					var markedPage = new Tuple<string, bool>(page.Item1, true);
					programmableSubDevices.Remove(page);
					programmableSubDevices.Add(markedPage);
				}
			}
		}

		/// <summary>
		/// Only Update progress is recorded here; other actions are ignored, and no sub-device
		/// entry is marked as programmed.
		/// </summary>
		private void DaliCommandsProcessingPageProgress(int totalDaliCommand, int receivedCount, DaliSettings.PageAction action, DaliSequence sequence)
		{
			if (daliSequenceProgrammed == null || daliSequenceRead == null)
			{
				return;
			}

			if (action == DaliSettings.PageAction.Update)
			{
				if (!isProgrammingInAddressedMode)
					daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, 0));
				else
					daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, currentInstanceToBeProgrammed - 1));
				CalculateDaliWriteProgressChanged(totalDaliCommand, receivedCount);
			}
		}


		/// <summary>
		/// After DALI settings have been programmed they are queried back for checking; a
		/// completion in any other state ends the programming run.
		/// </summary>
		private void DaliSettingPageProcessCompleted(object sender, PageProcessArgs e)
		{
			if (ecgDeviceStateMachine.CurrentState.MyState == ECGStates.ProgramDaliSettings)
			{
				QueryDaliSettings();
			}
			else
			{
				UpdateState(ECGStatesAction.ProgramComplete);
			}
		}

		private void DeviceIdentificationForProgrammingCompleted(ECGDetails ecgDetails)
		{
			// The password step starts only for a device with a positive GTIN; otherwise the state
			// machine is left unchanged.
			if (ecgDetails != null && ecgDetails.GTIN > 0)
			{
				UpdateState(ECGStatesAction.VerifyPassword1);
			}
		}

		#region PRIVATE EVENTS

		private void ECGDevice_DaliWriteResponseMismatch()
		{
			UpdateState(ECGStatesAction.DaliWriteResponseMismatch);
		}

		private void RaiseECGScanCompletedEvent(bool isConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails)
		{
			// The scan result is raised on a thread-pool task that is not awaited, so subscribers
			// do not run on the caller's thread and this method returns at once.
			Task.Factory.StartNew(() =>
			{
				ECGScanCompleted?.Invoke(isConnected, queryPowerStatusOnly, ecgDetails);
			});

		}

		private void DaliUnit_DaliResponseTimeout()
		{
			UpdateState(ECGStatesAction.DaliResponseTimeout);
		}

		private void DaliUnit_DaliReadValueResponseTimeout()
		{
			// A read timeout is acted on only while writing monitoring data, reading or programming;
			// in other programming states it is ignored.
			if (programmingState == ProgrammingState.WriteMonitoringDataParameter)
			{
				RaiseDaliECGDisconnected();
			}
			else if (programmingState == ProgrammingState.Read)
			{
				// The serial number is copied into the monitoring data before the state machine is
				// told about the read timeout.
				UpdateECGSerialNumberToMonitoringData();
				UpdateState(ECGStatesAction.DaliReadValueResponseTimeout);
			}
			else if ((programmingState == ProgrammingState.Write || programmingState == ProgrammingState.WriteProperty) && !IsScanMode)
			{
				// The DALI unit has dropped its queue, so the run ends as when a whole sequence
				// goes unanswered.
				UpdateState(ECGStatesAction.DaliResponseTimeout);
			}
		}

		private void ECGDevice_ECGDisconnected()
		{
			// In scan mode a disconnect is reported only through the scan-completed event, and the
			// state machine is bypassed.
			if (IsScanMode)
			{
				RaiseECGScanCompletedEvent(false, false, null);
				return;
			}

			UpdateState(ECGStatesAction.ECGNotConnected);
		}

		private void ECGDoesnotMatch()
		{
			UpdateState(ECGStatesAction.ECGDoesnotMatch);
		}

		private void ECGMatchSuccessfull()
		{
			// OEM mode goes on to password 1 verification; every other programming mode verifies
			// the master password.
			if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.OEM)
			{
				UpdateState(ECGStatesAction.VerifyPassword1);
			}
			else
			{
				UpdateState(ECGStatesAction.VerifyMasterPWD);
			}
		}

		private void ECGNotConnected()
		{
			// Unlike a disconnect, this path resets the state even after reporting the scan
			// result.
			if (IsScanMode == true)
			{
				RaiseECGScanCompletedEvent(false, false, null);
			}

			ResetState();

		}

		// ReSharper disable UnusedMember.Local
		private void ECGProtected()
		{
		}

		/// <summary>
		/// Event for ECG StateMachine State changed
		/// </summary>
		/// <param name="state"></param>
		private void EcgStateMachineStateChanged(State<ECGStates, ECGStatesAction> state)
		{
			// Copying the delegate to a local avoids a race with unsubscription between the null
			// check and the call; the current State property is passed, not the state argument.
			var currentStateChanged = StateChanged;
			currentStateChanged?.Invoke(State);
		}
		/// <summary>
		/// Event for EM BIt lock and unlock
		/// </summary>
		/// <param name="daliConfigInfo"></param>
		private void EmmpcPageDaliParamLockBitReadComplete(DaliParamConfigInfo daliConfigInfo)
		{
			// wait for 10 ms due to hardware limitation
			Thread.Sleep(10);

			// Aligns the thread's formatting culture with its UI culture before the unlock or
			// state-change code runs.
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
			// If either lock bit is set the settings are unlocked first; otherwise they are
			// already unlocked and the state machine moves straight on.
			if (daliConfigInfo.DaliParamLockBit || daliConfigInfo.DCLockBit)
			{
				UnlockDaliSettings(daliConfigInfo);
			}
			else
			{
				UpdateState(ECGStatesAction.DaliUnLock);
			}
		}

		private void EmMPCPageDaliParamUnlockComplete()
		{
			UpdateState(ECGStatesAction.EMUnLockSuccessfull);
		}
		/// <summary>
		/// Builds verification data from the recorded sequences. A step is kept only if it is a
		/// DaliSequenceItem whose step matches commandType and is not flagged IgnoreVerification.
		/// DaliWriteValue keeps the DALI command and low byte. WriteValue and ReadValue keep only
		/// value replies, or every step under full-config verification, taking the written low byte
		/// or the reply value. Any other command type yields an empty list, while an exception
		/// yields null.
		/// </summary>
		private List<ProgramData> ExtractProgramData(List<Tuple<DaliSequence, int>> daliSequenceList, CommandType commandType)
		{
			try
			{
				List<ProgramData> programData = new List<ProgramData>();
				foreach (var seqList in daliSequenceList)
				{
					foreach (var sequence in seqList.Item1)
					{

						var seqItem = sequence as DaliSequenceItem;
						if (seqItem?.SequenceStep == null ||
							seqItem.SequenceStep.CommandType != commandType ||
							seqItem.SequenceStep.IgnoreVerification)
						{
							continue;
						}

						// DALI writes are collected regardless of reply type or verify option.
						if (commandType == CommandType.DaliWriteValue)
						{
							programData.Add
							(
								new ProgramData()
								{
									Dali = true,
									DaliID = seqItem.SequenceStep.DaliCommand,
									DaliValue = seqItem.SequenceStep.LowByte,
									Instance = seqList.Item2
								}
							);
						}
						else if (seqItem.ReplyType == TypeReply.Value || verifyType == ApplicationConstants.VerifyProgrammingOptionType.VerifyFullConfig)
						{
							if (commandType == CommandType.WriteValue)
							{
								programData.Add
								(
									new ProgramData()
									{
										Bank = seqItem.SequenceStep.MemBank,
										Address = seqItem.SequenceStep.MemAddress,
										Value = seqItem.SequenceStep.LowByte,
										Instance = seqList.Item2
									}
								);
							}
							else if (commandType == CommandType.ReadValue)
							{
								programData.Add
								(
									new ProgramData()
									{
										Bank = seqItem.SequenceStep.MemBank,
										Address = seqItem.SequenceStep.MemAddress,
										Value = seqItem.ReplyValue,
										Instance = seqList.Item2
									}
								);
							}
						}
					}
				}
				return programData;
			}
			catch (Exception ex)
			{
				LogBook.Add(LogType.Error, ex);
				return null;
			}
		}

		/// <summary>
		/// Handles GeneralMPCProgrammer.Progress, tagging the instance the same way as the DALI
		/// handlers. When the sequence completes, every listed sub-device is flagged as programmed.
		/// </summary>
		private void GenMPCProgrammerProgress(List<string> subdevices, int totalSequence, int received, DaliSequence sequence)
		{
			if (daliSequenceProgrammed == null)
			{
				return;
			}

			if (!isProgrammingInAddressedMode)
				daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, 0));
			else
				daliSequenceProgrammed.Add(new Tuple<DaliSequence, int>(sequence, currentInstanceToBeProgrammed-1));

			// The sub-device count is passed so that the write progress can account for how many
			// sub-devices this sequence covers.
			CalculateWriteProgressChanged(subdevices.Count(), totalSequence, received);

			if (totalSequence == received)
			{
				foreach (string subdevice in subdevices)
				{
					var page = programmableSubDevices.FirstOrDefault(x => x.Item1 == subdevice && x.Item2 == false);
					if (page != null)
					{
						var markedPage = new Tuple<string, bool>(page.Item1, true);
						programmableSubDevices.Remove(page);
						programmableSubDevices.Add(markedPage);
					}
				}
			}
		}

		/// <summary>
		/// Extracting unlockcode based on Prog. Mode
		/// </summary>
		/// <param name="useFileOEMCode"></param>
		/// <param name="unlockCode"></param>
		private void GetUnlockCode(bool useFileOEMCode, ushort unlockCode)
		{
			// Only the first supported page in the order PWD1, PWD2, OT is used. If none is
			// supported, PgmSettingsUnlockCode keeps its previous value. An empty code read from
			// the file is stored as "0".
			if (pwd1MPCPage != null && pwd1MPCPage.IsSupported)
			{
				if (useFileOEMCode)
				{
					string unlockCodeFromFile = pwd1MPCPage.ExtractPasswordInfoFromSubDevice();
					if (string.IsNullOrEmpty(unlockCodeFromFile))
						PgmSettingsUnlockCode = "0";
					else
						PgmSettingsUnlockCode = unlockCodeFromFile;
				}
				else
				{
					// For the PWD pages the manual code is stored as its plain decimal text, so
					// 1234 becomes "1234".
					PgmSettingsUnlockCode = unlockCode.ToString();
				}
			}
			else if (pwd2MPCPage != null && pwd2MPCPage.IsSupported)
			{
				if (useFileOEMCode)
				{
					string unlockCodeFromFile = pwd2MPCPage.ExtractPasswordInfoFromSubDevice();
					if (string.IsNullOrEmpty(unlockCodeFromFile))
						PgmSettingsUnlockCode = "0";
					else
						PgmSettingsUnlockCode = unlockCodeFromFile;
				}
				else
				{
					PgmSettingsUnlockCode = unlockCode.ToString();
				}
			}
			else if (otmpcPage != null && otmpcPage.IsSupported)
			{
				if (useFileOEMCode)
				{
					string unlockCodeFromFile = otmpcPage.ExtractPasswordInfoFromSubDevice();
					if (string.IsNullOrEmpty(unlockCodeFromFile))
						PgmSettingsUnlockCode = "0";
					else
						PgmSettingsUnlockCode = unlockCodeFromFile;
				}
				else
				{
					// Unlike the PWD pages, the OT page stores the manual code after passing it
					// through Pin.Encrypt.
					PgmSettingsUnlockCode = Syrovio.Encryptor.Pin.Encrypt(unlockCode).ToString();
				}
			}
		}

		/// <summary>
		/// Applies only when the MSK page is supported. Master mode reads the master password,
		/// Service mode the service password, and any other mode reads nothing.
		/// </summary>
		private void GetUnlockCode(bool useFileOEMCode, string mskPageunlockCode)
		{
			if (mskMPCPage != null && mskMPCPage.IsSupported)
			{
				if (useFileOEMCode)
				{
					string read = string.Empty;

					if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Master)
					{
						read = mskMPCPage.ExtractMasterPasswordInfoFromSubDevice();
					}
					else if (PgmSettingProgrammingMode == ApplicationConstants.ProgrammingModes.Service)
					{
						read = mskMPCPage.ExtractServicePasswordInfoFromSubDevice();
					}
					// An empty value or "0" is normalised to the eight-digit hex zero string.
					if (string.IsNullOrEmpty(read) || (read == "0"))
					{
						PgmSettingsUnlockCode = "0x00000000";
					}
					else
					{
						PgmSettingsUnlockCode = read;
					}
				}
				else
				{
					PgmSettingsUnlockCode = mskPageunlockCode;
				}
			}
		}

		/// <summary>
		/// Takes the first sub-device named Astro-0 or LANVIDOR. If it is in inverse-reading mode,
		/// its DimLevel_1 set value is swapped with the DALI PowerOnLevel set value. Astro-0 is
		/// inverse when the OpMode enum value is 3, and LANVIDOR when SDInverseBit is "1". The swap
		/// changes EcgDescriptionToProgram in place, so a second call swaps the values back.
		/// </summary>
		private void HandleStepDIMInverseReadingSpecialCase()
		{
			SubDevice astro0 = EcgDescriptionToProgram.SubDevices.FirstOrDefault(
				// ReSharper disable once UseStringEqualityComparison
				sd => sd.PgmName == "Astro-0" || sd.PgmName == "LANVIDOR");
			if (astro0 == null)
			{
				return;
			}
			if (astro0.PgmName == "Astro-0")
			{
				MPCProperty op = astro0.PropertyList.FirstOrDefault(pg => pg.PgmName == "Astro-0:ControlStatus-OpMode");
				if (op == null)
				{
					return;
				}
				// INVERSE READING
				if ((op.Format != null) && (op.Format.Enum != null))
				{
					if (op.Format.Enum.SetValue.HasValue)
					{
						//ReadingValue != 3  Normal Reading
						if (op.Format.Enum.SetValue.Value == 3)
						{
							// Inverted reading
							// swich DimLevel1 - PowerOn Value
							MPCProperty dimLevel1Property = astro0.PropertyList.FirstOrDefault(pg => pg.PgmName == "Astro-0:DimLevel_1");
							if (dimLevel1Property == null)
							{
								return;
							}

							MPCProperty powerOnLevelProperty = EcgDescriptionToProgram.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
							if (powerOnLevelProperty != null)
							{
								string tmp = dimLevel1Property.Format.Scale.SetValue;
								dimLevel1Property.Format.Scale.SetValue = powerOnLevelProperty.Format.Scale.SetValue;
								powerOnLevelProperty.Format.Scale.SetValue = tmp;
							}
						}
					}
				}
			}
			// The sub-device has only one name, so at most one of the two branches runs.
			if (astro0.PgmName == "LANVIDOR")
			{
				MPCProperty op = astro0.PropertyList.FirstOrDefault(pg => pg.PgmName == "LANVIDOR:SDInverseBit");
				if (op == null)
				{
					return;
				}
				if ((op.Format != null) && (op.Format.Scale != null))
				{
					if (op.Format.Scale.SetValue == "1")
					{
						MPCProperty dimLevel1Property = astro0.PropertyList.FirstOrDefault(pg => pg.PgmName == "LANVIDOR:DimLevel_1");
						if (dimLevel1Property == null)
						{
							return;
						}

						MPCProperty powerOnLevelProperty = EcgDescriptionToProgram.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
						if (powerOnLevelProperty != null)
						{
							string tmp = dimLevel1Property.Format.Scale.SetValue;
							dimLevel1Property.Format.Scale.SetValue = powerOnLevelProperty.Format.Scale.SetValue;
							powerOnLevelProperty.Format.Scale.SetValue = tmp;
						}
					}
				}
			}
		}

		/// <summary>
		/// To create an object for all pages reg MPC and Dali Settings.
		/// </summary>
		private void InitializeMPCPages()
		{
			// Each page is built from the same description, device and slow-programming flag. A -=
			// before a += keeps a handler from being attached twice if this method runs again.
			otmpcPage = new OTPage(EcgDescriptionToProgram, this, IsSlowProgramming);
			otmpcPage.ProcessCompleted -= OtMpcPageCompleted;
			otmpcPage.OTPagePasswordReadComplete -= OtMPCPagePassReadComplete;

			pwd1MPCPage = new PWD1Page(EcgDescriptionToProgram, this, IsSlowProgramming);
			pwd1MPCPage.PWD1PagePasswordStatusReadComplete -= Pwd1PagePWD1PagePasswordReadComplete;

			pwd2MPCPage = new PWD2Page(EcgDescriptionToProgram, this, IsSlowProgramming);
			pwd2MPCPage.PWD2PagePasswordStatusReadComplete -= Pwd2PagePWD2PagePasswordReadComplete;

			mskMPCPage = new MSKMPCPage(EcgDescriptionToProgram, this, IsSlowProgramming);

			gfmMPCPage = new GFMMPCPage(EcgDescriptionToProgram, this, IsSlowProgramming);

			generalMPCBitHandler = new GeneralMPCBitHandler(EcgDescriptionToProgram, this, IsSlowProgramming);

			genMPCProgrammer = new GeneralMPCProgrammer(EcgDescriptionToProgram, this, IsSlowProgramming);
			genMPCProgrammer.Progress -= GenMPCProgrammerProgress;
			genMPCProgrammer.Progress += GenMPCProgrammerProgress;

			emergencyModeMpcPage = new EmergencyModeMPCPage(EcgDescriptionToProgram, this, IsSlowProgramming);

			daliSettingPage = new DaliSettings(EcgDescriptionToProgram, this, IsSlowProgramming);
			daliSettingPage.DaliProgress -= DaliSettingPageDaliProgress;
			daliSettingPage.DaliProgress += DaliSettingPageDaliProgress;

			tdcfMPCPage = new TDCFMpcPage(EcgDescriptionToProgram, this, IsSlowProgramming);

			// The memory-bank reader is always created with false instead of IsSlowProgramming.
			memBankReader = new GeneralMPCReader(EcgDescriptionToProgram, this, false);
			memBankReader.Progress -= MemBankReaderProgress;
			memBankReader.Progress += MemBankReaderProgress;
			memBankReader.ReadCompleteForVerification -= MemBankReaderReadCompleteForVerification;
			memBankReader.ReadCompleteForVerification += MemBankReaderReadCompleteForVerification;

			daliCommandsProcessingPage = new DaliCommandsProcessingPage(EcgDescriptionToProgram, this, IsSlowProgramming);
			daliCommandsProcessingPage.Progress -= DaliCommandsProcessingPageProgress;
			daliCommandsProcessingPage.Progress += DaliCommandsProcessingPageProgress;
		}

		#endregion
	}
}
