using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;

namespace ProgrammingAPI
{
    /// <summary>
    /// Contains all the controls gear information
    /// </summary>
    public struct ECGInfo
    {
        /// <summary>
        /// control gear GTIN
        /// </summary>
        public ulong GTIN { get; set; }

        /// <summary>
        /// control gear serial number
        /// </summary>
        public ulong SerialNumber { get; set; }

        /// <summary>
        /// control gear modelID
        /// </summary>
        public int ModelID { get; set; }

        /// <summary>
        /// control gear short address
        /// </summary>
        public byte ShortAddress { get; set; }
    }

    /// <summary>
    /// Contains the luminaire configure information including GTIN,
    /// modelid and basic code.
    /// </summary>
    public struct LuminaireConfigurationInfo
    {
        /// <summary>
        /// Get or sets the value to indicate GTIN
        /// </summary>
        public String GTIN { get; set; }

        /// <summary>
        /// Get or sets the value to indicate model ID
        /// </summary>
        public String ModelID { get; set; }

        /// <summary>
        /// Get or sets the value to indicate basic code
        /// </summary>
        public String BasicCode { get; set; }

        /// <summary>
        /// Get or sets the value to indicate NAED code
        /// </summary>
        public String NAEDCode { get; set; }

        /// <summary>
        /// Get or sets the value to indicate multiplicity
        /// </summary>
        public int Multiplicity { get; set; }
    }

    /// <summary>
    /// Event shall be raised when ever programming status value has changed.
    /// </summary>
    public class ProgrammingStatusEventArgs : EventArgs
    {
        #region Public Properties
        /// <summary>
        /// Gets the return status for Programming
        /// </summary>
        private readonly ApplicationConstants.ReturnCode returnCode;

        /// <summary>
        /// Gets the return value.
        /// </summary>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            // The backing field is readonly and set only in the constructor, so the code here
            // never changes this code once the event is raised.
            get
            {
                return returnCode;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the class <see cref="ProgrammingStatusEventArgs"/>.
        /// </summary>
        /// <param name="returnCode">status value.</param>
        public ProgrammingStatusEventArgs(ApplicationConstants.ReturnCode returnCode)
        {
            // The argument is stored exactly as given; the type adds no validation and no default.
            this.returnCode = returnCode;
        }
        #endregion
    }
    /// <summary>
    /// Event shall be raised when ever GetParameter success event fires..
    /// </summary>
    public class ParameterStatusEventArgs : EventArgs
    {
        #region Private Member Variables
        /// <summary>
        /// Store the Parameter value.
        /// </summary>
        private readonly string value;

        /// <summary>
        /// Store the retrun code
        /// </summary>
        private readonly ApplicationConstants.ReturnCode returnCode = ApplicationConstants.ReturnCode.SUCCESS;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the return value.
        /// </summary>
        /// <value>The value.</value>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            get
            {
                return returnCode;
            }
        }

