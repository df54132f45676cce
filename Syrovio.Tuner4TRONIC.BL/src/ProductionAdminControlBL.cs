/*
 * Reads and stores an administrator PIN in the current user's registry hive as Base64 of its ASCII
 * bytes. GetAdminPINFromRegistry creates the key, or an empty value, when either is absent, and
 * decodes whatever it finds. IsAdminPINRequired treats an empty decoded PIN as "no PIN required".
 * SaveAdminToRegistry encodes the new PIN and writes it. An empty stored value decodes to an empty
 * string, so a fresh profile reports that no PIN is required.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    #region USING

    using System;
    using System.Text;
    using Syrovio.Tools.Logging;
    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// Production Admin Control Business Logic layer
    /// </summary>
    public class ProductionAdminControlBL
    {
        /// <summary>
        /// this method gets the LoginPIN from registry and return as string
        /// </summary>
        /// <returns>Admin PIN as string</returns>
        public string GetAdminPINFromRegistry()
        {
            string strPIN = string.Empty;
            // The key is opened writable so that a missing value can be created below.
            RegistryKey subKey = Registry.CurrentUser.OpenSubKey("Tuner4TRONIC\\T4TProduction\\AdminPIN", RegistryKeyPermissionCheck.ReadWriteSubTree);

            if (subKey != null)
            {
                if (subKey.GetValue("AdminPIN") != null)
                {
                    strPIN = subKey.GetValue("AdminPIN").ToString();
                }
                else
                {
                    // Writes an empty value so later reads find it; strPIN stays empty for this
                    // call.
                    subKey.SetValue("AdminPIN", string.Empty);
                }
            }
            else
            {
                // Creates the key for later calls; this call still returns an empty string.
                Registry.CurrentUser.CreateSubKey("Tuner4TRONIC\\T4TProduction\\AdminPIN");
            }

            // An empty string decodes to no bytes and so gives "". Stored text that is not valid
            // Base64 makes FromBase64String throw a FormatException, which is not caught here and
            // reaches the caller.
            strPIN = Encoding.ASCII.GetString(Convert.FromBase64String(strPIN));

            if (strPIN == string.Empty)
            {
                strPIN = string.Empty;
            }

            return strPIN;
        }

        /// <summary>
        /// this method checks whether login is enabled or not
        /// </summary>
        /// <returns>true if login is enabled else false</returns>
        public bool IsAdminPINRequired()
        {
            string strPIN = this.GetAdminPINFromRegistry();

            // Only a null or empty decoded PIN counts as not required; exceptions from the getter
            // pass through this method.
            if (string.IsNullOrEmpty(strPIN))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Saves the adminpin to registry
        /// </summary>
        /// <param name="adminpin">admin-pin</param>
        /// <returns>true if saved successfully</returns>
        public bool SaveAdminToRegistry(string adminpin)
        {
            try
            {
                // The PIN is encoded the same way the getter decodes it, and non-ASCII characters
                // become '?'. A null adminpin makes GetBytes throw, and the catch below then
                // returns false.
                adminpin = Convert.ToBase64String(Encoding.ASCII.GetBytes(adminpin));

                // CreateSubKey opens the key if it already exists, so this works for both first
                // and later saves.
                RegistryKey subKey = Registry.CurrentUser.CreateSubKey("Tuner4TRONIC\\T4TProduction\\AdminPIN", RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (subKey != null)
                {
                    // The cast gives null both for a missing value and for a non-string value, and
                    // both cases are overwritten.
                    string key = subKey.GetValue("AdminPIN") as string;

                    if (key == null)
                    {
                        subKey.SetValue("AdminPIN", adminpin);
                        subKey.Close();
                    }
                    else if (key == adminpin)
                    {
                        // The stored value already matches, so nothing is written, but the method
                        // still reports success.
                        subKey.Close();
                    }
                    else
                    {
                        subKey.SetValue("AdminPIN", adminpin);
                        subKey.Close();
                    }

                    return true;
                }

                // Reached only when CreateSubKey returns null.
                return false;
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and reported as false instead of being rethrown.
                LogBook.Add(LogType.Warning, ex);

                return false;
            }
        }
    }
}
