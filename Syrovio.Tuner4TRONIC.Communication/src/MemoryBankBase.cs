/*
 * Builds queues of DALI command sequences that position, unlock, write, read and lock memory-bank
 * locations of a device, and converts property values between their configured formats and raw
 * bytes. The write and read helpers first call PreProcessingWriteCommandToDaliSequence or
 * SetDTRPosition, which emit bank and address steps only when the target is not simply the next
 * location after the last one tracked. They then append the access step through
 * AddDaliSequenceStepToThisSequence, which fills the current sequence and enqueues a fresh one
 * once it is full. UpdateQueueStartSequence drains the queue into a ControlGearBase, and GetValue
 * later decodes the reply bytes held in the received sequences.
 */
namespace Syrovio.Tuner4TRONIC.Communication {

  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Syrovio.Tuner4TRONIC.Common;

  using Syrovio.Tuner4TRONIC.DataModel;

  /// <summary>
  /// Instances are stateful: the current sequence, the last bank and address positioned and the
  /// last location read all carry over between calls, so steps must be added in the order they
  /// should be sent, and Reset must be called before building an unrelated batch.
  /// </summary>
  public abstract class MemoryBankBase {
    /// <summary>
    /// Sequence that new steps are appended to. Null means the next step starts a new sequence, and
    /// that new sequence gets FeatureSequenceIndex 1 because no non-empty predecessor is known.
    /// </summary>
    private DaliSequence daliSequence;

    /// <summary>
    /// When true, SetDTRPosition repositions on every access instead of relying on consecutive
    /// addresses.
    /// </summary>
    private bool isSlowProgramming;

    private string programName = string.Empty;

    /// <summary>
    /// 0xFF marks the position as unknown; SetDTRPosition treats it as "must emit bank and address
    /// steps". The same sentinel applies to lastMemBank.
    /// </summary>
    private byte lastMemAddress = 0xFF;

    /// <summary>
    /// Last location queued for reading, used by AddReadDaliCommandToDaliSequence to drop an
    /// immediate repeat; 0xFF for both means nothing read yet.
    /// </summary>
    private byte lastMemAddressRead = 0xFF;

    private byte lastMemBank = 0xFF;

    private byte lastMemBankRead = 0xFF;

    /// <summary>
    /// Sequences are enqueued as soon as they are created, so a sequence sits in this queue while
    /// it is still being filled; UpdateQueueStartSequence hands them over in FIFO order.
    /// </summary>
    private Queue<DaliSequence> memBankSequence = new Queue<DaliSequence>();

    /// <summary>
    /// Static, so one list is shared by every instance and every thread; BitHandler reads it to
    /// substitute values read from the device for non-programmable bits.
    /// </summary>
    static List<MPCPropertyReadValue> listofMPCPropertiesReadFromECG = new List<MPCPropertyReadValue>();

    protected MemoryBankBase(ECGDescription ecgDescription, bool isSlowProgramming) {

      // Fixes number formatting and parsing to en-US for the constructing thread only; callbacks
      // queued to the thread pool do not inherit this setting.
      System.Threading.Thread.CurrentThread.CurrentCulture
        = System.Threading.Thread.CurrentThread.CurrentUICulture
          = new System.Globalization.CultureInfo("en-US", false);

      this.isSlowProgramming = isSlowProgramming;
    }

    /// <summary>
    /// Setting this replaces the shared list for all instances, including any that are building a
    /// byte in BitHandler at that moment.
    /// </summary>
    internal static List<MPCPropertyReadValue> ListofMPCPropertiesReadFromECG {
      get {
        return listofMPCPropertiesReadFromECG;
      }

      set {
        listofMPCPropertiesReadFromECG = value;
      }
    }

    internal Queue<DaliSequence> MemBankSequence {
      get {
        return memBankSequence;
      }
    }

    /// <summary>
    /// Dali Sequence reply handler to Asynchronous callers.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <param name="replyType">Type of the reply.</param>
    /// <param name="replyValue">The reply value.</param>
    /// <param name="tag">The tag.</param>
    public virtual void DaliSequenceReplyHandler(byte port, TypeReply replyType, byte replyValue, object tag) {
    }

    /// <summary>
    /// Dali Sequence reply handler to Asynchronous callers.
    /// </summary>
    /// <param name="port">The port.</param>
    /// <param name="result">The result.</param>
    /// <param name="sequence">The sequence.</param>
    public virtual void DaliSequenceResultHandler(byte port, TypeSequenceResult result, DaliSequence sequence) {
    }

    /// <summary>
    /// Determines whether [is programmable] [the specified sub device].
    /// </summary>
    /// <param name="subDevice">The sub device.</param>
    /// <returns><c>true</c> if [is programmable] [the specified sub device]; otherwise, <c>false</c>.</returns>
    public bool IsProgrammable(SubDevice subDevice) {
      // Null yields false; otherwise the result is the sub-device's Programming flag.
      if (subDevice != null) {
        if (subDevice.Programming)
          return true;
        else
          return false;
      }

      return false;
    }

