using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// To implement LR1002 specific functionality
    /// </summary>
    /// 
    public class FEIGUnitLR1002 : FEIGUnitPRH101
    {
        #region Constructors

        /// <summary>
        /// Constructor with Device ID as argument
        /// </summary>
        /// <param name="deviceID">Unique Device ID</param>
        public FEIGUnitLR1002(uint deviceID) : base(deviceID)
        {
        }

        /// <summary>
        /// Derives from the PRH101 unit, so it takes on its reset sequence, buzzer handling and
        /// delays, and overrides only the identifiers.
        /// </summary>
        public FEIGUnitLR1002(uint deviceID, int portNumber) : base(deviceID, portNumber)
        {
        }

        #endregion

        #region Public Methods & Properties

        /// <summary>
        /// BiT mapping for LR1002 is 45 (0X2D)
        /// </summary>
        public override byte NFCReaderType
        {
            // This overrides the PRH101 value, so the PRH101-only delay in the inherited
            // configuration is skipped for LR1002.
            get { return Convert.ToByte(ApplicationConstants.FEIGReatderTypes.LR1002); }
        }

        public override ApplicationConstants.ProgInterfaceType InterfaceTypeForImage
        {
            get { return ApplicationConstants.ProgInterfaceType.LR1002; }
        }
        #endregion
    }
}
