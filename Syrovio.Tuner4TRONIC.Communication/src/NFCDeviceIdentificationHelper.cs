/*
 * Identifies a detected NFC tag as a format version 1, 2 or 3 tag and reports the result through
 * the NFCDeviceIdentificationComplete event. IdentifyNFCTagAndQueryECGDetails holds a per-instance
 * lock for the whole run. For IFX-type tags it presents an access code and then reads the
 * identification register with the v3 reader. Other tags are read with the v2 reader, and the v1
 * reader is used when the v2 register CRC is wrong. On success the tag and format version go back
 * through the ref parameters, and ECGDetails built from the register are raised on a background
 * task.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading.Tasks;
using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// NFC Device identification helper class
    /// This class verifies whether the tag detected is an SYROVIO ECG or not
    /// If it is an SYROVIO ECG then it will request the tag data 
    /// </summary>
    public class NFCDeviceIdentificationHelper
    {
        /// <summary>
        /// Lock Object for NFC device query.
        /// </summary>
        private readonly object lockQuery = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="NFCDeviceIdentificationHelper"/> class.
        /// </summary>
        public NFCDeviceIdentificationHelper()
        {
        }

        /// <summary>
        /// NFC Device Identification Complete Event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event NFCTagIdentificationEventHandler NFCDeviceIdentificationComplete;

        /// <summary>
        /// Identify NFC tag and query ECG details
        /// </summary>
        /// <param name="nfcprogrammer">NFC unity reference.</param>
        /// <param name="nfcTagInfo">NFC tag information.</param>
        /// <param name="nfcTag">NFC Tag object.</param>
        /// <param name="nfcDataFormatVersion">NFC Data Format Version</param>
        /// <param name="operationStatus">Operation status of the NFC tag</param>
        /// <param name="ecgDescription">The ecg description.</param>
        public void IdentifyNFCTagAndQueryECGDetails(INFCUnit nfcprogrammer, NFCTagInfo nfcTagInfo, ref INFCTag nfcTag, ref NFCDataFormatVersion nfcDataFormatVersion, out FEIGStatusInfo.FEIGStatus operationStatus, ECGDescription ecgDescription)
        {
            // None and OK share the value 0, so a call that returns early for an empty serial
            // number leaves a success status even though an invalid-tag event was raised.
            operationStatus = FEIGStatusInfo.FEIGStatus.None;
            try
            {
                // Serializes identification calls on this instance, so two callers never drive the
                // readers against the same nfcprogrammer at the same time.
                lock (this.lockQuery)
                {
                    // An empty serial number is reported as an invalid tag without any reader
                    // access, and the ref parameters keep the values the caller passed in.
                    if (string.IsNullOrEmpty(nfcTagInfo.SerialNumber))
                    {
                        RaiseInvalidECGDetected(false, null);
                        return;
                    }

                    if (nfcTagInfo.IsIFXType)
                    {
                        NFCv3Tag nfcIfxTag = new NFCv3Tag();
                        NFCv3DataReader nfcv3DataReader = new NFCv3DataReader(ecgDescription, nfcprogrammer, nfcTagInfo);
                        if (nfcTagInfo.IsIFXClo)
                        {
                            nfcIfxTag.CloFeature = true;
                        }
                        else
                        {
                            nfcIfxTag.CloFeature = false;
                        }

                        // The access code must be accepted before the register read.
                        // operationStatus is copied from the reader after each call, so a failure
                        // at either step falls through to the status checks below.
                        nfcv3DataReader.PresentAccessCodeDataToTagObject(nfcIfxTag);
                        operationStatus = nfcv3DataReader.OperationStatus;

                        if (operationStatus == FEIGStatusInfo.FEIGStatus.OK)
                        {
                            nfcv3DataReader.ReadDeviceIdentificationRegisterDataToTagObject(nfcIfxTag);
                            operationStatus = nfcv3DataReader.OperationStatus;
                            if (operationStatus == FEIGStatusInfo.FEIGStatus.OK)
                            {
                                // The ref outputs are assigned only once the register read
                                // succeeds, so on failure the caller's previous tag and version
                                // remain.
                                nfcDataFormatVersion = NFCDataFormatVersion.NFCv3;
                                nfcTag = nfcIfxTag;
                                nfcTag.NFCTagInfo = nfcTagInfo;
                                //// Always read the correct serial number from the NFC reader
                                nfcTag.DeviceIdentificationRegister.SerialNumber = ulong.Parse(nfcTagInfo.SerialNumber, NumberStyles.HexNumber);
                            }
                        }
                    }
                    else
                    {
                        NFCv2Tag nfcv2Tag = new NFCv2Tag();
                        NFCv2DataReader nfcv2DataReader = new NFCv2DataReader(ecgDescription, nfcprogrammer, nfcTagInfo);
                        nfcv2DataReader.ReadDeviceIdentificationRegisterDataToTagObject(nfcv2Tag);
                        operationStatus = nfcv2DataReader.OperationStatus;
                        if (operationStatus == FEIGStatusInfo.FEIGStatus.OK)
                        {
                            // A wrong v2 CRC is treated as a sign that the tag uses the v1 layout,
                            // so the same tag is read again with the v1 reader, which has no CRC
                            // check here.
                            if (nfcv2Tag.DeviceIdentificationRegister.CrcIsCorrect)
                            {
                                nfcDataFormatVersion = NFCDataFormatVersion.NFCv2;
                                nfcTag = nfcv2Tag;
                                nfcTag.NFCTagInfo = nfcTagInfo;
                                // This overwrites operationStatus. If it fails, nfcTag and
                                // nfcDataFormatVersion are already set to v2, and a valid-tag
                                // event with connected false and empty details is raised before
                                // returning.
                                nfcTag.DeviceIdentificationRegister.SerialNumber = nfcv2DataReader.GetECGSerialNumberInformation(nfcTag, ecgDescription, out operationStatus);
                                if (operationStatus != FEIGStatusInfo.FEIGStatus.OK)
                                {
                                    RaiseValidECGDetected(false, new ECGDetails());
                                    return;
                                }
                            }
                            else
                            {
                                NFCv1Tag nfcv1Tag = new NFCv1Tag();
                                NFCv1DataReader nfcv1DataReader = new NFCv1DataReader(ecgDescription, nfcprogrammer, nfcTagInfo);
                                nfcv1DataReader.ReadDeviceIdentificationRegisterDataToTagObject(nfcv1Tag);
                                operationStatus = nfcv1DataReader.OperationStatus;
                                if (operationStatus == FEIGStatusInfo.FEIGStatus.OK)
                                {
                                    nfcDataFormatVersion = NFCDataFormatVersion.NFCv1;
                                    nfcTag = nfcv1Tag;
                                    nfcTag.NFCTagInfo = nfcTagInfo;
                                }
                            }
                        }
                    }

                    // WrongTransponderType (5) and Iso15693Error (149) are the only failure
                    // statuses that raise an invalid-tag event.
                    if (operationStatus == FEIGStatusInfo.FEIGStatus.WrongTransponderType)
                    {
                        RaiseInvalidECGDetected(false, null);
                        return;
                    }

                    if (operationStatus == FEIGStatusInfo.FEIGStatus.Iso15693Error)
                    {
                        RaiseInvalidECGDetected(false, null);
                        return;
                    }

                    // Any other non-OK status, for example NoTransponder or AddressError, returns
                    // without raising any event, so subscribers hear nothing for that attempt.
                    if (operationStatus != FEIGStatusInfo.FEIGStatus.OK)
                    {
                        return;
                    }

                    if (nfcTag != null)
                    {
                        ECGDetails ecgDetails = new ECGDetails();
                        ecgDetails.InterfaceType = Common.ApplicationConstants.ProgInterfaceType.NFC;
                        ecgDetails.GTIN = nfcTag.DeviceIdentificationRegister.GTIN;
                        // Only the major versions are used. For example, a register FWMajorVersion
                        // of 3 becomes FWVersion 3.0, and the minor versions are ignored here.
                        ecgDetails.FWVersion = Convert.ToSingle(nfcTag.DeviceIdentificationRegister.FWMajorVersion);
                        ecgDetails.HWVersion = Convert.ToSingle(nfcTag.DeviceIdentificationRegister.HWMajorVersion);

                        ecgDetails.SerialNumber = nfcTag.DeviceIdentificationRegister.SerialNumber;

                        // A GTIN of 0 still produces ValidNFCTag, but with the connected flag
                        // false. Any positive GTIN sets it true.
                        if (ecgDetails.GTIN > 0)
                        {
                            RaiseValidECGDetected(true, ecgDetails);
                        }
                        else
                        {
                            RaiseValidECGDetected(false, ecgDetails);
                        }
                    }
                }
            }
            catch (ObjectDisposedException err)
            {
                // A disposed reader object is logged and swallowed, and an interrupted thread is
                // swallowed silently. In both cases no completion event is raised.
                LogBook.Add(LogType.Debug, err);
            }
            catch (System.Threading.ThreadInterruptedException)
            { }
        }
        
        /// <summary>
        /// Check is GTIN content valid NFCTag, then raise the result invent completed event.
        /// </summary>
        /// <param name="isconnected">Connected flag.</param>
        /// <param name="ecgDetails">ECG Details.</param>
        private void RaiseValidECGDetected(bool isconnected, ECGDetails ecgDetails)
        {
            // The event runs on a thread-pool task started while the lock is held, so handlers may
            // run after the lock is released and after the caller has returned.
            Task.Factory.StartNew(() =>
            {
                LogBook.Add(LogCategory.NFC, LogType.Debug, "NFC Device. Connected: " + isconnected + ". Devce Info: " + ecgDetails);
                // The subscriber check happens when the task runs, not when the raise is
                // requested.
                if (this.NFCDeviceIdentificationComplete != null)
                {
                    this.NFCDeviceIdentificationComplete(NFCTagIdentificationState.ValidNFCTag, isconnected, false, ecgDetails);
                }
            });
        }

        /// <summary>
        /// Check is GTIN content not valid NFCTag, then raise the result invent completed event.
        /// </summary>
        /// <param name="isconnected">Line powered connected flag.</param>
        /// <param name="ecgDetails">ECount, not valid.</param>
        private void RaiseInvalidECGDetected(bool isconnected, ECGDetails ecgDetails)
        {
            Task.Factory.StartNew(() =>
            {
                LogBook.Add(LogCategory.NFC, LogType.Debug, "NFC Device. Connected: " + isconnected + ". Devce Info: " + ecgDetails);
                if (this.NFCDeviceIdentificationComplete != null)
                {
                    // This matches the valid path except for the InvalidNFCTag state. Every caller
                    // in this class passes connected false and null details.
                    this.NFCDeviceIdentificationComplete(NFCTagIdentificationState.InvalidNFCTag, isconnected, false, ecgDetails);
                }
            });
        }
    }
}
