namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// One point of the constant lumen table: operating time and output level.
    /// </summary>
    /// <typeparam name="TTime">Type of the operating time.</typeparam>
    /// <typeparam name="TLevel">Type of the output level.</typeparam>
    public class OperatingTimeAndOutPutLevel<TTime, TLevel>
    {
        /// <summary>
        /// Initializes a new instance of the OperatingTimeAndOutPutLevel class.
        /// </summary>
        public OperatingTimeAndOutPutLevel(TTime operatingTime, TLevel outputLevel)
        {
            this.OperatingTime = operatingTime;
            this.OutputLevel = outputLevel;
        }

        /// <summary>
        /// Gets or sets the operating time.
        /// </summary>
        public TTime OperatingTime { get; set; }

        /// <summary>
        /// Gets or sets the output level.
        /// </summary>
        public TLevel OutputLevel { get; set; }
    }
}