        /// <summary>
        /// Gets the data (response) received in FRAME 2 reply.
        /// </summary>
        public string Value
        {
            get
            {
                return value;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the class <see cref="ParameterStatusEventArgs"/>.
        /// </summary>
        /// <param name="returnCode">return code of the Get Parameter operation.</param>
        /// <param name="value">parameter value.</param>
        public ParameterStatusEventArgs(ApplicationConstants.ReturnCode returnCode, string value)
        {
            // This assignment always overwrites the SUCCESS initializer on the field, so that
            // default is never seen from outside.
            this.returnCode = returnCode;
            // A null or empty value is kept as given, so handlers should check ReturnCode before
            // they trust Value.
            this.value = value;
        }
        #endregion
    }
    /// <summary>
    /// Contains all the progress values (%) for an operation in the range of 1 to {100}
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the value for Progress.
        /// </summary>
        public Int32 Value { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// initializes a new instance of the class <see cref="ValueEventArgs"/>.
        /// </summary>
        /// <param name="value">value.</param>
        public ValueEventArgs(Int32 value)
        {
            // Nothing enforces the 1 to 100 range from the class summary; any Int32, including
            // zero or negative numbers, is accepted.
            Value = value;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Object"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Object"/>.</returns>
        public override String ToString()
        {
            // The text is the plain integer with no percent sign, so 42 becomes "42".
            return Value.ToString();
        }
        #endregion
    }
    /// <summary>
    /// Event shall be raised when ever all control gear are connected for the same
    /// GTIN being identified.
    /// </summary>
    public class DeviceInfoReceivedEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the list of control gears.
        /// </summary>
        public List<ECGInfo> Value { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// initializes a new instance of the class <see cref="DeviceInfoReceivedEventArgs"/>.
        /// </summary>
        /// <param name="ecgs">devices to check.</param>
        public DeviceInfoReceivedEventArgs(List<ECGInfo> ecgs)
        {
            // The list is stored by reference and not copied, so later changes by the caller show
            // up in handlers. A null list is accepted.
            Value = ecgs;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents the current <see cref="Object"/>.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="Object"/>.</returns>
        public override String ToString()
        {
            // List<T>.ToString returns the type name, not the gear entries. It throws
            // NullReferenceException when Value is null.
            return Value.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Event shall be raised when ever programming interface changed it's state.
    /// </summary>
    public class PIChangeTypeEventArgs : EventArgs
    {
        #region Public Properties

        /// <summary>
        /// Gets the value to indicate the programming interface type.
        /// </summary>
        public ApplicationConstants.PIChangeType PIStatus { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// initializes a new instance of the class <see cref="PIChangeTypeEventArgs"/>.
        /// </summary>
        /// <param name="pistatus">
        /// programming interface type.
        /// </param>
        public PIChangeTypeEventArgs(ApplicationConstants.PIChangeType pistatus)
        {
            // The setter is public, so a handler can overwrite PIStatus after the event is raised.
            PIStatus = pistatus;
        }
        #endregion
    }

    /// <summary>
    /// Event shall be raised when ever programming interface info received..
    /// </summary>
    public class PITypeInfoEventArgs : EventArgs

    {
        /// <summary>
        /// Store the programmming interface info
        /// </summary>
        private List<PITypeInfo> piInfo = new List<PITypeInfo>();
        /// <summary>
        /// The constructor takes the list and the return code together, so every instance carries
        /// both.
        /// </summary>
        public PITypeInfoEventArgs(List<PITypeInfo> piInfo, ApplicationConstants.ReturnCode returnCode)
        {
            // This replaces the empty list from the field initializer. Passing null makes
            // ListOfPIInfo return null rather than an empty list.
            this.piInfo = piInfo;
            // The field is not readonly, but no member here writes it after construction.
            this.returnCode = returnCode;
        }


        /// <summary>
        /// Store the Retrun code.
        /// </summary>
        private ApplicationConstants.ReturnCode returnCode;

        /// <summary>
        /// Gets the value to indicate the programming interface info.
        /// </summary>
        public List<PITypeInfo> ListOfPIInfo
        {
            // The stored list itself is returned, not a copy, so callers can add or remove
            // entries.
            get { return piInfo; }
        }

        /// <summary>
        /// Gets the return value.
        /// </summary>
        /// <value>The value.</value>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            get
            {
                return returnCode;
            }
        }
    }

    /// <summary>
    /// Class is for programming interface type with interface name and type.
    /// </summary>
    public class PITypeInfo
    {
        /// <summary>
        /// fwVersion is a float, so a version such as 1.10 cannot be told apart from 1.1.
        /// </summary>
        public PITypeInfo(ApplicationConstants.ProgInterfaceType piType, string piName, float fwVersion)
        {
            // The enum is turned into display text once, here. The original enum value is not
            // kept, and several interface kinds end up with the same text.
            PIType = GetPIType(piType);
            PIName = piName;
            FWVersion = fwVersion;
        }

        /// <summary>
        /// Store the programmer type
        /// </summary>
        public string PIType
        {
            get;
            set;
        }
        /// <summary>
        /// get or sets the PI name.
        /// </summary>
        public string PIName
        {
            get;
            set;
        }
        /// <summary>
        /// Store the programming firmware version.
        /// </summary>
        public float FWVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Retunr programming interface type based on the Header key.
        /// </summary>
        /// <param name="piType">pi key</param>
        /// <returns>pi type</returns>
        private string GetPIType(ApplicationConstants.ProgInterfaceType piType)
        {
            // Any interface kind not listed below maps to the fallback text and does not throw. A
            // new enum member needs its own case to get a proper label.
            switch (piType)
            {
                case ApplicationConstants.ProgInterfaceType.PI_OT_PROGRAMMING:
                    return "OT Programmer";
                case ApplicationConstants.ProgInterfaceType.PI_NFC_READER:
                // Both NFC reader kinds fall through to the same label.
                case ApplicationConstants.ProgInterfaceType.PI_T4T_NFC_READER:
                    return "NFC Reader";
                case ApplicationConstants.ProgInterfaceType.PI_DALI_MAGIC:
                // The evaluation interface shares its label with the DALI adapter, so the two
                // cannot be told apart from PIType.
                case ApplicationConstants.ProgInterfaceType.PI_T4T_EVALUATION:
                    return "DALI magic";
                default:
                    return "Unsupported Programmer.";
            }
        }
    }

    /// <summary>
    /// Event shall be raised when ever identify connected control gears info available.
    /// </summary>
    public class IdentifyConnectedECGsEventArgs : EventArgs

    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the list of connected control gears.
        /// </summary>
        public List<ECGInfo> Value { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// This field has no accessor of its own; its only reader is the ReturnCode property below.
        /// </summary>
        private ApplicationConstants.ReturnCode returnCode;

        /// <summary>
        /// initializes a new instance of the class <see cref="IdentifyConnectedECGsEventArgs"/>.
        /// </summary>
        /// <param name="ecgs">devices to check.</param>
        /// <param name="returnCode">return code of the operation.</param>
        public IdentifyConnectedECGsEventArgs(List<ECGInfo> ecgs, ApplicationConstants.ReturnCode returnCode)
        {
            // The list is kept by reference, as in DeviceInfoReceivedEventArgs.
            Value = ecgs;
            this.returnCode = returnCode;
        }


        /// <summary>
        /// Gets the return value.
        /// </summary>
        /// <value>The value.</value>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            get
            {
                return returnCode;
            }
        }
        #endregion
    }

    /// <summary>
    /// Event shall be raised when ever verification status changed.
    /// </summary>
    public class VerificationStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Store the verifications status
        /// </summary>
        private bool verificationStatus;

        /// <summary>
        /// initializes a new instance of the class <see cref="VerificationStatusEventArgs"/>.
        /// </summary>
        /// <param name="verificationStatus">verification status</param>
        public VerificationStatusEventArgs(bool verificationStatus)
        {
            // The status is a plain pass or fail flag with no error code attached.
            this.verificationStatus = verificationStatus;
        }

        /// <summary>
        /// Gets the verification status.
        /// </summary>
        public bool VerificationStatus
        {

            get { return verificationStatus; }
        }

    }
    /// <summary>
    /// This carries the luminaire description from a read, together with the return code of that
    /// read.
    /// </summary>
    public class ReadECGsEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the luminaire description in Read operation.
        /// </summary>
        public LuminaireDescription LuminaireDescriptionOftheECGRead { get; set; }

        /// <summary>
        /// Return code of read operation.
        /// </summary>
        private ApplicationConstants.ReturnCode returnCode;

        /// <summary>
        /// The description is stored as given, so on an error code it may be null or only partly
        /// filled.
        /// </summary>
        public ReadECGsEventArgs(LuminaireDescription luminireDescription, ApplicationConstants.ReturnCode returnCode)
        {
            LuminaireDescriptionOftheECGRead = luminireDescription;
            this.returnCode = returnCode;
        }

        /// <summary>
        /// Gets the return code from read operation (Success or Error codes).
        /// </summary>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            get
            {
                return returnCode;
            }
        }
    }
    /// <summary>
    /// This is for events that report only an outcome code and carry no data.
    /// </summary>
    public class ReturnCodeEventArgs : EventArgs
    {
        #region Public Properties
        /// <summary>
        /// Store the return value.
        /// </summary>
        private ApplicationConstants.ReturnCode returnCode;

        /// <summary>
        /// Gets the return value.
        /// </summary>
        /// <value>The value.</value>
        public ApplicationConstants.ReturnCode ReturnCode
        {
            get
            {
                return returnCode;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// initializes a new instance of the class <see cref="ReturnCodeEventArgs"/>.
        /// </summary>
        /// <param name="returnCode">status value.</param>
        public ReturnCodeEventArgs(ApplicationConstants.ReturnCode returnCode)
        {
            // The status is stored once here; no member changes it later.
            this.returnCode = returnCode;
        }
        #endregion
    }
}
