/*
 * Waits for a tag on a reader and decodes its driver identification. ReadDriver polls DetectTag
 * until a tag appears or the timeout passes. DetectNfcType then picks a layout: NFC3 if the
 * reader's protocol string says so; otherwise Nfc2 if a 20-byte block at address 0 has a valid
 * CRC; otherwise Nfc1. The Nfc1 fallback is never null, so the first detected tag ends the loop.
 */
using System;
using NFCBaseLib.Nfc2;
using NFCBaseLib.NfcReader;
using NFCBaseLib.NfcDataTypes;

namespace NfcDriverIdentification
{
    public class Identificator
    {
        private NfcReader _reader = new NfcReader();

        public void Connect(int deviceId)
        {
            _reader.Connect(deviceId);
        }

        public void Disconnect()
        {
            _reader.Disconnect();
        }

        public DriverInfo ReadDriver(int timeoutSec = 60)
        {
            var startTime = DateTime.Now;
            // The do-while makes at least one detection attempt even when timeoutSec is 0; elapsed
            // time is measured by the wall clock.
            do
            {
                if (_reader.DetectTag())
                {
                    var encoder = DetectNfcType();
                    if (encoder != null)
                    {
                        return encoder.Decode();
                    }
                }

                var endTime = DateTime.Now;
                var timeSpan = endTime.Subtract(startTime);
                if (timeSpan.TotalSeconds >= timeoutSec)
                {
                    return null;
                }
            } while (true);
        }

        private INfcEncoder DetectNfcType()
        {
            if (_reader.NfcProtocol == "NFC3")
            {
                var n3E = new Nfc3Encoder();
                n3E.ReadData(_reader);
                return n3E;
            }

            var n2E = DetectNfc2Type();
            if (n2E != null)
            {
                return n2E;
            }

            var n1E = new Nfc1Encoder();
            n1E.ReadData(_reader);
            return n1E;
        }

        private INfcEncoder DetectNfc2Type()
        {
            var data = _reader.Read(0, 20);
            var crcValidator = new CrcValidator(data);
            if (crcValidator.CrcIsCorrect)
            {
                return new Nfc2Encoder(data);
            }
            return null;
        }
    }
}
