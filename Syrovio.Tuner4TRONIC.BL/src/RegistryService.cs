using Microsoft.Win32;
using Syrovio.Tools.Logging;
using System;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class RegistryService
    {
        private static RegistryService instance;
        public static RegistryService Instance
        { get
            {
                if (instance == null)
                {
                    instance = new RegistryService();
                }
                return instance;
            } }
        public void SetValueToRegistry(string registrykey, string subkey,bool valuetobestoredinregistry)
        {
            try
            {
                SetValueInRegistry(valuetobestoredinregistry,registrykey,subkey);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.EXCEPTION, ex);
            }
        }

        /// <summary>
        /// Any exception is logged and yields false, whatever the default.
        /// </summary>
        public bool  GetValueFromRegistry(string registrykey,string subkey,bool defaultvaluetobesaved)
        {
            try
            {
                RegistryKey rKey = Registry.CurrentUser.OpenSubKey(subkey, true);
                // The default is written when the subkey or the value is missing.
                if (rKey == null)
                {
                     SetValueInRegistry(defaultvaluetobesaved, registrykey, subkey);
                    return defaultvaluetobesaved;
                }
                // A missing value under an existing key gives null, so the default is written and
                // returned. Values written as bool are stored as the strings "True" or
                // "False", which this parses.
                object storedValue = rKey.GetValue(registrykey);
                if (storedValue == null)
                {
                    SetValueInRegistry(defaultvaluetobesaved, registrykey, subkey);
                    return defaultvaluetobesaved;
                }
                return Convert.ToBoolean(storedValue);
            }
            catch (Exception ex) { LogBook.Add(LogType.EXCEPTION, ex); return false; }
        }
        
        private void SetValueInRegistry(bool valuetobesetinregistry, string registryKey, string subkey)
        {
            RegistryKey rKey = Registry.CurrentUser.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (rKey != null)
            {
                rKey.SetValue(registryKey, valuetobesetinregistry);
            }
        }
    }
}
