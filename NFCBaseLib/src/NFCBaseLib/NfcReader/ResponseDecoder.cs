/*
 * Pulls values out of reader response buffers. The data readers skip the first byte, and the
 * password checks count a response as successful only when its first byte is zero.
 */
using log4net;
using NFCBaseLib.NfcDataTypes;

namespace NFCBaseLib.NfcReader
{
    public class ResponseDecoder
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ByteArray ReadSingleBlockResponse(ByteArray Response, int blockSize)
        {
            var result = new ByteArray();
            // Copies indices 1 through blockSize, so Response needs at least blockSize + 1 bytes;
            // blockSize 4 takes indices 1–4.
            for (var i = 1; i <= blockSize; i++)
            {
                result.Add(Response[i]);
            }
            return result;
        }

        public int ReadConfigurationResponse(ByteArray Response)
        {
            return Response[1];
        }

        public int WriteConfigurationResponse(ByteArray Response)
        {
            // Returns 0 whatever the response holds.
            return 0;
        }

        public bool PresentSectorPasswordResponse(ByteArray Response)
        {
            if (Response[0] == 0)
            {
                return true;
            }
            return false;
        }

        public bool WriteSectorPasswordResponse(ByteArray Response)
        {
            if (Response[0] == 0)
            {
                return true;
            }
            return false;
        }

        public byte GetSystemInformationIcCodeResponse(ByteArray Response)
        {
            // Takes the third byte from the end, for example index 7 of a 10-byte response.
            return Response[Response.Count - 3];
        }
    }
}
