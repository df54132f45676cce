using System;
using System.IO;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DAL.CSVDataAcess
{
    /// <summary>
    /// Class for perforn all csv file related operation
    /// </summary>
    public class CSVDataAccessBase
    {
        /// <summary>
        /// The file format
        /// </summary>
        /// <value>
        /// The file format.
        /// </value>
        public virtual ApplicationConstants.FileFormats FileFormat => ApplicationConstants.FileFormats.CSV;

        /// <summary>
        /// Write the data into the csv file
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="labelData">The text.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">
        /// Invalid file format
        /// or
        /// File used by another process
        /// or
        /// </exception>
        public virtual bool CreateCSV(string fileName, StringBuilder labelData)
        {
            // Every failure is rethrown rather than returned, so the only value this method ever
            // returns is true.
            try
            {
                // The extension is checked before the file is touched, so a wrong name never
                // deletes or creates anything.
                if (!ValidFileFormat(fileName))
                {
                    throw new ArgumentException("Invalid file format");
                }

                if (!File.Exists(fileName))
                {
                    File.Create(fileName).Close();
                }
                else
                {
                    // An existing file is deleted and recreated empty before writing, so no old
                    // content survives even if the new text is shorter.
                    File.Delete(fileName);
                    File.Create(fileName).Close();
                }

                // WriteAllText itself overwrites the file, so the create steps above only make
                // sure it exists and is empty first.
                File.WriteAllText(fileName, labelData.ToString());
                return true;
            }
            catch (IOException ex)
            {
                // Any IOException, including a missing folder or a full disk, is reported with
                // this one message; the original exception is kept as the inner exception.
                throw new Exception("File used by another process", ex);
            }
            catch (Exception)
            {
                // Other exceptions, such as the ArgumentException above, reach the caller
                // unchanged.
                throw;
            }
        }

        /// <summary>
        /// Determines whether [is valid file format] [the specified file name].
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        /// <c>true</c> if [is valid file format] [the specified file name]; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool ValidFileFormat(string fileName)
        {
            // A null or empty name is rejected here without calling Path.GetExtension.
            if (!string.IsNullOrEmpty(fileName))
            {
                // This is a substring test on the upper-cased extension, so ".csv" and ".CSV" both
                // pass, as would any longer extension that contains "CSV".
                return Path.GetExtension(fileName).ToUpper().Contains(this.FileFormat.ToString().ToUpper());
            }

            return false;
        }
    }
}
