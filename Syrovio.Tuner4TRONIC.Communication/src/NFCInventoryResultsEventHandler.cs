using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// </summary>
    /// <param name="result"></param>
    public delegate void NFCInventoryResultsEventHandler(NFCInventoryResult result, List<NFCTagInfo> nfcTags);
}
