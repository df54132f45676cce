namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Common;
    using Common.Helpers;
    using DataModel;
    using Syrovio.Tools.Logging;
    using Resources;
    using Resources.Properties;
    using Syrovio.Tools.Mvvm;
    #endregion

    /// <summary>
    /// CLass for Configuration Lock property group handling.
    /// </summary>
    public class ConfigurationLockVM : BaseFeatureVM
    {
        #region Private Member Fields

        /// <summary>
        /// Configuration Lock Feature data model.
        /// </summary>
        private FeatureConfigurationLock featureConfigurationLock = null;

        /// <summary>
        /// The define keys GRP box
        /// </summary>
        private CustomGroupBoxDM defineKeysGrpBox = new CustomGroupBoxDM();

        /// <summary>
        /// The feature ID
        /// </summary>
        private Guid guid;

        /// <summary>
        /// The feature state icon
        /// </summary>
        private string featureStateIcon;

        /// <summary>
        /// The selected field
        /// </summary>
        private bool selected;

        /// <summary>
        /// The is master key option is checked
        /// </summary>
        private bool isMasterKeyOptionIsChecked;

        /// <summary>
        /// The isservice key option is checked
        /// </summary>
        private bool isserviceKeyOptionIsChecked;

        /// <summary>
        /// The masterkey value1
        /// </summary>
        private string masterkeyValue1;

        /// <summary>
        /// The masterkey value2
        /// </summary>
        private string masterkeyValue2;

        /// <summary>
        /// The masterkey value3
        /// </summary>
        private string masterkeyValue3;

        /// <summary>
        /// The masterkey value4
        /// </summary>
        private string masterkeyValue4;

        /// <summary>
        /// The service key value1
        /// </summary>
        private string serviceKeyValue1;

        /// <summary>
        /// The service key value2
        /// </summary>
        private string serviceKeyValue2;

        /// <summary>
        /// The service key value3
        /// </summary>
        private string serviceKeyValue3;

        /// <summary>
        /// The service key value4
        /// </summary>
        private string serviceKeyValue4;

        /// <summary>
        /// The listof permissions tobe displayed object is taken from datamodel.
        /// </summary>
        private List<CustomPermission<string, string, bool, bool, bool>> listofPermissionsTobeDisplayed;

        /// <summary>
        /// The listof master key valuestobe displayed
        /// </summary>
        private List<string> listofMasterKeyValuestobeDisplayed;

        /// <summary>
        /// The listof service key valuestobe displayed
        /// </summary>
        private List<string> listofServiceKeyValuestobeDisplayed;

        /// <summary>
        /// The is master and service key samein both ecgs
        /// </summary>
        private bool isMasterAndServiceKeySameinBothECGs;

        /// <summary>
        /// The select alleveryone permission option is checked
        /// </summary>
        private bool selectAlleveryonePermissionOptionIsChecked;

        /// <summary>
        /// The select all service and master permission option is checked
        /// </summary>
        private bool selectAllServiceAndMasterPermissionOptionIsChecked;

        /// <summary>
        /// The select all only master permission option is checked
        /// </summary>
        private bool selectAllOnlyMasterPermissionOptionIsChecked;

        #endregion Private Member Fields

        #region Duplex Communication Fields

        /// <summary>
        /// The duplex communicatorto broadcast
        /// </summary>
        private Tuner4TRONIC.Common.DuplexCommunicator duplexCommunicatortoBroadcast;

        #endregion Duplex Communication Fields

        #region Events

        /// <summary>
        /// Event to raise changed in Master and service key 
        /// </summary>
        public event EventHandler MasterorServiceKeyChanged;
        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CLass for Configuration Lock property group handling." /> class.
        /// </summary>
        /// <param name="featureConfigurationLock">
        /// The configuration lock data model.
        /// </param>
        /// <param name="guid">
        /// The unique identifier from the view model.
        /// </param>
        public ConfigurationLockVM(FeatureConfigurationLock featureConfigurationLock, Guid guid)
        {
            // A null data model leaves the feature unavailable with no communicator and no
            // bindings. Members that read the data model unguarded must not be used on such an
            // instance.
            if (featureConfigurationLock == null)
            {
                this.Available = false;
                return;
            }

            this.featureConfigurationLock = featureConfigurationLock;
            // The communicator is tied to this view model's guid, so Selected broadcasts can be
            // matched to this feature.
            this.duplexCommunicatortoBroadcast = new Tuner4TRONIC.Common.DuplexCommunicator(guid, string.Empty);
            this.Available = true;
            this.guid = guid;
            this.BindDataModelToUI();
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether <see cref="ConfigurationLockVM" /> is available for the selected ECG.
        /// </summary>
        public override sealed bool Available
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CLass for Configuration Lock property group handling." /> is enabled.
        /// Conditions: Program checkbox is checked and ECG is Selected for Programming.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        public override bool Enabled
        {
            get
            {
                // Enabled and DefineKeysGroupBoxStatus use the same two conditions, so the group
                // box alert is shown only while the feature can be edited.
                return this.featureConfigurationLock.Programming && this.IsCurrentECGSelectedForProgramming;
            }
        }

        #region IFeature Implementation

        /// <summary>
        /// Gets or sets the feature state icon corresponding to the highest priority groups.
        /// </summary>
        /// <value>
        /// The warning error icon.
        /// </value>
        public override string FeatureStateIcon
        {
            get
            {
                return this.featureStateIcon;
            }

            set
            {
                this.featureStateIcon = value;
                RaisePropertyChanged(() => FeatureStateIcon);
            }
        }

        /// <summary>
        /// Gets the name of the feature.
        /// </summary>
        /// <value>
        /// The name of the feature.
        /// </value>
        public override string FeatureName
        {
            get
            {
                return "ConfigurationLockVM";
            }
        }

        /// <summary>
        /// Gets the title of the ConfigurationLockVM property group
        /// </summary>
        /// <value>
        /// The view model title.
        /// </value>
        public override string Title
        {
            get
            {
                return Resources.IDS_ConfigurationLock;
            }
        }

        #endregion IFeature Implementation

        #region IProgrammable Implementation

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="CLass for Configuration Lock property group handling." /> is selected.
        /// Condition: Is the ECG selected for programming.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public override bool Selected
        {
            get
            {
                // The feature counts as selected only while the current ECG is chosen for
                // programming, whatever the stored flag says.
                return this.IsCurrentECGSelectedForProgramming && this.selected;
            }

            set
            {
                LogBook.Add(LogCategory.User, LogType.Info, string.Format("User Input: Feature = {0}, Property = {1}, SetValue = {2}", this.Title, "Selected", value));
                // The data model flag is set before the broadcast, so receivers see the new
                // programming state.
                this.featureConfigurationLock.Programming = value;
                this.selected = value;
                // No broadcast is sent while the view model is busy, but the local state and data
                // model are still updated.
                if (!IsBusy)
                {
                    string[] message = new string[] { "Selected", this.featureConfigurationLock.PgmName, this.FeatureName, value.ToString() };
                    string[] listOfGuids = { this.guid.ToString() };

                    this.duplexCommunicatortoBroadcast.OnChanged(this.selected, MsgToBroadcast(message, listOfGuids));
                }

                this.RaisePropertyChanged<bool>(() => this.Selected);
                RaisePropertyChanged(() => this.CheckBoxIcon);
                this.GetLatest();
            }
        }

        #endregion IProgrammable Implementation

        /// <summary>
        /// Gets or sets the master key value1.
        /// </summary>
        /// <value>
        /// The master key value1.
        /// </value>
        public string MasterKeyValue1
        {
            get
            {
                return this.masterkeyValue1;
            }

            set
            {
                if (value != this.masterkeyValue1)
                {
                    this.masterkeyValue1 = value;
                    // The display list is the source for the stored key. It must be updated before
                    // SetMasterKeyValueToDatamodel, or the previous part would be written.
                    this.listofMasterKeyValuestobeDisplayed[0] = this.masterkeyValue1;
                    SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);
                    // Clearing a part does not raise the change event. Listeners are still told
                    // through RefreshUI, which raises it anyway.
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        RaiseMasterAndServiceKeyChanges();
                    }

                    // The permission check runs after the key is stored, because
                    // IsValidMasterKeyisSetinUI reads the data model and not the text boxes.
                    this.SetPermissionOptionBasedonMasterKeyValue(this.ListofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, true);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the master key value2.
        /// </summary>
        /// <value>
        /// The master key value2.
        /// </value>
        public string MasterkeyValue2
        {
            get
            {
                return this.masterkeyValue2;
            }

            set
            {
                if (this.masterkeyValue2 != value)
                {
                    this.masterkeyValue2 = value;
                    this.listofMasterKeyValuestobeDisplayed[1] = this.masterkeyValue2;

                    SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        RaiseMasterAndServiceKeyChanges();
                    }

                    this.SetPermissionOptionBasedonMasterKeyValue(this.ListofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, true);

                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the master key value3.
        /// </summary>
        /// <value>
        /// The master key value3.
        /// </value>
        public string MasterkeyValue3
        {
            get
            {
                return this.masterkeyValue3;
            }

            set
            {
                if (this.masterkeyValue3 != value)
                {
                    this.masterkeyValue3 = value;
                    this.listofMasterKeyValuestobeDisplayed[2] = this.masterkeyValue3;
                    SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        RaiseMasterAndServiceKeyChanges();
                    }

                    this.SetPermissionOptionBasedonMasterKeyValue(this.ListofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, true);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets the master key value4.
        /// </summary>
        /// <value>
        /// The master key value4.
        /// </value>
        public string MasterkeyValue4
        {
            get
            {
                return this.masterkeyValue4;
            }

            set
            {
                if (this.masterkeyValue4 != value)
                {
                    this.masterkeyValue4 = value;
                    this.listofMasterKeyValuestobeDisplayed[3] = this.masterkeyValue4;
                    SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        RaiseMasterAndServiceKeyChanges();
                    }

                    this.SetPermissionOptionBasedonMasterKeyValue(this.ListofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, true);
                    this.RefreshUI();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is master key option is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is master key option is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsMasterKeyOptionIsChecked
        {
            get
            {
                return this.isMasterKeyOptionIsChecked;
            }

            set
            {
                this.isMasterKeyOptionIsChecked = value;
                if (!this.isMasterKeyOptionIsChecked)
                {
                    this.ResetUserRightsAndPermissionGroupValues();
                }
                else
                {
                    // The stored key is rebuilt from whatever the four boxes hold, so re-checking
                    // the option restores any earlier parts. Empty boxes keep the stored key at
                    // zero.
                    if (string.IsNullOrEmpty(this.masterkeyValue1))
                    {
                        this.listofMasterKeyValuestobeDisplayed[0] = string.Empty;
                    }
                    else
                    {
                        this.listofMasterKeyValuestobeDisplayed[0] = this.masterkeyValue1;
                    }

                    if (string.IsNullOrEmpty(this.masterkeyValue2))
                    {
                        this.listofMasterKeyValuestobeDisplayed[1] = string.Empty;
                    }
                    else
                    {
                        this.listofMasterKeyValuestobeDisplayed[1] = this.masterkeyValue2;
                    }

                    if (string.IsNullOrEmpty(this.masterkeyValue3))
                    {
                        this.listofMasterKeyValuestobeDisplayed[2] = string.Empty;
                    }
                    else
                    {
                        this.listofMasterKeyValuestobeDisplayed[2] = this.masterkeyValue3;
                    }

                    if (string.IsNullOrEmpty(this.masterkeyValue4))
                    {
                        this.listofMasterKeyValuestobeDisplayed[3] = string.Empty;
                    }
                    else
                    {
                        this.listofMasterKeyValuestobeDisplayed[3] = this.masterkeyValue4;
                    }
                }

                // This is written on both branches, so unchecking the option stores a zero master
                // key in the data model immediately.
                SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);
                this.RaiseMasterAndServiceKeyChanges();
                // The data model flag is set after the key write, so listeners raised above see
                // the new key before they see the new flag.
                this.featureConfigurationLock.IsMasterKeyOptionIsChecked = value;
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is service key option is enabled.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is service key option is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceKeyOptionIsEnabled
        {
            get
            {
                // The option counts as enabled only while it is checked and the licence is still
                // present. A licence change therefore disables it without altering the checked
                // flag, and UpdateLicenseSpecificInformation refreshes this binding.
                return this.IsServiceKeyOptionIsChecked && DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.ServiceKey);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is service key option is checked.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is service key option is checked; otherwise, <c>false</c>.
        /// </value>
        public bool IsServiceKeyOptionIsChecked
        {
            get
            {
                return this.isserviceKeyOptionIsChecked;
            }

            set
            {
                // Without a service key licence, the change is refused after a warning, and the
                // field, the data model and the UI are left as they were. Any binding that already
                // toggled the checkbox is corrected on the next refresh.
                if (!DataModelHelper.Instance.CheckIfFeatureIsLicensed(LicensedFeature.ServiceKey))
                {
                    DialogService.Show(Resources.IDS_ConfigurationLockServiceKeyLicense, Resources.IDS_ServiceKey, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return;
                }

                this.isserviceKeyOptionIsChecked = value;
                // The key parts are reset before the flag is stored in the data model. Turning the
                // option off zeroes the stored service key in the same step.
                this.ResetServiceKeyValue(this.isserviceKeyOptionIsChecked);
                this.featureConfigurationLock.IsServiceKeyOptionIsChecked = value;
                this.RaiseMasterAndServiceKeyChanges();
                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the service key value1.
        /// </summary>
        /// <value>
        /// The service key value1.
        /// </value>
        public string ServiceKeyValue1
        {
            get
            {
                return this.serviceKeyValue1;
            }

            set
            {
                // Unlike the master key setters, this has no equality check, so assigning the same
                // value still rewrites the data model and refreshes the UI.
                this.serviceKeyValue1 = value;
                this.listofServiceKeyValuestobeDisplayed[0] = this.serviceKeyValue1;
                this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    RaiseMasterAndServiceKeyChanges();
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the service key value2.
        /// </summary>
        /// <value>
        /// The service key value2.
        /// </value>
        public string ServiceKeyValue2
        {
            get
            {
                return this.serviceKeyValue2;
            }

            set
            {
                this.serviceKeyValue2 = value;
                this.listofServiceKeyValuestobeDisplayed[1] = this.serviceKeyValue2;
                this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    RaiseMasterAndServiceKeyChanges();
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the service key value3.
        /// </summary>
        /// <value>
        /// The service key value3.
        /// </value>
        public string ServiceKeyValue3
        {
            get
            {
                return this.serviceKeyValue3;
            }

            set
            {
                this.serviceKeyValue3 = value;

                this.listofServiceKeyValuestobeDisplayed[2] = this.serviceKeyValue3;
                this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    RaiseMasterAndServiceKeyChanges();
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets or sets the service key value4.
        /// </summary>
        /// <value>
        /// The service key value4.
        /// </value>
        public string ServiceKeyValue4
        {
            get
            {
                return this.serviceKeyValue4;
            }

            set
            {
                this.serviceKeyValue4 = value;

                this.listofServiceKeyValuestobeDisplayed[3] = this.serviceKeyValue4;
                this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    RaiseMasterAndServiceKeyChanges();
                }

                this.RefreshUI();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid master keyis setin UI.
        /// Needed to populate services key checkbox as greyed out and inactive as per user/UIspec.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid master keyis setin UI; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidMasterKeyisSetinUI
        {
            get
            {
                // A key counts as set only if it is non-blank and is neither the four-byte zero
                // form nor a bare "0". Both forms can appear because the setters write the
                // four-byte form, while other paths may leave "0".
                if (this.featureConfigurationLock != null && this.featureConfigurationLock.MasterKey != null && !string.IsNullOrWhiteSpace(this.featureConfigurationLock.MasterKey.Value) && (this.featureConfigurationLock.MasterKey.Value != "0x00000000") && (this.featureConfigurationLock.MasterKey.Value != "0"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is valid service keyis setin  UI.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is valid service keyis setin UI; otherwise, <c>false</c>.
        /// </value>
        public bool IsValidServiceKeyisSetinUI
        {
            get
            {
                // This uses the same test as for the master key, applied to the stored service key
                // rather than to the text boxes.
                if (this.featureConfigurationLock != null && this.featureConfigurationLock.ServiceKey != null && !string.IsNullOrWhiteSpace(this.featureConfigurationLock.ServiceKey.Value) && (this.featureConfigurationLock.ServiceKey.Value != "0x00000000") && (this.featureConfigurationLock.ServiceKey.Value != "0"))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the listof permissions tobe displayed
        /// </summary>
        /// <value>
        /// The listof permissions tobe displayed.
        /// </value>
        public List<CustomPermission<string, string, bool, bool, bool>> ListofPermissionsTobeDisplayed
        {
            get
            {
                return this.listofPermissionsTobeDisplayed;
            }

            set
            {
                this.listofPermissionsTobeDisplayed = value;
                this.RaisePropertyChanged(() => this.ListofPermissionsTobeDisplayed);
            }
        }

        /// <summary>
        /// Gets the define keys group box status.
        /// Define Service/Master Keys GroupBox
        /// </summary>
        /// <value>
        /// The define keys group box status.
        /// </value>
        public CustomGroupBoxDM DefineKeysGroupBoxStatus
        {
            get
            {
                if (this.featureConfigurationLock.Programming && this.IsCurrentECGSelectedForProgramming)
                {
                    return this.defineKeysGrpBox;
                }
                else
                {
                    // The shared group box object is cleared in place when the feature is not
                    // being programmed, so no stale alert or tooltip stays visible.
                    this.defineKeysGrpBox.AlertStatus = AlertStatus.None;
                    this.defineKeysGrpBox.Tooltip = string.Empty;
                    return this.defineKeysGrpBox;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is master and service key samein both ecgs].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is master and service key samein both ecgs]; otherwise, <c>false</c>.
        /// </value>
        public bool IsMasterAndServiceKeySameinBothECGs
        {
            get
            {
                return this.isMasterAndServiceKeySameinBothECGs;
            }

            set
            {
                this.isMasterAndServiceKeySameinBothECGs = value;
                this.RaisePropertyChanged(() => this.IsMasterAndServiceKeySameinBothECGs);
            }
        }

        /// <summary>
        /// Gets the permission option is checked.
        /// </summary>
        /// <value>
        /// The permission option is checked.
        /// </value>
        public RelayCommand PermissionOptionIsChecked
        {
            get
            {
                // A new command is returned on each read. The permission argument is ignored, and
                // the whole list is written to the data model.
                return new RelayCommand(
                    (permission) =>
                    {
                        this.UpdatePermissionsValuetoDatamodel();
                    },
                    (permission) => this.CanUpdatePermissionsValuetoDatamodel());
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [select alleveryone permission option is checked].
        /// </summary>
        /// <value>
        /// <c>true</c> if [select alleveryone permission option is checked]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectAlleveryonePermissionOptionIsChecked
        {
            get
            {
                return this.selectAlleveryonePermissionOptionIsChecked;
            }

            set
            {
                this.selectAlleveryonePermissionOptionIsChecked = value;
                if (this.selectAlleveryonePermissionOptionIsChecked)
                {
                    // Choosing one select-all option clears the other two. Unchecking it changes
                    // no permissions; it only updates the box.
                    this.SelectAllPermissionOption(ApplicationConstants.ConfigurationLockPermissions.PermissionEveryone);
                    this.selectAllServiceAndMasterPermissionOptionIsChecked = false;
                    this.selectAllOnlyMasterPermissionOptionIsChecked = false;
                }

                // All three are raised because the other two fields were changed without their
                // setters.
                this.RaisePropertyChanged(() => this.SelectAlleveryonePermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllServiceAndMasterPermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllOnlyMasterPermissionOptionIsChecked);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [select all service and master permission option is checked].
        /// </summary>
        /// <value>
        /// <c>true</c> if [select service and master permission option is checked]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectAllServiceAndMasterPermissionOptionIsChecked
        {
            get
            {
                return this.selectAllServiceAndMasterPermissionOptionIsChecked;
            }

            set
            {
                this.selectAllServiceAndMasterPermissionOptionIsChecked = value;
                if (this.selectAllServiceAndMasterPermissionOptionIsChecked)
                {
                    this.SelectAllPermissionOption(ApplicationConstants.ConfigurationLockPermissions.PermissionServiceAndMasterkey);
                    this.selectAlleveryonePermissionOptionIsChecked = false;
                    this.selectAllOnlyMasterPermissionOptionIsChecked = false;
                }

                this.RaisePropertyChanged(() => this.SelectAlleveryonePermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllServiceAndMasterPermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllOnlyMasterPermissionOptionIsChecked);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [select all only master permission option is checked].
        /// </summary>
        /// <value>
        /// <c>true</c> if [select all only master permission option is checked]; otherwise, <c>false</c>.
        /// </value>
        public bool SelectAllOnlyMasterPermissionOptionIsChecked
        {
            get
            {
                return this.selectAllOnlyMasterPermissionOptionIsChecked;
            }

            set
            {
                this.selectAllOnlyMasterPermissionOptionIsChecked = value;
                if (this.selectAllOnlyMasterPermissionOptionIsChecked)
                {
                    this.SelectAllPermissionOption(ApplicationConstants.ConfigurationLockPermissions.PermissionOnlyMasterkey);
                    this.selectAlleveryonePermissionOptionIsChecked = false;
                    this.selectAllServiceAndMasterPermissionOptionIsChecked = false;
                }

                this.RaisePropertyChanged(() => this.SelectAlleveryonePermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllServiceAndMasterPermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllOnlyMasterPermissionOptionIsChecked);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Use this method to update the contents of the ViewModel as a result of change in License.
        /// whenever the billing model is changed on the currently selected ecg, this method gets called.
        /// </summary>
        public override void UpdateLicenseSpecificInformation()
        {
            this.RefreshUI();
        }

        /// <summary>
        /// Binds the view-model members to the data model members.
        /// </summary>
        public override sealed void BindDataModelToUI()
        {
            // The feature is marked selectable even when there is no data model to bind.
            this.IsSelectable = true;
            if (this.featureConfigurationLock == null)
            {
                return;
            }

            // The backing field is used rather than the Selected setter, so binding does not
            // broadcast or log a user change.
            this.selected = this.featureConfigurationLock.Programming;
            if (this.listofMasterKeyValuestobeDisplayed == null)
            {
                this.listofMasterKeyValuestobeDisplayed = new List<string>();
            }

            // The stored key is split into four decimal parts for the four text boxes. The indexed
            // writes in the key setters assume this list holds exactly four entries once loaded.
            this.listofMasterKeyValuestobeDisplayed = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(this.featureConfigurationLock.MasterKey.Value);
            if (this.listofMasterKeyValuestobeDisplayed.Count > 0)
            {
                // An all-zero key is shown as four empty boxes rather than four zeros, so the user
                // sees an unset key instead of a key of zero.
                if (this.listofMasterKeyValuestobeDisplayed.All(x => (x == "0")))
                {
                    //// If the masterkey is zeroed already then the user should not have the option to set the Service key.
                    this.masterkeyValue1 = string.Empty;
                    this.masterkeyValue2 = string.Empty;
                    this.masterkeyValue3 = string.Empty;
                    this.masterkeyValue4 = string.Empty;
                }
                else
                {
                    this.masterkeyValue1 = this.listofMasterKeyValuestobeDisplayed[0];
                    this.masterkeyValue2 = this.listofMasterKeyValuestobeDisplayed[1];
                    this.masterkeyValue3 = this.listofMasterKeyValuestobeDisplayed[2];
                    this.masterkeyValue4 = this.listofMasterKeyValuestobeDisplayed[3];
                }
            }

            this.listofServiceKeyValuestobeDisplayed = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(this.featureConfigurationLock.ServiceKey.Value);
            if (this.listofServiceKeyValuestobeDisplayed.Count > 0)
            {
                if (this.listofServiceKeyValuestobeDisplayed.All(x => (x == "0")))
                {
                    this.serviceKeyValue1 = string.Empty;
                    this.serviceKeyValue2 = string.Empty;
                    this.serviceKeyValue3 = string.Empty;
                    this.serviceKeyValue4 = string.Empty;
                }
                else
                {
                    this.serviceKeyValue1 = this.listofServiceKeyValuestobeDisplayed[0];
                    this.serviceKeyValue2 = this.listofServiceKeyValuestobeDisplayed[1];
                    this.serviceKeyValue3 = this.listofServiceKeyValuestobeDisplayed[2];
                    this.serviceKeyValue4 = this.listofServiceKeyValuestobeDisplayed[3];
                }
            }

            // The option flags are derived from the stored key rather than read from the data
            // model, so a key whose four parts are all zero always loads with the option
            // unchecked. Each part must parse as an integer here, or Convert.ToInt32 throws.
            this.isMasterKeyOptionIsChecked = !this.listofMasterKeyValuestobeDisplayed.All(x => Convert.ToInt32(x) == 0);
            this.featureConfigurationLock.IsMasterKeyOptionIsChecked = this.isMasterKeyOptionIsChecked;
            this.isserviceKeyOptionIsChecked = !this.listofServiceKeyValuestobeDisplayed.All(x => Convert.ToInt32(x) == 0);
            this.featureConfigurationLock.IsServiceKeyOptionIsChecked = this.isserviceKeyOptionIsChecked;

            // The "same in both ECGs" flag in the data model is cleared on every bind. The view
            // model's own flag is left unchanged, and it is copied back on the next key write.
            this.featureConfigurationLock.IsMasterAndServiceKeySameinBothECGs = false;

            if (this.listofPermissionsTobeDisplayed == null)
            {
                this.listofPermissionsTobeDisplayed = new List<CustomPermission<string, string, bool, bool, bool>>();
            }

            if (this.featureConfigurationLock != null && this.featureConfigurationLock.PermissionUser != null && this.featureConfigurationLock.PermissionService != null)
            {
                // Permissions are rebuilt from the stored user and service values only when both
                // exist. Otherwise the list stays as it was, or empty.
                this.listofPermissionsTobeDisplayed = this.featureConfigurationLock.GetPermissionGroupOptionForParameterBasedonPermUserAndPermServiceValues(this.featureConfigurationLock.PermissionUser.Value, this.featureConfigurationLock.PermissionService.Value);
            }

            // Loading passes false, so stored permissions are not widened to master-key-only. They
            // are only reset to everyone when no master key is set.
            this.SetPermissionOptionBasedonMasterKeyValue(this.listofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, false);
            this.RefreshUI();
        }

        /// <summary>
        /// Called from overridden CommandReceiveCompletedHandler to build feature
        /// specific dependencies
        /// </summary>
        public override void GetLatest()
        {
            this.RefreshUI();
        }

        /// <summary>
        /// Raises the master and service key changes.
        /// </summary>
        public void RaiseMasterAndServiceKeyChanges()
        {
            if (this.MasterorServiceKeyChanged != null)
            {
                this.MasterorServiceKeyChanged(this, null);
            }
        }

        /// <summary>
        /// Sets the service key value.
        /// For Global Copy.
        /// </summary>
        /// <param name="isServiceKeyOptionIsChecked">if set to <c>true</c> [is service key option is checked].</param>
        /// <param name="serviceKeyValue1">The service key value1.</param>
        /// <param name="serviceKeyValue2">The service key value2.</param>
        /// <param name="serviceKeyValue3">The service key value3.</param>
        /// <param name="serviceKeyValue4">The service key value4.</param>
        public void SetServiceKeyValue(bool isServiceKeyOptionIsChecked, string serviceKeyValue1, string serviceKeyValue2, string serviceKeyValue3, string serviceKeyValue4)
        {
            // Used for global copy. The backing field is set directly, which skips the licence
            // check and its dialog in IsServiceKeyOptionIsChecked.
            this.isserviceKeyOptionIsChecked = isServiceKeyOptionIsChecked;
            this.ResetServiceKeyValue(this.isserviceKeyOptionIsChecked);
            this.featureConfigurationLock.IsServiceKeyOptionIsChecked = isServiceKeyOptionIsChecked;
            this.RaiseMasterAndServiceKeyChanges();
            this.RefreshUI();
            // The parts are assigned after the option is applied. ResetServiceKeyValue clears them
            // when the option is off, and these setters then write whatever values were copied.
            this.ServiceKeyValue1 = serviceKeyValue1;
            this.ServiceKeyValue2 = serviceKeyValue2;
            this.ServiceKeyValue3 = serviceKeyValue3;
            this.ServiceKeyValue4 = serviceKeyValue4;
        }
        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Resets to default data model value.
        /// </summary>
        /// <returns>
        /// True if the reset. False if failed to reset.
        /// </returns>
        internal override sealed bool ResettoDefaultValue()
        {
            if (this.featureConfigurationLock != null)
            {
                // The UI is rebound only if the data model reset succeeds. The second permission
                // pass treats the reset key as a user value.
                if (this.featureConfigurationLock.ResetDefault())
                {
                    this.BindDataModelToUI();
                    this.SetPermissionOptionBasedonMasterKeyValue(this.listofPermissionsTobeDisplayed, this.IsValidMasterKeyisSetinUI, true);
                    this.RaiseMasterAndServiceKeyChanges();
                    this.RefreshUI();
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance [can show reset warning].
        /// To determined whether Reset warning is not required.
        /// </summary>
        /// <returns></returns>
        internal override bool CanShowResetWarning()
        {
            // With no data model, a reset warning may still be shown.
            return this.featureConfigurationLock == null || this.featureConfigurationLock.CanResetToDefault();
        }

        /// <summary>
        /// Refreshes the UI.
        /// Binds the present data-model value to the view-model members.
        /// </summary>
        internal override void RefreshUI()
        {
            this.RaisePropertyChanged(() => this.Selected);
            this.RaisePropertyChanged(() => this.MasterKeyValue1);
            this.RaisePropertyChanged(() => this.MasterkeyValue2);
            this.RaisePropertyChanged(() => this.MasterkeyValue3);
            this.RaisePropertyChanged(() => this.MasterkeyValue4);
            this.RaisePropertyChanged(() => this.ServiceKeyValue1);
            this.RaisePropertyChanged(() => this.ServiceKeyValue2);
            this.RaisePropertyChanged(() => this.ServiceKeyValue3);
            this.RaisePropertyChanged(() => this.ServiceKeyValue4);
            this.RaisePropertyChanged(() => this.IsMasterKeyOptionIsChecked);
            this.RaisePropertyChanged(() => this.IsServiceKeyOptionIsChecked);
            this.RaisePropertyChanged(() => this.ListofPermissionsTobeDisplayed);
            this.RaisePropertyChanged(() => this.Enabled);
            // The change event is raised on every refresh, so listeners get it even when a key
            // part was cleared.
            this.RaiseMasterAndServiceKeyChanges();
            this.RaisePropertyChanged(() => this.IsMasterAndServiceKeySameinBothECGs);
            // The group state is rebuilt from the master key on every refresh, before
            // DefineKeysGroupBoxStatus is raised, so the view reads the current state.
            this.defineKeysGrpBox = this.featureConfigurationLock.GetGroupState(() => this.featureConfigurationLock.MasterKey);
            this.RaisePropertyChanged(() => this.DefineKeysGroupBoxStatus);
            this.RaisePropertyChanged(() => this.IsValidMasterKeyisSetinUI);
            this.RaisePropertyChanged(() => this.IsValidServiceKeyisSetinUI);
            this.RaisePropertyChanged(() => this.IsServiceKeyOptionIsEnabled);
            this.GetFeatureState(this.featureConfigurationLock);
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Resets the user rights and permission group values if User selected for no password protection.
        /// </summary>
        private void ResetUserRightsAndPermissionGroupValues()
        {
            this.masterkeyValue1 = string.Empty;
            this.masterkeyValue2 = string.Empty;
            this.masterkeyValue3 = string.Empty;
            this.masterkeyValue4 = string.Empty;
            for (int i = 0; i < this.listofMasterKeyValuestobeDisplayed.Count; i++)
            {
                // The parts are set to "0" rather than left empty, so the conversion below
                // produces a proper four-byte zero key.
                this.listofMasterKeyValuestobeDisplayed[i] = "0";
            }

            this.SetMasterKeyValueToDatamodel(this.listofMasterKeyValuestobeDisplayed);

            this.serviceKeyValue1 = string.Empty;
            this.serviceKeyValue2 = string.Empty;
            this.serviceKeyValue3 = string.Empty;
            this.serviceKeyValue4 = string.Empty;
            // The service key is cleared along with the master key. A service key cannot stay
            // active once master key protection is removed.
            this.isserviceKeyOptionIsChecked = false;
            for (int i = 0; i < this.listofServiceKeyValuestobeDisplayed.Count; i++)
            {
                this.listofServiceKeyValuestobeDisplayed[i] = "0";
            }

            this.featureConfigurationLock.IsServiceKeyOptionIsChecked = false;
            this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);

            if (this.ListofPermissionsTobeDisplayed == null)
            {
                return;
            }

            foreach (CustomPermission<string, string, bool, bool, bool> permissions in this.ListofPermissionsTobeDisplayed)
            {
                // Without a master key no group can be restricted, so every group falls back to
                // everyone.
                permissions.EveryonePermissionIsSelected = true;
                permissions.ServiceAndMasterKeyPermissionIsSelected = false;
                permissions.OnlyMasterKeyPermissionIsSelected = false;
            }
        }

        /// <summary>
        /// Determines whether this instance [can update permissions valueto datamodel].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance [can update permissions valueto datamodel]; otherwise, <c>false</c>.
        /// </returns>
        private bool CanUpdatePermissionsValuetoDatamodel()
        {
            return true;
        }

        /// <summary>
        /// Updates the permissions valueto datamodel.
        /// </summary>
        /// <param name="isRequiredToCheckSelectAllCheckBoxValue">if set to <c>true</c> [is required to check select all check box value].</param>
        private void UpdatePermissionsValuetoDatamodel(bool isRequiredToCheckSelectAllCheckBoxValue = true)
        {
            if (this.ListofPermissionsTobeDisplayed == null && this.ListofPermissionsTobeDisplayed.Count == 0)
            {
                return;
            }

            if (this.featureConfigurationLock != null && this.featureConfigurationLock.PermissionUser != null)
            {
                // The new value is computed from the current one, so bits that the permission list
                // does not cover are kept.
                this.featureConfigurationLock.PermissionUser.Value = this.featureConfigurationLock.GetPermissionUserValueBasedonPermissionOptionSelectedByUser(this.ListofPermissionsTobeDisplayed, this.featureConfigurationLock.PermissionUser.Value);
            }

            if (this.featureConfigurationLock != null && this.featureConfigurationLock.PermissionService != null)
            {
                this.featureConfigurationLock.PermissionService.Value = this.featureConfigurationLock.GetPermissionServiceValueBasedonPermissionOptionSelectedByUser(this.ListofPermissionsTobeDisplayed, this.featureConfigurationLock.PermissionService.Value);
            }

            if (isRequiredToCheckSelectAllCheckBoxValue)
            {
                // A select-all box is checked only when every group has that option. An empty list
                // leaves all three checked, because Any finds nothing.
                if (this.ListofPermissionsTobeDisplayed.Any(x => x.EveryonePermissionIsSelected == false))
                {
                    this.selectAlleveryonePermissionOptionIsChecked = false;
                }
                else
                {
                    this.selectAlleveryonePermissionOptionIsChecked = true;
                }

                if (this.ListofPermissionsTobeDisplayed.Any(x => x.ServiceAndMasterKeyPermissionIsSelected == false))
                {
                    this.selectAllServiceAndMasterPermissionOptionIsChecked = false;
                }
                else
                {
                    this.selectAllServiceAndMasterPermissionOptionIsChecked = true;
                }

                if (this.ListofPermissionsTobeDisplayed.Any(x => x.OnlyMasterKeyPermissionIsSelected == false))
                {
                    this.selectAllOnlyMasterPermissionOptionIsChecked = false;
                }
                else
                {
                    this.selectAllOnlyMasterPermissionOptionIsChecked = true;
                }

                this.RaisePropertyChanged(() => this.SelectAlleveryonePermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllServiceAndMasterPermissionOptionIsChecked);
                this.RaisePropertyChanged(() => this.SelectAllOnlyMasterPermissionOptionIsChecked);
            }
        }

        /// <summary>
        /// Gets the state of the feature.
        /// </summary>
        /// <param name="featureConfigurationLock">The feature configuration lock.</param>
        private void GetFeatureState(FeatureConfigurationLock featureConfigurationLock)
        {
            AlertStatus intialAlertStatus = AlertStatus.None;
            // Only the MasterKey group is considered for the feature icon.
            IEnumerable<CustomGroupBoxDM> customGroupList = featureConfigurationLock.GetGroupStateList(new List<string> { "MasterKey" });
            if (customGroupList == null)
            {
                return;
            }

            if (this.featureConfigurationLock.Programming && this.IsCurrentECGSelectedForProgramming)
            {
                ////// Get the Alert Level.
                foreach (CustomGroupBoxDM customGroupState in customGroupList)
                {
                    // This relies on AlertStatus being ordered by severity. The most severe group
                    // state decides the icon; for example, Warning plus Error gives the error
                    // icon.
                    if (customGroupState.AlertStatus > intialAlertStatus)
                    {
                        intialAlertStatus = customGroupState.AlertStatus;
                    }
                }
            }
            else
            {
                intialAlertStatus = AlertStatus.None;
            }

            ////// Display the icon based on the alert status.
            switch (intialAlertStatus)
            {
                case AlertStatus.None:
                    this.FeatureStateIcon = string.Empty;
                    break;

                // Info is treated like None, so only warnings and errors show an icon.
                case AlertStatus.Info:
                    this.FeatureStateIcon = string.Empty;
                    break;

                case AlertStatus.Warning:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Warning_48x48.png");
                    break;

                case AlertStatus.Error:
                    this.FeatureStateIcon = ResourceHandler.GetCommonImagePath("Action_Error_48x48.png");
                    break;

                default:
                    this.FeatureStateIcon = string.Empty;
                    break;
            }
        }

        /// <summary>
        /// Sets the service key value to data model.
        /// </summary>
        /// <param name="listofServiceKeyValue">The listof service key value.</param>
        private void SetServiceKeyValueToDataModel(List<string> listofServiceKeyValue)
        {
            if (this.featureConfigurationLock != null)
            {
                if (this.featureConfigurationLock.ServiceKey != null && listofServiceKeyValue != null)
                {
                    // This uses the same rule as the master key: any empty part stores the zero
                    // value instead of a partial key.
                    this.featureConfigurationLock.ServiceKey.Value = listofServiceKeyValue.All(x => x != string.Empty) ? ApplicationConstants.ConvertDecimalValueTo4BytesHexValue(listofServiceKeyValue) : "0x00000000";
                }

                this.featureConfigurationLock.IsMasterAndServiceKeySameinBothECGs = this.IsMasterAndServiceKeySameinBothECGs;
            }
        }

        /// <summary>
        /// Sets the master key value to datamodel.
        /// </summary>
        /// <param name="listofmasterKeyValue">The listofmaster key value.</param>
        private void SetMasterKeyValueToDatamodel(List<string> listofmasterKeyValue)
        {
            if (this.featureConfigurationLock == null || this.featureConfigurationLock.MasterKey == null || listofmasterKeyValue == null)
            {
                return;
            }

            // A single empty part makes the whole key the zero value, so a partly typed key is
            // never written as a real key. The key only reaches the data model once all four boxes
            // hold text.
            this.featureConfigurationLock.MasterKey.Value = listofmasterKeyValue.All(x => x != string.Empty) ? ApplicationConstants.ConvertDecimalValueTo4BytesHexValue(listofmasterKeyValue) : "0x00000000";
            this.featureConfigurationLock.IsMasterAndServiceKeySameinBothECGs = this.IsMasterAndServiceKeySameinBothECGs;
        }

        /// <summary>
        /// Resets the service key value.
        /// </summary>
        /// <param name="isServiceKeyOptionIsChecked">if set to <c>true</c> [is service key option is checked].</param>
        private void ResetServiceKeyValue(bool isServiceKeyOptionIsChecked)
        {
            // When the option is on, the stored service key is rebuilt from the boxes. Empty parts
            // keep it at zero until all four parts are filled in.
            if (isServiceKeyOptionIsChecked)
            {
                if (string.IsNullOrEmpty(this.serviceKeyValue1))
                {
                    this.listofServiceKeyValuestobeDisplayed[0] = string.Empty;
                }
                else
                {
                    this.listofServiceKeyValuestobeDisplayed[0] = this.serviceKeyValue1;
                }

                if (string.IsNullOrEmpty(this.serviceKeyValue2))
                {
                    this.listofServiceKeyValuestobeDisplayed[1] = string.Empty;
                }
                else
                {
                    this.listofServiceKeyValuestobeDisplayed[1] = this.serviceKeyValue2;
                }

                if (string.IsNullOrEmpty(this.serviceKeyValue3))
                {
                    this.listofServiceKeyValuestobeDisplayed[2] = string.Empty;
                }
                else
                {
                    this.listofServiceKeyValuestobeDisplayed[2] = this.serviceKeyValue3;
                }

                if (string.IsNullOrEmpty(this.serviceKeyValue4))
                {
                    this.listofServiceKeyValuestobeDisplayed[3] = string.Empty;
                }
                else
                {
                    this.listofServiceKeyValuestobeDisplayed[3] = this.serviceKeyValue4;
                }
            }
            else
            {
                this.serviceKeyValue1 = string.Empty;
                this.serviceKeyValue2 = string.Empty;
                this.serviceKeyValue3 = string.Empty;
                this.serviceKeyValue4 = string.Empty;
                for (int i = 0; i < this.listofServiceKeyValuestobeDisplayed.Count; i++)
                {
                    this.listofServiceKeyValuestobeDisplayed[i] = "0";
                }

                // When the service key is turned off, groups restricted to service-and-master also
                // get the master-key-only flag, so no group depends on a key that is now cleared.
                foreach (CustomPermission<string, string, bool, bool, bool> permissions in this.ListofPermissionsTobeDisplayed)
                {
                    if (permissions.ServiceAndMasterKeyPermissionIsSelected)
                    {
                        permissions.OnlyMasterKeyPermissionIsSelected = true;
                    }
                }
            }

            this.SetServiceKeyValueToDataModel(this.listofServiceKeyValuestobeDisplayed);
        }

        /// <summary>
        /// Sets the permission option based onservice and master value.
        /// </summary>
        /// <param name="listofPermissionsTobeDisplayed">The listof permissions tobe displayed.</param>
        /// <param name="isMasterKeyIsSet">if set to <c>true</c> [is master key is set].</param>
        /// <param name="isValuefromUI">if set to <c>true</c> [is valuefrom UI].</param>
        /// <returns>List of permissions.</returns>
        private List<CustomPermission<string, string, bool, bool, bool>> SetPermissionOptionBasedonMasterKeyValue(List<CustomPermission<string, string, bool, bool, bool>> listofPermissionsTobeDisplayed, bool isMasterKeyIsSet, bool isValuefromUI = true)
        {
            if (listofPermissionsTobeDisplayed != null && listofPermissionsTobeDisplayed.Count > 0)
            {
                // This runs only on user edits. Once a valid master key exists, every group that
                // allows everyone also gets the master-key-only flag, so the permission stays
                // consistent when the master key is set.
                if (isMasterKeyIsSet & isValuefromUI)
                {
                    foreach (CustomPermission<string, string, bool, bool, bool> permissions in listofPermissionsTobeDisplayed)
                    {
                        if (permissions.EveryonePermissionIsSelected)
                        {
                            permissions.OnlyMasterKeyPermissionIsSelected = true;
                        }
                    }
                }

                //// As per the UI/User spec, Bydefault Everyone is selected when master key is Zero
                if (!isMasterKeyIsSet)
                {
                    foreach (CustomPermission<string, string, bool, bool, bool> permissions in listofPermissionsTobeDisplayed)
                    {
                        permissions.EveryonePermissionIsSelected = true;
                        permissions.OnlyMasterKeyPermissionIsSelected = false;
                        permissions.ServiceAndMasterKeyPermissionIsSelected = false;
                    }
                }

                // The select-all checkboxes are not recomputed here, because this path changes
                // permissions in bulk rather than through a single user click.
                this.UpdatePermissionsValuetoDatamodel(false);
            }

            return listofPermissionsTobeDisplayed;
        }

        /// <summary>
        /// Selects all permission option.
        /// </summary>
        /// <param name="selectallPermissionOption">The selectall permission option.</param>
        private void SelectAllPermissionOption(ApplicationConstants.ConfigurationLockPermissions selectallPermissionOption)
        {
            if (this.ListofPermissionsTobeDisplayed != null && this.ListofPermissionsTobeDisplayed.Count > 0)
            {
                foreach (CustomPermission<string, string, bool, bool, bool> permissions in this.ListofPermissionsTobeDisplayed)
                {
                    // Exactly one flag per group is set, so each group keeps a single permission
                    // level.
                    if (selectallPermissionOption == ApplicationConstants.ConfigurationLockPermissions.PermissionEveryone)
                    {
                        permissions.EveryonePermissionIsSelected = true;
                        permissions.ServiceAndMasterKeyPermissionIsSelected = false;
                        permissions.OnlyMasterKeyPermissionIsSelected = false;
                    }
                    else if (selectallPermissionOption == ApplicationConstants.ConfigurationLockPermissions.PermissionServiceAndMasterkey)
                    {
                        permissions.EveryonePermissionIsSelected = false;
                        permissions.ServiceAndMasterKeyPermissionIsSelected = true;
                        permissions.OnlyMasterKeyPermissionIsSelected = false;
                    }
                    else if (selectallPermissionOption == ApplicationConstants.ConfigurationLockPermissions.PermissionOnlyMasterkey)
                    {
                        permissions.EveryonePermissionIsSelected = false;
                        permissions.ServiceAndMasterKeyPermissionIsSelected = false;
                        permissions.OnlyMasterKeyPermissionIsSelected = true;
                    }
                }

                this.UpdatePermissionsValuetoDatamodel(false);
            }
        }

        #endregion Private Methods
    }
}