    /// <summary>
    /// Prepares the frame constant value.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <param name="dataIndex">Index of the data.</param>
    /// <param name="sequenceID">The sequence identifier.</param>
    public void PrepareFrameConstantValue(ref byte[] data, int dataIndex, byte sequenceID) {
      // Fills offsets 0 to 4 and 7 relative to dataIndex and leaves offsets 5 and 6 untouched, so
      // the array must hold at least dataIndex + 8 bytes and the caller owns the other fields.
      data[dataIndex] = (byte)TypeIdentifier.DALI;  // Identifier
      data[dataIndex + 1] = (byte)TypeFrameVersionNr.FrameVersionNrDraft2;  // Frame Version Nr
      data[dataIndex + 2] = (byte)TypeHwAccess.DALIAccessDirect;  // Default
      data[dataIndex + 3] = (byte)TypeService.TypeServiceSEND;  // SEND or GET
      data[dataIndex + 4] = sequenceID;  // Sequence ID
      data[dataIndex + 7] = 6; // Frame Data 2 Bytes
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset() {
      // Clearing the current sequence and setting all four positions back to 0xFF makes the next
      // access emit full bank and address steps and lets a previously read location be read again.
      MemBankSequence.Clear();
      this.daliSequence = null;
      this.lastMemBank = 0xFF;
      this.lastMemAddress = 0xFF;
      this.lastMemBankRead = 0xFF;
      this.lastMemAddressRead = 0xFF;
    }

    /// <summary>
    /// Maps a negative value to its unsigned raw form by adding a width chosen from the property
    /// name: 256, 65536 or 128. For example, -5 for "LANVIDOR:Latitude" becomes 251, and -5 for
    /// "Astro-0:Latitude" becomes 65531. Non-negative values, and names not listed, are returned
    /// unchanged.
    /// </summary>
    internal static dynamic Handle2SCompliment(MPCProperty property, dynamic returnValue) {
      if (returnValue < 0) {
        if (property.PgmName == "LANVIDOR:Latitude"
          || property.PgmName == "Astro-1:UTCTimeShift"
          || property.PgmName == "AstroA-0:UTCTimeShift"
          || property.PgmName == "DG-0:PrestartDerating"
          || property.PgmName == "Astro-2:UTCTimeShift") {
          returnValue += 256;
        } else if (property.PgmName == "LANVIDOR:Longitude"
          || property.PgmName == "Astro-0:Latitude"
          || property.PgmName == "Astro-0:Longitude"
          || property.PgmName == "Astro-1:DimStartTime"
          || property.PgmName == "Astro-1:Latitude"
          || property.PgmName == "Astro-1:Longitude"
          || property.PgmName == "AstroA-0:Latitude"
          || property.PgmName == "AstroA-0:Longitude"
          || property.PgmName == "AstroA-0:DimStartTime"
          || property.PgmName == "Astro-2:DimStartTime"
          || property.PgmName == "Astro-2:Latitude"
          || property.PgmName == "Astro-2:Longitude"
          ) {
          returnValue += 65536;
        } else if (property.PgmName == "LANVIDOR:TimeShiftToGMT"
          || property.PgmName == "Astro-0:TimeShiftToGMT"
           || property.PgmName == "AstroA-0:TimeShiftToGMT"
          ) {
          returnValue += 128;
        }
      }

      return returnValue;
    }

    /// <summary>
    /// Inverse of Handle2SCompliment for values read back. Null properties or formats, a missing
    /// Scale, and string or password types are returned as read.
    /// </summary>
    internal static dynamic Handle2SComplimentReadValue(MPCProperty mpcProperty, dynamic convertedValue) {
      if (mpcProperty == null
        || mpcProperty.Format == null
        || mpcProperty.Format.Scale == null
        || string.Compare(mpcProperty.Format.Scale.TypeField, "xsd:string", true) == 0
        || string.Compare(mpcProperty.Format.Scale.TypeField, "xsd:MSKPassword", true) == 0)
        return convertedValue;

      // The comparison limit is the property's Scale.Max converted to the property's type and byte
      // size; a raw value above it is taken to be a negative number.
      dynamic maxValue = 0;
      if (mpcProperty.Format.Scale != null)
        maxValue = Binary.ConvertValueTo(mpcProperty.Format.Scale.Max, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Scale.TypeField);

      // Worked case: if Max converts to 127 and "LANVIDOR:Latitude" reads 251, the result is 251 -
      // 256 = -5. The names and widths must stay in step with Handle2SCompliment, or written
      // values will not read back as the same number.
      if (convertedValue > maxValue) {
        if (mpcProperty.PgmName == "LANVIDOR:Latitude"
         || mpcProperty.PgmName == "Astro-1:UTCTimeShift"
         || mpcProperty.PgmName == "AstroA-0:UTCTimeShift"
         || mpcProperty.PgmName == "DG-0:PrestartDerating"
          || mpcProperty.PgmName == "Astro-2:UTCTimeShift") {
          convertedValue -= 256;
        } else if (mpcProperty.PgmName == "LANVIDOR:Longitude"
         || mpcProperty.PgmName == "Astro-0:Latitude"
         || mpcProperty.PgmName == "Astro-0:Longitude"
         || mpcProperty.PgmName == "Astro-1:DimStartTime"
         || mpcProperty.PgmName == "Astro-1:Latitude"
         || mpcProperty.PgmName == "Astro-1:Longitude"
         || mpcProperty.PgmName == "AstroA-0:Latitude"
         || mpcProperty.PgmName == "AstroA-0:Longitude"
         || mpcProperty.PgmName == "AstroA-0:DimStartTime"
          || mpcProperty.PgmName == "Astro-2:DimStartTime"
         || mpcProperty.PgmName == "Astro-2:Latitude"
         || mpcProperty.PgmName == "Astro-2:Longitude"
          ) {
          convertedValue -= 65536;
        } else if (mpcProperty.PgmName == "LANVIDOR:TimeShiftToGMT"
          || mpcProperty.PgmName == "Astro-0:TimeShiftToGMT"
           || mpcProperty.PgmName == "AstroA-0:TimeShiftToGMT"
          ) {
          convertedValue -= 128;
        }
      }

      return convertedValue;
    }

    /// <summary>
    /// Decides whether bank and address steps are needed before accessing curMemBank/curAddress.
    /// Returns true when they were emitted, which tells PreProcessingWriteCommandToDaliSequence to
    /// add the write-enable pair. A false result means the access follows the last tracked location
    /// in the same bank, and the tracked position simply advances.
    /// </summary>
    internal bool SetDTRPosition(byte curMemBank, byte curAddress, bool isSlowProgramming, byte shortAddress, byte maxMemAddress = 0xFF) {
      bool addMemorybankAddress = isSlowProgramming;

      if (this.lastMemBank == 0xFF || this.lastMemAddress == 0xFF) {
        addMemorybankAddress = true;
      }

      if (!addMemorybankAddress && curMemBank != this.lastMemBank) {
        addMemorybankAddress = true;
      }

      // The check uses int arithmetic, so curAddress 0 gives -1, which never matches and always
      // forces repositioning. Example: last 4, current 5 means no steps are emitted. Last 4,
      // current 7 queues a query of the device's address register expecting 5, unless 4 equals
      // maxMemAddress, and then sets address 7.
      if (!addMemorybankAddress && this.lastMemAddress != curAddress - 1) {
        addMemorybankAddress = true;

        if ((this.lastMemAddress != maxMemAddress))
          ReadDTRCommand(shortAddress, curMemBank, this.lastMemAddress, "Read DTR Position");
      }

      // The bank step is added only when the bank differs, and only the address step is always
      // added. AddDaliSequenceStepToThisSequence updates lastMemBank and lastMemAddress from these
      // steps' high bytes.
      if (addMemorybankAddress) {
        if (curMemBank != this.lastMemBank) {
          AddDaliSequenceStepToThisSequence(this.MemoryBankCommand(curMemBank));
        }

        AddDaliSequenceStepToThisSequence(this.AddressCommand(curAddress));
      } else {
        // Sequential case: no command is sent, but the tracked position must still advance so the
        // following access is judged against this one.
        this.lastMemBank = curMemBank;
        this.lastMemAddress = curAddress;
      }
      return addMemorybankAddress;
    }

    /// <summary>
    /// Sets the address unconditionally, without the bank check or position comparison done by
    /// SetDTRPosition; the tracked address is still updated through
    /// AddDaliSequenceStepToThisSequence.
    /// </summary>
    internal void SetDTR0Position(byte curAddress) {
      AddDaliSequenceStepToThisSequence(this.AddressCommand(curAddress));
    }

    /// <summary>
    /// Reads the whole byte at the property's bank and ByteField, then keeps BitCount bits starting
    /// at BitField. Returns null when no received sequence holds that location.
    /// </summary>
    protected static object ExtractBitValue(MPCProperty mpcProperty, List<DaliSequence> receivedSequenceCollection) {
      var value = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank
               , (byte)mpcProperty.Allocation.MemAddress.ByteField, receivedSequenceCollection);
      if (value.HasValue) {
        int bitField = mpcProperty.Allocation.MemAddress.BitField;
        int bitCount = mpcProperty.Allocation.Size.BitCount;
        int returnValue = Binary.ConvertBitsToByte(value.Value, bitField, bitCount);

        if (mpcProperty.Format.Scale != null) {
          returnValue = Handle2SComplimentReadValue(mpcProperty, returnValue);
        }

        return returnValue;
      }

      return null;
    }

