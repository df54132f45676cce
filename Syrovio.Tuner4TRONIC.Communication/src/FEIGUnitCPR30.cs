using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Threading;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// To implement CPR30 specific functionality
    /// </summary>
    public class FEIGUnitCPR30 : FEIGUnit
    {
        #region Constructors

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitCPR30(uint deviceID, int portNumber)
            : base(deviceID, portNumber)
        {
        }

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitCPR30(uint deviceID)
            : base(deviceID)
        {
        }
        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// BiT mapping for CPR30 is 86 (0x56)
        /// </summary>
        public override byte NFCReaderType
        {
            // The value comes from the shared reader-type constant, so the factory's comparison
            // against the same constant sends a CPR30 type byte to this class.
            get { return Convert.ToByte(ApplicationConstants.FEIGReatderTypes.CPR30); }
        }

        public override ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
        {
            get { return ApplicationConstants.ProgInterfaceType.CPR30; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Resets the reader, forces operating mode 0, zeroes the persistence reset time where
        /// supported, sets one ISO 15693 timeslot, then sets a flag in the test scan delay block on
        /// firmware 1.07 or later. Error codes are overwritten at each step and never returned, and
        /// any exception is swallowed.
        /// </summary>
        protected override void SetFEIGReaderSpecificConfiguration()
        {
            try
            {
                // Only the last assignment of this value decides a branch; each earlier result is
                // overwritten by the next call.
                int feigError = 0;
                uint outputValue = 0;

                #region Current Implementation

                //--Reset the complete configuration of the reader.
                feigError = FEIGReader.ResetCompleteConfiguration();
                #region Tests
                /*
                 Added since CPR30 works very slow here and might result into 
                 wrong error code
                 */
                Thread.Sleep(300);
                #endregion
                //--Read Configuration from reader.
                feigError = FEIGReader.ReadCompleteConfiguration();
                //--Read configuration of Operating Mode
                feigError = FEIGReader.GetConfigPara("OperatingMode.Mode", out outputValue);
                //--Set to 0 for Online/Normal operating mode
                feigError = FEIGReader.SetConfigPara("OperatingMode.Mode", 0x00000000u);
                //--Apply the new configuration.
                feigError = FEIGReader.ApplyConfiguration();

                // Starts as a non-zero value so the persistence block below is skipped if
                // TestConfigPara throws and never assigns a result.
                feigError = -150;

                #region PersistanceResetTime
                /*
                 Changing the configuration parameter "Transponder.PersistenceReset.Antenna.1.PersistenceResetTime"
                 to 0ms
                 */
                //--Test if persistance reset time is supported
                try
                {
                    // Only a zero result from this test enables the get, set and apply of the
                    // persistence reset time.
                    feigError = FEIGReader.TestConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime");
                }
                catch (System.Exception)
                {
                    //--We need to ignore the exception here
                }
                //--PersistenceResetTimeout is supported
                if (feigError == 0x00000000)
                {
                    //--Read configuration of timeout
                    uint pstTimeOut = 0;
                    feigError = FEIGReader.GetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", out pstTimeOut);
                    //--Set to 0 for reset completely
                    feigError = FEIGReader.SetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", 0x00000000u);
                    //--Apply the new configuration
                    feigError = FEIGReader.ApplyConfiguration();
                }
                #endregion

                #region TimeSlot Config
                /*
                 CPR30 somehow does not get the different uids on ISO15693 => clear transponders
                 complained out in internal meetings. Above issue/test seems to be because of
                 MIFARE slots configuration. As the timeslots will impact the scanning speed but
                 still this config seems to be sippering a lot with transponders like TAG-X ICODE
                 and some stamps. "Anti Collision" to be configured on CPR30 specific to ISO15693.
                 Since for current implementation the flow is via "LoadReaderSettings()", we will
                 need the specific TimeSlot configuration here
                */
                uint timeSlotCount;
                // The value read here is overwritten by the read after the set, and neither is
                // used afterwards.
                feigError = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeSlotCount);
                // One timeslot is written as a byte. The apply below is what commits it to the
                // reader.
                feigError = FEIGReader.SetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", Convert.ToByte(1));
                feigError = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeSlotCount);
                //--Apply the new configuration.
                feigError = FEIGReader.ApplyConfiguration();
                #endregion

                #region TestScanDelay
                //--Handling for Test Scan Delay Firmware Support
                byte majorFirmwareVersion = 0x00;
                byte minorFirmwareVersion = 0x00;

                // The firmware bytes stay 0x00 unless a reader info object comes back, which keeps
                // the scan delay block skipped.
                LORNEBEX.FedmIscReaderInfo readerInfo = FEIGReader.ReadReaderInfo();
                if (readerInfo is LORNEBEX.FedmIscReaderInfo)
                {
                    majorFirmwareVersion = readerInfo.RfcSwVer[0];
                    minorFirmwareVersion = readerInfo.RfcSwVer[1];
                }

                // Passes for 1.07 and above, for example 1.07, 1.12 and 2.00, but not 1.06 or
                // 0.xx.
                if ((majorFirmwareVersion == 0x01 && minorFirmwareVersion >= 0x07) || majorFirmwareVersion >= 0x02)
                {
                    //--Execute Test Scan Dealy Code Here for 1.07 and above
                    string receivedString;
                    // Reads configuration block 04 as a hex string. Only a zero result lets the
                    // write-back below run.
                    feigError = FEIGReader.SendProtocol(0x80, "04", out receivedString);

                    #region Actual Code
                    //--Test Scan Delay supported
                    if (feigError == 0x00000000)
                    {
                        // The hex reply must hold at least five bytes, because index 4 is read and
                        // written. A shorter reply throws and ends up in the outer catch.
                        byte[] sendCfgArray = FEDM.Core.Utility.HexConvert.HexStringToByteArray(receivedString);

                        // Only bit 1 (0x02) of byte 4 is changed; all other bits of the block are
                        // sent back as read. For example, 0x10 becomes 0x12.
                        byte flags = sendCfgArray[4];

                        //--Switch OFF Test Scan Dealy
                        flags |= 0x02;

                        sendCfgArray[4] = flags;

                        //--Send the configuration back to the reader
                        feigError = FEIGReader.SendProtocol(0x81, "04" + FEDM.Core.Utility.HexConvert.ByteArrayToHexString(sendCfgArray), out receivedString);
                    }
                    #endregion
                }
                #endregion

                #endregion
            }
            catch (Exception)
            {
                //--We need to ignore any error here to go for othert handling
            }
        }

        /// <summary>
        /// No configuration is sent; this always reports 0 whatever enable is.
        /// </summary>
        protected override int SwitchBuzzerState(bool enable)
        {
            #region Present implementation
            //--The reader behaves already like required
            #endregion

            return 0;
        }

        #endregion
    }
}
