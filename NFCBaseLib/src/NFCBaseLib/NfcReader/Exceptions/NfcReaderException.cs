/*
 * Exception for reader errors with the four usual constructors, each passing its arguments
 * straight to Exception. The protected one rebuilds an instance during serialization, matching the
 * Serializable attribute.
 */
using System;

namespace NFCBaseLib.NfcReader.Exceptions
{
    [Serializable]
    public class NfcReaderException : Exception
    {
        public NfcReaderException()
        { }
        public NfcReaderException(string message)
            : base(message)
        { }
        public NfcReaderException(string message, Exception inner)
            : base(message, inner)
        { }
        protected NfcReaderException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
