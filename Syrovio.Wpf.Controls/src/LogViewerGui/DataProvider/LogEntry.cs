namespace Syrovio.Wpf.Controls.LogViewerGui.DataProvider
{
    using System;

    /// <summary>
    /// The Log Entry class wraps the type of the entry
    /// and helps by its conversion.
    /// </summary>
    public class LogEntry : ILogEntry
    {
        #region Members
        /// <summary>
        /// Member logEntryValue
        /// </summary>
        private object logEntryValue;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets ColumnName
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets LogEntryType
        /// </summary>
        public Type LogEntryType { get; set; }

        /// <summary>
        /// Gets or sets EntryValue
        /// </summary>
        public object EntryValue 
        { 
            // Each known type is cast directly, so a stored value of another runtime type throws
            // InvalidCastException; a boxed int is not unboxed as double.
            get 
            {
                // Check for which type we got a Log Entry and use that type to convert.
                if (LogEntryType == typeof(string))
                {
                    return this.GetStringValue();   
                }
                else if (LogEntryType == typeof(int))
                {
                    // A null stored value throws NullReferenceException when unboxed here and in
                    // the double branch, while the string and byte[] casts return null.
                    return this.GetIntValue();       
                }
                else if (LogEntryType == typeof(double))
                {
                    return this.GetDoubleValue();   
                }
                else if (LogEntryType == typeof(byte[]))
                {
                    return this.GetByteArrayValue();
                }
                
                // Use the raw value converted by the default automatic conversion 
                return this.logEntryValue;
            }

            set 
            {
                this.logEntryValue = value;
            } 
        }
        #endregion

        /// <summary>
        /// Converts the value into string format
        /// </summary>
        /// <returns>self print</returns>
        public string GetStringValue()
        {
            return (string)this.logEntryValue;
        }

        /// <summary>
        /// Converts the value into integer format
        /// </summary>
        /// <returns>self print</returns>
        public int GetIntValue()
        {
            return (int)this.logEntryValue;
        }

        /// <summary>
        /// Converts the value into binary format
        /// </summary>
        /// <returns>self print</returns>
        public byte[] GetByteArrayValue()
        {
            return (byte[])this.logEntryValue;
        }

        /// <summary>
        /// Converts the value into double format
        /// </summary>
        /// <returns>self print</returns>
        public double GetDoubleValue()
        {
            return (double)this.logEntryValue;
        }        
    }
}
