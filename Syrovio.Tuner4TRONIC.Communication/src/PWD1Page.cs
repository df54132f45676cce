/*
 * Drives the password-protection memory bank of a DALI control gear: it reads the password status,
 * writes a new password, or writes an unlock code. Each public operation records which action is
 * pending and checks that the device description has a usable "Pwd1-1" subdevice. It then builds
 * read or write commands from that subdevice's property allocations, stores how many commands were
 * framed, and queues them for the control gear. Replies come back one at a time through
 * DaliSequenceResultHandler. Once the number of replies equals the framed count, the pending
 * action picks which completion event is raised on a separate task, and the action is reset to
 * None. The class keeps one pending action and one reply list, so a new operation started before
 * replies finish replaces both.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;
    using Syrovio.Tuner4TRONIC.DataModel;

    /// <summary>
    /// PWD1 Page of the memory bank
    /// </summary>
    public class PWD1Page : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// PageAction
        /// </summary>
        private enum PageAction : int
        {
            /// <summary>
            /// Read status
            /// </summary>
            ReadStatus,

            /// <summary>
            /// Unlock
            /// </summary>
            Unlock,

            /// <summary>
            /// Write password
            /// </summary>
            WritePassword,

            /// <summary>
            /// None
            /// </summary>
            None
        }

        /// <summary>
        /// controlGearBase
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// ecgDescription
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// sequenceReceivedCollection
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// currentAction
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// daliSequenceFramedCount
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// pwd1PasswordProperties
        /// </summary>
        private IEnumerable<MPCProperty> pwd1PasswordProperties;

        /// <summary>
        /// pwd1Subdevice
        /// </summary>
        private SubDevice pwd1Subdevice;

        /// <summary>
        /// Initializes a new instance of the <see cref="PWD1Page" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG Description</param>
        /// <param name="controlGearBase">The control gear base</param>
        /// <param name="isSlowProgramming">To check the type of programming</param>
        public PWD1Page(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            // The description is searched afresh on every subdevice lookup. The control gear
            // supplies the short address for every command and is the target passed when the
            // sequence is queued.
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// ProcessCompleted Event handler
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// PWD1 Page Lock Complete Event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action PWD1PageLockComplete;

        /// <summary>
        /// PWD1 Page Password Read Complete Event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<ushort> PWD1PagePasswordReadComplete;

        /// <summary>
        /// PWD1 Page Password Status Read Complete Event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<PwdStatusInfo> PWD1PagePasswordStatusReadComplete;

        /// <summary>
        /// PWD1 Page Unlock Complete Event
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action PWD1PageUnlockComplete;

        /// <summary>
        /// Gets a value indicating whether [PWD1 memory bank supported]
        /// </summary>
        public bool IsSupported
        {
            get
            {
                // Uses the unfiltered subdevice list. Support therefore depends only on the
                // "Pwd1-1" lookup rules and a non-empty property list, not on programmability.
                SubDevice subDevice = this.ExtractPWD1PagePasswordSubdevice(false);
                if (subDevice != null && subDevice.PropertyList != null && subDevice.PropertyList.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [PWD1 memory bank mpc programmable]
        /// </summary>
        public bool IsMPCProgrammable
        {
            get
            {
                // Unlike IsSupported, only subdevices accepted by the base IsProgrammable check
                // are searched. A device can therefore be supported without being MPC
                // programmable.
                SubDevice subDevice = this.ExtractPWD1PagePasswordSubdevice(true);
                if (subDevice != null && subDevice.PropertyList != null && subDevice.PropertyList.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// To Handle dali sequence Result of the memory bank
        /// </summary>
        /// <param name="port">Port Name</param>
        /// <param name="result">Result of Sequence</param>
        /// <param name="sequence">DaliSequence</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // An invalid or timed-out reply discards every reply gathered so far and ends the
            // operation. No completion event is raised, and currentAction keeps its value.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                this.sequenceReceivedCollection.Clear();
                return;
            }

            this.sequenceReceivedCollection.Add(sequence);
            // Completion is detected only by an exact match with the number of commands framed by
            // the last operation. For example, with two read commands framed, the second good
            // reply triggers dispatch. Replies arriving after that are appended but never match
            // again.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                switch (this.currentAction)
                {
                    case PageAction.ReadStatus:
                        this.ParseReadStatusResponse();
                        break;
                    case PageAction.Unlock:
                        // The unlock and lock events are raised on a thread-pool task, so
                        // subscribers do not run inside this reply callback.
                        Task.Factory.StartNew(this.RaisePWD1UnlockComplete);
                        break;
                    case PageAction.WritePassword:
                        Task.Factory.StartNew(this.RaisePWD1LockComplete);
                        break;
                    default:
                        break;
                }

                // Clearing the action makes any later exact count match dispatch nothing until a
                // new operation sets it again.
                this.currentAction = PageAction.None;
            }
        }

        /// <summary>
        /// Extract PWD1 Page Password
        /// </summary>
        /// <returns>Password value</returns>
        public string ExtractPasswordInfoFromSubDevice()
        {
            SubDevice subDevice = this.ExtractPWD1PagePasswordSubdevice(false);
            if (subDevice != null)
            {
                // A property is matched only if it has a memory allocation and its name equals
                // "Pwd1-1:Password", ignoring case. The first such property wins.
                MPCProperty passwordProperty = subDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd1-1:Password", StringComparison.OrdinalIgnoreCase));
                if (passwordProperty != null)
                {
                    return passwordProperty.Format.Scale.SetValue;
                }
            }

            // An empty string covers both a missing subdevice and a missing password property.
            return string.Empty;
        }

        /// <summary>
        /// Extract PWD1 Page Encrypted Password
        /// </summary>
        /// <returns>Encrypted password value</returns>
        public string ExtractEncryPasswordInfoFromSubDevice()
        {
            SubDevice subDevice = this.ExtractPWD1PagePasswordSubdevice(false);
            if (subDevice != null)
            {
                // This uses the same lookup as ExtractPasswordInfoFromSubDevice but for the
                // "Pwd1-1:EncryptedPassword" property. It returns the configured value text, not a
                // value read from the device.
                MPCProperty passwordProperty = subDevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd1-1:EncryptedPassword", StringComparison.OrdinalIgnoreCase));
                if (passwordProperty != null)
                {
                    return passwordProperty.Format.Scale.SetValue;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets Password status
        /// </summary>
        /// <param name="processCallback">process Callback</param>
        public void GetPasswordStatus(Action<PageProcessArgs> processCallback)
        {
            // The action is recorded before the support check. When unsupported, ProcessCompleted
            // reports NotSupported and currentAction stays ReadStatus.
            this.currentAction = PageAction.ReadStatus;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            // Replies left over from an earlier operation are dropped, so the count comparison
            // starts from zero.
            this.sequenceReceivedCollection.Clear();
            this.CreateGetPasswordDaliSequence();
            // If no read command was added, for example because no status property exists, this
            // count is zero. Every accepted reply raises the list to at least one, so no dispatch
            // ever follows.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Locks the password.
        /// </summary>
        /// <param name="processCallback">The process callback</param>
        public void LockPassword(Action<PageProcessArgs> processCallback)
        {
            this.currentAction = PageAction.WritePassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            this.sequenceReceivedCollection.Clear();
            // Locking writes the configured password and then its confirm byte. The unlock code
            // argument is ignored here.
            this.CreateWritePasswordDaliSequence(false, 0);
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Unlock the password
        /// </summary>
        /// <param name="unlockCode">Unlock Code</param>
        /// <param name="processCallback">Process Callback of the read Status</param>
        public void UnlockPassword(ushort unlockCode, Action<PageProcessArgs> processCallback)
        {
            this.currentAction = PageAction.Unlock;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            this.sequenceReceivedCollection.Clear();
            // Unlocking writes only the password bytes, formatted from the supplied code. No
            // confirm byte is written.
            this.CreateWritePasswordDaliSequence(true, unlockCode);
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Extract PWD1 Page Password Subdevice
        /// </summary>
        /// <param name="checkProgrammable">Check for Programmable of Subdevice</param>
        /// <returns>SubDevice</returns>
        public SubDevice ExtractPWD1PagePasswordSubdevice(bool checkProgrammable)
        {
            IEnumerable<SubDevice> subDevices;
            if (checkProgrammable)
            {
                // IsProgrammable comes from the base class. Only subdevices it accepts are
                // considered.
                subDevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            }
            else
            {
                subDevices = this.ecgDescription.SubDevices;
            }

            // The list is materialised once, reusing it when it is already an array, so both
            // queries below enumerate the same snapshot.
            var subDeviceArray = subDevices as SubDevice[] ?? subDevices.ToArray();
            // These are subdevices marked lockable, protected by password 1, and
            // programming-enabled. This query is only tested for emptiness below.
            var lockableSubdevices = subDeviceArray.Where(x => x.Lockable && x.PWDProtected == PWDProtected.Pwd1 && x.Programming);

            // Each call overwrites the cached field with the first subdevice named "Pwd1-1"
            // (case-insensitive), or with null when none exists.
            this.pwd1Subdevice = subDeviceArray.FirstOrDefault(x => x.PgmName.Equals("Pwd1-1", StringComparison.OrdinalIgnoreCase));

            // Null is returned only when no lockable subdevice exists and "Pwd1-1" exists but has
            // programming disabled. A missing "Pwd1-1" also yields null, through the return below.
            if ((!lockableSubdevices.Any()) && (this.pwd1Subdevice != null && (!this.pwd1Subdevice.Programming)))
            {
                return null;
            }

            // "Pwd1-1" is returned even with programming disabled, as long as some other subdevice
            // qualifies as lockable.
            return this.pwd1Subdevice;
        }

        /// <summary>
        /// To create the dali sequence for the memory bank
        /// </summary>
        private void CreateGetPasswordDaliSequence()
        {
            // The base Reset is called before any command is added. The count taken by the caller
            // then reflects this build.
            this.Reset();
            SubDevice pwdSubDevices = this.ExtractPWD1PagePasswordSubdevice(false);

            if (pwdSubDevices != null)
            {
                // The match is a case-insensitive "contains", so it picks up every status field
                // such as "Pwd1-1:PwdStatusInfo-PwdSet". The query is stored unevaluated and
                // enumerated again when replies are parsed.
                this.pwd1PasswordProperties = pwdSubDevices.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains("Pwd1-1:PwdStatusInfo".ToUpper()));

                // Only the first matching property's allocation decides which bytes are read. The
                // other status fields are expected to be decoded from those same replies.
                var password = this.pwd1PasswordProperties.FirstOrDefault();

                if (password == null)
                {
                    return;
                }

                byte bank = password.Allocation.MemAddress.Bank;
                byte offSetAddress = (byte)password.Allocation.MemAddress.ByteField;
                // Bytes to access: the allocation's byte count, or one when it has no whole byte
                // but some bits. For example, ByteCount 0 and BitCount 1 gives one read. ByteCount
                // 2 gives two reads at consecutive offsets.
                byte wordSize = (byte)(Math.Max((int)password.Allocation.Size.ByteCount, password.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte wordCount = 0; wordCount < wordSize; wordCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, bank, offSetAddress, this.GetComment(password), false);
                    offSetAddress++;
                }
            }
        }

        /// <summary>
        /// Creates the write password dali sequence.
        /// </summary>
        /// <param name="toUnlock">if set to <c>true</c> [the data needs to be like to unlock i.e; Datalow = 0x00 and Datahigh = unlockCode (LSB of the Upper byte)].</param>
        /// <param name="unlockCode">The unlock code.</param>
        private void CreateWritePasswordDaliSequence(bool toUnlock, ushort unlockCode)
        {
            this.Reset();
            SubDevice pwdSubDevices = this.ExtractPWD1PagePasswordSubdevice(false);

            if (pwdSubDevices == null)
            {
                return;
            }

            // When the password property is missing, no password bytes are written. In lock mode
            // the confirm step still runs, but it has no value to write.
            var password = pwdSubDevices.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd1-1:Password", StringComparison.OrdinalIgnoreCase));

            byte[] passwordValue = null;

            if (password != null)
            {
                byte bank = password.Allocation.MemAddress.Bank;
                byte offSetAddress = (byte)password.Allocation.MemAddress.ByteField;
                byte wordSize = (byte)(Math.Max((int)password.Allocation.Size.ByteCount, password.Allocation.Size.BitCount > 0 ? 1 : 0));

                if (toUnlock)
                {
                    // For unlock, the base FormatScaleHandler turns the 16-bit code into bytes
                    // using the password property's format.
                    passwordValue = this.FormatScaleHandler(unlockCode, password);
                }
                else
                {
                    // For lock, the base ByteHandler fills the bytes from the property and may
                    // also change how many bytes are written, through the ref wordSize.
                    this.ByteHandler(ref wordSize, ref passwordValue, password);
                }

                // Writing indexes passwordValue up to wordSize, one byte per consecutive address
                // starting at the allocation's offset.
                if (passwordValue != null)
                {
                    for (byte wordCount = 0; wordCount < wordSize; wordCount++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(bank, offSetAddress, passwordValue[wordCount], this.GetComment(password), this.controlGearBase.ShortAddress);
                        offSetAddress++;
                    }
                }
            }

            // The confirm byte is written after the password bytes, and only when locking.
            if (!toUnlock)
            {
                var passwordConfirm = pwdSubDevices.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("Pwd1-1:PwdConfirm", StringComparison.OrdinalIgnoreCase));

                if (passwordConfirm != null)
                {
                    byte bank = passwordConfirm.Allocation.MemAddress.Bank;
                    byte offSetAddress = (byte)passwordConfirm.Allocation.MemAddress.ByteField;
                    byte wordSize = (byte)(Math.Max((int)passwordConfirm.Allocation.Size.ByteCount, passwordConfirm.Allocation.Size.BitCount > 0 ? 1 : 0));
                    byte[] passwordConfirmValue = null;

                    if (passwordValue != null)
                    {
                        // The confirm value is the low byte of the sum of the first two password
                        // bytes. For example, 0x12 + 0xF5 = 0x107, which gives 0x07. This reads
                        // both passwordValue[0] and passwordValue[1], so the password must yield
                        // at least two bytes.
                        byte checksum = (byte)(passwordValue[1] + passwordValue[0]);
                        passwordConfirmValue = new byte[1] { checksum };
                    }

                    if (passwordConfirmValue != null)
                    {
                        // The confirm value holds a single byte. Each loop pass writes the element
                        // at its own index, to successive addresses.
                        for (byte wordCount = 0; wordCount < wordSize; wordCount++)
                        {
                            this.AddWriteDaliCommandToDaliSequence(bank, offSetAddress, passwordConfirmValue[wordCount], this.GetComment(passwordConfirm), this.controlGearBase.ShortAddress);
                            offSetAddress++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parse the response of read status of the memory bank
        /// </summary>
        private void ParseReadStatusResponse()
        {
            PwdStatusInfo pwdStatusInfo = new PwdStatusInfo();
            // Re-enumerating the stored query re-runs the name filter over the subdevice's current
            // property list.
            foreach (var property in this.pwd1PasswordProperties)
            {
                // The base GetValue decodes this property's value from the collected replies.
                dynamic value = this.GetValue(property, this.sequenceReceivedCollection);

                // Names are compared exactly here, case included, unlike the case-insensitive
                // filter that collected them. Any property not named below, including a bare
                // "Pwd1-1:PwdStatusInfo", is skipped. Its decoded value is then unused.
                if (property.PgmName == "Pwd1-1:PwdStatusInfo-PwdSet")
                {
                    // Convert.ToBoolean maps any non-zero numeric value to true and zero to false.
                    pwdStatusInfo.PWdSet = Convert.ToBoolean(value);
                }
                else if (property.PgmName == "Pwd1-1:PwdStatusInfo-PwdLocked")
                {
                    pwdStatusInfo.PwdLocked = Convert.ToBoolean(value);
                }
                else if (property.PgmName == "Pwd1-1:PwdStatusInfo-TimeLock")
                {
                    pwdStatusInfo.TimeLock = Convert.ToBoolean(value);
                }
                else if (property.PgmName == "Pwd1-1:PwdStatusInfo-Unused")
                {
                    pwdStatusInfo.Unused = Convert.ToBoolean(value);
                }
            }

            // The status event is raised on a thread-pool task. The status object is built in full
            // before the task starts.
            Task.Factory.StartNew(() => { this.RaisePasswordReadStatusCompleted(pwdStatusInfo); });
        }

        /// <summary>
        /// Raise PWD1 Page Password Read Completed
        /// </summary>
        /// <param name="password">Password</param>
        private void RaisePasswordReadCompleted(ushort password)
        {
            // The event is invoked only when a subscriber is attached.
            if (this.PWD1PagePasswordReadComplete != null)
            {
                this.PWD1PagePasswordReadComplete(password);
            }
        }

        /// <summary>
        /// Raise PWD1 Page Password Status Read Completed
        /// </summary>
        /// <param name="pwdStatusInfo">PwdStatusInfo</param>
        private void RaisePasswordReadStatusCompleted(PwdStatusInfo pwdStatusInfo)
        {
            // With no subscriber attached, the parsed status is discarded.
            if (this.PWD1PagePasswordStatusReadComplete != null)
            {
                this.PWD1PagePasswordStatusReadComplete(pwdStatusInfo);
            }
        }

        /// <summary>
        /// Invokes the event handler for the process completion.
        /// </summary>
        /// <param name="processResult">The process result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            // The page itself is passed as the sender, and the result is wrapped in new arguments.
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }

        /// <summary>
        /// Raise PWD1 Lock Completed
        /// </summary>
        private void RaisePWD1LockComplete()
        {
            // The event is raised once every lock write has been answered without an invalid or
            // timed-out reply.
            if (this.PWD1PageLockComplete != null)
            {
                this.PWD1PageLockComplete();
            }
        }

        /// <summary>
        /// Raise PWD1 Unlock Completed
        /// </summary>
        private void RaisePWD1UnlockComplete()
        {
            // The event is raised once every unlock write has been answered without an invalid or
            // timed-out reply.
            if (this.PWD1PageUnlockComplete != null)
            {
                this.PWD1PageUnlockComplete();
            }
        }
    }
}
