using System;
using LORNEBEX;
using FEDM.Core;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.Communication.Communication.NFC;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// To implement PRH101 specific functionality
    /// </summary>
    public class FEIGUnitPRH101 : FEIGUnit
    {
        #region Constructors

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitPRH101(uint deviceID, int portNumber) : base(deviceID, portNumber)
        {
        }

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitPRH101(uint deviceID) : base(deviceID)
        {
        }
        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// BiT mapping for PRH101 is 61 (0X3D)
        /// </summary>
        public override byte NFCReaderType
        {
            get { return Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101); }
        }

        public override ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
        {
            get { return ApplicationConstants.ProgInterfaceType.PRH101; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Same sequence as CPR30, with fixed waits between steps and a final buzzer ActiveState
        /// write. LR1002 inherits this sequence, so changes here apply to it too.
        /// </summary>
        protected override void SetFEIGReaderSpecificConfiguration()
        {
            try
            {
                int feigError = 0;
                uint outputValue = 0;

                //--Reset the complete configuration of the reader.
                feigError = FEIGReader.ResetCompleteConfiguration();
                #region TEST
                //V?? PRH101 RESET
                System.Threading.Thread.Sleep(3000); 
                #endregion
                //--Read Configuration from reader.
                feigError = FEIGReader.ReadCompleteConfiguration();
                #region TEST
                //V?? PRH101 RESET
                System.Threading.Thread.Sleep(300);
                #endregion
                //--Read configuration of Operating Mode
                feigError = FEIGReader.GetConfigPara("OperatingMode.Mode", out outputValue);
                //--Set to 0 for Online/Normal operating mode
                feigError = FEIGReader.SetConfigPara("OperatingMode.Mode", 0x00000000u);
                //--Apply the new configuration.
                feigError = FEIGReader.ApplyConfiguration();
                #region TEST
                //V?? PRH101 RESET
                System.Threading.Thread.Sleep(300);
                #endregion
                //By default make it a failure
                feigError = -150;

                #region PersistanceResetTime
                /*
                 Changing the configuration parameter "Transponder.PersistenceReset.Antenna.1.PersistenceResetTime"
                 to 0ms
                 */
                //--Test if persistance reset time is supported
                try 
                {
                    // An exception here leaves the value at -150, which skips the persistence
                    // block.
                    feigError = FEIGReader.TestConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime");
                }
                catch (System.Exception)
                {
                    //--We need to ignore the exception here
                }
                //--PersistenceResetTimeout is supported
                if (feigError == 0x00000000)
                {
                    #region TEST
                    //V?? PRH101 RESET
                    System.Threading.Thread.Sleep(300);
                    #endregion
                    //--Read configuration of timeout
                    uint pstTimeOut = 0;
                    feigError = FEIGReader.GetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", out pstTimeOut);
                    //--Set to 0 for reset completely
                    feigError = FEIGReader.SetConfigPara("Transponder.PersistenceReset.Antenna.No1.PersistenceResetTime", 0x00000000u);
                    //--Apply the new configuration
                    feigError = FEIGReader.ApplyConfiguration();
                }
                #endregion

                #region TimeOut

                #region TestScanDelay

                // Has its own catch, so a failure with the timeslots still lets the buzzer step
                // below run.
                try
                {
                    uint timeSlotCount;

                    #region TEST
                    //V?? PRH101 RESET
                    System.Threading.Thread.Sleep(300);
                    #endregion
                    feigError = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeSlotCount);
                    feigError = FEIGReader.SetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", Convert.ToByte(1));
                    feigError = FEIGReader.GetConfigPara("Transponder.HF.ISO_15693.Anticollision.NoOfTimeslots", out timeSlotCount);
                    //--Apply the new configuration.
                    feigError = FEIGReader.ApplyConfiguration();
                }
                catch (Exception)
                {
                    //--As we helped the PRH101 for its infamous problem we dont care for exceptions
                }

                #endregion

                #endregion

                // Checks the connection again before the buzzer write, because the earlier steps
                // catch and do not stop on failure.
                if (FEIGReader != null && FEIGReader.Connected)
                {
                    #region V15 test
                    // Compares against the overridden type, so this extra delay runs only for a
                    // real PRH101 unit and not for LR1002.
                    if (NFCReaderType == Convert.ToByte(ApplicationConstants.FEIGReatderTypes.PRH101))
                    {
                        System.Threading.Thread.Sleep(300);
                    }
                    #endregion

                    byte storedValue = 0;
                    // The stored value is read but not used. ActiveState is set to 2 whatever it
                    // held.
                    feigError = FEIGReader.GetConfigPara("DigitalIO.Signaler.Buzzer.ActiveState", out storedValue);
                    int iValue = 2;
                    feigError = FEIGReader.SetConfigPara("DigitalIO.Signaler.Buzzer.ActiveState", (long)iValue);
                    feigError = FEIGReader.ApplyConfiguration();
                }
            }
            catch (Exception exceptionObj)
            {
                NFCLog.Add(exceptionObj.Message);
            }             
        }

        /// <summary>
        /// to switch off the buzzer based on bool param
        /// </summary>
        /// <param name="enable"></param>
        protected override int SwitchBuzzerState(bool enable)
        {
            // Returns the result of ApplyConfiguration. It is 0 when the reader is not connected,
            // and after an exception it holds the last result assigned before the throw.
            int iReturnValue = 0;

            try
            {
                if (FEIGReader != null && FEIGReader.Connected)
                {
                    byte storedValue = 0;
                    iReturnValue = FEIGReader.GetConfigPara("DigitalIO.Signaler.Buzzer.IdleState", out storedValue);

                    // true maps to 1 and false maps to 2 for the idle state.
                    int iUserValue = enable == true ? 1 : 2;

                    iReturnValue = FEIGReader.SetConfigPara("DigitalIO.Signaler.Buzzer.IdleState", (long)iUserValue);
                    iReturnValue = FEIGReader.ApplyConfiguration();
                }
            }
            catch (Exception)
            {
                //--We need to ignore the exception here
            }

            return iReturnValue;
        }
        #endregion
    }
}
