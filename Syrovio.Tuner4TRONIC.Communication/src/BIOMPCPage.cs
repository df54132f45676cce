namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Linq;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// Getting the password from BIO Page.
    /// </summary>
    public class BIOMPCPage : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// Control gear base details.
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// Stores the ECG Data.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Initializes a new instance of the <see cref="BIOMPCPage"/> class.
        /// </summary>
        /// <param name="ecgDescription">ECG Data.</param>
        /// <param name="controlGearBase">ControlGear data.</param>
        /// <param name="isSlowProgramming">Programming mode.</param>
        public BIOMPCPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// The Process completed event.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Gets a value indicating whether IsSupported.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                // Supported only when the description has a BIO-0 subdevice with at least one
                // property; a missing subdevice, null list or empty list all report false.
                SubDevice bioPagePasswordSubdevice = this.ExtractBIOPagePasswordSubdevice();
                if (bioPagePasswordSubdevice != null
                    && bioPagePasswordSubdevice.PropertyList != null
                    && bioPagePasswordSubdevice.PropertyList.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// The BIOP0 subdevice.
        /// </summary>
        /// <returns>The sub device.</returns>
        internal SubDevice ExtractBIOPagePasswordSubdevice()
        {
            if (this.ecgDescription != null && this.ecgDescription.SubDevices != null)
            {
                // The first subdevice named BIO-0 wins, with case ignored; any later ones are
                // never looked at. A subdevice with a null PgmName would throw here.
                return
                    this.ecgDescription.SubDevices.FirstOrDefault(
                        x => x.PgmName.Equals("BIO-0", StringComparison.OrdinalIgnoreCase));
            }

            return null;
        }

        /// <summary>
        /// Extracting password information of Master.
        /// </summary>
        /// <returns>Master Password.</returns>
        internal string ExtractMasterPasswordInfoFromSubDevice()
        {
            SubDevice bioPagePasswordSubdevice = this.ExtractBIOPagePasswordSubdevice();

            if (bioPagePasswordSubdevice != null)
            {
                // Only properties that have an Allocation count, so a MasterPwd entry without one
                // is passed over. The PropertyList is not null-checked here, unlike in
                // IsSupported.
                MPCProperty bioMasterPwd = bioPagePasswordSubdevice.PropertyList.FirstOrDefault(
                    x => x.Allocation != null && x.PgmName.Equals("BIO-0:MasterPwd", StringComparison.OrdinalIgnoreCase));

                if (bioMasterPwd != null && bioMasterPwd.Format != null && bioMasterPwd.Format.Scale != null)
                {
                    // The password is the Scale's SetValue string as written in the description
                    // data; nothing is read from the driver.
                    return bioMasterPwd.Format.Scale.SetValue;
                }
            }

            // An empty string stands for "no master password found", whatever the reason: no
            // subdevice, no matching property, or no Format or Scale.
            return string.Empty;
        }

        /// <summary>
        /// Extracting password information of Service.
        /// </summary>
        /// <returns>Service Password.</returns>
        internal string ExtractServicePasswordInfoFromSubDevice()
        {
            SubDevice bioPagePasswordSubdevice = this.ExtractBIOPagePasswordSubdevice();

            if (bioPagePasswordSubdevice != null)
            {
                // Same lookup as for the master password, but keyed on BIO-0:ServicePwd.
                MPCProperty bioServicePwd = bioPagePasswordSubdevice.PropertyList.FirstOrDefault(
                    x => x.Allocation != null && x.PgmName.Equals("BIO-0:ServicePwd", StringComparison.OrdinalIgnoreCase));

                if (bioServicePwd != null && bioServicePwd.Format != null && bioServicePwd.Format.Scale != null)
                {
                    return bioServicePwd.Format.Scale.SetValue;
                }
            }

            // An empty string stands for "no service password found".
            return string.Empty;
        }

        /// <summary>
        /// Raising the Process completion event.
        /// </summary>
        /// <param name="processResult">The result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }
    }
}
