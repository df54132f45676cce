/*
 * Moves the lamp operating-time counter between an info sub-device and the ECG description, one
 * value per channel instance. When an NFC3 sub-device exists, it also mirrors the counter into
 * that sub-device's tag property. ExtractFeatures adds a multi-instance feature and fills one
 * FeatureLampOperatingTime per instance after setting the ECG description's current instance.
 * UpdateSubdeviceFromFeatures writes each instance's value into the matching ScaleValues entry. It
 * then recomputes the NFC3 OpsTime value: the counter is divided by 240, split into hex digits,
 * each digit is encoded, and the bytes are converted back to a value.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    public static class InfoPage
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Temporarily suppressed to enable delivery.")]
        internal static void ExtractFeatures(SubDevice sdevice, ECGDescription ecgInstance)
        {
            FeatureLampOperatingTimeMultipleInstance featureLampOperatingTime = (FeatureLampOperatingTimeMultipleInstance)ecgInstance.Features.AddFeature(typeof(FeatureLampOperatingTimeMultipleInstance), sdevice.PgmName);
            featureLampOperatingTime.Programming = sdevice.Programming;
            featureLampOperatingTime.PgmName = sdevice.PgmName;
            featureLampOperatingTime.LockProgramming = sdevice.LockProgramming;

            // The dimming-mode feature may be absent, in which case null is handed to every
            // instance.
            FeatureDimmingMode dimmingModesFeature = ecgInstance.Features.GetFeature(typeof(FeatureDimmingMode)) as FeatureDimmingMode;

            if (featureLampOperatingTime != null)
            {
                featureLampOperatingTime.FeatureLampOperatingTimeValuesofAllInstance = new List<FeatureLampOperatingTime>();

                // The bound is inclusive, so MaxNumberofChannelsSupported 2 yields instances 0, 1
                // and 2, three entries in all.
                for (int instance = 0; instance <= sdevice.MaxNumberofChannelsSupported; instance++)
                {
                    // The current instance is set on the ECG description before that instance's
                    // feature is built and filled, so this order must be kept.
                    ecgInstance.SetInstanceValue(instance);
                    FeatureLampOperatingTime featureLampOperatingTimeInstance = new FeatureLampOperatingTime(dimmingModesFeature, instance);
                    ExtractLampOperatingTimeFeature(sdevice, featureLampOperatingTimeInstance);
                    featureLampOperatingTime.FeatureLampOperatingTimeValuesofAllInstance.Add(featureLampOperatingTimeInstance);
                }
            }
        }

        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ECGDescription ecgInstance)
        {
            FeatureLampOperatingTimeMultipleInstance feature = (FeatureLampOperatingTimeMultipleInstance)ecgInstance.Features.FirstOrDefault(x => x is FeatureLampOperatingTimeMultipleInstance);
            if (feature != null)
            {
                // List position i is used as the ScaleValues index, so the order built in
                // ExtractFeatures must line up with the property's scale entries.
                for (int i = 0; i < feature.FeatureLampOperatingTimeValuesofAllInstance.Count; i++)
                {
                    UpdateLampOperatingTimeInstance(feature.FeatureLampOperatingTimeValuesofAllInstance[i], subDevice, i);
                    // The NFC3 update runs inside the loop, once per instance, and reads the
                    // counter property's Scale.SetValue each time.
                    if (ecgInstance.SubDevices.Any(x => x.PgmName == "NFC3"))
                    {
                        SubDevice nfc3SubDevice = ecgInstance.SubDevices.FirstOrDefault(x => x.PgmName == "NFC3");
                        // The NFC3 sub-device is marked with the NFC3 programming interface type
                        // before its OpsTime property is written.
                        nfc3SubDevice.SetIntefaceType(ApplicationConstants.ProgInterfaceType.IntfNfc3);
                        UpdateOperatingTimeInNFC3Subdevice(subDevice, nfc3SubDevice);
                    }
                }
            }
        }


        #region Privates

        /// <summary>
        /// Extracts the scale resolved lamp operating time as an int
        /// </summary>
        /// <param name="sdevice">The Subdevice</param>
        /// <param name="flampOperatingTime">The Lamp Operating Time Feature</param>
        private static void ExtractLampOperatingTime(SubDevice sdevice, FeatureLampOperatingTime flampOperatingTime)
        {
            var lampOperatingTimeProp = MPCPropertyMapper.GetProperty(
                sdevice,
                "Info-0:LampOperationCounter");

            // When the sub-device has no counter property, LampOperatingTime is left as it was.
            if (lampOperatingTimeProp != null)
            {
                flampOperatingTime.LampOperatingTime =
                    new PropertyBase<int>(sdevice.PgmName, lampOperatingTimeProp.PgmName);

                flampOperatingTime.LampOperatingTime = MPCFormatResolver.ResolveScale<int>(
                    lampOperatingTimeProp.Format.Scale,
                    sdevice.PgmName,
                    lampOperatingTimeProp.PgmName);
            }
        }

        private static void ExtractLampOperatingTimeFeature(SubDevice sdevice, FeatureLampOperatingTime featureLampOperatingTime)
        {
            // Copies the sub-device's lock and programming state onto the instance feature before
            // its counter is read.
            featureLampOperatingTime.Locakable = sdevice.Lockable;
            featureLampOperatingTime.Programming = sdevice.Programming;
            featureLampOperatingTime.PgmName = sdevice.PgmName;
            featureLampOperatingTime.LockProgramming = sdevice.LockProgramming;

            ExtractLampOperatingTime(sdevice, featureLampOperatingTime);
        }

        /// <summary>
        /// Updates the instance value of the lamp operation counter in a subdevice
        /// </summary>
        /// <param name="featureLampOperatingTime">featureLampOperatingTime  whose values needs to be updates</param>
        /// <param name="subDevice">Subdevice whose instances needs to be set</param>
        /// <param name="index">Index</param>
        private static void UpdateLampOperatingTimeInstance(FeatureLampOperatingTime featureLampOperatingTime, SubDevice subDevice, int index)
        {
            subDevice.Programming = featureLampOperatingTime.Programming;

            MPCProperty lampOperatingProperty = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "Info-0:LampOperationCounter");
            if (lampOperatingProperty != null && featureLampOperatingTime.LampOperatingTime != null)
            {
                // Divides by the multiplier of this instance's own scale entry, e.g. counter 4800
                // with multiplier 60 stores "80", and a zero multiplier stores 0. The index must
                // lie within ScaleValues.
                decimal value = lampOperatingProperty.Format.ScaleValues[index].Multiplier == 0
                    ? 0
                    : (decimal)featureLampOperatingTime.LampOperatingTime.Value / lampOperatingProperty.Format.ScaleValues[index].Multiplier;
                lampOperatingProperty.Format.ScaleValues[index].SetValue = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Updates operating time in NFC3 subdevice.
        /// </summary>
        /// <param name="infoSubdevice">The information subdevice.</param>
        /// <param name="nfc3Subdevice">The NFC3 subdevice.</param>
        private static void UpdateOperatingTimeInNFC3Subdevice(SubDevice infoSubdevice, SubDevice nfc3Subdevice)
        {
            var operatingTimePropertyFromNfC = nfc3Subdevice.PropertyList.FirstOrDefault(x => x.PgmName == "NFC3:OpsTime");
            var operatingTimeProperty = infoSubdevice.PropertyList.FirstOrDefault(x => x.PgmName == "Info-0:LampOperationCounter");

            // Every link down to Scale.SetValue on both properties, and the NFC3 Allocation.Size,
            // must be non-null; otherwise the NFC3 value is left unchanged.
            if (operatingTimePropertyFromNfC != null && operatingTimePropertyFromNfC.Format != null && operatingTimePropertyFromNfC.Format.Scale != null && operatingTimePropertyFromNfC.Format.Scale.SetValue != null && operatingTimePropertyFromNfC.Allocation != null && operatingTimePropertyFromNfC.Allocation.Size != null && (operatingTimeProperty != null && operatingTimeProperty.Format != null && (operatingTimeProperty.Format.Scale != null && operatingTimeProperty.Format.Scale.SetValue != null)))
            {
                // The result's width comes from the NFC3 property's byte count, while its type
                // comes from the source property's TypeField.
                operatingTimePropertyFromNfC.Format.Scale.SetValue = Convert.ToString(CalculateOperatingTimeValueToBeUpdatedInNFCv3Tag(operatingTimeProperty, operatingTimePropertyFromNfC.Allocation.Size.ByteCount));
            }
        }

        /// <summary>
        /// Calculates the operating time value to be updated in NFCv3 tag.
        /// </summary>
        /// <param name="sourceMpcProperty">The source MPC property from subdevice INFO page.</param>
        /// <param name="byteCount">The destination NFCv3 tag byte count.</param>
        /// <returns>converted memory structure data.</returns>
        private static dynamic CalculateOperatingTimeValueToBeUpdatedInNFCv3Tag(MPCProperty sourceMpcProperty, byte byteCount)
        {
            if (sourceMpcProperty != null && sourceMpcProperty.Format != null && sourceMpcProperty.Format.Scale != null && sourceMpcProperty.Format.Scale.SetValue != null)
            {
                // Integer division truncates, e.g. SetValue "7200" gives 30, which is hex "1E".
                // SetValue must parse as an unsigned integer, or Convert throws.
                ulong baseValue = Convert.ToUInt64(Convert.ToUInt64(sourceMpcProperty.Format.Scale.SetValue) / 240);
                string hexValue = baseValue.ToString("X");
                List<byte> hexValueBytes = new List<byte>();
                // Each hex digit becomes one byte holding 0 to 15, so "1E" yields [1, 14], most
                // significant digit first.
                hexValueBytes.AddRange(ToByteArray(hexValue));
                // Left-pads with zero digits up to byteCount, e.g. with byteCount 4, [1, 14]
                // becomes [0, 0, 1, 14].
                while (hexValueBytes.Count < byteCount)
                {
                    hexValueBytes.Insert(0, 0);
                }

                // If the digits outnumber byteCount, only the least significant byteCount digits
                // are kept.
                if (hexValueBytes.Count > byteCount)
                {
                    hexValueBytes.RemoveRange(0, hexValueBytes.Count - byteCount);
                }

                byte[] encodedValue = new byte[byteCount];
                // Each digit is encoded on its own into one byte by CalcDataPlusEccFromValue,
                // still most significant first.
                for (int index = 0; index < hexValueBytes.Count; index++)
                {
                    encodedValue[index] = OperatingTimeCalculation.CalcDataPlusEccFromValue(hexValueBytes[index]);
                }

                // The reversal puts the least significant digit's byte first before conversion, so
                // [0, 0, 1, 14] is passed as the encodings of 14, 1, 0, 0.
                Array.Reverse(encodedValue);
                return Binary.ConvertBytesToValue(encodedValue, byteCount, sourceMpcProperty.Format.Scale.TypeField);
            }

            // Null is returned when the source property chain is incomplete.
            return null;
        }

        /// <summary>
        /// Converts hex value to byte array.
        /// </summary>
        /// <param name="hexString">The hexString.</param>
        /// <returns>Converted byte array.</returns>
        private static byte[] ToByteArray(string hexString)
        {
            // Each character is parsed alone as a base-16 digit, so "1E" gives {1, 14}; a non-hex
            // character makes Convert throw a FormatException.
            byte[] retArray = new byte[hexString.Length];
            for (int i = 0; i < hexString.Length; i++)
            {
                retArray[i] = Convert.ToByte(hexString.Substring(i, 1), 16);
            }

            return retArray;
        }

        #endregion Privates
    }
}
