/*
 * Resets the error counters of a control gear's monitoring-data sub-device and lists which of
 * those sub-devices can be reset. Monitoring-data sub-devices are the programmable ones whose
 * PgmName contains "ValData", and IsSupported is true when any exist. ResetErrorCounters marks the
 * page as busy with that action and calls UnlockMemoryBank. It then queues a sequence that sends
 * the reset command twice, adds a lock step where allowed, and starts the queue. The reset
 * sequence's callback turns Ok into Completed and any other result into Failed through
 * ProcessCompleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication.MemoryBanks
{
    internal class MonitoringDataMPCPage : MemoryBankBase, IMPCPage
    {
        #region Fields
        readonly ECGDescription ecgDescription;
        private readonly ControlGearBase controlGearBase;
        private int daliSequenceFramedCount;
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();
        /// <summary>
        /// Set to ResetErrorCounter before a reset starts; DaliSequenceResult ignores results while
        /// it is None.
        /// </summary>
        private PageAction currentAction = PageAction.None;
        /// <summary>
        /// Holds the last filtered sub-device query, a deferred LINQ query that is re-evaluated on
        /// each enumeration.
        /// </summary>
        private IEnumerable<SubDevice> mdPageSubdevice;

        #endregion

        #region Constructor

        public MonitoringDataMPCPage(ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming)
            : base(ecgDescription, isSlowProgramming)
        {
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Re-runs the sub-device filter on every read.
        /// </summary>
        public bool IsSupported
        {
            get
            {
                IEnumerable<SubDevice> monitoringDataSubdevice =
                    ExtractMonitoringDataSubdevice();
                if (monitoringDataSubdevice != null && monitoringDataSubdevice.Any())
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Null, not empty, when no monitoring-data sub-device exists; otherwise a deferred query
        /// ordered by the MDResettableSubdevicePgmName list, matching names ignoring case.
        /// </summary>
        public IEnumerable<SubDevice> ResettableMonitoringDataSubDevices
        {
            get
            {
                return GetResettableMonitoringDataSubDevice();
            }
        }

        #endregion

        #region Public Events

        public event EventHandler<PageProcessArgs> ProcessCompleted;

        #endregion

        #region Internal Methods

        /// <summary>
        /// currentAction is set before the support check, so an unsupported call still leaves the
        /// page in the reset action.
        /// </summary>
        internal void ResetErrorCounters(SubDevice subDeviceToBeReset)
        {
            this.currentAction = PageAction.ResetErrorCounter;

            if (!this.IsSupported)
            {
                this.RaiseProcessCompleted(PageProcessResult.NotSupported);
                return;
            }

            this.sequenceReceivedCollection.Clear();
            this.CreateResetErrorCounterDaliSequence(subDeviceToBeReset);
            this.daliSequenceFramedCount = MemBankSequence.Count();
            this.UpdateQueueStartSequence(this.controlGearBase);
        }

        private void CreateResetErrorCounterDaliSequence(SubDevice monitoringDatasubDevice)
        {
            this.Reset();
            bool lockCommandIgnored = false;

            // Interface type DALIType102 suppresses the final lock step.
            if (this.ecgDescription.MetaData.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALIType102))
            {
                lockCommandIgnored = true;
            }

            // Called even with a null sub-device; the returned property, if any, supplies the bank
            // and byte field used below.
            MPCProperty mpcPropertyMonData = this.UnlockMemoryBank(monitoringDatasubDevice, this.controlGearBase.ShortAddress);

            if (monitoringDatasubDevice != null)
            {
                if (mpcPropertyMonData != null && mpcPropertyMonData.Allocation != null && mpcPropertyMonData.Allocation.MemAddress != null)
                {
                    // DTR0 is positioned only when the property carries a memory address.
                    this.SetDTR0Position(mpcPropertyMonData.Allocation.MemAddress.Bank);
                }

                DaliSequence daliSequence = new DaliSequence(this.DaliSequenceResult);
                // The same Select plus ResetErrorCounter command is added twice to this one
                // sequence, each time as a ReadValueIgnoreTimeout step.
                daliSequence.AddTwoByteCommand(
                    (byte)ApplicationConstants.DaliCommands.Select,
                    (byte)ApplicationConstants.DaliCommands.ResetErrorCounter,
                    CommandType.ReadValueIgnoreTimeout,
                    "Reset error counter",
                    null,
                    "Reset error counter",
                    1);

                daliSequence.AddTwoByteCommand(
                    (byte)ApplicationConstants.DaliCommands.Select,
                    (byte)ApplicationConstants.DaliCommands.ResetErrorCounter,
                    CommandType.ReadValueIgnoreTimeout,
                    "Reset error counter",
                    null,
                    "Reset error counter",
                    1);

                this.MemBankSequence.Enqueue(daliSequence);
            }

            // The lock needs a programmable property and an interface other than DALIType102. It
            // uses the property's bank, its byte field and the gear's short address.
            if (mpcPropertyMonData != null && !lockCommandIgnored && mpcPropertyMonData.IsProgrammable)
            {
                this.AddLockDaliCommandToDaliSequence(
                    mpcPropertyMonData.Allocation.MemAddress.Bank,
                    (byte)mpcPropertyMonData.Allocation.MemAddress.ByteField,
                    this.controlGearBase.ShortAddress);
            }
        }

        #endregion

        #region Private Methods


        /// <summary>
        /// Only the reset sequence is built with this callback, and results are acted on only while
        /// currentAction is ResetErrorCounter.
        /// </summary>
        private void DaliSequenceResult(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            if (this.currentAction == PageAction.ResetErrorCounter)
            {
                if (result == TypeSequenceResult.Ok)
                {
                    this.RaiseProcessCompleted(PageProcessResult.Completed);
                }
                else
                {
                    this.RaiseProcessCompleted(PageProcessResult.Failed);
                }
            }
        }

        /// <summary>
        /// PgmName must contain "ValData" with matching case; the result is also stored in
        /// mdPageSubdevice.
        /// </summary>
        private IEnumerable<SubDevice> ExtractMonitoringDataSubdevice()
        {
            IEnumerable<SubDevice> temp = this.ecgDescription.SubDevices.Where(this.IsProgrammable);
            mdPageSubdevice = temp.Where(x => x.PgmName.Contains("ValData"));
            return mdPageSubdevice;

        }

        /// <summary>
        /// This method is used to  gets the resettable monitoring data sub device.
        /// </summary>
        /// <returns>Return the resettable monitoring data sub devices</returns>
        private IEnumerable<SubDevice> GetResettableMonitoringDataSubDevice()
        {
            IEnumerable<SubDevice> resettableMonitoringDataSubDevice = null;
            IEnumerable<SubDevice> monitoringDataSubDevice = this.ExtractMonitoringDataSubdevice();

            if (monitoringDataSubDevice.Any())
            {
                // SelectMany walks the literal names in their listed order, so names A then B
                // yield A's matches before B's, and a sub-device appears once for each name it
                // matches.
                resettableMonitoringDataSubDevice =
                    PgmNameLiterals.MonitoringData.MDResettableSubdevicePgmName.SelectMany(
                        x => monitoringDataSubDevice.Where(z => z.PgmName.Equals(x, StringComparison.InvariantCultureIgnoreCase)),
                        (x, y) => y);
            }

            return resettableMonitoringDataSubDevice;
        }

        private void RaiseProcessCompleted(PageProcessResult pageProcessResult)
        {
            if (this.ProcessCompleted != null)
            {
                this.ProcessCompleted(this, new PageProcessArgs(pageProcessResult));
            }
        }

        #endregion

        /// <summary>
        /// None is the starting value; ResetErrorCounter is the only action whose results are
        /// handled.
        /// </summary>
        private enum PageAction
        {
            ResetErrorCounter,
            None
        }
    }
}
