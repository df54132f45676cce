/*
 * Reads EEPROM bytes for a description's properties through the base class ReadEEPROM and collects
 * them in one address-to-byte dictionary. ReadAllSubdevices reads every property that has a memory
 * address, sub device by sub device. It then either decodes the bytes back into the properties
 * (configuration mode) or only hands the dictionary out (verification mode), raising the matching
 * completion event on a new task. QueryParameter reads one property, the tuning factor or the
 * operating current, from the programmable 2DIM configuration sub device. It reports the value
 * through ResponseReceived, or NotSupported through ProcessCompleted. A failed read raises
 * ReadFailed and stops the job; the mode chosen at the start also decides what UpdateSubDevice
 * does.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using OBIDISC4NET;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Reads the EEPROM values of the ECG subdevices.
    /// </summary>
    public class EepromReader : OTCommunicationBase
    {
        /// <summary>
        /// Read to find the properties, and in configuration mode written into.
        /// </summary>
        private readonly Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescription;

        /// <summary>
        /// Set at the start of each public query. The end of ReadAllSubdevices and UpdateSubDevice
        /// branch on it.
        /// </summary>
        private PageAction currentAction = PageAction.None;
        /// <summary>
        /// Assigned only when the 2DIM sub device is found. It stays on the instance across calls.
        /// </summary>
        private MPCProperty tuningFactorMpc;

        private MPCProperty operatingCurrentMpc;

        /// <summary>
        /// Rebuilt by each query and keyed by sub device PgmName; Dictionary.Add throws on a
        /// duplicate name. The values are deferred LINQ queries, so UpdateSubDevice evaluates the
        /// filter and ordering again.
        /// </summary>
        private Dictionary<string, IEnumerable<MPCProperty>> programmableSubdeviceProperties;

        /// <summary>
        /// Passed by ref to ReadEEPROM, which fills it. Whatever dictionary that leaves in the
        /// field is what GetValue and the completion events see. Entries build up across calls on
        /// one instance.
        /// </summary>
        private Dictionary<byte, byte> eepromDataReceivedCollection = new Dictionary<byte, byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="EepromReader"/> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="otprogrammer">The OTProgrammer.</param>
        public EepromReader(Syrovio.Tuner4TRONIC.DataModel.ECGDescription ecgDescription, OTProgrammer otprogrammer)
            : base(otprogrammer)
        {
            this.ecgDescription = ecgDescription;
        }

        /// <summary>
        /// Raised with (total, read) after each property, from separate tasks, so handlers may run
        /// concurrently and out of order.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO")]
        /// <summary>
        /// Occurs when [progress].
        /// </summary>
        public event MPCPropLevelProgressHandler Progress;

        /// <summary>
        /// Raised on its own task after a configuration-mode read, once the properties have been
        /// updated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO")]
        /// <summary>
        /// Occurs when [read complete].
        /// </summary>
        public event Action<EEPROMProcessArgs> ReadComplete;

        /// <summary>
        /// Raised on its own task after a verification-mode read. The properties are left
        /// unchanged.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO")]
        /// <summary>
        /// Occurs when [read complete for verification].
        /// </summary>
        public event Action<EEPROMProcessArgs> ReadCompleteForVerification;

        /// <summary>
        /// Raised synchronously at the first failed read. No further reads and no completion event
        /// follow.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Design",
            "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO")]
        /// <summary>
        /// Occurs when [read failed].
        /// </summary>
        public event Action ReadFailed;

        /// <summary>
        /// Occurs when [process completed].
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// The tuning factor is sent as a string; the operating current is sent as whatever
        /// GetValue returns.
        /// </summary>
        public event EventHandler<ValueEventArgs> ResponseReceived;

        /// <summary>
        /// Runs on the caller's thread. Any parameter type other than the two cases does nothing
        /// and raises no event.
        /// </summary>
        public void QueryParameter(Common.ApplicationConstants.ParameterType parameterType)
        {
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.OperatingCurrent:
                    this.QueryOperatingCurrent();
                    break;
                case ApplicationConstants.ParameterType.TuningFactor:
                    this.QueryTuningFactor();
                    break;
            }
        }

        public void ReadAllSubdevices(Action callBack, bool updateConfiguration)
        {
            // This flag chooses both whether the properties are updated and which completion event
            // fires.
            if (updateConfiguration)
            {
                this.currentAction = PageAction.QueryUpdateConfiguration;
            }
            else
            {
                this.currentAction = PageAction.Query;
            }

            this.programmableSubdeviceProperties = new Dictionary<string, IEnumerable<MPCProperty>>();
            // Takes all sub devices, not only programmable ones, unlike the single-parameter
            // queries.
            var supportedsubdevices = ecgDescription.SubDevices.ToArray();

            // Uses the same filter as the read loop, so the last Progress call reports total read
            // of total.
            int totalmpcProperties = supportedsubdevices.SelectMany(x => x.PropertyList.Where(p => p.Allocation != null && p.Allocation.MemAddress != null)).Count();
            int mpcPropsRead = 0;
            foreach (var subdevice in supportedsubdevices)
            {
                // Within a sub device, reads go in ascending byte order of the memory address.
                var properties = subdevice.PropertyList.Where(p => (p.Allocation != null) && (p.Allocation.MemAddress != null))
                    .OrderBy(p => p.Allocation.MemAddress.ByteField);
                this.programmableSubdeviceProperties.Add(subdevice.PgmName, properties);
                foreach (MPCProperty currentMpc in properties)
                {
                    // One failed property aborts the whole read. Bytes read so far stay in the
                    // dictionary.
                    if (!this.ReadEEPROM(currentMpc, ref this.eepromDataReceivedCollection))
                    {
                        this.RaiseReadFailed();
                        return;
                    }

                    ++mpcPropsRead;

                    System.Threading.Tasks.Task.Factory.StartNew(() => this.RaiseProgress(totalmpcProperties, mpcPropsRead));
                }
            }

            // Runs before the completion event, so ReadComplete handlers see updated properties.
            this.UpdateSubDevice();

            // Query means a verification read; QueryUpdateConfiguration means a configuration
            // read.
            if (this.currentAction == PageAction.Query)
            {
                System.Threading.Tasks.Task.Factory.StartNew(this.RaiseReadCompleteForVeficiation);
            }
            else if (this.currentAction == PageAction.QueryUpdateConfiguration)
            {
                System.Threading.Tasks.Task.Factory.StartNew(this.RaiseReadComplete);
            }
        }

        private void QueryTuningFactor()
        {
            this.currentAction = PageAction.GetTuningFactor;
            this.programmableSubdeviceProperties = new Dictionary<string, IEnumerable<MPCProperty>>();
            // Only programmable sub devices are searched here.
            var progsubdevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            IOTConfig otconfig2DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig2DIM();
            var subdevices = progsubdevices as SubDevice[] ?? progsubdevices.ToArray();
            // Picks the programmable sub device whose PgmName equals the 2DIM configuration's sub
            // device name, or null.
            var otconfig31 = subdevices.Any(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename)
                ? subdevices.FirstOrDefault(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename)
                : null;

            if (otconfig31 != null)
            {
                // An empty configured property name means the device type has no tuning factor.
                if (string.IsNullOrEmpty(otconfig2DIMSubdevicePgmNames.CsmTuningFactor))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                // Case-insensitive substring match on PgmName. The first property with an
                // allocation wins.
                this.tuningFactorMpc = otconfig31.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig2DIMSubdevicePgmNames.CsmTuningFactor.ToUpper()));
            }

            // Reached with null when the sub device is absent or no property matched; both cases
            // report NotSupported.
            if (this.tuningFactorMpc == null)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }

            // Reads only the bytes of this one property.
            if (!this.ReadEEPROM(this.tuningFactorMpc, ref this.eepromDataReceivedCollection))
            {
                this.RaiseReadFailed();
                return;
            }

            // Converted to a string before it is sent.
            var tuninFactorValue = Convert.ToString(this.GetValue(this.tuningFactorMpc, this.eepromDataReceivedCollection));
            if (this.ResponseReceived != null)
            {
                this.ResponseReceived(this, new ValueEventArgs(tuninFactorValue));
            }
        }

        /// <summary>
        /// Follows the same steps as QueryTuningFactor, using the nominal current name instead.
        /// </summary>
        private void QueryOperatingCurrent()
        {
            this.currentAction = PageAction.GetOperatingCurrent;
            this.programmableSubdeviceProperties = new Dictionary<string, IEnumerable<MPCProperty>>();
            var progsubdevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            IOTConfig otconfig2DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig2DIM();
            var subdevices = progsubdevices as SubDevice[] ?? progsubdevices.ToArray();
            var otconfig31 = subdevices.Any(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename)
                ? subdevices.FirstOrDefault(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename)
                : null;

            if (otconfig31 != null)
            {
                if (string.IsNullOrEmpty(otconfig2DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }

                this.operatingCurrentMpc = otconfig31.PropertyList.FirstOrDefault(
                    x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig2DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));
            }

            if (this.operatingCurrentMpc == null)
            {
                this.RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }

            if (!this.ReadEEPROM(this.operatingCurrentMpc, ref this.eepromDataReceivedCollection))
            {
                this.RaiseReadFailed();
                return;
            }

            // Unlike the tuning factor, the value is passed on without conversion.
            var value = this.GetValue(this.operatingCurrentMpc, this.eepromDataReceivedCollection);
            if (this.ResponseReceived != null)
            {
                this.ResponseReceived(this, new ValueEventArgs(value));
            }
        }

        private void RaiseProgress(int totalmpcProperties, int mpcPropsRead)
        {
            if (this.Progress != null)
            {
                this.Progress(totalmpcProperties, mpcPropsRead);
            }
        }

        private void RaiseReadComplete()
        {
            if (this.ReadComplete != null)
            {
                this.ReadComplete(new EEPROMProcessArgs(PageProcessResult.Completed, this.eepromDataReceivedCollection));
            }
        }

        private void RaiseReadCompleteForVeficiation()
        {
            if (this.ReadCompleteForVerification != null)
            {
                this.ReadCompleteForVerification(new EEPROMProcessArgs(PageProcessResult.Completed, this.eepromDataReceivedCollection));
            }
        }

        private void RaiseReadFailed()
        {
            if (this.ReadFailed != null)
            {
                this.ReadFailed();
            }
        }

        private void RaiseProcessCompleted(PageProcessArgs args)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, args);
            }
        }

        private enum PageAction
        {
            Query,
            QueryUpdateConfiguration,
            GetTuningFactor,
            GetOperatingCurrent,
            None
        }

        /// <summary>
        /// Writes only in configuration mode.
        /// </summary>
        private void UpdateSubDevice()
        {
            if (this.currentAction == PageAction.QueryUpdateConfiguration)
            {
                foreach (KeyValuePair<string, IEnumerable<MPCProperty>> kvp in this.programmableSubdeviceProperties)
                {
                    foreach (MPCProperty mp_obj in kvp.Value)
                    {
                        // Contains("R") lets both read-only and read-write properties through.
                        if (mp_obj.AccessType.Contains("R"))
                        {
                            // The first non-null format wins, checked in this order: Scale,
                            // HexBytes, Enum, ExpValues, EnumValues. Scale and HexBytes receive
                            // strings; the remaining three receive a cast to byte.
                            if (mp_obj.Format.Scale != null)
                            {
                                mp_obj.Format.Scale.SetValue = Convert.ToString(this.GetValue(mp_obj, this.eepromDataReceivedCollection));
                            }
                            else if (mp_obj.Format.HexBytes != null)
                            {
                                mp_obj.Format.HexBytes.SetValue = Convert.ToString(this.GetValue(mp_obj, this.eepromDataReceivedCollection));
                            }
                            else if (mp_obj.Format.Enum != null)
                            {
                                mp_obj.Format.Enum.SetValue = (byte)this.GetValue(mp_obj, this.eepromDataReceivedCollection);
                            }
                            else if (mp_obj.Format.ExpValues != null)
                            {
                                mp_obj.Format.ExpValues.SetValue = (byte)this.GetValue(mp_obj, this.eepromDataReceivedCollection);
                            }
                            else if (mp_obj.Format.EnumValues != null)
                            {
                                mp_obj.Format.EnumValues.SetValue = (byte)this.GetValue(mp_obj, this.eepromDataReceivedCollection);
                            }
                        }
                    }
                }
            }
        }
    }
}
