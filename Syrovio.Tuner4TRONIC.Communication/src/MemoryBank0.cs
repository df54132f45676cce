/*
 * Reads the identity data of a DALI control gear from its memory bank 0 and reports the result
 * through events. QueryECGDetails has DaliSettings run a QUERYCONTROLGEAR query. When that query
 * completes, the code either raises a power-status-only success at once or builds a bank 0 read
 * sequence and queues it on the control gear. DaliSequenceResultHandler collects the returned
 * sequences. Once as many have arrived as were framed, ParseMemBank0Message turns the reply bytes
 * into GTIN, firmware, hardware and serial numbers. The query stores getPowerStatusOnly and
 * ecgDescription in fields, and the later asynchronous handlers read them from there.
 */
using Syrovio.Tools.Logging;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public class MemoryBank0 : MemoryBankBase
    {
        private readonly ControlGearBase controlGearBase = null;
        private readonly DaliSettings daliSettings = null;
        /// <summary>
        /// Number of sequences in MemBankSequence when the read was queued.
        /// DaliSequenceResultHandler compares the received count against it to know when parsing
        /// can start.
        /// </summary>
        private int daliSequenceFramedCount;
        private DataModel.ECGDescription ecgDescription = null;
        private bool getPowerStatusOnly;
        /// <summary>
        /// Sequences received for the current read, in arrival order. ParseMemBank0Message maps
        /// reply bytes to fields by their position in this list, so it must hold only results of
        /// the current query.
        /// </summary>
        private readonly List<DaliSequence> sequenceReceivedCollection = new List<DaliSequence>();

        public MemoryBank0(DataModel.ECGDescription ecgDescription, ControlGearBase controlGearBase, bool isSlowProgramming) : base(ecgDescription, isSlowProgramming)
        {
            // DaliSettings gets the same description, gear and speed flag as the base class. It is
            // only used for the initial QUERYCONTROLGEAR check.
            this.daliSettings = new DaliSettings(ecgDescription, controlGearBase, isSlowProgramming);
            this.ecgDescription = ecgDescription;
            this.controlGearBase = controlGearBase;
        }

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly",
            Justification = @"Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event ECGStatusInfoEventHandler ECGInfoReadComplete;
        public event EventHandler MultipleECGDetected;

        /// <summary>
        /// Called once per finished sequence. Any invalid or timed-out result drops everything
        /// collected so far and does not parse. Only reaching exactly daliSequenceFramedCount
        /// results triggers parsing.
        /// </summary>
        public override void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence)
        {
            if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout || result == TypeSequenceResult.Timeout || result == TypeSequenceResult.Timeout)
            {
                // Clearing here means a failed sequence raises no event from this handler. The
                // partial results are discarded and the next query starts from an empty list.
                sequenceReceivedCollection.Clear();
                return;
            }

            sequenceReceivedCollection.Add(sequence);
            if (sequenceReceivedCollection.Count == daliSequenceFramedCount)
            {
                ParseMemBank0Message();
            }
        }

        /// <summary>
        /// Query the connected device for its details
        /// </summary>
        /// <param name="ecgDescriptionToBeProgrammed">Ecg Details which need to be programmed</param>
        /// <param name="getPowerStatusOnly">Indicate whether to get only power on status</param>
        /// <param name="callback"> To be called when query finished</param>
        public void QueryECGDetails(DataModel.ECGDescription ecgDescriptionToBeProgrammed, Action<DataModel.ECGDetails> callback, bool getPowerStatusOnly, bool daliSimulator = false)
        {
            // The query has two stages: the QUERYCONTROLGEAR check via DaliSettings, then the bank
            // 0 read started from DaliSettings_DaliParamQueryComplete. The callback parameter is
            // not invoked here; results are delivered through ECGInfoReadComplete or
            // MultipleECGDetected.
            LogBook.Add(LogCategory.Info, LogType.Activity, "Query Control Gear.");
            this.getPowerStatusOnly = getPowerStatusOnly;
            controlGearBase.ClearDaliSequence();
            ecgDescription = ecgDescriptionToBeProgrammed;

            if (daliSettings != null)
            {
                // Removing the handler before adding it keeps exactly one subscription across
                // repeated queries. Without this, each call would add another subscription and the
                // completion would run once per earlier query.
                daliSettings.DaliParamQueryComplete -= DaliSettings_DaliParamQueryComplete;
                daliSettings.DaliParamQueryComplete += DaliSettings_DaliParamQueryComplete;
                daliSettings.QueryDaliParam("QUERYCONTROLGEAR");

                // If Dali Simulator, then process the response
                if (daliSimulator)
                {
                    // With the simulator no real reply arrives, so the completion handler is
                    // called directly with 0 to continue into the bank 0 read.
                    DaliSettings_DaliParamQueryComplete(0);
                }
            }
        }

        /// <summary>
        /// Builds the bank 0 read steps. If the description has a sub-device named Bank0
        /// (case-insensitive), its properties decide the reads. Otherwise a fixed read of addresses
        /// 0x03 to 0x13 is framed.
        /// </summary>
        private void CreateMemBank0DaliSequence(DataModel.ECGDescription ecgDescriptionToBeProgrammed)
        {
            Reset();
            if (ecgDescriptionToBeProgrammed != null)
            {
                DataModel.SubDevice subDevice = ecgDescriptionToBeProgrammed.SubDevices.FirstOrDefault(sd => string.Compare(sd.PgmName, "Bank0", true) == 0);
                if (subDevice != null)
                {
                    FrameSubdevices(subDevice);
                    return;
                }
            }

            // The fallback reads bank 0 from address 0x03, the first GTIN byte. The memory bank
            // and address commands are added before the reads.
            byte bank = 0x00;
            byte address = 0x03;
            
            AddDaliSequenceStepToThisSequence(MemoryBankCommand(bank));
            AddDaliSequenceStepToThisSequence(AddressCommand(address));

            // Seventeen reads cover addresses 0x03 through 0x13. Only the last one, 0x13
            // (Hardware.MajorSequenceId), uses the ignore-timeout variant, so only a missing
            // hardware byte does not fail the sequence.
            for (int i = 0; i < 17; i++)
            {
                // Some devices don't return anything to the query from the hardware address on.
                // From address 0x13 on, 'Read Value Ignore Timeout' command is used so that sequence doesn't fail in case of no response
                AddDaliSequenceStepToThisSequence(address >= Hardware.MajorSequenceId ? ReadValueIgnoreTimeout(controlGearBase.ShortAddress, bank, address, @"Read Mem Bank 0") :
                    ReadValueCommand(controlGearBase.ShortAddress, bank, address, @"Read Mem Bank 0"));
                address++;
            }
        }

        /// <summary>
        /// Second stage of QueryECGDetails. For a power-status-only query, success is reported with
        /// all values zero. Otherwise the bank 0 read is framed and started.
        /// </summary>
        private void DaliSettings_DaliParamQueryComplete(byte value)
        {
            LogBook.Add(LogCategory.Info, LogType.Activity, "Query Control Gear Response Received.");
            if (value >= 0)
            {
                if (getPowerStatusOnly)
                {
                    // Power Status only command. Can proceed further
                    // No need to do checks for valid response
                    RaiseECGConnected(0, 0, 0, 0);
                }
                else
                {
                    // The list is emptied before the new sequence is framed and counted. This
                    // keeps results of an earlier run from counting toward the new
                    // daliSequenceFramedCount.
                    sequenceReceivedCollection.Clear();
                    CreateMemBank0DaliSequence(ecgDescription);
                    // The count is taken after framing and before UpdateQueueStartSequence starts
                    // the queue. Results can then only be compared against the finished total.
                    daliSequenceFramedCount = MemBankSequence.Count();
                    UpdateQueueStartSequence(controlGearBase);
                }
            }
        }

        /// <summary>
        /// Adds one read per byte of each bank 0 property that has a memory address, in ascending
        /// byte-field order. The last-location, checksum and last-bank properties are left out.
        /// Properties without an allocation or memory address are skipped by the filter.
        /// </summary>
        private void FrameSubdevices(DataModel.SubDevice memBank0Subdevice)
        {
            // Since all of currently needed details of controlgear are available in memBank0, indivisual logic are considered
            // If any new parameters(subdevice specific) need to be read after ECG Details query is executed, create proper subdevice required by them and call FrameSubdevices method for that subsevice

            foreach (DataModel.MPCProperty property in memBank0Subdevice.PropertyList
                .Where(p => p.Allocation != null && p.Allocation.MemAddress != null)
                .OrderBy(p => p.Allocation.MemAddress.ByteField))
            {
                if (string.Compare(property.PgmName, @"Bank0:LastMemoryLocation", StringComparison.OrdinalIgnoreCase) != 0
                    && string.Compare(property.PgmName, @"Bank0:Checksum", true) != 0 && string.Compare(property.PgmName, @"Bank0:LastMemoryBank", true) != 0)
                {
                    byte memBank = property.Allocation.MemAddress.Bank;
                    byte memLocation = (byte)property.Allocation.MemAddress.ByteField;
                    // A property with only bits still needs one byte read. For example, ByteCount
                    // 0 with BitCount 4 gives 1 read, and ByteCount 6 gives 6 reads at consecutive
                    // locations starting at ByteField.
                    byte byteCount = (byte)Math.Max(property.Allocation.Size.ByteCount, property.Allocation.Size.BitCount > 0 ? 1 : 0);
                    for (byte i = 0; i < byteCount; i++)
                    {
                        AddReadDaliCommandToDaliSequence(controlGearBase.ShortAddress, memBank, memLocation, GetComment(property));
                        memLocation++;
                    }
                }
            }
        }

        /// <summary>
        /// Reports a failed read with no details. The collection is cleared first, even if nobody
        /// subscribes, so the next query starts empty.
        /// </summary>
        private void RaiseECGNotConnected()
        {
            sequenceReceivedCollection.Clear();
            if(ECGInfoReadComplete != null)
            {
                LogBook.Add(LogCategory.Info, LogType.Activity, @"Dali Device. Connection Failed. " + controlGearBase);
                ECGInfoReadComplete(false, getPowerStatusOnly, null);
            }
        }

        private void RaiseMultipleECGsConnected()
        {
            sequenceReceivedCollection.Clear();
            if (MultipleECGDetected != null)
            {
                LogBook.Add(LogCategory.Info, LogType.Activity, @"Dali Device. Multiple ECG Connected. " + controlGearBase);
                MultipleECGDetected(this, null);
            }
        }

        /// <summary>
        /// Builds the details object only when a subscriber exists. The power-status path passes
        /// all zeros here.
        /// </summary>
        private void RaiseECGConnected(ulong gtin, ushort fwmajor, ushort hwmajor, ulong serial)
        {
            sequenceReceivedCollection.Clear();
            if(ECGInfoReadComplete != null)
            {
                var ecgDetails = new DataModel.ECGDetails
                {
                    InterfaceType = ProgInterfaceType.Dali,
                    GTIN = gtin,
                    FWVersion = fwmajor,
                    HWVersion = hwmajor,
                    SerialNumber = serial
                };
                ECGInfoReadComplete(true, getPowerStatusOnly, ecgDetails);
                LogBook.Add(LogCategory.Info, LogType.Activity, @"Dali Device. ECG Connected. " + ecgDetails);
            }
        }

        /// <summary>
        /// Walks every ReadValue and ReadValueIgnoreTimeout reply in order. sequenceId starts at
        /// 0x03 and is advanced per reply to pick the field it belongs to. An invalid reply is
        /// treated as several gears answering at once. A timeout below 0x13 means the gear is not
        /// connected.
        /// </summary>
        private void ParseMemBank0Message()
        {
            string gtinString = string.Empty;
            string hardwareMajorString = string.Empty;
            string serialString = string.Empty;
            string firmwareMinorString = string.Empty;
            string firmwareMajorString = string.Empty;

            int sequenceId = GTIN.SequenceId; // 0x03h;

            foreach (DaliSequence daliSeq in sequenceReceivedCollection)
            {
                if (daliSeq.ReplyType == TypeReply.Invalid || daliSeq.ReplyType == TypeReply.Timeout)
                {
                    // A whole sequence marked invalid or timed out ends parsing without raising
                    // any event.
                    return;
                }

                // Check for Readvalue command , as readvalueignoretimeout will have timeout response in sequencesteps
                foreach (DaliSequenceItem sequenceItem in daliSeq.Sequence.Where(x => x.SequenceStep.CommandType == CommandType.ReadValue || x.SequenceStep.CommandType == CommandType.ReadValueIgnoreTimeout))
                {
                    if (sequenceItem.ReplyType == TypeReply.Invalid)
                    {
                        RaiseMultipleECGsConnected();
                        return;
                    }

                    if (sequenceItem.ReplyType == TypeReply.Timeout)
                    {
                        // A timeout is tolerated only at 0x13 or later, where the ignore-timeout
                        // reads start. The continue also skips the sequenceId increment below.
                        if (sequenceId >= Hardware.MajorSequenceId)
                        {
                            // Some Devices don't have any hardware parameters on Bank 0
                            // so command is sent with ReadValueIgnoreTimeout. NO response is expected and hence no need to proceed further
                            continue;
                        }

                        RaiseECGNotConnected();
                        return;
                    }

                    if (sequenceId >= GTIN.SequenceId && sequenceId < (GTIN.SequenceId + GTIN.Length))
                    {
                        // Each reply byte is appended as two hex digits, most significant byte
                        // first. For example, GTIN replies 0x01 and 0xA2 among the six bytes
                        // contribute "01a2" in that order to the final hex string.
                        gtinString += $"{sequenceItem.ReplyValue:x2}";
                    }
                    else if(sequenceId >= Hardware.MajorSequenceId && sequenceId < (Hardware.MajorSequenceId + Hardware.MajorLength))
                    {
                        hardwareMajorString += $"{sequenceItem.ReplyValue:x2}";
                    }
                    else if (sequenceId >= Serial.SerialSequenceId && sequenceId < (Serial.SerialSequenceId + Serial.Length))
                    {
                        serialString += $"{sequenceItem.ReplyValue:x2}";
                    }
                    else if (sequenceId >= Firmware.MajorSequenceId && sequenceId < (Firmware.MajorSequenceId + Firmware.MajorLength))
                    {
                        firmwareMajorString += $"{sequenceItem.ReplyValue:x2}";
                    }
                    else if(sequenceId >= Firmware.MinorSequenceId && sequenceId < (Firmware.MinorSequenceId + Firmware.MinorLength))
                    {
                        firmwareMinorString += $"{sequenceItem.ReplyValue:x2}";
                    }
                    // Each reply covers one address. GTIN takes 0x03 to 0x08, firmware major 0x09,
                    // firmware minor 0x0A, serial 0x0B to 0x12 and hardware major 0x13.
                    sequenceId++;
                }
            }

            /********* Worst case scenario: Anything other than Min Sequence count of framed is returned.
                       returned sequence may be more than expected or less than expected either due to noise or error received from gear ******/
            // After every query, query sequence may change based on Dali Connections, device type, etc.. Hence better to do this check after every query sequence execution
            // Any Timeout in middle of query sequence is intangled with queue asynchronous communication. Hence better way is to do like this
            if(sequenceReceivedCollection.Any(daliSeq => daliSeq.ReplyType == TypeReply.Invalid || daliSeq.ReplyType == TypeReply.Timeout))
            {
                return;
            }

            // An empty field, such as a hardware byte that timed out, parses as zero. The eight
            // serial bytes give 16 hex digits, which fits a ulong exactly.
            ulong gtin = ulong.Parse(string.IsNullOrEmpty(gtinString) ? "00" : gtinString, NumberStyles.HexNumber);
            ulong serial = ulong.Parse(string.IsNullOrEmpty(serialString) ? "00" : serialString, NumberStyles.HexNumber);
            ushort hardwareMajor = ushort.Parse(string.IsNullOrEmpty(hardwareMajorString) ? "00" : hardwareMajorString, NumberStyles.HexNumber);
            ushort firmware = ushort.Parse(string.IsNullOrEmpty(firmwareMajorString) ? "00" : firmwareMajorString, NumberStyles.HexNumber);

            // A hardware major byte of 0xFF is reported as 0.
            if (hardwareMajor == 0xFF)
                hardwareMajor = 0x00;

            RaiseECGConnected(gtin, firmware, hardwareMajor, serial);
        }

        #region Hard Coded variables

        /// <summary>
        /// Layout constants for the fallback bank 0 read. Each SequenceId is a bank 0 address, and
        /// each Length is the number of consecutive bytes that field occupies.
        /// </summary>
        public static class GTIN
        {
            public const int SequenceId = 0x03;
            public const int Length = 0x06;
        }

        public static class Hardware
        {
            /// <summary>
            /// From this address on, reads use ReadValueIgnoreTimeout, and timeouts are skipped
            /// when parsing.
            /// </summary>
            public const int MajorSequenceId = 0x13;
            public const int MajorLength = 0x01;
            public const int MinorSequenceId = 0x14;
            public const int MinorLength = 0x01;
        }

        public static class Serial
        {
            /// <summary>
            /// Serial number spans 0x0B to 0x12, directly after the firmware minor byte.
            /// </summary>
            public const int SerialSequenceId = 0x0B;
            public const int Length = 0x08;
        }

        public static class Firmware
        {
            /// <summary>
            /// Firmware major and minor are single bytes at 0x09 and 0x0A, between the GTIN and the
            /// serial number.
            /// </summary>
            public const int MajorSequenceId = 0x09;
            public const int MajorLength = 0x01;
            public const int MinorSequenceId = 0x0A;
            public const int MinorLength = 0x01;
        }

        #endregion
    }
}
