/*
 * Turns each received input report into a DataRecieved event carrying its raw bytes, and sends
 * byte arrays as output reports, raising DataSend after each write. CreateInputReport builds
 * HIDInputReport, whose Data is the received array, and output reports are HIDOutputReport objects
 * sized from OutputReportLength. Open and Close reuse the stored DevicePathName with the base
 * Initialize and Dispose, so Open works only for a device that was opened once before.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Communication;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class DataRecievedEventArgs : EventArgs
    {
        public readonly byte[] data;

        public DataRecievedEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public class DataSendEventArgs : EventArgs
    {
        public readonly byte[] data;

        public DataSendEventArgs(byte[] data)
        {
            this.data = data;
        }
    }

    public class MyHIDDevice : HIDDevice
    {
        /// <summary>
        /// Each time the USB device connection receives a input report, it will invoke this event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event DataRecievedEventHandler DataRecieved;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event DataSendEventHandler DataSend;

        public MyHIDDevice() : base()
        {
        }

        /// <summary>
        /// Searches for our device, using the default settings
        /// </summary>
        /// <returns></returns>
        public static MyHIDDevice FindSpecifiedDevice(int vendor_id, int product_id, ref bool MultipleDaliMagicFound, ref string[] devicePaths)
        {
            // The as cast yields null when FindDevice finds no device or more than one.
            return FindDevice(vendor_id, product_id, typeof(MyHIDDevice), ref MultipleDaliMagicFound, ref devicePaths) as MyHIDDevice;
        }

        public void Close()
        {
            // Disposes only an open device and keeps DevicePathName, so Open can reconnect.
            if (this.IsOpen == true)
            {
                this.Dispose(true);
            }
        }


        public override InputReport CreateInputReport()
        {
            return new HIDInputReport(this);
        }

        /// <summary>
        /// Open device with full security settings.
        /// </summary>
        public void Open(bool dispose)
        {
            try
            {
                // An already open device is left as it is; exceptions from Initialize reach the
                // caller.
                if (!this.IsOpen)
                {
                    Initialize(DevicePathName, dispose);
                }
            }
            catch
            {
                throw;
            }
        }
        
        public void Open()
        {
            try
            {
                Open(false);
            }
            catch
            {
                throw;
            }
        }

        #region Sendment
        /// <summary>
        /// Example: with OutputReportLength 65, SendData builds a 66-byte array with a leading
        /// zero, and Write sends its first 65 bytes: the zero plus up to 64 data bytes.
        /// </summary>
        public void SendData(byte[] data)
        {
            //init the output report
            HIDOutputReport report = new HIDOutputReport(this);

            //send a zero bit out
            report.SendData(data);

            try
            {
                // DataSend is raised whenever Write returns, which includes a closed device with
                // no write stream. Write failures are logged here and not rethrown.
                this.Write(report);

                //this indirectly notifies an event is sent.  
                if (DataSend != null)
                {
                    DataSend(this, new DataSendEventArgs( data));
                }
            }
            catch (HIDDeviceException ex)
            {
                Syrovio.Tools.Logging.LogBook.Add(Syrovio.Tools.Logging.LogType.Warn, ex);
            }
            catch (Exception ex)
            {
                Syrovio.Tools.Logging.LogBook.Add(Syrovio.Tools.Logging.LogType.Warn, ex);
            }
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Dispose the device AmD implementation
        /// </summary>
        /// <param name="bDisposing"></param>
        protected override void Dispose(bool bDisposing)
        {
            base.Dispose(bDisposing);
        }
        #endregion

        #region Reception handling
        /// <summary>
        /// Need to override this if we want to receive custom input reports.
        /// </summary>
        /// <param name="oInRep"></param>
        protected override void HandleDataReceived(InputReport oInRep)
        {
            // Runs on the read callback thread. Both of its cultures are set to en-US before
            // handlers run, so they format and parse with en-US rules.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);

            if (DataRecieved != null)
            {
                // The cast holds because this class's CreateInputReport builds HIDInputReport, and
                // Data is the array that BeginAsyncRead filled.
                HIDInputReport hidInput = (HIDInputReport)oInRep;
                //invoke event.
                DataRecieved(this, new DataRecievedEventArgs(hidInput.Data));
            }
        }

    }

    #endregion
}
