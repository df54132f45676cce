/*
 * Programs device EEPROM from the properties of a device description and reports the outcome
 * through the ProcessCompleted event, with Progress events during a full run.
 * ProgrammAllSubdevices groups every allocated property of the programmable subdevices by byte
 * address and writes each group in turn. WriteParameter instead writes one tuning-factor or
 * operating-current value into the matching property of the configured subdevice. Both paths
 * record each byte they handle in the shared address-to-byte map. Only the full-success path hands
 * that map to ProcessCompleted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class EepromProgrammer : OTCommunicationBase
    {
        #region Fields

        /// <summary>
        /// Source of the subdevices and their property lists that both programming paths read; set
        /// once by either constructor.
        /// </summary>
        private readonly ECGDescription ecgDescription;

        /// <summary>
        /// Kept across calls: a later SetTuningFactor that fails to find the subdevice reuses the
        /// property found by an earlier call.
        /// </summary>
        private MPCProperty tuningFactorMpc;

        private MPCProperty operatingCurrentMpc;

        #endregion

        #region public members

        public EepromProgrammer(ECGDescription ecgDescription, OTProgrammer otprogrammer)
            : base(otprogrammer)
        {
            this.ecgDescription = ecgDescription;
        }

        public EepromProgrammer(ECGDescription ecgDescription, OTProgrammer otprogrammer, OTProgrammerSimulator otProgrammerSimulator)
            : base(otprogrammer, otProgrammerSimulator)
        {
            this.ecgDescription = ecgDescription;
        }

        public event EventHandler<EEPROMProcessArgs> ProcessCompleted;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO")] 
        public event MPCPropLevelProgressHandler Progress;

        #endregion

        /// <summary>
        /// Address-to-byte map of every byte written or staged. Entries from earlier calls stay,
        /// because nothing shown clears it, and a later write to the same address overwrites the
        /// entry.
        /// </summary>
        private Dictionary<byte, byte> eepromDataWriteCollection = new Dictionary<byte, byte>();

        #region public Methods

        /// <summary>
        /// Writes a parameter
        /// </summary>
        /// <param name="parameterType">The parameter</param>
        /// <param name="value">The value to write</param>
        public void WriteParameter(ApplicationConstants.ParameterType parameterType, dynamic value)
        {
            // Parameter types other than these two fall through without writing anything and
            // without raising any event. The dynamic value is bound at run time to the int
            // parameter of the chosen setter.
            switch (parameterType)
            {
                case ApplicationConstants.ParameterType.OperatingCurrent:
                    SetOperatingCurrent(value);
                    break;
                case ApplicationConstants.ParameterType.TuningFactor:
                    SetTuningFactor(value);
                    break;
            }
        }

        /// <summary>
        /// Programms the data.
        /// </summary>

        public void ProgrammAllSubdevices(Action callBack)
        {
            try
            {
                // IsProgrammable filters subdevices; properties without an allocation or memory
                // address are dropped next, so they are never written.
                var programmableSubDevices = ecgDescription.SubDevices.Where(IsProgrammable);
                int mpcPropsProgrammed = 0;
                // Sorting and then grouping by ByteField puts every property that shares a byte
                // address in one group, in ascending address order. For example, two bit fields at
                // address 5 form one group, and one whole-byte property at 6 forms the next.
                var mpcPropertiescollection =
                    programmableSubDevices.SelectMany(x => x.PropertyList).Where(p => p.Allocation != null && p.Allocation.MemAddress != null)
                        .OrderBy(p => p.Allocation.MemAddress.ByteField).GroupBy(p => p.Allocation.MemAddress.ByteField);
                // GroupBy never returns an array, so this materializes the groups once; the count
                // and the loop then reuse the same result.
                var mpcArray = mpcPropertiescollection as IGrouping<short, MPCProperty>[] ?? mpcPropertiescollection.ToArray();

                int totalmpcProperties = mpcArray.Count();

                foreach (var propertyGroup in mpcArray)
                {
                    var property = propertyGroup.First();
                    // The first property of a group supplies the bank and start address for the
                    // whole group. One failed group stops the run at once; groups already written
                    // stay written and recorded.
                    if (!FrameWriteCommands(propertyGroup, property))
                    {
                        RaiseProgrammingFailed();
                        return;
                    }
                    mpcPropsProgrammed++;
                    // Progress is raised on a pool thread, so handlers run off the programming
                    // thread and may see counts in any order.
                    Task.Factory.StartNew(() => RaiseProgress(totalmpcProperties, mpcPropsProgrammed));
                }
                // Completion is also raised asynchronously and carries the accumulated address
                // map.
                Task.Factory.StartNew(RaiseProcessCompleted);
            }
            catch (ThreadAbortException)
            {
                // do nothing
            }
            catch (Exception exception)
            {
                // Any other exception is logged and reported as a failed run; an aborted thread
                // ends silently with no event.
                LogBook.Add(LogType.Error, exception);
                RaiseProgrammingFailed();
            }
        }

        #endregion

        #region private Methods
        /// <summary>
        /// Sets the tuning factor.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetTuningFactor(int value)
        {
            var programmableDevices = ecgDescription.SubDevices.Where(IsProgrammable);
            IOTConfig otconfig2DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig2DIM();
            var subDevices = programmableDevices as SubDevice[] ?? programmableDevices.ToArray();
            // Lookup only happens when a programmable subdevice's PgmName equals the configured
            // 2DIM subdevice name.
            if (subDevices.Any(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename))
            {
                var subdevice = subDevices.FirstOrDefault(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename);
                // An empty configured tuning-factor name means the device type cannot take this
                // parameter.
                if (string.IsNullOrEmpty(otconfig2DIMSubdevicePgmNames.CsmTuningFactor))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                // Matching is a case-insensitive substring test on PgmName, and only allocated
                // properties count; the first match wins.
                if (subdevice != null)
                    tuningFactorMpc = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig2DIMSubdevicePgmNames.CsmTuningFactor.ToUpper()));
            }
            if (tuningFactorMpc == null)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }
            // Completed also results when the property is not a whole-value field (non-zero
            // BitCount) or is not writable, because the write then does nothing and reports
            // success.
            if (FrameWriteCommands(tuningFactorMpc, value))
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Completed));
            }
            else
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Failed));
            }
        }

        /// <summary>
        /// Sets the operating current.
        /// </summary>
        /// <param name="value">The value.</param>
        private void SetOperatingCurrent(int value)
        {
            var programmableDevices = ecgDescription.SubDevices.Where(IsProgrammable);
            IOTConfig otconfig2DIMSubdevicePgmNames = new MPCDefinitionConstants.MPCOTConfig2DIM();
            var subDevices = programmableDevices as SubDevice[] ?? programmableDevices.ToArray();
            // Same lookup as SetTuningFactor, using the configured nominal-current name and
            // caching the match in operatingCurrentMpc.
            if (subDevices.Any(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename))
            {
                var subdevice = subDevices.FirstOrDefault(x => x.PgmName == otconfig2DIMSubdevicePgmNames.Subdevicename);
                if (string.IsNullOrEmpty(otconfig2DIMSubdevicePgmNames.CsmNominalCurrent))
                {
                    RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                    return;
                }
                if (subdevice != null)
                    operatingCurrentMpc = subdevice.PropertyList.FirstOrDefault(x => x.Allocation != null && x.PgmName.ToUpper().Contains(otconfig2DIMSubdevicePgmNames.CsmNominalCurrent.ToUpper()));
            }
            // Also reached with a cached property from an earlier call when the lookup above finds
            // nothing.
            if (operatingCurrentMpc == null)
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.NotSupported));
                return;
            }
            if (FrameWriteCommands(operatingCurrentMpc, value))
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Completed));
            }
            else
            {
                RaiseProcessCompleted(new PageProcessArgs(PageProcessResult.Failed));
            }

        }

        /// <summary>
        /// Construct the commandbits for the MPC.
        /// </summary>
        /// <param name="propertyGroup">The propertyGroup.</param>
        /// <param name="property">The MPCProperty</param>
        /// <returns>True if Successful</returns>
        private bool FrameWriteCommands(IGrouping<short, MPCProperty> propertyGroup, MPCProperty property)
        {
            // writeCount and writeData are filled by BitHandler or ByteHandler. If neither runs,
            // writeData stays null and the method returns true with nothing written.
            byte writeCount = 0;
            byte[] writeData = null;
            var bank = property.Allocation.MemAddress.Bank;
            byte address = (byte)property.Allocation.MemAddress.ByteField;
            //For >1 Multiple Properties corresponding to same bank and addresses start BitWriteCount construction
            if (propertyGroup.Count() > 1)
            {
                // A group with no writable member is skipped entirely; otherwise BitHandler
                // combines the whole group, read-only members included, into one set of bytes.
                if (propertyGroup.Count(pg => pg.AccessType.Contains("W")) > 0)
                {
                    BitHandler(propertyGroup.ToList(), ref writeCount, ref writeData);
                }
            }
            //For ==1 Single Property of size zero bit
            else if (propertyGroup.Count() == 1 && property.Allocation.Size.BitCount == 0)
            {
                // A lone read-only property counts as success without writing. A lone property
                // with a non-zero BitCount writes nothing at all.
                if (!property.AccessType.Contains("W"))
                    return true;
                ByteHandler(ref writeCount, ref writeData, property);
            }
            //Form and Push frames
            if (writeData != null)
            {
                // Bytes go to consecutive addresses from the group's start. For example,
                // writeCount 2 at address 0x10 fills 0x10 and 0x11 in the same bank.
                for (byte count = 0; count < writeCount; count++)
                {
                    Thread.Sleep(10);
                    // Unless verification is set to EEPROM, bytes are only recorded in the map and
                    // never sent to the device.
                    if (VerifyType != ApplicationConstants.VerifyProgrammingOptionType.EEPROM)
                    {
                        eepromDataWriteCollection[address] = writeData[count];
                        address++;
                        continue;
                    }
                    if (WriteEEPROM(bank, address, writeData[count]))
                    {
                        eepromDataWriteCollection[address] = writeData[count];
                        address++;
                    }
                    else
                    {
                        // Returning here leaves the remaining bytes unwritten, while the bytes
                        // before the failing one are already recorded.
                        return false;
                    }

                }
            }
            return true;
        }



        /// <summary>
        /// Construct the commandbits for the MPC DT8 CVC.
        /// </summary>
        /// <param name="property">The MPCProperty</param>
        /// <param name="value">User set value</param>
        /// <returns>True if Successful</returns>
        private bool FrameWriteCommands(MPCProperty property, int value)
        {
            byte[] writeData = null;
            var bank = property.Allocation.MemAddress.Bank;
            byte address = (byte)property.Allocation.MemAddress.ByteField;
            // Only whole-value properties (BitCount 0) are written; any other property returns
            // true without a write.
            if (property.Allocation.Size.BitCount == 0)
            {
                if (!property.AccessType.Contains("W"))
                    return true;
                // The cast keeps the low 16 bits of the value. For example, 70000 becomes 4464 and
                // -1 becomes 65535 before FormatScaleHandler scales it.
                writeData = FormatScaleHandler((ushort)value, property);
            }
            //Form and Push frames
            if (writeData != null)
            {
                // ByteCount bytes are always sent straight to the device, unlike the group path:
                // there is no VerifyType check and no delay between bytes.
                for (byte count = 0; count < property.Allocation.Size.ByteCount; count++)
                {
                    if (WriteEEPROM(bank, address, writeData[count]))
                    {
                        eepromDataWriteCollection[address] = writeData[count];
                        address++;
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            return true;
        }



        /// <summary>
        /// Raises the process completed.
        /// </summary>
        private void RaiseProcessCompleted()
        {
            if (ProcessCompleted != null)
            {
                // Handlers receive the map itself, not a copy, so later writes change what they
                // see.
                ProcessCompleted(this, new EEPROMProcessArgs(PageProcessResult.Completed, eepromDataWriteCollection));
            }
        }

        private void RaiseProgrammingFailed()
        {
            if (ProcessCompleted != null)
            {
                // A failure report carries no byte map.
                ProcessCompleted(this, new EEPROMProcessArgs(PageProcessResult.Failed));
            }
        }

        private void RaiseProgress(int totalmpcProperties, int mpcPropsRead)
        {
            if (Progress != null)
            {
                Progress(totalmpcProperties, mpcPropsRead);
            }
        }


        /// <summary>
        /// Carries only the result of a single-parameter write into the EEPROM-specific event
        /// arguments; the byte map is not passed.
        /// </summary>
        private void RaiseProcessCompleted(PageProcessArgs args)
        {
            if (ProcessCompleted != null)
            {
                ProcessCompleted(this, new EEPROMProcessArgs(args.Result));
            }
        }

        #endregion 
    }
}
