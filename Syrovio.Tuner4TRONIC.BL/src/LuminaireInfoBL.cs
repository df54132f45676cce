/*
 * Reads luminaire information from an XML file whose path the caller supplies, through a single
 * lazily created instance. Open delegates the parsing to LuminaireInfoDataAccess and returns null
 * without reading anything when no file exists at that path.
 */
namespace Syrovio.Tuner4TRONIC.BL
{
    using System.IO;
    using Syrovio.Tuner4TRONIC.Common;
    using Syrovio.Tuner4TRONIC.DataModel;
    using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
    using Syrovio.Tools.Logging;

    /// <summary>
    /// Luminaire Information Business class class
    /// </summary>
    public class LuminaireInfoBL
    {
        #region Fields

        /// <summary>
        /// Instance
        /// </summary>
        private static LuminaireInfoBL instance;
        #endregion Fields
        #region Public Properties

        /// <summary>
        /// Gets Instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static LuminaireInfoBL Instance
        {
            get
            {
                // Built on first use, so every caller shares one instance; the class keeps no
                // other state.
                if (instance == null)
                {
                    instance = new LuminaireInfoBL();
                }

                return instance;
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Open Luminaire information.
        /// </summary>
        /// <param name="luminaireInfoXmlFilePath">location of Luminaire InfoXml.</param>
        /// <returns>Luminaire Information.</returns>
        public LuminaireInfo Open(string luminaireInfoXmlFilePath)
        {
            LuminaireInfoDataAccess dataAccess = new LuminaireInfoDataAccess();
            string[] additionalParams = null;
            LuminaireInfo luminaiireInfo = null;

            // A missing file gives null rather than an exception, so callers must check the result
            // before using it.
            if (File.Exists(luminaireInfoXmlFilePath))
            {
                luminaiireInfo = dataAccess.Open(luminaireInfoXmlFilePath, ref additionalParams);
            }

            return luminaiireInfo;
        }
        #endregion Public Methods
    }
}
