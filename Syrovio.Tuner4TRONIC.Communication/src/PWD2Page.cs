/*
 * Drives the second password page of a DALI control gear: reading its password status, writing
 * (locking) a password, resetting it to zero, and unlocking it with a code. Each public operation
 * records a pending PageAction and builds read or write commands in the base memory-bank sequence.
 * The memory addresses come from properties of the "Pwd2-1" subdevice in the ECG description. The
 * operation then notes how many sequences were framed and queues them on the control gear. Replies
 * arrive through the overridden DaliSequenceResultHandler, which collects them until their count
 * equals the framed count, then parses the status or raises the matching completion event on a
 * separate task. Only one operation is tracked at a time, because the action, framed count and
 * reply list are single shared fields.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using DataModel;
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// Password class for MPC DLL
    /// </summary>
    public class PWD2Page : MemoryBankBase, IMPCPage
    {
        #region Private Variables
        /// <summary>
        /// Identifies which operation the next complete set of replies belongs to; None means
        /// nothing is pending, so a set that completes while None triggers no parse or event.
        /// </summary>
        private enum PageAction
        {
            ReadStatus = 0,
            Unlock = 1,
            WritePassword = 2,
            None = 3,
            ResetPassword = 4,
        }

        /// <summary>
        /// Supplies the short address for every command and is the target passed to
        /// UpdateQueueStartSequence.
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// Source of the subdevices searched for the Pwd2-1 page; the base constructor also
        /// receives it.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Replies gathered for the pending operation; cleared when an operation starts and
        /// whenever a reply is invalid or times out.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// Number of sequences framed for the pending operation, read from MemBankSequence right
        /// after building; completion is detected when the reply count equals it.
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// Deferred LINQ query over the subdevice's property list, set when the status read is
        /// built and enumerated again in ParseReadStatusResponse, so it sees the list as it is at
        /// parse time.
        /// </summary>
        private IEnumerable<MPCProperty> pwd2PasswordProperties;

        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// Overwritten by every call to ExtractPWD2PagePasswordSubdevice, including each read of
        /// IsSupported and IsMPCProgrammable, even when that call returns null.
        /// </summary>
        private SubDevice pwd2Subdevice;
        #endregion Private Variables

        #region CTOR
        /// <summary>
        /// Initializes a new instance of the <see cref="PWD2Page" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ecg Description.</param>
        /// <param name="controlGearBase">The base Control Gear.</param>
        /// <param name="isSlowProgramming">to slow programming mode <c>true</c> .</param>
        public PWD2Page(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            // Kept for subdevice lookup and queueing; the base class also receives the description
            // and the slow-programming flag.
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }
        #endregion CTOR

        #region Events
         /// <summary>
        /// On Process of Complete event complete.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// On Password Lock event complete.
        /// </summary>
        [SuppressMessage(
              "Microsoft.Design",
              "CA1009:DeclareEventHandlersCorrectly",
              Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action PWD2PageLockComplete;

        /// <summary>
        /// On Password Read event complete.
        /// </summary>
        [SuppressMessage(
              "Microsoft.Design",
              "CA1009:DeclareEventHandlersCorrectly",
              Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<ushort> PWD2PagePasswordReadComplete;

        /// <summary>
        /// On Password Read event complete.
        /// </summary>
        [SuppressMessage(
              "Microsoft.Design",
              "CA1009:DeclareEventHandlersCorrectly",
              Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<PwdStatusInfo> PWD2PagePasswordStatusReadComplete;

        /// <summary>
        /// On Password UnLock event complete.
        /// </summary>
        [SuppressMessage(
                "Microsoft.Design",
                "CA1009:DeclareEventHandlersCorrectly",
                Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action PWD2PageUnlockComplete;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value>
        ///   true if this instance is supported; otherwise, false.
        /// </value>
        public bool IsSupported 
        { 
            get 
            {
                // Searches all subdevices without the programmability filter; the page counts as
                // supported only when it is found and has at least one property.
                SubDevice subdevice = this.ExtractPWD2PagePasswordSubdevice(false);
                if (subdevice != null && subdevice.PropertyList != null && subdevice.PropertyList.Any())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            } 
        }

        /// <summary>
        /// Gets a value indicating whether this instance is programmable.
        /// </summary>
        /// <value>
        ///   true if this instance is MPC programmable; otherwise, false.
        /// </value>
        public bool IsMPCProgrammable
        {
            get
            {
                // Same test as IsSupported but only over subdevices passing IsProgrammable, so
                // this can be false where IsSupported is true, never the reverse.
                SubDevice subdevice = this.ExtractPWD2PagePasswordSubdevice(true);
                if (subdevice != null && subdevice.PropertyList != null && subdevice.PropertyList.Any())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion Properties

        #region Functions
        /// <summary>
        /// Extracts the pass word info.
        /// </summary>
        /// <returns>A string value with he Extracts Pass word Information</returns>
        public string ExtractPasswordInfoFromSubDevice()
        {
            SubDevice subDevice = this.ExtractPWD2PagePasswordSubdevice(false);
            if (subDevice != null)
            {
                // Matches the exact name case-insensitively and skips properties without a memory
                // allocation; the result is the set value of the property's scale.
                MPCProperty property = subDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd2-1:Password", StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    return property.Format.Scale.SetValue;
                }
            }

            // Empty string when the page or the property is missing.
            return string.Empty;
        }

        /// <summary>
        /// Extracts the Encry pass word info.
        /// </summary>
        /// <returns>A string value with he Encry pass word info</returns>
        public string ExtractEncryPasswordInfoFromSubDevice()
        {
            SubDevice subDevice = this.ExtractPWD2PagePasswordSubdevice(false);
            if (subDevice != null)
            {
                // Same lookup as ExtractPasswordInfoFromSubDevice, but for the encrypted password
                // property.
                MPCProperty property = subDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd2-1:EncryptedPassword", StringComparison.OrdinalIgnoreCase));
                if (property != null)
                {
                    return property.Format.Scale.SetValue;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the Password Status
        /// </summary>
        /// <param name="processCallback"></param>
        public void GetPasswordStatus(Action<PageProcessArgs> processCallback)
        {
            // The action is recorded before the support check, so it is already set when
            // NotSupported is raised.
            this.currentAction = PageAction.ReadStatus;

            if (!this.IsSupported)
            {
                // Reported through ProcessCompleted with no commands queued.
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            else
            {
                // Replies left from an earlier operation would otherwise count toward this one's
                // total.
                this.sequenceReceivedCollection.Clear();
                this.CreateGetPasswordDaliSequence();
                // E.g. a status property one byte long frames one read, so the first good reply
                // completes the status read.
                this.daliSequenceFramedCount = this.MemBankSequence.Count();
                // Queues the built sequence on the control gear; replies come back through
                // DaliSequenceResultHandler.
                this.UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Write the Password
        /// </summary>
        /// <param name="processCallback"></param>
        public void LockPassword(Action<PageProcessArgs> processCallback)
        {
            // Writing a password is the lock operation; its completion raises
            // PWD2PageLockComplete.
            this.currentAction = PageAction.WritePassword;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            else
            {
                this.sequenceReceivedCollection.Clear();
                // Neither unlock nor reset, so the password bytes come from ByteHandler and a
                // confirmation byte follows them.
                this.CreateWritePasswordDaliSequence(false, 0, false);
                this.daliSequenceFramedCount = this.MemBankSequence.Count();
                this.UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Reset the password to default (00..00)
        /// </summary>
        /// <param name="processCallback"></param>
        public void ResetPassword(Action<PageProcessArgs> processCallback)
        {
            // Completion of a reset raises PWD2PageLockComplete, as for a lock.
            this.currentAction = PageAction.ResetPassword;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            else
            {
                this.sequenceReceivedCollection.Clear();
                // The reset flag makes the written password zero, followed by the confirmation
                // checksum of those bytes.
                this.CreateWritePasswordDaliSequence(false, 0, true);
                this.daliSequenceFramedCount = this.MemBankSequence.Count();
                this.UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Unlocks the password.
        /// </summary>
        /// <param name="unlockCode">The unlock code.</param>
        /// <param name="processCallback"></param>
        public void UnlockPassword(ushort unlockCode, Action<PageProcessArgs> processCallback)
        {
            this.currentAction = PageAction.Unlock;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            this.sequenceReceivedCollection.Clear();
            // Unlock writes only the password bytes derived from unlockCode; no confirmation byte
            // is written.
            this.CreateWritePasswordDaliSequence(true, unlockCode);
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Extract the PW subdevice.
        /// </summary>
        /// <returns>Extract the PW subdevice</returns>
        public SubDevice ExtractPWD2PagePasswordSubdevice(bool checkProgrammable)
        {
            IEnumerable<SubDevice> subDevices;

            if (checkProgrammable)
            {
                // IsProgrammable filters the subdevices before both searches below.
                subDevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            }
            else
            {
                subDevices = this.ecgDescription.SubDevices;
            }

            // Materialized once so the two queries below do not rerun the filter.
            SubDevice[] devices = subDevices as SubDevice[] ?? subDevices.ToArray();

            // Deferred query for lockable subdevices at the Pwd2 protection level with Programming
            // set; only whether it is empty matters.
            var currentPageDevice = devices.Where(x => x.Lockable && x.PWDProtected == PWDProtected.Pwd2 && x.Programming);
            // The field is set here even when null is returned below.
            this.pwd2Subdevice = devices.FirstOrDefault(x => x.PgmName.Equals("Pwd2-1", StringComparison.OrdinalIgnoreCase));

            // Null is returned when a Pwd2-1 subdevice exists but is not itself programming and no
            // lockable Pwd2 subdevice is programming; when no Pwd2-1 subdevice exists the result
            // is null anyway.
            if (!currentPageDevice.Any() && this.pwd2Subdevice != null && !this.pwd2Subdevice.Programming)
            {
                return null;
            }

            return this.pwd2Subdevice;
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// This method creates get password DALI sequence that are required for reading password
        /// </summary>
        private void CreateGetPasswordDaliSequence()
        {
            this.Reset();

            SubDevice subDeviceOpenPasswordPage = this.ExtractPWD2PagePasswordSubdevice(false);
            if (subDeviceOpenPasswordPage != null)
            {
                // Matches by upper-cased substring, so any property whose name contains
                // Pwd2-1:PwdStatusInfo, e.g. Pwd2-1:PwdStatusInfo-PwdLocked, qualifies.
                this.pwd2PasswordProperties = subDeviceOpenPasswordPage.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Pwd2-1:PwdStatusInfo".ToUpper()));

                // Only the first match decides which bytes are read; the other matches are decoded
                // later from the same replies through GetValue.
                MPCProperty mpcPropertyIndex = this.pwd2PasswordProperties.FirstOrDefault();

                if (mpcPropertyIndex == null)
                {
                    // Without a status property no read commands are added.
                    return;
                }

                byte bank = mpcPropertyIndex.Allocation.MemAddress.Bank;
                byte byteField = (byte)mpcPropertyIndex.Allocation.MemAddress.ByteField;
                // At least one byte is read when the property has only a bit width: ByteCount 0
                // with BitCount 3 gives 1, ByteCount 2 gives 2, and both zero gives no reads.
                byte byteCount = (byte)Math.Max(mpcPropertyIndex.Allocation.Size.ByteCount, mpcPropertyIndex.Allocation.Size.BitCount > 0 ? 1 : 0);

                for (byte byteNumber = 0; byteNumber < byteCount; byteNumber++)
                {
                    // Each read targets the next consecutive byte of the same bank at the gear's
                    // short address.
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, bank, byteField, this.GetComment(mpcPropertyIndex), false);
                    byteField++;
                }
            }
        }

        /// <summary>
        /// This method creates write password DALI sequence that are required for writing password
        /// </summary>
        /// <param name="toUnlock">if set to <c>true</c> [to unlock].</param>
        /// <param name="unlockCode">The unlock code.</param>
        /// <param name="resetPasword">if set to <c>true</c> [reset pasword].</param>
        private void CreateWritePasswordDaliSequence(bool toUnlock, ushort unlockCode, bool resetPasword = false)
        {
            this.Reset();
            SubDevice subDeviceOpenPasswordPage = this.ExtractPWD2PagePasswordSubdevice(false);

            if (subDeviceOpenPasswordPage == null)
            {
                // With no Pwd2-1 subdevice no write commands are added.
                return;
            }

            // Exact, case-insensitive name match, unlike the substring matches used for the status
            // and confirmation properties.
            var passwordDevice = subDeviceOpenPasswordPage.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd2-1:Password", StringComparison.OrdinalIgnoreCase));
            byte[] writeValues = null;

            if (passwordDevice != null)
            {
                byte bank = passwordDevice.Allocation.MemAddress.Bank;
                byte byteField = (byte)passwordDevice.Allocation.MemAddress.ByteField;
                byte byteCount = (byte)Math.Max(passwordDevice.Allocation.Size.ByteCount, passwordDevice.Allocation.Size.BitCount > 0 ? 1 : 0);

                if (toUnlock)
                {
                    // FormatScaleHandler derives the bytes to write from the code and the password
                    // property.
                    writeValues = this.FormatScaleHandler(unlockCode, passwordDevice);
                }
                else if (resetPasword)
                {
                    // Reset writes the value zero through the same conversion as an unlock code.
                    writeValues = this.FormatScaleHandler(0000, passwordDevice);
                }
                else
                {
                    // ByteHandler may change both the count and the array, which is why both are
                    // passed by reference.
                    this.ByteHandler(ref byteCount, ref writeValues, passwordDevice);
                }

                // When no bytes were produced nothing is written here, and the confirmation below
                // is skipped too because its checksum needs these bytes.
                if (writeValues != null)
                {
                    for (byte byteNumber = 0; byteNumber < byteCount; byteNumber++)
                    {
                        // One write per byte at consecutive addresses; writeValues must hold at
                        // least byteCount entries.
                        this.AddWriteDaliCommandToDaliSequence(bank, byteField, writeValues[byteNumber], this.GetComment(passwordDevice), this.controlGearBase.ShortAddress, false);
                        byteField++;
                    }
                }
            }

            // Lock and reset follow the password with a confirmation write; unlock does not.
            if (!toUnlock)
            {
                var confirmationDevice = subDeviceOpenPasswordPage.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Pwd2-1:PwdConfirm".ToUpper()));
                if (confirmationDevice != null)
                {
                    byte bank = confirmationDevice.Allocation.MemAddress.Bank;
                    byte byteField = (byte)confirmationDevice.Allocation.MemAddress.ByteField;
                    byte byteCount = (byte)Math.Max(confirmationDevice.Allocation.Size.ByteCount, confirmationDevice.Allocation.Size.BitCount > 0 ? 1 : 0);

                    byte[] writecheckSumValues = null;
                    if (writeValues != null)
                    {
                        // The checksum is the low byte of the sum of the first two password bytes,
                        // e.g. 0x12 + 0xF0 = 0x102 gives 0x02; writeValues must hold at least two
                        // bytes.
                        byte writeCheckSumValue = (byte)(writeValues[1] + writeValues[0]);
                        writecheckSumValues = new byte[1] { writeCheckSumValue };
                    }

                    if (writecheckSumValues != null)
                    {
                        for (byte byteNumber = 0; byteNumber < byteCount; byteNumber++)
                        {
                            // The checksum array has one entry, so this writes it once for a
                            // one-byte confirmation property.
                            this.AddWriteDaliCommandToDaliSequence(bank, byteField, writecheckSumValues[byteNumber], this.GetComment(confirmationDevice), this.controlGearBase.ShortAddress, false);
                            byteField++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes the status flags from the collected replies and publishes them; called from
        /// DaliSequenceResultHandler once every read has answered.
        /// </summary>
        private void ParseReadStatusResponse()
        {
            var pwdStatusInfo = new PwdStatusInfo();
            foreach (var property in this.pwd2PasswordProperties)
            {
                // GetValue extracts this property's value from the replies, and Convert.ToBoolean
                // turns a numeric result into true when it is nonzero.
                dynamic val = this.GetValue(property, this.sequenceReceivedCollection);

                // Names are compared exactly and case-sensitively here; matched properties with
                // other names are read but leave the status unchanged.
                if (property.PgmName == "Pwd2-1:PwdStatusInfo-PwdSet")
                {
                    pwdStatusInfo.PWdSet = Convert.ToBoolean(val);
                }
                else if (property.PgmName == "Pwd2-1:PwdStatusInfo-PwdLocked")
                {
                    pwdStatusInfo.PwdLocked = Convert.ToBoolean(val);
                }
                else if (property.PgmName == "Pwd2-1:PwdStatusInfo-TimeLock")
                {
                    pwdStatusInfo.TimeLock = Convert.ToBoolean(val);
                }
                else if (property.PgmName == "Pwd2-1:PwdStatusInfo-Unused")
                {
                    pwdStatusInfo.Unused = Convert.ToBoolean(val);
                }
            }

            // Raised on a separate task, so DaliSequenceResultHandler returns without waiting for
            // the subscribers.
            Task.Factory.StartNew(() =>
            {
                this.RaisePasswordReadStatusCompleted(pwdStatusInfo);
            });
        }

        /// <summary>
        /// Raises the password read complete event.
        /// </summary>
        /// <param name="password">The password.</param>
        private void RaisePasswordReadCompleted(ushort password)
        {
            // Does nothing when no handler is subscribed; the other Raise methods below follow the
            // same pattern.
            if (this.PWD2PagePasswordReadComplete != null)
            {
                this.PWD2PagePasswordReadComplete(password);
            }
        }

        /// <summary>
        /// Raises the password read status complete event.
        /// </summary>
        /// <param name="pwdStatusInfo">The password status.</param>
        private void RaisePasswordReadStatusCompleted(PwdStatusInfo pwdStatusInfo)
        {
            if (this.PWD2PagePasswordStatusReadComplete != null)
            {
                this.PWD2PagePasswordStatusReadComplete(pwdStatusInfo);
            }
        }

        /// <summary>
        /// Raises the process complete event.
        /// </summary>
        /// <param name="processResult">The process result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            if (this.ProcessCompleted != null)
            {
                // The page itself is passed as the sender.
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }

        /// <summary>
        /// Raises the PWD2 page complete event.
        /// </summary>
        private void RaisePWD2LockComplete()
        {
            if (this.PWD2PageLockComplete != null)
            {
                this.PWD2PageLockComplete();
            }
        }

        /// <summary>
        /// Raises the PWD2 page unlock complete event.
        /// </summary>
        private void RaisePWD2UnlockComplete()
        {
            if (this.PWD2PageUnlockComplete != null)
            {
                this.PWD2PageUnlockComplete();
            }
        }
        #endregion

        #region Override
        /// <summary>
        /// Triggers after the control gear base executed dali sequence.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        /// <param name="sequence">The sequence.</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // A failed reply discards everything gathered so far, so the dispatch below never runs
            // over a set that includes replies from before the failure.
            if (sequence.ReplyType == TypeReply.Invalid ||
                sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                this.sequenceReceivedCollection.Clear();
                return;
            }

            this.sequenceReceivedCollection.Add(sequence);

            // E.g. a lock that writes two password bytes and one confirmation byte frames three
            // sequences, and the third good reply triggers the dispatch.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.ReadStatus)
                {
                    this.ParseReadStatusResponse();
                }
                else if (this.currentAction == PageAction.Unlock)
                {
                    // Completion events run on their own task, like the status event.
                    Task.Factory.StartNew(this.RaisePWD2UnlockComplete);
                }
                else if (this.currentAction == PageAction.WritePassword || this.currentAction == PageAction.ResetPassword)
                {
                    Task.Factory.StartNew(this.RaisePWD2LockComplete);
                }

                // Cleared so that no operation stays pending once its replies are handled; a new
                // public call sets it again.
                this.currentAction = PageAction.None;
            }
        }
        #endregion Override
    }
}
