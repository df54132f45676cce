namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// TouchDIM interface
    /// </summary>
    public interface ITouchDIM
    {
        /// <summary>
        /// Gets the fade time for CF2
        /// </summary>
        string CFFadeTime2
        {
            // The CF members cover indices 0 to 2, but only index 2 has a fade time.
            get;
        }

        /// <summary>
        /// Gets the hold time for CF0
        /// </summary>
        string CFHoldTime0
        {
            get;
        }

        /// <summary>
        /// Gets the hold time for CF1
        /// </summary>
        string CFHoldTime1
        {
            get;
        }

        /// <summary>
        /// Gets the hold time for CF2
        /// </summary>
        string CFHoldTime2
        {
            get;
        }

        /// <summary>
        /// Gets the level for CF0
        /// </summary>
        string CFLevel0
        {
            // The levels for CF0 to CF2 are strings, with no range enforced here.
            get;
        }

        /// <summary>
        /// Gets the level for CF1
        /// </summary>
        string CFLevel1
        {
            get;
        }

        /// <summary>
        /// Gets the level for CF2
        /// </summary>
        string CFLevel2
        {
            get;
        }

        /// <summary>
        /// Gets the TdConfigAutoDisPSEnabled
        /// </summary>
        string TdConfigAutoDisPSEnabled
        {
            // The enable flags are strings, so callers interpret the text.
            get;
        }

        /// <summary>
        /// Gets the TD configuration double push value
        /// </summary>
        string TdConfigDoublePush
        {
            // The push actions for short, double and long push are separate strings.
            get;
        }

        /// <summary>
        /// Gets the TdConfigHolidayEnabled
        /// </summary>
        string TdConfigHolidayEnabled
        {
            get;
        }

        /// <summary>
        /// Gets the TD configuration longpush value
        /// </summary>
        string TdConfigLongpush
        {
            get;
        }

        /// <summary>
        /// Gets the TdConfigLSEnabled
        /// </summary>
        string TdConfigLSEnabled
        {
            get;
        }

        /// <summary>
        /// Gets the TdConfigPSEnabled
        /// </summary>
        string TdConfigPSEnabled
        {
            get;
        }

        /// <summary>
        /// Gets the TD configuration shortpush value
        /// </summary>
        string TdConfigShortpush
        {
            get;
        }

        /// <summary>
        /// Gets the TdControlCFMode
        /// </summary>
        string TdControlCFMode
        {
            get;
        }

        /// <summary>
        /// Gets the TD control TD mode
        /// </summary>
        string TdControlTDMode
        {
            get;
        }

        /// <summary>
        /// Gets the min dali level
        /// </summary>
        string TdDaliMinLevel
        {
            // TouchDIM keeps its own minimum DALI level, separate from the value in IDaliSettings.
            get;
        }

        /// <summary>
        /// Gets the TD fade down time
        /// </summary>
        string TdFadeDownTime
        {
            get;
        }

        /// <summary>
        /// Gets the TD fade up time
        /// </summary>
        string TdFadeUpTime
        {
            get;
        }

        /// <summary>
        /// Gets the TD frequency
        /// </summary>
        string TdFrequency
        {
            // Frequency kept as a string; units are not given by the type.
            get;
        }

        /// <summary>
        /// Gets the TD LS regulation time Const
        /// </summary>
        string TdLSRegulationTimeConst
        {
            get;
        }

        /// <summary>
        /// Gets the TD PD ReEnable threshold
        /// </summary>
        string TdPDReEnableThreshold
        {
            get;
        }

        /// <summary>
        /// Gets the Power on level
        /// </summary>
        string TdPowerOnLevel
        {
            // Power-on level and switch-on level are separate values.
            get;
        }

        /// <summary>
        /// Gets the TD PS timeout
        /// </summary>
        string TdPSTimeout
        {
            get;
        }

        /// <summary>
        /// Gets the TD standby timeout
        /// </summary>
        string TdStandByTime
        {
            get;
        }

        /// <summary>
        /// Gets the switch on level
        /// </summary>
        string TDSwitchOnLevel
        {
            get;
        }

        /// <summary>
        /// Gets the TD control operative enabled
        /// </summary>
        string TdControlOperativeEnabled
        {
            get;
        }

        /// <summary>
        /// Gets the sub device name
        /// </summary>
        string SubDevicename
        {
            // The casing "SubDevicename" differs from the SubDeviceName used in other interfaces;
            // callers must use it as written.
            get;
        }

        /// <summary>
        /// Gets the value for TDCCTControlShortPush
        /// </summary>
        string TDCCTControlShortPush
        {
            // The CCT push actions parallel the TdConfig push values for short, double and long
            // push.
            get;
        }

        /// <summary>
        /// Gets the value for TDCCTControlDoublePush
        /// </summary>
        string TDCCTControlDoublePush
        {
            get;
        }

        /// <summary>
        /// Gets the value for TDCCTControlLongPush
        /// </summary>
        string TDCCTControlLongPush
        {
            get;
        }

        /// <summary>
        /// Gets the value for  TDCH2PowerOnLevel
        /// </summary>
        string TDCH2PowerOnLevel
        {
            // The CH2 levels parallel the TdPowerOnLevel and TDSwitchOnLevel values.
            get;
        }

        /// <summary>
        /// Gets the value for TDCH2SwitchOnLevel
        /// </summary>
        string TDCH2SwitchOnLevel
        {
            get;
        }

        /// <summary>
        /// Gets the value for TDPowerONColour
        /// </summary>
        string TDPowerONColour
        {
            // Colour values parallel the power-on and switch-on levels.
            get;
        }

        /// <summary>
        /// Gets the value for TDSwitchOnColour
        /// </summary>
        string TDSwitchOnColour
        {
            get;
        }
    }
}
