/*
 * Builds and tracks DALI command sequences for one control gear: writing the configured DALI
 * properties from its description, reading them all back, or reading one parameter. Each public
 * entry point records a PageAction, clears the reply list, rebuilds the base class sequence,
 * stores how many sequences it holds, and queues it against the control gear. Replies arrive
 * through DaliSequenceResultHandler, which collects the valid ones and reports progress. Once the
 * collected count equals the queued count, it decodes them according to the recorded action.
 * Results leave through events, most of them raised on thread-pool tasks, and a query that updates
 * configuration writes decoded values straight into the description's property formats. Runs must
 * not overlap, because every run uses the same action, reply list and count.
 */
namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Threading.Tasks;

    using Common;
    using DataModel;

    /// <summary>
    /// This class handles the Programming of Dali parameters and the Dali information
    ///     Memory Bank: 1
    /// </summary>
    public class DaliSettings : MemoryBankBase, IMPCPage
    {
        /// <summary>
        /// The control gear base
        /// </summary>
        private readonly ControlGearBase controlGearBase;

        /// <summary>
        /// The ECG description
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// The dali sequence framed count
        /// </summary>
        private int daliSequenceFramedCount;

        /// <summary>
        /// The dali parameters
        /// </summary>
        private readonly Dictionary<string, short> daliParameters = new Dictionary<string, short>();

        /// <summary>
        /// The dali settings
        /// </summary>
        private DaliProperties daliSettings;

        /// <summary>
        /// The sequence received collection
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        /// <summary>
        /// The current action
        /// </summary>
        private PageAction currentAction = PageAction.None;

        /// <summary>
        /// The dali command to query
        /// </summary>
        private string daliCommandToQuery = string.Empty;

        /// <summary>
        /// The programmable dali properties
        /// </summary>
        private Dictionary<string, MPCProperty> programmableDaliProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSettings" /> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming">if set to <c>true</c> [is slow programming].</param>
        public DaliSettings(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming) : base(ecgDescription, isSlowProgramming)
        {
            // The description supplies the DALI properties and sub-devices. ExtractDaliSettings
            // reads its DALI properties lazily rather than here, so properties that are null now
            // can still be picked up by a later call.
            this.ecgDescription = ecgDescription;
            // The control gear supplies the short address put on every read and write built in
            // this class. It is also the target that all three entry points pass to
            // UpdateQueueStartSequence.
            this.controlGearBase = controlGearBase;
        }

        /// <summary>
        /// Dali parameters query completed
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event Action<Dictionary<string, short>> DaliParamsQueryComplete;

        /// <summary>
        /// Raised on a thread-pool task with the single reply byte of a QueryDaliParam run. Nothing
        /// is raised when the reply for the queried command is missing or carries no value.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event Action<byte> DaliParamQueryComplete;

        /// <summary>
        /// Dali Progress
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")]
        public event DaliProgressHandler DaliProgress;

        /// <summary>
        /// Occurs when Process is complete.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is supported; otherwise, <c>false</c>.
        /// </value>
        public bool IsSupported
        {
            get
            {
                // Supported means the description has DALI properties and at least one of them is
                // programmable. A null list, or a list of only non-programmable entries, gives
                // false; ProgramDaliSettings and QueryDaliParameters then finish with NotSupported
                // and queue nothing.
                if (this.ecgDescription.DaliProperties == null)
                {
                    return false;
                }

                // The cached settings object is used here. Once it has been filled, a later change
                // of the description's DaliProperties reference is not seen by this class.
                DaliProperties daliProperties = this.ExtractDaliSettings();
                if (daliProperties != null)
                {
                    if (daliProperties.PropertyList != null)
                    {
                        if (daliProperties.PropertyList.Any(x => x.IsProgrammable))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is readable.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is readable; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadable
        {
            get
            {
                // Returns false when the description has no DALI properties, as IsSupported does.
                if (this.ecgDescription.DaliProperties == null || this.ecgDescription.DaliProperties.Readable == false)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Called when dali sequenceResult arrived (this keeps track of Programmed/Readed DALI sequences)
        /// </summary>
        /// <param name="port">Port</param>
        /// <param name="result">Dali Sequence Result</param>
        /// <param name="sequence">Dali Sequence</param>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid and timed-out replies are dropped before they are counted. Completion needs
            // the collected count to reach the queued count, so one dropped reply means the
            // decoding branches and completion events below never run for that run, and progress
            // stops short of the total.
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout)
            {
                return;
            }

            // Replies are searched later by tag, so each entry point clears this list before
            // queuing. Otherwise a stale reply from an earlier run could match a key of the new
            // run.
            this.sequenceReceivedCollection.Add(sequence);
            // Progress is reported synchronously on the thread delivering the reply, after the
            // reply has been added, so the received count passed on already includes this
            // sequence.
            this.RaiseDaliProgress(sequence);

            // Equality is tested, so decoding happens once, on the reply that completes the set.
            // For example, with 9 sequences queued the ninth valid reply triggers decoding, and
            // the first eight only report progress.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                if (this.currentAction == PageAction.QueryParameter)
                {
                    // The reply is located by its tag, compared case-insensitively with the
                    // command name given to QueryDaliParam. That same name was used to look up the
                    // query command when the sequence was built.
                    var queryReply = this.sequenceReceivedCollection.FirstOrDefault(x => x.Tag.ToString().Equals(this.daliCommandToQuery, StringComparison.OrdinalIgnoreCase));
                    if (queryReply != null)
                    {
                        // The value comes back as a nullable byte. Null means the reply held no
                        // value for this command, and then no event follows.
                        var arrivedValue = queryReply.GetReplyValue(this.daliCommandToQuery);

                        if (arrivedValue != null)
                        {
                            byte resultValue = arrivedValue.Value;

                            this.RaiseSingleDaliParameterQueryCompleted(resultValue);
                        }
                    }
                }
                else if (this.currentAction == PageAction.Query || this.currentAction == PageAction.QueryUpdateConfiguration)
                {
                    // The map was filled while the query was built, keyed by query command id
                    // text, with the description's own MPCProperty objects as values. In the
                    // update-configuration case the assignments below therefore change the
                    // description in place.
                    foreach (KeyValuePair<string, MPCProperty> mpcDaliProperty in this.programmableDaliProperties)
                    {
                        // Each key looks for a reply tagged with the same id text. For a fade pair
                        // whose second read was skipped while building, no reply carries that tag,
                        // and its value is filled by its partner's branch instead.
                        DaliSequence daliReply = this.sequenceReceivedCollection.FirstOrDefault(x => x.Tag.ToString().Equals(mpcDaliProperty.Key, StringComparison.OrdinalIgnoreCase));

                        if (daliReply != null)
                        {
                            // These six keys were read as two bytes: a direct reply for the key,
                            // plus a DTR-based read queued right after it. Both bytes are combined
                            // into one value.
                            if (mpcDaliProperty.Key == "CtPhysCoolest" || mpcDaliProperty.Key == "CtCoolest" || mpcDaliProperty.Key == "CtPhysWarmest" || mpcDaliProperty.Key == "CtWarmest" || mpcDaliProperty.Key == "SysFailureColour" || mpcDaliProperty.Key == "PowerOnColour")
                            {
                                // The extra byte comes from the last reply containing a step whose
                                // comment equals the key. When several replies match, the latest
                                // one wins.
                                var extraInfoReply = this.sequenceReceivedCollection.LastOrDefault(x => x.Sequence.Any(s => s.SequenceStep.Comment.Equals(mpcDaliProperty.Key, StringComparison.OrdinalIgnoreCase)));

                                // Element 0 holds the DTR-based byte and element 1 the most
                                // significant byte taken from the direct reply.
                                byte[] byteArray = new[]
                                                       {
                                                           extraInfoReply.GetReplyValueBasedOnContentDTR(mpcDaliProperty.Key).Value,
                                                           daliReply.GetReplyValueMSB(mpcDaliProperty.Key).Value
                                                       };

                                if (this.currentAction == PageAction.Query)
                                {
                                    // BitConverter reads in the host's byte order. On a
                                    // little-endian host element 0 is the low byte, so a DTR byte
                                    // of 0x10 and an MSB of 0x01 give 0x0110, stored as 272.
                                    this.daliParameters[mpcDaliProperty.Key] = BitConverter.ToInt16(byteArray, 0);
                                }
                                else if (this.currentAction == PageAction.QueryUpdateConfiguration)
                                {
                                    // In update-configuration mode the two bytes pass through
                                    // Binary.ConvertBytesToValue with the scale's field type and
                                    // are stored as text. A property without a scale keeps
                                    // nothing.
                                    if (mpcDaliProperty.Value.Format.Scale != null)
                                    {
                                        mpcDaliProperty.Value.Format.Scale.SetValue = Binary.ConvertBytesToValue(byteArray, 2, mpcDaliProperty.Value.Format.Scale.TypeField).ToString();
                                    }
                                }
                            }
                            else if (daliReply.ContainsValue(mpcDaliProperty.Key))
                            {
                                // Reached only for keys outside the six two-byte ones, and only
                                // when the reply reports that it contains a value for the key.
                                var arrivedValue = daliReply.GetReplyValue(mpcDaliProperty.Key);

                                if (arrivedValue != null)
                                {
                                    byte resultValue = arrivedValue.Value;

                                    // One query reply carries both fade settings, and whichever of
                                    // the two keys arrives here sets both entries from the same
                                    // byte. Per the DALI layout the high four bits are the fade
                                    // time and the low four the fade rate, so 0x47 gives FadeTime
                                    // 4 and FadeRate 7.
                                    if (mpcDaliProperty.Key == "FadeTime" || mpcDaliProperty.Key == "FadeRate")
                                    {
                                        // these binary splits are based on DALI specification
                                        byte lowNibble = (byte)Binary.ConvertBitsToByte(resultValue, 0, 4);
                                        byte highNibble = (byte)Binary.ConvertBitsToByte(resultValue, 4, 4);

                                        if (this.currentAction == PageAction.Query)
                                        {
                                            // Both entries are written even when only one of the
                                            // pair was permitted and registered, so a Query result
                                            // can hold a fade key that was never in the
                                            // programmable map.
                                            this.daliParameters["FadeTime"] = highNibble;
                                            this.daliParameters["FadeRate"] = lowNibble;
                                        }
                                        else if (this.currentAction == PageAction.QueryUpdateConfiguration)
                                        {
                                            // The lookups are guarded because a partner key is
                                            // absent when it was not permitted in the current
                                            // operating mode. A scale is assumed on each entry
                                            // that is found.
                                            if (this.programmableDaliProperties.ContainsKey("FadeTime"))
                                            {
                                                this.programmableDaliProperties["FadeTime"].Format.Scale.SetValue = highNibble.ToString();
                                            }

                                            if (this.programmableDaliProperties.ContainsKey("FadeRate"))
                                            {
                                                this.programmableDaliProperties["FadeRate"].Format.Scale.SetValue = lowNibble.ToString();
                                            }
                                        }
                                    }
                                    else if (mpcDaliProperty.Key == "ExtendedFadeTimeBase" || mpcDaliProperty.Key == "ExtendedFadeTimeMultiplier")
                                    {
                                        // these binary splits are based on DALI specification
                                        byte lowNibble = (byte)Binary.ConvertBitsToByte(resultValue, 0, 4);
                                        byte highNibble = (byte)Binary.ConvertBitsToByte(resultValue, 4, 4);

                                        if (this.currentAction == PageAction.Query)
                                        {
                                            // The extended fade byte keeps the base in the low
                                            // nibble and the multiplier in the high nibble: 0x25
                                            // gives base 5 and multiplier 2. In Query mode the
                                            // whole byte, 37, is also kept under ExtendedFadeTime.
                                            this.daliParameters["ExtendedFadeTime"] = resultValue;
                                            this.daliParameters["ExtendedFadeTimeBase"] = lowNibble;
                                            this.daliParameters["ExtendedFadeTimeMultiplier"] = highNibble;
                                        }
                                        else if (this.currentAction == PageAction.QueryUpdateConfiguration)
                                        {
                                            if (this.programmableDaliProperties.ContainsKey("ExtendedFadeTimeBase"))
                                            {
                                                this.programmableDaliProperties["ExtendedFadeTimeBase"].Format.Scale.SetValue = lowNibble.ToString();
                                            }

                                            if (this.programmableDaliProperties.ContainsKey("ExtendedFadeTimeMultiplier"))
                                            {
                                                // The multiplier's format is resolved through
                                                // GetMPCPropertyFormat, the same helper
                                                // HandleExtendedFadeTime uses to read it back when
                                                // programming. The nibble is assigned as a number,
                                                // not as text.
                                                var multiplierFormat = GetMPCPropertyFormat(this.programmableDaliProperties["ExtendedFadeTimeMultiplier"]);
                                                if (multiplierFormat != null)
                                                {
                                                    multiplierFormat.SetValue = highNibble;
                                                }
                                            }
                                        }
                                    }
                                    else if (this.currentAction == PageAction.Query)
                                    {
                                        // Any other key stores its single reply byte unchanged,
                                        // widened to short.
                                        this.daliParameters[mpcDaliProperty.Key] = resultValue;
                                    }
                                    else if (this.currentAction == PageAction.QueryUpdateConfiguration)
                                    {
                                        // The first non-null of Scale, ExpValues, EnumValues and
                                        // Enum, in that order, receives the byte. A scale gets
                                        // decimal text, the others a number, and if none is set
                                        // the reply is discarded.
                                        if (mpcDaliProperty.Value.Format.Scale != null)
                                        {
                                            mpcDaliProperty.Value.Format.Scale.SetValue = resultValue.ToString();
                                        }
                                        else if (mpcDaliProperty.Value.Format.ExpValues != null)
                                        {
                                            mpcDaliProperty.Value.Format.ExpValues.SetValue = resultValue;
                                        }
                                        else if (mpcDaliProperty.Value.Format.EnumValues != null)
                                        {
                                            mpcDaliProperty.Value.Format.EnumValues.SetValue = resultValue;
                                        }
                                        else if (mpcDaliProperty.Value.Format.Enum != null)
                                        {
                                            mpcDaliProperty.Value.Format.Enum.SetValue = resultValue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Both query kinds end with this event. In update-configuration mode the
                    // dictionary is still empty, because it was cleared when the query started and
                    // nothing adds to it in that mode. The instance handed out is this object's
                    // own dictionary, which the next query clears.
                    Task.Factory.StartNew(() => this.RaiseDaliParameterQueryCompleted(this.daliParameters));
                }
                else if (this.currentAction == PageAction.Update)
                {
                    // The result is passed as task state and cast back inside
                    // RaiseProcessCompleted, which waits 100 ms on this task before raising
                    // ProcessCompleted.
                    Task.Factory.StartNew(this.RaiseProcessCompleted, PageProcessResult.Completed);
                }
            }
        }

        /// <summary>
        /// Programs the dali settings.
        /// </summary>
        /// <param name="deviceDaliParameters">The device dali parameters.</param>
        public void ProgramDaliSettings(Dictionary<string, byte> deviceDaliParameters)
        {
            // The command name is cleared and the action set before the support check, so any
            // reply handled from here on is treated as part of a programming run.
            this.daliCommandToQuery = string.Empty;
            this.currentAction = PageAction.Update;
            if (!this.IsSupported)
            {
                // The unsupported result is raised synchronously on the caller's thread, including
                // the 100 ms wait inside RaiseProcessCompleted, and nothing is queued.
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
            }
            else
            {
                this.sequenceReceivedCollection.Clear();
                this.CreateDaliParameterUpdatesDaliSequence();

                // The count is taken after the sequence has been built, so it matches what is
                // about to be queued. DaliSequenceResultHandler compares the received replies
                // against it.
                this.daliSequenceFramedCount = this.MemBankSequence.Count();
                this.UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Queries the dali parameter.
        /// </summary>
        /// <param name="daliCommand">The dali command.</param>
        public void QueryDaliParam(string daliCommand)
        {
            // This path does not check IsSupported. The name is looked up in the query group, and
            // if the lookup fails no read is added.
            this.daliCommandToQuery = daliCommand;
            this.currentAction = PageAction.QueryParameter;
            // The dictionary is cleared even though this path reports a single byte. A dictionary
            // previously handed out through DaliParamsQueryComplete is therefore emptied here as
            // well.
            this.daliParameters.Clear();
            this.sequenceReceivedCollection.Clear();
            this.CreateSingleDaliParameterQueryDaliSequence(daliCommand);

            this.daliSequenceFramedCount = this.MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        /// <summary>
        /// Queries the dali parameters.
        /// </summary>
        /// <param name="updateConfiguration">if set to <c>true</c> [update configuration].</param>
        public void QueryDaliParameters(bool updateConfiguration)
        {
            this.daliCommandToQuery = string.Empty;
            // The flag chooses where decoded values go: into the daliParameters dictionary for
            // Query, or back into the description's property formats for QueryUpdateConfiguration.
            if (updateConfiguration)
            {
                this.currentAction = PageAction.QueryUpdateConfiguration;
            }
            else
            {
                this.currentAction = PageAction.Query;
            }

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
            }
            else
            {
                this.daliParameters.Clear();
                this.sequenceReceivedCollection.Clear();
                this.CreateDaliParameterQueryDaliSequence();

                this.daliSequenceFramedCount = this.MemBankSequence.Count();
                this.UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Adds the dali property dali command.
        /// </summary>
        /// <param name="pgmName">Name of the PGM.</param>
        /// <param name="accessType">Type of the access.</param>
        /// <param name="value">The value.</param>
        /// <param name="dummyValue">if set to <c>true</c> [dummy value].</param>
        private void AddDaliPropertyDaliCommand(string pgmName, string accessType, string value, bool dummyValue)
        {
            try
            {
                // A null access type counts as writable. Otherwise the check is case-sensitive, so
                // "RW" goes on to write while "R" or "rw" returns.
                if (accessType != null && accessType.Contains("W") == false)
                {
                    // readonly parameter
                    return;
                }

                // Writes are looked up in the configuration group, while every read in this class
                // uses the query group. An unknown name queues nothing.
                DaliDescriptionItem dali = DaliCommandsContainer.GetItem(pgmName, TypeCmdGroup.Configuration);

                if (dali != null)
                {
                    if (pgmName == "PowerOnLevel")
                    {
                        // When the special case applies, it has already queued a write of the
                        // sub-device's dim level in place of the given value.
                        if (this.StepDIMInverseSpecialCase(dali))
                        {
                            return;
                        }
                    }

                    if (pgmName == "SystemFailureLevel")
                    {
                        // SpecialCase for Unified Driver
                        if (this.ecgDescription.SubDevices.Any(x => PgmNameLiterals.ThreeDIMDevices.Contains(x.PgmName, StringComparer.OrdinalIgnoreCase)))
                        {
                            if (this.StepDIMInverseSpecialCase(dali))
                            {
                                return;
                            }

                            // Get The PowerOnLevel, SystemFailureLevel shouldn't be translated from the Product JSON
                            // SystemFailure Level has a constraint that can't be non-zero value.
                            MPCProperty powerOn = this.ecgDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
                            // The passed value is ignored here. The PowerOnLevel scale text is
                            // written instead, and without a PowerOnLevel entry nothing is written
                            // for SystemFailureLevel at all.
                            if (powerOn != null)
                            {
                                this.AddDaliCommandWrite(dali, Convert.ToByte(powerOn.Format.Scale.SetValue), dummyValue, this.controlGearBase.ShortAddress);
                            }

                            return;
                        }
                    }

                    if (string.IsNullOrEmpty(value))
                    {
                        value = "0"; // this call line below crash because if value is empty cannot be converted
                    }

                    // Convert.ToByte parses decimal text. Text outside 0 to 255, or not a number,
                    // throws (for example "300" raises OverflowException); the catch below prints
                    // it, so only this command is left out while the rest of the sequence is still
                    // built.
                    this.AddDaliCommandWrite(dali, Convert.ToByte(value), dummyValue, this.controlGearBase.ShortAddress);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from lookups and conversions in this method end here, written to the
                // console. The caller receives no result or signal about them.
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Creates the single dali parameter query dali sequence.
        /// </summary>
        /// <param name="daliCommandToQuery">The dali command to query.</param>
        private void CreateSingleDaliParameterQueryDaliSequence(string daliCommandToQuery)
        {
            // The sequence is reset so it holds only this read. The map is emptied because a
            // single-parameter reply is matched through daliCommandToQuery instead.
            this.Reset();
            this.programmableDaliProperties = new Dictionary<string, MPCProperty>();

            var dali = DaliCommandsContainer.GetItem(daliCommandToQuery, TypeCmdGroup.Query);

            if (dali != null)
            {
                this.AddDaliCommandRead(dali, this.controlGearBase.ShortAddress);
            }
        }

        /// <summary>
        /// Creates the Dali parameter query dali sequence.
        /// </summary>
        private void CreateDaliParameterQueryDaliSequence()
        {
            this.Reset();
            this.programmableDaliProperties = new Dictionary<string, MPCProperty>();
            // This call fills the cached field checked on the next line. When the description has
            // no DALI properties, the sequence stays as Reset left it and the map stays empty.
            DaliProperties dalisettings = this.ExtractDaliSettings();

            if (this.daliSettings == null)
            {
                return;
            }

            foreach (MPCProperty prop in dalisettings.PropertyList)
            {
                // Properties not permitted in the selected operating mode are neither read nor
                // registered, so no decoding step touches their values.
                if (prop.IsPermittedToProgramBasedonSelectedOperatingMode == false)
                {
                    continue;
                }

                var dali = DaliCommandsContainer.GetItem(prop.PgmName, TypeCmdGroup.Query);

                if (dali != null)
                {
                    // The property is registered before the pair checks, so the skipped member of
                    // a pair is still in the map and can be decoded from its partner's reply.
                    this.programmableDaliProperties[dali.IdText] = prop;

                    // Only one read is queued per fade pair. With list order FadeTime then
                    // FadeRate, FadeTime is registered and read because FadeRate is not yet
                    // present; FadeRate is then registered, finds both keys, and is skipped.
                    if ((dali.IdText == "FadeRate" || dali.IdText == "FadeTime")
                        && this.programmableDaliProperties.ContainsKey("FadeRate")
                        && this.programmableDaliProperties.ContainsKey("FadeTime"))
                    {
                        continue;
                    }

                    // The extended fade pair follows the same rule: the first member to be
                    // registered is read, and the second is skipped because one byte carries both
                    // nibbles.
                    if ((dali.IdText == "ExtendedFadeTimeBase" || dali.IdText == "ExtendedFadeTimeMultiplier")
                        && this.programmableDaliProperties.ContainsKey("ExtendedFadeTimeBase")
                        && this.programmableDaliProperties.ContainsKey("ExtendedFadeTimeMultiplier"))
                    {
                        continue;
                    }

                    // CT can also be included here. Proper Memory Bank should be included
                    byte newMemory = 00;
                    string pgmText = string.Empty;
                    // For the four colour temperature keys, DTR0 is set to a fixed memory position
                    // before the direct read, and that position is reused by the DTR read queued
                    // afterwards.
                    if (dali.IdText == "CtCoolest")
                    {
                        newMemory = 128;
                        pgmText = "CtCoolest";
                        this.SetDTR0Position(newMemory);
                    }
                    else
                    {
                        if (dali.IdText == "CtPhysCoolest")
                        {
                            newMemory = 129;
                            pgmText = "CtPhysCoolest";
                            this.SetDTR0Position(newMemory);
                        }
                        else
                        {
                            if (dali.IdText == "CtWarmest")
                            {
                                newMemory = 130;
                                pgmText = "CtWarmest";
                                this.SetDTR0Position(newMemory);
                            }
                            else
                            {
                                if (dali.IdText == "CtPhysWarmest")
                                {
                                    newMemory = 131;
                                    pgmText = "CtPhysWarmest";
                                    this.SetDTR0Position(newMemory);
                                }
                                else
                                {
                                    if (dali.IdText == "SysFailureColour")
                                    {
                                        // SysFailureColour and PowerOnColour first queue a read of
                                        // their level command, then use a shared memory position
                                        // for their colour read.
                                        var daliSysFailureLevel = DaliCommandsContainer.GetItem("SystemFailureLevel", TypeCmdGroup.Query);
                                        this.AddDaliCommandRead(daliSysFailureLevel, this.controlGearBase.ShortAddress);
                                        newMemory = 226;
                                        pgmText = "SysFailureColour";
                                        this.SetDTR0Position(newMemory);
                                    }
                                    else
                                    {
                                        if (dali.IdText == "PowerOnColour")
                                        {
                                            var daliPowerOnLevel = DaliCommandsContainer.GetItem("PowerOnLevel", TypeCmdGroup.Query);
                                            this.AddDaliCommandRead(daliPowerOnLevel, this.controlGearBase.ShortAddress);
                                            newMemory = 226;
                                            pgmText = "PowerOnColour";
                                            this.SetDTR0Position(newMemory);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The direct read always follows any DTR0 setup above. For the six two-byte
                    // keys, ReadDTRCommand then uses the same memory position and carries the key
                    // as text, the same text the reply handler looks for in step comments.
                    this.AddDaliCommandRead(dali, this.controlGearBase.ShortAddress);
                    if (dali.IdText == "CtPhysCoolest" || dali.IdText == "CtCoolest" || dali.IdText == "CtPhysWarmest" || dali.IdText == "CtWarmest" || dali.IdText == "SysFailureColour" || dali.IdText == "PowerOnColour")
                    {
                        this.ReadDTRCommand(255, 0, newMemory, pgmText, true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the dali parameter updates dali sequence.
        /// </summary>
        private void CreateDaliParameterUpdatesDaliSequence()
        {
            this.Reset();
            // The sequence is rebuilt from scratch. If the description has no DALI properties
            // nothing is queued, though ProgramDaliSettings has already returned NotSupported in
            // that case.
            DaliProperties dalisettings = this.ExtractDaliSettings();

            if (this.daliSettings == null)
            {
                return;
            }

            // OrderBy is stable, so DimmingCurve moves first and the rest keep list order:
            // [MinLevel, FadeTime, DimmingCurve] becomes DimmingCurve, FadeTime. MinLevel,
            // MaxLevel and any name containing ExtendedFadeTime in any case are left for the steps
            // after the loop.
            foreach (MPCProperty daliProperty in dalisettings.PropertyList.OrderBy(x => x.PgmName.Equals("DimmingCurve") ? 0 : 1).Where(x => x.PgmName.Equals("MaxLevel", StringComparison.OrdinalIgnoreCase) == false && x.PgmName.Equals("MinLevel", StringComparison.OrdinalIgnoreCase) == false && x.PgmName.ToUpper().Contains("ExtendedFadeTime".ToUpper()) == false))
            {
                // CtCoolest, CtWarmest, SysFailureColour and PowerOnColour are never written on
                // their own. They are written only from the branches of CtPhysCoolest,
                // CtPhysWarmest, SystemFailureLevel and PowerOnLevel below.
                if (daliProperty.IsProgrammable && daliProperty.PgmName != "CtCoolest" && daliProperty.PgmName != "CtWarmest" && daliProperty.PgmName != "SysFailureColour" && daliProperty.PgmName != "PowerOnColour")
                {
                    // The value is taken from the first non-null of Scale, ExpValues, Enum and
                    // EnumValues, and stays "0" otherwise. Only the generic write at the end of
                    // the loop uses it.
                    string value = "0";

                    if (daliProperty.Format.Scale != null)
                    {
                        value = daliProperty.Format.Scale.SetValue;
                    }
                    else if (daliProperty.Format.ExpValues != null)
                    {
                        value = daliProperty.Format.ExpValues.SetValue.ToString();
                    }
                    else if (daliProperty.Format.Enum != null)
                    {
                        value = daliProperty.Format.Enum.SetValue.ToString();
                    }
                    else if (daliProperty.Format.EnumValues != null)
                    {
                        value = daliProperty.Format.EnumValues.SetValue.ToString();
                    }

                    // The colour temperature write is preceded by the memory bank and address
                    // steps from AddTWParameterToDaliSequence. It is then stored with DTR2
                    // location 2.
                    if (daliProperty.PgmName == "CtPhysCoolest")
                    {
                        ////// DTR program the new spectral power temperature
                        this.AddTWParameterToDaliSequence(daliProperty);
                        this.AddDaliCommandWrite(DaliCommandsContainer.GetItem(daliProperty.PgmName, TypeCmdGroup.Configuration), this.controlGearBase.ShortAddress);

                        ////// Store Temperature Value
                        this.StoreColourTemperatureValueTwice(2, DaliCommandsContainer.GetItem(daliProperty.PgmName, TypeCmdGroup.Configuration));

                        ////// try to find if also "CtCoolest" was modified
                        ////// by programming e.g.CT Coolest with CT Phys Coolest the Stored Value is overwritten
                        ////// The last value stored is the active one and the active one is the one displayed on uDIM.
                        ////// so uSC needs to program twice CtPhysCoolest and Coolest Colour Temperature. Depending
                        ////// the programming logic decide the last stored contains the correct active colour.
                        if (dalisettings.PropertyList != null)
                        {
                            if (dalisettings.PropertyList.Any(x => x.PgmName == "CtCoolest"))
                            {
                                var extraCt = dalisettings.PropertyList.FirstOrDefault(x => x.PgmName == "CtCoolest");
                                if (extraCt != null)
                                {
                                    if (extraCt.IsProgrammable)
                                    {
                                        // The scale texts are compared. When they are equal no
                                        // separate CtCoolest write is queued, but a programmable
                                        // CtCoolest still gets its store at location 0.
                                        if (daliProperty.Format.Scale.SetValue != extraCt.Format.Scale.SetValue)
                                        {
                                            this.AddTWParameterToDaliSequence(extraCt);
                                            this.AddDaliCommandWrite(DaliCommandsContainer.GetItem(extraCt.PgmName, TypeCmdGroup.Configuration), this.controlGearBase.ShortAddress);
                                        }

                                        this.StoreColourTemperatureValueTwice(0, DaliCommandsContainer.GetItem(extraCt.PgmName, TypeCmdGroup.Configuration));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (daliProperty.PgmName == "CtPhysWarmest")
                        {
                            // The warmest pair mirrors the coolest one, with CtPhysWarmest stored
                            // at location 3 and a programmable CtWarmest stored at location 1.
                            this.AddTWParameterToDaliSequence(daliProperty);
                            this.AddDaliCommandWrite(DaliCommandsContainer.GetItem(daliProperty.PgmName, TypeCmdGroup.Configuration), this.controlGearBase.ShortAddress);

                            ////// Store Temperature Value
                            this.StoreColourTemperatureValueTwice(3, DaliCommandsContainer.GetItem(daliProperty.PgmName, TypeCmdGroup.Configuration));

                            ////// see comment regarding "CtPhysCoolest" on why this extra else-if clause is there.
                            if (dalisettings.PropertyList != null)
                            {
                                if (dalisettings.PropertyList.Any(x => x.PgmName == "CtWarmest"))
                                {
                                    var extraCt = dalisettings.PropertyList.FirstOrDefault(x => x.PgmName == "CtWarmest");
                                    if (extraCt != null)
                                    {
                                        if (extraCt.IsProgrammable)
                                        {
                                            if (daliProperty.Format.Scale.SetValue != extraCt.Format.Scale.SetValue)
                                            {
                                                this.AddTWParameterToDaliSequence(extraCt);
                                            }

                                            this.StoreColourTemperatureValueTwice(1, DaliCommandsContainer.GetItem(extraCt.PgmName, TypeCmdGroup.Configuration));
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // For SystemFailureLevel and PowerOnLevel the programmable colour
                            // write is queued here, so it precedes the level write added at the
                            // end of the loop.
                            if (daliProperty.PgmName == "SystemFailureLevel")
                            {
                                if (dalisettings.PropertyList != null)
                                {
                                    if (dalisettings.PropertyList.Any(x => x.PgmName == "SysFailureColour"))
                                    {
                                        var extraProp = dalisettings.PropertyList.FirstOrDefault(x => x.PgmName == "SysFailureColour");
                                        if (extraProp != null)
                                        {
                                            if (extraProp.IsProgrammable)
                                            {
                                                this.AddTWParameterToDaliSequence(extraProp);
                                                var daliItem = DaliCommandsContainer.GetItem(extraProp.PgmName, TypeCmdGroup.Configuration);
                                                this.AddDaliCommandWrite(daliItem, this.controlGearBase.ShortAddress);
                                            }
                                        }
                                    }
                                }
                            }
                            else if (daliProperty.PgmName == "PowerOnLevel")
                            {
                                if (dalisettings.PropertyList != null)
                                {
                                    if (dalisettings.PropertyList.Any(x => x.PgmName == "PowerOnColour"))
                                    {
                                        var extraProp = dalisettings.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnColour");
                                        if (extraProp != null)
                                        {
                                            if (extraProp.IsProgrammable)
                                            {
                                                this.AddTWParameterToDaliSequence(extraProp);
                                                var daliItem = DaliCommandsContainer.GetItem(extraProp.PgmName, TypeCmdGroup.Configuration);
                                                this.AddDaliCommandWrite(daliItem, this.controlGearBase.ShortAddress);
                                            }
                                        }
                                    }
                                }
                            }

                            // Every property that is not a physical colour temperature ends here,
                            // including the level special cases inside AddDaliPropertyDaliCommand.
                            this.AddDaliPropertyDaliCommand(daliProperty.PgmName, daliProperty.AccessType, value, false);
                        }
                    }
                }
            }

            // Handle MinLevel and MaxLevel Dali settings
            this.HandleDaliMinMaxLevel(dalisettings);

            // Handle FadeTime in Extended Fade Time
            var daliExtendedFadeTime = dalisettings.PropertyList.Where(x => x.PgmName.ToUpper().Contains("ExtendedFadeTime".ToUpper()));
            // The final order is loop items first, then the min and max pair, then a single
            // combined extended fade time write.
            this.HandleExtendedFadeTime(daliExtendedFadeTime);
        }


        /// <summary>
        /// Adds the tw parameter to dali sequence.
        /// </summary>
        /// <param name="daliProperty">The dali property.</param>
        private void AddTWParameterToDaliSequence(MPCProperty daliProperty)
        {
            // program the first memory bank request before programming the configuration settings
            // only the first memory bank have to be changed since the second is the same for all settings.
            byte memory = (byte)2;
            byte[] arrayValue = new byte[2];

            // ByteHandler fills the memory byte and the two-byte array by reference, starting from
            // memory 2 and a fresh array.
            this.ByteHandler(ref memory, ref arrayValue, daliProperty);

            // The bank step built from element 1 is queued before the address step built from
            // element 0.
            this.AddDaliSequenceStepToThisSequence(this.MemoryBankCommand(arrayValue[1]));
            this.AddDaliSequenceStepToThisSequence(this.AddressCommand(arrayValue[0]));
        }

        /// <summary>
        /// Stores the colour temperature value twice.
        /// </summary>
        /// <param name="parameterLocation">The parameter location.</param>
        /// <param name="daliItem">The dali item.</param>
        private void StoreColourTemperatureValueTwice(byte parameterLocation, DaliDescriptionItem daliItem)
        {
            // DTR2 receives the location before the store command is queued. The callers use 2 for
            // CtPhysCoolest, 0 for CtCoolest, 3 for CtPhysWarmest and 1 for CtWarmest.
            this.AddDaliSequenceStepToThisSequence(this.SetDTR2Command(parameterLocation));
            DaliDescriptionItem store = DaliCommandsContainer.GetItem("STORECOLOURTEMPERATURETcLIMIT", TypeCmdGroup.Configuration);
            this.AddDaliCommandWrite(store, this.controlGearBase.ShortAddress);
        }

        /// <summary>
        /// Extracts the dali settings.
        /// </summary>
        /// <returns></returns>
        private DaliProperties ExtractDaliSettings()
        {
            // The description's DALI properties are copied into the field only while it is null,
            // so the first non-null reference is kept for the life of this object.
            if (this.daliSettings == null)
            {
                this.daliSettings = this.ecgDescription.DaliProperties;
            }

            return this.daliSettings;
        }

        /// <summary>
        /// Handles the extended fade time.
        /// </summary>
        /// <param name="daliExtendedFadeTime">The dali extended fade time.</param>
        private void HandleExtendedFadeTime(IEnumerable<MPCProperty> daliExtendedFadeTime)
        {
            // The lazy Where result is materialised once so the two searches below do not
            // enumerate the property list twice.
            var extfadevariable = daliExtendedFadeTime as MPCProperty[] ?? daliExtendedFadeTime.ToArray();
            var extfadebase = extfadevariable.FirstOrDefault(x => x.PgmName.Equals("ExtendedFadeTimeBase", StringComparison.OrdinalIgnoreCase));
            var extfademultiplier = extfadevariable.FirstOrDefault(x => x.PgmName.Equals("ExtendedFadeTimeMultiplier", StringComparison.OrdinalIgnoreCase));

            // Both parts must exist and be programmable, otherwise no extended fade time command
            // is queued.
            if (extfadebase != null && extfademultiplier != null && extfadebase.IsProgrammable && extfademultiplier.IsProgrammable)
            {
                // This conversion sits outside any try, so non-numeric or out-of-range base text
                // throws to the caller of ProgramDaliSettings.
                byte basevalue = Convert.ToByte(extfadebase.Format.Scale.SetValue);
                var multivalue = GetMPCPropertyFormat(extfademultiplier);
                byte multipliervalue = 0;
                // Without a multiplier format the multiplier stays 0, and the combined value
                // equals the base.
                if (multivalue != null)
                {
                    multipliervalue = Convert.ToByte(multivalue.SetValue);
                }

                // The multiplier fills the high nibble and the base the low one: multiplier 2 and
                // base 5 give (2 << 4) | 5 = 37.
                int extendedFadeTimeshift = (multipliervalue << 4) | basevalue;
                // The combined value is written as one ExtendedFadeTime command using the base's
                // access type. A combined value above 255 fails inside the try of
                // AddDaliPropertyDaliCommand.
                this.AddDaliPropertyDaliCommand("ExtendedFadeTime", extfadebase.AccessType, extendedFadeTimeshift.ToString(), false);
            }
        }

        /// <summary>
        /// Handles the dali minimum maximum level.
        /// </summary>
        /// <param name="dalisettings">The dalisettings.</param>
        private void HandleDaliMinMaxLevel(DaliProperties dalisettings)
        {
            // Setup a valid interval for Min and Max level
            var workarea = dalisettings.PropertyList.Where(x => x.PgmName.Equals("MaxLevel", StringComparison.OrdinalIgnoreCase) || x.PgmName.Equals("MinLevel", StringComparison.OrdinalIgnoreCase));

            // The set is materialised once before the two lookups. The names are compared
            // case-insensitively, and only the first match of each name is used.
            var maxMinSettings = workarea as MPCProperty[] ?? workarea.ToArray();
            var minPow = maxMinSettings.FirstOrDefault(x => x.PgmName.Equals("MinLevel", StringComparison.OrdinalIgnoreCase));
            var maxPower = maxMinSettings.FirstOrDefault(x => x.PgmName.Equals("MaxLevel", StringComparison.OrdinalIgnoreCase));

            // If either level is missing or not programmable, neither level is written, since the
            // loop above excluded both.
            if (maxPower != null && minPow != null && maxPower.IsProgrammable && minPow.IsProgrammable)
            {
                // The widest interval, 1 to 254, is written first with dummyValue true, then the
                // real values. For example, from min 100 and max 150 to min 160 and max 200,
                // writing min 160 straight away would place it above the old max.
                this.AddDaliPropertyDaliCommand(minPow.PgmName, minPow.AccessType, "1", true);
                this.AddDaliPropertyDaliCommand(maxPower.PgmName, maxPower.AccessType, "254", true);
                this.AddDaliPropertyDaliCommand(minPow.PgmName, minPow.AccessType, minPow.Format.Scale.SetValue, false);
                this.AddDaliPropertyDaliCommand(maxPower.PgmName, maxPower.AccessType, maxPower.Format.Scale.SetValue, false);
            }
        }

        /// <summary>
        /// Raises the dali parameter query completed.
        /// </summary>
        /// <param name="daliParametersObject">The dali parameters object.</param>
        private void RaiseDaliParameterQueryCompleted(Dictionary<string, short> daliParametersObject)
        {
            if (this.DaliParamsQueryComplete != null)
            {
                // Handlers run on a thread-pool task. Called from the result handler, this makes
                // two task hops, and the dictionary is read there while a new query may clear it.
                Task.Factory.StartNew(() => this.DaliParamsQueryComplete(daliParametersObject));
            }
        }

        private void RaiseSingleDaliParameterQueryCompleted(byte value)
        {
            if (this.DaliParamQueryComplete != null)
            {
                // The byte is captured by the lambda, so the handler receives the value read in
                // this run even if another run starts.
                Task.Factory.StartNew(() => this.DaliParamQueryComplete(value));
            }
        }

        /// <summary>
        /// Raises the dali progress.
        /// </summary>
        /// <param name="sequenceObject">The sequence object.</param>
        private void RaiseDaliProgress(object sequenceObject)
        {
            // A non-DaliSequence argument becomes null and is passed on to the handlers as null.
            var sequence = sequenceObject as DaliSequence;
            if (this.DaliProgress != null)
            {
                // The handlers receive the queued total and the count so far: 12 queued and 5
                // received are reported as (12, 5, action, sequence).
                this.DaliProgress(this.daliSequenceFramedCount, this.sequenceReceivedCollection.Count, this.currentAction, sequence);
            }
        }

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        /// <param name="pageProcessResultObject">The page process result object.</param>
        private void RaiseProcessCompleted(object pageProcessResultObject)
        {
            // The 100 ms wait happens on the thread raising the event. On the NotSupported paths
            // that is the caller's own thread.
            System.Threading.Thread.Sleep(100);

            // The state must be a boxed PageProcessResult; any other type throws
            // InvalidCastException here.
            PageProcessResult result = (PageProcessResult)pageProcessResultObject;
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(result));
            }
        }

        /// <summary>
        /// Steps the dim inverse special case.
        /// </summary>
        /// <param name="dalitem">The dalitem.</param>
        private bool StepDIMInverseSpecialCase(DaliDescriptionItem dalitem)
        {
            // Only the first sub-device named "Astro-0" or "LANVIDOR" is considered.
            SubDevice dev = this.ecgDescription.SubDevices.FirstOrDefault(sd => sd.PgmName == "Astro-0" || sd.PgmName == "LANVIDOR");

            // With no matching sub-device the method returns false, and the caller goes on with
            // its normal write.
            if (dev == null)
            {
                return false;
            }

            if (dev.PgmName == "Astro-0")
            {
                // Only sub-device properties with a non-null Allocation are searched, both here
                // and for the dim level below.
                var operatingMode = dev.PropertyList.FirstOrDefault(pg => pg.Allocation != null && pg.PgmName == "Astro-0:ControlStatus-OpMode");

                if (operatingMode == null)
                {
                    return false;
                }

                if (operatingMode.Format != null && operatingMode.Format.Enum != null)
                {
                    if (operatingMode.Format.Enum.SetValue.HasValue)
                    {
                        // Only an operating mode enum value of exactly 3 leads to the substitute
                        // write; any other or missing value returns false.
                        if (operatingMode.Format.Enum.SetValue.Value == 3)
                        {
                            var powerOn = dev.PropertyList.FirstOrDefault(pg => pg.Allocation != null && pg.PgmName == "Astro-0:DimLevel_1");
                            if (powerOn == null)
                            {
                                return false;
                            }

                            // The conversion can throw on bad scale text. Every caller invokes
                            // this method inside the try in AddDaliPropertyDaliCommand, where such
                            // an exception is printed.
                            this.AddDaliCommandWrite(dalitem, Convert.ToByte(powerOn.Format.Scale.SetValue), false, this.controlGearBase.ShortAddress);
                            return true;
                        }
                    }
                }
            }

            // This check is reached only when the Astro-0 branch did not return. An Astro-0 device
            // cannot match it, so that device then falls through to false.
            if (dev.PgmName == "LANVIDOR")
            {
                var inverseStatus = dev.PropertyList.FirstOrDefault(pg => pg.Allocation != null && pg.PgmName == "LANVIDOR:SDInverseBit");

                if (inverseStatus != null)
                {
                    if (inverseStatus.Format != null && inverseStatus.Format.Scale != null)
                    {
                        // The inverse bit is compared as exact text, so only "1" triggers the
                        // substitute write; "01" or "true" do not.
                        if (inverseStatus.Format.Scale.SetValue == "1")
                        {
                            var powerOn = dev.PropertyList.FirstOrDefault(pg => pg.Allocation != null && pg.PgmName == "LANVIDOR:DimLevel_1");
                            if (powerOn == null)
                            {
                                return false;
                            }

                            this.AddDaliCommandWrite(dalitem, Convert.ToByte(powerOn.Format.Scale.SetValue), false, this.controlGearBase.ShortAddress);
                            return true;
                        }
                    }
                }
            }

            // Returning false tells the caller that no substitute write was queued, so it should
            // write its own value.
            return false;
        }

        /// <summary>
        /// Delegate DaliProgressHandler for DALI Progress callback.
        /// </summary>
        /// <param name="totalDaliCommand">The total dali command.</param>
        /// <param name="receivedCount">The received count.</param>
        /// <param name="action">The action.</param>
        /// <param name="sequence">The sequence.</param>
        public delegate void DaliProgressHandler(int totalDaliCommand, int receivedCount, PageAction action, DaliSequence sequence);

        /// <summary>
        /// Page Action Enum
        /// </summary>
        public enum PageAction
        {
            /// <summary>
            /// The query
            /// </summary>
            Query,

            /// <summary>
            /// The query update configuration
            /// </summary>
            QueryUpdateConfiguration,

            /// <summary>
            /// The update
            /// </summary>
            Update,

            /// <summary>
            /// The none
            /// </summary>
            None,

            /// <summary>
            /// The query parameter
            /// </summary>
            QueryParameter
        }
    }
}
