namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// A constant lumen table point with its index in the table.
    /// </summary>
    /// <typeparam name="TIndex">Type of the index.</typeparam>
    /// <typeparam name="TValue">Type of the table point.</typeparam>
    public class CLOperatingTimeAndOutputLevelValuesWithIndex<TIndex, TValue>
    {
        /// <summary>
        /// Initializes a new instance of the CLOperatingTimeAndOutputLevelValuesWithIndex class.
        /// </summary>
        public CLOperatingTimeAndOutputLevelValuesWithIndex()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CLOperatingTimeAndOutputLevelValuesWithIndex class.
        /// </summary>
        public CLOperatingTimeAndOutputLevelValuesWithIndex(TIndex index, TValue operatingTimeOutputLevel)
        {
            this.Index = index;
            this.OperatingTimeOutputLevel = operatingTimeOutputLevel;
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public TIndex Index { get; set; }

        /// <summary>
        /// Gets or sets the operating time and output level.
        /// </summary>
        public TValue OperatingTimeOutputLevel { get; set; }
    }
}
