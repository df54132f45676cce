using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DAL.CSVDataAcess
{
    /// <summary>
    /// Format for describe DALI control commands in a CSV file
    /// </summary>
    /// <seealso cref="Syrovio.Tuner4TRONIC.DAL.CSVDataAcess.CSVDataAccessBase" />
    /// <seealso cref="Syrovio.Tuner4TRONIC.DAL.IDaliSequenceFormatInterface" />
    [ExcludeFromCodeCoverage]
    public class DaliCommandCSVDataAcessMelvera : CSVDataAccessBase, IDaliSequenceFormatInterface
    {
        /// <summary>
        /// Generates a CSV based on dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="daliData">The string builder with data.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public bool GenerateFormattedDaliSequence(DALISequence dalisequence, ref StringBuilder daliData)
        {
            // On a null sequence nothing is appended, not even the header.
            if (dalisequence == null)
            {
                return false;
            }

            // Define header
            daliData.Append("Bus Command,");
            // The header has eighteen columns, and each row below must append the same eighteen
            // values in the same order, or the columns shift.
            daliData.Append("Command (in Numeric),");
            daliData.Append("High Byte (0xFF00),");
            daliData.Append("Low Byte (0x00FF),");
            daliData.Append("ADDR_ADDR,");
            daliData.Append("BDF_NOAUTODTR,");
            daliData.Append("BDF_NOCMDREPEAT,");
            daliData.Append("BDF_SETDTR,");
            daliData.Append("BDF_SETDEVICETYPE,");
            daliData.Append("BDF_SENDTWICE,");
            daliData.Append("BDF_ACTUALLEVELDTR,");
            daliData.Append("DEVICE TYPE (High Byte),");
            daliData.Append("DTR value (Low Byte),");
            daliData.Append("NOT DEFINED 14,");
            daliData.Append("NOT DEFINED 15,");
            daliData.Append("NOT DEFINED 16,");
            daliData.Append("Comment,");
            daliData.Append("SubDevice");
            daliData.AppendLine();

            // A sequence without a step list still leaves the header in the builder but returns
            // false, so callers cannot tell it apart from a null sequence by the text alone.
            if (dalisequence.DALIStep == null)
            {
                return false;
            }

            // Rows are appended in step order, and each ends with AppendLine, so line n + 1 of the
            // text is step n.
            for (int innerCount = 0; innerCount < dalisequence.DALIStep.Count; innerCount++)
            {
                // Bus Command
                daliData.Append("951,");

                // Command
                string command;
                // A step whose first hex parameter names a special command writes that command's
                // numeric code, e.g. "A1" becomes "OxA1" and is written as 256; the parse is
                // case-sensitive.
                if (Enum.TryParse("Ox" + dalisequence.DALIStep[innerCount].FirstParamHex, out DaliSpecialCommandsEnum temp))
                {
                    daliData.Append((int)temp + ",");
                }
                else
                {
                    // For other steps an "FF" first parameter means the second parameter is
                    // written as the command; otherwise the first parameter is used.
                    command = (dalisequence.DALIStep[innerCount].FirstParamHex == "FF") ? dalisequence.DALIStep[innerCount].SecondParam.ToString() : dalisequence.DALIStep[innerCount].FirstParam.ToString();
                    daliData.Append(command + ",");
                }

                // High Byte
                command = (dalisequence.DALIStep[innerCount].FirstParamHex == "FF") ? "x" : dalisequence.DALIStep[innerCount].FirstParam.ToString();
                daliData.Append(command + ",");

                // Low Byte
                command = dalisequence.DALIStep[innerCount].SecondParam.ToString();
                daliData.Append(command + ",");

                // ADDR_ADDR
                daliData.Append(dalisequence.DALIStep[innerCount].MemAddress + ",");

                // BDF_NOAUTODTR
                daliData.Append(string.Empty + ",");

                // BDF_NOCMDREPEAT
                daliData.Append(string.Empty + ",");

                // BDF_SETDTR
                daliData.Append(string.Empty + ",");

                // BDF_SETDEVICETYPE
                daliData.Append(string.Empty + ",");

                // BDF_SENDTWICE
                command = dalisequence.DALIStep[innerCount].FunctionNr > 1 ? "1" : string.Empty;
                daliData.Append(command + ",");

                // BDF_ACTUALLEVELDTR
                daliData.Append(string.Empty + ",");

                // DEVICE TYPE (High Byte)
                daliData.Append(string.Empty + ",");

                // DTR value (Low Byte)
                daliData.Append(string.Empty + ",");

                // NOT DEFINED 14
                daliData.Append(string.Empty + ",");

                // NOT DEFINED 15
                daliData.Append(string.Empty + ",");

                // NOT DEFINED 16
                daliData.Append(10 + ",");

                // Comment
                daliData.Append(dalisequence.DALIStep[innerCount].Comment + ",");

                // Subdevice
                daliData.Append(dalisequence.DALIStep[innerCount].SubdeviceName);

                daliData.AppendLine();
            }

            // Returns true even when the step list is empty, giving a header-only text.
            return true;
        }

        /// <summary>
        /// Saves the dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public bool SaveDaliSequence(DALISequence dalisequence, string fileName)
        {
            // The result of building the text is not checked, so a null sequence still writes an
            // empty file and a missing step list writes a header-only file.
            StringBuilder labelData = new StringBuilder();
            this.GenerateFormattedDaliSequence(dalisequence, ref labelData);
            return this.CreateCSV(fileName, labelData);
        }

        /// <summary>
        /// Saves the dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="fileName">Name of the filein case you want to save, save the name otherwise return the string builder used to save.</param>
        /// <param name="dalisequenceData">The string builder with data.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        public bool SaveDaliSequence(DALISequence dalisequence, string fileName, ref StringBuilder dalisequenceData)
        {
            // With no file name nothing is saved; the text is appended to the given builder, and
            // its result is returned.
            if (string.IsNullOrEmpty(fileName))
            {
                return this.GenerateFormattedDaliSequence(dalisequence, ref dalisequenceData);
            }

            // With a file name the builder is written as it stands, so it must already hold the
            // formatted text; the sequence is not used in this case.
            return this.CreateCSV(fileName, dalisequenceData);
        }
    }
}
