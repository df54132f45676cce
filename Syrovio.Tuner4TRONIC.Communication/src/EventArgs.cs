using Syrovio.Tuner4TRONIC.Communication.StateMachine;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Event Argument containing the device dataand the status of an event while EEPROM page processsing.
    /// </summary>
    public class EEPROMProcessArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="EEPROMProcessArgs"/> new instance.
        /// </summary>
        /// <param name="actionStatus">The status of an event.</param> 
        /// <param name="data">The device data.</param>        
        public EEPROMProcessArgs(PageProcessResult actionStatus, Dictionary<byte, byte> data = null)
        {
            this.Result = actionStatus;
            // The dictionary is kept by reference, not copied. Every handler of the event and the
            // code that raised it share one instance, so a handler that changes an entry changes
            // it for all of them. A null dictionary is accepted as is.
            this.DataCollection = data;
        }

        /// <summary>
        /// Get or sets device data.
        /// </summary>
        public Dictionary<byte, byte> DataCollection { get; set; }

        /// <summary>
        /// Gets or sets the status of an event while EEPROM page processsing.
        /// </summary>
        public PageProcessResult Result { get; set; }

        /// <summary>
        /// Obtains the string representation of EEPROM processing event status.        
        /// </summary>
        /// <returns>Name of the page processing event in string.</returns>
        public override string ToString()
        {
            // An enum's ToString gives the member name. A value with no defined member gives its
            // number instead, so this text is for display and logging, not for parsing back.
            return this.Result.ToString();
        }
    }

    /// <summary>
    /// Event Argument containing the device dataand the status of an event while NFC page processsing.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This is generic class for all handlers.")]
    public class NFCProcessArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="NFCProcessArgs"/> new instance.
        /// </summary>
        /// <param name="actionStatus">The status of an event.</param> 
        /// <param name="data">The device data.</param>        
        public NFCProcessArgs(PageProcessResult actionStatus, Dictionary<short, byte> data)
        {
            this.Result = actionStatus;
            // As with the EEPROM arguments, the dictionary is shared by reference and may be null.
            // Its keys are short rather than byte, so NFC page data can be addressed beyond 255
            // entries.
            this.DataCollection = data;
        }

        /// <summary>
        /// Get or sets device data.
        /// </summary>
        public Dictionary<short, byte> DataCollection { get; set; }

        /// <summary>
        /// Gets or sets the status of an event while NFC page processsing.
        /// </summary>
        public PageProcessResult Result { get; set; }

        /// <summary>
        /// Obtains the string representation of NFC processing event status.        
        /// </summary>
        /// <returns>Name of the page processing event in string.</returns>
        public override string ToString()
        {
            // This gives the same enum-name text as the EEPROM and page variants, so all three log
            // alike.
            return this.Result.ToString();
        }
    }

    /// <summary>
    /// Event Argument containing the status of an event while page processsing.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. This is generic class for all handlers.")]
    public class PageProcessArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="PageProcessArgs"/> new instance.
        /// </summary>
        /// <param name="actionStatus">The status of an event.</param>
        public PageProcessArgs(PageProcessResult actionStatus)
        {
            this.Result = actionStatus;
        }

        /// <summary>
        /// Gets or sets the status of an event while page processsing.
        /// </summary>
        public PageProcessResult Result { get; set; }       

        /// <summary>
        /// Obtains the string representation of page level processing event status.        
        /// </summary>
        /// <returns>Name of the page processing event in string.</returns>
        public override string ToString()
        {
            // This also gives the enum member name, or the numeric value if it is undefined.
            return this.Result.ToString();
        }
    }

    /// <summary>
    /// Event Argument containing the device infromations/ECGate details.
    /// </summary>
    public class ECGDetailsArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="ECGDetailsArgs"/> new instance.
        /// </summary>
        /// <param name="isConnected">True if device is connected otherwise false.</param>
        /// <param name="ecgDetails">Contains the device details or ECGate details.</param>
        public ECGDetailsArgs(bool isConnected, ECGDetails ecgDetails)
        {
            // IsConnected is set independently of ecgDetails. A connected state can arrive with
            // null details, and a disconnected state can arrive with details still present.
            this.IsConnected = isConnected;
            this.ECGDetails = ecgDetails;
        }

        /// <summary>
        /// Initializes a new instance with the details of the connected device being programmed.
        /// </summary>
        /// <param name="details">Details of the device.</param>
        /// <param name="isResultModelView">True if the details are for the view of the programming results.</param>
        public ECGDetailsArgs(ECGDetails details, bool isResultModelView)
            : this(true, details)
        {
            this.IsResultModelView = isResultModelView;
        }

        /// <summary>
        /// Gets a value indicating whether the details are for the view of the programming results.
        /// </summary>
        public bool IsResultModelView { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether ECGate/Device is connected or not.
        /// </summary>
        public bool IsConnected { get; set; }

        /// <summary>
        /// Gets or sets the ECGate/device details(Ex:PartNumber,version etc).
        /// </summary>
        public ECGDetails ECGDetails { get; set; }

        /// <summary>
        /// Info about the event
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // ECGDetails may be null, for example when a disconnection is reported, so it is
            // checked before use.
            if (this.ECGDetails != null)
            {
                return this.ECGDetails.ToString();
            }

            // With no details, an empty string is returned rather than null, so callers that log
            // or concatenate the result need no null check.
            return string.Empty;
        }
    }

    /// <summary>
    /// Event Argument containing the device state information.
    /// </summary>
    public class ECGStatesArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="ECGStatesArgs"/> new instance.
        /// </summary>
        /// <param name="ecgState">The state of device.</param>
        public ECGStatesArgs(ECGStates ecgState)
        {
            this.ECGState = ecgState;
        }

        /// <summary>
        /// Gets or sets the state of device.
        /// </summary> 
        public ECGStates ECGState { get; set; }

        /// <summary>
        /// Info about the event
        /// </summary>
        /// <returns>string- State info </returns>
        public override string ToString()
        {
            // This gives the state's enum name. Compare states by value, not by this string.
            return this.ECGState.ToString();
        }
    }

    /// <summary>
    /// Event Argument containing the device information.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="ValueEventArgs"/> new instance.
        /// </summary>
        /// <param name="value">Value of an event.</param>
        public ValueEventArgs(int value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Gets or sets the value of an event.
        /// </summary> 
        public int Value { get; set; }

        /// <summary>
        /// Info about the event
        /// </summary>
        /// <returns>string- Value </returns>
        public override string ToString()
        {
            // Plain int formatting uses the current culture. It is fine for display, but use an
            // invariant format if the text is stored or parsed.
            return this.Value.ToString();
        }
    }

    /// <summary>
    /// Event Argument containing the information about the addressing result.
    /// </summary>
    public class AddressingResultEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="AddressingResultEventArgs"/> new instance.
        /// </summary>
        /// <param name="supported">Indicates whether the feature is supported.</param>
        /// <param name="result">Addressing result.</param>
        /// <param name="deviceCount">Total number of device count.</param>        
        /// <param name="ecgsConnected">List containing the count of available ECG's.</param>
        public AddressingResultEventArgs(bool supported, TypeAddressingResult result, int deviceCount, IList<IECGDevice> ecgsConnected)
        {
            this.IsAddressingSupported = supported;
            // DeviceCount is stored separately from the ECGs list, and nothing here ties the two
            // together. Handlers should not assume DeviceCount equals ECGs.Count; ECGs may also be
            // null.
            this.DeviceCount = deviceCount;
            this.Result = result;
            // The caller's list is stored by reference, not copied, so later changes to that list
            // show up in every handler that reads this property.
            this.ECGs = ecgsConnected;
        }

        /// <summary>
        /// Gets or sets a value indicating whether addressing is supported.
        /// </summary>
        public bool IsAddressingSupported { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the total device count.
        /// </summary>
        public int DeviceCount { get; set; }

        /// <summary>
        /// Gets or sets the addressing result.
        /// </summary>
        public TypeAddressingResult Result { get; set; }

        /// <summary>
        /// List containing the count of available ECG's.
        /// </summary>
        public IList<IECGDevice> ECGs { get; set; }
    }

    /// <summary>
    /// Event Argument containing the information about the progress of DeviceScan.
    /// </summary>
    public class DeviceScanProgressEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="DeviceScanProgressEventArgs"/> new instance.
        /// </summary>
        /// <param name="scannprogress">Scan Progress</param>
        public DeviceScanProgressEventArgs(int scannprogress)
        {
            // The value is stored without any range check. Nothing here limits it to 0 through
            // 100, so a consumer driving a progress bar should clamp it.
            this.ScanProgress = scannprogress;
        }

        /// <summary>
        /// Gets or sets Scan Progress.
        /// </summary>
        public int ScanProgress { get; set; }
    }

    /// <summary>
    /// Event Argument containing the List of ECGDetails object returned by SAP Webservice for Mapping.
    /// </summary>
    public class MapConfigurationECGDetailsEventrgs : EventArgs
    {
        /// <summary>
        /// Initializes the new instance of <see cref="MapConfigurationECGDetailsEventrgs"/> new instance.
        /// </summary>
        /// <param name="listofMatchingECGDetails">List type of ECGDetails object</param>
        public MapConfigurationECGDetailsEventrgs(List<Tuner4TRONIC.DataModel.ECGDetails> listofMatchingECGDetails)
        {
            // The list is stored by reference and may be empty or null when no match is found, so
            // handlers should test for both.
            this.ListofMatchingECGDetails = listofMatchingECGDetails;
        }

        /// <summary>
        /// Gets or sets List of ECGDetails object returned by SAP Webservices
        /// </summary>
        public List<Tuner4TRONIC.DataModel.ECGDetails> ListofMatchingECGDetails { get; set; }
    }
}
