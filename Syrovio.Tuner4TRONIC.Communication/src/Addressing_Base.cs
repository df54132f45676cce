/*
 * Runs DALI ballast addressing as a state machine that moves one step each time a sequence result
 * arrives in DaliSequenceResult. Start asks whether any device answers and reads the random
 * address held at each short address 0–63 into Container. It then re-examines addresses marked as
 * shared and binary-searches the 24-bit random address space to single out each device. Each found
 * device has its short address read, gets a free one where needed, and is then withdrawn. Sending
 * goes through virtual Send methods that send nothing here. State, scanAddress and the search
 * fields carry over between calls, and Start refuses to begin while State is not Nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class Addressing_Base
    {
        /// <summary>
        /// Number of restarts in a row without Container growing that TryStartAgain allows before
        /// it gives up with ErrorBrokenBallast.
        /// </summary>
        private const byte MaxRepeatCount = 3;
        /// <summary>
        /// When Start sets this, the unaddressed devices are searched without first being sent the
        /// randomise sequence.
        /// </summary>
        private bool noRandomise;
        /// <summary>
        /// Bit of the 24-bit search address still to be decided. Reset sets it to 24 and each
        /// comparison lowers it until 0, where IsDeviceFound can become true.
        /// </summary>
        private byte bitPos;
        private CultureInfo english;
        /// <summary>
        /// True from the first initialise sequence until a terminate is sent, so Finish knows a
        /// terminate is still owed.
        /// </summary>
        private bool flagInitialise;
        /// <summary>
        /// Container size seen at the previous TryStartAgain call; it tells whether the last
        /// attempt found more entries.
        /// </summary>
        private int lastEvgCount;
        /// <summary>
        /// Next 24-bit address to compare against. SetCompareResult moves it one bit at a time
        /// toward the lowest random address still answering.
        /// </summary>
        private uint newSearchAddress;
        /// <summary>
        /// When set, found devices are never given a new short address and are withdrawn as they
        /// are.
        /// </summary>
        private bool noAddressChange;
        /// <summary>
        /// Short address being scanned or analysed. 0xff means no short address is selected, which
        /// the Initialise and Search steps read as working on the unaddressed devices.
        /// </summary>
        private byte scanAddress;
        /// <summary>
        /// Last address compared. The byte properties and the next-address getters read it, and its
        /// bytes are stored as a device's random address once that device is found.
        /// </summary>
        private uint searchAddress;
        private bool optionStartWithOne;
        private TypeAddressingProtocol protocol;
        /// <summary>
        /// Count of fruitless restarts; Start resets it, and so does any restart that finds more
        /// entries.
        /// </summary>
        private byte repeatCount;
        /// <summary>
        /// Callback for progress and results. Its arguments are the port, the result, a flag, a
        /// short address (0xff for none) and a random address, or the repeat count for
        /// ErrorTryAgain from TryStartAgain. The flag is true where the operation ends and false
        /// where it goes on.
        /// </summary>
        private AddressingResultsEventHandler resultEventHandler;
        /// <summary>
        /// QueryAllShortAddress can turn off the assigning of new short addresses through this;
        /// Start always sets it back to true.
        /// </summary>
        private bool assignNewShortAddressBasedOnProgrammingOptions = true;
        /// <summary>
        /// Set only by Init, and only when the given unit is a DaliUnit; its Port is passed to most
        /// callbacks.
        /// </summary>
        private DaliUnit daliunit = null;

        public Addressing_Base()
        {
            english = new CultureInfo("en-us");
            // Creates the empty Container; the parameterless constructor leaves the unit null.
            this.Init(null);
        }

        public Addressing_Base(IDaliUnit daliUnit)
        {
            english = new CultureInfo("en-us");
            this.Init(daliUnit);
        }

        /// <summary>
        /// Filled by Finish(true). Unique entries count as 1, shared ones add their DeviceCount,
        /// and unaddressed devices are added on top.
        /// </summary>
        public int ResultDeviceCount { get; set; }
        /// <summary>
        /// Result that made TryStartAgain give up; ResulterrorAddress holds the scanAddress at that
        /// time.
        /// </summary>
        public TypeAddressingResult Resulterror { get; set; }
        public byte ResulterrorAddress { get; set; }
        public int ResultMultiAddressCount { get; set; }
        public int ResultUnAddressedDeviceCount { get; set; }
        /// <summary>
        /// Set when an unaddressed device is met while the search address is 0xFFFFFF.
        /// </summary>
        public bool ResultUnknowDeviceCount { get; set; }
        public int ResultUsedAddressCount { get; set; }
        /// <summary>
        /// Current step. DaliSequenceResult picks its branch from this value, and Nothing means
        /// idle.
        /// </summary>
        public TypeAddressingState State { get; set; }

        /// <summary>
        /// Entries for short addresses in use; GetDeviceTitelByShortAddress returns the first one
        /// with a matching ShortAddress, and Start and TryStartAgain clear the list.
        /// </summary>
        public List<AddressingDeviceTitel> Container { get; set; }
        /// <summary>
        /// Counted when the scan of addresses 0–63 ends: entries marked Multi.
        /// StateUsedAddressCount holds the entry count at that point.
        /// </summary>
        public int StateMultiAddressCount { get; set; }
        /// <summary>
        /// Raised for each device found without a short address during the search.
        /// </summary>
        public int StateUnAddressedDeviceCount { get; set; }
        public int StateUsedAddressCount { get; set; }

        /// <summary>
        /// The byte properties split searchAddress; for example, 0x12AB34 gives HighByte 0x12,
        /// MidByte 0xAB and LowByte 0x34.
        /// </summary>
        public byte HighByte
        {
            get
            {
                return (byte)((this.searchAddress & 0xff0000) >> 0x10);
            }
        }

        public byte LowByte
        {
            get
            {
                return (byte)(this.searchAddress & 0xff);
            }
        }

        public byte MidByte
        {
            get
            {
                return (byte)((this.searchAddress & 0xff00) >> 8);
            }
        }

        internal DaliUnit DaliUnit { get { return daliunit; } }

        protected bool SynchroniseContainer { get; set; }

        /// <summary>
        /// True once the search has reached bit 0 and the last comparison left the candidate
        /// unchanged, so searchAddress is the lowest random address still answering.
        /// </summary>
        private bool IsDeviceFound
        {
            get
            {
                return ((this.bitPos == 0) && (this.searchAddress == this.newSearchAddress));
            }
        }

        /// <summary>
        /// With inAnyCase only the state is cleared, so no terminate is sent and a later Finish
        /// does nothing. Otherwise Finish(false) sends a terminate when one is owed.
        /// </summary>
        public virtual void Abort(bool inAnyCase)
        {
            if (inAnyCase)
            {
                this.State = TypeAddressingState.Nothing;
            }
            else
            {
                this.Finish(false);
            }
        }

        /// <summary>
        /// Entry point for each finished sequence. It reads the replies for the current State,
        /// updates Container, picks the next State and sends the next sequence, so each call moves
        /// the run one step.
        /// </summary>
        public void DaliSequenceResult(byte port , TypeSequenceResult result, DaliSequence sequence)
        {
            LogBook.Add(LogCategory.Communication, LogType.Information, "Dali Addressing : State=" + State + "Result =" + result);
            // Delete and save runs end on their first result, whether it succeeded or not. They
            // are checked before the failure branch, so a failed sequence reports ErrorTryAgain
            // here instead of ErrorDali.
            if (this.State == TypeAddressingState.DeleteShortAddress)
            {
                this.State = TypeAddressingState.Nothing;
                if (this.resultEventHandler != null)
                {
                    if (result == TypeSequenceResult.Ok)
                    {
                        this.resultEventHandler(DaliUnit.Port, TypeAddressingResult.Finish, true, 0xff, 0);
                    }
                    else
                    {
                        this.resultEventHandler(DaliUnit.Port, TypeAddressingResult.ErrorTryAgain, true, 0xff, 0);
                    }
                }
            }
            else if (this.State == TypeAddressingState.SaveConfigurationParameters)
            {
                this.State = TypeAddressingState.Nothing;
                if (this.resultEventHandler != null)
                {
                    if (result == TypeSequenceResult.Ok)
                    {
                        this.resultEventHandler(0, TypeAddressingResult.Finish, true, 0xff, 0);
                    }
                    else
                    {
                        this.resultEventHandler(0, TypeAddressingResult.ErrorTryAgain, true, 0xff, 0);
                    }
                }
            }
            else
            {
                // Any failed sequence in an addressing run reports the error and ends the run
                // without result tallies.
                if (result != TypeSequenceResult.Ok)
                {
                    if (this.resultEventHandler != null)
                    {
                        if (result == TypeSequenceResult.NoDaliVoltage)
                        {
                            this.resultEventHandler(0, TypeAddressingResult.ErrorNoDaliVoltage, true, 0xff, 0);
                        }
                        else
                        {
                            this.resultEventHandler(0, TypeAddressingResult.ErrorDali, true, 0xff, 0);
                        }
                    }
                    this.Finish(false);
                }
                else
                {
                    switch (this.State)
                    {
                        // Reply 0 answers whether any device exists; anything but a timeout starts
                        // the scan at short address 0.
                        case TypeAddressingState.AnyExist:
                            if (sequence.GetReplyType(0) != TypeReply.Timeout)
                            {
                                this.State = TypeAddressingState.QueryRandomAddress;
                                this.scanAddress = 0;
                                this.SendQueryRandomAddressSequence(this.scanAddress, false);
                            }
                            else
                            {
                                // No device answered: ClearDevice gets 0xffff and the run ends
                                // with a Finish report.
                                this.ClearDevice(0xffff);
                                if ((this.protocol & TypeAddressingProtocol.BitInfo) != 0)
                                {
                                    LogBook.Add(LogCategory.Communication, LogType.Information, "No ECG Available");
                                }
                                this.Finish(false);
                                if (this.resultEventHandler != null)
                                {
                                    this.resultEventHandler(0, TypeAddressingResult.Finish, true, 0xff, 0);
                                }
                            }
                            return;

                        // Each reply set carries the high random byte for scanAddress. When the
                        // previous step asked for more, replies 0 and 1 come first and carry the
                        // mid and low bytes of scanAddress - 1.
                        case TypeAddressingState.QueryRandomAddress:
                            {
                                byte replyPos = 0;
                                bool queryMore = false;
                                // More than one reply means the previous address's mid and low
                                // bytes were requested, so the reply for the current address moves
                                // to index 2.
                                if (sequence.Count > 1)
                                {
                                    AddressingDeviceTitel previousDevice = this.GetDeviceTitelByShortAddress((byte)(this.scanAddress - 1));
                                    if (previousDevice != null)
                                    {
                                        // A reply that is not a clean value, such as a collision,
                                        // marks the previous address as shared by several devices.
                                        if (sequence.GetReplyType(0) != TypeReply.Value)
                                        {
                                            previousDevice.Multi = true;
                                        }
                                        else
                                        {
                                            previousDevice.RandomMid = sequence.GetReplyValue(0);
                                            if (sequence.GetReplyType(1) != TypeReply.Value)
                                            {
                                                previousDevice.Multi = true;
                                            }
                                            else
                                            {
                                                previousDevice.RandomLow = sequence.GetReplyValue(1);
                                                // Only devices that need no further analysis are
                                                // reported as found here; the others wait for the
                                                // analysis steps.
                                                if (!previousDevice.MustByAnalysed())
                                                {
                                                    if (this.resultEventHandler != null)
                                                    {
                                                        this.resultEventHandler(0, TypeAddressingResult.FoundAddress, false, (byte)(this.scanAddress - 1), previousDevice.RandomAddress);
                                                    }
                                                    if ((this.protocol & TypeAddressingProtocol.BitInfo) != 0)
                                                    {
                                                        LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG ");
                                                    }
                                                }
                                            }
                                        }
                                        if (previousDevice.Multi)
                                        {
                                            if (this.resultEventHandler != null)
                                            {
                                                this.resultEventHandler(DaliUnit.Port , TypeAddressingResult.SeeMulti, false, (byte)(this.scanAddress - 1), this.searchAddress);
                                            }
                                            if ((this.protocol & TypeAddressingProtocol.BitWarning) != 0)
                                            {
                                                LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG ");
                                            }
                                        }
                                        this.UpdateDevice(previousDevice);
                                    }
                                    replyPos = 2;
                                }
                                // Addresses 0–63 are scanned; at 64 only the trailing mid and low
                                // bytes of address 63 are collected.
                                if (this.scanAddress < 0x40)
                                {
                                    // Timeout means no device holds this short address. Any other
                                    // reply creates an entry, marked Multi when the reply was not
                                    // a value.
                                    if (sequence.GetReplyType(replyPos) != TypeReply.Timeout)
                                    {
                                        var device = new AddressingDeviceTitel(this.scanAddress);
                                        if (sequence.GetReplyType(replyPos) == TypeReply.Value)
                                        {
                                            device.RandomHigh = sequence.GetReplyValue(replyPos);
                                            queryMore = true;
                                        }
                                        else
                                        {
                                            device.Multi = true;
                                        }
                                        this.Container.Add(device);
                                        if (this.resultEventHandler != null)
                                        {
                                            this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.See, false, this.scanAddress, 0);
                                        }
                                        if (device.Multi)
                                        {
                                            if (this.resultEventHandler != null)
                                            {
                                                this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.SeeMulti, false, this.scanAddress, this.searchAddress);
                                            }
                                            if ((this.protocol & TypeAddressingProtocol.BitWarning) != 0)
                                            {
                                                LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG");
                                            }
                                        }
                                        this.UpdateDevice(device);
                                    }
                                    else
                                    {
                                        this.ClearDevice(this.scanAddress);
                                    }
                                }
                                // The scan continues while below 63, or once more when the last
                                // address still needs its mid and low bytes. At 63 with a value
                                // reply, scanAddress becomes 64 and that final query only
                                // completes 63.
                                if ((this.scanAddress < 0x3f) || queryMore)
                                {
                                    this.scanAddress++;
                                    this.SendQueryRandomAddressSequence(this.scanAddress, queryMore);
                                }
                                else
                                {
                                    // The scan is finished: shared addresses are tallied, then
                                    // analysis starts from the first address that needs it, or
                                    // from 0xff when none does.
                                    foreach (AddressingDeviceTitel titel in this.Container)
                                    {
                                        if (titel.Multi)
                                        {
                                            this.StateMultiAddressCount++;
                                        }
                                    }
                                    this.StateUsedAddressCount = this.Container.Count;
                                    // Setting 0xff makes GetNextAnalyseAddress start from address
                                    // 0.
                                    this.scanAddress = 0xff;
                                    this.GetNextAnalyseAddress();
                                    this.State = TypeAddressingState.Initialise;
                                    this.SendInitialiseSequence(this.scanAddress);
                                    this.flagInitialise = true;
                                }
                            }
                            return;

                        // After initialise, a shared short address is searched, while a single one
                        // is randomised and its new random address read back. With scanAddress
                        // 0xff the unaddressed devices are randomised, unless noRandomise is set,
                        // and then searched.
                        case TypeAddressingState.Initialise:
                            if (this.scanAddress < 0x40)
                            {
                                AddressingDeviceTitel deviceTitelByShortAddress = this.GetDeviceTitelByShortAddress(this.scanAddress);
                                if (deviceTitelByShortAddress != null)
                                {
                                    if (deviceTitelByShortAddress.Multi)
                                    {
                                        this.State = TypeAddressingState.Search;
                                        this.StartSearch();
                                    }
                                    else
                                    {
                                        this.State = TypeAddressingState.RandomAndQueryRandomAddress;
                                        this.SendRandomAndQueryRandomAddressSequence(this.scanAddress);
                                    }
                                }
                            }
                            else if (!this.noRandomise)
                            {
                                this.State = TypeAddressingState.Random;
                                this.SendRandomSequence();
                            }
                            else
                            {
                                this.State = TypeAddressingState.Search;
                                this.StartSearch();
                            }
                            return;

                        // Replies 2, 3 and 4 hold the new high, mid and low bytes. If any of them
                        // is not a value, the address is treated as shared and searched instead.
                        case TypeAddressingState.RandomAndQueryRandomAddress:
                            for (byte j = 0; j < 3; j++)
                            {
                                if (sequence.GetReplyType((byte)(2 + j)) != TypeReply.Value)
                                {
                                    this.State = TypeAddressingState.Search;
                                    this.StartSearch();
                                    return;
                                }
                            }
                            AddressingDeviceTitel titel2 = this.GetDeviceTitelByShortAddress(this.scanAddress);
                            if (titel2 != null)
                            {
                                titel2.RandomHigh = sequence.GetReplyValue(2);
                                titel2.RandomMid = sequence.GetReplyValue(3);
                                titel2.RandomLow = sequence.GetReplyValue(4);
                                if (this.resultEventHandler != null)
                                {
                                    this.resultEventHandler(0, TypeAddressingResult.FoundAddress, false, this.scanAddress, titel2.RandomAddress);
                                }
                                this.UpdateDevice(titel2);
                            }
                            // The run moves to the next address that needs analysis and
                            // initialises it. scanAddress may become 0xff, which switches the work
                            // to the unaddressed devices.
                            this.GetNextAnalyseAddress();
                            this.State = TypeAddressingState.Initialise;
                            this.SendInitialiseSequence(this.scanAddress);
                            this.flagInitialise = true;
                            return;

                        // The randomise sequence carries no reply data, so the search starts right
                        // away.
                        case TypeAddressingState.Random:
                            this.State = TypeAddressingState.Search;
                            this.StartSearch();
                            return;

                        // Each reply answers one comparison; a device singled out at the end of
                        // the binary search has its short address queried.
                        case TypeAddressingState.Search:
                            {
                                bool result2;
                                if (this.IsDeviceFound)
                                {
                                    this.SendQueryShortAddressSequence();
                                    this.State = TypeAddressingState.QueryShortAddress;
                                }
                                else
                                {
                                    result2 = false;
                                    // A value or an invalid reply (several answers) on the last
                                    // reply means some device's random address is at or below the
                                    // compared address; a timeout means none is.
                                    if (sequence.GetReplyType((byte)(sequence.Count - 1)) == TypeReply.Invalid)
                                    {
                                        result2 = true;
                                    }
                                    else if (sequence.GetReplyType((byte)(sequence.Count - 1)) == TypeReply.Value)
                                    {
                                        result2 = true;
                                    }
                                    // False means nothing answered even the first comparison at
                                    // 0xFFFFFF, so no device is left in this search.
                                    if (!this.SetCompareResult(result2))
                                    {
                                        // With scanAddress 0xff the unaddressed devices are done
                                        // and the run terminates. Otherwise the shared address is
                                        // finished and the next one is initialised.
                                        if (this.scanAddress == 0xff)
                                        {
                                            this.State = TypeAddressingState.Terminate;
                                            this.SendTerminateSequence();
                                            this.flagInitialise = false;
                                        }
                                        else
                                        {
                                            this.State = TypeAddressingState.Initialise;
                                            AddressingDeviceTitel titel3 = this.GetDeviceTitelByShortAddress(this.scanAddress);
                                            // A DeviceCount of 1 after the search clears the Multi
                                            // mark.
                                            if (titel3.DeviceCount == 1)
                                            {
                                                titel3.Multi = false;
                                            }
                                            this.UpdateDevice(titel3);
                                            this.GetNextAnalyseAddress();
                                            this.SendInitialiseSequence(this.scanAddress);
                                            this.flagInitialise = true;
                                        }
                                    }
                                    else
                                    {
                                        // SetCompareResult has moved the candidate, so the next
                                        // step compares against it.
                                        this.SendSearchStepSequence();
                                    }
                                }
                            }
                            return;

                        // Reply 0 is the short address byte of the found device: 0xff for none,
                        // otherwise the address shifted left by one, so 0x07 gives 3.
                        case TypeAddressingState.QueryShortAddress:
                            {
                                TypeReply replyType = sequence.GetReplyType(0);
                                switch (replyType)
                                {
                                    case TypeReply.Value:
                                        {
                                            // A device without a short address gets a free one. It
                                            // is instead withdrawn and counted as unaddressed when
                                            // assigning is turned off, noAddressChange is set, or
                                            // no address could be set.
                                            if (sequence.GetReplyValue(0) == 0xff)
                                            {
                                                this.StateUnAddressedDeviceCount++;
                                                if (!assignNewShortAddressBasedOnProgrammingOptions)
                                                {
                                                    if (this.searchAddress == 0xffffff)
                                                    {
                                                        this.ResultUnknowDeviceCount = true;
                                                    }
                                                    this.ResultUnAddressedDeviceCount++;
                                                    this.SendWithdrawSequence();
                                                    this.State = TypeAddressingState.Withdraw;
                                                }
                                                else if (this.noAddressChange || !this.SetNewShortAddress(0xff))
                                                {
                                                    if (this.searchAddress == 0xffffff)
                                                    {
                                                        this.ResultUnknowDeviceCount = true;
                                                    }
                                                    this.ResultUnAddressedDeviceCount++;
                                                    this.SendWithdrawSequence();
                                                    this.State = TypeAddressingState.Withdraw;
                                                }
                                            }
                                            else
                                            {
                                                byte num3 = (byte)(sequence.GetReplyValue(0) >> 1);
                                                AddressingDeviceTitel deviceTitelByShortAddress = this.GetDeviceTitelByShortAddress(num3);
                                                // A short address that the scan did not record
                                                // restarts the run.
                                                if (deviceTitelByShortAddress == null)
                                                {
                                                    this.TryStartAgain(TypeAddressingResult.ErrorAppearanceDevice);
                                                }
                                                else
                                                {
                                                    // Either the address already has a found device or
                                                    // this is a retried run, so the device counts as
                                                    // sharing its address and is moved to a free one
                                                    // when allowed. If it is not moved, it is counted
                                                    // and withdrawn.
                                                    if ((deviceTitelByShortAddress.DeviceCount >= 1) || (this.repeatCount > 0))
                                                    {
                                                        deviceTitelByShortAddress.Multi = true;
                                                        if (this.noAddressChange || !this.SetNewShortAddress(num3))
                                                        {
                                                            deviceTitelByShortAddress.DeviceCount++;
                                                            this.SendWithdrawSequence();
                                                            this.State = TypeAddressingState.Withdraw;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // This is the first device found at this address, so
                                                        // its random address bytes come from the search
                                                        // address.
                                                        deviceTitelByShortAddress.DeviceCount = 1;
                                                        deviceTitelByShortAddress.RandomHigh = this.HighByte;
                                                        deviceTitelByShortAddress.RandomMid = this.MidByte;
                                                        deviceTitelByShortAddress.RandomLow = this.LowByte;
                                                        if (this.resultEventHandler != null)
                                                        {
                                                            this.resultEventHandler(0, TypeAddressingResult.FoundAddress, false, (byte)(sequence.GetReplyValue(0) >> 1), this.searchAddress);
                                                        }
                                                        this.SendWithdrawSequence();
                                                        this.State = TypeAddressingState.Withdraw;
                                                    }
                                                }
                                            }
                                            break;
                                        }
                                    // Timeout means the found device did not answer, and invalid
                                    // means more than one answered, so two devices share a random
                                    // address. Both cases restart the run through TryStartAgain.
                                    case TypeReply.Timeout:
                                        this.TryStartAgain(TypeAddressingResult.ErrorMissingDevice);
                                        break;
                                    case TypeReply.Invalid:
                                        this.TryStartAgain(TypeAddressingResult.ErrorMultiRandom);
                                        break;
                                }
                            }
                            return;
                        // The short address was set, so the device is withdrawn from further
                        // searches.
                        case TypeAddressingState.SetShortAddress:
                            this.SendWithdrawSequence();
                            this.State = TypeAddressingState.Withdraw;
                            return;

                        // The withdrawn device no longer takes part, so the search restarts from
                        // the top and finds the next lowest random address.
                        case TypeAddressingState.Withdraw:
                            this.State = TypeAddressingState.Search;
                            this.StartSearch();
                            return;

                        case TypeAddressingState.Terminate:
                            {
                                // ClearDevice gets 0xff only when no device was left unaddressed.
                                if (this.ResultUnAddressedDeviceCount == 0)
                                {
                                    ClearDevice(0xff);
                                }
                                this.Finish(true);
                                LogBook.Add(LogCategory.Communication, LogType.Information, "Dalisequence Result - Addresing Completed");
                                if (this.resultEventHandler != null)
                                {
                                    // The final report is raised on a new task, so the callback
                                    // runs apart from this call and may come after it returns.
                                    Task.Factory.StartNew(() => this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.Finish, true, 0xff, 0));
                                }
                                return;
                            }
                        // These states are handled before the switch and never reach it.
                        case TypeAddressingState.DeleteShortAddress:
                        case TypeAddressingState.SaveConfigurationParameters:
                        default:
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Ends a run once; later calls do nothing while State is Nothing. With flagResultOut the
        /// tallies are added from Container, on top of whatever Start last reset them to.
        /// </summary>
        public void Finish(bool flagResultOut)
        {
            if (this.State != TypeAddressingState.Nothing)
            {
                this.State = TypeAddressingState.Nothing;
                // Devices still in initialise mode are released by a terminate before the run
                // ends.
                if (this.flagInitialise)
                {
                    this.SendTerminateSequence();
                    this.flagInitialise = false;
                }
                if (flagResultOut)
                {
                    // Example: one unique entry and one shared entry with DeviceCount 2, plus one
                    // unaddressed device, give ResultDeviceCount 1 + 2 + 1 = 4 and
                    // ResultMultiAddressCount 1.
                    foreach (AddressingDeviceTitel titel in this.Container)
                    {
                        if (titel.Multi)
                        {
                            this.ResultMultiAddressCount++;
                            this.ResultDeviceCount += titel.DeviceCount;
                        }
                        else
                        {
                            this.ResultDeviceCount++;
                        }
                    }
                    this.ResultDeviceCount += this.ResultUnAddressedDeviceCount;
                    this.ResultUsedAddressCount = this.Container.Count;
                    if ((this.protocol & TypeAddressingProtocol.BitResult) != 0)
                    {
                        LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG");
                        LogBook.Add(LogCategory.Communication, LogType.Information, "Initial State");
                        if (this.ResultUnknowDeviceCount)
                        {
                            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG, ResultUnknowDeviceCount = true");
                        }
                        else
                        {
                            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG, ResultUnknowDeviceCount = false");
                        }
                        // Builds the short addresses as a comma-ended string, such as "0,3,5,",
                        // for the log.
                        string empty = string.Empty;
                        for (int i = 0; i < this.Container.Count; i++)
                        {
                            empty = empty + this.Container[i].ShortAddress + ",";
                        }
                        LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG, Short Address = " + empty);
                    }
                }
            }
        }

        /// <summary>
        /// Linear search. Returns null when Container is null, when no entry matches, or when the
        /// address is 64 or above, which covers 0xff.
        /// </summary>
        public AddressingDeviceTitel GetDeviceTitelByShortAddress(byte shortAddress)
        {
            if ((this.Container != null) && (shortAddress < 0x40))
            {
                foreach (AddressingDeviceTitel titel in this.Container)
                {
                    if (titel.ShortAddress == shortAddress)
                    {
                        return titel;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches upward from scanAddress + 1, or from 0 when scanAddress is 0xff, for the next
        /// entry that MustByAnalysed, then stores and returns it. Returns 0xff when none is left.
        /// Example: scanAddress 4 with entries at 2 and 7 needing analysis gives 7.
        /// </summary>
        public byte GetNextAnalyseAddress()
        {
            byte num = 0;
            if (this.scanAddress < 0x40)
            {
                num = (byte)(this.scanAddress + 1);
            }
            for (byte i = num; i < 0x40; i = (byte)(i + 1))
            {
                AddressingDeviceTitel deviceTitelByShortAddress = this.GetDeviceTitelByShortAddress(i);
                if ((deviceTitelByShortAddress != null) && deviceTitelByShortAddress.MustByAnalysed())
                {
                    this.scanAddress = i;
                    LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing GetNextAnalyseAddress = " + this.scanAddress);
                    return this.scanAddress;
                }
            }
            this.scanAddress = 0xff;
            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing GetNextAnalyseAddress = " + this.scanAddress);
            return this.scanAddress;
        }

        /// <summary>
        /// Lowest short address without an entry, or 0xff when all 64 are taken.
        /// </summary>
        public byte GetNextFreeShortAddress()
        {
            for (byte i = 0; i < 0x40; i = (byte)(i + 1))
            {
                if (this.GetDeviceTitelByShortAddress(i) == null)
                {
                    LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing GetNextFreeShortAddress = " + i);
                    return i;
                }
            }
            return 0xff;
        }

        /// <summary>
        /// Each getter writes its byte of newSearchAddress and returns true only when that byte
        /// differs from searchAddress, so only changed bytes need sending; otherwise value is left
        /// untouched. After Reset all three bytes differ, since 0 and 0xFFFFFF share no byte.
        /// </summary>
        public bool GetNextSearchAddressHigh(ref byte value)
        {
            if ((this.searchAddress & 0xff0000) != (this.newSearchAddress & 0xff0000))
            {
                value = (byte)((this.newSearchAddress & 0xff0000) >> 0x10);
                return true;
            }
            return false;
        }

        public bool GetNextSearchAddressLow(ref byte value)
        {
            if ((this.searchAddress & 0xff) != (this.newSearchAddress & 0xff))
            {
                value = (byte)(this.newSearchAddress & 0xff);
                return true;
            }
            return false;
        }

        public bool GetNextSearchAddressMid(ref byte value)
        {
            if ((this.searchAddress & 0xff00) != (this.newSearchAddress & 0xff00))
            {
                value = (byte)((this.newSearchAddress & 0xff00) >> 8);
                return true;
            }
            return false;
        }

        public void Init(IDaliUnit daliunit)
        {
            // The unit is stored whenever one is given. On the first call from a constructor,
            // Container is still null and is created below.
            if (daliunit != null && daliunit is DaliUnit)
            {
                // A unit of another IDaliUnit type leaves the stored unit unchanged.
                this.daliunit = (DaliUnit)daliunit;
            }
            if (this.Container == null)
            {
                this.Container = new List<AddressingDeviceTitel>();
            }
        }

        /// <summary>
        /// Starts a new binary search. The first comparison uses 0xFFFFFF, the top of the 24-bit
        /// range, and searchAddress 0 makes every byte count as changed.
        /// </summary>
        public void Reset()
        {
            this.newSearchAddress = 0xffffff;
            this.searchAddress = 0x0;
            this.bitPos = 24;
        }

        /// <summary>
        /// Decimal bytes joined by dashes; for example, 0x12AB34 gives "18-171-52".
        /// </summary>
        public string SearchRandomAddressString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append((byte)((this.searchAddress & 0xff0000) >> 0x10));
            builder.Append("-");
            builder.Append((byte)((this.searchAddress & 0xff00) >> 8));
            builder.Append("-");
            builder.Append((byte)(this.searchAddress & 0xff));
            return builder.ToString();
        }

        /// <summary>
        /// Returns false and sends nothing here; the state machine only moves on when a sequence
        /// result reaches DaliSequenceResult.
        /// </summary>
        public virtual bool SendRandomAndQueryRandomAddressSequence(byte address)
        {
            return false;
        }

        public virtual bool SendRandomSequence()
        {
            return false;
        }

        /// <summary>
        /// Records one comparison and picks the next candidate, settling one bit from the top. A
        /// yes keeps the cleared bit and a no sets it back; then the next lower bit is cleared.
        /// Example: a yes at 0xFFFFFF gives searchAddress 0xFFFFFF, bitPos 23 and candidate
        /// 0x7FFFFF. A no there sets bit 23 again and clears bit 22, giving 0xBFFFFF. Returns false
        /// only for a no on the very first comparison.
        /// </summary>
        public bool SetCompareResult(bool result)
        {
            if (!result && (this.newSearchAddress == 0xffffff) && (this.bitPos == 24))
            {
                return false;
            }
            this.searchAddress = this.newSearchAddress;
            if (!result)
            {
                this.newSearchAddress = this.newSearchAddress | ((uint)(1 << (this.bitPos & 0x1f)));
            }
            // At bit 0 the candidate stays put, so a yes makes searchAddress equal
            // newSearchAddress and IsDeviceFound true.
            if (this.bitPos != 0)
            {
                this.bitPos = (byte)(this.bitPos - 1);
                this.newSearchAddress = this.newSearchAddress & ~(1u << (this.bitPos & 0x1f));
            }
            return true;
        }

        /// <summary>
        /// State is set before sending so the reply is routed to the delete branch of
        /// DaliSequenceResult; 0xff is passed as the new short address.
        /// </summary>
        public bool DeleteAllShortAddress(AddressingResultsEventHandler resultEventHandler)
        {
            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing DeleteAllShortAddress");
            this.resultEventHandler = resultEventHandler;
            this.State = TypeAddressingState.DeleteShortAddress;
            return this.SendDeleteShortAddressSequence(0xff);
        }

        /// <summary>
        /// Skips the scan and search. The reply goes straight to the QueryShortAddress branch,
        /// which works with the current Container and searchAddress.
        /// </summary>
        public bool QueryAllShortAddress(AddressingResultsEventHandler resultEventHandler, bool assignNewShortAddress)
        {
            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing QueryAllShortAddress");
            this.resultEventHandler = resultEventHandler;
            this.State = TypeAddressingState.QueryShortAddress;
            assignNewShortAddressBasedOnProgrammingOptions = assignNewShortAddress;
            return this.SendQueryShortAddressSequence();
        }

        /// <summary>
        /// As with DeleteAllShortAddress, the state is set first so that the single result ends the
        /// run through the save branch.
        /// </summary>
        public bool SaveAllConfigurationParametersofDALIED2Device(AddressingResultsEventHandler resultEventHandler)
        {
            LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing SaveAllConfigurationParameter");
            this.resultEventHandler = resultEventHandler;
            this.State = TypeAddressingState.SaveConfigurationParameters;
            return this.SaveConfigurationParametersAddressSequence();
        }

        public bool Start(AddressingResultsEventHandler resultEventHandler)
        {
            return this.Start(resultEventHandler, false, TypeAddressingProtocol.Nothing, false, false);
        }

        public bool Start(AddressingResultsEventHandler resultEventHandler, bool synchroniseContainer)
        {
            return this.Start(resultEventHandler, synchroniseContainer, TypeAddressingProtocol.Nothing, false, false);
        }

        /// <summary>
        /// Returns false while another run is active. Otherwise it resets the tallies, Container
        /// and the retry count, then sends the any-exist query and returns the result of that send.
        /// </summary>
        public bool Start(AddressingResultsEventHandler resultEventHandler, bool synchroniseContainer, TypeAddressingProtocol protocol, bool noRandomise, bool noAddressChange)
        {
            if (this.State != TypeAddressingState.Nothing)
            {
                return false;
            }
            this.resultEventHandler = resultEventHandler;
            this.SynchroniseContainer = synchroniseContainer;
            this.protocol = protocol;
            this.noRandomise = noRandomise;
            this.noAddressChange = noAddressChange;
            this.StateUsedAddressCount = this.StateMultiAddressCount = this.StateUnAddressedDeviceCount = 0;
            this.ResultDeviceCount = this.ResultUsedAddressCount = this.ResultMultiAddressCount = this.ResultUnAddressedDeviceCount = 0;
            this.ResultUnknowDeviceCount = false;
            this.Resulterror = TypeAddressingResult.Nothing;
            this.optionStartWithOne = true;
            assignNewShortAddressBasedOnProgrammingOptions = true;
            if (this.Container != null)
            {
                this.Container.Clear();
            }
            this.repeatCount = 0;
            this.State = TypeAddressingState.AnyExist;
            return this.SendAnyExistSequence();
        }

        /// <summary>
        /// Restarts from the any-exist query while fewer than MaxRepeatCount fruitless restarts
        /// have happened. A restart counts only when Container has not grown since the previous
        /// one, and growth resets the count. Example: failures with 5 entries each give counts 0,
        /// 1, 2 and 3, and the fifth failure gives up.
        /// </summary>
        public bool TryStartAgain(TypeAddressingResult typeResult)
        {
            if (this.repeatCount < MaxRepeatCount)
            {
                if (this.lastEvgCount >= this.Container.Count)
                {
                    this.repeatCount = (byte)(this.repeatCount + 1);
                }
                else
                {
                    this.repeatCount = 0;
                }
                this.lastEvgCount = this.Container.Count;
                if (this.resultEventHandler != null)
                {
                    this.resultEventHandler(DaliUnit.Port, typeResult, false, this.scanAddress, 0);
                }
                if (this.resultEventHandler != null)
                {
                    this.resultEventHandler(DaliUnit.Port, TypeAddressingResult.ErrorTryAgain, false, this.scanAddress, this.repeatCount);
                }
                if (this.Container != null)
                {
                    this.Container.Clear();
                }
                this.State = TypeAddressingState.AnyExist;
                this.SendAnyExistSequence();
                return true;
            }
            // Gives up: the error and scanAddress are kept in Resulterror and ResulterrorAddress,
            // and the run finishes with tallies.
            this.Resulterror = typeResult;
            this.ResulterrorAddress = this.scanAddress;
            if (this.resultEventHandler != null)
            {
                this.resultEventHandler(DaliUnit.Port, TypeAddressingResult.ErrorBrokenBallast, true, this.scanAddress, 0);
            }
            this.Finish(true);
            return false;
        }

        /// <summary>
        /// Like the other Send methods below, this returns false and sends nothing here; callers
        /// such as Start pass that value on.
        /// </summary>
        protected virtual bool SendDeleteShortAddressSequence(byte newShortAddress)
        {
            return false;
        }

        protected virtual bool SaveConfigurationParametersAddressSequence()
        {
            return false;
        }

        protected virtual bool SendAnyExistSequence()
        {
            return false;
        }

        protected virtual bool SendInitialiseSequence(byte address)
        {
            return false;
        }

        protected virtual bool SendQueryRandomAddressSequence(byte address, bool queryMore)
        {
            return false;
        }

        protected virtual bool SendQueryShortAddressSequence()
        {
            return false;
        }

        /// <summary>
        /// Does nothing here; DaliSequenceResult calls it with 0xffff, a short address, or 0xff.
        /// </summary>
        protected virtual void ClearDevice(int shortAddress)
        {
        }

        protected virtual bool SendSearchStepSequence()
        {
            return false;
        }

        protected virtual bool SendSetShortAddressSequence(byte shortAddress)
        {
            return false;
        }

        protected virtual bool SendTerminateSequence()
        {
            return false;
        }

        protected virtual bool SendWithdrawSequence()
        {
            return false;
        }

        /// <summary>
        /// Does nothing here; it is called after each change to an entry.
        /// </summary>
        protected virtual void UpdateDevice(AddressingDeviceTitel device)
        {
        }

        /// <summary>
        /// Gives the current device the lowest free short address and records it with the found
        /// random address. With none free, a device that has an address below 0x40 is told to clear
        /// it and the error is reported. An unaddressed one gets false, so the caller withdraws it.
        /// State is SetShortAddress before any send, so a sent sequence ends in a withdraw.
        /// </summary>
        private bool SetNewShortAddress(byte readShortAddress)
        {
            byte nextFreeShortAddress = this.GetNextFreeShortAddress();
            this.State = TypeAddressingState.SetShortAddress;
            if (nextFreeShortAddress == 0xff)
            {
                if (readShortAddress < 0x40)
                {
                    if (this.resultEventHandler != null)
                    {
                        this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.ErrorMoreThan64BallastClearShortAddress, false, readShortAddress, this.searchAddress);
                    }
                    return this.SendSetShortAddressSequence(0xff);
                }
                if (this.resultEventHandler != null)
                {
                    this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.ErrorMoreThan64Ballast, false, 0xff, this.searchAddress);
                }
                return false;
            }
            AddressingDeviceTitel device = new AddressingDeviceTitel(nextFreeShortAddress, this.searchAddress);
            this.Container.Add(device);
            this.UpdateDevice(device);
            if (this.resultEventHandler != null)
            {
                this.resultEventHandler(this.DaliUnit.Port, TypeAddressingResult.SetAddress, false, nextFreeShortAddress, this.searchAddress);
            }
            if ((this.protocol & TypeAddressingProtocol.BitInfo) != 0)
            {
                LogBook.Add(LogCategory.Communication, LogType.Information, "Addressing ECG");
            }
            return this.SendSetShortAddressSequence(nextFreeShortAddress);
        }

        /// <summary>
        /// Every search starts from Reset, including the one after each withdraw.
        /// </summary>
        private bool StartSearch()
        {
            this.Reset();
            return this.SendSearchStepSequence();
        }

    }
}
