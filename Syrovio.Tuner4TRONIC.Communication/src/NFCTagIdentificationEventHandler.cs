/*
 * Like ECGStatusInfoEventHandler, but it first reports whether the NFC tag was valid.
 */
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void NFCTagIdentificationEventHandler(NFCTagIdentificationState nfcTagIdentificationStatus, bool IsConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails);
}
