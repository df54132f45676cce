/*
 * Extends IProgrammer with a DALI unit's sequence queue and bus events. DaliSequence items are
 * added with AddSequence and run with StartSequence, and the pending ones are visible through
 * DaliSequenceQueue. AbortSequence, SendAbortCommand and ClearDaliSequence stop or empty that
 * work. Events report a finished version read, a write response mismatch, a disconnected ECG and
 * programmer state changes.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Collections.Generic;

    public interface IDaliUnit : IProgrammer
    {
        /// <summary>
        /// Passes the unit itself, so one handler can serve several units.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action<IDaliUnit> DaliVersionReadComplete;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action DaliWriteResponseMismatch;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action DaliECGDisconnected;

        /// <summary>
        /// Carries the new value of the same ProgrammerStates type that IProgrammer.State returns.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action<ProgrammerStates> StateChanged;

        bool DaliShortcircuit { get; set; }

        string DevicePathName { get; set; }

        DeviceTypes DeviceType { get; }

        Queue<DaliSequence> DaliSequenceQueue { get; }

        /// <summary>
        /// Takes a candidate name and returns whether it matches this unit's name.
        /// </summary>
        bool DeviceNameMatch(String parName);

        void AbortSequence();

        void ClearDaliSequence();

        void SendAbortCommand();

        /// <summary>
        /// </summary>
        /// <param name="daliSequence"></param>
        void AddSequence(DaliSequence daliSequence);

        void StartSequence();
    }
}
