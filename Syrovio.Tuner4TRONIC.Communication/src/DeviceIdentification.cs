using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Device Identification Class - Constant & fixed values for ECG Serial Number and SYROVIO Unique 
    /// Identification Number (12 byte, incl. 2byte CRC)
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "This is reviewed. All NFC related classes are added in one class file.")]
    public class DeviceIdentification
    {
        /// <summary>
        /// Maximum NFC Data Blocks
        /// </summary>
        private static int nfcMaxDataBlocks = 0;

        /// <summary>
        /// Config object
        /// </summary>
        private static Configuration config = null;

        /// <summary>
        /// Dictionary values
        /// </summary>
        private static Dictionary<string, NFCRegister> registerValues = new Dictionary<string, NFCRegister>();

        /// <summary>
        /// Device identification object
        /// </summary>
        private static DeviceIdentification dvcIdent = new DeviceIdentification();

        /// <summary>
        /// Prevents a default instance of the <see cref="DeviceIdentification" /> class from being created.
        /// </summary>
        private DeviceIdentification()
        {
            // The static registerValues is filled once, from the static singleton's constructor;
            // later changes to the config file are not picked up.
            this.InitializeNFCRegisters();
        }

        /// <summary>
        /// Gets the data block number.
        /// </summary>
        /// <value>
        /// The data block number.
        /// </value>
        public static int DataBlockNumber
        {
            get
            {
                if (registerValues.ContainsKey("GTIN"))
                {
                    // A start address is divided by the 4-byte block size; the default of 64
                    // matches GTIN's default address 256.
                    return registerValues["GTIN"].StartAddress / 4;
                }

                return 64;
            }
        }

        /// <summary>
        /// Gets the data block size.
        /// </summary>
        /// <value>
        /// The data block size.
        /// </value>
        public static int DataBlockSize
        {
            get
            {
                return 7;
            }
        }

        /// <summary>
        /// Gets the GTIN start address.
        /// </summary>
        /// <value>
        /// The value of GTIN.
        /// </value>
        public static NFCRegister GTIN
        {
            get
            {
                if (registerValues.ContainsKey("GTIN"))
                {
                    return registerValues["GTIN"];
                }

                // These fallbacks apply only when the config has no valid "start,bytes" entry for
                // the key.
                return new NFCRegister(256, 6);
            }
        }

        /// <summary>
        /// Gets the SERIAL_NUMBER start address.
        /// </summary>
        /// <value>
        /// The value of SERIAL_NUMBER.
        /// </value>
        public static NFCRegister SERIAL_NUMBER
        {
            get
            {
                if (registerValues.ContainsKey("SERIAL_NUMBER"))
                {
                    return registerValues["SERIAL_NUMBER"];
                }

                return new NFCRegister(264, 8);
            }
        }

        /// <summary>
        /// Gets the FW_MAJOR_VER start address.
        /// </summary>
        /// <value>
        /// The value of FW_MAJOR_VER.
        /// </value>
        public static NFCRegister FW_MAJOR_VER
        {
            get
            {
                if (registerValues.ContainsKey("FW_MAJOR_VER"))
                {
                    return registerValues["FW_MAJOR_VER"];
                }

                return new NFCRegister(262, 1);
            }
        }

        /// <summary>
        /// Gets the FW_MINOR_VER start address.
        /// </summary>
        /// <value>
        /// The value of FW_MINOR_VER.
        /// </value>
        public static NFCRegister FW_MINOR_VER
        {
            get
            {
                if (registerValues.ContainsKey("FW_MINOR_VER"))
                {
                    return registerValues["FW_MINOR_VER"];
                }

                return new NFCRegister(263, 1);
            }
        }

        /// <summary>
        /// Gets the HW_MAJOR_VER start address.
        /// </summary>
        /// <value>
        /// The value of HW_MAJOR_VER.
        /// </value>
        public static NFCRegister HW_MAJOR_VER
        {
            get
            {
                if (registerValues.ContainsKey("HW_MAJOR_VER"))
                {
                    return registerValues["HW_MAJOR_VER"];
                }

                return new NFCRegister(272, 1);
            }
        }

        /// <summary>
        /// Gets the HW_MINOR_VER start address.
        /// </summary>
        /// <value>
        /// The value of HW_MINOR_VER.
        /// </value>
        public static NFCRegister HW_MINOR_VER
        {
            get
            {
                if (registerValues.ContainsKey("HW_MINOR_VER"))
                {
                    return registerValues["HW_MINOR_VER"];
                }

                return new NFCRegister(273, 1);
            }
        }

        /// <summary>
        /// Gets the Nfc maximum data blocks.
        /// </summary>
        /// <value>
        /// The value of NFC max data blocks
        /// </value>
        public static int NFC_MAX_BLOCKS
        {
            get
            {
                // Default fall back value
                if (nfcMaxDataBlocks <= 0)
                {
                    // A missing, zero or negative config value becomes 512, and is stored on first
                    // read.
                    nfcMaxDataBlocks = 512;
                }

                return nfcMaxDataBlocks;
            }
        }

        /// <summary>
        /// Gets the config.
        /// </summary>
        private void GetConfig()
        {
            string rootPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            ExeConfigurationFileMap exeConfigFileMap = new ExeConfigurationFileMap();
            // Reads App.config next to the entry assembly, not the running exe's .config file; a
            // missing file leaves config null and every default in use.
            exeConfigFileMap.ExeConfigFilename = Path.Combine(rootPath + @"\App.config");

            try
            {
                config = ConfigurationManager.OpenMappedExeConfiguration(exeConfigFileMap, ConfigurationUserLevel.None);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the application setting.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>App setting</returns>
        private string GetAppSetting(string key)
        {
            if (config != null)
            {
                KeyValueConfigurationElement keyValueConfigElement = config.AppSettings.Settings[key];
                if (keyValueConfigElement != null)
                {
                    string val = keyValueConfigElement.Value;
                    if (!string.IsNullOrEmpty(val))
                    {
                        return val;
                    }
                }
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Initializes the NFC registers.
        /// </summary>
        private void InitializeNFCRegisters()
        {
            try
            {
                this.GetConfig();

                if (config != null)
                {
                    foreach (string key in config.AppSettings.Settings.AllKeys)
                    {
                        KeyValueConfigurationElement keyValueConfigElement = config.AppSettings.Settings[key];
                        if (keyValueConfigElement != null)
                        {
                            string val = keyValueConfigElement.Value;
                            if (!string.IsNullOrEmpty(val))
                            {
                                string[] startAndByte = val.Split(',');
                                // Values with two parts define registers, keyed by the setting
                                // name; a duplicate or malformed entry is skipped by the inner
                                // catch.
                                if (startAndByte.Length == 2)
                                {
                                    try
                                    {
                                        int startAddress = Convert.ToInt32(startAndByte[0].Trim());
                                        byte dataBytes = Convert.ToByte(startAndByte[1].Trim());

                                        NFCRegister nfcRegister = new NFCRegister(startAddress, dataBytes);

                                        registerValues.Add(key, nfcRegister);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                                else if (startAndByte.Length == 1)
                                {
                                    try
                                    {
                                        // Single values are ignored except for NFC_MAX_BLOCKS.
                                        if (key == "NFC_MAX_BLOCKS")
                                        {
                                            nfcMaxDataBlocks = Convert.ToInt32(startAndByte[0].Trim());
                                        }
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
