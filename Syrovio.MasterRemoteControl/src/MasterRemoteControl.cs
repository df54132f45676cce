namespace Syrovio.MasterRemoteControl
{
  using Syrovio.Port;
  using Syrovio.Tools;
  using Syrovio.Tools.DB;
  using Syrovio.Tools.Logging;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Runtime.InteropServices;
  using System.Threading;
  using System.Threading.Tasks;

  /// <summary>
  /// Programming Interface to access MasterRemoteControl as described in
  /// 'Interface_MasterRemoteControl_V1.6'
  /// </summary>
  public sealed class MasterRemoteControl : IDisposable
  {
    #region Types and Definitions

    /// <summary>
    /// name of the subfolder to write the old logfiles to
    /// </summary>
    private const string OldFolderName = "Old";

    /// <summary>
    /// name of the logfile
    /// </summary>
    private const string LogbookFileName = "MasterRemoteControl_Logbook";

    /// <summary>
    /// Timeout for the syncronisation tread
    /// </summary>
    private const int SyncTimeout = 300;

    /// <summary>
    /// ack
    /// </summary>
    private const char Ack = 'A';

    /// <summary>
    /// nack
    /// </summary>
    private const char NAck = 'N';

    /// <summary>
    /// Ranges to adress memories
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal struct Range<T> where T : IComparable<T>
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="Range{T}"/> struct.
      /// </summary>
      /// <param name="start">The start of the range.</param>
      /// <param name="end">The end of the range.</param>
      internal Range(T start, T end)
        : this()
      {
        this.Start = start;
        this.End = end;
      }

      /// <summary>
      /// Gets or sets the start.
      /// </summary>
      /// <value>
      /// The start.
      /// </value>
      internal T Start { get; set; }

      /// <summary>
      /// Gets or sets the end.
      /// </summary>
      /// <value>
      /// The end.
      /// </value>
      internal T End { get; set; }
    }

    /// <summary>
    /// Memory addressing types
    /// </summary>
    public enum AddressingTypes : byte
    {
      /// <summary>
      /// no addressing type available
      /// </summary>
      None = 0x00,

      /// <summary>
      /// all memories
      /// </summary>
      All = 0x20,

      /// <summary>
      /// Internal ROM
      /// </summary>
      ROM = 0x21,

      /// <summary>
      /// Internal E2PROM
      /// </summary>
      EEPROM = 0x22,

      /// <summary>
      /// Configuration regsiter
      /// </summary>
      ConfigurationRegister = 0x24,

      /// <summary>
      /// User ID
      /// </summary>
      UserId = 0x25,
    }

    /// <summary>
    /// EEPROM adress types
    /// </summary>
    public enum EEPROMAddressTypes
    {
      /// <summary>
      /// Settings of the MasterRemoteControl
      /// </summary>
      Settings = 0x00,

      /// <summary>
      /// manual mode data
      /// </summary>
      ManualModeKeyData = 0x01,

      /// <summary>
      /// program mode data
      /// </summary>
      ProgramModeKeyData = 0x02,

      /// <summary>
      /// record mode data
      /// </summary>
      RecordModeKeyData = 0x03,

      /// <summary>
      /// record data
      /// </summary>
      RecordingData = 0x04,

      /// <summary>
      /// PowerControl data 1
      /// </summary>
      PC1Data = 0x05,

      /// <summary>
      /// PowerControl data 2
      /// </summary>
      PC2Data = 0x06,
    }

    #region internal structs for data exchange

    #region program info

    /// <summary>
    /// request program info struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ProgramInfoRequest
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Identifier
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Identifier;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Initializes a new instance of the <see cref="ProgramInfoRequest"/> struct.
      /// </summary>
      /// <param name="identifier">Identifier</param>
      internal ProgramInfoRequest(byte identifier)
      {
        this.Stx = 0x02;
        this.Length = 0x01;
        this.Command = 0x02;
        this.Identifier = identifier;

        byte[] data = new byte[] { this.Identifier };
        // The check byte covers the identifier alone, so identifier 0 gives 0x00. The frame is 7
        // bytes long.
        this.ChkB = CheckByte(data);
        this.Etx = 0x03;
      }
    }

    /// <summary>
    /// Replay Program info struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ProgramInfoReply
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Acknowledge
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public char Ack;

      /// <summary>
      /// Ack data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ProgramInfoReplyUserData Data;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator ProgramInfoReply(byte[] data)
      {
        ProgramInfoReply result = new ProgramInfoReply();
        result.Stx = data[0];
        result.Length = data[1];
        result.Command = BitConverter.ToUInt16(data, 2);
        result.Ack = Convert.ToChar(data[4]);
        result.Data = data.Skip(5).ToArray();
        // The check byte follows the user data, which starts at offset 5. The user data holds the
        // identifier, the memory count and nine bytes per memory. Example: with MaxMemory 2 the
        // check byte is at 7 + 18 = 25, Etx is at 26, and the frame is 27 bytes long. A shorter
        // buffer throws IndexOutOfRangeException.
        result.ChkB = data[7 + (result.Data.MaxMemory * 9)];
        result.Etx = data[8 + (result.Data.MaxMemory * 9)];

        return result;
      }
    }

    /// <summary>
    /// program info acknowledge userdata
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ProgramInfoReplyUserData
    {
      /// <summary>
      /// identifier
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Identifier;

      /// <summary>
      /// number of memories
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte MaxMemory;

      /// <summary>
      /// array of memories
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public MemoryStructure[] Memories;

      /// <summary>
      /// convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator ProgramInfoReplyUserData(byte[] data)
      {
        ProgramInfoReplyUserData result = new ProgramInfoReplyUserData();

        result.Identifier = data[0];
        result.MaxMemory = data[1];
        result.Memories = new MemoryStructure[result.MaxMemory];

        for (int i = 0; i < result.MaxMemory; i++)
        {
          // Each memory entry takes nine bytes: one type byte, a four-byte address and a four-byte
          // size. Entry i starts at 2 + 9 * i, so the entries start at 2, 11, 20 and so on.
          result.Memories[i] = data.Skip(2 + (i * 9)).Take(9).ToArray();
        }

        return result;
      }

      /// <summary>
      /// Program Info Struct convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator byte[](ProgramInfoReplyUserData data)
      {
        IEnumerable<byte> result = new byte[] { data.Identifier };
        result = result.Concat(new byte[] { data.MaxMemory });
        foreach (MemoryStructure memory in data.Memories)
        {
          result = result.Concat((byte[])memory);
        }

        return result.ToArray();
      }
    }

    /// <summary>
    /// memory address and size struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct MemoryStructure
    {
      /// <summary>
      /// type of memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte MemoryType;

      /// <summary>
      /// start address of memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public uint Address;

      /// <summary>
      /// size of memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public uint Size;

      /// <summary>
      /// Program Info Struct convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator MemoryStructure(byte[] data)
      {
        // BitConverter reads in the host byte order and ignores the Endian attributes. Address is
        // bytes 1 to 4 and Size is bytes 5 to 8.
        return new MemoryStructure
        {
          MemoryType = data[0],
          Address = BitConverter.ToUInt32(data, 1),
          Size = BitConverter.ToUInt32(data, 5)
        };
      }

      /// <summary>
      /// Memory Data convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator byte[](MemoryStructure data)
      {
        // Produces the same nine-byte layout that the byte-array operator above reads, with
        // BitConverter in host byte order for both directions.
        return new[] { data.MemoryType }.Concat(BitConverter.GetBytes(data.Address)).Concat(BitConverter.GetBytes(data.Size)).ToArray();
      }
    }

    #endregion

    #region Write to Memory

    /// <summary>
    /// write request struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct WriteRequest
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// User data
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1, ArraySubType = UnmanagedType.Struct)]
      [Endian(Endianness.BigEndian)]
      public WriteRequestUserData Data;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Initializes a new instance of the <see cref="WriteRequest"/> struct.
      /// </summary>
      /// <param name="type">memory type</param>
      /// <param name="startAddress">start address</param>
      /// <param name="data">Data to send to write</param>
      internal WriteRequest(byte type, uint startAddress, byte[] data)
      {
        this.Stx = 0x02;
        this.Length = 0x01;
        this.Command = 0x11;
        this.Data.MemoryType = type;
        this.Data.StartAddress = startAddress;
        // The count field is one byte, so a single request holds at most 255 data bytes.
        // WriteInternal keeps chunks below MaxSendSize - 12.
        this.Data.Length = Convert.ToByte(data.Length);
        this.Data.Data = data;
        this.ChkB = 0x00;
        this.Etx = 0x03;

        byte[] forChecking = this.Data;
        // The check byte covers the user data only: memory type, address, count and payload. Stx,
        // Length and Command are not included.
        this.ChkB = CheckByte(forChecking);
        // The telegram Length counts only the user data, which is 6 header bytes plus the payload.
        // Convert.ToByte throws OverflowException once the payload exceeds 249 bytes, and a
        // payload over 255 bytes already fails at the Data.Length line.
        this.Length = Convert.ToByte(forChecking.Length);
      }

      /// <summary>
      /// Write Request convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator byte[](WriteRequest data)
      {
        byte[] result = new byte[] { data.Stx };
        IEnumerable<byte> final = result
                                  .Concat(new byte[] { data.Length })
                                  .Concat(BitConverter.GetBytes(data.Command))
                                  .Concat((byte[])data.Data);
        final = final.Concat(new byte[] { data.ChkB });
        final = final.Concat(new byte[] { data.Etx });
        return final.ToArray();
      }
    }

    /// <summary>
    /// write request userdata struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct WriteRequestUserData
    {
      /// <summary>
      /// type memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      internal byte MemoryType;

      /// <summary>
      /// start address memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      internal uint StartAddress;

      /// <summary>
      /// length data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      internal byte Length;

      /// <summary>
      /// array of data to send
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
      [Endian(Endianness.BigEndian)]
      internal byte[] Data;

      /// <summary>
      /// Write Request User Data convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator byte[](WriteRequestUserData data)
      {
        return new[] { data.MemoryType }.Concat(BitConverter.GetBytes(data.StartAddress)).Concat(new[] { data.Length }).Concat(data.Data).ToArray();
      }
    }

    /// <summary>
    /// write reply struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct WriteReply
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Acknowledge
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public char Ack;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;
    }

    #endregion

    #region Read from Memory

    /// <summary>
    /// read request struct
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ReadRequest
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// User data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ReadRequestUserData Data;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Initializes a new instance of the <see cref="ReadRequest"/> struct.
      /// </summary>
      /// <param name="type">memory type</param>
      /// <param name="startAddress">the start address</param>
      /// <param name="length">length of data</param>
      internal ReadRequest(byte type, uint startAddress, int length)
      {
        this.Stx = 0x02;
        this.Length = 0x01;
        this.Command = 0x12;
        this.Data.MemoryType = type;
        this.Data.StartAddress = startAddress;
        // Convert.ToByte throws OverflowException for a length above 255 or below 0.
        this.Data.Length = Convert.ToByte(length);
        this.ChkB = 0x00;
        this.Etx = 0x03;

        byte[] forChecking = this.Data;
        this.ChkB = CheckByte(forChecking);
        // The telegram Length is always 6 here: type (1), address (4) and count (1). The whole
        // request frame is therefore 12 bytes.
        this.Length = Convert.ToByte(forChecking.Length);
      }

      /// <summary>
      /// Read Request convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the ReadRequest structur</param>
      public static implicit operator byte[](ReadRequest data)
      {
        byte[] result = new byte[] { data.Stx };
        IEnumerable<byte> final = result
                                  .Concat(new byte[] { data.Length })
                                  .Concat(BitConverter.GetBytes(data.Command))
                                  .Concat((byte[])data.Data);
        final = final.Concat(new byte[] { data.ChkB });
        final = final.Concat(new byte[] { data.Etx });
        return final.ToArray();
      }
    }

    /// <summary>
    /// read request userdata struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ReadRequestUserData
    {
      /// <summary>
      /// type memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte MemoryType;

      /// <summary>
      /// start address memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public uint StartAddress;

      /// <summary>
      /// length data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Read Request User Data convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the ReadRequestUserData structur</param>
      public static implicit operator byte[](ReadRequestUserData data)
      {
        return new[] { data.MemoryType }.Concat(BitConverter.GetBytes(data.StartAddress)).Concat(new byte[] { data.Length }).ToArray();
      }
    }

    /// <summary>
    /// read reply struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ReadReply
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Acknowledge
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public char Ack;

      /// <summary>
      /// user data struct
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ReadReplyUserData Data;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Read Reply convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the ReadReply structur</param>
      public static implicit operator ReadReply(byte[] data)
      {
        ReadReply result = new ReadReply();
        result.Stx = data[0];
        result.Length = data[1];
        result.Command = BitConverter.ToUInt16(data, 2);
        result.Ack = Convert.ToChar(data[4]);
        // The reply's Length byte gives the size of the user data, so the check byte is at 5 +
        // Length and Etx directly follows it.
        result.Data = data.Skip(5).Take(result.Length).ToArray();
        result.ChkB = data[5 + result.Length];
        result.Etx = data[5 + result.Length + 1];

        return result;
      }
    }

    /// <summary>
    /// read reply userdata struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct ReadReplyUserData
    {
      /// <summary>
      /// type memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte MemoryType;

      /// <summary>
      /// start address memory
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public uint StartAddress;

      /// <summary>
      /// length data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// array of data to read
      /// </summary>
      [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
      [Endian(Endianness.BigEndian)]
      public byte[] Data;

      /// <summary>
      /// convert operator
      /// </summary>
      /// <param name="data">Received byte array to convert to the structur</param>
      public static implicit operator ReadReplyUserData(byte[] data)
      {
        ReadReplyUserData result = new ReadReplyUserData();
        result.MemoryType = data[0];
        result.StartAddress = BitConverter.ToUInt32(data, 1);
        // The user data carries its own byte count at offset 5, and the data bytes start at offset
        // 6. Array.Copy throws if fewer bytes follow.
        result.Length = data[5];
        result.Data = new byte[result.Length];

        Array.Copy(data, 6, result.Data, 0, result.Length);
        return result;
      }

      /// <summary>
      /// Concert operator
      /// </summary>
      /// <param name="rhs">Received byte array to convert to the structur</param>
      public static implicit operator byte[](ReadReplyUserData rhs)
      {
        return new[] { rhs.MemoryType }.Concat(BitConverter.GetBytes(rhs.StartAddress)).Concat(new[] { rhs.Length }).Concat(rhs.Data).ToArray();
      }
    }

    #endregion

    #region Enable and Config

    /// <summary>
    /// enable request struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct EnableRequest
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// User data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte State;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Initializes a new instance of the <see cref="EnableRequest"/> struct.
      /// </summary>
      /// <param name="state">New state</param>
      internal EnableRequest(bool state)
        : this()
      {
        this.Stx = Convert.ToByte(2);
        this.Length = Convert.ToByte(1);
        // 30 is decimal, which is 0x1E. The check byte covers only the state byte: 0x00 for off
        // and 0xFF for on.
        this.Command = Convert.ToUInt16(30);
        this.State = Convert.ToByte(state ? 1 : 0);
        this.ChkB = CheckByte(new[] { this.State });
        this.Etx = Convert.ToByte(3);
      }
    }

    /// <summary>
    /// Enable reply struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct EnableReply
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Acknowledge
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public char Ack;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;
    }

    /// <summary>
    /// write configuration request software struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct SettingsRequest
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// User data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public SettingsRequestUserData UserData;

      /// <summary>
      /// Check byte
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte ChkB;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;

      /// <summary>
      /// Initializes a new instance of the <see cref="SettingsRequest"/> struct.
      /// </summary>
      /// <param name="on">Switch on to true and off to false</param>
      internal SettingsRequest(bool on)
        : this()
      {
        this.Stx = 0x02;
        this.Length = 0x06;
        this.Command = 0x50;
        this.UserData.Settings = 1;
        this.UserData.State = Convert.ToByte(on ? 1 : 0);
        this.Etx = 0x03;

        // The user data is a ushort plus a uint, which is 6 bytes and matches Length 0x06. The
        // check byte is computed over those bytes as StructToArray produces them.
        byte[] forChecking = Tools.StructToArray.Convert(this.UserData);
        this.ChkB = CheckByte(forChecking);
      }
    }

    /// <summary>
    /// write configuration reply struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct SettingsReply
    {
      /// <summary>
      /// Start transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Stx;

      /// <summary>
      /// Length telegram
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Length;

      /// <summary>
      /// Type of command (get/set status)
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Command;

      /// <summary>
      /// Acknowledge
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public char Ack;

      /// <summary>
      /// End of transmission
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public byte Etx;
    }

    /// <summary>
    /// write configuration request userdata struct
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes", Justification = "Only struct for data exchange, no comparisons")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification = "Fields are intendet to be overloaded for own initializations")]
    internal struct SettingsRequestUserData
    {
      /// <summary>
      /// masterremotecontrol settings requested
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public ushort Settings;

      /// <summary>
      /// data
      /// </summary>
      [Endian(Endianness.BigEndian)]
      public uint State;
    }
    #endregion

    #endregion internal struct for data exchange
    #endregion

    #region private members

    /// <summary>
    /// the port object
    /// </summary>
    private IPort portMasterRemoteControl = null;

    /// <summary>
    /// A cancellation token for pinging
    /// </summary>
    private CancellationTokenSource syncCommandCancellation;

    /// <summary>
    /// The sychnronising thread
    /// </summary>
    private Task pingTask;

    /// <summary>
    /// true while a sequence of accesses is open
    /// </summary>
    private bool inSequence;

    /// <summary>
    /// true until the first operation of an open sequence is done
    /// </summary>
    private bool firstOperationOfSequence;

    /// <summary>
    /// address table
    /// </summary>
    private static readonly Dictionary<AddressingTypes, Range<uint>> AddressTypes = new Dictionary<AddressingTypes, Range<uint>>
    {
      { AddressingTypes.ROM, new Range<uint>(0x00000000, 0x0000FFFF) },
      { AddressingTypes.EEPROM, new Range<uint>(0x00F00000, 0x00F003FF) },
      { AddressingTypes.ConfigurationRegister, new Range<uint>(0x00300000, 0x0030000D) },
      { AddressingTypes.UserId, new Range<uint>(0x00200000, 0x00200007) },
    };

    /// <summary>
    /// eeprom address table
    /// </summary>
    private static readonly Dictionary<EEPROMAddressTypes, Range<uint>> E2promAddresses = new Dictionary<EEPROMAddressTypes, Range<uint>>
    {
      { EEPROMAddressTypes.Settings, new Range<uint>(0x00F00000, 0x00F0002F) },
      { EEPROMAddressTypes.ManualModeKeyData, new Range<uint>(0x00F00030, 0x00F000D1) },
      { EEPROMAddressTypes.ProgramModeKeyData, new Range<uint>(0x00F000D2, 0x00F00173) },
      { EEPROMAddressTypes.RecordModeKeyData, new Range<uint>(0x00F00174, 0x00F00215) },
      { EEPROMAddressTypes.RecordingData, new Range<uint>(0x00F00250, 0x00F0029F) },
      { EEPROMAddressTypes.PC1Data, new Range<uint>(0x00F002A0, 0x00F00318) },
      { EEPROMAddressTypes.PC2Data, new Range<uint>(0x00F00350, 0x00F003C8) },
    };

    /// <summary>
    /// Pinging allowed
    /// </summary>
    private bool pinging = true;
    #endregion

    #region public properties

    /// <summary>
    /// Gets the firmware version.
    /// </summary>
    /// <value>
    /// The firmware version.
    /// </value>
    /// <exception cref="ArgumentException">any error that might occur</exception>
    public string FirmwareVersion
    {
      get
      {
        string firmwareStr = string.Empty;
        // Returns an empty string when no port is set.
        if (this.portMasterRemoteControl != null)
        {
          firmwareStr = this.portMasterRemoteControl.FirmwareVersion;
        }
        return firmwareStr;
      }
    }

    /// <summary>
    /// Gets the protocol version.
    /// </summary>
    /// <value>
    /// The protocol version.
    /// </value>
    /// <exception cref="ArgumentException">any error that might occur</exception>
    public string ProtocolVersion
    {
      get
      {
        string firmwareStr = string.Empty;
        if (this.portMasterRemoteControl != null)
        {
          firmwareStr = this.portMasterRemoteControl.ProtocolVersion;
        }
        return firmwareStr;
      }
    }

    /// <summary>
    /// Gets the name of the device type.
    /// </summary>
    /// <value>
    /// The name of the device type.
    /// </value>
    /// <exception cref="ArgumentException">any error that might occur</exception>
    public string DeviceTypeName
    {
      get { return Syrovio.MasterRemoteControl.Properties.Resources.IDS_DeviceTypeName; }
    }

    /// <summary>
    /// Gets the gtin.
    /// </summary>
    /// <value>
    /// The gtin.
    /// </value>
    /// <exception cref="ArgumentException">any error that might occur</exception>
    public string Gtin
    {
      get { return Syrovio.MasterRemoteControl.Properties.Resources.IDS_Gtin; }
    }

    /// <summary>
    /// Gets the log data base.
    /// </summary>
    /// <value>
    /// The log data base.
    /// </value>
    /// <exception cref="ArgumentException">any error that might occur</exception>
    public IDataBase LogDataBase
    {
      get
      {
        IDataBase dataBase = null;
        // Returns null when no port is set.
        if (this.portMasterRemoteControl != null)
        {
          dataBase = this.portMasterRemoteControl.LogServer.LogDataBase;
        }
        return dataBase;
      }
    }

    /// <summary>
    /// Gets the addresses.
    /// </summary>
    /// <value>
    /// The addresses.
    /// </value>
    private static Dictionary<AddressingTypes, Range<uint>> Addresses
    {
      get
      {
        return AddressTypes;
      }
    }

    /// <summary>
    /// Gets the eeprom addresses.
    /// </summary>
    /// <value>
    /// The eeprom addresses.
    /// </value>
    private static Dictionary<EEPROMAddressTypes, Range<uint>> EepromAddresses
    {
      get
      {
        return E2promAddresses;
      }
    }

    #endregion

    #region public methodes

    /// <summary>
    /// Get all connected ports
    /// </summary>
    /// <returns>List of all connected ports</returns>
    public static Collection<IPort> GetConnectedPorts()
    {
      List<IPort> allPorts = null;
      Collection<IPort> allConnectedPorts = new Collection<IPort>();

      allPorts = MasterRemoteControl.GetAvailablePorts();
      if (allPorts != null)
      {
        foreach (IPort port in allPorts)
        {
          try
          {
            // Each port is probed with its own short-lived instance. A port whose probe throws is
            // logged and left out of the list.
            using (MasterRemoteControl myMasterRemoteControl = new MasterRemoteControl())
            {
              if (myMasterRemoteControl.Available(port))
              {
                allConnectedPorts.Add(port);
              }
            }
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.Error, ex);
          }
        }
      }

      return allConnectedPorts;
    }

    /// <summary>
    /// Connect to the MasterRemoteControl with specified port
    /// </summary>
    /// <param name="port2Connect">specification of the port</param>
    /// <param name="stateCallBack">state callback</param>
    /// <param name="loggingPath">logging path</param>
    /// <returns>IO result</returns>
    public IOResult Connect(IPort port2Connect, Action<PortState> stateCallBack, string loggingPath = null)
    {
      IOResult result = IOResult.MemberStateError;

      try
      {
        // Close previous opened port and server
        this.Disconnect();

        this.portMasterRemoteControl = port2Connect;
        if (this.portMasterRemoteControl != null)
        {
          // Start logging
          if (!string.IsNullOrEmpty(loggingPath))
          {
            // set log server and callback functions
            this.portMasterRemoteControl.LogServer = new LogServerDataBase();
            this.portMasterRemoteControl.LogServer.LogAddData = this.LogAddDataHandler;
            this.portMasterRemoteControl.LogServer.LogStart = this.LogStartHandler;
            this.portMasterRemoteControl.LogServer.LogStop = this.LogStopHandler;
            this.portMasterRemoteControl.LogAdd = this.LogAdd;

            // start logging
            this.portMasterRemoteControl.LogServer.Start(loggingPath);
          }

          // register for statechange
          this.portMasterRemoteControl.OnStateChanged += stateCallBack;

          // configure port
          this.portMasterRemoteControl.Mode = PortMode.RxTx;
          this.portMasterRemoteControl.PingDelay = 1000;
          this.portMasterRemoteControl.PingCmdCreate = this.PingCmdCreateDelegateHandler;
          this.portMasterRemoteControl.PingCmdCheck = this.PingCmdCheckDelegateHandler;
          this.portMasterRemoteControl.ReadDeviceInformation = this.ReadDeviceInformationDelegateHandler;
          this.portMasterRemoteControl.ReadDeviceCommunicationVersion = this.ReadDeviceCommunicationVersionDelegateHandler;

          // connect
          result = this.portMasterRemoteControl.Open();

          // The sync loop starts whatever Open returned, and the Open result is passed back to the
          // caller.
          this.StartSyncPing();
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }

      return result;
    }

    /// <summary>
    /// Disconnect the MasterRemoteControl
    /// </summary>
    /// <param name="setPortToZero">if set to <c>true</c> [set port to zero].</param>
    public void Disconnect(bool setPortToZero = true)
    {
      try
      {
        if (this.portMasterRemoteControl != null)
        {
          this.portMasterRemoteControl.Close();

          // Set com port to zero
          if (setPortToZero == true)
          {
            this.portMasterRemoteControl = null;
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// Dispose of all resources
    /// </summary>
    public void Dispose()
    {
      try
      {
        // First stop the thread
        if (this.syncCommandCancellation != null)
        {
          // The ping task is stopped before the port is closed, so no sync telegram is sent on a
          // closed port.
          this.syncCommandCancellation.Cancel();

          if (this.pingTask != null)
          {
            this.pingTask.Wait(500);
          }

          this.syncCommandCancellation.Dispose();
        }

        // Disconnect the MasterRemoteControl
        this.Disconnect(false);

        // Dispose the com port
        if (this.portMasterRemoteControl != null)
        {
          this.portMasterRemoteControl.Dispose();
        }

        // Dispose the log server
        if (this.portMasterRemoteControl != null && this.portMasterRemoteControl.LogServer != null)
        {
          this.portMasterRemoteControl.LogServer.Dispose();
        }

        this.portMasterRemoteControl = null;
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// MasterRemoteControl writer function
    /// </summary>
    /// <param name="dataSend">Array with data to send</param>
    /// <param name="dataSendLength">Length of data to send</param>
    /// <param name="dataReceive">Called function creates this array with received data from MasterRemoteControl</param>
    /// <param name="dataReceiveLength">Called function creates the length of the received data array from the MasterRemoteControl</param>
    /// <returns>Result of the acknowledge</returns>
    public IOResult Write(byte[] dataSend, int dataSendLength, out byte[] dataReceive, out int dataReceiveLength)
    {
      IOResult result = IOResult.MemberStateError;
      dataReceive = null;
      dataReceiveLength = 0;

      // Check port object
      try
      {
        // Write data with port
        if (this.IsConnected() == true)
        {
          // When not connected, this returns MemberStateError with dataReceive null and length 0.
          result = this.portMasterRemoteControl.Write(dataSend, dataSendLength, out dataReceive, out dataReceiveLength);
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }

      return result;
    }

    /// <summary>
    /// Start a complete sequence of accesses
    /// This will stop pinging during sequence
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Dispose is called twice to unlock/lock in any case")]
    public void StartSequence()
    {
#pragma warning disable SA1126 // PrefixCallsCorrectly
      lock (this)
#pragma warning restore SA1126 // PrefixCallsCorrectly
      {
        if (this.inSequence == false)
        {
          // The first Read or Write after this point performs the setup telegrams and switches
          // pinging off until EndSequence.
          this.inSequence = true;
          this.firstOperationOfSequence = true;
        }
        else
        {
          // Sequences cannot be nested; a second StartSequence before EndSequence throws.
          throw new InvalidOperationException("Open sequence");
        }
      }
    }

    /// <summary>
    /// End a sequence
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Dispose is called twice to unlock/lock in any case")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Log any error")]
    public void EndSequence()
    {
#pragma warning disable SA1126 // PrefixCallsCorrectly
      lock (this)
#pragma warning restore SA1126 // PrefixCallsCorrectly
      {
        // Calling this outside a sequence does nothing. Read and Write do not take this lock; it
        // only guards the sequence flags here and in StartSequence.
        if (this.inSequence == true)
        {
          try
          {
            try
            {
              // switch led of
              bool on = false;
              // LED off and disable are both attempted, even if one of them fails. A failure is
              // only logged.
              if (this.Led(on) != IOResult.Ack)
              {
                LogBook.Add(LogCategory.Error, LogType.Error, "Set LED off failed");
              }

              // disable mbumber
              bool enable = false;
              if (this.Enable(enable) != IOResult.Ack)
              {
                LogBook.Add(LogCategory.Error, LogType.Error, "Disable failed");
              }
            }
            catch (Exception ex)
            {
              LogBook.Add(LogType.Error, ex);
            }
          }
          finally
          {
            // ping again
            bool pingResult = true;
            this.Pinging(pingResult);
            this.inSequence = false;
          }
        }
      }
    }

    /// <summary>
    /// Write data to the driver
    /// </summary>
    /// <param name="addressType">Type of addressing. Only the given types by AddressingTypes are allowed</param>
    /// <param name="address">Address within the AddressingType</param>
    /// <param name="data">Data to send to device</param>
    /// <returns>result of operation</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only catches log any error")]
    public IOResult Write(AddressingTypes addressType, uint address, byte[] data)
    {
      IOResult result = IOResult.ParamInvalid;

      // check trivial parameters
      if (!Addresses.ContainsKey(addressType))
      {
        LogBook.Add(LogCategory.Error, LogType.Error, string.Format("Write got invalid addressing type: {0}", addressType.ToString()));
        return result;
      }

      // The range is inclusive at both ends, hence End + 1. Adding uint and int widens to long, so
      // address + length cannot wrap around. Example for EEPROM: address 0x00F003FE with 2 bytes
      // reaches 0x00F00400 = End + 1 and is accepted; 3 bytes is rejected.
      if (Addresses[addressType].Start > address || (Addresses[addressType].End + 1) < address + data.Length)
      {
        string msg = string.Format("Write got invalid address: {0} out of range [{1}; {2}]", address.ToString(), Addresses[addressType].Start, Addresses[addressType].End);
        LogBook.Add(LogCategory.Error, LogType.Error, msg);
        return result;
      }

      // check for sequence
      if (!this.inSequence || this.firstOperationOfSequence)
      {
        // Once per action ping, enable and LED is necessary
        result = IOResult.ParamInvalid;
        try
        {
          // Pinging is switched off before the first telegram of the access so that ping replies
          // are not checked while the access is running. The finally block further down switches
          // it on again.
          bool pinging = false;
          this.Pinging(pinging);

          // Send ProgramInfo-Request to MasterRemoteControl
          if (this.GetProgramInfo(0x00) == IOResult.Ack)
          {
            // Send enable request
            bool enable = true;
            if (this.Enable(enable) == IOResult.Ack)
            {
              // Send LED on request
              bool ledOn = true;
              if (this.Led(ledOn) == IOResult.Ack)
              {
                // everything fine
                result = IOResult.Ack;
              }
            }
          }
        }
        catch (Exception ex)
        {
          LogBook.Add(LogType.Error, ex);
          result = IOResult.ParamInvalid;
        }
      }
      else
      {
        // everything fine
        result = IOResult.Ack;
      }

      // now write
      if (result == IOResult.Ack)
      {
        try
        {
          result = this.WriteInternal(addressType, address, data);
          if (result == IOResult.Ack)
          {
            // Verify the writing
            byte[] readBackData = new byte[data.Length];
            // Every successful write is read back over the same range. The write counts as failed
            // unless the bytes match exactly.
            result = this.ReadInternal(addressType, address, readBackData.Length, out readBackData);
            if (result == IOResult.Ack && !readBackData.SequenceEqual(data))
            {
              // invalid data
              result = IOResult.ParamInvalid;
            }
          }
        }
        catch (Exception ex)
        {
          LogBook.Add(LogType.Error, ex);
          result = IOResult.ParamInvalid;
        }
      }

      // Inside a sequence, the LED, the enable state and pinging stay as they are until
      // EndSequence restores them.
      if (!this.inSequence)
      {
        try
        {
          // switch off LED again, if switched on
          bool ledOn = false;
          if (this.Led(ledOn) == IOResult.Ack)
          {
            // Send enable request, there is no more neccessary need
            bool enable = false;
            this.Enable(enable);
          }
        }
        catch (Exception ex)
        {
          LogBook.Add(LogType.Error, ex);
          result = IOResult.ParamInvalid;
        }
        finally
        {
          // Activate pinging again
          bool pinging = true;
          this.Pinging(pinging);
        }
      }

      // This is cleared after every call that passes the parameter checks, whether it succeeded or
      // failed. The early returns above leave it set, so the next call still performs the setup.
      this.firstOperationOfSequence = false;

      return result;
    }

    /// <summary>
    /// Write data to the eeprom
    /// </summary>
    /// <param name="eepromAddress">Type of eeprom to write to</param>
    /// <param name="data">Data to send to device</param>
    /// <returns>result of operation</returns>
    public IOResult Write(EEPROMAddressTypes eepromAddress, byte[] data)
    {
      IOResult result = IOResult.ParamInvalid;

      // check trivial parameters
      uint length = EepromAddresses[eepromAddress].End - EepromAddresses[eepromAddress].Start + 1;
      // Only the length is checked. The data is always written from the section start, and bytes
      // beyond data.Length keep their old content.
      if (data.Length > length)
      {
        LogBook.Add(LogCategory.Error, LogType.Error, string.Format("Write got invalid EEPROM address type: {0}", eepromAddress.ToString()));
        return result;
      }

      // now write
      result = this.Write(AddressingTypes.EEPROM, EepromAddresses[eepromAddress].Start, data);

      return result;
    }

    /// <summary>
    /// Read internal data from the driver
    /// </summary>
    /// <param name="addressType">Type of addressing. Only the given types by AddressingTypes are allowed</param>
    /// <param name="address">Address within the AddressingType</param>
    /// <param name="length">Length of data</param>
    /// <param name="data">the requested data</param>
    /// <returns>result of operation</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only catches log any error")]
    public IOResult Read(AddressingTypes addressType, uint address, int length, out byte[] data)
    {
      IOResult result = IOResult.ParamInvalid;
      data = null;

      // check trivial parameters
      if (this.CheckParameter(addressType, address, length))
      {
        // check for sequence
        if (!this.inSequence || this.firstOperationOfSequence)
        {
          // Once per action ping, enable and LED is necessary
          bool pinging = false;
          this.Pinging(pinging);
          try
          {
            // Send ProgramInfo-Request to MasterRemoteControl
            if (this.GetProgramInfo(0x00) == IOResult.Ack)
            {
              // Send enable request
              bool enable = true;
              if (this.Enable(enable) == IOResult.Ack)
              {
                // Send LED on request
                bool ledOn = true;
                if (this.Led(ledOn) == IOResult.Ack)
                {
                  // everything fine
                  result = IOResult.Ack;
                }
              }
            }
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.Error, ex);
            result = IOResult.ParamInvalid;
          }
        }
        else
        {
          // everything fine
          result = IOResult.Ack;
        }

        // now read
        if (result == IOResult.Ack)
        {
          try
          {
            result = this.ReadInternal(addressType, address, length, out data);
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.Error, ex);
            result = IOResult.ParamInvalid;
          }
        }

        if (!this.inSequence)
        {
          try
          {
            // switch off LED again, if switched on
            bool ledOn = false;
            if (this.Led(ledOn) == IOResult.Ack)
            {
              // Send enable request, there is no more neccessary need
              bool enable = false;
              this.Enable(enable);
            }
          }
          catch (Exception ex)
          {
            LogBook.Add(LogType.Error, ex);
            result = IOResult.ParamInvalid;
          }
          finally
          {
            // Activate pinging again
            bool pinging = true;
            this.Pinging(pinging);
          }
        }
      }

      // Unlike the write path, this is also cleared when CheckParameter rejects the call.
      this.firstOperationOfSequence = false;

      return result;
    }

    /// <summary>
    /// Read data from the eeprom
    /// </summary>
    /// <param name="eepromAddress">Type of eeprom to read from</param>
    /// <param name="data">the requested data</param>
    /// <returns>result of operation</returns>
    public IOResult Read(EEPROMAddressTypes eepromAddress, out byte[] data)
    {
      data = null;
      IOResult result = IOResult.ParamInvalid;

      // get infos from address type
      result = this.Read(AddressingTypes.EEPROM, EepromAddresses[eepromAddress].Start, (int)(EepromAddresses[eepromAddress].End - EepromAddresses[eepromAddress].Start + 1), out data);

      return result;
    }

    /// <summary>
    /// Erase one eeprom
    /// </summary>
    /// <param name="eepromAddress">Type of eeprom to erase to</param>
    /// <param name="data">Data to send to write</param>
    /// <returns>result of operation</returns>
    public Syrovio.Port.IOResult Erase(EEPROMAddressTypes eepromAddress, byte[] data = null)
    {
      // The section ranges are inclusive, so the size is End - Start + 1. Example: Settings covers
      // 0x00F00000 to 0x00F0002F, which is 48 bytes.
      byte[] eraseData = new byte[EepromAddresses[eepromAddress].End - EepromAddresses[eepromAddress].Start + 1];
      Array.Clear(eraseData, 0, eraseData.Length);

      return this.Write(eepromAddress, eraseData);
    }

    #endregion

    #region internal helper
    /// <summary>
    /// Check sum of the check byte
    /// </summary>
    /// <param name="buffer">Buffer to make the check byte over</param>
    /// <returns>check sum</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "No objects")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "No objects")]
    internal static byte CheckByte(byte[] buffer)
    {
      // The check byte makes the covered bytes plus the check byte add up to zero modulo 256.
      // Adding 0xFF and inverting equals negating the sum in the low byte. Example: buffer { 0x10,
      // 0x20 } sums to 0x30; 0xFF + 0x30 = 0x12F, and its inversion ends in 0xD0; 0x30 + 0xD0 =
      // 0x100, which is zero in a byte. An empty buffer or a single 0x00 gives 0x00, and a single
      // 0x01 gives 0xFF.
      return (byte)~(0xFF + buffer.Sum(b => (int)b));
    }
    #endregion

    #region private methods
    /// <summary>
    /// Get lists of all available ports
    /// </summary>
    /// <returns>Availability of ports</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "No objects")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "No objects")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "WARNING")]
    private static List<IPort> GetAvailablePorts()
    {
      List<IPort> portList = null;
      List<IPortClass> portClassList = null;

      // enumerate all port classes available on PC
      portClassList = EnumPorts.GetAllPortClasses();

      // Only CDC ports are considered.
      IEnumerable<IPortClass> filteredPortClassList = from portClass in portClassList.Cast<IPortClass>()
                                                      where portClass.PortType == PortTypeEnum.CDC
                                                      select portClass;

      // get all connected ports
      portList = EnumPorts.GetConnectedPorts(filteredPortClassList);

      return portList;
    }

    /// <summary>
    /// create a log table
    /// </summary>
    /// <returns>The table create request</returns>
    private static DataBaseTableCreate CreateTableLog()
    {
      // setup database table description
      DataBaseTableCreate dataBaseTable = new DataBaseTableCreate("Logs");
      dataBaseTable.AddField("LogTime", DataBase.FieldType.TypeText);
      dataBaseTable.AddField("LogResult", DataBase.FieldType.TypeText);
      dataBaseTable.AddField("LogTxt", DataBase.FieldType.TypeText);
      dataBaseTable.AddField("LogData", DataBase.FieldType.TypeText);
      dataBaseTable.AddField("Loglength", DataBase.FieldType.TypeInteger);

      return dataBaseTable;
    }

    /// <summary>
    /// Check if a port is available
    /// </summary>
    /// <param name="port2Connect">The port to check</param>
    /// <returns>False in case of error</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Only catches log any error")]
    private bool Available(IPort port2Connect)
    {
      bool available = false;

      try
      {
        // Close previous opened port and server
        this.Disconnect();

        // Get port object from parameter
        this.portMasterRemoteControl = port2Connect;

        if (port2Connect != null)
        {
          // configure port
          port2Connect.Mode = PortMode.RxTx;
          port2Connect.PingCmdCreate = this.PingCmdCreateDelegateHandler;
          port2Connect.PingCmdCheck = this.PingCmdCheckDelegateHandler;
          port2Connect.ReadDeviceCommunicationVersion = this.ReadDeviceCommunicationVersionDelegateHandler;

          // connect
          available = port2Connect.Available();

          // The delegates are cleared after the probe, so the port keeps no references to this
          // temporary instance.
          port2Connect.PingCmdCreate = null;
          port2Connect.PingCmdCheck = null;
          port2Connect.ReadDeviceCommunicationVersion = null;
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }

      this.portMasterRemoteControl = null;

      return available;
    }

    /// <summary>
    /// Check parameter
    /// </summary>
    /// <param name="addressType">AddressingType</param>
    /// <param name="address">StartAddress</param>
    /// <param name="length">Length of Data</param>
    /// <returns>True if parameters are valid, false otherwise</returns>
    private bool CheckParameter(AddressingTypes addressType, uint address, int length)
    {
      bool result = false;

      // check trivial parameters
      if (!Addresses.ContainsKey(addressType))
      {
        LogBook.Add(LogCategory.Error, LogType.Error, string.Format("Read got invalid addressing type: {0}", addressType.ToString()));
      }
      else if (Addresses[addressType].Start > address || (Addresses[addressType].End + 1) < address + length)
      {
        string msg = string.Format("Read got invalid address: {0} out of range [{1}; {2}]", address.ToString(), Addresses[addressType].Start, Addresses[addressType].End);
        LogBook.Add(LogCategory.Error, LogType.Error, msg);
      }
      else
      {
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Log data to log server if activated
    /// </summary>
    /// <param name="parData2Log">logdata processed by thread</param>
    /// <param name="parLogServer">Log server</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exception thrown but used as optional logging parameter")]
    private void LogAddDataHandler(ILogData parData2Log, ILogServer parLogServer)
    {
      try
      {
        // Convert input parameters
        MasterRemoteControlLogData logData = parData2Log as MasterRemoteControlLogData;
        LogServerDataBase logServer = parLogServer as LogServerDataBase;

        // If server is started create and write data base entry
        if (logData != null && logServer != null && logServer.LogDataBase != null)
        {
          // setup database table entry
          DataBaseTableValue tableValue = new DataBaseTableValue("Logs");
          // The time is stored as text with milliseconds, for example "05.03.2021 14:07:09.123".
          tableValue.AddValue("LogTime", logData.Time.ToString("dd.MM.yyyy HH:mm:ss.fff"));
          tableValue.AddValue("LogResult", logData.Result.ToString());
          tableValue.AddValue("LogTxt", logData.Txt ?? string.Empty);
          tableValue.AddValue("Loglength", logData.DataLength);

          if (logData.Data() != null && logData.Data().Length > 0)
          {
            try
            {
              // Bytes are stored as two-digit hex separated by spaces, for example "02 06 1E".
              // Trim removes the trailing space.
              string newData = string.Join(string.Empty, Array.ConvertAll(logData.Data(), b => b.ToString("X2") + " ")).Trim();
              tableValue.AddValue("LogData", newData ?? string.Empty);
            }
            catch (Exception ex)
            {
              LogBook.Add(LogType.Error, ex);
            }
          }

          // and write to server
          logServer.LogDataBase.Write(tableValue);
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// Start logging
    /// </summary>
    /// <param name="param">Object specific parameter (here the path and  bin or txt)</param>
    /// <param name="parLogServer">Logserver invoking the callback (here on type datebase)</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Log any error")]
    private void LogStartHandler(object param, ILogServer parLogServer)
    {
      try
      {
        // Convert input parameters
        string loggingPath = param as string;
        LogServerDataBase logServer = parLogServer as LogServerDataBase;

        if (loggingPath != null && logServer != null)
        {
          // Use predefined database technology
          DataBase logDataBase = new MicrosoftAccess();

          // Set server parameters
          logServer.MaxLogFiles = 50;
          logServer.LogFileDirectory = loggingPath;
          logServer.OldLogFileSubDirectory = OldFolderName;
          logServer.LogBaseFileName = LogbookFileName;

          // Add other log informations
          string fileNameWithoutExtension = logServer.CreateLogFileNameWithoutExtension();
          logDataBase.Connect(loggingPath, fileNameWithoutExtension);

          // Create table log
          logDataBase.CreateTable(CreateTableLog());

          // Set log server data base
          logServer.LogDataBase = logDataBase;

          // Add information
          string.Format("User({0}) Computer ({1}) Domain({2})", Environment.UserName, Environment.MachineName, Environment.UserDomainName);
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// Stop logging
    /// </summary>
    /// <param name="parLogServer">Logserver invoking the callback (here on type datebase)</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Log any error")]
    private void LogStopHandler(ILogServer parLogServer)
    {
      try
      {
        // Convert input parameters
        LogServerDataBase logServer = parLogServer as LogServerDataBase;

        // Stop data base access
        if (logServer != null)
        {
          if (logServer.LogDataBase != null)
          {
            // Only the database connection is closed here.
            logServer.LogDataBase.Disconnect();
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// Add Log
    /// </summary>
    /// <param name="result">result to log</param>
    /// <param name="txt">text to log</param>
    /// <param name="data">data to log</param>
    /// <param name="dataLength">data length to log</param>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exception thrown but used as optional logging parameter")]
    private void LogAdd(Syrovio.Port.IOResult result, string txt, byte[] data, int dataLength)
    {
      try
      {
        if (this.portMasterRemoteControl != null && this.portMasterRemoteControl.LogServer != null)
        {
          // Create log data
          using (MasterRemoteControlLogData logData = new MasterRemoteControlLogData(DateTime.Now, result, txt, data, dataLength))
          {
            this.portMasterRemoteControl.LogServer.Add(logData);
          }
        }
      }
      catch (Exception ex)
      {
        LogBook.Add(LogType.Error, ex);
      }
    }

    /// <summary>
    /// Pinging with ping version from dali version to support all driers
    /// </summary>
    /// <returns>Array for pinging, null if pinging is not allowed</returns>
    private byte[] PingCmdCreateDelegateHandler()
    {
      byte[] pingCommand = null;

      // Ping only memory version
      if (this.pinging == true && this.portMasterRemoteControl != null)
      {
        // The ping is a program info request with identifier 0, the same telegram GetProgramInfo
        // sends. Returning null while pinging is off means no ping telegram is produced.
        pingCommand = Tools.StructToArray.Convert(new ProgramInfoRequest(0));
      }

      return pingCommand;
    }

    /// <summary>
    /// Check all incoming pings with ping version from dali version to support all driers
    /// </summary>
    /// <param name="pingAnswer">Result from port</param>
    /// <param name="pingAnswerLength">Result length from port</param>
    /// <returns>True if pinging is ok, false otherwise</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "No exception thrown but used as optional logging parameter")]
    private bool PingCmdCheckDelegateHandler(byte[] pingAnswer, int pingAnswerLength)
    {
      bool result = false;

      if (pingAnswer != null)
      {
        // Only for memory pinging
        if (this.pinging == true)
        {
          // Check data
          ProgramInfoReply enableAnswer = pingAnswer.Take(pingAnswerLength).ToArray();

          // Check result and Szenario
          if (enableAnswer.Ack == Ack && enableAnswer.ChkB == CheckByte(enableAnswer.Data) && enableAnswer.Data.Identifier == 0x00 && enableAnswer.Data.MaxMemory == 0x02 && enableAnswer.Data.Memories[0].MemoryType == 0x02)
          {
            // Check EEPOM
            if (enableAnswer.Data.Memories[0].Address == Addresses[AddressingTypes.EEPROM].Start && enableAnswer.Data.Memories[0].Size == 256)
            {
              // Check ConfigRegister
              if (enableAnswer.Data.Memories[1].MemoryType == 0xA0 && (enableAnswer.Data.Memories[1].Address & 0xFFE0) == 0x2020)
              {
                // Everything ok => found master remote control
                result = true;
              }
            }
          }
        }
        else
        {
          // While pinging is off, any non-null answer counts as a good ping.
          result = true;
        }
      }

      return result;
    }

    /// <summary>
    /// starts sync thread pinging
    /// </summary>
    private void StartSyncPing()
    {
      this.syncCommandCancellation = new CancellationTokenSource();
      this.pingTask = Task.Factory.StartNew(
        state =>
        {
          bool answerSync = true;
          ((CancellationToken)state).ThrowIfCancellationRequested();

          // is still open
          byte[] result;
          int resultSize;

          // send request
          while (answerSync)
          {
            // The loop repeats the 0x16 request every SyncTimeout (300) ms for as long as valid
            // replies arrive. It ends on the first failed or malformed reply. A valid reply is at
            // least 8 bytes long, starts with 0x02 and has 0x03 at offset 7.
            answerSync = false;
            byte[] switchOn = new byte[] { 0x16 };
            int resultLength = 1;

            if (this.Write(switchOn, resultLength, out result, out resultSize) == IOResult.Ack)
            {
              if (resultSize != 0 && result != null && resultSize >= 8 && result[0] == 0x02 && result[7] == 0x03)
              {
                // correct version
                this.portMasterRemoteControl.ProtocolVersionMajor = result[1];
                this.portMasterRemoteControl.ProtocolVersionMinor = result[2];
                BitConverter.ToUInt16(result, 3);
                BitConverter.ToUInt16(result, 5);

                // Get answer, try again
                answerSync = true;
              }
            }

            // Resync yet?
            if (answerSync == true)
            {
              Thread.Sleep(SyncTimeout);
            }
          }

          return;
        },
        this.syncCommandCancellation.Token,
        this.syncCommandCancellation.Token);
    }

    /// <summary>
    /// Pinging to read device information
    /// </summary>
    /// <returns>Ack or Nack</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exception thrown but used as optional logging parameter")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "WARNING")]
    private IOResult ReadDeviceInformationDelegateHandler()
    {
      IOResult result = IOResult.MemberStateError;
      if (this.IsConnected())
      {
        // enable
        bool enable = true;
        if (this.Enable(enable) == IOResult.Ack)
        {
          // read user id information
          byte[] dataUserId = null;
          // This goes through the public Read, so it also performs the program info, enable and
          // LED steps. All eight user ID bytes, from 0x00200000 to 0x00200007, are read.
          result = this.Read(AddressingTypes.UserId, 0x00200000, 8, out dataUserId);
          if (result == IOResult.Ack)
          {
            // The user ID must be seven zero bytes followed by 0x01. Any other content fails the
            // device check with ParamInvalid.
            byte[] expected = new byte[8];
            expected[7] = 0x01;
            if (!dataUserId.SequenceEqual(expected))
            {
              result = IOResult.ParamInvalid;
            }
          }

          // read firmware version
          if (result == IOResult.Ack)
          {
            // The firmware version is stored in two bytes inside the EEPROM Settings section: the
            // major version at 0x00F00021 and the minor version at 0x00F00022.
            result = this.Read(AddressingTypes.EEPROM, 0x00F00021, 2, out dataUserId);
            if (result == IOResult.Ack)
            {
              this.portMasterRemoteControl.FirmwareVersionMajor = dataUserId[0];
              this.portMasterRemoteControl.FirmwareVersionMinor = dataUserId[1];
            }
          }

          // disable
          bool disable = false;
          // Disable is sent whether or not the reads succeeded, and its result does not change the
          // returned value.
          this.Enable(disable);
        }
      }

      return result;
    }

    /// <summary>
    /// Pinging to read device communication version
    /// </summary>
    /// <returns>Ack or Nack</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exception thrown but used as optional logging parameter")]
    private IOResult ReadDeviceCommunicationVersionDelegateHandler()
    {
      IOResult pingResult = IOResult.MemberStateError;
      byte[] pingSend = { 0x16 };

      if (this.IsConnected())
      {
        byte[] recData = null;
        int recDataLength = 0;

        // send pinging
        pingResult = this.portMasterRemoteControl.Write(pingSend, pingSend.Length, out recData, out recDataLength);
        if (pingResult == IOResult.Ack)
        {
          this.portMasterRemoteControl.ProtocolVersionMajor = recData[2];
          this.portMasterRemoteControl.ProtocolVersionMinor = recData[3];
        }
      }

      return pingResult;
    }

    /// <summary>
    /// Checks if port is opened
    /// </summary>
    /// <returns>True if port is opened, false otherwise</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "No objects")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "No objects")]
    private bool IsConnected()
    {
#pragma warning disable SA1313 // ParameterNamesMustBeginWithLowerCaseLetter
      // A null port counts as not connected.
      bool result = this.portMasterRemoteControl != null && this.portMasterRemoteControl.IsConnected();
#pragma warning restore SA1313 // ParameterNamesMustBeginWithLowerCaseLetter

      return result;
    }

    /// <summary>
    /// Get program status
    /// </summary>
    /// <param name="identifier">1 = users algorithm, 0 = status machine</param>
    /// <returns>State on MasterRemoteControl stored in enum IOResult</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "No exception thrown but used as optional logging parameter")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "WARNING")]
    private IOResult GetProgramInfo(byte identifier)
    {
      IOResult ioResult = IOResult.ParamInvalid;

      // Write to port -> call Write function
      byte[] receiveBuffer = null;
      int receiveSize = 0;
      byte[] enableRequest = Tools.StructToArray.Convert(new ProgramInfoRequest(identifier));
      ioResult = this.Write(enableRequest, enableRequest.Length, out receiveBuffer, out receiveSize);
      if (ioResult == IOResult.Ack)
      {
        // An Ack from the port only means that the transfer worked. The reply still has to carry
        // 'A' and a matching check byte.
        ioResult = IOResult.ParamInvalid;

        // Read data and check data
        if (receiveSize != 0)
        {
          // Get answer
          ProgramInfoReply progInfoAnswer = receiveBuffer;

          // Check result
          if (progInfoAnswer.Ack == Ack && progInfoAnswer.ChkB == CheckByte(progInfoAnswer.Data))
          {
            // case 0 == status machine; case 1 == user algorithm;
            switch (identifier)
            {
              // Only identifier 0 is evaluated. Any other identifier is logged, and the result
              // stays ParamInvalid.
              case 0x00:
                ioResult = this.CheckProgramInfoIdentifier0(progInfoAnswer.Data);
                break;

              default:
                LogBook.Add(LogCategory.Information, LogType.Error, "GetProgramInfo(" + identifier.ToString() + ")");
                break;
            }
          }
        }
      }

      return ioResult;
    }

    /// <summary>
    /// Check enable request
    /// </summary>
    /// <param name="data">the emable answer to check</param>
    /// <returns>result (Ack or ParamInvalid)</returns>
    private IOResult CheckProgramInfoIdentifier0(ProgramInfoReplyUserData data)
    {
      IOResult result = IOResult.ParamInvalid;

      // Check program infos
      if (data.Identifier == 0x00 && data.MaxMemory == 0x02 && data.Memories[0].MemoryType == 0x02)
      {
        if (data.Memories[0].Address == Addresses[AddressingTypes.EEPROM].Start && data.Memories[0].Size == 256)
        {
          MemoryStructure device = data.Memories[1];
          result = this.CheckProgramInfoDeviceId(device);
        }
      }

      return result;
    }

    /// <summary>
    /// Check enable request
    /// </summary>
    /// <param name="memory">The configuratio memeory</param>
    /// <returns>result (Ack or ParamInvalid)</returns>
    private IOResult CheckProgramInfoDeviceId(MemoryStructure memory)
    {
      IOResult result = IOResult.ParamInvalid;

      // Check program infos
      if (memory.MemoryType == 0xA0 && (memory.Address & 0xFFE0) == 0x2020)
      {
        result = IOResult.Ack;
      }

      return result;
    }

    /// <summary>
    /// Enable driver
    /// </summary>
    /// <param name="enable">true to enable the drivers, false else</param>
    /// <returns>result</returns>
    private IOResult Enable(bool enable)
    {
      IOResult result = IOResult.ParamInvalid;

      // Write to port -> call Write function
      byte[] receiveBuffer = null;
      int receiveSize = 0;
      byte[] enableRequest = Tools.StructToArray.Convert(new EnableRequest(enable));
      result = this.Write(enableRequest, enableRequest.Length, out receiveBuffer, out receiveSize);
      if (receiveSize != 0 && result == IOResult.Ack)
      {
        // Check result
        EnableReply enableAnswer = Tools.StructToArray.Convert<EnableReply>(receiveBuffer.Take(receiveSize).ToArray());
        // The port result alone is not enough: the reply's acknowledge byte must also be 'A'.
        if (enableAnswer.Ack != Ack)
        {
          // false answer
          result = IOResult.ParamInvalid;
        }
      }

      return result;
    }

    /// <summary>
    /// Switch on or off the LED
    /// Only works with recent Firmware (1.10)
    /// </summary>
    /// <param name="on">true to switch the LED on, false to switch it off</param>
    /// <returns>result</returns>
    private IOResult Led(bool on)
    {
      IOResult result = IOResult.ParamInvalid;

      // Write to port -> call Write function
      byte[] receiveBuffer = null;
      int receiveSize = 0;
      byte[] ledRequest = Tools.StructToArray.Convert(new SettingsRequest(on));
      result = this.Write(ledRequest, ledRequest.Length, out receiveBuffer, out receiveSize);
      if (receiveSize != 0 && result == IOResult.Ack)
      {
        // Check result
        SettingsReply ledAnswer = Tools.StructToArray.Convert<SettingsReply>(receiveBuffer.Take(receiveSize).ToArray());
        // The reply's acknowledge byte must be 'A' for the LED switch to count as done.
        if (ledAnswer.Ack != Ack)
        {
          // false answer
          result = IOResult.ParamInvalid;
        }
      }

      return result;
    }

    /// <summary>
    /// To allow or disable pinging
    /// </summary>
    /// <param name="enable">true to allow, false to disable</param>
    private void Pinging(bool enable)
    {
      // Ping only memory version
      this.pinging = enable;
    }

    /// <summary>
    /// Write EEPROM data
    /// </summary>
    /// <param name="addressType">address type</param>
    /// <param name="address">address</param>
    /// <param name="data">data</param>
    /// <returns>result</returns>
    private IOResult WriteInternal(AddressingTypes addressType, uint address, byte[] data)
    {
      IOResult result = IOResult.Ack;
      // A write frame is 12 bytes plus its payload: Stx, Length, two command bytes, six bytes of
      // memory type, address and count, then the check byte and Etx. Subtracting 12 keeps each
      // frame within MaxSendSize. Example: MaxSendSize 64 allows 52 data bytes per frame, so 100
      // bytes go out as 52 then 48.
      int maxSendSize = this.portMasterRemoteControl.MaxSendSize - 12;
      int dataLengthRemaining = data.Length;
      uint currentAddress = address;

      // Do till all data is writen
      int currentPos = 0;
      while (dataLengthRemaining > 0 && result == IOResult.Ack)
      {
        byte[] receiveBuffer = null;
        int receiveSize = 0;
        int currentCount = Math.Min(dataLengthRemaining, maxSendSize);

        // Write to port -> call Write function
        byte[] writeBytes = new WriteRequest((byte)addressType, currentAddress, data.Skip(currentPos).Take(currentCount).ToArray());
        result = this.Write(writeBytes, writeBytes.Length, out receiveBuffer, out receiveSize);
        if (receiveSize != 0 && result == IOResult.Ack)
        {
          byte[] arrayToStruct = receiveBuffer.Take(receiveSize).ToArray();
          WriteReply answer = Tools.StructToArray.Convert<WriteReply>(arrayToStruct);
          if (answer.Ack != Ack)
          {
            result = IOResult.ParamInvalid;
          }

          // adjust variables
          currentPos += currentCount;
          dataLengthRemaining -= currentCount;
          currentAddress += (uint)currentCount;
        }
        else if (result == IOResult.Ack)
        {
          result = IOResult.ParamInvalid;
        }
      }

      return result;
    }

    /// <summary>
    /// Read internal data from the driver
    /// </summary>
    /// <param name="addressType">Type of addressing. Only the given types by AddressingTypes are allowed</param>
    /// <param name="address">Address within the AddressingType</param>
    /// <param name="length">Length of data</param>
    /// <param name="data">the requested data</param>
    /// <returns>result of operation</returns>
    private IOResult ReadInternal(AddressingTypes addressType, uint address, int length, out byte[] data)
    {
      IOResult result = IOResult.Ack;

      // A read reply is 13 bytes plus its payload, because it carries an Ack byte that the request
      // lacks. Each chunk is sized so the reply, not the request, fits in MaxSendSize. Example:
      // MaxSendSize 64 allows 51 bytes per reply.
      int maxSendSize = this.portMasterRemoteControl.MaxSendSize - 13;
      byte[] readData = new byte[length];
      int dataLengthRemaining = length;
      uint startAddress = address;

      // Do till all data readed
      int currentPos = 0;
      bool readResult = true;
      while (dataLengthRemaining > 0 && readResult != false && result == IOResult.Ack)
      {
        byte[] receiveBuffer = null;
        int receiveSize = 0;
        int curCount = Math.Min(dataLengthRemaining, maxSendSize);

        // Write to port -> call Write function
        byte[] readBuffer = new ReadRequest((byte)addressType, startAddress, curCount);
        result = this.Write(readBuffer, readBuffer.Length, out receiveBuffer, out receiveSize);
        if (result == IOResult.Ack && receiveSize != 0)
        {
          ReadReply answer = receiveBuffer;
          readResult = answer.Ack == Ack;
          // The check byte covers the user data only: type, address, count and data.
          readResult &= answer.ChkB == CheckByte(answer.Data);
          if (readResult != true || answer.Data.Length == 0)
          {
            result = IOResult.ParamInvalid;
          }

          // The position and address advance by the count the device reports in its reply, not by
          // the count that was requested.
          Array.Copy(answer.Data.Data, 0, readData, currentPos, answer.Data.Length);

          // adjust variables
          currentPos += answer.Data.Length;
          dataLengthRemaining -= answer.Data.Length;
          startAddress += answer.Data.Length;
        }
        else if (result == IOResult.Ack)
        {
          result = IOResult.ParamInvalid;
        }
      }

      // Copy result
      data = readData;

      return result;
    }
    #endregion
  }
}
