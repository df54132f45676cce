using System;
using System.Text;
using Syrovio.Tuner4TRONIC.Common;


namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Zeitevent für die Sendung zum TBD
    /// </summary>
    public class DaliEvent
    {
        #region Fields

        /// <summary>
        /// Cached length of the serialised text form, computed once on first read of ItemLength;
        /// zero means not yet computed.
        /// </summary>
        private static int length;

        #endregion

        #region Constructors

        /// <summary>
        /// Typischer Konstruktor
        /// </summary>
        public DaliEvent() { }

        /// <summary>
        /// Kopien-Konstruktor
        /// </summary>
        /// <param name="daliEvent">daliEvent</param>
        public DaliEvent(DaliEvent daliEvent)
        {
            // Copy constructor only takes the Time of the source event; it builds a reply timeout
            // event one tick later, e.g. source Time 1000 gives Time 1001 with Delta 1.
            Delta = 1;
            Time = daliEvent.Time + Delta;
            Type = TypeDaliEventType.ReplyTimeOut;
            // Timeout events carry a fixed bit size of 8; no bytes of the source event are copied.
            BitSize = 8;
        }

        /// <summary>
        /// Konstruktor mit dem Eventtype ausgestattet
        /// </summary>
        /// <param name="type">eventtyp</param>
        public DaliEvent(TypeDaliEventType type) { Type = type; }

        /// <summary>
        /// Konstruktor mit dem Eventtype ausgestattet
        /// und einem Port (A = 0,B = 1,C = 2, D = 3)
        /// </summary>
        /// <param name="type">eventtyp</param>
        public DaliEvent(TypeDaliEventType type, byte port)
        {
            Type = type;
            // Port sits in the upper nibble of Flag, so this keeps any lower-nibble flag bits
            // already set.
            FlagPort = port;
        }

        /// <summary>
        /// Konstruktor mit den zwei Telegrammbytes
        /// </summary>
        /// <param name="highByte">high byte</param>
        /// <param name="lowByte">low byte</param>
        public DaliEvent(byte highByte, byte lowByte)
        {
            Type = TypeDaliEventType.TwoByte;
            B0 = highByte;
            B1 = lowByte;
        }

        /// <summary>
        /// Konstruktor mit den zwei Telegrammbytes
        /// </summary>
        /// <param name="highByte">high byte</param>
        /// <param name="lowByte">low byte</param>
        /// <param name="threeByte">three byte</param>
        public DaliEvent(byte highByte, byte lowByte, byte threeByte)
        {
            Type = TypeDaliEventType.ThreeByte;
            B0 = highByte;
            B1 = lowByte;
            B2 = threeByte;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="time">Zeitstempel</param>
        /// <param name="delta">Delta-Wert</param>
        /// <param name="type">Event-Typ</param>
        /// <param name="reply">Rückantwort</param>
        public DaliEvent(uint time, byte delta, TypeDaliEventType type, byte reply)
        {
            Time = time;
            Delta = delta;
            Type = type;
            B0 = reply;
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="time">Zeitstempel</param>
        /// <param name="delta">Delta-Wert</param>
        /// <param name="type">Event-Typ</param>
        /// <param name="highByte">MSB</param>
        /// <param name="lowByte">LSB</param>
        public DaliEvent(uint time, byte delta, TypeDaliEventType type, byte highByte, byte lowByte)
        {
            Time = time;
            Delta = delta;
            Type = type;
            B0 = highByte;
            B1 = lowByte;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliEvent"/> class.
        /// </summary>
        /// <param name="time">The time.</param>
        /// <param name="delta">The delta.</param>
        /// <param name="type">The type.</param>
        /// <param name="highByte">The high byte.</param>
        /// <param name="lowByte">The low byte.</param>
        /// <param name="vendorBit">if set to <c>true</c> [vendor bit].</param>
        public DaliEvent(uint time, byte delta, TypeDaliEventType type, byte highByte, byte lowByte, bool vendorBit)
        {
            Time = time;
            Delta = delta;
            Type = type;
            B0 = highByte;
            B1 = lowByte;
            // The vendor bit is stored in B2 as 1; when false, B2 keeps its default of 0.
            if (vendorBit)
            {
                B2 = 1;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the length of the item.
        /// </summary>
        /// <value>The length of the item.</value>
        public static int ItemLength
        {
            get
            {
                // Every field is fixed width hex, so the length of a default event equals the
                // length of any event: 1 + 8 fields x 2 + 8 for Time + 1 = 26.
                if (length == 0)
                {
                    //Ermittelt wird die maximale Länge des ToString Resultat
                    DaliEvent de = new DaliEvent();
                    // The field order here must match ToStringSerialise, or readers that slice the
                    // text by ItemLength will split it at the wrong places.
                    StringBuilder sb = new StringBuilder("<");
                    //Event Type 1 Byte 2 chars
                    sb.Append(((byte)de.Type).ToString("X2"));
                    //Byte Hi 1 Byte 2 chars
                    sb.Append(de.B0.ToString("X2"));
                    //Byte Lo 1 Byte 2 chars
                    sb.Append(de.B1.ToString("X2"));
                    //Byte 3 1 Byte 2 chars
                    sb.Append(de.B2.ToString("X2"));
                    //Flag 1 Byte 2 chars
                    sb.Append(de.Flag.ToString("X2"));
                    //Nr   1 Byte 2 chars 
                    sb.Append(de.Nr.ToString("X2"));
                    //Bitsize 1 Byte 2 chars 
                    sb.Append(de.BitSize.ToString("X2"));
                    //Delta 1 Byte 2 Chars
                    sb.Append(de.Delta.ToString("X2"));
                    //Time 4 Byte 8 Chars
                    sb.Append(de.Time.ToString("X8"));
                    sb.Append(">");
                    //Summe 26 chars
                    length = sb.Length;
                }
                return length;
            }
        }

        /// <summary>
        /// Gets or sets the b0.
        /// </summary>
        /// <value>The b0.</value>
        public byte B0 { get; set; }

        /// <summary>
        /// Gets or sets the b1.
        /// </summary>
        /// <value>The b1.</value>
        public byte B1 { get; set; }

        /// <summary>
        /// Gets or sets the b2.
        /// </summary>
        /// <value>The b2.</value>
        public byte B2 { get; set; }

        /// <summary>
        /// Gets or sets the size of the bit.
        /// </summary>
        /// <value>The size of the bit.</value>
        public byte BitSize { get; set; }

        /// <summary>
        /// Zeit-Differenz des aktuellen und vorherigem Zeitstempel
        /// </summary>
        public byte Delta { get; set; }

        /// <summary>
        /// Gets or sets the flag.
        /// </summary>
        /// <value>The flag.</value>
        public byte Flag { get; set; }

        /// <summary>
        /// Gets or sets the flag port.
        /// </summary>
        /// <value>The flag port.</value>
        public byte FlagPort
        {
            // Only the upper four bits of Flag are the port, so values read back range from 0 to
            // 15.
            get { return (byte)(Flag >> 4); }

            set
            {
                // Clear the old port bits first, keeping the lower nibble, before ORing in the new
                // port.
                Flag &= 0x0F;
                // Values above 15 lose their upper bits when shifted into a byte, e.g. port 17 is
                // stored as 1.
                Flag |= (byte)(value << 4);
            }
        }

        /// <summary>
        /// Nummerierung in der Kommunikationsüberwachung der Answerdaten
        /// </summary>
        public byte Nr { get; set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>The time.</value>
        public uint Time { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public TypeDaliEventType Type { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Klont sich selbst.
        /// </summary>
        /// <returns>Kopie</returns>
        public DaliEvent Clone()
        {
            // Field-for-field copy including Flag, so the port travels with the clone, unlike the
            // copy constructor.
            DaliEvent de = new DaliEvent()
                               {
                                   Time = Time,
                                   Delta = Delta,
                                   Type = Type,
                                   B0 = B0,
                                   B1 = B1,
                                   B2 = B2,
                                   BitSize = BitSize,
                                   Nr = Nr,
                                   Flag = Flag
                               };
            return de;
        }

        /// <summary>
        /// Transforms to binary.
        /// Wandelt sich in einem Streambyte Array
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public bool ToBinary(byte[] data, byte offset)
        {
            const UInt32 masklow = 0xFF;
            const UInt32 maskLowMid = 0xFF00;
            const UInt32 maskHighMid = 0xFF0000;
            const UInt64 maskHIGH = 0xFF000000;

            // The record needs 12 bytes from offset on; a null or too short buffer returns false
            // and writes nothing.
            if (data != null && data.Length >= 12 + offset)
            {
                // Byte layout is the same order as the text form: type, B0, B1, B2, Flag, Nr,
                // BitSize, Delta, then Time.
                data[0 + offset] = (byte)Type;
                data[1 + offset] = B0;
                data[2 + offset] = B1;
                data[3 + offset] = B2;
                data[4 + offset] = Flag;
                data[5 + offset] = Nr;
                data[6 + offset] = BitSize;
                data[7 + offset] = Delta;
                // Time is written least significant byte first, e.g. 0x12345678 becomes 78 56 34
                // 12.
                data[8 + offset] = (byte)((masklow & Time) >> 0);
                data[9 + offset] = (byte)((maskLowMid & Time) >> 8);
                data[10 + offset] = (byte)((maskHighMid & Time) >> 16);
                data[11 + offset] = (byte)((maskHIGH & Time) >> 24);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Zur Darstellung des Eventsytpen als String zur Ausgabe
        /// </summary>
        /// <returns>Darstellung des Events</returns>
        public override string ToString()
        {
            StringBuilder txt = new StringBuilder();

            // Ports 0 to 3 are shown as A to D; any other upper-nibble value is shown as "?".
            switch (FlagPort)
            {
                case 0: txt.Append("A: "); break;
                case 1: txt.Append("B: "); break;
                case 2: txt.Append("C: "); break;
                case 3: txt.Append("D: "); break;
                default: txt.Append("?: "); break;
            }

            txt.Append(Type);

            switch (Type)
            {
                case TypeDaliEventType.OneByte:
                    txt.Append(" 0x" + B0.ToString("X2"));
                    break;
                case TypeDaliEventType.Reply:
                    txt.Append(" 0x" + B0.ToString("X2"));
                    break;
                case TypeDaliEventType.TwoByte:
                    txt.Append(" 0x" + B0.ToString("X2"));
                    txt.Append(B1.ToString("X2"));
                    break;
                case TypeDaliEventType.ThreeByte:
                    txt.Append(" 0x" + B0.ToString("X2"));
                    txt.Append(B1.ToString("X2"));
                    txt.Append(B2.ToString("X2"));
                    break;
                case TypeDaliEventType.RS232:
                    // RS232 event bytes are shown bit-reversed through Binary.ReverseByte, so the
                    // printed value differs from the stored B0.
                    txt.Append(" 0x" + Binary.ReverseByte(B0).ToString("X2"));
                    break;
                case TypeDaliEventType.RS232Reply:
                    txt.Append(" 0x" + Binary.ReverseByte(B0).ToString("X2"));
                    break;
                case TypeDaliEventType.RS232Any:
                    txt.Append(" 0x" + Binary.ReverseByte(B0).ToString("X2"));
                    break;
                default:
                    break;
            }

            // Nr 0 is treated as unnumbered and left out of the text.
            if (Nr != 0)
            {
                txt.Append(", n=");
                txt.Append(Nr);
            }

            return txt.ToString();
        }

        /// <summary>
        /// Gibt die serialisierte Darstellung des Events zurück
        /// </summary>
        /// <returns></returns>
        public string ToStringSerialise()
        {
            //Bytes belegung DaliEvent.ItemLength
            StringBuilder sb = new StringBuilder("<");
            // Must stay in step with ItemLength: every field is fixed width hex so each event is
            // exactly ItemLength characters.
            sb.Append(((byte)Type).ToString("X2"));
            sb.Append(B0.ToString("X2"));
            sb.Append(B1.ToString("X2"));
            sb.Append(B2.ToString("X2"));
            sb.Append(Flag.ToString("X2"));
            sb.Append(Nr.ToString("X2"));
            sb.Append(BitSize.ToString("X2"));
            sb.Append(Delta.ToString("X2"));
            // Time uses eight hex digits, the full uint range, most significant digit first.
            sb.Append(Time.ToString("X8"));
            sb.Append(">");
            return sb.ToString();
        }

        #endregion
    }
}
