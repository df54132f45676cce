/*
 * Wraps one bool value for passing through an event; the value can be changed after construction,
 * and ToString returns its text.
 */
using System;

namespace Syrovio.Tuner4TRONIC.Common.Helpers
{
    /// <summary>Simpler bool eventargs</summary>
    public class BoolEventArgs : EventArgs
    {
        /// <summary>ctor</summary>
        public BoolEventArgs(bool value)
        {
            this.Value = value;
        }

        /// <summary>value</summary>
        public bool Value { get; set; }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
}
