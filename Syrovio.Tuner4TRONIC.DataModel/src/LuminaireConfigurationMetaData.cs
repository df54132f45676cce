using System;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.Common.Helper;


namespace Syrovio.Tuner4TRONIC.DataModel
{
    using Syrovio.Tuner4TRONIC.Common;

    /// <summary>
    /// Information about the luminaire configuration
    /// </summary>
    [Serializable]
    public class LuminaireConfigurationMetaData : NotificationObject
    {
        #region private members
        /// <summary>
        /// String fields start as empty rather than null, so a fresh instance exposes empty text
        /// until set.
        /// </summary>
        private string customer = string.Empty;
        private ConfigID configID;
        private string daliAddressMode = string.Empty;
        private string description = string.Empty;
        private string luminaireImage = string.Empty;
        private string luminaireName = string.Empty;
        /// <summary>
        /// Defaults to true, so a new configuration allows single programming unless it is turned
        /// off.
        /// </summary>
        private bool isEnableSingleProgramming = true;
        private string orderNumber = string.Empty;
        private string productionfile = string.Empty;
        private bool firstProgramming;
        private bool lockSettings;
        /// <summary>
        /// Defaults to true, so a new configuration uses family programming unless it is turned
        /// off.
        /// </summary>
        private bool familyProgramming = true;
        private OEM oem;
        private Rework rework;
        private bool verifyParameters;
        private ServiceKey serviceKey;
        #endregion private members
        /// <summary>      
        /// Gets or sets the configuration ID of the luminaire
        /// </summary>
        /// <value>
        /// Configuration ID of the luminaire
        /// </value>
        [Trackable(true)]
        [XmlElement("configID")]
        public ConfigID ConfigID
        {
            get
            {
                return this.configID;
            }
            set
            {
                // A null backing field is first replaced by a fresh ConfigID so the comparison
                // below can read ID and IsProgramming without a null check.
                if (this.configID == null)
                {
                    this.configID = new ConfigID();
                }

                // A null value is ignored, so this property can never be cleared back to null once
                // set through here.
                if (value != null)
                {
                    // Only a change in ID or IsProgramming replaces the instance and notifies; an
                    // incoming object with equal values is dropped and the old instance is kept.
                    if ((this.configID.ID != value.ID) || (this.configID.IsProgramming != value.IsProgramming))
                    {
                        this.configID = value;
                        this.RaisePropertyChanged(() => this.ConfigID);
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets the customer information
        /// </summary>
        /// <value>
        /// customer information
        /// </value>
        [Trackable(true)]
        public string Customer
        {
            get { return this.customer; }
            set
            {
                // Setting the same string again raises no PropertyChanged, so listeners only see
                // real changes.
                if (value != this.customer)
                {
                    this.customer = value;
                    this.RaisePropertyChanged(() => this.Customer);
                }
            }
        }

        /// <summary>
        /// Gets or sets the DALI Address Mode that the Lumaire is being configured for
        /// </summary>
        /// <value>
        /// DALIAddressMode name
        /// </value>
        [Trackable(true)]
        public string DALIAddressMode
        {
            get { return this.daliAddressMode; }
            set
            {
                // Same change guard as Customer: equal values are ignored without notification.
                if (value != this.daliAddressMode)
                {
                    this.daliAddressMode = value;
                    this.RaisePropertyChanged(() => this.DALIAddressMode);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description of the luminaire
        /// </summary>
        /// <value>
        /// Description free text of the luminaire
        /// </value>
        [Trackable(true)]
        public string Description
        {
            get { return this.description; }
            set
            {
                if (value != this.description)
                {
                    this.description = value;
                    this.RaisePropertyChanged(() => this.Description);
                }
            }
        }

        /// <summary>
        /// Gets or sets the FirstProgramming bool
        /// </summary>
        /// <value>
        /// First programming flag is used to check if it is already programed 
        /// once.
        /// </value>
        [Trackable(true)]
        [XmlIgnore]
        public bool FirstProgramming
        {
            get { return this.firstProgramming; }
            set
            {
                // Unlike the string properties, this flag notifies on every assignment, even when
                // the value is unchanged.
                this.firstProgramming = value;
                this.RaisePropertyChanged(() => this.FirstProgramming);
            }
        }

        /// <summary>
        /// Gets or sets the LockSettings flag
        /// </summary>
        /// <value>
        /// LockSettings flag is used to check if settings are locked or not.
        /// </value>
        [Trackable(true)]
        public bool LockSettings
        {
            get { return this.lockSettings; }
            set
            {
                // Notifies on every assignment, including when the value is unchanged.
                this.lockSettings = value;
                this.RaisePropertyChanged(() => this.LockSettings);
            }
        }

        /// <summary>
        /// Gets or sets the image of the luminaire
        /// </summary>
        /// <value>
        /// The luminaire image.
        /// </value>
        [Trackable(true)]
        public string LuminaireImage
        {
            get { return this.luminaireImage; }
            set
            {
                if (value != this.luminaireImage)
                {
                    this.luminaireImage = value;
                    this.RaisePropertyChanged(() => this.LuminaireImage);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the luminaire
        /// </summary>
        /// <value>
        /// Name of the luminaire
        /// </value>
        [Trackable(true)]
        public string LuminaireName
        {
            get { return this.luminaireName; }
            set
            {
                if (value != this.luminaireName)
                {
                    this.luminaireName = value;
                    this.RaisePropertyChanged(() => this.LuminaireName);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the name of the luminaire
        /// is empty or not.
        /// </summary>
        /// <value>
        /// flag indicating whether Luminaire name of the luminaire configuration is empty
        /// </value>
        [XmlIgnore]
        public bool IsLuminaireNameEmpty { get; set; }

        /// <summary>
        /// Gets or sets the MD5CheckSum
        /// </summary>
        /// <value>
        /// The MD5CheckSum.
        /// </value>
        public string MD5CheckSum { get; set; }

        /// <summary>
        /// Gets or sets the OEM
        /// </summary>
        /// <value>
        /// The OEM.
        /// </value>
        [Trackable(true)]
        public OEM OEM
        {
            get
            {
                return this.oem;
            }
            set
            {
                // Reference types without a change guard always notify, even when the same object
                // is assigned again.
                this.oem = value;
                this.RaisePropertyChanged(() => this.OEM);
            }
        }

        /// <summary>
        /// Gets or sets the service key.
        /// </summary>
        /// <value>
        /// The service key.
        /// </value>
        [Trackable(true)]
        public ServiceKey ServiceKey
        {
            get { return this.serviceKey; }
            set
            {
                this.serviceKey = value;
                this.RaisePropertyChanged(() => this.ServiceKey);
            }
        }

        /// <summary>
        /// Gets or sets the order number.
        /// </summary>
        /// <value>
        /// The order number.
        /// </value>
        [Trackable(true)]
        public string OrderNumber
        {
            get { return this.orderNumber; }
            set
            {
                if (value != this.orderNumber)
                {
                    this.orderNumber = value;
                    this.RaisePropertyChanged(() => this.OrderNumber);
                }
            }
        }

        /// <summary>
        /// Gets or sets the production file path.
        /// </summary>
        /// <value>
        /// The production path.
        /// </value>
        [Trackable(true)]
        public string Productionfile
        {
            get
            {
                return this.productionfile;
            }
            set
            {
                // No change guard here, unlike the other string properties: every assignment
                // notifies.
                this.productionfile = value;
                this.RaisePropertyChanged(() => this.Productionfile);
            }
        }

        /// <summary>
        /// Gets or sets the rework fuctionality.
        /// </summary>
        /// <value>
        /// The rework.
        /// </value>
        [Trackable(true)]
        public Rework Rework
        {
            get { return this.rework; }
            set
            {
                this.rework = value;
                this.RaisePropertyChanged(() => this.Rework);
            }
        }

        [Trackable(true)]
        public bool VerifyParameters
        {
            get { return this.verifyParameters; }
            set
            {
                this.verifyParameters = value;
                this.RaisePropertyChanged(() => this.VerifyParameters);
            }
        }

        /// <summary>
        /// Gets or sets the type of multiplicity
        /// </summary>
        [Trackable(true)]
        public ApplicationConstants.MultiplicityType Multiplicity
        {
            // Auto-property, so a change to Multiplicity raises no PropertyChanged despite being
            // marked trackable.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the switch for the the function Single programming progress.
        /// Defines whether single programming is possible in this product.
        /// </summary>
        [Trackable(true)]
        public bool IsEnableSingleProgramming
        {
            get { return this.isEnableSingleProgramming; }
            set
            {
                this.isEnableSingleProgramming = value;
                this.RaisePropertyChanged(() => this.IsEnableSingleProgramming);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this LuminaireConfigurationMetaData
        /// uses family programming.
        /// </summary>
        [Trackable(true)]
        [XmlElement("FamilyProgramming")]
        public bool FamilyProgramming
        {
            get { return this.familyProgramming; }
            set
            {
                this.familyProgramming = value;
                this.RaisePropertyChanged(() => this.FamilyProgramming);
            }
        }
    }
}
