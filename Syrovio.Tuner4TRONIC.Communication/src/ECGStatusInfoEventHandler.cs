/*
 * Scan-result callback: the connection flag, whether only power status was queried, and the ECG
 * details.
 */
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    public delegate void ECGStatusInfoEventHandler(bool IsConnected, bool queryPowerStatusOnly, ECGDetails ecgDetails);
}
