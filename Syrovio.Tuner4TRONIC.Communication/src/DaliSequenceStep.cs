namespace Syrovio.Tuner4TRONIC.Communication
{
    using System;
    using System.Text;
    using Syrovio.Tuner4TRONIC.Common;
    using System.Globalization;

    /// <summary>
    /// One Step of Dali Sequence
    /// </summary>
    public class DaliSequenceStep
    {
        private CommandType commandType;

        /// <summary>
        /// Function Nr of Step
        /// </summary>
        private int functionNr = 1;

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        public DaliSequenceStep()
        {
            // The parameterless constructor sets only the command type, so Type and all bytes keep
            // their default values.
            this.commandType = CommandType.Other;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="dataByte">Byte of data packet</param>
        public DaliSequenceStep(byte dataByte)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = 0x48;
            // The data byte is stored with its bit order reversed by Binary.ReverseByte before it
            // is sent.
            this.HighByte = Binary.ReverseByte(dataByte);
        }


      /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="highByte">high byte (B3)</param>
        /// <param name="lowByte">low byte (B2)</param>
        /// <param name="comments">comments</param>
        /// <param name="functionNR">Function Nr</param>
        /// <param name="expectedAnswer">Expected value of answer</param>
        public DaliSequenceStep(
            byte highByte, byte lowByte, string comments, int functionNR = 1, byte expectedAnswer = 0x00)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = 0x30;
            this.HighByte = highByte;
            this.LowByte = lowByte;
            this.Comment = comments;
            // The expectedAnswer argument is stored as ExpectedValue.
            this.ExpectedValue = expectedAnswer;
            this.functionNr = functionNR;
                  
      }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="highByte">high byte (B3)</param>
        /// <param name="lowByte">low byte (B2)</param>
        /// <param name="comments">comments</param>
        /// <param name="functionNR">Function Nr</param>
        /// <param name="expectedAnswer">Expected value of answer</param>
        public DaliSequenceStep(
            byte highByte, byte lowByte, string comments, byte expectedAnswer, byte andValue, byte orValue, int functionNR = 1)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = 0x30;
            this.HighByte = highByte;
            this.LowByte = lowByte;
            this.Comment = comments;
            this.functionNr = functionNR;
            this.ExpectedValue = expectedAnswer;
            this.Bit_AND = andValue;
            this.Bit_OR = orValue;
        }

      /// <summary>
      /// The expectedAnswer argument is stored as ExpectedValue. Every other field comes from the USB layout at offset.
      /// </summary>
      public DaliSequenceStep(byte[] data, byte offset,  byte expectedAnswer = 0x00)
      {
          this.commandType = CommandType.Other;
          this.FromUsbBinary(data,offset);
          this.ExpectedValue = expectedAnswer;
      }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="port">Nr of Port</param>
        /// <param name="type">Type (Step / Block)</param>
        /// <param name="param0">Byte 3</param>
        public DaliSequenceStep(byte port, TypeDaliSequenceStepType type, byte param0)
        {
            this.commandType = CommandType.Other;
            this.Port = port;
            this.Type = type;
            this.DaliType = param0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="bitSize">Total number of bits to clock out</param>
        /// <param name="stopbit">If true a stopbit will be awaited</param>
        /// <param name="data">The data</param>
        public DaliSequenceStep(byte bitSize, bool stopbit, uint data)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = bitSize;
            // The stopbit flag is ORed into bit 0x20 of DaliType, so bitSize must stay below 0x20
            // or the two fields mix.
            if (stopbit)
            {
                this.DaliType |= 0x20;
            }

            // The payload is left-aligned in 24 bits. For example, bitSize 16 with data 0x1234
            // shifts left by 8 to 0x123400, which gives HighByte 0x12, LowByte 0x34 and ThirdByte
            // 0x00. With bitSize above 24 no shift is done and bits above 24 are dropped.
            if (bitSize < 24)
            {
                data <<= (24 - bitSize);
            }

            this.HighByte = (byte)((data & 0x00FF0000) >> 16);
            this.LowByte = (byte)((data & 0x0000FF00) >> 8);
            this.ThirdByte = (byte)(data & 0x000000FF);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="highByte">high byte (B3)</param>
        /// <param name="lowByte">low byte (B2)</param>
        /// <param name="vendor">If true first byte = 0x80 else 0x00</param>
        public DaliSequenceStep(byte highByte, byte lowByte, bool vendor)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = 0x11;
            this.HighByte = highByte;
            this.LowByte = lowByte;
            if (vendor)
            {
                this.ThirdByte = 0x80;
            }
            else
            {
                this.ThirdByte = 0x00;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="highByte">high byte (B3)</param>
        /// <param name="lowByte">low byte (B2)</param>
        /// <param name="thirdbyte">3rd byte</param>
        public DaliSequenceStep(byte highByte, byte lowByte, byte thirdbyte)
        {
            this.commandType = CommandType.Other;
            this.Type = TypeDaliSequenceStepType.Data;
            this.DaliType = 0x38;
            this.HighByte = highByte;
            this.LowByte = lowByte;
            this.ThirdByte = thirdbyte;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="port">Nr of Port</param>
        /// <param name="type">Type (Step / Block)</param>
        /// <param name="param0">Byte 3</param>
        /// <param name="param1">Byte 4</param>
        public DaliSequenceStep(byte port, TypeDaliSequenceStepType type, byte param0, byte param1)
        {
            this.commandType = CommandType.Other;
            this.Port = port;
            this.Type = type;
            this.DaliType = param0;
            this.HighByte = param1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequenceStep"/> class.
        /// </summary>
        /// <param name="port">Nr of Port</param>
        /// <param name="type">Type (Step / Block)</param>
        /// <param name="param0">Byte 3</param>
        /// <param name="param1">Byte 4</param>
        /// <param name="param2">Byte 5</param>
        public DaliSequenceStep(byte port, TypeDaliSequenceStepType type, byte param0, byte param1, byte param2)
        {
            this.commandType = CommandType.Other;
            this.Port = port;
            this.Type = type;
            this.DaliType = param0;
            this.HighByte = param1;
            this.LowByte = param2;
        }

        public CommandType CommandType
        {
            get { return this.commandType; }
            set { this.commandType = value; }
        }

        public bool IgnoreVerification { get; set; }

        public string DaliCommand { get; set; }
        
        // DALI type (byte 3)  
        public byte DaliType { get; set; }
        public string Comment { get; set; }

        public byte HighByte { get; set; }

        public byte LowByte { get; set; }

        /// <summary>
        /// Gets or sets funtion Nr.
        /// </summary>
        public int FuntionNr
        {
            get { return this.functionNr; }
            set { this.functionNr = value; }
        }

        /// <summary>
        /// Gets or sets memory address
        /// </summary>
        public byte MemAddress { get; set; }
        
        /// <summary>
        /// Gets or sets expected answer to the execution of step
        /// </summary>
        public byte ExpectedValue { get; set; }

        /// <summary>
        /// Gets or sets memory bank
        /// </summary>
        public byte MemBank { get; set; }

        /// <summary>
        /// Gets or sets data of data block
        /// </summary>
        public byte[] ParamData { get; set; }

        /// <summary>
        /// Gets or sets bus Port
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// Gets or sets byte 5
        /// </summary>
        public byte ThirdByte { get; set; }

        /// <summary>
        /// Gets or sets type
        /// </summary>
        public TypeDaliSequenceStepType Type { get; set; }

        public byte Bit_AND { get; set; }
        public byte Bit_OR { get; set; }

        /// <summary>
        /// Add one step by data block
        /// </summary>
        /// <param name="index">Index inside the block</param>
        /// <param name="step">Sequence step</param>
        /// <returns>True when added</returns>
        public bool AddBlockStep(byte index, DaliSequenceStep step)
        {
            // Only Data steps can be packed, and a null step is rejected rather than thrown on.
            if (step == null || step.Type != TypeDaliSequenceStepType.Data)
            {
                return false;
            }

            // The first accepted step creates the payload and records its index as the block's
            // start index in ThirdByte.
            if (this.ParamData == null)
            {
                this.ParamData = new byte[52];
                this.ThirdByte = index;
            }
            else if (this.ThirdByte + this.LowByte != index)
            {
                return false;
            }

            // Each packed step takes four bytes at 4 * LowByte, in the order DaliType, HighByte,
            // LowByte, ThirdByte, so the 52-byte buffer holds at most 13 steps. For example, the
            // third step added (LowByte 2) fills bytes 8 to 11. A fourteenth step would index past
            // the buffer and throw.
            this.ParamData[0 + (4 * this.LowByte)] = step.DaliType;
            this.ParamData[1 + (4 * this.LowByte)] = step.HighByte;
            this.ParamData[2 + (4 * this.LowByte)] = step.LowByte;
            this.ParamData[3 + (4 * this.LowByte)] = step.ThirdByte;
            this.LowByte++;
            return true;
        }

        /// <summary>
        /// Get from binary..
        /// </summary>
        /// <param name="data">binary data</param>
        /// <param name="offset">offset in data</param>
        public void FromUsbBinary(byte[] data, byte offset)
        {
            byte i = 0;
            // A cast to an enum never throws, so an undefined type value is kept as it is. Only an
            // index outside the array reaches the catch, and the next read then throws anyway.
            try
            {
                this.Type = (TypeDaliSequenceStepType)data[offset];
            }
            catch
            {
                this.Type = TypeDaliSequenceStepType.Start;
            }
            
            this.Port = data[1 + offset];
            this.DaliType = data[2 + offset];
            this.HighByte = data[3 + offset];
            this.LowByte = data[4 + offset];
            this.ThirdByte = data[5 + offset];

            // Only AnswerBlock frames carry a payload, so for other types ParamData keeps its
            // previous value.
            if (this.Type != TypeDaliSequenceStepType.AnswerBlock)
            {
                return;
            }

            // The payload is copied byte by byte up to 52 bytes. If the source ends early, the
            // rest of ParamData stays zero and no exception is raised.
            this.ParamData = new byte[52];
            for (; i < this.ParamData.Length; ++i)
            {
                if (6 + offset + i >= data.Length)
                {
                    return;
                }

                this.ParamData[i] = data[6 + offset + i];
            }
        }

        /// <summary>
        /// Make the binary..
        /// </summary>
        /// <param name="data">binary target</param>
        /// <param name="offset">offset in target</param>
        /// <returns>true if done. if error return false</returns>
        public bool ToBinary(byte[] data, byte offset)
        {
            // The header needs six bytes from offset on. A shorter or null target returns false
            // and is left untouched.
            if (data == null || data.Length < 6 + offset)
            {
                return false;
            }

            data[offset] = (byte)this.Type;
            data[1 + offset] = this.Port;
            data[2 + offset] = this.DaliType;
            data[3 + offset] = this.HighByte;
            data[4 + offset] = this.LowByte;
            data[5 + offset] = this.ThirdByte;

            // The payload is copied only as far as both the target and ParamData reach, so a short
            // target truncates it without reporting an error.
            if (this.ParamData != null)
            {
                for (int i = 0; i < data.Length - 6 - offset; i++)
                {
                    if (i >= this.ParamData.Length)
                    {
                        break;
                    }

                    data[6 + offset + i] = this.ParamData[i];
                }
            }

            return true;
        }

        /// <summary>
        /// Stringify this.
        /// </summary>
        /// <returns>well formed string</returns>
        public override string ToString()
        {
            var s = new StringBuilder();
            byte t;

            // The port numbers 0 to 3 are shown as the letters A to D, and any other value is
            // shown as a question mark.
            switch (this.Port)
            {
                case 0x00: s.Append("A: "); break;
                case 0x01: s.Append("B: "); break;
                case 0x02: s.Append("C: "); break;
                case 0x03: s.Append("D: "); break;
                default: s.Append("?: "); break;
            }

            s.Append(this.Type);
            switch (this.Type)
            {
                case TypeDaliSequenceStepType.Start:
                    s.Append(", Nr=");
                    s.Append(this.DaliType);
                    s.Append(", Priority=");
                    s.Append(this.HighByte);
                    break;
                case TypeDaliSequenceStepType.Data:
                    t = this.DaliType;
                    switch (t)
                    {
                        case 0x11:
                            s.Append(", ");
                            t = this.HighByte; s.Append(t.ToString("X2"));
                            s.Append("+"); t = this.LowByte; s.Append(t.ToString("X2"));
                            s.Append("+"); t = this.ThirdByte; s.Append(t.ToString(CultureInfo.InvariantCulture));
                            break;
                        case 0x30:
                            s.Append(", ");
                            t = this.HighByte; s.Append(t.ToString("X2"));
                            s.Append("+"); t = this.LowByte; s.Append(t.ToString("X2"));
                            break;
                        case 0x38:
                            s.Append(", ");
                            t = this.HighByte; s.Append(t.ToString("X2"));
                            s.Append("+"); t = this.LowByte; s.Append(t.ToString("X2"));
                            s.Append("+"); t = this.ThirdByte; s.Append(t.ToString("X2"));
                            break;
                    }

                    // This marker is appended after every Data step, including DaliType values
                    // that are not decoded above.
                    s.Append(", ?");
                    break;
              // In a data-block start, the low four bits of HighByte give the priority and bit
              // 0x80 marks it for sending. LowByte is the step count and ThirdByte the start
              // index, as filled in by AddBlockStep.
              case TypeDaliSequenceStepType.StartDataBlock:
                    s.Append(", Nr = ");
                    s.Append(this.DaliType);
                    s.Append(", Priorität = ");
                    s.Append(this.HighByte & 0x0F);
                    s.Append(", Size = ");
                    s.Append(this.LowByte);
                    s.Append(", Index = ");
                    s.Append(this.ThirdByte);
                    if ((this.HighByte & 0x80) != 0)
                    {
                        s.Append(", Send");
                    }

                    break;
                case TypeDaliSequenceStepType.Start_Cancel:
                    s.Append(", Index=");
                    s.Append(this.DaliType);
                    s.Append(", Error=");
                    s.Append(this.HighByte);
                    break;
                case TypeDaliSequenceStepType.Data_Ack:
                    s.Append(", Index=");
                    s.Append(this.DaliType);
                    break;
                case TypeDaliSequenceStepType.Finish:
                    s.Append(", n=");
                    s.Append(this.DaliType);
                    s.Append(", trials=");
                    s.Append(this.HighByte);
                    s.Append(", Info=");
                    s.Append(this.LowByte);
                    break;
                case TypeDaliSequenceStepType.Cancel:
                    s.Append(", n=");
                    s.Append(this.DaliType);
                    s.Append(", error=");
                    s.Append(this.HighByte);
                    break;
                case TypeDaliSequenceStepType.Answer:
                    s.Append(", Index=");
                    s.Append(this.DaliType);
                    t = this.HighByte;
                    // For an Answer, HighByte selects the form: 0x02 carries the value in LowByte,
                    // 0x03 and 0x04 print a word, and other values print no detail.
                    switch (t)
                    {
                        case 0x02:
                            s.Append(", ");
                            t = this.LowByte;
                            s.Append(t.ToString("X2"));
                            break;
                        case 0x03:
                            s.Append(", Nothing");
                            break;
                        case 0x04:
                            s.Append(", Error");
                            break;
                        default:
                            break;
                    }

                    s.Append(", ?");
                    break;
                case TypeDaliSequenceStepType.AnswerBlock:
                    s.Append(", Size = ");
                    t = this.DaliType; s.Append(t.ToString(CultureInfo.InvariantCulture));
                    s.Append(", Index = ");
                    t = this.HighByte; s.Append(t.ToString(CultureInfo.InvariantCulture));
                    break;
                case TypeDaliSequenceStepType.Send:
                    break;
                case TypeDaliSequenceStepType.Abort:
                    break;
                case TypeDaliSequenceStepType.AbortOk:
                    break;
                default:
                    break;
            }

            // The extra fields are appended with no separator, so the text is meant for logs
            // rather than for parsing.
            s.Append("Addition Info: " + "Comment = " + this.Comment);
            s.Append("Addition Info: " + "MemAddress = " + this.MemAddress);
            s.Append("Addition Info: " + "MemBank = " + this.MemBank);
            s.Append("Addition Info: " + "Exp. Val = " + this.ExpectedValue);
            s.Append("Addition Info: " + "Dali Command = " + this.DaliCommand);
            s.Append("Addition Info: " + "Dali Type = " + this.DaliType);

            return s.ToString();
        }
    }
}
