namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Sun rise and down value object
    /// </summary>
    public class SunDawn
    {
        /// <summary>
        /// Indicates sun down value
        /// </summary>
        private double msunDown;

        /// <summary>
        /// Indicates sun rise value
        /// </summary>
        private double msunRise;

        /// <summary>
        /// Gets or sets sun rise
        /// </summary>
        public double Rise
        {
            // Hours after local midnight as a decimal, as CalcSunrise fills it: 6.5 means 06:30.
            // NaN when no time was found.
            get
            {
                return this.msunRise;
            }

            set
            {
                this.msunRise = value;
            }
        }

        /// <summary>
        /// Gets or sets sun down
        /// </summary>
        public double Set
        {
            // Same unit as Rise, and may also be NaN.
            get
            {
                return this.msunDown;
            }

            set
            {
                this.msunDown = value;
            }
        }
    }
}
