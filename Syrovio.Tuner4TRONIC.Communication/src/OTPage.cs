using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication
{
    using Microsoft.Win32.SafeHandles;
    using Syrovio.Tuner4TRONIC.DataModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// OT page password read process
    /// </summary>
    public class OTPage : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// The 3d im oem code sd pgmname
        /// </summary>
        private const string ThreeDIMOEMCodeSDPgmname = "OTCONFIG-0";

        /// <summary>
        /// The 3d im oem code property pgmname
        /// </summary>
        private const string ThreeDIMOEMCodePropPgmname = "PROGTOOLPASSWORD";

        /// <summary>
        /// The control gear base
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// The ecg description
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// The sequence received collection
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// The dali sequence framed count
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// The oem code password property
        /// </summary>
        private MPCProperty oemCodePasswordProperty;

        /// <summary>
        /// The otpage subdevice
        /// </summary>
        private SubDevice otpageSubdevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="OTPage" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming">if set to <c>true</c> [is slow programming].</param>
        public OTPage(
            ECGDescription ecgDescription,
            ControlGearBase controlGearBase, bool isSlowProgramming) : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// Occurs when [oTPage password read complete].
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<ushort> OTPagePasswordReadComplete;

        /// <summary>
        /// Called when [process completed].
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value><c>true</c> if this instance is supported; otherwise, <c>false</c>.</value>
        public bool IsSupported
        {
            get
            {
                SubDevice otpageSubDevice = ExtractOTPagePasswordSubdevice(false);
                // Supported means the gated subdevice exists and has at least one property. The
                // password property itself is not checked here.
                if (otpageSubDevice != null && otpageSubDevice.PropertyList != null && otpageSubDevice.PropertyList.Any())
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The dali sequence result handler.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        /// <param name="sequence">The sequence.</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid or timed-out replies are dropped and not counted. A single failure therefore
            // leaves the count short, and the completion event is not raised.
            if (sequence.ReplyType != TypeReply.Invalid && sequence.ReplyType != TypeReply.Timeout && result != TypeSequenceResult.Timeout)
            {
                this.sequenceReceivedCollection.Add(sequence);
                // Fires only on an exact match. Replies that arrive after completion push the
                // count past the total, so the event is not raised again.
                if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
                {
                    var password = this.GetValue(this.oemCodePasswordProperty, this.sequenceReceivedCollection);
                    // The event is raised on a pool thread, so handlers must not assume the
                    // caller's thread.
                    Task.Factory.StartNew(
                            this.RaisePasswordReadCompleted, password);
                }
            }
        }

        /// <summary>
        /// Extracts the password information from sub device.
        /// </summary>
        /// <returns>Returns the OEM password</returns>
        public string ExtractPasswordInfoFromSubDevice()
        {
            SubDevice otpageSubDevice = ExtractOTPagePasswordSubdevice(false);
            if (otpageSubDevice != null)
            {
                // Only a property with a memory allocation qualifies, matched case-insensitively
                // on its full name. Both this method and the read sequence depend on this match.
                this.oemCodePasswordProperty =
                        otpageSubDevice.PropertyList.FirstOrDefault(
                                x =>
                                x.Allocation != null && x.PgmName.ToUpper() == "OTCONFIG-0:PROGTOOLPASSWORD");
                if (this.oemCodePasswordProperty != null)
                {
                    // This is the value stored in the description, not one read from the device.
                    return this.oemCodePasswordProperty.Format.Scale.SetValue;
                }
            }

            // An empty string means either no OT-page subdevice or no password property.
            return string.Empty;
        }

        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        public void GetPassword(Action<PageProcessArgs> processCallback)
        {
            // On an unsupported device, only ProcessCompleted is raised; no read is started and no
            // password event follows.
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Replies from an earlier run must not count toward this run's total.
            this.sequenceReceivedCollection.Clear();
            this.CreateGetPasswordDaliSequence();

            // Taken after the sequence is built, so the result handler knows how many valid
            // replies complete the read. If no reads were queued, the count is 0 and completion
            // never fires.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();

            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Creates the password read sequence.
        /// </summary>
        private void CreateGetPasswordDaliSequence()
        {
            // Clears any previously queued commands before new ones are added.
            this.Reset();

            SubDevice otpageSubDevice = this.ExtractOTPagePasswordSubdevice(false);
            if (otpageSubDevice != null)
            {
                this.oemCodePasswordProperty =
                        otpageSubDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper() == "OTCONFIG-0:PROGTOOLPASSWORD");

                if (this.oemCodePasswordProperty == null)
                {
                    return;
                }

                byte memBank = this.oemCodePasswordProperty.Allocation.MemAddress.Bank;
                byte currentMemAddress = (byte)this.oemCodePasswordProperty.Allocation.MemAddress.ByteField;
                // Rounds a bit-only size up to one byte. For example, ByteCount 0 with BitCount 4
                // reads 1 byte, ByteCount 2 reads 2 bytes, and 0/0 queues no reads. The value must
                // stay at 255 or below because the loop counter is a byte.
                byte numberOfBytesToRead = (byte)Math.Max(this.oemCodePasswordProperty.Allocation.Size.ByteCount, this.oemCodePasswordProperty.Allocation.Size.BitCount > 0 ? 1 : 0);
                for (byte i = 0; i < numberOfBytesToRead; i++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, memBank, currentMemAddress, this.GetComment(this.oemCodePasswordProperty), false);
                    // Bytes are read from consecutive addresses in the same bank. A byte address
                    // wraps from 255 to 0 instead of going on to the next bank.
                    currentMemAddress++;
                }
            }
        }

        /// <summary>
        /// Extracts the OTPage password subdevice.
        /// </summary>
        /// <param name="checkProgrammable">Value indicates checking programmable is required or not</param>
        /// <returns>Returns subdevice object</returns>
        private SubDevice ExtractOTPagePasswordSubdevice(bool checkProgrammable)
        {
            IEnumerable<SubDevice> subDeviceList = null;
            if (checkProgrammable)
            {
                subDeviceList = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            }
            else
            {
                subDeviceList = this.ecgDescription.SubDevices;
            }

            // Materialises the list once so the two queries below don't re-run the filter; an
            // array passes through without a copy.
            var subDevices = subDeviceList as SubDevice[] ?? subDeviceList.ToArray();

            // Gate only: the subdevice returned is not taken from this set. If no subdevice is
            // lockable, OT-page protected and programming, the result is null even when
            // "OTCONFIG-0" exists.
            IEnumerable<SubDevice> otpageSubdevices = subDevices.Where(x => x.Lockable && x.PWDProtected == PWDProtected.Pwd3DIM && x.Programming);

            // Chosen by name alone, case-insensitively. It can still be null when the gate passes,
            // and it is stored in the field as a side effect of every call, including the
            // IsSupported check.
            this.otpageSubdevice = subDevices.FirstOrDefault(x => x.PgmName.ToUpper() == ThreeDIMOEMCodeSDPgmname);

            if (otpageSubdevices.Any())
            {
                return this.otpageSubdevice;
            }

            return null;
        }

        /// <summary>
        /// Raises the password read completed.
        /// </summary>
        /// <param name="oemCodeInDeviceEncryptedObj">The oem code in device encrypted object.</param>
        private void RaisePasswordReadCompleted(object oemCodeInDeviceEncryptedObj)
        {
            if (this.OTPagePasswordReadComplete != null)
            {
                // Convert.ToUInt16 throws OverflowException if the value is outside 0–65535.
                this.OTPagePasswordReadComplete(Convert.ToUInt16(oemCodeInDeviceEncryptedObj));
            }
        }

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        /// <param name="processResult">The process result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }
    }
}
