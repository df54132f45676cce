/*
 * Converts the configuration ID between the luminaire metadata and the sub-device property
 * "ModelInfo-0:ConfigID", where it is stored as a "0x" hex string of UTF-8 bytes padded with "ff".
 * Updating writes that hex form, or an all-F placeholder when programming is off or no ID is
 * given. Extraction reads the placeholder back as an empty ID and otherwise decodes the bytes up
 * to the padding. Neither direction does anything unless both the property and the metadata
 * ConfigID exist.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;
using System.Text;
using System;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class ModelInfo
    {
        internal static void UpdateSubdeviceFromFeatures(SubDevice subDevice, ILuminaire configuration)
        {
            #region Variables
            MPCProperty mpcPropertyCodeID = subDevice.PropertyList.FirstOrDefault(x => x.PgmName == "ModelInfo-0:ConfigID");
            #endregion

            //Check if both are present
            if (mpcPropertyCodeID != null && configuration.MetaData.ConfigID != null)
            {
                // The sub-device's programming flag follows the ConfigID's flag, in both the
                // placeholder case and the ID case.
                subDevice.Programming = configuration.MetaData.ConfigID.IsProgramming;
                // Written when no ID is programmed; its "0xFF" start is what ExtractFeatures reads
                // as no ID.
                string id = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";

                //Only programming and an id is set: Otherwise the output is the empty MPC value
                if (configuration.MetaData.ConfigID.IsProgramming && !string.IsNullOrWhiteSpace(configuration.MetaData.ConfigID.ID))
                {
                    id = configuration.MetaData.ConfigID.ID;
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(id) ;
                    var displayName = System.Text.Encoding.UTF8.GetBytes(configuration.MetaData.ConfigID.ID);
                    Buffer.BlockCopy(displayName, 0, bytes, 0, displayName.Length);
                    string hexString = "0x";
                    foreach (byte b in displayName)
                    {
                        // Each UTF-8 byte is appended in uppercase hex, e.g. ID "AB" gives bytes
                        // 0x41 and 0x42 and the string "0x4142".
                        hexString += b.ToString("X");
                    }

                    // Pads up to 13 with one "ff" for each missing character of the ID, counting
                    // characters rather than bytes; "AB" gets 11 of them.
                    if (id.Length < 13)
                    {
                        for (int i = id.Length; i < 13; i++)
                        {
                            hexString += "ff";
                        }
                    }

                    mpcPropertyCodeID.Format.Scale.SetValue = hexString;
                    return; //Quit here since the mpcPropertyCodeID has been updated and no additional steps are required
                }

                mpcPropertyCodeID.Format.Scale.SetValue = id;
            }
        }

        internal static void ExtractFeatures(SubDevice sdevice, ILuminaire configuration)
        {
            #region Variables
            MPCProperty mpcPropertyCodeID = sdevice.PropertyList.FirstOrDefault(x => x.PgmName == "ModelInfo-0:ConfigID");
            #endregion

            //Check if both are present
            if (mpcPropertyCodeID != null && configuration.MetaData.ConfigID != null)
            {
                #region ID Logic

                #region id None
                //None id
                if (mpcPropertyCodeID.Format.Scale.SetValue.StartsWith("0xff", StringComparison.OrdinalIgnoreCase))
                {
                    configuration.MetaData.ConfigID.ID = string.Empty;
                    configuration.MetaData.ConfigID.IsProgramming = sdevice.Programming;
                }
                #endregion
                #region ID with values

                else if (mpcPropertyCodeID != null)
                {
                    // The bytes are cut at the first 0xFF or 0x00 byte to drop the padding.
                    byte[] idBytes = Binary.ConvertHexStringToBytes(mpcPropertyCodeID.Format.Scale.SetValue, 13).TakeWhile(x => x != 0xff && x != 0x00).ToArray();
                    // Decodes the kept bytes as UTF-8 and removes any NUL characters left over, so
                    // "0x4142ff…" gives back "AB".
                    string id = new string(Encoding.UTF8.GetChars(idBytes)).Replace("\0", string.Empty);
                    configuration.MetaData.ConfigID.ID = id;
                    configuration.MetaData.ConfigID.IsProgramming = sdevice.Programming;
                }
                #endregion
                #endregion
            }
        }
    }
}