    /// <summary>
    /// The first sequence in list order that contains the location supplies the value, so if a
    /// location was read twice, the earlier reply wins. Returns null when none matches.
    /// </summary>
    protected static byte? ExtractReplyValue(byte memBank, byte memAddress, List<DaliSequence> receivedSequenceCollection) {
      foreach (var daliSequence in receivedSequenceCollection) {
        if (daliSequence.ContainsValue(memBank, memAddress)) {
          return daliSequence.GetReplyValue(memBank, memAddress);
        }
      }

      return null;
    }

    /// <summary>
    /// Appends a raw two-byte command, starting and enqueuing a new sequence when there is none or
    /// the current one has reached MaxDaliCommands. The new sequence continues FeatureSequenceIndex
    /// from a non-empty predecessor. Replies go to DaliSequenceReplyHandler directly, while results
    /// go through the thread-pool wrapper.
    /// </summary>
    protected virtual void AddCommandToThisSequence(byte highByte, byte lowByte, string comment) {
      if (this.daliSequence == null || this.daliSequence.Count == this.daliSequence.MaxDaliCommands) {
        int newSequenceIndex = 1;
        if (this.daliSequence != null && this.daliSequence.Count > 0) {
          newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
        }

        this.daliSequence = new DaliSequence(this.programName);
        this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandlerAsync);
        this.daliSequence.FeatureSequenceIndex = newSequenceIndex;
        MemBankSequence.Enqueue(this.daliSequence);
      }

