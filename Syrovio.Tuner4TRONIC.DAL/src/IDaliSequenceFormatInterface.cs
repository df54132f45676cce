using System.Text;

using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DAL
{
    /// <summary>
    /// interface for specif format for DALI sequence
    /// </summary>
    public interface IDaliSequenceFormatInterface
    {
        /// <summary>
        /// Saves the dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        bool SaveDaliSequence(DALISequence dalisequence, string fileName);

        /// <summary>
        /// Generates the formatted dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="daliSequenceData">The dali sequence data.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        bool GenerateFormattedDaliSequence(DALISequence dalisequence, ref StringBuilder daliSequenceData);     

        /// <summary>
        /// Saves the dali sequence.
        /// </summary>
        /// <param name="dalisequence">The dalisequence.</param>
        /// <param name="fileName">The dali string builder data.</param>
        /// <param name="daliSequenceData">The dali sequence data.</param>
        /// <returns>
        ///   <br />
        /// </returns>
        bool SaveDaliSequence(DALISequence dalisequence, string fileName, ref StringBuilder daliSequenceData);
    }
}
