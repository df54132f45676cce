namespace Syrovio.Tuner4TRONIC.Communication
{   
    /// <summary>
    /// Feig status information.
    /// </summary>
    public static class FEIGStatusInfo
    {
        /// <summary>
        /// FEIG NFC transponder enumeration type
        /// Created to differentiate between OK and RF FEIG Exceptions.
        /// </summary>
        public enum FEIGStatus
        {
            /// <summary>
            /// OK
            /// </summary>
            None = 0,

            /// <summary>
            /// OK
            /// </summary>
            OK = 0,

            /// <summary>
            /// No transponder
            /// </summary>
            NoTransponder = 1,

            /// <summary>
            /// Data false
            /// </summary>
            DataFalse = 2,

            /// <summary>
            /// Write error
            /// </summary>
            WriteError = 3,

            /// <summary>
            /// Address error
            /// </summary>
            AddressError = 4,

            /// <summary>
            /// Wrong transponder for LuxMaster 063
            /// </summary>
            WrongTransponderType = 5,

            /// <summary>
            /// iso15693 error for LuxMaster 063 Gen1
            /// </summary>
            Iso15693Error = 149
        }

        /// <summary>
        /// Gets the status information
        /// </summary>
        /// <param name="statusByte">Status byte</param>
        /// <returns>Status info</returns>
        public static string GetStatusInfo(FEIGStatus statusByte)
        {
            string message = string.Empty;

            try
            {
                // Values without a case, such as Iso15693Error, give an empty string.
                switch (statusByte)
                {
                    case FEIGStatus.None:
                        //// None is equa to TAG_DETECTED and OK
                        message = "OK";
                        break;
                    case FEIGStatus.NoTransponder:
                        message = "No Transponder is located within the detection range of the Reader.";
                        break;
                    case FEIGStatus.DataFalse:
                    {
                        //// Problem with RF Communication. Try again later - may be due to another user programming the ECG.
                        message = "DataFalse";
                    }

                        break;
                    case FEIGStatus.AddressError:
                    {
                        //// 'NFC tag in use' and 'Problem comunicating with Wi-Fi reader. Check Wi-Fi Reader incorrectly connected' is because of the Address error thrown from FEIG name table collision
                        //// 'NFC tag in use' is trying not to freeze the Tuner when being NFC tag is in use
                        message = "AddressError";
                    }

                        break;
                    case FEIGStatus.WriteError:
                        message = "WriteError";
                        break;
                    case FEIGStatus.WrongTransponderType:
                        message = "Wrong Transponder Type";
                        break;
                }
            }
            catch (System.Exception)
            {
            }

            return message;
        }
    }
}