      this.daliSequence.AddTwoByteCommand(highByte, lowByte, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), comment, 1);
    }

    /// <summary>
    /// Builds a stand-alone sequence for one DALI query. The index is taken from the sequence being
    /// replaced before it is overwritten, and any half-filled current sequence is left in the queue
    /// as it is.
    /// </summary>
    protected virtual void AddDaliCommandRead(DaliDescriptionItem daliItem, byte shortAddress, byte expectedValue = 0) {
      int newSequenceIndex = 1;
      if (this.daliSequence != null && this.daliSequence.Count > 0) {
        newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
      }

      this.daliSequence = new DaliSequence(daliItem.IdText, true);
      this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandler);
      this.daliSequence.FeatureSequenceIndex = newSequenceIndex;

      if (daliItem.GearDeviceType != GearDeviceType.All) {
        daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDeviceType, (byte)daliItem.GearDeviceType,
          new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), daliItem.IdText, 1);
      }

      // The query step carries expectedValue, so its reply can be checked against that value; an
      // optional device-type command is placed before it when the item is not for all gear types.
      DaliSequenceItem daliSequenceItem = new DaliSequenceItem(
        new DaliSequenceStep(shortAddress, (byte)daliItem.Id, daliItem.IdText, 1)
        {
          DaliCommand = daliItem.IdText,
          CommandType = CommandType.DaliReadValue,
          ExpectedValue = expectedValue
        }
      , new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler));

      this.daliSequence.Add(daliSequenceItem);

      // Clearing the current sequence afterwards keeps later memory-bank steps out of this
      // single-query sequence; the next one restarts at index 1.
      this.MemBankSequence.Enqueue(this.daliSequence);
      this.daliSequence = null;
    }

    /// <summary>
    /// Same isolation as the item-based read, but it sends daliCommand addressed to shortaddress
    /// and uses the synchronous handlers for both reply and result.
    /// </summary>
    protected virtual void AddDaliCommandRead(byte daliCommand, string comment, byte shortaddress) {
      int newSequenceIndex = 1;
      if (this.daliSequence != null && this.daliSequence.Count > 0) {
        newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
      }

      this.daliSequence = new DaliSequence(this.programName);
      this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandler);
      this.daliSequence.FeatureSequenceIndex = newSequenceIndex;
      this.daliSequence.AddTwoByteCommand(shortaddress, daliCommand, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), comment, 1);
      this.MemBankSequence.Enqueue(this.daliSequence);
      this.daliSequence = null;
    }

    /// <summary>
    /// Builds one sequence that loads value into the data register, as a dummy or a real write,
    /// adds the device-type selector if needed, and then sends the item's command twice with
    /// function numbers 2 and 0. The order matters: the value must be loaded before the command
    /// that uses it.
    /// </summary>
    protected virtual void AddDaliCommandWrite(DaliDescriptionItem daliItem, byte value, bool dummyValue, byte shortAddress) {
      int newSequenceIndex = 1;
      if (this.daliSequence != null && this.daliSequence.Count > 0) {
        newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
      }

      this.daliSequence = new DaliSequence(daliItem.IdText, true);
      this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandlerAsync);
      this.daliSequence.FeatureSequenceIndex = newSequenceIndex;

      if (dummyValue) {
        this.daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDPDTR, value, CommandType.DaliWriteValueDummy, daliItem.IdText,
          new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 1);
      } else {
        this.daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDPDTR, value, CommandType.DaliWriteValue, daliItem.IdText,
          new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 1);
      }

      if (daliItem.GearDeviceType != GearDeviceType.All) {
        daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDeviceType, (byte)daliItem.GearDeviceType,
          new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 1);
      }

      // The two sends differ only in function number (2, then 0), matching the paired EnableWrite
      // steps used for memory writes.
      daliSequence.AddTwoByteCommand(shortAddress, (byte)daliItem.Id, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 2);

      daliSequence.AddTwoByteCommand(shortAddress, (byte)daliItem.Id, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 0);

      this.MemBankSequence.Enqueue(this.daliSequence);
      this.daliSequence = null;
    }

    /// <summary>
    /// Unlike the other write overloads, this one sends no value and leaves the new sequence as the
    /// current one, so later steps are appended to it until it reaches MaxDaliCommands.
    /// </summary>
    protected void AddDaliCommandWrite(DaliDescriptionItem daliItem, byte shortAddress) {
      int newSequenceIndex = 1;
      if (this.daliSequence != null && this.daliSequence.Count > 0) {
        newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
      }

      this.daliSequence = new DaliSequence(daliItem.IdText, true);
      this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandlerAsync);
      this.daliSequence.FeatureSequenceIndex = newSequenceIndex;

      if (daliItem.GearDeviceType != GearDeviceType.All) {
        daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDeviceType, (byte)daliItem.GearDeviceType,
          new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 1);
      }

      daliSequence.AddTwoByteCommand(shortAddress, (byte)daliItem.Id, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 2);

      daliSequence.AddTwoByteCommand(shortAddress, (byte)daliItem.Id, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync), daliItem.IdText, 0);

      this.MemBankSequence.Enqueue(this.daliSequence);
    }

    /// <summary>
    /// Loads value, then sends daliCommand twice with the same function number 1. The result goes
    /// to the synchronous handler, and the sequence is closed afterwards.
    /// </summary>
    protected virtual void AddDaliCommandWrite(byte daliCommand, byte value, string comment, byte shortAddress) {
      int newSequenceIndex = 1;
      if (this.daliSequence != null && this.daliSequence.Count > 0) {
        newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
      }

      this.daliSequence = new DaliSequence(this.programName);
      this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandler);
      this.daliSequence.FeatureSequenceIndex = newSequenceIndex;
      this.daliSequence.AddTwoByteCommand((byte)TwoByteCmds.TwoByteDPDTR, value, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), comment, 1);
      this.daliSequence.AddTwoByteCommand(shortAddress, daliCommand, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), comment, 1);
      this.daliSequence.AddTwoByteCommand(shortAddress, daliCommand, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandler), comment, 1);

      this.MemBankSequence.Enqueue(this.daliSequence);
      this.daliSequence = null;
    }

    /// <summary>
    /// Central append point. The step's high byte updates the tracked position: a DTR step records
    /// the bank, and DPDTR or DTR2 steps record the address. Other steps, such as reads and writes,
    /// leave the tracking unchanged.
    /// </summary>
    protected virtual void AddDaliSequenceStepToThisSequence(DaliSequenceStep daliSequenceStep, bool addToNewSequence) {
      if (daliSequenceStep.HighByte == (byte)TwoByteCmds.TwoByteDTR) {
        this.lastMemBank = daliSequenceStep.LowByte;
      } else if (daliSequenceStep.HighByte == (byte)TwoByteCmds.TwoByteDPDTR) {
        this.lastMemAddress = daliSequenceStep.LowByte;
      } else if (daliSequenceStep.HighByte == (byte)TwoByteCmds.TwoByteDTR2) {
        this.lastMemAddress = daliSequenceStep.LowByte;
      }

      // A new sequence starts when there is none, when the current one is full, or when the caller
      // forces it. Forcing on an empty current sequence restarts the index at 1. For example, with
      // Count 15 and index 3, a forced step goes to a new sequence with index 4.
      if ((this.daliSequence == null || this.daliSequence.Count == this.daliSequence.MaxDaliCommands) | addToNewSequence) {
        int newSequenceIndex = 1;
        if (this.daliSequence != null && this.daliSequence.Count > 0) {
          newSequenceIndex = this.daliSequence.FeatureSequenceIndex + 1;
        }

        this.daliSequence = new DaliSequence(this.programName);
        this.daliSequence.DlgResult = new DaliSequenceResultEventHandler(this.DaliSequenceResultHandlerAsync);
        this.daliSequence.FeatureSequenceIndex = newSequenceIndex;
        MemBankSequence.Enqueue(this.daliSequence);
      }

      this.daliSequence.Add(new DaliSequenceItem(daliSequenceStep, new DaliSequenceReplyEventHandler(this.DaliSequenceReplyHandlerAsync)));
    }

    /// <summary>
    /// Non-forcing form; a new sequence is started only when none exists or the current one is
    /// full.
    /// </summary>
    protected virtual void AddDaliSequenceStepToThisSequence(DaliSequenceStep daliSequenceStep) {
      this.AddDaliSequenceStepToThisSequence(daliSequenceStep, false);
    }

    /// <summary>
    /// Forwards both arguments unchanged; AddDaliCommandsToDaliSequence uses it to force a new
    /// sequence for a batch.
    /// </summary>
    protected virtual void AddDaliCommandSequenceStepToThisSequence(DaliSequenceStep daliSequenceStep, bool addToNewSequence) {
      this.AddDaliSequenceStepToThisSequence(daliSequenceStep, addToNewSequence);
    }

    /// <summary>
    /// Queues a DTR1 query expecting curMemBank, then forces repositioning with the write-enable
    /// pair, and only then queues the lock step, so the lock goes to a freshly selected location.
    /// </summary>
    protected void AddLockDaliCommandToDaliSequence(byte curMemBank, byte curAddress, byte shortAddress) {
      ReadDTR1Command(shortAddress, curMemBank, curAddress, "READ DTR1 POSITION");

      PreProcessingWriteCommandToDaliSequence(true, curMemBank, curAddress, shortAddress);

      AddDaliSequenceStepToThisSequence(LockMemBank(curMemBank, curAddress));
    }

    /// <summary>
    /// Adds the read dali command to dali sequence.
    /// </summary>
    /// <param name="curMemBank">The cur mem bank.</param>
    /// <param name="curAddress">The cur address.</param>
    /// <param name="comment">The comment.</param>
    /// <param name="shortAddress">The short address.</param>
    /// <param name="ignoreVerification">Whether the verification is ignored.</param>
    protected void AddReadDaliCommandToDaliSequence(byte shortAddress, byte curMemBank, byte curAddress, string comment, bool ignoreVerification = false) {

      // Selecting only unique memory locations for reading
      if (lastMemBankRead == curMemBank && lastMemAddressRead == curAddress)
        return;

      // Reads are positioned with the instance's slow-programming flag. Only the immediately
      // preceding read location is remembered, so reading A, B, A queues A twice.
      SetDTRPosition(curMemBank, curAddress, this.isSlowProgramming, shortAddress);

      AddDaliSequenceStepToThisSequence(this.ReadValueCommand(shortAddress, curMemBank, curAddress, comment, ignoreVerification));

      lastMemBankRead = curMemBank;
      lastMemAddressRead = curAddress;
    }

    /// <summary>
    /// A DPDTR step; when appended, it sets lastMemAddress to address.
    /// </summary>
    protected DaliSequenceStep AddressCommand(byte address) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDPDTR, address, "Set DTR 0 Position", 1);
    }

    /// <summary>
    /// Positions the location and enables writes before the unlock step; with isSlowProgramming
    /// false and the location already current, both steps are skipped.
    /// </summary>
    protected void AddUnlockDaliCommandToDaliSequence(bool isSlowProgramming, byte curMemBank, byte curAddress, byte shortAddress) {
      PreProcessingWriteCommandToDaliSequence(isSlowProgramming, curMemBank, curAddress, shortAddress);

      AddDaliSequenceStepToThisSequence(UnlockMemBank(curMemBank, curAddress));
    }

    /// <summary>
    /// Same preparation as unlock; comment is accepted but not used in the steps.
    /// </summary>
    protected void AddLockDaliCommandToDaliSequence(bool isSlowProgramming, byte curMemBank, byte curAddress, string comment, byte shortAddress) {
      PreProcessingWriteCommandToDaliSequence(isSlowProgramming, curMemBank, curAddress, shortAddress);

      AddDaliSequenceStepToThisSequence(LockMemBank(curMemBank, curAddress));
    }

    /// <summary>
    /// The ordering is positioning, then the write-enable pair when repositioned, then the value.
    /// maxAddress stops the address-register query when the previous address was the bank's last
    /// one.
    /// </summary>
    protected void AddWriteDaliCommandToDaliSequence(byte curMemBank, byte curAddress, byte value, string comment, byte shortAddress, bool ignoreVerification = false, byte maxAddress = 0xFF) {
      PreProcessingWriteCommandToDaliSequence(this.isSlowProgramming, curMemBank, curAddress, shortAddress, maxAddress);

      AddDaliSequenceStepToThisSequence(this.WriteValueCommand(curMemBank, curAddress, value, comment, ignoreVerification));
    }

    /// <summary>
    /// Lets the caller force repositioning with enableDTRPosition instead of using the instance's
    /// slow-programming flag.
    /// </summary>
    protected void AddWriteDaliCommandToDaliSequence(byte curMemBank, byte curAddress, byte value, bool enableDTRPosition, string comment, byte shortAddress, bool ignoreVerification = false, byte maxAddress = 0xFF) {
      PreProcessingWriteCommandToDaliSequence(enableDTRPosition, curMemBank, curAddress, shortAddress, maxAddress);

      AddDaliSequenceStepToThisSequence(this.WriteValueCommand(curMemBank, curAddress, value, comment, ignoreVerification));
    }

    /// <summary>
    /// Returns the first display name, or an empty string when there is no display or name list.
    /// </summary>
    protected string GetComment(MPCProperty property) {
      string comment = string.Empty;
      if (property.Display != null && property.Display.Name != null && property.Display.Name.Count > 0)
        comment = property.Display.Name[0].Value;
      return comment;
    }

    /// <summary>
    /// Combines the bit properties of a group into a single byte.
    /// </summary>
    protected void BitHandler(IEnumerable<MPCProperty> propertyGroup, ref byte bytesize, ref byte[] values) {
      // The byte starts at zero, so bits that no property in the group covers are sent as 0. Where
      // properties overlap, later ones overwrite earlier bits.
      byte valueByte = 0;
      foreach (var p in propertyGroup) {
        MPCProperty p2 = null;
        // Non-programmable bits take the value last read from the device when the shared list has
        // it. This writes that value into the property's own SetValue, so the change persists on
        // the property object.
        if (!p.IsProgrammable && ListofMPCPropertiesReadFromECG != null && ListofMPCPropertiesReadFromECG.Count > 0) {
          p2 = GetMPCPropertyUpdatedWithReadValue(p, listofMPCPropertiesReadFromECG);
        }
        if (p2 == null) {
          p2 = p;
        }

        if (p2.Allocation.Size.BitCount > 0) {
          byte valueBits = 0;
          if (p2.Format.Scale != null) {
            dynamic value2 = Binary.ConvertValueTo(p2.Format.Scale.SetValue, p2.Allocation.Size.ByteCount, p2.Format.Scale.TypeField);

            valueBits = (byte)Handle2SCompliment(p2, value2);
          } else if (p2.Format.HexBytes != null) {
            dynamic valBytes = Binary.ConvertValueTo(p2.Format.HexBytes.SetValue, p2.Allocation.Size.ByteCount, p2.Format.HexBytes.TypeField);
            valueBits = (byte)Handle2SCompliment(p2, valBytes);
          } else if (p2.Format.ExpValues != null) {
            valueBits = Convert.ToByte(p2.Format.ExpValues.SetValue);
          } else if (p2.Format.EnumValues != null) {
            valueBits = Convert.ToByte(p2.Format.EnumValues.SetValue);
          } else if (p2.Format.Enum != null) {
            valueBits = Convert.ToByte(p2.Format.Enum.SetValue);
          }

          // Copies bit i of the value to bit BitField + i. Example: BitField 2, BitCount 3, value
          // 5 (binary 101) sets bits 2 and 4 and clears bit 3, giving 0x14. Value bits above
          // BitCount are ignored.
          for (byte i = 0; i < p2.Allocation.Size.BitCount; i++) {
            byte calcBit = (byte)(p2.Allocation.MemAddress.BitField + i);

            if (Binary.CheckBit(valueBits, i)) {
              Binary.SetBit(ref valueByte, calcBit);
            } else {
              Binary.ClearBit(ref valueByte, calcBit);
            }
          }
        }
      }

      // The output is always a single byte, whatever sizes the caller passed in.
      bytesize = 1;
      values = new byte[bytesize];
      values[0] = valueByte;
    }

    /// <summary>
    /// Builds the bytes of a single property.
    /// </summary>
    protected void ByteHandler(ref byte bytesize, ref byte[] values, MPCProperty property) {
      // The size is at least 1 for a bit property; for example, ByteCount 0 with BitCount 3 gives
      // 1. With no Allocation, bytesize is left as passed.
      if (property.Allocation != null) {
        bytesize = (byte)Math.Max(property.Allocation.Size.ByteCount, property.Allocation.Size.BitCount > 0 ? 1 : 0);
      }

      // Both Scale and HexBytes go to the private byte[] overload of FormatScaleHandler. The
      // format is chosen in the order Scale, HexBytes, Enum, ExpValues, EnumValues, and values is
      // left untouched if none is set.
      if (property.Format.Scale != null) {
        values = FormatScaleHandler(values, property);
      } else if (property.Format.HexBytes != null) {
        values = FormatScaleHandler(values, property);
      } else if (property.Format.Enum != null) {
        values = FormatEnumHandler(values, property);
      } else if (property.Format.ExpValues != null) {
        values = FormatEXPHandler(values, property);
      } else if (property.Format.EnumValues != null) {
        values = FormatEnumValuesHandler(values, property);
      }
    }

    /// <summary>
    /// Function numbers 2 and 0 are used as a pair by PreProcessingWriteCommandToDaliSequence; the
    /// bank and address are attached for the reply handlers.
    /// </summary>
    protected DaliSequenceStep EnableWrite(byte shortAddress, byte curMemBank, byte curAddress, int functionNR) {
      return new DaliSequenceStep(shortAddress, (byte)0x81, "Enable Write", functionNR) { MemBank = curMemBank, MemAddress = curAddress };
    }

    /// <summary>
    /// Collects valueSizeInBytes replies from consecutive addresses starting at ByteField. A
    /// location without a reply stays 0 rather than failing the whole value.
    /// </summary>
    protected object ExtractMultipleByteValue(MPCProperty mpcProperty, byte valueSizeInBytes, List<DaliSequence> receivedSequenceCollection) {
      byte[] valueArray = new byte[valueSizeInBytes];

      byte memAddress = (byte)mpcProperty.Allocation.MemAddress.ByteField;

      // memAddress is a byte, so a multi-byte value starting near 255 wraps to address 0 of the
      // same bank.
      for (int index = 0; index < valueSizeInBytes; index++) {
        var value = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank, memAddress, receivedSequenceCollection);

        if (value.HasValue) {
          valueArray[index] = value.Value;
        }

        memAddress++;
      }

      // Replies are gathered low address first; network byte order reverses them before
      // conversion.
      if (mpcProperty.Allocation.NetworkByteOrder) {
        Array.Reverse(valueArray);
      }

      // The HexBytes type is used when present; otherwise Scale must be set, or accessing its
      // TypeField throws.
      if (mpcProperty.Format.HexBytes != null)
        return Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.HexBytes.TypeField);
      else
        return Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Scale.TypeField);
    }

    /// <summary>
    /// Formats the scale handler.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="property">The property.</param>
    /// <returns>returns the bytes required.</returns>
    protected byte[] FormatScaleHandler(dynamic value, MPCProperty property) {
      // value is stringified, then parsed to the property's type with at least one byte. When both
      // are set, HexBytes overrides Scale because it is converted second.
      dynamic convertedValue = null;
      if (property.Format.Scale != null) {
        convertedValue = Binary.ConvertValueTo(value.ToString(), Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.Scale.TypeField);
      }

      if (property.Format.HexBytes != null) {
        convertedValue = Binary.ConvertValueTo(value.ToString(), Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.HexBytes.TypeField);
      }

      byte[] bytes = Binary.GetBytes(convertedValue);

      // In network byte order, only the first ByteCount bytes of the converted value are kept and
      // then reversed, for example [b0, b1] becomes [b1, b0]. Otherwise, the converted bytes are
      // returned as they are.
      var values = new byte[property.Allocation.Size.ByteCount];
      if (property.Allocation.NetworkByteOrder) {
        for (int index = 0; index < values.Length; index++) {
          values[index] = bytes[index];
        }

        Array.Reverse(values);
      } else {
        values = bytes;
      }

      return values;
    }

    /// <summary>
    /// Formats the scale handler.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="property">The property.</param>
    /// <returns>returns the bytes required.</returns>
    protected byte[] FormatScaleHandler(string value, MPCProperty property) {
      // Calls with a string argument resolve here rather than to the dynamic overload. The hex
      // text is converted to at least one byte.
      return Binary.ConvertHexStringToBytes(value.ToString(), Math.Max(property.Allocation.Size.ByteCount, (byte)1));
    }

    /// <summary>
    /// Decodes a property from received replies: the bit path when BitCount &gt; 0, and then the
    /// one-byte or multi-byte path by ByteCount. With ByteCount 1, the one-byte result replaces any
    /// bit result.
    /// </summary>
    protected object GetValue(MPCProperty mpcProperty, List<DaliSequence> receivedSequenceCollection) {
      byte valueSizeInBytes = mpcProperty.Allocation.Size.ByteCount;
      dynamic convertedValue = 0;

      if (mpcProperty.Allocation.Size.BitCount > 0) {
        convertedValue = ExtractBitValue(mpcProperty, receivedSequenceCollection);
      }

      // Only this path returns null for a missing reply; the single byte is reinterpreted through
      // the first format present.
      if (valueSizeInBytes == 1) {
        convertedValue = ExtractReplyValue(mpcProperty.Allocation.MemAddress.Bank
                , (byte)mpcProperty.Allocation.MemAddress.ByteField, receivedSequenceCollection);
        if (convertedValue == null) {
          return null;
        }
        if (mpcProperty.Format.Scale != null) {
          byte[] valueArray = new byte[1];
          valueArray[0] = convertedValue;

          convertedValue = Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Scale.TypeField);
        } else if (mpcProperty.Format.HexBytes != null) {
          byte[] valueArray = new byte[1];
          valueArray[0] = convertedValue;

          convertedValue = Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.HexBytes.TypeField);
        } else if (mpcProperty.Format.ExpValues != null) {
          byte[] valueArray = new byte[1];
          valueArray[0] = convertedValue;

          convertedValue = Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.ExpValues.Type);
        } else if (mpcProperty.Format.EnumValues != null) {
          byte[] valueArray = new byte[1];
          valueArray[0] = convertedValue;

          convertedValue = Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.EnumValues.Type);
        } else if (mpcProperty.Format.Enum != null) {
          byte[] valueArray = new byte[1];
          valueArray[0] = convertedValue;

          convertedValue = Binary.ConvertBytesToValue(valueArray, mpcProperty.Allocation.Size.ByteCount, mpcProperty.Format.Enum.TypeField);
        }
      } else if (valueSizeInBytes > 1) {
        convertedValue = ExtractMultipleByteValue(mpcProperty, valueSizeInBytes, receivedSequenceCollection);
      }

      // Applied to every non-null result path, so signed properties above Scale.Max come back
      // negative.
      convertedValue = Handle2SComplimentReadValue(mpcProperty, convertedValue);

      return convertedValue;
    }

    /// <summary>
    /// Writes the constant 0xFF through DTR1 as a write step, with verification off, tagged with
    /// the location for reply handling.
    /// </summary>
    protected DaliSequenceStep LockMemBank(byte curMemBank, byte curAddress) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDTR1, 0xFF, "Lock Mem Bank", 1)
      {
        MemBank = curMemBank,
        MemAddress = curAddress,
        CommandType = CommandType.WriteValue,
        IgnoreVerification = true
      };
    }

    /// <summary>
    /// When appended, this DTR step sets lastMemBank, which SetDTRPosition then uses to skip repeat
    /// bank selection.
    /// </summary>
    protected DaliSequenceStep MemoryBankCommand(byte memBank) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDTR, memBank, "Set DTR 1 Postion", 1);
    }

    /// <summary>
    /// When appended, the DTR2 high byte makes it update lastMemAddress, just like an address step.
    /// </summary>
    protected DaliSequenceStep SetDTR2Command(byte location) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDTR2, location, "Set DTR 2 Postion", 1);
    }

    /// <summary>
    /// The step carries MemBank and MemAddress, the same pair that ExtractReplyValue later looks up
    /// in received sequences.
    /// </summary>
    protected DaliSequenceStep ReadValueCommand(byte shortAddress, byte curMemBank, byte curAddress, string comment, bool ignoreVerification = false) {
      return new DaliSequenceStep(shortAddress, (byte)TwoByteCmds.TwoByteDTR2, comment, 1)
      {
        MemBank = curMemBank,
        MemAddress = curAddress,
        CommandType = CommandType.ReadValue,
        IgnoreVerification = ignoreVerification
      };
    }

    /// <summary>
    /// Queues a query of the address register that expects curAddress + 1 as a byte, so 255 expects
    /// 0. If the command is not found in the container, nothing is queued.
    /// </summary>
    protected void ReadDTRCommand(byte shortAddress, byte curMemBank, byte curAddress, string comment, bool ignoreVerification = false) {
      DaliDescriptionItem daliItem = DaliCommandsContainer.GetItem("QUERYCONTENTDTR", TypeCmdGroup.Query);
      if (daliItem != null) {
        DaliSequenceStep daliSequenceStep = new DaliSequenceStep(shortAddress, (byte)daliItem.Id, daliItem.IdText, 1)
        {
          DaliCommand = daliItem.IdText,
          CommandType = CommandType.DaliReadValue,
          ExpectedValue = (byte)(curAddress + 1),
          IgnoreVerification = ignoreVerification,
          Comment = comment
        };

        AddDaliSequenceStepToThisSequence(daliSequenceStep);
      }
    }

    /// <summary>
    /// The query expects the register to still hold curMemBank; nothing is queued when the command
    /// is not defined.
    /// </summary>
    protected void ReadDTR1Command(byte shortAddress, byte curMemBank, byte curAddress, string comment, bool ignoreVerification = false) {
      DaliDescriptionItem daliItem = DaliCommandsContainer.GetItem("QUERYCONTENTDTR1", TypeCmdGroup.Query);
      if (daliItem != null) {
        DaliSequenceStep daliSequenceStep = new DaliSequenceStep(shortAddress, (byte)daliItem.Id, daliItem.IdText, 1)
        {
          DaliCommand = daliItem.IdText,
          CommandType = CommandType.DaliReadValue,
          ExpectedValue = curMemBank,
          IgnoreVerification = ignoreVerification,
          Comment = comment
        };

        AddDaliSequenceStepToThisSequence(daliSequenceStep);
      }
    }

    /// <summary>
    /// Same read step as ReadValueCommand, but with the ReadValueIgnoreTimeout command type and
    /// verification left at its default.
    /// </summary>
    protected DaliSequenceStep ReadValueIgnoreTimeout(byte shortAddress, byte curMemBank, byte curAddress, string comment) {
      return new DaliSequenceStep(shortAddress, (byte)TwoByteCmds.TwoByteDTR2, comment, 1)
      {
        MemBank = curMemBank,
        MemAddress = curAddress,
        CommandType = CommandType.ReadValueIgnoreTimeout
      };
    }

    /// <summary>
    /// Writes the constant 0x55 through DTR1 with verification off, the counterpart of LockMemBank.
    /// </summary>
    protected DaliSequenceStep UnlockMemBank(byte curMemBank, byte curAddress) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDTR1, 0x55, "Unlock Mem Bank", 1)
      {
        MemBank = curMemBank,
        MemAddress = curAddress,
        CommandType = CommandType.WriteValue,
        IgnoreVerification = true
      };
    }

    /// <summary>
    /// First throws InvalidOperationException when no allocated property name contains "LockByte".
    /// The unlock step is queued only if that property is programmable, but the property is
    /// returned either way.
    /// </summary>
    protected MPCProperty UnlockMemoryBank(SubDevice subdevice, byte shortAddress) {
      var property = subdevice.PropertyList.First(p => p.Allocation != null && p.PgmName.Contains("LockByte"));
      if (property != null && property.IsProgrammable) {
        AddUnlockDaliCommandToDaliSequence(this.isSlowProgramming, property.Allocation.MemAddress.Bank, (byte)property.Allocation.MemAddress.ByteField, shortAddress);
      }
      return property;
    }

    /// <summary>
    /// Locking does not check IsProgrammable; it is queued whenever the LockByte property exists.
    /// </summary>
    protected MPCProperty LockMemoryBank(SubDevice subdevice, byte shortAddress) {
      var property = subdevice.PropertyList.First(p => p.Allocation != null && p.PgmName.Contains("LockByte"));
      if (property != null) {
        AddLockDaliCommandToDaliSequence(this.isSlowProgramming, property.Allocation.MemAddress.Bank, (byte)property.Allocation.MemAddress.ByteField, GetComment(property), shortAddress);
      }
      return property;
    }

    /// <summary>
    /// Moves every queued sequence to the gear in creation order, then starts it, even when the
    /// queue was empty. The current-sequence field is not cleared here, so a later step may append
    /// to a sequence that was already handed over unless Reset is called.
    /// </summary>
    protected void UpdateQueueStartSequence(ControlGearBase controlGearBase) {
      if (MemBankSequence != null) {
        while (MemBankSequence.Count > 0) {
          DaliSequence daliSequence = MemBankSequence.Dequeue();
          controlGearBase.AddSequence(daliSequence);
        }

        controlGearBase.StartSequence();
      }
    }

    /// <summary>
    /// Verification defaults to off here, unlike ReadValueCommand, whose default is on.
    /// </summary>
    protected DaliSequenceStep WriteValueCommand(byte curMemBank, byte curAddress, byte value, string comment, bool ignoreVerification = true) {
      return new DaliSequenceStep((byte)TwoByteCmds.TwoByteDTR1, value, comment, 1)
      {
        MemBank = curMemBank,
        MemAddress = curAddress,
        CommandType = CommandType.WriteValue,
        IgnoreVerification = ignoreVerification
      };
    }

    /// <summary>
    /// Raw command step with an expected reply and AND/OR masks, marked as CommandType.Other.
    /// </summary>
    protected DaliSequenceStep WriteValueCommand(byte highByte, byte lowByte, string comment, byte expectedValue, byte andValue, byte orValue, bool ignoreVerification = true) {
      return new DaliSequenceStep(highByte, lowByte, comment, expectedValue, andValue, orValue, 1)
      {
        CommandType = CommandType.Other,
        IgnoreVerification = ignoreVerification
      };
    }

    /// <summary>
    /// A command entry is sent MaxCommandsToBeSent times; an entry with only a delay blocks the
    /// calling thread instead, and an entry with neither does nothing.
    /// </summary>
    protected void AddDaliCommandsToDaliSequence(DaliCommandItem daliCommandItem) {
      if (daliCommandItem.DaliCommand != null) {
        byte[] daliCommand = Binary.ConvertHexStringToBytes(daliCommandItem.DaliCommand, 1);
        byte higByte = daliCommand[0], lowByte = daliCommand[1];

        byte[] bitAndByte = Binary.ConvertHexStringToBytes(daliCommandItem.Bit_And, 1);
        byte[] bitOrByte = Binary.ConvertHexStringToBytes(daliCommandItem.Bit_Or, 1);

        byte bitand = 0, bitor = 0, expectedResult = 0;
        // "None" means no expected reply and is stored as 0; any other text is read as hex.
        if (daliCommandItem.ExpectedResult == "None") {
          expectedResult = 0;
        } else {
          // expecting 2 digits hexa decimal..
          expectedResult = Binary.ConvertHexStringToBytes(daliCommandItem.ExpectedResult, 2)[0];
        }

        if (!string.IsNullOrEmpty(daliCommandItem.Bit_And)) {
          bitand = bitAndByte[0];
        }

        if (!string.IsNullOrEmpty(daliCommandItem.Bit_Or)) {
          bitor = bitOrByte[0];
        }

        // This is decided once for the whole batch so that repetitions are not split across
        // sequences. When it is true, only the first repetition is passed the force flag, so the
        // batch starts one new sequence.
        bool addToNewSequence = (daliSequence != null) && ((daliSequence.Count + daliCommandItem.MaxCommandsToBeSent) > daliSequence.MaxDaliCommands);

        for (int counter = 0; counter < daliCommandItem.MaxCommandsToBeSent; counter++) {
          AddDaliCommandSequenceStepToThisSequence(this.WriteValueCommand(higByte, lowByte, "DaliCommands", expectedResult, bitand, bitor), addToNewSequence && counter == 0);
        }
      } else if (daliCommandItem.Delay != null) {
        // A failed parse leaves delay at 0, so Sleep(0) is called. Parsing uses the current
        // thread's culture, and "1.5" gives 1500 ms.
        double delay;
        double.TryParse(daliCommandItem.Delay, out delay);

        System.Threading.Thread.Sleep((int)TimeSpan.FromSeconds(delay).TotalMilliseconds);
      }
    }

    /// <summary>
    /// The incoming array is ignored, and a new one-byte array is returned; SetValue must convert
    /// to a byte, or Convert.ToByte throws.
    /// </summary>
    private static byte[] FormatEnumHandler(byte[] values, MPCProperty property) {
      values = new byte[] { Convert.ToByte(property.Format.Enum.SetValue) };

      return values;
    }

    /// <summary>
    /// Reading .Value throws InvalidOperationException when SetValue is null.
    /// </summary>
    private static byte[] FormatEXPHandler(byte[] values, MPCProperty property) {
      values = new byte[] { property.Format.ExpValues.SetValue.Value };
      return values;
    }

    /// <summary>
    /// Same rule as the exponent handler: a missing SetValue throws instead of producing a byte.
    /// </summary>
    private static byte[] FormatEnumValuesHandler(byte[] values, MPCProperty property) {
      values = new byte[] { property.Format.EnumValues.SetValue.Value };
      return values;
    }

    /// <summary>
    /// String and password types bypass numeric conversion and send the hex text as bytes, at least
    /// one byte, without sign handling.
    /// </summary>
    private static byte[] FormatScaleHandler(byte[] values, MPCProperty property) {
      if (property.Format.Scale != null) {
        if (string.Compare(property.Format.Scale.TypeField, "xsd:string", true) == 0 ||
          string.Compare(property.Format.Scale.TypeField, "xsd:MSKPassword", true) == 0) {
          return Binary.ConvertHexStringToBytes(property.Format.Scale.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1));
        }
      }

      if (property.Format.HexBytes != null) {
        if (string.Compare(property.Format.HexBytes.TypeField, "xsd:string", true) == 0 ||
          string.Compare(property.Format.HexBytes.TypeField, "xsd:MSKPassword", true) == 0) {
          return Binary.ConvertHexStringToBytes(property.Format.HexBytes.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1));
        }
      }

      // Without Allocation, the value is converted as two bytes, and HexBytes wins over Scale in
      // that case.
      dynamic convertedValue;
      if (property.Allocation != null && property.Format.Scale != null) {
        convertedValue = Binary.ConvertValueTo(property.Format.Scale.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.Scale.TypeField);
      } else if (property.Allocation != null && property.Format.HexBytes != null) {
        convertedValue = Binary.ConvertValueTo(property.Format.HexBytes.SetValue, Math.Max(property.Allocation.Size.ByteCount, (byte)1), property.Format.HexBytes.TypeField);
      } else {
        if (property.Format.HexBytes != null)
          convertedValue = Binary.ConvertValueTo(property.Format.HexBytes.SetValue, 2, property.Format.HexBytes.TypeField);
        else
          convertedValue = Binary.ConvertValueTo(property.Format.Scale.SetValue, 2, property.Format.Scale.TypeField);
      }

      // Negative values for the listed signed properties are shifted to their raw unsigned form
      // before the byte conversion.
      convertedValue = Handle2SCompliment(property, convertedValue);

      byte[] bytes = Binary.GetBytes(convertedValue);

      // A caller-supplied array is kept and sets how many bytes are copied in network order; only
      // a null array is sized from ByteCount.
      if (values == null) {
        values = new byte[property.Allocation.Size.ByteCount];
      }

      // In network byte order, the leading bytes are copied into values and reversed in place, so
      // a caller's array is filled directly. Otherwise the converted bytes replace values
      // completely.
      if (property.Allocation != null && property.Allocation.NetworkByteOrder) {
        for (int index = 0; index < values.Length; index++) {
          values[index] = bytes[index];
        }

        Array.Reverse(values);
      } else {
        values = bytes;
      }

      return values;
    }

    /// <summary>
    /// Moves the overridable reply handler off the communication callback onto a pool thread, so
    /// overrides may run concurrently and out of order.
    /// </summary>
    private void DaliSequenceReplyHandlerAsync(byte port, TypeReply replyType, byte replyValue, object tag) {
      System.Threading.ThreadPool.QueueUserWorkItem(s => {
        DaliSequenceReplyHandler(port, replyType, replyValue, tag);
      });
    }

    /// <summary>
    /// Sequences whose reply type is Invalid or Timeout, and results reported as Timeout, are
    /// dropped here, so DaliSequenceResultHandler never sees them through this path.
    /// </summary>
    private void DaliSequenceResultHandlerAsync(byte port, TypeSequenceResult result, DaliSequence sequence) {
      if (sequence.ReplyType == TypeReply.Invalid || sequence.ReplyType == TypeReply.Timeout) {
        return;
      }

      if (result == TypeSequenceResult.Timeout) {
        return;
      }

      System.Threading.ThreadPool.QueueUserWorkItem(s => {
        DaliSequenceResultHandler(port, result, sequence);
      });
    }

    /// <summary>
    /// Calls SetDTRPosition and, whenever it reports that it repositioned, follows with the two
    /// write-enable steps. Finally, it records the target as the tracked position, overriding what
    /// the appended steps set.
    /// </summary>
    private void PreProcessingWriteCommandToDaliSequence(bool enableDTRPosition, byte curMemBank, byte curAddress, byte shortAddress, byte maxMemAddress = 0xFF) {

      // if both bank and memory location are same, there is no need to
      // change dtr postions.
      // Same memory location cannot be read again until memory bank is 
      // changed.
      if (lastMemBank == curMemBank && lastMemAddress == curAddress && !enableDTRPosition) {
        return;
      }

      if (this.SetDTRPosition(curMemBank, curAddress, enableDTRPosition, shortAddress, maxMemAddress)) {
        // First to be written to a location in memory bank, acquire write access.
        bool addToNewSequence = this.daliSequence != null && (this.daliSequence.Count + 2) > daliSequence.MaxDaliCommands;
        // If fewer than two slots remain, a new sequence is forced so both enable steps travel
        // together. For example, with Count 15 and MaxDaliCommands 16, 15 + 2 exceeds the limit,
        // so the pair starts a new sequence.
        this.AddDaliSequenceStepToThisSequence(this.EnableWrite(shortAddress, curMemBank, curAddress, 2), addToNewSequence);
        this.AddDaliSequenceStepToThisSequence(this.EnableWrite(shortAddress, curMemBank, curAddress, 0));
      }

      // Recording the location here makes the next access at curAddress + 1 count as sequential
      // and skip repositioning.
      lastMemBank = curMemBank;
      lastMemAddress = curAddress;
    }

    /// <summary>
    /// Matches by PgmName, copies the read value into the first format present, casting to byte for
    /// enum and exponent formats, and returns the same property object. Returns null when there is
    /// no match.
    /// </summary>
    private MPCProperty GetMPCPropertyUpdatedWithReadValue(MPCProperty propertyBit, List<MPCPropertyReadValue> listofMPCPropertiesReadFromECG) {
      var tempProperty = listofMPCPropertiesReadFromECG.FirstOrDefault(x => x.PgmName == propertyBit.PgmName);
      if (tempProperty != null && propertyBit != null) {
        if (propertyBit.Format.Scale != null) {
          propertyBit.Format.Scale.SetValue = tempProperty.SetValue;
        } else if (propertyBit.Format.HexBytes != null) {
          propertyBit.Format.HexBytes.SetValue = tempProperty.SetValue;
        } else if (propertyBit.Format.Enum != null) {
          propertyBit.Format.Enum.SetValue = (byte)tempProperty.SetValue;
        } else if (propertyBit.Format.ExpValues != null) {
          propertyBit.Format.ExpValues.SetValue = (byte)tempProperty.SetValue;
        } else if (propertyBit.Format.EnumValues != null) {
          propertyBit.Format.EnumValues.SetValue = (byte)tempProperty.SetValue;
        }
        return propertyBit;
      }
      return null;
    }

    /// <summary>
    /// Returns the first format set, in the order Scale, HexBytes, Enum, ExpValues, EnumValues, or
    /// null when none is set; typed dynamic so that callers can use SetValue on any of them.
    /// </summary>
    protected static dynamic GetMPCPropertyFormat(MPCProperty mpcProperty) {
      if (mpcProperty.Format.Scale != null) {
        return mpcProperty.Format.Scale;
      } else if (mpcProperty.Format.HexBytes != null) {
        return mpcProperty.Format.HexBytes;
      } else if (mpcProperty.Format.Enum != null) {
        return mpcProperty.Format.Enum;
      } else if (mpcProperty.Format.ExpValues != null) {
        return mpcProperty.Format.ExpValues;
      } else if (mpcProperty.Format.EnumValues != null) {
        return mpcProperty.Format.EnumValues;
      }

      return null;
    }
  }
}
