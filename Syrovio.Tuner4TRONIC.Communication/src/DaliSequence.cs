using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tools.Logging;


namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Beschreibt eine Befehlssequenz die DALI-Port synchron zum zu senden
    /// This class should be used only as a temporary ModGroupsIDList, do NOT change the content of this ModGroupsIDList or store it
    /// It will be invalid as soon as you change it 
    /// </summary>
    public class DaliSequence : IEnumerable
    {
        #region Fields

        /// <summary>
        /// Sequence number chosen by the caller; not assigned or checked here.
        /// </summary>
        private byte nr;
        private TypePriority priority;
        private TypeReply replyType;
        private byte trials;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequence"/> class.
        /// </summary>
        public DaliSequence()
        {
            Sequence = new List<DaliSequenceItem>();
            priority = TypePriority.Command;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequence"/> class.
        /// </summary>
        /// <param name="tag">The tag.</param>
        public DaliSequence(string tag)
            : this(tag, false)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DaliSequence"/> class.
        /// </summary>
        /// <param name="tag">The tag.</param>
        /// <param name="daliSettingsCommand">if set to <c>true</c> [dali settings command].</param>
        public DaliSequence(string tag, bool daliSettingsCommand)
        {
            this.Tag = tag;
            Sequence = new List<DaliSequenceItem>();
            priority = TypePriority.Command;
            this.DaliSettingsCommand = daliSettingsCommand;
        }

        /// <summary>
        /// Ausstattung mit einem Result EventHandler
        /// </summary>
        /// <param name="dlgResult"></param>
        public DaliSequence(DaliSequenceResultEventHandler dlgResult)
        {
            Sequence = new List<DaliSequenceItem>();
            priority = TypePriority.Command;
            DlgResult = dlgResult;
        }

        /// <summary>
        /// Ausstattung mit dem Priority Type
        /// </summary>
        /// <param name="priority"></param>
        public DaliSequence(TypePriority priority)
        {
            Sequence = new List<DaliSequenceItem>();
            this.priority = TypePriority.Command;
            // The default Command priority is overwritten at once by the argument.
            this.priority = priority;
        }

        /// <summary>
        /// Ausstattung mit Priority Type + Result EventHandler
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="dlgResult"></param>
        public DaliSequence(TypePriority priority, DaliSequenceResultEventHandler dlgResult)
        {
            Sequence = new List<DaliSequenceItem>();
            this.priority = TypePriority.Command;
            this.priority = priority;
            DlgResult = dlgResult;
        }

        /// <summary>
        /// Ausstattung mit Priority Type + 2 Byte (high, low)
        /// </summary>
        /// <param name="priority"></param>
        /// <param name="highByte"></param>
        /// <param name="lowByte"></param>
        public DaliSequence(TypePriority priority, byte highByte, byte lowByte)
        {
            Sequence = new List<DaliSequenceItem>();
            this.priority = TypePriority.Command;
            this.priority = priority;
            // The insert result is not checked; the list is empty here, so it always fits below
            // MaxDaliCommands.
            AddTwoByteCommand(highByte, lowByte, null);
        }
        #endregion

        #region Properties


        /// <summary>
        /// Anzahl der Dalibefehle im Array
        /// </summary>
        public byte Count
        {
            // Count is cast to byte; Add keeps the list at 13 items or fewer, so the cast does not
            // wrap for lists built through Add.
            get { return (byte)(Sequence.Count); }
        }


        /// <summary>
        /// Sagt ob es sich um eine TwinDim-Read/Write-Aktion handelt, sodass nach Abschluss das Command mit Erfolg erneut ausgeführt wird
        /// </summary>
        public bool DaliSettingsCommand { get; set; }

        /// <summary>
        /// Delegat-Funktion die das Handling empfängt
        /// </summary>
        public DaliSequenceResultEventHandler DlgResult { get; set; }

        /// <summary>
        /// Gets or sets the feature sequence index.
        /// </summary>
        /// <value>The feature sequence index.</value>
        public int FeatureSequenceIndex { get; set; }

        /// <summary>
        /// Maximal möglichen DALI-Befehle im Array
        /// </summary>
        public byte MaxDaliCommands { get { return 13; } }

        /// <summary>
        /// Nr der Sequenz vom Aufrufer vergeben
        /// </summary>
        public byte Nr
        {
            get { return nr; }
            set { nr = value; }
        }

        /// <summary>
        /// Interne Priorisierung wo der Frame eingereiht wird
        /// 0 - Status
        /// 1 - Message
        /// 2 - Answer
        /// 3 - Command
        /// </summary>
        public TypePriority Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        /// <summary>
        /// Gets or sets the type of the reply.
        /// </summary>
        /// <value>The type of the reply.</value>
        public TypeReply ReplyType
        {
            get { return replyType; }
            set { replyType = value; }
        }

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        public List<DaliSequenceItem> Sequence { get; set; }

        /// <summary>
        /// Tag to identify the Sequence
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Anzahl wie oft die Sequence bei erreichen eines Timouts erneut ausgeführt werden soll
        /// </summary>
        public byte Trials
        {
            get { return trials; }
            set { trials = value; }
        }
        #endregion

        #region Indexers

        /// <summary>
        /// Gets the <see cref="DaliSequenceItem"/> with the specified I.
        /// </summary>
        /// <value></value>
        public DaliSequenceItem this[int i]
        {
            get
            {
                if (i >= 0 && Sequence != null && i < Sequence.Count)
                {
                    return Sequence[i];
                }
                else
                    return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Fügt ein Sequenzelement hinzu
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Add(DaliSequenceItem item)
        {
            // Adds past MaxDaliCommands (13) are refused and return false; the list is left
            // unchanged.
            if (Sequence.Count < MaxDaliCommands)
            {
                Sequence.Add(item);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Fügt ein zwei Bytebefehl der Sequenz hinzu
        /// </summary>
        /// <param name="highByte"></param>
        /// <param name="lowByte"></param>
        /// <returns>true = eingefügt, false = nicht eingefügt da max erreicht</returns>
        public bool AddTwoByteCommand(byte highByte, byte lowByte, string comment = null)
        {
            // Steps added this way carry function number 1 and no reply handler.
            return Add(new DaliSequenceItem(new DaliSequenceStep(highByte, lowByte, comment, 1), null));
        }

        /// <summary>
        /// Fügt ein zwei Bytebefehl der Sequenz hinzu mit Delegat-Funktion
        /// </summary>
        /// <param name="highByte">Command High Byte</param>
        /// <param name="lowByte">Command Low Byte</param>
        /// <param name="dlgReply">Rückruf-Routine</param>
        /// <returns>true = eingefügt, false = nicht eingefügt da max erreicht</returns>
        public bool AddTwoByteCommand(byte highByte, byte lowByte,
            DaliSequenceReplyEventHandler dlgReply, string comment, int functionNR = 1)
        {
            return Add(new DaliSequenceItem(new DaliSequenceStep(highByte, lowByte, comment, functionNR), dlgReply));
        }

        /// <summary>
        /// Fügt ein zwei Bytebefehl der Sequenz hinzu mit Delegat-Funktion
        /// </summary>
        /// <param name="highByte">Command High Byte</param>
        /// <param name="lowByte">Command Low Byte</param>
        /// <param name="dlgReply">Rückruf-Routine</param>
        /// <returns>true = eingefügt, false = nicht eingefügt da max erreicht</returns>
        public bool AddTwoByteCommand(byte highByte, byte lowByte,
            CommandType commandType, string daliIDText,
            DaliSequenceReplyEventHandler dlgReply, string comment, int functionNR = 1)
        {
            return Add(new DaliSequenceItem(new DaliSequenceStep(highByte, lowByte, comment, functionNR)
            {
                CommandType = commandType,
                DaliCommand = daliIDText
            }, dlgReply));
        }

        /// <summary>
        /// Contains values with the entered MemBank and MemAddress in all SequenceSteps
        /// </summary>
        /// <param name="memBank">The mem bank.</param>
        /// <param name="memAddress">The mem address.</param>
        /// <returns></returns>
        public bool ContainsValue(byte memBank, byte memAddress)
        {
            var result = from x in Sequence
                         where x.SequenceStep.MemBank == memBank && x.SequenceStep.MemAddress == memAddress
                         select x;

            if (result.Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Contains values with the entered DaliCommand in all SequenceSteps
        /// </summary>
        /// <param name="daliCommand">The dali command.</param>
        /// <returns></returns>
        public bool ContainsValue(string daliCommand)
        {
            // Matches either the command text or the comment of a step.
            var result = from x in Sequence
                         where x.SequenceStep.DaliCommand == daliCommand || x.SequenceStep.Comment == daliCommand
                         select x;

            if (result.Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the SequenceStep according to the setting index.
        /// </summary>
        /// <traceability>DALI_ola_b_31_VolatileMemKonzept</traceability>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public DaliSequenceStep GetDaliSequenceStep(byte index)
        {
            if (index < Sequence.Count)
            {
                return Sequence[index].SequenceStep;
            }

            return null;
        }

        /// <summary>
        /// Gets the enumerator.
        /// </summary>
        /// <returns>Enumerator of the Sequence-ModGroupsIDList</returns>
        public IEnumerator GetEnumerator()
        {
            // A null list is replaced by an empty one so enumeration yields nothing instead of
            // throwing.
            if (Sequence == null)
            {
                Sequence = new List<DaliSequenceItem>();
            }
            return Sequence.GetEnumerator();
        }
        /// <summary>
        /// Tag gemäß daliSequenceItem-Index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public object GetReplyTag(byte index)
        {
            if (Sequence.Count > index)
            { return Sequence[index].Tag; }

            // An out-of-range index returns boxed int 0, not null, so callers cannot tell it from
            // a stored Tag of 0.
            return 0;
        }


        /// <summary>
        /// Type of Reply of the element per index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public TypeReply GetReplyType(byte index)
        {
            if (Sequence.Count > index)
            { return Sequence[index].ReplyType; }

            return TypeReply.Nothing;
        }

        /// <summary>
        /// Value of Reply of the element per index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public byte GetReplyValue(byte index)
        {
            if (Sequence.Count > index)
            { return Sequence[index].ReplyValue; }

            // Out-of-range indexes give 0, which cannot be told apart from a real reply of 0.
            return 0;
        }

        /// <summary>
        /// Gets the reply value.
        /// </summary>
        /// <param name="daliCommand">The dali command.</param>
        /// <returns></returns>
        public byte? GetReplyValue(string daliCommand)
        {
            if (Sequence.Count > 0)
            {
                var result = from x in Sequence
                             where x.SequenceStep.DaliCommand == daliCommand
                             select x;

                return ReturnReplyValue(result);
            }

            return null;
        }

        /// <summary>
        /// Gets the reply value based on content DTR.
        /// </summary>
        /// <param name="comment">The comment.</param>
        /// <returns></returns>
        public byte? GetReplyValueBasedOnContentDTR(string comment)
        {
            if (Sequence.Count > 0)
            {
                var result = from x in Sequence
                             where x.SequenceStep.Comment == comment
                             select x;

                return ReturnReplyValue(result);
            }

            return null;
        }
        /// <summary>
        /// Gets the reply value.
        /// </summary>
        /// <param name="daliCommand">The dali command.</param>
        /// <returns></returns>
        public byte? GetReplyValueMSB(string daliCommand)
        {
            // Needs at least two steps, since the MSB is taken from the second match.
            if (Sequence.Count > 1)
            {
                var result = from x in Sequence
                             where x.SequenceStep.DaliCommand == daliCommand || x.SequenceStep.Comment==daliCommand
                             select x;
                // Materialise once so the query is not run again by Count and by the indexer.
                DaliSequenceItem[] retRes = result as DaliSequenceItem[] ?? result.ToArray();
                if (retRes.Count() > 1)
                {
                    LogBook.Add(LogCategory.RuntimeError, LogType.Warning, "DaliSequence.cs  byte? GetReplyValue(string daliCommand) : More than one daliSequenceItems found. ");
                    // With two or more matches the second one's reply is returned; with a single
                    // match the result is null.
                    return retRes[1].ReplyValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the reply value.
        /// </summary>
        /// <param name="memBank">The memory bank.</param>
        /// <param name="memAddress">The memory address.</param>
        /// <returns></returns>
        public byte? GetReplyValue(byte memBank, byte memAddress)
        {
            if (Sequence.Count > 0)
            {
                var result = from x in Sequence
                             where x.SequenceStep.MemBank == memBank && x.SequenceStep.MemAddress == memAddress
                             select x;

                DaliSequenceItem[] retRes = result as DaliSequenceItem[] ?? result.ToArray();
                if (retRes.Count() > 1) { LogBook.Add(LogCategory.RuntimeError, LogType.Warning, "DaliSequence.cs byte? GetReplyValue(byte memBank, byte memAddress) : More than one daliSequenceItems found. "); }
                // With several matches the first one wins after the warning is logged.
                if (retRes.FirstOrDefault() != null)
                    {
                        DaliSequenceItem daliSequenceItem = retRes.FirstOrDefault();
                        if (daliSequenceItem != null)
                            return daliSequenceItem.ReplyValue;
                    }
            }
            return null;
        }

        /// <summary>
        /// Trägt die Antwort in das Sequenzelement ein
        /// </summary>
        /// <param name="daliSequenceStep"></param>
        /// <returns>True = Sequenz gefüllt</returns>
        public bool SetAnswer(DaliSequenceStep daliSequenceStep)
        {
            switch (daliSequenceStep.Type)
            {
                #region case TypeDaliSequenceStepType.Answer

                case TypeDaliSequenceStepType.Answer:
                    // For a single answer DaliType holds the index of the step in the sequence;
                    // out-of-range indexes fall through and return false.
                    if (daliSequenceStep.DaliType < Sequence.Count)
                    {
                        try
                        {
                            // Handler exceptions are logged so that the completion check below
                            // still runs.
                            Sequence[daliSequenceStep.DaliType].SetAnswer(daliSequenceStep);
                        }
                        catch (Exception e)
                        {
                            LogBook.Add(LogType.Warning, e);
                        }


                        // The sequence is complete when the answer belongs to the last step, e.g.
                        // index 2 of 3 steps.
                        if (daliSequenceStep.DaliType + 1 >= Sequence.Count)
                        {
                            try
                            {
                                if (DlgResult != null)
                                {
                                    DlgResult(daliSequenceStep.Port, TypeSequenceResult.Ok, this);
                                }
                            }
                            catch (Exception e)
                            {
                                LogBook.Add(LogType.Warning, e);
                            }

                            // True signals completion even if the result handler threw or is null.
                            return true;
                        }

                    }
                    break;
                #endregion
                #region case TypeDaliSequenceStepType.AnswerBlock

                // For a block answer HighByte is the first step index and DaliType the number of
                // answers, e.g. HighByte 2 and DaliType 3 cover steps 2, 3 and 4.
                case TypeDaliSequenceStepType.AnswerBlock:
                    // The loop variable is a byte, so the loop bound is compared as an int after
                    // promotion.
                    for (byte i = daliSequenceStep.HighByte;
                        i < daliSequenceStep.HighByte + daliSequenceStep.DaliType;
                        i++)
                    {
                        // Block entries beyond the end of the list are skipped rather than
                        // failing.
                        if (i < Sequence.Count)
                        {
                            try
                            {
                                Sequence[i].SetAnswer(i, daliSequenceStep);
                            }
                            catch (Exception e)
                            {
                                LogBook.Add(LogType.Warning, e);
                            }
                        }
                    }

                    // The block counts as final when start + count reaches the list length,
                    // e.g. start 0, count 3 and 3 steps.
                    if (daliSequenceStep.HighByte + daliSequenceStep.DaliType >= Sequence.Count)
                    {
                        try
                        {
                            if (DlgResult != null)
                            {
                                // Only read and write value commands that timed out turn the
                                // result into Timeout; other timeouts still give Ok.
                                bool anyTimeOutFound = Sequence.Any(
                                    x => x.SequenceStep.CommandType == CommandType.DaliReadValue && x.ReplyType == TypeReply.Timeout
                                    || x.SequenceStep.CommandType == CommandType.ReadValue && x.ReplyType == TypeReply.Timeout
                                    || x.SequenceStep.CommandType == CommandType.WriteValue && x.ReplyType == TypeReply.Timeout);

                                if (anyTimeOutFound == true)
                                {
                                    // Every step and its reply is logged before the timeout result
                                    // is reported.
                                    foreach (DaliSequenceItem sequenceItem in Sequence)
                                    {
                                        LogBook.Add(LogCategory.RuntimeError, LogType.Warning, sequenceItem.ToString());
                                    }
                                    DlgResult(daliSequenceStep.Port, TypeSequenceResult.Timeout, this);
                                }
                                else
                                    DlgResult(daliSequenceStep.Port, TypeSequenceResult.Ok, this);
                                
                            }
                        }
                        catch (Exception e)
                        {
                            LogBook.Add(LogType.Warning, e);
                        }

                        return true;
                    }

                    break;

                #endregion
            }

            // False means the sequence is not yet complete or the answer type was not handled.
            return false;
        }

        /// <summary>
        /// Returns the reply value
        /// </summary>
        /// <param name="daliSeqItem">The dali sequence item collection.</param>
        /// <returns></returns>
        byte? ReturnReplyValue(IEnumerable<DaliSequenceItem> daliSeqItem)
        {
            // Materialised once so the where query is not run again for both count and first
            // element.
            DaliSequenceItem[] retRes = daliSeqItem as DaliSequenceItem[] ?? daliSeqItem.ToArray();
            if (retRes.Count() > 1)
            {
                LogBook.Add(LogCategory.RuntimeError, LogType.Warning, "DaliSequence.cs  byte? GetReplyValue(string daliCommand) : More than one daliSequenceItems found. ");
            }
            if (retRes.FirstOrDefault() != null)
            {
                DaliSequenceItem daliSequenceItem = retRes.FirstOrDefault();
                if (daliSequenceItem != null)
                    return daliSequenceItem.ReplyValue;
            }
            return null;
        }


        #endregion
    }
}
