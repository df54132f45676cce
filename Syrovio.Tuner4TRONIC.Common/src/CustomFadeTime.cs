using System;

namespace Syrovio.Tuner4TRONIC.Common
{
    /// <summary>
    /// Pairs a fade time value with its list index and unit. Binary serialization only works if all
    /// three type arguments are serializable too.
    /// </summary>
    [Serializable]
    public class CustomFadeTime<TValue,TIndex,TUnit>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CustomFadeTime()
        { }

        /// <summary>
        /// Over Loaded Constructor
        /// </summary>
        public CustomFadeTime(TValue value, TIndex index, TUnit unit)
        {
            // Only assigns values; it does not check that Index matches Value's position in any
            // list.
            this.Value = value;
            this.Index = index;
            this.Unit = unit;
        }

        /// <summary>
        /// Gets or sets the Index of fade time
        /// </summary>
        public TIndex Index
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Unit of fade time 
        /// </summary>
        public TUnit Unit
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Value of fade time
        /// </summary>
        public TValue Value
        {
            get;
            set;
        }
    }
}
