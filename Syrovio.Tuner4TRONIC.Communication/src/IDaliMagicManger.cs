/*
 * Internal device discovery contract; ScanDevices returns found devices as IDeviceBase, each
 * exposing only its connection kind.
 */
using System.Collections.Generic;

namespace Syrovio.Tuner4TRONIC.Communication
{
    internal interface IDaliMagicManger
    {
        IList<IDeviceBase> ScanDevices();
    }
}
