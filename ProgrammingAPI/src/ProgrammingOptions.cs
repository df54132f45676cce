using System.Linq;
using Syrovio.Tuner4TRONIC.Common;

namespace ProgrammingAPI
{
    /// <summary>
    /// Class used to set the programming options to be used in the programming API
    /// </summary>
    public class ProgrammingOptions
    {
        /// <summary>
        /// Returns an instance of the ProgrammingOptions
        /// </summary>
        public static ProgrammingOptions Instance
        {
            get { 
                // Created on first access; every caller then shares this one instance and its
                // settings.
                if (instance == null)
                {
                    instance = new ProgrammingOptions();
                }
                return instance; 
            }
        }

        /// <summary>
        /// Gets or sets the flag that enables single programming
        /// </summary>
        public bool EnableSingle
        {
            get { return enableSingle; }
            set { enableSingle = value; }
        }

        /// <summary>
        /// Gets or sets the flag for forcing to use of fixed or default DALI addressing
        /// </summary>
        public int DaliAddressing
        {
            get { return daliAddressing; }
            set {
                // Values outside 0 to 4 are not rejected; they fall back to 0.
                if (value >= 0 && value <= 4)
                {
                    daliAddressing = value;
                }
                else
                {
                    daliAddressing = 0;
                } 
            }
        }

        /// <summary>
        /// Gets or sets the flag for enabling or disabling family programming
        /// </summary>
        public bool DisableFamilyProgramming
        {
            get { return disableFamilyProgramming; }
            set { disableFamilyProgramming = value; }
        }

        /// <summary>
        /// Gets or sets the unlock method
        /// </summary>
        public string Unlock
        {
            get { return unlock; }
            // The setter stores the normalized code, so reading the property back can return
            // different text than was assigned.
            set { unlock = GetUnlockCode(value); }
        }

        /// <summary>
        /// Gets or sets the programming mode for T4T-API
        /// </summary>
        public Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgrammingModes ProgrammingMode
        {
            get { return programmingMode; }
            set { programmingMode = value; }
        }

        /// <summary>
        /// Gets or sets the value for verifying the programming
        /// </summary>
        public bool VerifyProgramming
        {
            get { return verifyProgramming; }
            set { verifyProgramming = value; }
        }

        /// <summary>
        /// Gets the unlock code from the specified unlock code string
        /// </summary>
        /// <param name="unlockCode"></param>
        /// <returns></returns>
        private static dynamic GetUnlockCode(string unlockCode)
        {
            const string hexSpecifier = "0x";

            dynamic unlockCodeObject = null;

            // "FILE" in any letter case is kept exactly as given, so the caller's casing survives
            // and no hex parsing happens.
            if (string.Compare("FILE", unlockCode, System.StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                return unlockCode;
            }

            // Only a lowercase "0x" prefix starts hex parsing; any other text clears the unlock
            // code.
            if (unlockCode.StartsWith(hexSpecifier))
            {
                string fullHex = unlockCode;
                var unlockReplaced = unlockCode.Replace(hexSpecifier, string.Empty);
                // An odd-length hex body shorter than 8 digits gets one leading zero and loses its
                // prefix, so "0xABC" becomes "0ABC" and splits into whole bytes.
                if (unlockReplaced.Length < 8 && unlockReplaced.Length % 2 != 0)
                {
                    fullHex = unlockReplaced.PadLeft(unlockReplaced.Length + 1, '0');
                }

                byte[] unlockBytes = Binary.ConvertHexStringToBytes(fullHex, 4);
                // Input that decodes to a single byte gives an empty unlock code.
                if (!string.IsNullOrEmpty(unlockCode) && (unlockBytes.Count() == 1))
                {
                    unlockCodeObject = string.Empty;
                }
                else if(fullHex.Length >= 8)
                {
                    unlockCodeObject = fullHex.Substring(0, System.Math.Min(10, fullHex.Length)); //5 bytes
                }
                else if (unlockBytes.Count() >= 2 && unlockBytes.Count() < 4)
                {
                    // The first two bytes are swapped before being read as an unsigned short, so
                    // bytes 0x12, 0x34 are passed on as 0x34, 0x12.
                    unlockCodeObject = Syrovio.Tuner4TRONIC.Common.Binary.ConvertBytesToValue(unlockBytes.Take(2).ToArray().Reverse().ToArray(), 2, "xsd:unsignedShort");
                }
                else
                {
                    unlockCodeObject = string.Empty;
                }
            }
            else
            {
                unlockCodeObject = string.Empty;
            }

            // The dynamic result is either text or a converted number, and is always handed back
            // as a string.
            return unlockCodeObject.ToString();
        }

        /// <summary>
        /// private field to hold a programming options instance
        /// </summary>
        private static ProgrammingOptions instance;

        /// <summary>
        /// private field holding the property values
        /// </summary>
        private bool enableSingle = true;
        private int daliAddressing;
        private bool disableFamilyProgramming = true;

        /// <summary>
        /// private field that holds the type of unlock to be used on the programming
        /// </summary>
        private string unlock = string.Empty;
        /// <summary>
        /// Programming mode defaults to verify programming, while the separate verify flag starts
        /// false.
        /// </summary>
        private Syrovio.Tuner4TRONIC.Common.ApplicationConstants.ProgrammingModes programmingMode = ApplicationConstants.ProgrammingModes.VerifyProgramming;

        /// <summary>
        /// private field that holds the verify programming step flag
        /// </summary>
        private bool verifyProgramming;
    }
}
