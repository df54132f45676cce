/*
 * Opens a luminaire file by testing it against three formats in order, ECG description, then
 * luminaire production, then luminaire configuration, and returns an ILuminaire built by the first
 * data access object whose validator accepts it. ECG description files are wrapped in a new
 * LuminaireConfiguration, while the other two formats are returned as their data access objects
 * open them.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class CommonLuminaireBL
    {
        #region Members
        private readonly ECGDescriptionDataAccess ecgConfigDAInstance;
        private readonly LuminaireProductionDataAccess luminaireProductionDAInstance;
        private readonly LuminaireConfigurationDataAccess luminaireConfigDAInstance;
        #endregion Members

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonLuminaireBL"/> class.
        /// </summary>
        public CommonLuminaireBL()
        {
            luminaireConfigDAInstance = new LuminaireConfigurationDataAccess();
            ecgConfigDAInstance = new ECGDescriptionDataAccess();
            luminaireProductionDAInstance = new LuminaireProductionDataAccess();
        }
        #endregion Constructors
        
        #region	Methods	
        #region	Public Methods (1) 	
        public ILuminaire Open(string luminaireFileName)
        {
            try
            {
                string[] outArguments = null;

                // Stays null when no validator accepts the file; because the checks run in order,
                // a file valid for several formats is read by the first matching one.
                ILuminaire retVal = null;

                //Check if the selected file has ECGDescription format
                if (ecgConfigDAInstance.ValidFileFormat(luminaireFileName))
                {
                    ECGDescriptions ecgconfigurations = ecgConfigDAInstance.Open(luminaireFileName, ref outArguments);

                    retVal = new LuminaireConfiguration();
                    retVal.ECGDescriptions = new ECGDescriptionCollection();
                    // Every description is added to the collection, but Version and MetaData are
                    // overwritten on each pass, so the last entry's version, OEM and device
                    // description are the ones kept; with an empty collection they stay unset.
                    foreach (ECGDescription item in ecgconfigurations.ECGDescriptionsCollection)
                    {
                        retVal.ECGDescriptions.Add(item);
                        retVal.Version = item.Version;
                        retVal.MetaData = new LuminaireConfigurationMetaData();
                        retVal.MetaData.OEM = item.MetaData.OEM;
                        retVal.MetaData.Description = item.MetaData.DeviceDescription;
                    }
                }
                else if (this.luminaireProductionDAInstance.ValidFileFormat(luminaireFileName))
                {
                    retVal = this.luminaireProductionDAInstance.Open(luminaireFileName, ref outArguments);
                }
                else if (luminaireConfigDAInstance.ValidFileFormat(luminaireFileName))
                {
                    retVal = luminaireConfigDAInstance.Open(luminaireFileName, ref outArguments);
                }

                return retVal;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so exceptions from validation or opening reach the caller
                // with their original stack trace.
                throw;
            }
        }
        #endregion	Public Methods 
        #endregion	Methods 
    }
}
