namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// ConstLumen module interface
    /// </summary>
    public interface IConstLumenInterface
    {
        /// <summary>
        /// Gets the adjustment level for CLM level 1
        /// </summary>
        string PropClmAdjustmentLevel1 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 2
        /// </summary>
        string PropClmAdjustmentLevel2 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 3
        /// </summary>
        string PropClmAdjustmentLevel3 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 4
        /// </summary>
        string PropClmAdjustmentLevel4 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 5
        /// </summary>
        string PropClmAdjustmentLevel5 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 6
        /// </summary>
        string PropClmAdjustmentLevel6 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 7
        /// </summary>
        string PropClmAdjustmentLevel7 { get; }

       /// <summary>
        /// Gets the adjustment level for CLM level 8
        /// </summary>
        string PropClmAdjustmentLevel8 { get; }

        /// <summary>
        /// Gets the ONOFF and Error_Code_Error_Persistent value
        /// </summary>
        string PropClmCmdBit7 { get; }

       /// <summary>
        /// Gets the CLM time level 1
        /// </summary>
        string PropClmTime1 { get; }

       /// <summary>
        /// Gets the CLM time level 2
        /// </summary>
        string PropClmTime2 { get; }

       /// <summary>
        /// Gets the CLM time level 3
        /// </summary>
        string PropClmTime3 { get; }

       /// <summary>
        /// Gets the CLM time level 4
        /// </summary>
        string PropClmTime4 { get; }

       /// <summary>
        /// Gets the CLM time level 5
        /// </summary>
        string PropClmTime5 { get; }

       /// <summary>
        /// Gets the CLM time level 6
        /// </summary>
        string PropClmTime6 { get; }

       /// <summary>
        /// Gets the CLM time level 7
        /// </summary>
        string PropClmTime7 { get; }

       /// <summary>
        /// Gets the CLM time level 8
        /// </summary>
        string PropClmTime8 { get; }

        /// <summary>
        /// Gets the lamp operating value
        /// </summary>
        string PropLampOperatingValue { get; }

    }
}
