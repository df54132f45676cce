namespace Syrovio.Tuner4TRONIC.DataModel.MPC
{
    /// <summary>
    /// Interface that defines DIM4 parameters to be used in MPC.
    /// </summary>
    public interface IFourDIMInterface
    {
        /// <summary>
        /// DIM4 mode.
        /// </summary>
        /// <value>AstroDIM or fixed dim level</value>
        string PropAstroDim4Mode { get; }

        /// <summary>
        /// Fade time between different dimming levels
        /// </summary>
        /// <value>0.1 s - step 0.1 s</value>
        string PropAstroDimFadeTime { get; }

        /// <summary>
        /// 50% Switch off fade time
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimSwitchOffFadeTime { get; }

        /// <summary>
        /// 50% Switch on fade time
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimSwitchOnFadeTime { get; }

        /// <summary>
        /// Level Phase 0
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimLevel1 { get; }

        /// <summary>
        /// Level Phase 1
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimLevel2 { get; }

        /// <summary>
        /// Level Phase 2
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimLevel3 { get; }

        /// <summary>
        /// Level Phase 3
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDimLevel4 { get; }

        /// <summary>
        /// Fixed dim level
        /// </summary>
        /// <value>number 1..100</value>
        string PropAstroDim4NominalLevel { get; }

        /// <summary>
        /// Duration Phase 0
        /// </summary>
        /// <value>xxh yymin Duration in hours and minutes</value>
        string PropAstroDimDuration1 { get; }

        /// <summary>
        /// Duration Phase 1
        /// </summary>
        /// <value>xxh yymin Duration in hours and minutes</value>
        string PropAstroDimDuration2 { get; }

        /// <summary>
        /// Duration Phase 2
        /// </summary>
        /// <value>xxh yymin Duration in hours and minutes</value>
        string PropAstroDimDuration3 { get; }

        /// <summary>
        /// Calculated time
        /// </summary>
        /// <value>xxh yymin Duration in hours and minutes</value>
        string PropAstroDim4DimStartTime { get; }

        /// <summary>
        /// Latitude of location
        /// </summary>
        /// <value>InputString range [-90.0°,+90.0°] or reference to input port</value>
        string PropAstro4DimLatitude { get; }

        /// <summary>
        /// Longitude of location
        /// </summary>
        /// <value>InputString range [-180.0°,+180.0°] or reference to input port</value>
        string PropAstro4DimLongitude { get; }

        /// <summary>
        /// UTС time shift
        /// </summary>
        /// <value>-xxh UTC time shift (number -12...64)</value>
        string PropAstroDim4UTCTimeShift { get; }
    }
}
