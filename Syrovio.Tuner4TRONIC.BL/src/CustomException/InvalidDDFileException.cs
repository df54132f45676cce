using System;

namespace Syrovio.Tuner4TRONIC.Common.CustomException
{
    /// <summary>
    /// Thrown when a device description of a luminaire file fails validation; the message tells
    /// which check failed.
    /// </summary>
    public class InvalidDDFileException : Exception
    {
        public InvalidDDFileException(string exceptionMessage)
            : base(exceptionMessage)
        {
            this.ExceptionMessage = exceptionMessage;
        }

        public string ExceptionMessage { get; private set; }
    }

    /// <summary>
    /// Thrown when a copy of features would copy an LED module that is not imported.
    /// </summary>
    public class UnsupportedTWCopyException : Exception
    {
        public UnsupportedTWCopyException(string message)
            : base(message)
        {
        }
    }
}
