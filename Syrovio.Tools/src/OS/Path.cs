using System;
using System.IO;

namespace Syrovio.Tools.OS
{
    /// <summary>
    /// Folders of the application.
    /// </summary>
    public static class Path
    {
        /// <summary>
        /// Returns the folder of the user's application data for a company and an application
        /// (%AppData%\company\application).
        /// </summary>
        /// <param name="parCompany">Folder of the company.</param>
        /// <param name="parApplication">Folder of the application below the company's; null or empty for the company's folder.</param>
        /// <param name="parCreate">true: the folder is created if it does not exist.</param>
        /// <returns>The full path of the folder.</returns>
        public static string GetFolderApplicationUserData( string parCompany, string parApplication, bool parCreate )
        {
            string folder = System.IO.Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.ApplicationData ), parCompany ?? string.Empty, parApplication ?? string.Empty );
            if ( parCreate )
            {
                Directory.CreateDirectory( folder );
            }
            return folder;
        }
    }
}
