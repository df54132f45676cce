using System;
using System.Text;
using Syrovio.Tools.Logging;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Kapselt den Befehl der auf die Sequenzstruktur eine Antwort vom TBD empfangen hat.
    /// </summary>
    public class DaliSequenceItem
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <See cref="DaliSequenceItem"/> class. Typischer Konstruktor
        /// </summary>
        public DaliSequenceItem() { }

        /// <summary>
        /// Initializes a new instance of the <See cref="DaliSequenceItem"/> class. Konstruktor mit Parametern
        /// </summary>
        /// <param name="sequenceStep">Sequenzschritt</param>
        /// <param name="dlgReply">OnReply-Handler</param>
        public DaliSequenceItem(DaliSequenceStep sequenceStep, DaliSequenceReplyEventHandler dlgReply)
        {
            SequenceStep = sequenceStep;
            DlgReply = dlgReply;
            Tag = null;
        }

        /// <summary>
        /// Initializes a new instance of the <See cref="DaliSequenceItem"/> class. Konstruktor mit 3 Parametern
        /// </summary>
        /// <param name="sequenceStep">sequenzschritt</param>
        /// <param name="dlgReply">dlgReply-Handler</param>
        /// <param name="tag">tag</param>
        public DaliSequenceItem(DaliSequenceStep sequenceStep, DaliSequenceReplyEventHandler dlgReply, Object tag)
        {
            SequenceStep = sequenceStep;
            DlgReply = dlgReply;
            Tag = tag;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Übergabe der Reply-Delegat-Funktion
        /// </summary>
        public DaliSequenceReplyEventHandler DlgReply { get; set; }

        /// <summary>
        /// Reply vom Typ per OnSequence-Handler zur Verfügung gestellt
        /// </summary>
        public TypeReply ReplyType { get; set; }

        /// <summary>
        /// Repplywert eines Feedbacks per OnSequence-Handler zur Verfügung gestellt
        /// </summary>
        public byte ReplyValue { get; set; }

        /// <summary>
        /// Der Sequenzschritt der an den DALI geht
        /// </summary>
        public DaliSequenceStep SequenceStep { get; set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value></value>
        public object Tag { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Antwort setzen
        /// </summary>
        /// <param name="daliSequenceStep">daliSequenceStep</param>
        public void SetAnswer(DaliSequenceStep daliSequenceStep)
        {
            // The answer carries the reply type in HighByte and the value in LowByte.
            ReplyType = (TypeReply)daliSequenceStep.HighByte;
            ReplyValue = daliSequenceStep.LowByte;

            // Anything other than a value reply, such as a timeout, is logged as a warning but
            // still passed to the handler.
            if (ReplyType != TypeReply.Value)
            {
                LogBook.Add(LogCategory.RuntimeError, LogType.Warning, daliSequenceStep.ToString());
            }

            if (DlgReply != null)
            {
                DlgReply(daliSequenceStep.Port, ReplyType, ReplyValue, Tag);
            }
        }

        /// <summary>
        /// Antwort setzen
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="daliSequenceStep">daliSequenceStep</param>
        public void SetAnswer(byte index, DaliSequenceStep daliSequenceStep)
        {
            // Ignore answers without data or whose block range from HighByte for DaliType entries
            // does not contain this index.
            if (daliSequenceStep.ParamData == null ||
                daliSequenceStep.HighByte > index ||
                daliSequenceStep.HighByte + daliSequenceStep.DaliType <= index)
            {
                return;
            }

            // Each block entry uses two bytes, type then value, so index 3 in a block starting at
            // 1 reads bytes 4 and 5.
            byte q = (byte)((index - daliSequenceStep.HighByte) * 2);
            // A data array too short to hold both bytes of this entry leaves the reply unchanged
            // and calls no handler.
            if (daliSequenceStep.ParamData.Length <= (q + 1))
            {
                return;
            }
            // Codes 0 to 4 are cast straight to TypeReply; higher codes are mapped below.
            if (daliSequenceStep.ParamData[q] <= 4)
            {
                ReplyType = (TypeReply)daliSequenceStep.ParamData[q];
                ReplyValue = daliSequenceStep.ParamData[q + 1];
            }
            else
            {
                switch (daliSequenceStep.ParamData[q])
                {
                    // Code 11 is a value whose bits arrive reversed, so it is flipped back before
                    // storing.
                    case 11:
                        ReplyType = TypeReply.Value;
                        ReplyValue = Common.Binary.ReverseByte(daliSequenceStep.ParamData[q + 1]);
                        break;
                    case 12:
                        ReplyType = TypeReply.Timeout;
                        ReplyValue = 0;
                        break;
                    // Unknown codes become Nothing with value 0 so no stale reply remains.
                    default:
                        ReplyType = TypeReply.Nothing;
                        ReplyValue = 0;
                        break;
                }
            }

            // The handler is called for every decoded entry, timeouts included.
            if (DlgReply != null)
            {
                DlgReply(daliSequenceStep.Port, ReplyType, ReplyValue, Tag);
            }
        }

        /// <summary>
        /// Gibt den Sequenz und Antworttext aus
        /// </summary>
        /// <returns>String als Ausgabe</returns>
        public override string ToString()
        {
            if (SequenceStep != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(SequenceStep);
                sb.Append("Reply Type: " + ReplyType + ", Reply Value: " + ReplyValue);
                return sb.ToString();
            }
            // Items without a step print as empty so logging a whole sequence does not throw.
            return string.Empty;

        }
        #endregion
    }
}
