namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Syrovio.Tools.Logging;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// This class reads the model ID, serial number and firmware version from OT ECG's
    /// and reports the ECG details.
    /// </summary>
    public class ModelManufacturerHelper : OTCommunicationBase
    {
        #region Variables

        /// <summary>
        /// The OT programmer
        /// </summary>
        private readonly OTProgrammer otprogrammer;

        /// <summary>
        /// The lock query
        /// </summary>
        private readonly object lockQuery = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelManufacturerHelper" /> class.
        /// </summary>
        /// <param name="otprogrammer">The OTProgrammer instance.</param>
        public ModelManufacturerHelper(OTProgrammer otprogrammer)
            : base(otprogrammer)
        {
            this.otprogrammer = otprogrammer;
        }

        #endregion

        #region Event

        /// <summary>
        /// Occurs when the ECG information has been read.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", 
            "CA1009:DeclareEventHandlersCorrectly", 
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event ECGStatusInfoEventHandler ECGInfoReadComplete;

        /// <summary>
        /// Occurs when [wrong connection].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design", 
            "CA1009:DeclareEventHandlersCorrectly", 
            Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action WrongConnection;

        #endregion

        #region public methods

        /// <summary>
        /// Queries the ECG details.
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed">The ECG description to be programmed.</param>
        /// <param name="scanCallBack">The ECG description callback.</param>
        public void QueryECGDetails(ECGDescription ecgDescriptionToBeProgrammed, Action<ECGDetails> scanCallBack)
        {
            try
            {
                // Serialises concurrent queries so that reads from the device do not interleave.
                lock (this.lockQuery)
                {
                    // get the ECG model id from the device
                    int modelIdReceived;
                    // Any failed read ends the query silently, without raising either event.
                    if (!this.GetModelID(out modelIdReceived))
                    {
                        return;
                    }

                    // if ecg description to be programmed is not null, get the serial number
                    ulong serialNumber = 0;
                    // Serial number and firmware are read only when a description is supplied;
                    // otherwise they are reported as zero.
                    if (ecgDescriptionToBeProgrammed != null && !this.GetSerialNumber(ecgDescriptionToBeProgrammed, out serialNumber))
                    {
                        return;
                    }

                    // if ecg description to be programmed is not null, get the firmware release number
                    float firmwareRelease = 0;
                    if (ecgDescriptionToBeProgrammed != null && !this.GetFWMajorVersion(ecgDescriptionToBeProgrammed, out firmwareRelease))
                    {
                        return;
                    }

                    // a model id above 60000 means a wrong connection
                    if (modelIdReceived > 60000)
                    {
                        this.RaiseWrongConnection();
                        return;
                    }

                    ECGDetails ecgDetails = new ECGDetails()
                    {
                        InterfaceType = ApplicationConstants.ProgInterfaceType.PhysicalOT,
                        ModelID = modelIdReceived,
                        FWVersion = firmwareRelease,
                        SerialNumber = serialNumber
                    };

                    // A model ID of zero or below is reported as not connected, still passing the
                    // details that were read.
                    if (modelIdReceived > 0)
                    {
                        if (scanCallBack != null)
                        {
                            scanCallBack(ecgDetails);
                        }

                        this.RaiseECGScanDetailsComplete(true, ecgDetails);
                    }
                    else
                    {
                        this.RaiseECGScanDetailsComplete(false, ecgDetails);
                    }
                }
            }
            catch (ObjectDisposedException objectDisposedException)
            {
                // Disposal during a query is logged at Info level and the query ends without
                // events.
                LogBook.Add(LogType.Info, objectDisposedException);
            }

            // this exception is happened during thread exiting
            catch (System.Threading.ThreadAbortException)
            {
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Raises the ECG scan details completed event
        /// </summary>
        /// <param name="isconnected">if set to <c>true</c> [isconnected].</param>
        /// <param name="ecgDetails">The ecg details.</param>
        private void RaiseECGScanDetailsComplete(bool isconnected, ECGDetails ecgDetails)
        {
            // Logging and the event run on a worker task, outside the query lock, so subscribers
            // cannot block the next query.
            Task.Factory.StartNew(() =>
            {
                LogBook.Add(LogCategory.MPC, LogType.Info, "OT Device. Connected: " + isconnected + ". Devce Info: " + ecgDetails);
                if (this.ECGInfoReadComplete != null)
                {
                    // The second argument is always false here.
                    this.ECGInfoReadComplete(isconnected, false, ecgDetails);
                }
            });
        }

        /// <summary>
        /// Raises the wrong connection.
        /// </summary>
        private void RaiseWrongConnection()
        {
            Task.Factory.StartNew(() =>
            {
                LogBook.Add(LogCategory.MPC, LogType.Info, "OT Device. Wrong Connection. " + this.otprogrammer.ToString());
                if (this.WrongConnection != null)
                {
                    this.WrongConnection();
                }
            });
        }        
        #endregion
    }
}
