namespace Syrovio.Tuner4TRONIC.Communication
{
	/// <summary>
	/// Base class from which all custom output-reports are derived.
	/// </summary>
    public abstract class OutputReport : HIDReport
    {
        /// <summary>
        /// Starts zero-filled at OutputReportLength bytes. That length is 0 until the device has
        /// been initialized.
        /// </summary>
        public OutputReport(HIDDevice oDev)
            : base(oDev)
        {
            SetBuffer(new byte[oDev.OutputReportLength]);
        }

    }
}
