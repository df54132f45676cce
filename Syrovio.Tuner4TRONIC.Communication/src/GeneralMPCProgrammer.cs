/*
 * Selects subdevices from the ECG description by protection level, frames DALI memory-bank write
 * commands for their properties, starts the send queue and counts the replies to report progress
 * and completion. Each Program method clears the received replies, filters the subdevices and
 * hands them to CreateDaliSequenceOfSpecifiedDevices. That method orders the subdevices and calls
 * FrameSubdevice, which frames an unlock, one write per memory byte through FrameWriteCommands,
 * and an optional relock. The Program method then stores the framed count from MemBankSequence and
 * starts the queue. DaliSequenceResultHandler collects each valid reply, raises Progress, and
 * raises ProcessCompleted once the received count equals the framed count. The count and the
 * received list are shared per instance, so a run started before the previous run's replies arrive
 * would count those replies against the new total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tools.Logging;
using System.Threading;
using System.Threading.Tasks;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Class as an interface to perform the data transfer related
    /// functions adhere to programming of memory bank pages only
    /// </summary>
    public class GeneralMPCProgrammer : MemoryBankBase, IMPCPage
    {
        #region Fields
        /// <summary>
        /// Supplies the short address used for every framed command, and is the target passed to
        /// UpdateQueueStartSequence.
        /// </summary>
        private readonly ControlGearBase controlGearBase;
        /// <summary>
        /// Source of the subdevices to filter, the interface types that decide whether a relock is
        /// framed, and the DALI property list read for PowerOnLevel.
        /// </summary>
        private readonly ECGDescription ecgDescription;
        /// <summary>
        /// Total number of sequences framed in the current run, read from MemBankSequence after
        /// framing; DaliSequenceResultHandler compares the received count against it.
        /// </summary>
        private int daliSequenceFramedCount;
        /// <summary>
        /// Holds the valid replies of the current run; every Program method clears it before
        /// framing, so its count restarts at zero.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();
        /// <summary>
        /// Names of the selected subdevices in framing order, passed unchanged to Progress
        /// handlers; it stays null until the first framing attempt.
        /// </summary>
        private List<string> subdeviceProgrammed;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="GeneralMPCProgrammer"/> class.
        /// </summary>
        /// <param name="ecgDescription">The ECG description.</param>
        /// <param name="controlGearBase">The control gear base.</param>
        /// <param name="isSlowProgramming">is slow programming selected in settings.</param>
        public GeneralMPCProgrammer(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when Program MPC has completed.
        /// </summary>
        public event EventHandler<PageProcessArgs> ProcessCompleted;

        /// <summary>
        /// DALI Sequence Processing Progress event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly",
            Justification = "Reviewed and discussed with SYROVIO")]
        public event ProgressHandler Progress;
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether this instance supports this programmer page.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is supported; otherwise, <c>false</c>.
        /// </returns>
        public bool IsSupported
        {
            // No check against the device description is made, so this page reports itself as
            // supported for every device.
            get
            {
                return true;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the list of programmable MPC property from sub device.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <returns></returns>
        public static IEnumerable<MPCProperty> GetListofProgrammableMPCPropertyFromSubDevice(
            SubDevice subdevice)
        {
            // Stays null when no rule below narrows the list, which makes the final line fall back
            // to the full PropertyList.
            IEnumerable<MPCProperty> mpcPropertiesToBeProgrammed = null;

            // A null subdevice returns null rather than throwing.
            if (subdevice == null)
            {
                return null;
            }

            // Both thermal protection subdevices share one selector, which branches on the name
            // again inside.
            if (subdevice.PgmName == @"ThermProt-1" ||
                subdevice.PgmName == @"ThermProt-2")
            {
                mpcPropertiesToBeProgrammed = TPMProgrammingDaliStream(subdevice);
            }
            else if (subdevice.PgmName == @"Astro-1")
            {
                // If the Astro enable value is "0", only the Control properties are written;
                // otherwise the dimming sub-mode rule below is tried.
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"Astro-1",
                    @"Astro-1:Control",
                    @"Astro-1:Control-AstroEnable");

                if (mpcPropertiesToBeProgrammed == null)
                {
                    // Astro-1 tests its TimingRef property here, while Astro-2 tests
                    // AstroDimSubMode; a value of 1 or 2 drops the location and time-shift
                    // properties.
                    mpcPropertiesToBeProgrammed = MPCsAstroDimDaliStream(subdevice, @"Astro-1:Control-TimingRef");
                }
            }
            else if (subdevice.PgmName == @"Astro-2")
            {
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"Astro-2",
                    @"Astro-2:Control",
                    @"Astro-2:Control-AstroEnable");

                if (mpcPropertiesToBeProgrammed == null)
                {
                    mpcPropertiesToBeProgrammed = MPCsAstroDimDaliStream(subdevice, @"Astro-2:Control-AstroDimSubMode");
                }
            }
            else if (subdevice.PgmName == @"SD-0")
            {
                // The SD, PD, MD, ConstLum, TF and DG branches all use the same rule: when the
                // named enable property holds "0", only properties whose name contains the control
                // name are kept.
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"SD-0",
                    @"SD-0:Control",
                    @"SD-0:Control-SDEnable");
            }
            else if (subdevice.PgmName == @"SD-1")
            {
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"SD-1",
                    @"SD-1:Control",
                    @"SD-1:Control-SDEnable");
            }
            else if (subdevice.PgmName == @"PD-0")
            {
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"PD-0",
                    @"PD-0:Control",
                    @"PD-0:Control-PDEnable");
            }
            else if (subdevice.PgmName == @"MD-0")
            {
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"MD-0",
                    @"MD-0:Control",
                    @"MD-0:Control-MDEnable");
            }
            else if (subdevice.PgmName == @"ConstLum-0")
            {
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"ConstLum-0",
                    @"ConstLum-0:Command",
                    @"ConstLum-0:Command-ClmEnable");
            }
            else if (subdevice.PgmName == @"TF-0")
            {
                // For TF-0 the control and enable names are the same, so a disabled TF-0 writes
                // only properties whose names contain the enable name.
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"TF-0",
                    @"TF-0:Enable",
                    @"TF-0:Enable");
            }
            else if (subdevice.PgmName == @"OTConfig-1")
            {
                // OTConfig-1 drops its tuning-factor and protection-current properties only when
                // both LEDset2 flags are "0".
                mpcPropertiesToBeProgrammed = CSMProgrammingDaliStream(subdevice);
            }
            else if (subdevice.PgmName == @"DG-0")
            {
                // Like TF-0, DG-0 passes the enable name as the control name as well.
                mpcPropertiesToBeProgrammed =
                    MPCs4DIMEnableDaliStream(
                    subdevice,
                    @"DG-0",
                    @"DG-0:Enable",
                    @"DG-0:Enable");
            }

            // Example: SD-0 with SDEnable set to "1" gets null from MPCs4DIMEnableDaliStream, so
            // the whole PropertyList is returned.
            return mpcPropertiesToBeProgrammed == null ? subdevice.PropertyList : mpcPropertiesToBeProgrammed;
        }

        /// <summary>
        /// Frame sequences Response Handler.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <param name="result">The result.</param>
        /// <param name="sequence">The sequence.</param>
        public override void DaliSequenceResultHandler(
            byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            // Invalid or timed-out replies are not added, so they do not count toward the
            // completion check below.
            if (sequence.ReplyType == TypeReply.Invalid
                || sequence.ReplyType == TypeReply.Timeout
                || result == TypeSequenceResult.Timeout)
            {
                return;
            }

            sequenceReceivedCollection.Add(sequence);
            // Example: with 12 sequences framed, the fifth valid reply reports (12, 5) along with
            // the names in subdeviceProgrammed.
            this.RaiseProgressChange(
                this.daliSequenceFramedCount, this.sequenceReceivedCollection.Count, sequence);

            // The test is for equality, so completion is raised when the count first reaches the
            // framed total. It runs on a task so the reply handler returns without waiting out the
            // delay in RaiseProcessCompleted.
            if (this.daliSequenceFramedCount == this.sequenceReceivedCollection.Count)
            {
                /* Raise completed event until the last sequence response
                gets completed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
        }

        /// <summary>
        /// Programs LANVIDOR protected MPCs.
        /// </summary>
        public void Program3DIMProtectedMPCs()
        {
            // The received list is cleared before framing so replies from an earlier run do not
            // count toward this one.
            sequenceReceivedCollection.Clear();
            // This selects LANVIDOR-protected lockable subdevices. Emergency, Pwd1-1 and Pwd2-1 are
            // excluded because other Program methods handle them.
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(sd => IsProgrammable(sd)
                                             && sd.Lockable
                                             && sd.PWDProtected == PWDProtected.Pwd3DIM
                                             && !PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase)
                                             && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase)
                                             && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase));

            // On failure the helper has already logged the exception and raised ProcessCompleted
            // with Failed, so this method only stops.
            if (!CreateDaliSequenceOfSpecifiedDevices(subDevices))
            {
                return;
            }
            // The count is read after framing so it includes every unlock, write and lock command
            // this run added.
            this.daliSequenceFramedCount = MemBankSequence.Count();
            // With nothing framed, no reply would ever arrive to trigger completion, so it is
            // raised directly.
            if (this.daliSequenceFramedCount == 0)
            {
                /* Raise completed event if there is no any sequences framed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
            else
            {
                // Sending starts only after the framed count is stored, so the first reply is
                // compared against the right total.
                UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Programs the emergency mode.
        /// </summary>
        public void ProgramEmergencyMode()
        {
            sequenceReceivedCollection.Clear();
            // Emergency subdevices are selected by name alone, with no Lockable or
            // protection-level condition.
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(sd => IsProgrammable(sd)
                                             && PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase));

            if (!CreateDaliSequenceOfSpecifiedDevices(subDevices))
            {
                return;
            }
            this.daliSequenceFramedCount = MemBankSequence.Count();
            if (this.daliSequenceFramedCount == 0)
            {
                /* Raise completed event if there is no any sequences framed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
            else
            {
                UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Programs the non lockable MPCs.
        /// </summary>
        public void ProgramNonLockableMPCs()
        {
            // Passing false means that in multiple-instance mode only subdevices without
            // multiple-instance support are programmed.
            ProgramNonLockableMPCs(false);
        }

        /// <summary>
        /// Programs the non lockable MPCs.
        /// </summary>
        /// <param name="isOnlyCommonSubdevices">if set to <c>true</c> [is only common subdevices].</param>
        public void ProgramNonLockableMPCs(bool isOnlyCommonSubdevices)
        {
            sequenceReceivedCollection.Clear();
            IEnumerable<SubDevice> subDevices = null;
            // Both branches keep unprotected programmable subdevices and exclude the emergency,
            // Pwd1-1, Pwd2-1 and MSK-0 subdevices. Lockable is not required.
            if (this.ecgDescription.IsProgrammingInMultipleInstanceMode())
            {
                // In multiple-instance mode the flag splits the set: true keeps only subdevices
                // that support multiple instances, false keeps only those that don't.
                subDevices = this.ecgDescription.SubDevices.Where(sd =>
                                                                  IsProgrammable(sd)
                                                                  && sd.PWDProtected == PWDProtected.None
                                                                  && !PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"MSK-0", StringComparison.OrdinalIgnoreCase)
                                                                  && sd.IsMultipleInstanceSupported == isOnlyCommonSubdevices);
            }
            else
            {
                subDevices = this.ecgDescription.SubDevices.Where(sd =>
                                                                  IsProgrammable(sd)
                                                                  && sd.PWDProtected == PWDProtected.None
                                                                  && !PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase)
                                                                  && !sd.PgmName.Equals(@"MSK-0", StringComparison.OrdinalIgnoreCase));
            }

            if (!CreateDaliSequenceOfSpecifiedDevices(subDevices))
            {
                return;
            }

            // Read after framing, as in the other Program methods, so the total matches what
            // DaliSequenceResultHandler compares against.
            this.daliSequenceFramedCount = MemBankSequence.Count();
            if (this.daliSequenceFramedCount == 0)
            {
                /* Raise completed event if there is no any sequences framed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
            else
            {
                UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Programs password 1 protected mp cs.
        /// </summary>
        public void ProgramPassword1ProtectedMpCs()
        {
            sequenceReceivedCollection.Clear();

            // This selects the Pwd1 protection level. Pwd2 is handled by
            // ProgramPassword2ProtectedMPCs.
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(sd => IsProgrammable(sd)
                            && sd.Lockable
                            && sd.PWDProtected == PWDProtected.Pwd1
                            && !PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase)
                            && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase)
                            && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase));

            if (!CreateDaliSequenceOfSpecifiedDevices(subDevices))
            {
                return;
            }
            this.daliSequenceFramedCount = MemBankSequence.Count();
            if (this.daliSequenceFramedCount == 0)
            {
                /* Raise completed event if there is no any sequences framed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
            else
            {
                UpdateQueueStartSequence(this.controlGearBase);
            }
        }

        /// <summary>
        /// Programs password 2 protected mp cs.
        /// </summary>
        public void ProgramPassword2ProtectedMPCs()
        {
            sequenceReceivedCollection.Clear();
            // Uses the same exclusions as the Pwd1 selection, but for the Pwd2 protection level.
            IEnumerable<SubDevice> subDevices = this.ecgDescription.SubDevices.Where(sd => IsProgrammable(sd)
                               && sd.Lockable
                               && sd.PWDProtected == PWDProtected.Pwd2
                               && !PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(sd.PgmName, StringComparer.OrdinalIgnoreCase)
                               && !sd.PgmName.Equals(@"Pwd1-1", StringComparison.OrdinalIgnoreCase)
                               && !sd.PgmName.Equals(@"Pwd2-1", StringComparison.OrdinalIgnoreCase));

            if (!CreateDaliSequenceOfSpecifiedDevices(subDevices))
            {
                return;
            }

            this.daliSequenceFramedCount = MemBankSequence.Count();
            if (this.daliSequenceFramedCount == 0)
            {
                /* Raise completed event if there is no any sequences framed */
                Task.Factory.StartNew(this.RaiseProcessCompleted);
            }
            else
            {
                UpdateQueueStartSequence(this.controlGearBase);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// CSM the programming dali stream.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <returns>the list of csm programming properties.</returns>
        private static IEnumerable<MPCProperty> CSMProgrammingDaliStream(SubDevice subdevice)
        {
            // Both flags are looked up by exact name, ignoring case.
            MPCProperty enableLEDset2Interface
                    = subdevice.PropertyList.FirstOrDefault(p => p.PgmName.Equals(@"OTConfig-1:ModeSetting-EnableLEDset2Interface",
                        StringComparison.OrdinalIgnoreCase));

            MPCProperty enableLEDset2Protection
                = subdevice.PropertyList.FirstOrDefault(p => p.PgmName.Equals(@"OTConfig-1:ModeSetting-EnableLEDset2Protection",
                    StringComparison.OrdinalIgnoreCase));

            // Every link is null-checked, and both SetValue strings must be exactly "0"; any other
            // case returns null, so the caller programs the full list.
            if (enableLEDset2Interface != null
                && enableLEDset2Interface.Format != null
                && enableLEDset2Interface.Format.Scale != null
                && enableLEDset2Protection != null
                && enableLEDset2Protection.Format != null
                && enableLEDset2Protection.Format.Scale != null
                && !String.IsNullOrEmpty(enableLEDset2Interface.Format.Scale.SetValue)
                && enableLEDset2Interface.Format.Scale.SetValue == @"0"
                && !String.IsNullOrEmpty(enableLEDset2Protection.Format.Scale.SetValue)
                && enableLEDset2Protection.Format.Scale.SetValue == @"0")
            {
                // Names are upper-cased on both sides, so the exclusion is a case-insensitive
                // substring match.
                return subdevice.PropertyList
                    .Where(p => !p.PgmName.ToUpper().Contains(@"OTConfig-1:TuningFactor".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"OTConfig-1:ProtSettingCurrent".ToUpper()));
            }

            return null;
        }

        /// <summary>
        /// MPCs the programming dali stream.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <returns>list of properties to be programmed.</returns>
        private static IEnumerable<MPCProperty> MPCs4DIMEnableDaliStream(
            SubDevice subdevice, string subdevicePgmName, string controlPropPgmName, string enablePropPgmName)
        {
            // The enable property is matched by its full name, ignoring case.
            MPCProperty property
                    = subdevice.PropertyList.FirstOrDefault(p => p.PgmName.Equals(enablePropPgmName,
                        StringComparison.OrdinalIgnoreCase));

            // Only the exact string "0" narrows the list; a missing property, a missing format or
            // any other value returns null, which means the whole list is programmed.
            if (property != null
                && property.Format != null
                && property.Format.Scale != null
                && !String.IsNullOrEmpty(property.Format.Scale.SetValue)
                && property.Format.Scale.SetValue == "0")
            {
                // This is a substring match, so "SD-0:Control" also keeps "SD-0:Control-SDEnable"
                // and any other property whose name contains it.
                return subdevice.PropertyList.Where(p => p.PgmName.ToUpper().Contains(
                    controlPropPgmName.ToUpper()));
            }

            return null;
        }

        /// <summary>
        /// Drops the location and UTC time-shift properties when the given dimming sub-mode
        /// property is set to 1 or 2; otherwise returns null.
        /// </summary>
        private static IEnumerable<MPCProperty> MPCsAstroDimDaliStream(
            SubDevice subdevice, string astroDIMSubModeproperty)
        {
            // The format is read through dynamic, so SetValue is resolved at run time and
            // converted to a string for the comparison.
            dynamic astroEnableProperty = GetMPCPropertyFormat(
                    subdevice.PropertyList.FirstOrDefault(
                    p => p.PgmName.Equals(astroDIMSubModeproperty,
                    StringComparison.OrdinalIgnoreCase)));

            if (astroEnableProperty != null
                && subdevice != null
                && subdevice.PropertyList != null
                && (astroEnableProperty.SetValue.ToString() == "1"
                    || astroEnableProperty.SetValue.ToString() == "2"))
            {
                // Both the Astro-1 and Astro-2 names are excluded whichever subdevice is passed,
                // using case-insensitive substring tests.
                return subdevice.PropertyList
                    .Where(p => !p.PgmName.ToUpper().Contains(@"Astro-1:Latitude".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"Astro-1:Longitude".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"Astro-1:UTCTimeShift".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"Astro-2:Latitude".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"Astro-2:Longitude".ToUpper())
                        && !p.PgmName.ToUpper().Contains(@"Astro-2:UTCTimeShift".ToUpper()));
            }

            return null;
        }

        /// <summary>
        /// TPMs the programming dali stream.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <returns>The list of TPM associated propertes.</returns>
        private static IEnumerable<MPCProperty> TPMProgrammingDaliStream(SubDevice subdevice)
        {
            // Collects every property whose name contains "Command-", ignoring case; this is the
            // list returned in every non-null case below.
            List<MPCProperty> properties
                = subdevice.PropertyList.Where(p =>
                      p.PgmName.ToUpper().Contains(@"Command-".ToUpper())).ToList();

            MPCProperty tpmEnableProperty
                    = subdevice.PropertyList.FirstOrDefault(p =>
                      p.PgmName.ToUpper().Contains(@"Command-TPMEnable".ToUpper()));

            // ThermProt-1 returns the Command list when TPM is disabled ("0") or the constant
            // threshold is enabled ("1").
            if (subdevice.PgmName == @"ThermProt-1")
            {
                MPCProperty tempConstThresholdEnable
                    = subdevice.PropertyList.FirstOrDefault(p =>
                          p.PgmName.ToUpper().Contains(@"Command-ConstThresholdEnable".ToUpper()));

                // Format and Scale are dereferenced without null checks here, so a property
                // lacking them throws; the caller's catch turns that into a failed run.
                if (tpmEnableProperty != null && tpmEnableProperty.Format.Scale.SetValue == @"0")
                {
                    return properties;
                }
                else if (tempConstThresholdEnable != null
                    && tempConstThresholdEnable.Format.Scale.SetValue == @"1")
                {
                    return properties;
                }
            }
            else if (subdevice.PgmName == @"ThermProt-2")
            {
                // ThermProt-2 returns the Command list when TPM is disabled, or adds the resistor
                // base-value properties to it when temperature measurement is disabled.
                MPCProperty tempMeasureEnable
                    = subdevice.PropertyList.FirstOrDefault(p =>
                          p.PgmName.ToUpper().Contains(@"Command-TempMeasureEnable".ToUpper()));

                if (tpmEnableProperty != null && tpmEnableProperty.Format.Scale.SetValue == @"0")
                {
                    return properties;
                }
                else if (tempMeasureEnable != null && tempMeasureEnable.Format.Scale.SetValue == @"0")
                {
                    // A property is added if its name contains any of the resistor base-value
                    // names, ignoring case.
                    foreach (
                        MPCProperty property in
                            subdevice.PropertyList.Where(
                                p =>
                                    PgmNameLiterals.ThermalProtection.PgmNameResistoreBaseValues.Any(
                                        x => p.PgmName.ToUpper().Contains(x.ToUpper()))))
                    {
                        properties.Add(property);
                    }

                    return properties;
                }
            }

            // Any other combination returns null, so the caller programs the whole property list.
            return null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Creates the dali sequence using the specified devices.
        /// </summary>
        /// <param name="subDevices">The sub devices.</param>
        /// <returns>false when framing failed and ProgrammingFailed was raised.</returns>
        private bool CreateDaliSequenceOfSpecifiedDevices(
            IEnumerable<SubDevice> subDevices)
        {
            try
            {
                // Reset runs before any new command is framed, so each run starts from the base's
                // reset state.
                this.Reset();

                // Subdevices are framed in ascending MPCCenter order.
                IEnumerable<SubDevice> programmableSubDevices = subDevices.OrderBy(x => x.MPCCenter);

                // LINQ sorts are stable, so moving GFM-1 to the front keeps the others in
                // MPCCenter order. Example: C(1), B(2), GFM-1(5) becomes GFM-1, C, B.
                if (programmableSubDevices.Any(x => x.PgmName == @"GFM-1"))
                {
                    programmableSubDevices = programmableSubDevices.OrderByDescending(
                                                x => x.PgmName.Equals(@"GFM-1"));
                }

                // The names are captured before the permission check in FrameSubdevice, so they
                // include subdevices that end up skipped.
                this.subdeviceProgrammed = programmableSubDevices.Select(x => x.PgmName).ToList();
                this.FrameSubdevice(programmableSubDevices);
                return true;
            }
            catch (Exception exception)
            {
                // Any exception thrown while framing, including conversion errors in the special
                // cases, ends up here and is reported as a failed run.
                LogBook.Add(LogType.Error, exception);
                this.RaiseProgrammingFailed();
                return false;
            }
        }

        /// <summary>
        /// Frames the subdevice.
        /// </summary>
        /// <param name="programmableSubdevices">The programmable subdevices.</param>
        private void FrameSubdevice(IEnumerable<SubDevice> programmableSubdevices)
        {
            foreach (SubDevice subdevice in programmableSubdevices)
            {
                // Subdevices not permitted are skipped entirely, with no unlock, writes or relock.
                if (subdevice.IsPermittedTobeProgrammed)
                {
                    bool isBroadCastProg = false;
                    // Broadcast support matters here only for suppressing the relock at the end.
                    if (ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.BroadCast))
                    {
                        isBroadCastProg = true;
                    }

                    /* Unlock Dali command is placed as a first item in the
                    unicast sequence list */
                    MPCProperty mpcPropertyLock = UnlockMemoryBank(subdevice, this.controlGearBase.ShortAddress);

                    // Returns a narrowed list for special subdevices and the full property list
                    // otherwise.
                    IEnumerable<MPCProperty> mpcPropertyListToBeProgrammed =
                        GetListofProgrammableMPCPropertyFromSubDevice(subdevice);

                    // Both branches drop LockByte properties and those without a memory address,
                    // then sort by byte offset so writes go out in address order.
                    if (mpcPropertyListToBeProgrammed == null)
                    {
                        mpcPropertyListToBeProgrammed = subdevice.PropertyList
                            .Where(p => p.Allocation != null && !p.PgmName.Contains("LockByte") &&
                                p.Allocation != null && p.Allocation.MemAddress != null)
                            .OrderBy(p => p.Allocation.MemAddress.ByteField);
                    }
                    else
                    {
                        mpcPropertyListToBeProgrammed = mpcPropertyListToBeProgrammed.Where(
                            p => !p.PgmName.Contains("LockByte") && p.Allocation != null
                                && p.Allocation.MemAddress != null).OrderBy(p => p.Allocation.MemAddress.ByteField);
                    }

                    // Properties sharing one byte offset are grouped so bit fields in the same
                    // byte are framed as one write.
                    foreach (var group in from p in mpcPropertyListToBeProgrammed
                                          group p by p.Allocation.MemAddress.ByteField)
                    {
                        // The first property of the group provides the bank, address and comment
                        // for the whole byte.
                        MPCProperty property = group.First();

                        /* restrict temperature control*/

                        if (subdevice.PgmName.ToUpper().Contains("TDiCorridor".ToUpper())
                                            && property.PgmName.ToUpper().Contains("TDControl".ToUpper()))
                        {
                            continue;
                        }

                        // ConfigLock bytes of emergency subdevices are held back here and written
                        // after all other bytes below.
                        if (PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(subdevice.PgmName, StringComparer.OrdinalIgnoreCase)
                            && property.PgmName.ToUpper().Contains("ConfigLock".ToUpper()))
                        {
                            continue;
                        }

                        this.FrameWriteCommands(subdevice, group, property);
                    }

                    if (PgmNameLiterals.Emergency.EmergencySubdevicePgmName.Contains(subdevice.PgmName, StringComparer.OrdinalIgnoreCase))
                    {
                        // This pass reads the full property list rather than the filtered one, so
                        // every ConfigLock byte is written last.
                        foreach (var group in from p in subdevice.PropertyList
                                              where p.Allocation != null && p.PgmName.ToUpper().Contains("ConfigLock".ToUpper())
                                              group p by p.Allocation.MemAddress.ByteField)
                        {
                            MPCProperty property = group.First();
                            this.FrameWriteCommands(subdevice, group, property);
                        }
                    }

                    /* MPC relock at the end */
                    if (mpcPropertyLock != null
                        && isBroadCastProg == false
                        && mpcPropertyLock.IsProgrammable)
                    {
                        this.AddLockDaliCommandToDaliSequence(
                            mpcPropertyLock.Allocation.MemAddress.Bank,
                            (byte)mpcPropertyLock.Allocation.MemAddress.ByteField,
                            this.controlGearBase.ShortAddress);
                    }
                }
            }
        }

        /// <summary>
        /// Frames the write commands.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <param name="propertyGroup">The group.</param>
        /// <param name="property">The property.</param>
        private void FrameWriteCommands(SubDevice subdevice, IGrouping<short, MPCProperty> propertyGroup, MPCProperty property)
        {
            // Filled by BitHandler or ByteHandler; if neither runs, bitValue stays null and
            // nothing is written for this group.
            byte byteCount = 0;
            byte[] bitValue = null;

            // Memory bank Offset
            byte memoryBankOffset = property.Allocation.MemAddress.Bank;
            byte curMemBank = memoryBankOffset;

            /* Memory bank address */
            byte address = (byte)property.Allocation.MemAddress.ByteField;
            byte curAddress = address;

            // A shared byte is framed only if at least one member has "W" in its access type and
            // at least one is programmable.
            if (propertyGroup.Count() > 1)
            {
                /* Handling bit handling property at once */
                if (propertyGroup.Count(pg => pg.AccessType.Contains(@"W")) > 0
                    && propertyGroup.Any(x => x.IsProgrammable))
                {
                    this.BitHandler(propertyGroup.ToList(), ref byteCount, ref bitValue);
                }
            }

            // A single property is framed only when it is a whole-byte value (BitCount 0); a lone
            // bit-field property writes nothing.
            if (propertyGroup.Count() == 1 && property.Allocation.Size.BitCount == 0)
            {
                bool isProgrammable = property.IsProgrammable;
                if (isProgrammable)
                {
                    /* If MPC property is written only */
                    if (!property.AccessType.Contains(@"W"))
                    {
                        return;
                    }

                    /* Setting sd inverse bit */
                    bool sdInverseBitResult = this.StepDIMInverseSpecialCase(subdevice, propertyGroup, property, curMemBank, curAddress);

                    if (sdInverseBitResult)
                    {
                        return;
                    }

                    this.ByteHandler(ref byteCount, ref bitValue, property);
                }
            }

            if (bitValue != null)
            {
                // One write is framed per byte, with the address advancing each time. Example: a
                // two-byte value at offset 10 writes bitValue[0] to 10 and bitValue[1] to 11.
                for (byte i = 0; i < byteCount; i++)
                {
                    // Falls back to 0xFF when the query below throws, for example when Max finds
                    // no property with an address.
                    byte protectLevel = 0xFF;

                    try
                    {
                        // The highest byte offset among the subdevice's addressed properties is
                        // passed as the protect level, truncated to a byte.
                        protectLevel = (byte)subdevice.PropertyList
                            .Where(x => x.Allocation != null && x.Allocation.MemAddress != null)
                            .Max(x => x.Allocation.MemAddress.ByteField);
                    }
                    catch (Exception exception)
                    {
                        LogBook.Add(LogType.Error, exception);
                    }

                    // DCLightLevel properties use the overload that takes an extra true argument;
                    // all other properties use the standard call.
                    if (property.PgmName.ToUpper().Contains("DCLightLevel".ToUpper()))
                    {
                        this.AddWriteDaliCommandToDaliSequence(memoryBankOffset, address, bitValue[i],
                           true, GetComment(property), this.controlGearBase.ShortAddress, false, protectLevel);
                    }
                    else
                    {
                        this.AddWriteDaliCommandToDaliSequence(memoryBankOffset, address, bitValue[i],
                           GetComment(property), this.controlGearBase.ShortAddress, false, protectLevel);
                    }

                    address++;
                }
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Raises the process completed.
        /// </summary>
        private void RaiseProcessCompleted()
        {
            // The delay runs on the task started by callers, so it does not hold up the reply
            // handler.
            Thread.Sleep(100);
            if (ProcessCompleted != null)
            {
                ProcessCompleted(this, new PageProcessArgs(PageProcessResult.Completed));
            }
        }

        /// <summary>
        /// Raises the process failed.
        /// </summary>
        private void RaiseProgrammingFailed()
        {
            // Failure is raised on the caller's thread with no delay, through the same
            // ProcessCompleted event but with a Failed result.
            if (ProcessCompleted != null)
            {
                ProcessCompleted(this, new PageProcessArgs(PageProcessResult.Failed));
            }
        }

        /// <summary>
        /// Raises the progress change.
        /// </summary>
        /// <param name="daliSequenceFramedCount">The dali sequence framed count.</param>
        /// <param name="receivedCount">The received count.</param>
        /// <param name="sequence">The sequence.</param>
        private void RaiseProgressChange(int daliSequenceFramedCount, int receivedCount, DaliSequence sequence)
        {
            // Handlers receive the programmed names, the framed total, the received count and the
            // reply itself.
            if (Progress != null)
            {
                Progress(this.subdeviceProgrammed, daliSequenceFramedCount, receivedCount, sequence);
            }
        }
        #endregion Event Handler

        /// <summary>
        /// Steps the dim inverse special case.
        /// </summary>
        /// <param name="subdevice">The subdevice.</param>
        /// <param name="propertyGroup">The property group.</param>
        /// <param name="property">The property.</param>
        private bool StepDIMInverseSpecialCase(SubDevice subdevice, IGrouping<short, MPCProperty> propertyGroup,
            MPCProperty property, byte curMemBank, byte curAddress)
        {
            /* Setting sd inverse bit */
            if (subdevice.PgmName == "Astro-0" && property.PgmName == "Astro-0:DimLevel_1")
            {
                // For Astro-0, DimLevel_1 is replaced by the PowerOnLevel value when OpMode's enum
                // value is 3.
                MPCProperty opModeProperty = subdevice.PropertyList.FirstOrDefault(pg => pg.Allocation != null
                                        && pg.PgmName == @"Astro-0:ControlStatus-OpMode");

                if (opModeProperty != null
                    && opModeProperty.Format != null
                    && opModeProperty.Format.Enum != null)
                {

                    if (opModeProperty.Format.Enum.SetValue.HasValue)
                    {
                        // Any other OpMode value, or no value at all, falls through so DimLevel_1
                        // is written normally.
                        if (opModeProperty.Format.Enum.SetValue.Value == 3)
                        {
                            MPCProperty powerOnLevel = ecgDescription.DaliProperties.PropertyList
                                                        .FirstOrDefault(x => x.PgmName == "PowerOnLevel");
                            if (powerOnLevel != null)
                            {
                                // Convert.ToByte parses the string and throws for text that is not
                                // a number or is above 255, for example "300". The exception
                                // reaches the catch in CreateDaliSequenceOfSpecifiedDevices.
                                byte powerOnLevelValue = Convert.ToByte(powerOnLevel.Format.Scale.SetValue);
                                // The write goes to DimLevel_1's own bank and address but uses the
                                // OpMode property's comment.
                                this.AddWriteDaliCommandToDaliSequence(curMemBank,
                                   curAddress, powerOnLevelValue, GetComment(opModeProperty), this.controlGearBase.ShortAddress,
                                   false, 0xFF);
                            }

                            // Returns true even when PowerOnLevel is missing, so in that case
                            // nothing at all is written for DimLevel_1.
                            return true;
                        }
                    }
                }
            }

            // For LANVIDOR, DimLevel_1 is replaced by PowerOnLevel when SDInverseBit is "1".
            if (subdevice.PgmName == "LANVIDOR" && property.PgmName == "LANVIDOR:DimLevel_1")
            {
                MPCProperty sdInverseBit = subdevice.PropertyList.FirstOrDefault(pg => pg.Allocation != null
                                        && pg.PgmName == @"LANVIDOR:SDInverseBit");

                if (sdInverseBit != null
                    && sdInverseBit.Format != null
                    && sdInverseBit.Format.Scale != null
                    && sdInverseBit.Format.Scale.SetValue == @"1")
                {
                    MPCProperty powerOnLevel = ecgDescription.DaliProperties.PropertyList.FirstOrDefault(x => x.PgmName == "PowerOnLevel");
                    if (powerOnLevel != null)
                    {
                        byte powerOnLevelValue = Convert.ToByte(powerOnLevel.Format.Scale.SetValue);
                        this.AddWriteDaliCommandToDaliSequence(curMemBank,
                           curAddress, powerOnLevelValue, GetComment(sdInverseBit), this.controlGearBase.ShortAddress,
                           false, 0xFF);
                    }

                    // As above, true suppresses the normal write whether or not PowerOnLevel was
                    // found.
                    return true;
                }
            }

            // False tells FrameWriteCommands to build the normal byte value through ByteHandler.
            return false;
        }
    }
}
