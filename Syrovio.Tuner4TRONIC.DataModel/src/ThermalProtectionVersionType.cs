using System.Linq;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Identifies whether TPM module is smart, standard, classic
    /// </summary>
    public enum ThermalProtectionVersionType
    {
        /// <summary>
        /// Members carry implicit values 0, 1 and 2 in this order, so reordering them changes their
        /// stored numbers.
        /// </summary>
        TPMv0, //standard
        TPMv1, // smart
        /// <summary>
        /// Per the comment, TPMv2 uses different bit definitions from TPMv0 and TPMv1, so code that
        /// reads bits must branch on it.
        /// </summary>
        TPMv2, // classic -> V2: see technical spec oC5-11.18, bit definitions differ from TPMv0 and TPMv1

        // The TPM multipurpose center versions 1.0 and 2.0 under the names the BL reads them by.
        Version10 = TPMv1,
        Version20 = TPMv2
    }
}
