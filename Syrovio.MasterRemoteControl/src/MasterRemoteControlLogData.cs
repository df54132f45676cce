/*
 * Holds one immutable log record from the remote-control communication. The constructor stores a
 * time, an I/O result, a message, a byte buffer and a length, and the ILogData members hand them
 * back unchanged. Dispose does nothing, as the record holds no resources.
 */
namespace Syrovio.MasterRemoteControl {
    using System;
    using Syrovio.Port;
    using Syrovio.Tools.Logging;

    public sealed class MasterRemoteControlLogData : ILogData, IDisposable {
        private readonly IOResult result;
        private readonly byte[] data;
        /// <summary>
        /// This length is supplied separately from the array, so it can state fewer valid bytes
        /// than the buffer holds.
        /// </summary>
        private readonly int dataLength;
        /// <summary>
        /// Both initializers are overwritten by the constructor's arguments.
        /// </summary>
        private readonly DateTime time = DateTime.Now;
        private readonly string txt = string.Empty;

        public MasterRemoteControlLogData(DateTime logTime, IOResult logResult, string logTxt, byte[] logData, int logDataLength) {
            time = logTime;
            result = logResult;
            txt = logTxt;
            // The caller's array is kept by reference, and Data() returns that same array, so
            // later writes to it show up in this record.
            data = logData;
            dataLength = logDataLength;
        }

        #region ILogData Members

        /// <summary>
        /// Property der Kommunikationsergebnis
        /// </summary>
        public IOResult Result { get { return result; } }

        /// <summary>
        /// Ereignis Timestamp
        /// </summary>
        public DateTime Time { get { return time; } }

        /// <summary>
        /// Nachricht
        /// </summary>
        public string Txt { get { return txt; } }

        /// <summary>
        /// Anzahl der Datensätze in "data".
        /// </summary>
        public int DataLength { get { return dataLength; } }

        /// <summary>
        /// Puffer mit den Kommunikationsdaten
        /// </summary>
        public byte[] Data() {
            return (data);
        }

        #endregion

        #region IDisposable Members

        public void Dispose() {
        }

        #endregion
    }
}
