/*
 * Common programming interface contract, extended by the DALI and NFC unit interfaces and
 * disposable through IDisposable. It exposes connection, power and identity state, a
 * ProgrammerStates value, an error code and the ILuminaireDevice reached through it. Events report
 * power changes, status and name updates, connect, disconnect and reconnect, and a detected short
 * cut. Connect reports success as a bool, and Close ends the link.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public interface IProgrammer : IDisposable
    {
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action<bool> PowerStatusChanged;

        event EventHandler<EventArgs> StatusChanged;

        event EventHandler<BoolEventArgs> UpdateNameStatus;

        event EventHandler<EventArgs> ProgrammerConnected;

        event EventHandler<EventArgs> ProgrammerDisconnected;

        event EventHandler<EventArgs> ProgrammerReconnected;

        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        event Action ShortCutDetected;

        bool Accessible { get; set; }

        bool DeviceFound { get; set; }

        string DeviceID { get; }

        bool DeviceNameEditable { get; set; }

        ILuminaireDevice LuminaireDevice { get; }

        float FWVersion { get; }

        bool FWVersionSupported { get; }

        ApplicationConstants.ProgInterfaceType InterfaceType { get; }

        bool IsConnected { get; }

        bool IsOpen { get; }

        bool IsPowerOn { get; }

        bool IsPreferredDevice { get; }

        bool IsValid { get; }

        ApplicationConstants.PIErrorCode ErrorCode { get; }

        String Name { get; set; }

        ProgrammerStates State { get; }

        void Close();

        bool Connect();

        void GoOnline();

        /// <summary>
        /// Takes a predicate over IProgrammer instead of a flag, so the caller supplies the
        /// preference test.
        /// </summary>
        void IsPreferredDeviceCallBack(Func<IProgrammer, bool> preferredDeviceCallBack);

        void ActivateorDeactivateoutputWire(bool activatetheoutput);

        /// <summary>
        /// The power commands return nothing; power state is read through IsPowerOn, and
        /// PowerStatusChanged carries a bool.
        /// </summary>
        void SendPowerOffCommand();

        void SendPowerOnCommand();

        void SendPowerStatusQuery();
    }
}
