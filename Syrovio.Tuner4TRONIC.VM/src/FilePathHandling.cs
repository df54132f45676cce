/*
 * Resolves a path stored as a value under a current-user registry subkey, falling back to a
 * caller-supplied default. GetPathFromRegistry reads the value and stores the default through
 * SetPathToRegistry when the value is absent, empty or names nothing on disk. Write failures in
 * the helpers are logged and swallowed, while failures inside GetPathFromRegistry reach the
 * caller.
 */
using Microsoft.Win32;
using Syrovio.Tools.Logging;
using System;
using System.IO;
using System.Windows.Forms;

namespace Syrovio.Tuner4TRONIC.VM
{
    public class FilePathHandling : BaseVM
    {
        private static FilePathHandling instance;

        /// <summary>
        /// Created on first access and then reused, so all callers share one instance.
        /// </summary>
        public static FilePathHandling Instance
        {
            get
            {
                if (instance is null)
                {
                    instance = new FilePathHandling();
                }
                return instance;
            }
        }

        private RegistryKey currentUserRegistry;

        public string GetPathFromRegistry(string registryKey, string subkey, string defaultPath)
        {
            try
            {
                string strSelPath = string.Empty;

                currentUserRegistry = Registry.CurrentUser.OpenSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                // OpenSubKey returns null when the subkey does not exist; the subkey is then
                // created and the default is used below.
                if (currentUserRegistry != null)
                {
                    if (currentUserRegistry.GetValue(registryKey, null) != null)
                    {
                        strSelPath = currentUserRegistry.GetValue(registryKey, null).ToString();
                    }
                    else
                    {
                        currentUserRegistry.SetValue(registryKey, defaultPath);
                    }
                }
                else
                {
                    CreateSubkey(subkey);
                }

                // Reached with an empty string when the value or subkey was missing, or when the
                // stored value itself was empty.
                if (strSelPath == string.Empty)
                {
                    SetPathToRegistry(defaultPath, registryKey, subkey);
                    strSelPath = defaultPath;
                }

                // A stored path is kept if it names either an existing directory or an existing
                // file.
                if (System.IO.Directory.Exists(strSelPath) || System.IO.File.Exists(strSelPath))
                {
                    return strSelPath;
                }
                else
                {
                    // The stored path no longer exists, so the default is created as a directory
                    // and becomes the stored value.
                    if (!System.IO.Directory.Exists(defaultPath))
                    {
                        System.IO.Directory.CreateDirectory(defaultPath);
                    }
                    SetPathToRegistry(defaultPath, registryKey, subkey);
                    return defaultPath;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public void SetPathToRegistry(string strPath, string registryKey, string subkey)
        {
            try
            {
                // CreateSubKey also opens an existing subkey, so this call both creates and
                // updates.
                RegistryKey rKey = Registry.CurrentUser.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (rKey != null)
                {
                    rKey.SetValue(registryKey, strPath);
                }
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Debug, ex);
            }
        }

        public void CreateSubkey(string subKey)
        {
            try
            {
                Registry.CurrentUser.CreateSubKey(subKey);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogType.Debug, ex);
            }
        }
    }
}
