using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// To implement MR102 specific functionality
    /// </summary>
    public class FEIGUnitMR102 : FEIGUnit
    {
        #region Constructors

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitMR102(uint deviceID, int portNumber): base(deviceID, portNumber)
        {
        }

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitMR102(uint deviceID) : base(deviceID)
        {
        }
        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// BiT mapping for MR102 is 77 (0x4D)
        /// </summary>
        public override byte NFCReaderType
        {
            get { return Convert.ToByte(ApplicationConstants.FEIGReatderTypes.MR102); }
        }
        public override ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
        {
            get { return ApplicationConstants.ProgInterfaceType.MR102; }
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Fills the reader's data table before a read. The ST25, IFX and other branches differ
        /// only in the flag value and in where the start index is written. The order of the writes
        /// follows the base calls and is not checked here.
        /// </summary>
        protected override void PreSetFEIGUnitConfigurationForReading(NFCTagInfo nfcTagInfo, int mode, int currentPageDBStartIndex, int currentPageTotalBlocks)
        {
            // This overload writes the type as the literal 35, while the programming path writes
            // the MR102 interface enum.
            FEIGReader.SetData("03 10 08 00 01 00 00", (byte)35);
            FEIGReader.SetData("03 10 09 04 01 00 00", (long)currentPageTotalBlocks); // Total number of blocks to be read

            //Convert byte address to 32 bit address in case of ST25/IFX
            FEIGReader.SetData("03 10 08 01 01 00 00", (long)mode); // Read all blocks including UID
            // The comment requires this field to be 1 for every tag type.
            FEIGReader.SetData("03 10 08 01 01 00 03", (byte)0x01); // must be equal to 1             
            // ST25 is checked before IFX, so a tag flagged as both takes the ST25 path.
            if (nfcTagInfo.IsST25Type)
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", false);
                // The start index is written to a different address than in the IFX and default
                // branches.
                FEIGReader.SetData("03 10 09 03 01 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }
            else if (nfcTagInfo.IsIFXType)
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", false);
                FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }
            else
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", true);
                FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }

            // The serial number is written as given. Its length follows the 7-byte UID noted on
            // this line.
            FEIGReader.SetData("03 10 110 00 96 00 00", nfcTagInfo.SerialNumber); // 7-Byte UID of Transponders
            FEIGReader.SetData("03 10 09 01 01 00 00", (byte)0x00); // First DB start address
            FEIGReader.SetData("03 10 09 01 01 00 02", (byte)0x03); // Only 0x03 (IC Type of Transponders)            
            FEIGReader.SetData("03 10 09 05 01 00 00", (byte)0x04); // SpecialWriteFlags [ 1 ] Data Byte 0  DB specific;
        }

        /// <summary>
        /// Mirrors the read setup except for the type value and the width of the SpecialWriteFlags
        /// value. Keep the two methods matching when addressing changes.
        /// </summary>
        protected override void PreSetFEIGUnitConfigurationForProgramming(NFCTagInfo nfcTagInfo, int mode, int currentPageDBStartIndex, int currentPageTotalBlocks)
        {
            FEIGReader.SetData("03 10 08 00 01 00 00", (byte)ApplicationConstants.ProgInterfaceType.MR102);
            FEIGReader.SetData("03 10 09 04 01 00 00", (long)currentPageTotalBlocks); // Total number of blocks to be read

            //Convert byte address to 32 bit address in case of ST25/IFX
            FEIGReader.SetData("03 10 08 01 01 00 00", (long)mode);
            FEIGReader.SetData("03 10 08 01 01 00 03", (byte)0x01); // must be equal to 1             
            if (nfcTagInfo.IsST25Type)
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", false);
                FEIGReader.SetData("03 10 09 03 01 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }
            else if (nfcTagInfo.IsIFXType)
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", false);
                FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }
            else
            {
                FEIGReader.SetData("03 10 08 01 01 05 01", true);
                FEIGReader.SetData("03 10 09 02 02 00 00", (long)currentPageDBStartIndex); // Configble value for eg 3584dec = 0A00
            }            

            FEIGReader.SetData("03 10 110 00 96 00 00", nfcTagInfo.SerialNumber); // 7-Byte UID of Transponders
            FEIGReader.SetData("03 10 09 01 01 00 00", (byte)0x00); // First DB start address

            #region V7
            FEIGReader.SetData("03 10 09 01 01 00 02", (byte)0x03); // Only 0x03 (IC Type of Transponders)   
            // The same flag value 4 as on the read path, but written as a long here instead of a
            // byte.
            FEIGReader.SetData("03 10 09 05 01 00 00", (long)4); // SpecialWriteFlags [ 1 ] Data Byte 0  DB specific;
            #endregion
        }

        /// <summary>
        /// Sends nothing to the reader and always returns 0.
        /// </summary>
        protected override int SwitchBuzzerState(bool enable)
        {
            return 0;
        }
        #endregion
    }
}
