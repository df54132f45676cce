/*
 * Extends IProgrammer with an NFC reader's transponder operations. DetectNFCTags reports its
 * result through an NFCInventoryResultsEventHandler callback, whose NFCTagInfo items are the tag
 * argument type of ReadTransponder, ProgramTransponder and PresentSectorPassword. Each of these
 * transponder calls returns its FEIGStatusInfo status through an out parameter. Events report ECG
 * response timeouts, detection updates and requests to stop ECG operations.
 */
using System;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    using System.Collections.Generic;
    using Syrovio.Tuner4TRONIC.Common;

    public interface INFCUnit : IProgrammer
    {
        event EventHandler<EventArgs> ECGResponseTimeout;

        event EventHandler<BoolEventArgs> ECGDetectionUpdates;

        event EventHandler<BoolEventArgs> StopAnyECGOperationProcess;

        uint NFCReaderDeviceID { get; set; }

        byte NFCReaderType { get; }

        DeviceTypes DeviceType { get; }

        int PortNumber { get; set; }

        /// <summary>
        /// The isJustDetectionRequired flag is passed through with the callback, which receives the
        /// inventory result and the found tags.
        /// </summary>
        void DetectNFCTags(NFCInventoryResultsEventHandler nfcTagResultHandler, bool isJustDetectionRequired);

        Dictionary<short, byte> ReadTransponder(int dataBlockStartAddress, int dataBlocksLength, NFCTagInfo nfcTagInfo, out FEIGStatusInfo.FEIGStatus operationStatus);

        /// <summary>
        /// One overload takes a block dictionary plus bank 0 start and end addresses; the other
        /// takes a start block and block-aligned data.
        /// </summary>
        bool ProgramTransponder(Dictionary<short, byte> dataBlocks, NFCTagInfo nfcTagInfo, int bank0StartAddress, int bank0EndAddress, out FEIGStatusInfo.FEIGStatus operationStatus);

        bool ProgramTransponder(int datablockStart, ByteArray blockAlignedData, NFCTagInfo nfcTagInfo, out FEIGStatusInfo.FEIGStatus operationStatus);

        /// <summary>
        /// Takes a password index, the password and a serial number, and returns a bool outcome.
        /// </summary>
        bool PresentSectorPassword(int passwordIndex, string password, string serialNumber, out FEIGStatusInfo.FEIGStatus operationStatus);

        void StopScanning();

        void BeepOnce();

        void SwitchOffRf();

        void SwitchOnRf();
    }
}
