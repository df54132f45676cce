using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel;
using LORNEBEX;

namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Supports Programming Operations, Supplemental options like detection of NFC Tags using FEIG Unit.
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "This is a base class for programming. This is reviewed.")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "*", Justification = "May impact calculations")]
	public class FEIGUnit : IDeviceBase, INFCUnit, IProgrammer, IDisposable
	{
		/// <summary>
		/// Number of bytes in one data block.
		/// </summary>
		protected const int BlockSize = 4;

		/// <summary>
		/// Offset used when sending commands.
		/// </summary>
		private const byte SendOffset = 0x00;

		/// <summary>
		/// Having configured to read 32 strandard data blocks from one page.
		/// </summary>
		private const int MaxBlocksPerPageToRead = 32;

		/// <summary>
		/// Luminaire to which this programmer is connected.
		/// </summary>
		private readonly ILuminaireDevice luminaire;

		/// <summary>
		/// Firmware version of the FEIG reader.
		/// </summary>
		private float feigVersion;

		private byte feigReaderType;

		/// <summary>
		/// Instance of NFCInventoryService.
		/// </summary>
		private NFCInventoryService nfcInventoryService;

		/// <summary>
		/// Flag to indicate whether power is on.
		/// </summary>
		private bool isPowerOn;

		/// <summary>
		/// Func to check whether the FEIG Service is preferred one or not.
		/// </summary>
		private Func<IProgrammer, bool> preferredDeviceCallBack;

		/// <summary>
		/// Maximum number of tries to read same data
		/// </summary>
		private const int MaxRetries = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="FEIGUnit"/> class.
		/// </summary>
		/// <param name="deviceID">Unique device id for the NFC reader.</param>
		/// <param name="portNumber">Port Number to which NFC Reader is attached.</param>
		public FEIGUnit(uint deviceID, int portNumber)
			: this(deviceID)
		{
			PortNumber = portNumber;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FEIGUnit"/> class.
		/// </summary>
		/// <param name="deviceID">Unique device id for the NFC reader.</param>
		public FEIGUnit(uint deviceID) 
			: this()
		{
			NFCReaderDeviceID = deviceID;
		}

		/// <summary>
		/// Holds instance for Power On state.
		/// </summary>
		private readonly PowerOn powerOnStateInstanceStateInstance = new PowerOn();

		/// <summary>
		/// Holds instance for Query power status state.
		/// </summary>
		private readonly QueryPowerStatus queryPowerStatusStateInstance = new QueryPowerStatus();

		/// <summary>
		/// Holds instance for USB Removed state.
		/// </summary>
		private readonly USBRemoved usbRemovedStateInstance = new USBRemoved();

		/// <summary>
		/// Reader Name holder.
		/// </summary>
		private string feigName = string.Empty;

		/// <summary>
		/// Reader Open Status
		/// </summary>
		private object activeReader = new object();

		/// <summary>
		/// Prevents a default instance of the <see cref="FEIGUnit"/> class from being created.
		/// </summary>
		private FEIGUnit()
		{
			this.FEIGReader = new FedmIscReader();

			this.nfcInventoryService = new NFCInventoryService(this.FEIGReader, this);

			this.luminaire = new Luminaire(this);
			this.PortNumber = 0;
		}

		#region Event Definition

		/// <summary>
		/// Event to intimate that NFC Inventory is in progress
		/// </summary>
		public event EventHandler<BoolEventArgs> ECGDetectionUpdates;

		/// <summary>
		/// Event to intimate that NFC Inventory is in progress
		/// </summary>
		public event EventHandler<BoolEventArgs> StopAnyECGOperationProcess;

		/// <summary>
		/// Event to check power status changed
		/// </summary>
		public event Action<bool> PowerStatusChanged;

		/// <summary>
		/// Event to intimate that programmer has been connected
		/// </summary>
		public event EventHandler<EventArgs> ProgrammerConnected;

		/// <summary>
		/// Event to intimate that programmer has been disconnected
		/// </summary>
		public event EventHandler<EventArgs> ProgrammerDisconnected;

		/// <summary>
		/// Event to intimate that programmer has been reconnected
		/// </summary>
		public event EventHandler<EventArgs> ProgrammerReconnected;

		/// <summary>
		/// Event to intimate that short cut has been detected
		/// </summary>
		public event Action ShortCutDetected;

		/// <summary>
		/// Event to intimate that NFC name updation has been failed
		/// </summary>
		public event EventHandler<BoolEventArgs> UpdateNameStatus;

		/// <summary>
		/// Event to intimate that status has been changed
		/// </summary>
		public event EventHandler<EventArgs> StatusChanged;

		/// <summary>
		/// Event to intimate that ECG is not responding
		/// </summary>
		public event EventHandler<EventArgs> ECGResponseTimeout;

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets unique device id for the FEIG reader.
		/// </summary>
		public uint NFCReaderDeviceID { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether programmer is connected
		/// </summary>
		public bool Accessible { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether programmer is found
		/// </summary>
		public bool DeviceFound { get; set; }

		/// <summary>
		/// Gets device identification of Device
		/// </summary>
		public string DeviceID
		{
			get
			{
				return NFCReaderDeviceID.ToString();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the device name is editable another name changed event will be triggered
		/// </summary>
		public bool DeviceNameEditable { get; set; }

		/// <summary>
		/// Gets the Device Type USB
		/// </summary>
		public DeviceTypes DeviceType
		{
			get
			{
				return DeviceTypes.USB;
			}
		}

		/// <summary>
		/// Gets lumiaire to which this programmer is connected
		/// </summary>
		public ILuminaireDevice LuminaireDevice
		{
			get
			{
				return this.luminaire;
			}
		}

		/// <summary>
		/// Gets firmware version of programmer
		/// </summary>
		public float FWVersion
		{
			get
			{
				return this.feigVersion;
			}
		}

		/// <summary>
		/// Gets a value indicating whether programmer fw version is supported
		/// </summary>
		public bool FWVersionSupported
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets USB interface type
		/// </summary>
		public ApplicationConstants.ProgInterfaceType InterfaceType
		{
			get
			{
				return ApplicationConstants.ProgInterfaceType.NFC;
			}
		}

		/// <summary>
		/// Gets a value indicating whether FEIG Reader is connected
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return this.FEIGReader.Connected;
			}
		}

		/// <summary>
		/// Gets a value indicating whether FEIG Reader is connected
		/// </summary>
		public bool IsOpen
		{
			get
			{
				return this.IsConnected;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether programmer power is on
		/// </summary>
		public bool IsPowerOn
		{
			get
			{
				return true;
			}

			set
			{
				this.isPowerOn = value;
				if (this.PowerStatusChanged != null)
				{
					this.PowerStatusChanged(value);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether device is a preferred one or not
		/// </summary>
		public bool IsPreferredDevice
		{
			get
			{
				if (preferredDeviceCallBack != null && preferredDeviceCallBack((IProgrammer)this))
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Gets a value indicating whether programmer is valid
		/// </summary>
		public bool IsValid
		{
			get
			{
				return this.FWVersionSupported;
			}
		}

		/// <summary>
		/// Gets error code of opening programmer
		/// </summary>
		public ApplicationConstants.PIErrorCode ErrorCode
		{
			get
			{
				if (!this.Accessible)
				{
					return ApplicationConstants.PIErrorCode.OpenFailed;
				}

				if (!this.FWVersionSupported)
				{
					return ApplicationConstants.PIErrorCode.FirmwareNotSupported;
				}

				return ApplicationConstants.PIErrorCode.OK;
			}
		}

		/// <summary>
		/// Gets or sets programmer name
		/// </summary>
		public string Name
		{
			get
			{
				return this.feigName;
			}

            set
            {
                if (this.feigName != value)
                {
                    if (value != null)
                    {
                        this.feigName = value;
                    }
                }
            }
		}

		/// <summary>
		/// Gets type of NFC Reader
		/// </summary>
		public virtual byte NFCReaderType
		{
			get
			{
				return this.feigReaderType;
			}
		}

		/// <summary>
		/// Gets current state of programmer
		/// </summary>
		public ProgrammerStates State
		{
			get
			{
				return ProgrammerStates.Ready;
			}
		}

		/// <summary>
		/// Gets or sets port number if any in use
		/// </summary>
		public int PortNumber { get; set; }

		/// <summary>
		/// Gets or sets mark if configuration is in progress
		/// </summary>
		public bool IsConfigurationReset { get; set; }

		/// <summary>
		/// Gets or sets the FEIG Reader.
		/// </summary>
		protected FedmIscReader FEIGReader { get; set; }

		/// <summary>
		/// Gets InterfaceTypeForImage
		/// </summary>
		public virtual ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
		{
			get { return ApplicationConstants.ProgInterfaceType.USB; }
		}

		/// <summary>
		/// Gets or sets SaveReaderComPortDeviceID
		/// </summary>
		public uint SaveReaderComPortDeviceID { get; set; }
		#endregion

        #region Public Methods

		/// <summary>
		/// Switched off the RF
		/// </summary>	
		public void SwitchOffRf()
		{
            // This changes one RF setting field and sends protocol 0x6A. SwitchOnRf differs only
            // in the value 0x01.
            this.FEIGReader.SetData("03 10 01 01 01 00 00", (byte)0x00);
            this.FEIGReader.SendProtocol(0x6A);
		}

		/// <summary>
		/// Switched on the RF
		/// </summary>
		public void SwitchOnRf()
		{
            this.FEIGReader.SetData("03 10 01 01 01 00 00", (byte)0x01);
            this.FEIGReader.SendProtocol(0x6A);
		}

		/// <summary>
		/// Close Connection of FEIG reader.
		/// </summary>
		public void Close()
		{
			try
			{
				if (this.FEIGReader != null && this.FEIGReader.Connected)
				{
					this.FEIGReader.DisConnect();
					// The luminaire is told to stop programming only when an open connection was
					// actually closed.
					if (this.luminaire != null)
					{
						this.luminaire.StopProgramming(InitiatedBy.Programmer);
					}
				}
			}
			catch (Exception ex)
			{
				LogBook.Add(LogType.FileAndConsole, ex);
			}
		}

		/// <summary>
		/// Connect simple way. Opens Connection to FEIG Reader.
		/// </summary>
		/// <returns>
		/// True if connection established else returns false.
		/// </returns>
		public bool Connect()
		{
			return this.Connect(false);
		}

		/// <summary>
		/// Connect on demand.
		/// </summary>
		/// <param name="dispose">
		/// To connect for readerinfo and disconnect immediately or not
		/// </param>
		/// <returns>
		/// True if connection established else returns false.
		/// </returns>
		public bool Connect(bool dispose)
		{
			try
			{
				if (!this.FEIGReader.Connected)
				{
					// Reduce blocks to 32 to read nfc tags must for ifx tags.
                    this.FEIGReader.SetTableSize(2, 10, (int)DeviceIdentification.NFC_MAX_BLOCKS, 8, (int)DeviceIdentification.NFC_MAX_BLOCKS, 8);
					// A positive PortNumber selects the serial port. Otherwise the reader is
					// opened over USB by NFCReaderDeviceID.
					if (this.PortNumber > 0)
					{
						this.FEIGReader.ConnectCOMM(this.PortNumber, true);
					}
					else
					{
						this.FEIGReader.ConnectUSB((int)this.NFCReaderDeviceID);
					}

					if (!this.FEIGReader.Connected)
					{
						return false;
					}
				}

				// An already connected reader still has its info read again, and with dispose
				// false the connected event fires again.
				return this.ReadFEIGReaderInfoAndReturnConnectionStatus(dispose);
			}
			catch (Exception ex)
			{
				LogBook.Add(LogType.FileAndConsole, ex);
				this.Close();
				return false;
			}
		}

		/// <summary>
		/// Implementing interface of IDisposable. 
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>
		/// True/false depends up on programmer equal to/ not equal to current object.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Two units are equal when their DeviceID strings match, which means their
			// NFCReaderDeviceID values match.
			if (obj is FEIGUnit && this.DeviceID == (obj as FEIGUnit).DeviceID)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current <see cref="T:System.Object"/>.
		/// </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		/// <summary>
		/// To go online again if programmer becomes offline.
		/// </summary>
		public void GoOnline()
		{
			if (!this.IsOpen && !this.Connect(false))
			{
				this.RaiseStatusChange();
			}
		}

		/// <summary>
		/// Delegate to check device is preferred device or not
		/// </summary>
		/// <param name="preferredDeviceCallBack">Function to check device is preferred device or not</param>
		public void IsPreferredDeviceCallBack(Func<IProgrammer, bool> preferredDeviceCallBack)
		{
			this.preferredDeviceCallBack = preferredDeviceCallBack;
		}

		/// <summary>
		/// To Activate or Deactivate of FEIG Antenna
		/// </summary>
		/// <param name="activatetheoutput">
		/// true if input should be activated otherwise false
		/// </param>
		public void ActivateorDeactivateoutputWire(bool activatetheoutput)
		{
		}

		/// <summary>
		/// Detects any NFC Tag near the antenna of programmer. Detected Tag will be notified through event
		/// </summary>
        /// <param name="nfcTagSearchResultHandler">
        /// NFC Tag Inventory Event Handler
        /// </param>
        /// <param name="isJustDetectionRequired">
        /// True if the tags who's number not present in the tag details to be searched. 
        /// False to search only the tags presence in the tag details list
        /// </param>
		public void DetectNFCTags(NFCInventoryResultsEventHandler nfcTagSearchResultHandler, bool isJustDetectionRequired)
		{
			// The inventory only starts after configuration has finished. Until then this method
			// raises ECGDetectionUpdates with null args and calls itself again every 300 ms.
			if (IsConfigurationReset)
			{
                // The handler is removed before it is added, so repeated calls never subscribe it
                // twice.
                this.nfcInventoryService.InventoryProgress -= NfcInventoryService_InventoryProgress;
				this.nfcInventoryService.InventoryProgress += NfcInventoryService_InventoryProgress;
                this.nfcInventoryService.Start(nfcTagSearchResultHandler, isJustDetectionRequired);
			}
			else
			{
				if (ECGDetectionUpdates != null)
				{
					ECGDetectionUpdates(this, null);
				}

				Thread.Sleep(300);
				DetectNFCTags(nfcTagSearchResultHandler, isJustDetectionRequired);
			}
		}

		/// <summary>
		/// Stops scanning of NFC Tags
		/// </summary>
		public void StopScanning()
		{
			if (this.nfcInventoryService != null)
			{
				this.nfcInventoryService.Stop();
			}

			if (StopAnyECGOperationProcess != null)
			{
				StopAnyECGOperationProcess(this, new BoolEventArgs(true));
			}
		}

		/// <summary>
		/// Beep once
		/// </summary>
		public void BeepOnce()
		{
			this.SwitchBuzzerState(true);
			System.Threading.Thread.Sleep(1000);
			this.SwitchBuzzerState(false);
		}

		/// <summary>
		/// method to set feig reader configuration.
		/// </summary>
		public void SetFEIGReaderConfiguration()
		{
			// IsConfigurationReset stays false until the background configuration finishes.
			// DetectNFCTags waits on it before starting the inventory.
			IsConfigurationReset = false;
			Task.Factory.StartNew(() =>
			{
				SetFEIGReaderSpecificConfiguration();
				IsConfigurationReset = true;
			});
		}

		/// <summary>
		/// Reads data from transponder.
		/// </summary>
		/// <param name="dataBlockStartAddress">
		/// Data block start addess.
		/// </param>
		/// <param name="dataBlocksLength">
		/// Data block length.
		/// </param>
		/// <param name="nfcTagInfo">Instance to NFC Tag Information</param>
		/// <param name="operationStatus">
		/// Returns operation status
		/// </param>
		/// <returns>
		/// Dictionary of key and byte values.
		/// </returns>
		public Dictionary<short, byte> ReadTransponder(int dataBlockStartAddress, int dataBlocksLength, NFCTagInfo nfcTagInfo, out FEIGStatusInfo.FEIGStatus operationStatus)
		{
			string serialNo = nfcTagInfo.SerialNumber;
			operationStatus = FEIGStatusInfo.FEIGStatus.None;
			try
			{
				LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ReadTransponder Start - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
				Dictionary<int, byte[]> dataFromNFCTag = new Dictionary<int, byte[]>();
				byte dataBlockSize = 0;

				dataFromNFCTag = this.GetDataFromNFCTag(dataBlockStartAddress, dataBlocksLength, nfcTagInfo, out operationStatus, out dataBlockSize);
				if (dataFromNFCTag != null && dataFromNFCTag.Count() > 0)
				{
					Dictionary<short, byte> dataBlocks = new Dictionary<short, byte>();
					foreach (var dataValue in dataFromNFCTag)
					{
						for (int subIndex = 0; subIndex < dataBlockSize; subIndex++)
						{
							// Empty blocks add no keys, so the result can have gaps.
							if (dataValue.Value.Length != 0)
							{
								// The byte key is block number times block size plus the offset in
								// the block. Block 5 with size 4 gives keys 20..23.
								int calculatedIndex = dataValue.Key * dataBlockSize + subIndex;
								dataBlocks.Add((short)calculatedIndex, dataValue.Value[subIndex]);
							}
						}
					}

					operationStatus = FEIGStatusInfo.FEIGStatus.None;
					return dataBlocks;
				}
				return null;
			}
			catch (Exception ex)
			{
				int ecgReturnStatus = this.FEIGReader.GetLastStatus();
				// Only the low byte of the last reader status is used as the operation status.
				operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
				this.HandleFEIGDriverExceptions(ex);
				return null;
			}
			finally
			{
				LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ReadTransponder End - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
			}
		}

		/// <summary>
		/// Programs NFCTag
		/// </summary>
		/// <param name="dataBlocks">Dictionary(Key value pair) of datablocks to be programmed</param>
		/// <param name="nfcTagInfo">Instance to NFC Tag Information</param>
		/// <param name="bank0StartAddress">
		/// Starting address of write protected area.
		/// </param>
		/// <param name="bank0EndAddress">
		/// Ending address of write protected area.
		/// </param>
		/// <param name="operationStatus">
		/// returns operation status
		/// </param>
		/// <returns>
		/// returns if operation of programming NFC tag is successful
		/// </returns>
		public bool ProgramTransponder(Dictionary<short, byte> dataBlocks, NFCTagInfo nfcTagInfo, int bank0StartAddress, int bank0EndAddress, out FEIGStatusInfo.FEIGStatus operationStatus)
		{
			LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ProgramTransponder Start - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));

			string serialNo = nfcTagInfo.SerialNumber;
			if (this.NFCReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.ISCLRU2000))
			{
				System.Threading.Thread.Sleep(300);
			}

			lock (this.activeReader)
			{
				try
				{
					// Keys of dataBlocks are byte indexes, not block numbers. Byte index i * 4 + j
					// goes into block i at position j.
					Dictionary<int, byte[]> dataBlocksHex = new Dictionary<int, byte[]>();
					short dataBlockStartAddress = 0;
					short totalDataBlocks = 0;

					if (dataBlocks != null && dataBlocks.Count() > 0)
					{
						short minIndex = dataBlocks.Keys.Min();
						short maxIndex = dataBlocks.Keys.Max();

						// The written range is every block from the block holding the lowest byte
						// to the block holding the highest byte. Bytes missing in between are
						// written as 0x00.
						dataBlockStartAddress = NFCRegister.GetDataBlockAddress(minIndex);
						totalDataBlocks = NFCRegister.GetTotalNumberOfDataBlocks(minIndex, maxIndex);

						for (int i = dataBlockStartAddress; i < totalDataBlocks + dataBlockStartAddress; i++)
						{
							byte[] value = new byte[4];

							for (int j = 0; j < 4; j++)
							{
								short index = (short)((i * BlockSize) + j);
								if (dataBlocks.ContainsKey(index))
								{
									value[j] = dataBlocks[index];
								}
								else
								{
									value[j] = 0x00;
								}
							}

							dataBlocksHex.Add(i, value);
						}
					}

					int mode = 1;
					long flag = 0x04000002;
					int ecgStatus = 0x00;
					// The tag's entry in the reader's ISO table is found by serial number. Block
					// data is staged there before any programming request is sent.
					int tableIndex = this.FEIGReader.FindTableIndex(0, 2, 0x08000002, serialNo);
					FedmTableItem tableItem = this.FEIGReader.GetTableItem(tableIndex, 2);

					tableItem.SetData(0x04000004, (long)0x04);

					// Set program data array
					for (int index = dataBlockStartAddress; index < dataBlockStartAddress + totalDataBlocks; index++)
					{
						tableItem.SetData(flag, index, dataBlocksHex[index]);
					}

					byte[] data = new byte[totalDataBlocks * 4];
					for (int index = 0; index < totalDataBlocks; index++)
					{
						data[index * 4] = dataBlocksHex[dataBlockStartAddress + index][0];
						data[(index * 4) + 1] = dataBlocksHex[dataBlockStartAddress + index][1];
						data[(index * 4) + 2] = dataBlocksHex[dataBlockStartAddress + index][2];
						data[(index * 4) + 3] = dataBlocksHex[dataBlockStartAddress + index][3];
					}

					// ecgStatus from this table copy is overwritten by every branch below that has
					// blocks to write. With no blocks to write, it is what the method reports.
					ecgStatus = this.FEIGReader.SetTableData(tableIndex, 2, 0x04000002, dataBlockStartAddress, totalDataBlocks, 0x04, data.ToArray());

					int remainingUnWriteableDataBlockAddress = dataBlockStartAddress;
					int remainingUnWriteableTotalDataBlocks = totalDataBlocks;

					// Ranges of 1 to 3 blocks are programmed directly in one go.
					if (remainingUnWriteableTotalDataBlocks > 0 && remainingUnWriteableTotalDataBlocks <= 3)
					{
						ecgStatus = this.ProgramBlocks(nfcTagInfo, mode, remainingUnWriteableDataBlockAddress, remainingUnWriteableTotalDataBlocks);
					}
					else if (remainingUnWriteableTotalDataBlocks > 0)
					{
						ecgStatus = -1;

						// Larger ranges are split around the block range given by
						// bank0StartAddress..bank0EndAddress. Blocks before that range are written
						// first.
						short writeableDataBlocksStartAdd = NFCRegister.GetDataBlockAddress((short)bank0StartAddress);
						short writeableDataBlocksTotal = NFCRegister.GetTotalNumberOfDataBlocks((short)bank0StartAddress, (short)bank0EndAddress);

						// ecgStatus starts at -1 and is set to 0 only when nothing lies before the
						// bank0 range. The later write runs only when the earlier step returned 0.
						if (remainingUnWriteableDataBlockAddress < writeableDataBlocksStartAdd)
						{
							int remainingunwritablebefore = writeableDataBlocksStartAdd - remainingUnWriteableDataBlockAddress;
							ecgStatus = this.ProgramBlocks(nfcTagInfo, mode, remainingUnWriteableDataBlockAddress, remainingunwritablebefore);
						}
						else
						{
							ecgStatus = 0;
						}

						if (ecgStatus == 0 && (remainingUnWriteableDataBlockAddress < writeableDataBlocksStartAdd ? remainingUnWriteableDataBlockAddress + remainingUnWriteableTotalDataBlocks - (writeableDataBlocksStartAdd + writeableDataBlocksTotal) : remainingUnWriteableTotalDataBlocks) > 0)
						{
							// The second write starts just after the bank0 range when the data
							// began before it. Otherwise it starts at the data's own start
							// address.
							int remainingUnWritableDataBlocksAfterStartAdd = remainingUnWriteableDataBlockAddress < writeableDataBlocksStartAdd ? writeableDataBlocksStartAdd + writeableDataBlocksTotal : remainingUnWriteableDataBlockAddress;
							int remainingUnWritableDataBlocksAfterTotal = (remainingUnWriteableDataBlockAddress < writeableDataBlocksStartAdd) ? (remainingUnWriteableDataBlockAddress + remainingUnWriteableTotalDataBlocks - remainingUnWritableDataBlocksAfterStartAdd) : (remainingUnWriteableTotalDataBlocks);
							ecgStatus = this.ProgramBlocks(nfcTagInfo, mode, remainingUnWritableDataBlocksAfterStartAdd, remainingUnWritableDataBlocksAfterTotal);
						}
					}

					// The status byte reported to the caller is the reader's last status. The
					// return value depends only on ecgStatus.
					int significantStatus = this.FEIGReader.GetLastStatus();
					// BitConverter.GetBytes(int)[0] on a little-endian machine is the low byte of
					// the status. Only that byte is mapped to FEIGStatus.
					operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(significantStatus)[0];

					return ecgStatus == 0x00 ? true : false;
				}
				catch (Exception ex)
				{
					int ecgReturnStatus = this.FEIGReader.GetLastStatus();
					operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
					this.HandleFEIGDriverExceptions(ex);
					return false;
				}
				finally
				{
					LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ProgramTransponder End - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
				}
			}
		}

		/// <summary>
		/// Programs NFC Tag
		/// </summary>
		/// <param name="dataBlockStartAddress">
		/// Data Block Start Address
		/// </param>
		/// <param name="data">
		/// Data representation in hex values.
		/// </param>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <param name="operationStatus">
		/// Returns operation status
		/// </param>
		/// <returns>
		/// Returns true if programming is successful else returns false
		/// </returns>
		public bool ProgramTransponder(int dataBlockStartAddress, ByteArray data, NFCTagInfo nfcTagInfo, out FEIGStatusInfo.FEIGStatus operationStatus)
		{
			LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ProgramTransponder Start - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));

			string serialNo = nfcTagInfo.SerialNumber;
			lock (this.activeReader)
			{
				// IFX tags and other tags follow the same steps here. The IFX difference is
				// applied inside PreSetFEIGUnitConfigurationForProgramming.
				if (nfcTagInfo.IsIFXType)
				{
					try
					{
						Dictionary<int, byte[]> dataBlocksHex = new Dictionary<int, byte[]>();

						// The block count rounds up. 10 bytes gives ceil(10/4) = 3 blocks, and the
						// last block then reads data indexes 10 and 11.
						byte totalDataBlocks = (byte)Math.Ceiling((double)data.Count / BlockSize);

						if (data != null && data.Count() > 0)
						{
							int currentOffset = 0;

							for (int i = dataBlockStartAddress; i < totalDataBlocks + dataBlockStartAddress; i++)
							{
								byte[] value = new byte[BlockSize];
								for (int j = 0; j < BlockSize; j++)
								{
									short index = (short)((currentOffset * BlockSize) + j);
									value[j] = data[index];
								}

								currentOffset++;
								dataBlocksHex.Add(i, value);
							}
						}

						int mode = 1;
						long flag = 0x04000002;

						int tableIndex = this.FEIGReader.FindTableIndex(0, 2, 0x08000002, serialNo);
						FedmTableItem tableItem = this.FEIGReader.GetTableItem(tableIndex, 2);

						tableItem.SetData(0x04000004, (byte)BlockSize);

						for (int index = dataBlockStartAddress; index < dataBlockStartAddress + totalDataBlocks; index++)
						{
							tableItem.SetData(flag, index, dataBlocksHex[index]);
						}

						this.FEIGReader.SetTableData(tableIndex, 2, 0x04000002, dataBlockStartAddress, totalDataBlocks, 0x04, data.ToArray());

						int ecgStatus = this.ProgramBlocks(nfcTagInfo, mode, dataBlockStartAddress, totalDataBlocks);

						int significantStatus = this.FEIGReader.GetLastStatus();
						operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(significantStatus)[0];

						return ecgStatus == 0x00 ? true : false;
					}
					catch (Exception ex)
					{
						int ecgReturnStatus = this.FEIGReader.GetLastStatus();
						operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
						this.HandleFEIGDriverExceptions(ex);
						return false;
					}
					finally
					{
						LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ProgramTransponder End - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
					}
				}

				try
				{
					Dictionary<int, byte[]> dataBlocksHex = new Dictionary<int, byte[]>();

					byte totalDataBlocks = (byte)Math.Ceiling((double)data.Count / BlockSize);

					if (data != null && data.Count() > 0)
					{
						int currentOffset = 0;

						for (int i = dataBlockStartAddress; i < totalDataBlocks + dataBlockStartAddress; i++)
						{
							byte[] value = new byte[BlockSize];
							for (int j = 0; j < BlockSize; j++)
							{
								short index = (short)((currentOffset * BlockSize) + j);
								value[j] = data[index];
							}

							currentOffset++;
							dataBlocksHex.Add(i, value);
						}
					}

					int mode = 1;
					long flag = 0x04000002;

					int tableIndex = this.FEIGReader.FindTableIndex(0, 2, 0x08000002, serialNo);
					FedmTableItem tableItem = this.FEIGReader.GetTableItem(tableIndex, 2);

					tableItem.SetData(0x04000004, (byte)BlockSize);

					for (int index = dataBlockStartAddress; index < dataBlockStartAddress + totalDataBlocks; index++)
					{
						tableItem.SetData(flag, index, dataBlocksHex[index]);
					}

					this.FEIGReader.SetTableData(tableIndex, 2, 0x04000002, dataBlockStartAddress, totalDataBlocks, 0x04, data.ToArray());

					int ecgStatus = this.ProgramBlocks(nfcTagInfo, mode, dataBlockStartAddress, totalDataBlocks);

					int significantStatus = this.FEIGReader.GetLastStatus();
					operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(significantStatus)[0];

					return ecgStatus == 0x00 ? true : false;
				}
				catch (Exception ex)
				{
					int ecgReturnStatus = this.FEIGReader.GetLastStatus();
					operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
					this.HandleFEIGDriverExceptions(ex);
					return false;
				}
				finally
				{
					LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "ProgramTransponder End - " + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt"));
				}
			}
		}

		/// <summary>
		/// Verifies Password for writing to transponder.
		/// </summary>
		/// <param name="passwordIndex">
		/// Index of password defined for a sector in transponder.
		/// </param>
		/// <param name="password">
		/// Password to verify in (String).
		/// </param>
		/// <param name="serialNumber">
		/// NFC Transponder Number.
		/// </param>
		/// <param name="operationStatus">
		/// Returns operation status
		/// </param>
		/// <returns>
		/// Returns true if operation is successfull else false.
		/// </returns>
		public bool PresentSectorPassword(int passwordIndex, string password, string serialNumber, out FEIGStatusInfo.FEIGStatus operationStatus)
		{
			// These fields make up the Security command, which is sent as protocol 0xB1. All of
			// them must be set before SendProtocol.
			this.FEIGReader.SetData("03 10 11 00 01 00 00", (byte)0xB3); // 0xB3(179): Security
			this.FEIGReader.SetData("03 10 11 01 01 00 00", (byte)0x00); // 0x00(0)  : ISO, 0x01(1): EPC
			this.FEIGReader.SetData("03 10 11 01 01 00 03", (byte)0x01); // 0x01(1)  : Single EPC
			this.FEIGReader.SetData("03 10 11 06 08 00 00", serialNumber); // Serial number string
			this.FEIGReader.SetData("03 10 12 14 01 00 00", (byte)passwordIndex); // 0x01(1)  : password index
			this.FEIGReader.SetData("03 10 12 15 04 00 00", password); // Password string
			this.FEIGReader.SetData("03 10 11 02 01 00 00", (byte)0x02); // 0x01(1)  : PRESENT_SECTOR_PASSWORD
			int ecgStatus = this.FEIGReader.SendProtocol(0xB1); // 0xB1(177): Transponder
			int significantStatus = this.FEIGReader.GetLastStatus();
			this.FEIGReader.GetStatusText((byte)significantStatus);
			this.FEIGReader.GetErrorText(significantStatus);
			operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(significantStatus)[0];

			// Any nonzero status causes one more attempt with the fixed password "00000000". Only
			// the second attempt's status decides the result.
			if (ecgStatus == 149 || ecgStatus != 0)
			{
				//forcefully trying it out with default password if password is protected.
				password = "00000000"; // Password string.
				this.FEIGReader.SetData("03 10 11 00 01 00 00", (byte)0xB3); // 0xB3(179): Security
				this.FEIGReader.SetData("03 10 11 01 01 00 00", (byte)0x00); // 0x00(0)  : ISO, 0x01(1): EPC
				this.FEIGReader.SetData("03 10 11 01 01 00 03", (byte)0x01); // 0x01(1)  : Single EPC
				this.FEIGReader.SetData("03 10 11 06 08 00 00", serialNumber); // Serial number string
				this.FEIGReader.SetData("03 10 12 14 01 00 00", (byte)passwordIndex); // 0x01(1)  : password index
				this.FEIGReader.SetData("03 10 12 15 04 00 00", password); // Password string
				this.FEIGReader.SetData("03 10 11 02 01 00 00", (byte)0x02); // 0x01(1)  : PRESENT_SECTOR_PASSWORD
				ecgStatus = this.FEIGReader.SendProtocol(0xB1); // 0xB1(177): Transponder
				significantStatus = this.FEIGReader.GetLastStatus();
				this.FEIGReader.GetStatusText((byte)significantStatus);
				this.FEIGReader.GetErrorText(significantStatus);
				operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(significantStatus)[0];
			}

			if (ecgStatus == 0)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Sends power off command to programmer after ensuring that device is connected and
		/// programmer is ready. Programmer will be in offline mode if no response received.
		/// </summary>
		public void SendPowerOffCommand()
		{
		}

		/// <summary>
		/// Sends power on command to programmer after ensuring that device is connected and
		/// programmer is ready. Programmer will be in offline mode if no response received.
		/// </summary>
		public void SendPowerOnCommand()
		{
		}

		/// <summary>
		/// Sends power status query after ensuring that device is connected and
		/// programmer is ready. Programmer will be in offline mode if no response received.
		/// </summary>
		public void SendPowerStatusQuery()
		{
		}

        #endregion

        #region Protected Methods

		/// <summary>
		/// throw away data if any normally not required for FEIG devices.
		/// </summary>
		/// <param name="disposing">Called if being disposed else exits.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The connection is closed before the inventory service it was built with is
				// disposed.
				this.Close();
				this.nfcInventoryService.Dispose();
			}
		}

		/// <summary>
		/// SetFEIGReaderSpecificConfiguration
		/// </summary>
		protected virtual void SetFEIGReaderSpecificConfiguration()
		{
			try
			{
				int retVal = 0;
                uint operatingMode = 0;

				// Reset Reader Configuration
				retVal = FEIGReader.ResetCompleteConfiguration(true);

				// The 300 ms pause follows the configuration reset, before the configuration is
				// read back.
				Thread.Sleep(300);

				// Read Reader configuration
				retVal = FEIGReader.ReadCompleteConfiguration(true);

				// Get Operationg Mode
				retVal = FEIGReader.GetConfigPara("OperatingMode.Mode", out operatingMode, true);

				// Set Operationg Mode
				retVal = FEIGReader.SetConfigPara("OperatingMode.Mode", 0u, true);
				retVal = FEIGReader.ApplyConfiguration(true);

				// Get Persistence Reset Antenna1
				retVal = -150;
				try
				{
					retVal = FEIGReader.TestConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime");
				}
				catch (Exception)
				{
				}

				if (retVal == 0)
				{
                    uint reset = 0;
                    retVal = FEIGReader.GetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", out reset, true);

					// Set Persistence Reset Antenna1
					retVal = FEIGReader.SetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", 0u, true);
					retVal = FEIGReader.ApplyConfiguration(true);
				}

				uint timeslots;

				retVal = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeslots, true);
				// The ISO 15693 anticollision timeslot setting is set to 1 and then read back.
				retVal = FEIGReader.SetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", (byte)1, true);
				retVal = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeslots, true);
				
				retVal = FEIGReader.ApplyConfiguration(true);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Sets FEIG Unit configurations prior to reading data from NFC Tag
		/// </summary>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <param name="mode">
		/// Mode to be used for reading data.
		/// </param>
		/// <param name="currentPageDBStartIndex">
		/// Data block start index for the current page to be read.
		/// </param>
		/// <param name="currentPageTotalBlocks">
		/// Total data blocks to read for the current page.
		/// </param>
		protected virtual void PreSetFEIGUnitConfigurationForReading(NFCTagInfo nfcTagInfo, int mode, int currentPageDBStartIndex, int currentPageTotalBlocks)
		{
			this.FEIGReader.SetData("03 10 08 00 01 00 00", (byte)0x23);
			this.FEIGReader.SetData("03 10 09 04 01 00 00", (long)currentPageTotalBlocks);
			this.FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex);
			this.FEIGReader.SetData("03 10 08 01 01 00 00", (long)mode);
			this.FEIGReader.SetData("03 10 08 01 01 00 03", (byte)0x01);
			if (nfcTagInfo.IsIFXType)
			{
				// This flag is false for IFX tags and true for all others. It is the only setting
				// that differs by tag type.
				this.FEIGReader.SetData("03 10 08 01 01 05 01", false);
			}
			else
			{
				this.FEIGReader.SetData("03 10 08 01 01 05 01", true);
			}

			this.FEIGReader.SetData("03 10 110 00 96 00 00", nfcTagInfo.SerialNumber);
			this.FEIGReader.SetData("03 10 09 01 01 00 00", (byte)0x00);
			this.FEIGReader.SetData("03 10 09 01 01 00 02", (byte)0x03);
			this.FEIGReader.SetData("03 10 09 05 01 00 00", (byte)0x04);
		}

		/// <summary>
		/// Sets FEIG Unit configurations prior to programming data respect. of NFC Tag
		/// </summary>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <param name="mode">
		/// Mode to be used for reading data.
		/// </param>
		/// <param name="currentPageDBStartIndex">
		/// Data block start index for the current page to be read.
		/// </param>
		/// <param name="currentPageTotalBlocks">
		/// Total data blocks to read for the current page.
		/// </param>
		protected virtual void PreSetFEIGUnitConfigurationForProgramming(NFCTagInfo nfcTagInfo, int mode, int currentPageDBStartIndex, int currentPageTotalBlocks)
		{
			// This matches the reading setup except for the command byte 0x24 (reading uses 0x23)
			// and the block size field being written as a long.
			this.FEIGReader.SetData("03 10 08 00 01 00 00", (byte)0x24);
			this.FEIGReader.SetData("03 10 09 04 01 00 00", (long)currentPageTotalBlocks);
			this.FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex);
			this.FEIGReader.SetData("03 10 08 01 01 00 00", (long)mode);
			this.FEIGReader.SetData("03 10 08 01 01 00 03", (byte)0x01);
			if (nfcTagInfo.IsIFXType)
			{
				this.FEIGReader.SetData("03 10 08 01 01 05 01", false);
			}
			else
			{
				this.FEIGReader.SetData("03 10 08 01 01 05 01", true);
			}

			this.FEIGReader.SetData("03 10 110 00 96 00 00", nfcTagInfo.SerialNumber);
			this.FEIGReader.SetData("03 10 09 01 01 00 00", (byte)0x00);
			this.FEIGReader.SetData("03 10 09 01 01 00 02", (byte)0x03);
			this.FEIGReader.SetData("03 10 09 05 01 00 00", (long)0x04);
		}

		/// <summary>
		/// Switches the state of device Buzzer.
		/// </summary>
		/// <param name="enable">
		/// True to enable buzzer else false
		/// </param>
		/// <returns>
		/// Result 0 if Programmer is handled else returns -1
		/// </returns>
		protected virtual int SwitchBuzzerState(bool enable)
		{
			return 0;
		}

        #endregion

        #region Private Methods

		/// <summary>
		/// Gets Data From NFC Tag
		/// </summary>
		/// <param name="dataBlockStartAddress">DataBlock Start Address Of NFC Tag</param>
		/// <param name="dataBlocksLength">Number Of Hex Data Blocks464</param>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <param name="operationStatus">
		/// Returns operation return code and details of error if any returned based on it.
		/// </param>
		/// <param name="dataBlockSize">
		/// Returns data block size.
		/// </param>
		/// <returns>
		/// Hex Data Blocks from NFC Tag.
		/// </returns>
		private Dictionary<int, byte[]> GetDataFromNFCTag(int dataBlockStartAddress, int dataBlocksLength, NFCTagInfo nfcTagInfo, out FEIGStatusInfo.FEIGStatus operationStatus, out byte dataBlockSize)
		{
			// The lock on activeReader serialises reads and writes, so two operations never
			// interleave their SetData settings and SendProtocol calls on the shared reader.
			lock (this.activeReader)
			{
				operationStatus = FEIGStatusInfo.FEIGStatus.None;
				dataBlockSize = 0; // Bytes Per Data Block, typically 4
				int numberOfPagesToRead = 0;
				int currentPageTotalBlocks = 0;

				// Pages hold 32 blocks. Example: start 40 and 64 blocks gives 3 pages, and the
				// first page covers 24 blocks (40 % 32 = 8, so 32 - 8 = 24).
				this.CalculateNumberOfPagesToRead(dataBlockStartAddress, dataBlocksLength, out numberOfPagesToRead, out currentPageTotalBlocks);

				// IFX tags are read one block per request, each with its own page count and length
				// of 1. Any failed read or empty result returns null for the whole range.
				if (nfcTagInfo.IsIFXType)
				{
					Dictionary<int, byte[]> nfcTagData = new Dictionary<int, byte[]>();
					for (int index = 0; index < dataBlocksLength; index++)
					{
						// The arguments are one page, one block, block address start + index, and
						// a total of one block.
						int returnStatus = this.ReadDataFromTagToReaderMemory(1, 1, dataBlockStartAddress + index, 1, nfcTagInfo);
						if (returnStatus != 0)
						{
							int ecgReturnStatus = this.FEIGReader.GetLastStatus();
							operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
							return null;
						}

						Dictionary<int, byte[]> singleDataFromNFCTag = this.GetDataFromReaderMemory(nfcTagInfo.SerialNumber, dataBlockStartAddress + index, 1, out dataBlockSize);
						if (singleDataFromNFCTag != null && singleDataFromNFCTag.Count() > 0)
						{
							foreach (var dataBlock in singleDataFromNFCTag)
							{
								// Each block is keyed by its absolute block address, which
								// ReadTransponder uses to place its bytes.
								nfcTagData.Add(dataBlockStartAddress + index, dataBlock.Value);
							}
						}
						else
						{
							return null;
						}
					}

					return nfcTagData;
				}
				else
				{
					// Non-IFX tags read the whole range in pages first, then copy it out of the
					// reader's table in one pass.
					int returnStatus = this.ReadDataFromTagToReaderMemory(numberOfPagesToRead, currentPageTotalBlocks, dataBlockStartAddress, dataBlocksLength, nfcTagInfo);
					if (returnStatus != 0)
					{
						int ecgReturnStatus = this.FEIGReader.GetLastStatus();
						operationStatus = (FEIGStatusInfo.FEIGStatus)BitConverter.GetBytes(ecgReturnStatus)[0];
						return null;
					}

					return this.GetDataFromReaderMemory(nfcTagInfo.SerialNumber, dataBlockStartAddress, dataBlocksLength, out dataBlockSize);
				}
			}
		}

		/// <summary>
		/// Calculates number of pages to read.
		/// </summary>
		/// <param name="dataBlockStartIndex">
		/// Data block start index
		/// </param>
		/// <param name="totalDataBlocks">
		/// Total data blocks.
		/// </param>
		/// <param name="numberOfPagesToRead">
		/// Stores number of pages to be read.
		/// </param>
		/// <param name="currentPageTotalBlocks">
		/// Returns total data blocks to be read for first page.
		/// </param>
		private void CalculateNumberOfPagesToRead(int dataBlockStartIndex, int totalDataBlocks, out int numberOfPagesToRead, out int currentPageTotalBlocks)
		{
			int tempStartBlock = dataBlockStartIndex;

			// Fewer than 32 blocks still needs two pages when the range crosses a 32-block
			// boundary. Example: start 30 with 10 blocks spans 30..39, so the first page reads 2
			// blocks and the second reads 8.
			if (totalDataBlocks < MaxBlocksPerPageToRead)
			{
				//// If Total blocks to read is 28 at start index of 4, total data blocks will be computed as 4 + 28 = 32. In it being configured as reading of 32 datablocks at a time.
				if ((dataBlockStartIndex % MaxBlocksPerPageToRead) + totalDataBlocks <= MaxBlocksPerPageToRead)
				{
					numberOfPagesToRead = 1;
					currentPageTotalBlocks = totalDataBlocks;
				}
				else
				{
					numberOfPagesToRead = 2;
					currentPageTotalBlocks = MaxBlocksPerPageToRead - (tempStartBlock % MaxBlocksPerPageToRead);
				}
			}
			else
			{               
				// One extra page is added when the start offset pushes the end past one more
				// boundary. Start 40 with 64 blocks gives ceil(64/32) = 2, plus 1 for offset 8, so 3 pages.
				numberOfPagesToRead = (int)Math.Ceiling((double)totalDataBlocks / MaxBlocksPerPageToRead);

				// check start index location respect to standard block of 32 data blocks
				if ((dataBlockStartIndex % MaxBlocksPerPageToRead) + ((totalDataBlocks - 1) % MaxBlocksPerPageToRead) >= MaxBlocksPerPageToRead)
				{
					numberOfPagesToRead = numberOfPagesToRead + 1;
				}

				// The first page only reaches the next 32-block boundary. Later page sizes are
				// worked out in ReadDataFromTagToReaderMemory.
				currentPageTotalBlocks = MaxBlocksPerPageToRead - (tempStartBlock % MaxBlocksPerPageToRead);
			}
		}

		/// <summary>
		/// Read NFC Tag data to memory
		/// </summary>
		/// <param name="numberOfPagesToRead">
		/// Number of pages to be read, if datablock index is greater than 32.
		/// </param>
		/// <param name="currentPageTotalBlocks">
		/// total datablocks to read for particular page.
		/// </param>
		/// <param name="dataBlockStartIndex">
		/// Read datablocks from atstart index
		/// </param>
		/// <param name="totalDataBlocks">
		/// Total number of data blocks required to read.
		/// </param>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <returns>
		/// Return code of sendprotocol of ECG if any otherwise 0
		/// </returns>
		private int ReadDataFromTagToReaderMemory(int numberOfPagesToRead, int currentPageTotalBlocks, int dataBlockStartIndex, int totalDataBlocks, NFCTagInfo nfcTagInfo)
		{
			int ecgStatus = 0x00;
			int mode = 0;
			int tempStartBlock = dataBlockStartIndex;

			for (int pageIndex = 0; pageIndex < numberOfPagesToRead; pageIndex++)
			{
				// The first page uses the size passed in. Middle pages read a full 32 blocks. The
				// last page reads up to the end address modulo 32. Example: start 40 with 64
				// blocks reads 24 + 32 + 8 = 64.
				if (pageIndex > 0)
				{
					if ((pageIndex + 1) == numberOfPagesToRead)
					{
						// When the end falls on a 32-block boundary, the last page reads a full
						// 32 blocks. Example: start 0 with 64 blocks reads 32 + 32.
						currentPageTotalBlocks = ((dataBlockStartIndex + totalDataBlocks - 1) % MaxBlocksPerPageToRead) + 1;
					}
					else
					{
						currentPageTotalBlocks = MaxBlocksPerPageToRead;
					}
				}

				if (currentPageTotalBlocks > 0)
				{
					// Settings must be set before each SendProtocol. tempStartBlock then moves
					// past this page so the next page starts where this one ended.
					this.PreSetFEIGUnitConfigurationForReading(nfcTagInfo, mode, tempStartBlock, currentPageTotalBlocks);
					tempStartBlock = tempStartBlock + currentPageTotalBlocks;

					// A page read is sent up to MaxRetries (5) times, with 200 ms between
					// failures. The first zero status ends the retries.
					for (int index = 0; index < MaxRetries; index++)
					{
						ecgStatus = this.FEIGReader.SendProtocol(0xB0);

						if (ecgStatus == 0)
						{
							break;
						}
						else
						{
							Communication.NFC.NFCLog.Add("ReadDataFromTagToReaderMemory - DataBlockStartIndex: " + dataBlockStartIndex + " ReturnCode: " + ecgStatus);
							Thread.Sleep(200);
						}
					}
				}

				// A page that still fails after all retries stops the loop, and its nonzero status
				// is returned.
				if (ecgStatus != 0)
				{
					break;
				}
			}

			return ecgStatus;
		}

		/// <summary>
		/// Gets data from the memory where datafrom NFC tag had been read.
		/// </summary>
		/// <param name="serialNumber">
		/// Serial Number of NFC Tag
		/// </param>
		/// <param name="dataBlockStartIndex">
		/// Read datablocks from atstart index
		/// </param>
		/// <param name="totalDataBlocks">
		/// Total number of data blocks required to read.
		/// </param>
		/// <param name="dataBlockSize">
		/// Returns block size to read datablocks.
		/// </param>
		/// <returns>
		/// Dictionary of NFC tag data block number and bytes array
		/// </returns>
		private Dictionary<int, byte[]> GetDataFromReaderMemory(string serialNumber, int dataBlockStartIndex, int totalDataBlocks, out byte dataBlockSize)
		{
			dataBlockSize = 0;

			int tableIndex = this.FEIGReader.FindTableIndex(0, 2, 0x08000002, serialNumber);
			FedmIsoTableItem tableItem = (FedmIsoTableItem)this.FEIGReader.GetTableItem(tableIndex, 2);

			// A reported block size of 0 falls back to BlockSize (4), so callers always get a
			// nonzero size.
			tableItem.GetData(0x04000004, out dataBlockSize);

			if (dataBlockSize == 0)
			{
				dataBlockSize = BlockSize;
			}

			long flag = 0x04000001;
			Dictionary<int, byte[]> dataBlocks = new Dictionary<int, byte[]>();
			byte[] dataBlock = new byte[dataBlockSize];

			for (int index = dataBlockStartIndex; index < dataBlockStartIndex + totalDataBlocks; index++)
			{
				tableItem.GetData(flag, index, out dataBlock);

				// An empty block from the table is taken as no reply from the tag. The timeout
				// event is raised and no partial data is returned.
				if (dataBlock.Length == 0)
				{
					this.RaiseECGResponseTimeout();
					return null;
				}

                dataBlocks.Add(index, dataBlock);
			}
			
			return dataBlocks;
		}

		/// <summary>
        /// connect FEIG Unit and gets reader info.
        /// If fails, try disconnecterz and connect and then, get readerinfo.
        /// If fails, return false
		/// </summary>
		/// <param name="dispose">To connect just readerinfo and disconnect immediately or not</param>
		/// <returns>return true if connect succussful else returns false</returns>
		private bool ReadFEIGReaderInfoAndReturnConnectionStatus(bool dispose)
		{
			try
			{
				// Get reader information
				FedmIscReaderInfo readerInfo = this.FEIGReader.ReadReaderInfo();
				this.feigReaderType = readerInfo.ReaderType;
				this.NFCReaderDeviceID = readerInfo.GetDeviceID();
				// The version is the major digit plus a tenth of the minor digit. RfcSwVer {2, 3}
				// gives 2.3.
				this.feigVersion = (float)(readerInfo.RfcSwVer[0] + (0.1 * readerInfo.RfcSwVer[1]));
				this.feigName = FEIGReader.GetReaderName();

				// When dispose is true, the connection is only used to read reader info, and no
				// connected event is raised.
				if (dispose)
					this.Close();
				else
					this.RaiseProgrammerConnected();

				return true;
			}
			catch (Exception ex)
			{
				LogBook.Add(LogType.FileAndConsole, ex);

				try
				{
					// The single reconnect attempt always uses USB with SaveReaderComPortDeviceID,
					// and waits 500 ms before and after connecting.
					FEIGReader.DisConnect();
					Thread.Sleep(500);
					FEIGReader.ConnectUSB((int)SaveReaderComPortDeviceID);
					Thread.Sleep(500);

					if (FEIGReader.Connected)
					{
						// Get reader information
						FedmIscReaderInfo readerInfo = this.FEIGReader.ReadReaderInfo();
						this.feigReaderType = readerInfo.ReaderType;
						this.NFCReaderDeviceID = readerInfo.GetDeviceID();
						this.feigVersion = (float)(readerInfo.RfcSwVer[0] + (0.1 * readerInfo.RfcSwVer[1]));
						this.feigName = FEIGReader.GetReaderName();

						if (dispose)
						    this.Close();
						else
							this.RaiseProgrammerConnected();

						return true;
					}
				}
				catch (Exception exc)
				{
					LogBook.Add(LogType.FileAndConsole, exc);
				}

				// If both attempts fail, the reader is closed and false is returned.
				this.Close();
				return false;
			}
		}

		/// <summary>
		/// Program blocks sequentially
		/// </summary>
		/// <param name="nfcTagInfo">NFC Tag Instance</param>
		/// <param name="mode">
		/// Operation mode for programming
		/// </param>
		/// <param name="dataBlockStartIndex">
		/// Data block start index for the current page to be read.
		/// </param>
		/// <param name="totalDataBlocks">
		/// Total data blocks to read from the current page.
		/// </param>
		/// <returns>
		/// Result of program data blocks - returns 0 if success.
		/// </returns>
		private int ProgramBlocks(NFCTagInfo nfcTagInfo, int mode, int dataBlockStartIndex, int totalDataBlocks)
		{
			int ecgStatus = 0x00;
			// Programming pages hold 31 blocks, not the 32 used for reading.
			int numberOfPagesToWrite = this.GetNumberOfPagesToWrite(dataBlockStartIndex, totalDataBlocks, 31);
			int tempStartBlock = dataBlockStartIndex;
			int currentPageTotalBlocks = 0;
			int totalDataBlocksWritten = 0;

			if (numberOfPagesToWrite == 1)
			{
				// The one-page case normally writes all blocks in a single request.
				if (totalDataBlocks > 31 && (totalDataBlocks + dataBlockStartIndex) > 31)
				{
					currentPageTotalBlocks = totalDataBlocks - dataBlockStartIndex;
				}
				else
				{
					currentPageTotalBlocks = totalDataBlocks;
				}
			}
			else
			{
				// With several pages, the first page runs up to the next 31-block boundary.
				// Example: start 25 with 10 blocks writes 6 blocks, then the last page writes 10 -
				// 6 = 4.
				currentPageTotalBlocks = 31 - (dataBlockStartIndex % 31);
			}
			
			for (int pageIndex = 0; pageIndex < numberOfPagesToWrite; pageIndex++)
			{
				if (pageIndex > 0)
				{
					if ((pageIndex + 1) == numberOfPagesToWrite)
					{
						// The last page writes whatever the earlier pages left, counted from
						// totalDataBlocksWritten.
						currentPageTotalBlocks = totalDataBlocks - totalDataBlocksWritten;
					}
					else
					{
						currentPageTotalBlocks = 31;
					}
				}

				if (currentPageTotalBlocks > 0)
				{
					this.PreSetFEIGUnitConfigurationForProgramming(nfcTagInfo, mode, tempStartBlock, currentPageTotalBlocks);
					tempStartBlock = tempStartBlock + currentPageTotalBlocks;
					totalDataBlocksWritten = totalDataBlocksWritten + currentPageTotalBlocks;

					// Each programming request is sent exactly once. The loop only logs a failure
					// and waits 200 ms.
					for (int index = 0; index < 1; index++)
					{
						ecgStatus = this.FEIGReader.SendProtocol(0xB0);

						if (ecgStatus == 0)
						{
							break;
						}
						else
						{
							Communication.NFC.NFCLog.Add("ProgramBlocks - DataBlockStartIndex: " + dataBlockStartIndex + " ReturnCode: " + ecgStatus);
							Thread.Sleep(200);
						}
					}
				}

				if (ecgStatus != 0)
				{
					break;
				}
			}

			return ecgStatus;
		}

		/// <summary>
		/// Gets number of pages to write to NFC Tag
		/// </summary>
		/// <param name="dataBlockStartIndex">
		/// Data Block Start Index
		/// </param>
		/// <param name="totalDataBlocks">
		/// Total Data Blocks
		/// </param>
		/// <param name="maxBlocksPerPage">
		/// Maximum blocks allowed per page.
		/// </param>
		/// <returns>
		/// Return number of pages to write.
		/// </returns>
		private int GetNumberOfPagesToWrite(int dataBlockStartIndex, int totalDataBlocks, int maxBlocksPerPage)
		{
			int numberOfPagesToWrite = 0;

			// The starting estimate is ceil(total / 31), and it is kept when the blocks fit inside
			// the first page.
			numberOfPagesToWrite = (int)Math.Ceiling((double)totalDataBlocks / maxBlocksPerPage);

			int firstPageWriteableBlocks = maxBlocksPerPage - (dataBlockStartIndex % maxBlocksPerPage);

			// C# % keeps the sign of the left operand. When the first page already holds every
			// block, this is zero or negative, and the estimate stands. Example: start 0 with 10
			// blocks gives (10 - 31) % 31 = -21, so 1 page.
			int remainingTotalBlocks = (totalDataBlocks - firstPageWriteableBlocks) % maxBlocksPerPage;

			int totalPagesAtStartIndex = dataBlockStartIndex / maxBlocksPerPage;
			
			int totalPagesAtEndIndex = (int)Math.Floor((double)(dataBlockStartIndex + totalDataBlocks) / maxBlocksPerPage);

			if (remainingTotalBlocks > 0)
			{
				// Otherwise the count is the number of 31-block pages the range touches. Example:
				// start 25 with 10 blocks gives floor(35/31) - 25/31 + 1 = 1 - 0 + 1 = 2 pages.
				numberOfPagesToWrite = totalPagesAtEndIndex - totalPagesAtStartIndex + 1;
			}

			return numberOfPagesToWrite;
		}

		#region Events

		/// <summary>
		/// To tell Event is changed
		/// </summary>
		/// <param name="sender">Sender's Object</param>
		/// <param name="e">Event Arguments</param>
		private void NfcInventoryService_InventoryProgress(object sender, BoolEventArgs e)
		{
			if (ECGDetectionUpdates != null)
			{
				ECGDetectionUpdates(this, e);
			}
		}
		#endregion

		#endregion

		#region Handling Exceptions

		/// <summary>
		/// Handles FEIG Driver Exceptions
		/// </summary>
		/// <param name="ex">Exception</param>
		private void HandleFEIGDriverExceptions(Exception ex)
		{
			// A port driver exception is reported as a disconnect. An FedmException is reported as
			// a tag response timeout. All other exceptions are only logged.
			if (ex is FePortDriverException)
			{
				LogBook.Add(LogType.FileAndConsole, ex);
				this.RaiseProgrammerDisconnected();
			}
			else if (ex is FedmException)
			{
				LogBook.Add(LogType.FileAndConsole, ex);
				this.RaiseECGResponseTimeout();
			}
			else
			{
				LogBook.Add(LogType.FileAndConsole, ex);
			}
		}
		#endregion

		#region Methods to Raise Events

		/// <summary>
		/// Raising connection Event.
		/// </summary>
		private void RaiseProgrammerDisconnected()
		{
			LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "NFC Unit Disconnected." + this.ToString());
			if (ProgrammerDisconnected != null)
			{
				ProgrammerDisconnected(this, null);
			}
		}

		/// <summary>
		/// Raising connection Event.
		/// </summary>
		private void RaiseProgrammerConnected()
		{
			LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "FEIG Unit Connected." + this.ToString());
			if (ProgrammerConnected != null)
			{
				ProgrammerConnected(this, null);
			}
		}

		/// <summary>
		/// Raising connection Event.
		/// </summary>
		private void RaiseProgrammerReconnected()
		{
			LogBook.Add(LogCategory.NFCData, LogType.FileAndConsole, "FEIG Unit Reconnected." + this.ToString());
			if (ProgrammerReconnected != null)
			{
				ProgrammerReconnected(this, null);
			}
		}

		/// <summary>
		/// Raising Event to indicate  status changed.
		/// </summary>
		private void RaiseStatusChange()
		{
			if (StatusChanged != null)
			{
				// StatusChanged is raised on a thread-pool task, so handlers run after GoOnline
				// returns and off the calling thread.
				Task.Factory.StartNew(() =>
				{
					StatusChanged(this, new EventArgs());
				});
			}
		}

		/// <summary>
		/// Raising Event to indicate ECG Response Timed out.
		/// </summary>
		private void RaiseECGResponseTimeout()
		{
			if (this.ECGResponseTimeout != null)
			{
				this.ECGResponseTimeout(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raising Event to indicate that short cut detected.
		/// </summary>
		private void RaiseShortCutDetected()
		{
			if (this.ShortCutDetected != null)
			{
				this.ShortCutDetected();
			}
		}

		/// <summary>
		/// Raising name updation
		/// </summary>
		private void RaiseNFCNameUpdateFailed()
		{
			if (this.UpdateNameStatus != null)
			{
				this.UpdateNameStatus(this, new BoolEventArgs(false));
			}
		}

		#endregion
	}
}
