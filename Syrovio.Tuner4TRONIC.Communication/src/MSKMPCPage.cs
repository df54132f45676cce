/*
 * Reads and writes the password, password-status and permission entries in the memory banks of one
 * DALI control gear, finding each entry through the sub-device properties of the ECG description.
 * Each entry method records an action, builds a command list with one read or write per allocated
 * byte, stores how many commands it holds, and starts the queue for the gear. Replies arrive in
 * DaliSequenceResultHandler, which collects them until that count is reached. It then parses them
 * or raises the event that matches the recorded action. Each entry method clears the replies and
 * overwrites the action, so operations must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;


namespace Syrovio.Tuner4TRONIC.Communication
{
   /// <summary>
   /// Two properties report whether the password sub-device exists. Some helpers only read values
   /// from the description or build permission lists, without any exchange with the gear. Building
   /// memory-bank commands, decoding values and converting bytes are done by base class helpers
   /// that this class calls.
   /// </summary>
   public class MSKMPCPage : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// Tells which operation the collected replies belong to, and DaliSequenceResultHandler
        /// switches on it when the last reply arrives. Every value is fixed explicitly. None (8) is
        /// the starting state, and the handler has no branch for it, so nothing is raised.
        /// </summary>
        private enum PageAction
        {
            ReadMasterPasswordStatus = 0,
            ReadServicePasswordStatus = 1,
            UnlockMasterPassword = 2,
            UnlockServicePassword = 3,
            WriteMasterPassword = 4,
            WriteServicePassword = 5,
            ReadPermissionService = 6,
            ReadPermissionUser = 7,
            None = 8,
            ReadMasterPassword = 9,
            ReadServicePassword = 10



        }

        /// <summary>
        /// The target gear. Its ShortAddress goes into every read and write command, and it is
        /// passed to UpdateQueueStartSequence to start each run.
        /// </summary>
        private readonly ControlGearBase controlGearBase;
        /// <summary>
        /// Holds the sub-device list. The password sub-device is searched in it, and
        /// GetListofInsufficientPermissionValue takes all programmable properties from it.
        /// </summary>
        private readonly ECGDescription ecgDescription;
        /// <summary>
        /// Replies of the current run, in arrival order, from which GetValue decodes property
        /// values. Each entry method clears it before building, and so does any invalid or
        /// timed-out reply.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();
        /// <summary>
        /// Set at the start of every entry method, before the support check, so it reflects the
        /// latest request even when that request ended as NotSupported.
        /// </summary>
        private PageAction currentAction = PageAction.None;
        /// <summary>
        /// Number of commands in MemBankSequence when the run started. A run counts as complete
        /// when the reply list reaches exactly this number.
        /// </summary>
        private int daliSequenceFramedCount;
        /// <summary>
        /// Property sets cached by the CreateGet...DaliSequence builders and read back by the
        /// matching Parse method, so a parse works on the set chosen when its sequence was built.
        /// Each stays null until its builder has found the password sub-device.
        /// </summary>
        private IEnumerable<MPCProperty> masterPasswordStatusInfoProperties;
        private IEnumerable<MPCProperty> servicePasswordStatusInfoProperties;
        private IEnumerable<MPCProperty> permissionserviceProperties;
        private IEnumerable<MPCProperty> permissionuserProperties;
        private IEnumerable<MPCProperty> masterPasswordProperties;
        private IEnumerable<MPCProperty> servicePasswordProperties;
        /// <summary>
        /// Initializes a new instance of the <see cref="MSKMPCPage"/> class.
        /// </summary>
        /// <param name="ecgDescription">The ecg description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming">if set to <c>true</c> [is slow programming].</param>
        public MSKMPCPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// Occurs when [process completed].
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Occurs when [MSK read master password status complete].
        /// </summary>
        public event EventHandler<MSKPagePwdStatusInfo> MSKPageMasterPasswordStatusReadComplete;

        /// <summary>
        /// Occurs when [MSK read service password status complete].
        /// </summary>
        public event EventHandler<MSKPagePwdStatusInfo> MSKPageServicePasswordStatusReadComplete;

        /// <summary>
        /// Occurs when [MSK read password complete].
        /// </summary>
        public event Action<string> MSKPagePasswordReadComplete;

        /// <summary>
        /// Occurs when [MSK program process occurs].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action MSKPageProgramComplete;

        /// <summary>
        /// Occurs when [MSK Master password unlock process occurs].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action MSKPageMasterPasswordUnlockComplete;

        /// <summary>
        /// Occurs when [MSK Service password unlock occures].
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action MSKPageServicePasswordUnlockComplete;

       
        /// <summary>
        /// Occurs when [MSK read permission level complete].
        /// </summary>
        public event EventHandler<MSKPagePermissionLevelData> MSKPagePermissionLevelReadComplete;

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupported
        {
            // True only when the password sub-device exists among all sub-devices, programmable or
            // not, and has at least one property. Every entry method checks this first.
            get
            {
                SubDevice subdevice = ExtractMSKPagePasswordSubdevice(false);
                if (subdevice != null && subdevice.PropertyList != null && subdevice.PropertyList.Any())
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is MPC programmable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is MPC programmable; otherwise, <c>false</c>.
        /// </value>
        public bool IsMPCProgrammable
        {
            get
            {
                // Same test as IsSupported, but the search is limited to sub-devices passing
                // IsProgrammable, so a gear can be supported yet not MPC programmable.
                SubDevice subdevice = ExtractMSKPagePasswordSubdevice(true);
                if (subdevice != null && subdevice.PropertyList != null && subdevice.PropertyList.Any())
                    return true;

                return false;
            }
        }

        /// <summary>
        /// DALI the sequence result handler
        /// </summary>
        /// <param name="port">The port</param>
        /// <param name="result">The result</param>
        /// <param name="sequence">The DALI sequence</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // An invalid reply, a reply timeout or a sequence timeout drops everything collected
            // so far. It then returns without parsing or raising any event.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                sequenceReceivedCollection.Clear();
                return;
            }

            // Replies are counted, not matched to commands. Example: a four-byte password read
            // queues four reads, and the fourth good reply starts parsing. If the second reply
            // times out, the list is emptied and the two later replies only bring it to 2, so that
            // run raises nothing.
            sequenceReceivedCollection.Add(sequence);
            if (daliSequenceFramedCount != sequenceReceivedCollection.Count)
            {
                return;
            }

            // Dispatches on the action recorded by the entry method. Status, password and
            // permission reads are parsed from the collected replies. Unlocks and writes only
            // signal completion and never look at reply content.
            if (currentAction == PageAction.ReadMasterPasswordStatus)
            {
                ParseReadMasterPasswordStatusResponse();
            }
            else if (currentAction == PageAction.ReadServicePasswordStatus)
            {
                ParseReadServicePasswordStatusResponse();
             }
            else if (currentAction == PageAction.UnlockMasterPassword)
            {
                this.RaiseMasterPWDUnlockComplete();
            }
            else if (currentAction == PageAction.UnlockServicePassword)
            {
                this.RaiseServicePWDUnlockComplete();
            }
            else if (currentAction == PageAction.WriteMasterPassword)
            {
                // Master-mode and service-mode programming share the one completion event,
                // MSKPageProgramComplete.
                this.RaiseMSKPageProgramCompleted();
            }
            else if (currentAction == PageAction.WriteServicePassword)
            {
                this.RaiseMSKPageProgramCompleted();
            }
            else if (currentAction == PageAction.ReadPermissionService)
            {
                this.ParseReadPermissionServiceDataResponse();
            }
            else if (currentAction == PageAction.ReadPermissionUser)
            {
                this.ParseReadPermissionUserDataResponse();
            }
            else if (currentAction == PageAction.ReadMasterPassword)
            {
                this.ParseReadMasterPasswordResponse();
            }
            else if (currentAction == PageAction.ReadServicePassword)
            {
                this.ParseServicePasswordResponse();
            }



        }

        /// <summary>
        /// Extracts the master password information from sub device.
        /// </summary>
        /// <returns></returns>
        internal string ExtractMasterPasswordInfoFromSubDevice()
        {
            // Returns the SetValue text of the master password property's Format.Scale, taken from
            // the description without any exchange with the gear. If the sub-device, the property
            // or its format is absent, it returns an empty string.
            IConfigurationLock configurationLockFeatureMPCProperties = null;

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice != null)
            {
                // The literal set is chosen by exact, case-sensitive name. A sub-device with any
                // other name leaves it null, so no property is searched and the method returns an
                // empty string.
                if (subdevice.PgmName == "MSK-0")
                    configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();
                else if (subdevice.PgmName == "PwmConfig-0")
                    configurationLockFeatureMPCProperties = new PgmNameLiterals.MPCPWMConfig();

                MPCProperty prop = null;

                if (configurationLockFeatureMPCProperties != null)
                {
                    // Only properties that have an Allocation qualify, and the name comparison
                    // ignores case.
                    prop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfigurationLockMasterPWD, StringComparison.OrdinalIgnoreCase));
                }
                if (prop != null && prop.Format != null && prop.Format.Scale != null)
                {
                    return prop.Format.Scale.SetValue;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Extracts the service password information from sub device.
        /// </summary>
        /// <returns></returns>
        internal string ExtractServicePasswordInfoFromSubDevice()
        {
            // Mirrors ExtractMasterPasswordInfoFromSubDevice but looks up the service password
            // name of the chosen literal set.
            IConfigurationLock configurationLockFeatureMPCProperties = null;

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice != null)
            {
                if (subdevice.PgmName == "MSK-0")
                    configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();
                else if (subdevice.PgmName == "PwmConfig-0")
                    configurationLockFeatureMPCProperties = new PgmNameLiterals.MPCPWMConfig();

                MPCProperty prop = null;

                if (configurationLockFeatureMPCProperties != null)
                {
                    // Same lookup rules as the master password: needs an Allocation, and case is
                    // ignored.
                    prop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfiguruationLockServicePwd, StringComparison.OrdinalIgnoreCase));
                }
                if (prop != null && prop.Format != null && prop.Format.Scale != null)
                {
                    return prop.Format.Scale.SetValue;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the master password status.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetMasterPasswordStatus(Action<PageProcessArgs> processCallback)
        {
            // The action is recorded before the support check, so the next completed run is
            // dispatched as a master password status read.
            this.currentAction = PageAction.ReadMasterPasswordStatus;
            // When the page is unsupported, the only feedback is ProcessCompleted with
            // NotSupported. No sequence is built or queued.
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            
            // The order matters. Old replies are cleared first, then the builder fills
            // MemBankSequence, then its count is taken, so the expected count matches what was
            // queued. Only after that is the queue started.
            this.sequenceReceivedCollection.Clear();
            this.CreateGetMasterPasswordStatusDaliSequence();
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        

        /// <summary>
        /// Gets the service password status.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetServicePasswordStatus(Action<PageProcessArgs> processCallback)
        {
            // Same flow as GetMasterPasswordStatus, aimed at the service password status entries.
            this.currentAction = PageAction.ReadServicePasswordStatus;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            
            this.sequenceReceivedCollection.Clear();
            this.CreateGetServicePasswordStatusDaliSequence();
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Unlocks the master password.
        /// </summary>
        /// <param name="masterunlockCode">The masterunlock code.</param>
        /// <param name="processCallback">The process callback.</param>
        internal void UnlockMasterPassword(string masterunlockCode, Action<PageProcessArgs> processCallback)
        {
            // Unlocking writes the given code over the master password location.
            // MSKPageMasterPasswordUnlockComplete is raised once every write has a reply.
            this.currentAction = PageAction.UnlockMasterPassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
                
            this.sequenceReceivedCollection.Clear();
            // With toUnlock true, the sequence holds only the master password bytes converted from
            // masterunlockCode.
            this.CreateWriteMasterPasswordSequence(true, masterunlockCode);

            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
            
        }

        /// <summary>
        /// Unlocks the service password.
        /// </summary>
        /// <param name="serviceunlockCode">The serviceunlock code.</param>
        /// <param name="processCallback">The process callback.</param>
        internal void UnlockServicePassword(string serviceunlockCode, Action<PageProcessArgs> processCallback)
        {
            this.currentAction = PageAction.UnlockServicePassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
                
            this.sequenceReceivedCollection.Clear();
            // The final true makes the builder call Reset first, so the sequence holds only the
            // service password bytes converted from serviceunlockCode.
            this.CreateWriteServicePasswordSequence(true, serviceunlockCode,true);

            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
            
        }

       /// <summary>
       /// Programs the MSK subdevice parametersinMasterMode.
       /// </summary>
       /// <param name="unlockCode">The unlock code.</param>
       /// <param name="processCallback">The process callback.</param>
        internal void ProgramMSKSubdeviceParametersinMasterMode(string unlockCode, Action<PageProcessArgs> processCallback)
        {
            // Builds one combined sequence for master-mode programming and reports completion
            // through MSKPageProgramComplete.
            this.currentAction = PageAction.WriteMasterPassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            
            this.sequenceReceivedCollection.Clear();
            // Only this first builder calls Reset. The three after it pass false or never reset,
            // so their commands are appended. Calling Reset in a later step would drop the master
            // password commands already built.
            this.CreateWriteMasterPasswordSequence(false, unlockCode);
            // With toUnlock false, the "0" code is not converted. The service password bytes come
            // from ByteHandler applied to the service password property.
            this.CreateWriteServicePasswordSequence(false, "0", false);
            // Appends the service password confirm byte, derived from the same service password
            // bytes.
            this.CreateWriteServicePasswordConfirmationSequence(false);
            // Appends the user and service permission writes last.
            this.CreatePermissionUserAndServiceWriteSequence();
            // Counted only after all four builders ran, so completion waits for the replies to
            // every appended command.
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
          
        }

        /// <summary>
        /// Programs the MSK subdevice parametersinService mode.
        /// </summary>
        /// <param name="unlockCode">The unlock code.</param>
        /// <param name="processCallback">The process callback.</param>
        internal void ProgramMSKSubdeviceParametersinServiceMode(string unlockCode, Action<PageProcessArgs> processCallback)
        {
            // Service mode writes only the service password confirm byte. Passing true resets the
            // DALI sequence first, so nothing from an earlier build is counted.
            this.currentAction = PageAction.WriteServicePassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
            
            this.sequenceReceivedCollection.Clear();
            // The single builder call here resets and fills the sequence by itself.
            this.CreateWriteServicePasswordConfirmationSequence(true);
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
            
        }

        /// <summary>
        /// Creates the write master password sequence.
        /// </summary>
        /// <param name="toUnlock">if set to <c>true</c> [to unlock].</param>
        /// <param name="unlockmasterCode">The unlockmaster code.</param>
        internal void CreateWriteMasterPasswordSequence(bool toUnlock, string unlockmasterCode)
        {

            // Resets the DALI sequence before adding anything. Callers that append more commands
            // must therefore call this builder first.
            this.Reset();
            // The MSK literal set is used whether the password sub-device was found under the MSK
            // name or the PwmConfig name.
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice == null)
            {
                return;
            }

            // Looked up in both modes. When unlocking, it is the write target. When programming,
            // it supplies the bytes for the new password and gates that whole branch.
            MPCProperty prop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfigurationLockMasterPWD, StringComparison.OrdinalIgnoreCase));
            if (toUnlock)
            {
                byte[] dataBytes = null;
                if (prop != null)
                {
                    byte propBank;
                    byte propAdress;
                    byte propByteCount;
                    propBank = prop.Allocation.MemAddress.Bank;
                    propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                    // The byte count is the allocation's ByteCount, or 1 when it has only bits.
                    // ByteCount 4 gives 4, ByteCount 0 with BitCount 3 gives 1, and both 0 give 0,
                    // so no command is added. The result is cast to byte.
                    propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                    // FormatScaleHandler turns the code text into bytes according to the
                    // property's format. A null result adds no commands.
                    dataBytes = this.FormatScaleHandler(unlockmasterCode, prop);

                    if (dataBytes != null)
                    {
                        // Adds one write per byte at consecutive addresses from the allocation's
                        // ByteField, in the same bank. propAdress is a byte, so past 255 it wraps
                        // to 0 in the default unchecked context.
                        for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                        {
                            this.AddWriteDaliCommandToDaliSequence(propBank, propAdress, dataBytes[tempbyteCount], this.GetComment(prop), this.controlGearBase.ShortAddress, false, 0xFF);
                            propAdress++;
                        }
                    }
                }
            }

            // The programming branch runs only when the master password property exists and
            // carries Format.Scale. Otherwise this call adds no commands.
            if (!toUnlock && prop != null && prop.Format != null && prop.Format.Scale != null)
            {
                // The new password and its confirmation are found by fixed MSK names, not through
                // the literal set.
                MPCProperty newMasterPasswordProperty = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("MSK-0:NewMasterPwd", StringComparison.OrdinalIgnoreCase));

                byte[] dataBytesForNewPassWord = null;
                if (newMasterPasswordProperty != null)
                {
                    byte propBank;
                    byte propAdress;
                    byte propByteCount;
                    propBank = newMasterPasswordProperty.Allocation.MemAddress.Bank;
                    propAdress = (byte)newMasterPasswordProperty.Allocation.MemAddress.ByteField;
                    propByteCount = (byte)(Math.Max((int)newMasterPasswordProperty.Allocation.Size.ByteCount, newMasterPasswordProperty.Allocation.Size.BitCount > 0 ? 1 : 0));

                    // The bytes come from ByteHandler applied to the master password property, and
                    // the count is passed by reference. The loop then writes into the NewMasterPwd
                    // location for whatever count remains after the call.
                    ByteHandler(ref propByteCount, ref dataBytesForNewPassWord, prop);

                    if (dataBytesForNewPassWord != null)
                    {
                        for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                        {
                            this.AddWriteDaliCommandToDaliSequence(propBank, propAdress, dataBytesForNewPassWord[tempbyteCount], this.GetComment(newMasterPasswordProperty), this.controlGearBase.ShortAddress, false, 0xFF);
                            propAdress++;
                        }
                    }
                }

                // The confirmation is written only if new password bytes were produced. Otherwise
                // masterConfirmBytes stays null and no confirm write is added.
                MPCProperty masterPasswordConfirmProperty = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("MSK-0:MasterPwdConfirm", StringComparison.OrdinalIgnoreCase));

                if (masterPasswordConfirmProperty != null)
                {
                    byte propBank;
                    byte propAdress;
                    byte propByteCount;
                    propBank = masterPasswordConfirmProperty.Allocation.MemAddress.Bank;
                    propAdress = (byte)masterPasswordConfirmProperty.Allocation.MemAddress.ByteField;
                    propByteCount = (byte)(Math.Max((int)masterPasswordConfirmProperty.Allocation.Size.ByteCount, masterPasswordConfirmProperty.Allocation.Size.BitCount > 0 ? 1 : 0));

                    byte[] masterConfirmBytes = null;
                    if (dataBytesForNewPassWord != null)
                    {
                        // The confirm byte is the low 8 bits of the sum of the first four password
                        // bytes, halved by integer division. For 0x12, 0x34, 0x56, 0x78 the sum is
                        // 276, 276 & 255 is 20, and 20 / 2 is 10. The array needs at least four
                        // bytes for this indexing.
                        byte masterConfirmPasswordByte = (byte)(((dataBytesForNewPassWord[0] + dataBytesForNewPassWord[1] + dataBytesForNewPassWord[2] + dataBytesForNewPassWord[3]) & 255) / 2);
                        masterConfirmBytes = new[] { masterConfirmPasswordByte };
                    }

                    if (masterConfirmBytes != null)
                    {
                        // The confirm array holds one byte, which matches a one-byte
                        // MasterPwdConfirm allocation. A zero byte count adds nothing.
                        for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                        {
                            this.AddWriteDaliCommandToDaliSequence(propBank, propAdress, masterConfirmBytes[tempbyteCount], this.GetComment(masterPasswordConfirmProperty), this.controlGearBase.ShortAddress, false, 0xFF);
                            propAdress++;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Creates the permission user and service write sequence.
        /// </summary>
        internal void CreatePermissionUserAndServiceWriteSequence()
        {

            // It never calls Reset, so it appends to whatever sequence is already built, which
            // master-mode programming relies on.
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice == null)
            {
                return;
            }
            // The user permission is written first, then the service permission. Each is written
            // only if its property exists with an Allocation and ByteHandler yields bytes.
            MPCProperty perUserprop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfiguruationLockPermUser, StringComparison.OrdinalIgnoreCase));

            byte[] dataBytesForPernUser = null;
            if (perUserprop != null)
            {
                byte perUserpropBank;
                byte prePropAdress;
                byte perUserpropByteCount;

                perUserpropBank = perUserprop.Allocation.MemAddress.Bank;
                prePropAdress = (byte)perUserprop.Allocation.MemAddress.ByteField;
                perUserpropByteCount = (byte)(Math.Max((int)perUserprop.Allocation.Size.ByteCount, perUserprop.Allocation.Size.BitCount > 0 ? 1 : 0));

                // ByteHandler fills the bytes from the property itself and may adjust the count by
                // reference. The loop then writes one command per byte at rising addresses.
                ByteHandler(ref perUserpropByteCount, ref dataBytesForPernUser, perUserprop);

                if (dataBytesForPernUser != null)
                {
                    for (byte tempbyteCount = 0; tempbyteCount < perUserpropByteCount; tempbyteCount++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(perUserpropBank, prePropAdress, dataBytesForPernUser[tempbyteCount], this.GetComment(perUserprop), this.controlGearBase.ShortAddress, false, 0xFF);
                        prePropAdress++;
                    }
                }
            }


            byte[] servicepermissiondataBytes = null;

            // Looked up on its own, so a missing user permission property does not stop the
            // service permission write.
            var permServiceprop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfiguruationLockPermService, StringComparison.OrdinalIgnoreCase));

            if (permServiceprop != null)
            {
                byte permSerpropBank;
                byte permSerprePropAdress;
                byte permSerpropByteCount;

                permSerpropBank = permServiceprop.Allocation.MemAddress.Bank;
                permSerprePropAdress = (byte)permServiceprop.Allocation.MemAddress.ByteField;
                permSerpropByteCount = (byte)(Math.Max((int)permServiceprop.Allocation.Size.ByteCount, permServiceprop.Allocation.Size.BitCount > 0 ? 1 : 0));

                ByteHandler(ref permSerpropByteCount, ref servicepermissiondataBytes, permServiceprop);

                if (servicepermissiondataBytes != null)
                {
                    for (byte tempbyteCount = 0; tempbyteCount < permSerpropByteCount; tempbyteCount++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(permSerpropBank, permSerprePropAdress, servicepermissiondataBytes[tempbyteCount], this.GetComment(permServiceprop), this.controlGearBase.ShortAddress, false, 0xFF);
                        permSerprePropAdress++;
                    }
                }
            }
        }

        /// <summary>
        /// Creates the write service password sequence.
        /// </summary>
        /// <param name="toUnlock">if set to <c>true</c> [to unlock].</param>
        /// <param name="unlockserviceCode">The unlockservice code.</param>
        /// <param name="resetDALISequence">if set to <c>true</c> [reset DALI sequence].</param>
        internal void CreateWriteServicePasswordSequence(bool toUnlock, string unlockserviceCode, bool resetDALISequence)
        {
            // Resets only when asked: true for a stand-alone unlock, false when appended after the
            // master password writes.
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            if (resetDALISequence)
            {
                this.Reset();
            }

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice == null)
            {
                return;
            }



            // Both modes write to the same service password location. Only the source of the bytes
            // differs.
            MPCProperty serviceprop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfiguruationLockServicePwd, StringComparison.OrdinalIgnoreCase));

            byte[] dataBytesForServicepwd = null;
            if (serviceprop != null)
            {
                byte serviceUnlockpropBank;
                byte serviceUnlockpropAdress;
                byte serviceUnlocproppropByteCount;

                serviceUnlockpropBank = serviceprop.Allocation.MemAddress.Bank;
                serviceUnlockpropAdress = (byte)serviceprop.Allocation.MemAddress.ByteField;
                serviceUnlocproppropByteCount = (byte)(Math.Max((int)serviceprop.Allocation.Size.ByteCount, serviceprop.Allocation.Size.BitCount > 0 ? 1 : 0));

                if (toUnlock)
                {
                    // Unlock: the bytes are converted from the given code text.
                    dataBytesForServicepwd = this.FormatScaleHandler(unlockserviceCode, serviceprop);
                }
                else
                {
                    // Programming: the bytes come from the property through ByteHandler, and
                    // unlockserviceCode plays no part in this branch.
                    ByteHandler(ref serviceUnlocproppropByteCount, ref dataBytesForServicepwd, serviceprop);
                }

                if (dataBytesForServicepwd != null)
                {
                    for (byte tempbyteCount = 0; tempbyteCount < serviceUnlocproppropByteCount; tempbyteCount++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(serviceUnlockpropBank, serviceUnlockpropAdress, dataBytesForServicepwd[tempbyteCount], this.GetComment(serviceprop), this.controlGearBase.ShortAddress, false, 0xFF);
                        serviceUnlockpropAdress++;
                    }
                }
            }

        }

        /// <summary>
        /// Creates the write service password confirmation sequence.
        /// </summary>
        /// <param name="resetDALISequence">if set to <c>true</c> [reset DALI sequence].</param>
        internal void CreateWriteServicePasswordConfirmationSequence(bool resetDALISequence)
        {
            // Writes one confirm byte, derived from the service password bytes, into the
            // ServicePwdConfirm location.
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            if (resetDALISequence)
            {
                this.Reset();
            }

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice == null)
            {
                return;
            }



            MPCProperty serviceprop = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals(configurationLockFeatureMPCProperties.ConfiguruationLockServicePwd, StringComparison.OrdinalIgnoreCase));
            // Both the service password property and its fixed-name confirm property must exist,
            // or nothing is added.
            MPCProperty props = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.Equals("MSK-0:ServicePwdConfirm", StringComparison.OrdinalIgnoreCase));
            if (props != null && serviceprop != null)
            {
                byte propsBank;
                byte propsAdress;
                byte propsByteCount;

                propsBank = props.Allocation.MemAddress.Bank;
                propsAdress = (byte)props.Allocation.MemAddress.ByteField;
                propsByteCount = (byte)(Math.Max((int)props.Allocation.Size.ByteCount, props.Allocation.Size.BitCount > 0 ? 1 : 0));

                byte[] dataBytes = null;
                byte[] serviceconfirmbytes = null;
                byte remainingByte = 0;

                // remainingByte serves only as a by-reference count slot here. The confirm write
                // uses the confirm property's own byte count.
                ByteHandler(ref remainingByte, ref dataBytes, serviceprop);
                if (dataBytes != null)
                {
                    // Same derivation as the master confirm byte. Bytes 7, 9, 250, 10 sum to 276,
                    // which masks to 20 and halves to 10. The order of addition does not change
                    // the result. At least four password bytes are needed.
                    byte serviceConfirmPasswordByte = (byte)(((dataBytes[1] + dataBytes[0] + dataBytes[2] + dataBytes[3]) & 255) / 2);
                    serviceconfirmbytes = new[] { serviceConfirmPasswordByte };
                }

                if (serviceconfirmbytes != null)
                {
                    for (byte tempbyteCount = 0; tempbyteCount < propsByteCount; tempbyteCount++)
                    {
                        this.AddWriteDaliCommandToDaliSequence(propsBank, propsAdress, serviceconfirmbytes[tempbyteCount], this.GetComment(props), this.controlGearBase.ShortAddress, false, 0xFF);
                        propsAdress++;
                    }
                }
            }

        }

        /// <summary>
        /// Gets the permission service access level data.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetPermissionServiceAccessLevelData(Action<PageProcessArgs> processCallback)
        {
            // Reads the service permission value. The result arrives through
            // MSKPagePermissionLevelReadComplete with PermissionService filled.
            this.currentAction = PageAction.ReadPermissionService;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
                
            this.sequenceReceivedCollection.Clear();
            this.CreateGetPermissionServiceDaliSequence();

            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
            
        }

        /// <summary>
        /// Gets the permission user access level data.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetPermissionUserAccessLevelData(Action<PageProcessArgs> processCallback)
        {
            // Same flow for the user permission, raising the same event with PermissionUser
            // filled.
            this.currentAction = PageAction.ReadPermissionUser;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
                
            this.sequenceReceivedCollection.Clear();
            this.CreateGetPermissionUserDaliSequence();

            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Gets the list ofinsufficient permission value.
        /// </summary>
        /// <param name="programmingMode">The programming mode.</param>
        /// <param name="permissionuserOrServiceValue">The permissionuser or service value.</param>
        /// <returns>List of insufficient permission control gears</returns>
        internal List<string> GetListofInsufficientPermissionValue(ApplicationConstants.ProgrammingModes programmingMode, long permissionuserOrServiceValue)
        {
            // Collects the PermissionWrite levels of writable properties. Each distinct low level
            // is always included: 0 to 5 in master mode, 0 to 6 in user or service mode. In user
            // or service mode, each distinct level from 8 to 31 is also included when its bit in
            // permissionuserOrServiceValue is 0.
            List<string> programUsPermissionvalue = new List<string>();

            IEnumerable<MPCProperty> permessionuserprop = null;

            // Properties come from every programmable sub-device, not only the password
            // sub-device.
            var listPropert = this.ecgDescription.SubDevices.Where(this.IsProgrammable).SelectMany(x => x.PropertyList);


            if (listPropert != null)
            {

                // A property is writable when its AccessType contains an uppercase W, and
                // properties without AccessType are skipped. ToList makes the later filters run
                // over a fixed snapshot.
                var writableProperties = listPropert.Where(x => x.AccessType != null && x.AccessType.Contains("W")).ToList();

                // Any other programming mode selects nothing here or below, so the method returns
                // an empty list.
                if (programmingMode == ApplicationConstants.ProgrammingModes.MasterMode)
                {
                    if (writableProperties != null && writableProperties.Count() > 0)
                    {
                        // Master mode keeps levels 0 to 5. PermissionWrite must parse as a whole
                        // number, or Convert.ToInt64 throws FormatException.
                        permessionuserprop = writableProperties.Where(x => !string.IsNullOrWhiteSpace(x.PermissionWrite) && Convert.ToInt64(x.PermissionWrite) >= 0 && Convert.ToInt64(x.PermissionWrite) < 6);
                    }
                }
                else if (programmingMode == ApplicationConstants.ProgrammingModes.UserMode || programmingMode == ApplicationConstants.ProgrammingModes.ServiceMode)
                {

                    if (writableProperties != null && writableProperties.Count() > 0)
                    {
                        // User and service modes keep levels 0 to 6.
                        permessionuserprop = writableProperties.Where(x => x.PermissionWrite != null && !string.IsNullOrWhiteSpace(x.PermissionWrite) && Convert.ToInt64(x.PermissionWrite) >= 0 && Convert.ToInt64(x.PermissionWrite) < 7);
                    }
                }
                if (permessionuserprop != null && permessionuserprop.Count() > 0)
                {
                    // Grouping by the raw PermissionWrite text lists each level once. Texts such
                    // as "5" and "05" still count as different levels.
                    foreach (var y in permessionuserprop.GroupBy(x => x.PermissionWrite).Select(y => y.FirstOrDefault()).ToList())
                    {
                        programUsPermissionvalue.Add(y.PermissionWrite);
                    }
                }

                // A second pass for user and service modes checks levels 8 to 31 against the bits
                // of permissionuserOrServiceValue. Level 7 is in neither range and is never
                // reported.
                if (programmingMode == ApplicationConstants.ProgrammingModes.UserMode || programmingMode == ApplicationConstants.ProgrammingModes.ServiceMode)
                {
                    if (writableProperties != null)
                    {
                        // If writableProperties is null, permessionuserprop still holds the 0 to 6 selection, and
                        // those levels would be checked as bits. The same thing happens after the
                        // null checks fail below.
                        permessionuserprop = writableProperties.Where(x => x.PermissionWrite != null && !string.IsNullOrWhiteSpace(x.PermissionWrite) && Convert.ToInt64(x.PermissionWrite) > 7 && Convert.ToInt64(x.PermissionWrite) < 32);
                    }

                    if (permessionuserprop != null && permessionuserprop.Count() > 0)
                    {
                        // Duplicate levels are removed the same way, so each level's bit is tested
                        // once.
                        var prop = permessionuserprop.GroupBy(x => x.PermissionWrite).Select(y => y.FirstOrDefault()).ToList();


                        // The value becomes a string of binary digits, left-padded with zeros to
                        // 32 characters so that bit positions can be indexed from the right.
                        string value1Binary = ApplicationConstants.ConvertDecimalValueToBinaryValue(permissionuserOrServiceValue);
                        // Strings already 32 characters or longer are left as they are, and
                        // indexing from the right still finds the same bit.
                        if (value1Binary.Length < 32)
                        {
                            for (int temp = value1Binary.Length; temp < 32; temp++)
                            {
                                value1Binary = "0" + value1Binary;
                            }
                        }

                        var permissionBits = new StringBuilder(value1Binary);

                        foreach (var item in prop)
                        {
                            var bit = Convert.ToInt32(item.PermissionWrite);
                            // Index Length - (bit + 1) is bit number bit, counted from the least
                            // significant end. Example: 256 pads to 23 zeros followed by
                            // 100000000. Level 8 reads index 23, which is 1, so it is not
                            // reported. Level 9 reads index 22, which is 0, so "9" is added.
                            if (permissionBits[permissionBits.Length - (bit + 1)] == '0')
                            {
                                programUsPermissionvalue.Add(item.PermissionWrite);
                            }
                        }
                    }
                }
            }

            return programUsPermissionvalue;
        }

       /// <summary>
       /// Extracts the MSK page password subdevice.
       /// </summary>
       /// <param name="checkProgrammable">if set to <c>true</c> [check programmable] else just fetch required subdevice.</param>
       /// <returns>
       /// Subdevice instance
       /// </returns>
        internal  SubDevice ExtractMSKPagePasswordSubdevice(bool checkProgrammable)
        {
            // Finds the password sub-device. MSK-0 takes precedence over PwmConfig-0, and the
            // chosen literal set then names the sub-device to return.
            IConfigurationLock configurationLockFeatureMPCProperties = null;

            IEnumerable<SubDevice> subdevices;
            // With checkProgrammable true, only sub-devices passing IsProgrammable are searched.
            // IsMPCProgrammable uses that, while IsSupported and the builders search all
            // sub-devices.
            if (checkProgrammable)
            {
                subdevices = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            }
            else
            {
                subdevices = this.ecgDescription.SubDevices;
            }

            // Materialises the query once, since it is scanned up to three times below.
            SubDevice[] subdevicesAray = subdevices as SubDevice[] ?? subdevices.ToArray();
            // Presence is tested by exact, case-sensitive name. The sub-device returned, however,
            // is matched against ConfigurationLockSubdeviceName ignoring case.
            if (subdevicesAray.Any(x => x.PgmName == "MSK-0"))
                configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();
            else if (subdevicesAray.Any(x => x.PgmName == "PwmConfig-0"))
                configurationLockFeatureMPCProperties = new PgmNameLiterals.MPCPWMConfig();

            if (configurationLockFeatureMPCProperties != null)
            {
                return
                    subdevicesAray.FirstOrDefault(
                        x =>
                            x.PgmName.Equals(
                                configurationLockFeatureMPCProperties.ConfigurationLockSubdeviceName,
                                StringComparison.OrdinalIgnoreCase));
            }

            // Null when neither name is present. Callers then report NotSupported or build
            // nothing.
            return null;
        }

        /// <summary>
        /// Gets the master password.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetMasterPassword(Action<PageProcessArgs> processCallback)
        {
            // Reads the stored master password. ParseReadMasterPasswordResponse raises
            // MSKPagePasswordReadComplete with the value as text.
            this.currentAction = PageAction.ReadMasterPassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

           
            this.sequenceReceivedCollection.Clear();
            this.CreateGetMasterPasswordDaliSequence();
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Gets the service password.
        /// </summary>
        /// <param name="processCallback">The process callback.</param>
        internal void GetServicePassword(Action<PageProcessArgs> processCallback)
        {
            // Same flow for the service password, reported through the same
            // MSKPagePasswordReadComplete event as the master password.
            this.currentAction = PageAction.ReadServicePassword;
            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }
           
            this.sequenceReceivedCollection.Clear();
            this.CreateGetServicePasswordDaliSequence();
            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        /// <param name="processResult">The process result.</param>
        private void RaiseProcessCompleted(PageProcessResult processResult)
        {
            // In this class ProcessCompleted is raised only from the NotSupported branches of the
            // entry methods. Completed runs report through the specific events instead.
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(processResult));
            }
        }

        /// <summary>
        /// Parses the read master password status response.
        /// </summary>
        private void ParseReadMasterPasswordStatusResponse()
        {
           
            // Both status entries are parsed from the same collected replies. A flag with no
            // matching entry keeps its default in the new MSKPagePwdStatusInfo.
            MSKPagePwdStatusInfo masterpasswordstatusinfo = new MSKPagePwdStatusInfo();

            // The set was cached by CreateGetMasterPasswordStatusDaliSequence. Its substring
            // filter also picks up the -Unused entry, and the exact-name checks below tell the two
            // apart.
            foreach (var prop in this.masterPasswordStatusInfoProperties)
            {
                // GetValue decodes this property's value from the collected replies. The dynamic
                // result goes to Convert.ToBoolean, where a non-zero number gives true.
                dynamic value = this.GetValue(prop, this.sequenceReceivedCollection);
                
                if (prop.PgmName == "MSK-0:MasterPwdStatusInfo")
                {
                    masterpasswordstatusinfo.PWdSet = Convert.ToBoolean(value);
                }
                else if (prop.PgmName == "MSK-0:MasterPwdStatusInfo-Unused")
                {
                    masterpasswordstatusinfo.Unused = Convert.ToBoolean(value);
                }
            }

            // Raised even when no entry matched, in which case it carries the default flags.
            this.RaiseMasterPasswordReadStatusComplete(masterpasswordstatusinfo);
        }

        /// <summary>
        /// Parses the read master password response.
        /// </summary>
        private void ParseReadMasterPasswordResponse()
        {

            // Only the exact master password name raises the event. Other properties caught by the
            // substring filter are decoded but ignored.
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            foreach (var prop in this.masterPasswordProperties)
            {
                
                    if (this.sequenceReceivedCollection.Count > 0)
                    {
                        string value = Convert.ToString(this.GetValue(prop, this.sequenceReceivedCollection));

                        // Compared with ==, so the name must match exactly here, unlike the
                        // case-insensitive filter used when the set was built.
                        if (prop.PgmName == configurationLockFeatureMPCProperties.ConfigurationLockMasterPWD)
                        {
                            this.RaisePasswordReadComplete(value);
                        }
                    }
                
            }

           
        }

        /// <summary>
        /// Parses the service password response.
        /// </summary>
        private void ParseServicePasswordResponse()
        {

            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            foreach (var prop in this.servicePasswordProperties)
            {
               
                // Mirrors ParseReadMasterPasswordResponse, using the service password name.
                if (this.sequenceReceivedCollection.Count > 0)
                {
                    string value = Convert.ToString(this.GetValue(prop, this.sequenceReceivedCollection));

                    if (prop.PgmName == configurationLockFeatureMPCProperties.ConfiguruationLockServicePwd)
                    {
                        this.RaisePasswordReadComplete(value);
                    }
                }
            }
        

    
        }

        /// <summary>
        /// Parses the read service password status response.
        /// </summary>
        private void ParseReadServicePasswordStatusResponse()
        {
           

            // Mirrors the master status parse for the ServicePwdStatusInfo entries.
            MSKPagePwdStatusInfo servicepasswordstatusinfo = new MSKPagePwdStatusInfo();

            foreach (var prop in this.servicePasswordStatusInfoProperties)
            {
                
                dynamic value = this.GetValue(prop, this.sequenceReceivedCollection);
                   
                if (prop.PgmName == "MSK-0:ServicePwdStatusInfo")
                {
                    servicepasswordstatusinfo.PWdSet = Convert.ToBoolean(value);
                }
                else if (prop.PgmName == "MSK-0:ServicePwdStatusInfo-Unused")
                {
                    servicepasswordstatusinfo.Unused = Convert.ToBoolean(value);
                }
            }

            this.RaiseServicePasswordReadStatusComplete(servicepasswordstatusinfo);
        }

        /// <summary>
        /// Parses the read permission service data response.
        /// </summary>
        private void ParseReadPermissionServiceDataResponse()
        {
            // A fresh data object in which only PermissionService is set, while the other field
            // keeps its default. User permission reads raise the same completion event.
            MSKPagePermissionLevelData permissionlevelserviceData = new MSKPagePermissionLevelData();
            IConfigurationLock pgmLiterals = new PgmNameLiterals.MSK();

            foreach (var prop in this.permissionserviceProperties)
            {
                
                    dynamic value = this.GetValue(prop, this.sequenceReceivedCollection);

                    if (prop.PgmName == pgmLiterals.ConfiguruationLockPermService)
                    {
                        // Stored as a 64-bit integer, the type
                        // GetListofInsufficientPermissionValue takes for its bit checks.
                        permissionlevelserviceData.PermissionService = Convert.ToInt64(value);
                    }
                
            }

            this.RaiseMSKPageReadPermissionLevelComplete(permissionlevelserviceData);
        }

        /// <summary>
        /// Parses the read permission user data response.
        /// </summary>
        private void ParseReadPermissionUserDataResponse()
        {
            IConfigurationLock pgmLiterals = new PgmNameLiterals.MSK();
            // Mirrors the service permission parse but fills PermissionUser instead.
            MSKPagePermissionLevelData permissionlevelUserData = new MSKPagePermissionLevelData();

            foreach (var prop in this.permissionuserProperties)
            {
                
                    dynamic value = this.GetValue(prop, this.sequenceReceivedCollection);

                    if (prop.PgmName == pgmLiterals.ConfiguruationLockPermUser)
                    {
                        permissionlevelUserData.PermissionUser = Convert.ToInt64(value);
                    }
                
            }

            this.RaiseMSKPageReadPermissionLevelComplete(permissionlevelUserData);
        }

        /// <summary>
        /// Raises the read master password status complete.
        /// </summary>
        /// <param name="masterpwdStatusInfo">The masterpwd status info.</param>
        private void RaiseMasterPasswordReadStatusComplete(MSKPagePwdStatusInfo masterpwdStatusInfo)
        {
            if (this.MSKPageMasterPasswordStatusReadComplete != null)
            {
                // The status and permission events are raised with a null sender, not with this
                // instance.
                this.MSKPageMasterPasswordStatusReadComplete(null, masterpwdStatusInfo);
            }
        }

        /// <summary>
        /// Raises the read service password status complete.
        /// </summary>
        /// <param name="servicepwdStatusInfo">The servicepwd status info.</param>
        private void RaiseServicePasswordReadStatusComplete(MSKPagePwdStatusInfo servicepwdStatusInfo)
        {
            if (this.MSKPageServicePasswordStatusReadComplete != null)
            {
                this.MSKPageServicePasswordStatusReadComplete(null, servicepwdStatusInfo);
            }
        }

        /// <summary>
        /// Raises the page program completed.
        /// </summary>
        private void RaiseMSKPageProgramCompleted()
        {
            if (this.MSKPageProgramComplete != null)
            {
                this.MSKPageProgramComplete();
            }
        }

        /// <summary>
        /// Raises the master PWD unlock complete.
        /// </summary>
        private void RaiseMasterPWDUnlockComplete()
        {
            if (this.MSKPageMasterPasswordUnlockComplete != null)
            {
                this.MSKPageMasterPasswordUnlockComplete();
            }
        }

        /// <summary>
        /// Raises the service PWD unlock complete.
        /// </summary>
        private void RaiseServicePWDUnlockComplete()
        {
            if (this.MSKPageServicePasswordUnlockComplete != null)
            {
                this.MSKPageServicePasswordUnlockComplete();
            }
        }
             
        /// <summary>
        /// Raises the page read permission level complete.
        /// </summary>
        /// <param name="permissionlevelData">The permissionlevel data.</param>
        private void RaiseMSKPageReadPermissionLevelComplete(MSKPagePermissionLevelData permissionlevelData)
        {
            if (this.MSKPagePermissionLevelReadComplete != null)
            {
                this.MSKPagePermissionLevelReadComplete(null, permissionlevelData);
            }
        }

        /// <summary>
        /// Creates the get master password status dali sequence.
        /// </summary>
        private void CreateGetMasterPasswordStatusDaliSequence()
        {
            // Resets the DALI sequence, so only the reads added below are counted for this run.
            this.Reset();

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice != null)
            {
                // A substring match made case-insensitive through ToUpper, so the set covers
                // MasterPwdStatusInfo and MasterPwdStatusInfo-Unused. The query is deferred and
                // runs again when the parser iterates it.
                this.masterPasswordStatusInfoProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains("MSK-0:MasterPwdStatusInfo".ToUpper()));
                // FirstOrDefault returns null on an empty set, so the check below catches a
                // missing property.
                MPCProperty prop = masterPasswordStatusInfoProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }
                
                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                // Only the first matching property's allocation is read. The parser then decodes
                // every property in the set from those replies.
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    // One read per byte at consecutive addresses in the same bank, each sent to
                    // the gear's short address.
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }
        }

        /// <summary>
        /// Creates the get service password status dali sequence.
        /// </summary>
        private void CreateGetServicePasswordStatusDaliSequence()
        {
            this.Reset();

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice != null)
            {
                // Same pattern as the master status read, for the ServicePwdStatusInfo entries.
                this.servicePasswordStatusInfoProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains("MSK-0:ServicePwdStatusInfo".ToUpper()));
                
                MPCProperty prop = servicePasswordStatusInfoProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }

                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }
        }

        /// <summary>
        /// Creates the get permission service dali sequence.
        /// </summary>
        private void CreateGetPermissionServiceDaliSequence()
        {
            this.Reset();

            IConfigurationLock pgmlierals = new PgmNameLiterals.MSK();
            
            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);
            if (subdevice != null)
            {
                // A substring match on the MSK service permission name. The parser keeps only the
                // exact name.
                this.permissionserviceProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(pgmlierals.ConfiguruationLockPermService.ToUpper()));

                
                MPCProperty prop = permissionserviceProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }
               
                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }



        }

        /// <summary>
        /// Creates the get permission user dali sequence.
        /// </summary>
        private void CreateGetPermissionUserDaliSequence()
        {
            this.Reset();
            IConfigurationLock pgmlierals = new PgmNameLiterals.MSK();
            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);

            if (subdevice != null)
            {
                // The user permission counterpart of the service permission read.
                this.permissionuserProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(pgmlierals.ConfiguruationLockPermUser.ToUpper()));

                
                MPCProperty prop = permissionuserProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }

                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }
        }
       
        /// <summary>
        /// Creates the get master password dali sequence.
        /// </summary>
        private void CreateGetMasterPasswordDaliSequence()
        {
            this.Reset();
            
            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();

            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);

            if (subdevice != null)
            {
                // Caches the master password property set for ParseReadMasterPasswordResponse. The
                // reads cover only the first match's allocation.
                this.masterPasswordProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(configurationLockFeatureMPCProperties.ConfigurationLockMasterPWD.ToUpper()));

                var prop = masterPasswordProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }
                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }
        }

        /// <summary>
        /// Creates the get service password dali sequence.
        /// </summary>
        private void CreateGetServicePasswordDaliSequence()
        {
            this.Reset();

            IConfigurationLock configurationLockFeatureMPCProperties = new PgmNameLiterals.MSK();
            SubDevice subdevice = this.ExtractMSKPagePasswordSubdevice(false);

            if (subdevice != null)
            {

                // The service password counterpart, whose cached set feeds
                // ParseServicePasswordResponse.
                this.servicePasswordProperties = subdevice.PropertyList.Where(x => x.Allocation != null && x.PgmName.ToUpper().Contains(configurationLockFeatureMPCProperties.ConfiguruationLockServicePwd.ToUpper()));

                MPCProperty prop = servicePasswordProperties.FirstOrDefault();
                if (prop == null)
                {
                    return;
                }
                byte propBank;
                byte propAdress;
                byte propByteCount;

                propBank = prop.Allocation.MemAddress.Bank;
                propAdress = (byte)prop.Allocation.MemAddress.ByteField;
                propByteCount = (byte)(Math.Max((int)prop.Allocation.Size.ByteCount, prop.Allocation.Size.BitCount > 0 ? 1 : 0));

                for (byte tempbyteCount = 0; tempbyteCount < propByteCount; tempbyteCount++)
                {
                    this.AddReadDaliCommandToDaliSequence(this.controlGearBase.ShortAddress, propBank, propAdress, this.GetComment(prop), false);
                    propAdress++;
                }
            }
        }
        
        /// <summary>
        /// Raises the password read complete.
        /// </summary>
        /// <param name="password">The password.</param>
        private void RaisePasswordReadComplete(string password)
        {
           // Action<string> carries only the password text, with no sender.
           if (this.MSKPagePasswordReadComplete != null)
            {
                this.MSKPagePasswordReadComplete(password);
            }
        
        }

        
        }
}
