using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Linq.Expressions;


namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// Holds the configuration lock of a driver: the master and service keys as hex strings, and
    /// two 32-bit permission masks that set, bit by bit, which key holders may change each
    /// parameter.
    /// </summary>
    [Serializable]
    public class FeatureConfigurationLock : FeatureBase
    {
        #region private members
        /// <summary>
        /// The four key and permission properties are not serialized; code outside this class has
        /// to set them after a load, and ToSummary dereferences the keys without a null check.
        /// </summary>
        [NonSerialized]
        private PropertyBase<string> masterKey;
        [NonSerialized]
        private PropertyBase<string> serviceKey;

        [NonSerialized]
        private PropertyBase<long> permissionService;
        [NonSerialized]
        private PropertyBase<long> permissionUser;

        /// <summary>
        /// This one instance is reused, and validation mutates it in place, so every caller of
        /// GetGroupState gets the same object back.
        /// </summary>
        private CustomGroupBoxDM userRightscustomGrpBox = new CustomGroupBoxDM();

        #endregion private members

        #region Public Properites
        /// <summary>
        /// Feature sequence in : ConfigurationFile, UI, Ribbon 
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<string> MasterKey
        {
            get { return masterKey; }

            set
            {
                masterKey = value;
                RaisePropertyChanged(() => MasterKey);
            }
        }

        /// <summary>
        /// Feature sequence in : ConfigurationFile, UI, Ribbon 
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<string> ServiceKey
        {
            get { return serviceKey; }

            set
            {
                serviceKey = value;
                RaisePropertyChanged(() => this.ServiceKey);
            }
        }


        /// <summary>
        /// Feature sequence in : ConfigurationFile, UI, Ribbon 
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<long> PermissionService
        {
            get { return permissionService; }

            set
            {
                permissionService = value;
                RaisePropertyChanged(() => PermissionService);
            }
        }


        /// <summary>
        /// Feature sequence in : ConfigurationFile, UI, Ribbon 
        /// </summary>
        [ProgrammableDLLParameter]
        [Resetable(true)]
        public PropertyBase<long> PermissionUser
        {
            get { return permissionUser; }

            set
            {
                permissionUser = value;
                RaisePropertyChanged(() => PermissionUser);
            }
        }

        /// <summary>
        /// List of Parameters  and its permission values to be fetched from S-Datasource.xml
        /// </summary>
        public List<PermissionWrite> ListofParameterWithPermissionValue { get; set; }

        /// <summary>
        /// Return true as it is displayed in the Summary Report
        /// </summary>
        public override bool DisplayInSummary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Feature OrderNumber
        /// </summary>
        public override int FeatureOrder
        {
            get { return 30; }
        }


        /// <summary>
        /// When true and a master key is set, validation shows an info note that both ECGs need the
        /// same keys, unless an error applies first.
        /// </summary>
        public bool IsMasterAndServiceKeySameinBothECGs { get; set; }

        /// <summary>
        /// Check if Master Check box is clicked
        /// </summary>
        public bool IsMasterKeyOptionIsChecked { get; set; }

        /// <summary>
        /// Check if Service Key check box is clicked
        /// </summary>
        public bool IsServiceKeyOptionIsChecked { get; set; }

        #endregion


        #region Public Methods

        /// <summary>
        /// Generates FeatureSummary model
        /// </summary>
        /// <returns>FeatureSummary</returns>
        public override FeatureSummary ToSummary()
        {

            FeatureSummary featureSummary = new FeatureSummary("Configuration Lock", DisplayInSummary, Programming, IsFeatureDisplayedInUI);
            FeatureSummaryGroup group = new FeatureSummaryGroup("Define Key(s)");

            featureSummary.Groups = new List<FeatureSummaryGroup>();
            featureSummary.Groups.Add(group);

            group.Properties = new List<FeatureSummaryProperty>();

            //TTC-481 : Display Master Key and service from Hex value entered by user
            string masterkeysetstatus = (MasterKey.DefaultValue == "0x00000000") ? "No" : "Yes";
            string masterkeysetstatusafterModify = (MasterKey.Value == "0x00000000") ? "No" : "Yes";

            // The password row is added only when a key is set, so an unset key shows just the
            // "Active" row.
            if (MasterKey != null && (MasterKey.Value != "0x00000000"))
            {
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Master Key Active", MasterKey.Value, MasterKey.DefaultValue, masterkeysetstatusafterModify, masterkeysetstatus, ""));

                //TTC-578 : Display Master Key Password including Hyphen
                string masterKeyPasswordModified = string.Empty;
                string masterKeyPasswordDefaultValue = string.Empty;

                // Each key is split into decimal parts that are then joined with hyphens, e.g.
                // parts "1","2","3","4" become "1-2-3-4".
                List<string> listofMasterKey = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(MasterKey.Value);
                List<string> listofMasterKeyDefaultValue = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(MasterKey.DefaultValue);

                //TTC-643: Added method to format the Master Key/Service Key to be displayed in Summary
                masterKeyPasswordModified = FormatMasterorServiceKeyTobeDisplayedinSummary(masterKeyPasswordModified, listofMasterKey);

                //TTC-643: Added method to format the Master Key/Service Key to be displayed in Summary
                masterKeyPasswordDefaultValue = FormatMasterorServiceKeyTobeDisplayedinSummary(masterKeyPasswordDefaultValue, listofMasterKeyDefaultValue);

                //TTC-564 : Check if Master key Password to be displayed
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Master Key Password", MasterKey.Value, MasterKey.DefaultValue, masterKeyPasswordModified, masterKeyPasswordDefaultValue, ""));

            }
            else
            {
                //TTC-564 : Display Master Key Active/In-Active and Master Key based on Value
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Master Key Active", MasterKey.Value, MasterKey.DefaultValue, masterkeysetstatusafterModify, masterkeysetstatus, ""));
            }

            //TTC-584: Check service Key
            string serviceKeysetstatus = (ServiceKey.DefaultValue == "0x00000000") ? "No" : "Yes";
            // ServiceKey is dereferenced here before the null check on the next line.
            string serviceKeysetstatusafterModify = (ServiceKey.Value == "0x00000000") ? "No" : "Yes";
            if (this.ServiceKey != null && (ServiceKey.Value != "0x00000000"))
            {
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Service Key Active", ServiceKey.Value, ServiceKey.DefaultValue, serviceKeysetstatusafterModify, serviceKeysetstatus, ""));

                //TTC-578 : Display Service Key Password including Hyphen
                string serviceKeyPasswordModified = string.Empty;
                string serviceKeyPasswordDefaultValue = string.Empty;

                List<string> listofServiceKey = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(ServiceKey.Value);
                List<string> listofServiceKeyDefaultValue = ApplicationConstants.ConvertMasterKeyAndServiceKeyin4BytesDecimalValue(ServiceKey.DefaultValue);

                //TTC-643: Added method to format the Master Key/Service Key to be displayed in Summary
                serviceKeyPasswordModified = FormatMasterorServiceKeyTobeDisplayedinSummary(serviceKeyPasswordModified, listofServiceKey);

                //TTC-653: Added method to format the Master Key/Service Key to be displayed in Summary
                serviceKeyPasswordDefaultValue = FormatMasterorServiceKeyTobeDisplayedinSummary(serviceKeyPasswordDefaultValue, listofServiceKeyDefaultValue);

                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Service Key Password", ServiceKey.Value, ServiceKey.DefaultValue, serviceKeyPasswordModified, serviceKeyPasswordDefaultValue, ""));
            }
            else
            {
                //TTC-564 : Display Service Key Active/In-Active and Service Key Password
                group.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, "Service Key Active", ServiceKey.Value, ServiceKey.DefaultValue, serviceKeysetstatusafterModify, serviceKeysetstatus, ""));
            }


            FeatureSummaryGroup userrightsgroup = new FeatureSummaryGroup("Access to features");
            featureSummary.Groups.Add(userrightsgroup);
            userrightsgroup.Properties = new List<FeatureSummaryProperty>();
            // Without both masks the "Access to features" group is added with no rows.
            if (PermissionUser != null && PermissionService != null)
            {
                // Current and default masks are decoded against the same parameter list, so each
                // row can be matched to its default by PermissionText.
                List<CustomPermission<string, string, bool, bool,bool>> listofpermissionvalues = GetPermissionGroupOptionForParameterBasedonPermUserAndPermServiceValues(PermissionUser.Value, PermissionService.Value);
                List<CustomPermission<string, string, bool, bool,bool>> listofpermissionvaluesdefaults = GetPermissionGroupOptionForParameterBasedonPermUserAndPermServiceValues(PermissionUser.DefaultValue, PermissionService.DefaultValue);

                foreach (CustomPermission<string, string, bool, bool,bool> permission in listofpermissionvalues)
                {
                    string permissionText = permission.PermissionText;
                    string permissionOptionSelected = string.Empty;

                    // The flags are checked in order, so if more than one is set, the widest
                    // option wins; with none set the text stays empty.
                    if (permission.EveryonePermissionIsSelected)
                    {
                        permissionOptionSelected = "Everyone";
                    }
                    else if (permission.ServiceAndMasterKeyPermissionIsSelected)
                    {
                        permissionOptionSelected = "Service and Master";
                    }
                    else if (permission.OnlyMasterKeyPermissionIsSelected)
                    {
                        permissionOptionSelected = "Only Master";
                    }

                    string permissionOptionSelectedDefaultValues = string.Empty;

                    // If the text matches more than one default, the first match is used; if none
                    // matches, the default shown is "Everyone".
                    CustomPermission<string, string, bool, bool,bool> permissiondefaultval = listofpermissionvaluesdefaults.FirstOrDefault(x => x.PermissionText == permission.PermissionText);
                    if (permissiondefaultval != null)
                    {
                        if (permissiondefaultval.EveryonePermissionIsSelected)
                        {
                            permissionOptionSelectedDefaultValues = "Everyone";
                        }
                        else if (permissiondefaultval.ServiceAndMasterKeyPermissionIsSelected)
                        {
                            permissionOptionSelectedDefaultValues = "Service and Master";
                        }
                        else if (permissiondefaultval.OnlyMasterKeyPermissionIsSelected)
                        {
                            permissionOptionSelectedDefaultValues = "Only Master";
                        }
                    }
                    // TTC -916: Default permission is everyone
                    else
                    {
                        permissionOptionSelectedDefaultValues = "Everyone";
                    }

                    // The selected option text is passed both as the value and as the display
                    // text, and likewise for the default.
                    userrightsgroup.Properties.Add(new FeatureSummaryProperty(PgmName, Brushes.Black, DisplayInSummary, permissionText, permissionOptionSelected, permissionOptionSelectedDefaultValues, permissionOptionSelected, permissionOptionSelectedDefaultValues, ""));
                }
            }

            return featureSummary;
        }

        /// <summary>
        /// Gets the group state.
        /// </summary>
        /// <typeparam name="T">Any type</typeparam>
        /// <param name="action">The action.</param>
        /// <returns></returns>
        public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
        {
            string name = string.Empty;

            if (action.Body is MemberExpression)
            {
                name = ((MemberExpression)action.Body).Member.Name;
            }

            // Only a member access gives a name; any other expression body passes an empty name,
            // which returns the cached state without revalidating.
            return (CustomGroupBoxDM) GetGroupState(name);
        }

        public object GetGroupState(string propertyName)
        {
            // Only "MasterKey" triggers validation; any other name returns the state left by the
            // last validation, or the initial one.
            if (propertyName == "MasterKey")
            {
                return UserRightsGroupValidation(MasterKey.Value, ServiceKey.Value, ref userRightscustomGrpBox);
            }

            return userRightscustomGrpBox;
        }


        /// <summary>
        /// Gets the group state of group box.
        /// </summary>
        /// <param name="propertyList">The property list.</param>
        /// <returns></returns>
        public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
        {
            // Lazy: validation runs only as the caller enumerates, and each yield returns the same
            // shared object.
            foreach (var item in propertyList)
            {
                yield return (CustomGroupBoxDM)GetGroupState(item);
            }
        }



        /// <summary>
        /// Get permission group option for configuration lock Parameters Based on PermUser and PermService Values.
        /// </summary>
        /// <param name="permissionUserValue">The permission user value.</param>
        /// <param name="permissionServiceValue">The permission service value.</param>
        /// <returns>List of Group options per parameter based on PermUser and PermService Values</returns>
        public List<CustomPermission<string, string, bool, bool,bool>> GetPermissionGroupOptionForParameterBasedonPermUserAndPermServiceValues(long permissionUserValue, long permissionServiceValue)
        {
            // Decodes, for each listed parameter, the option set by the two masks. An empty list
            // comes back when ListofParameterWithPermissionValue is null.
            List<CustomPermission<string, string, bool, bool,bool>> listofpermissionvalues = new List<CustomPermission<string, string, bool, bool,bool>>();

            //get binary value of the decimal value
            string PermUserBinaryvalue = ConvertDecimalvalueTo32BitBinaryValue(permissionUserValue);

            //get binary value of the decimal value
            string PermServiceBinaryvalue = ConvertDecimalvalueTo32BitBinaryValue(permissionServiceValue);

            if (this.ListofParameterWithPermissionValue != null)
            {
                foreach (PermissionWrite permission in ListofParameterWithPermissionValue)
                {
                    //get the PermUser/permService option of an individual parameter
                    ApplicationConstants.ConfigurationLockPermissions permissionOptionSetForParameter = GetpermissionoptionBasedonPermissionUserAndServiceParameters(permission, PermUserBinaryvalue, PermServiceBinaryvalue);
                    bool isEveryonePermissionIsSelected = false;
                    bool isServiceAndMasterKeyPermissionIsSelected = false;
                    bool isOnlyMasterKeyPermissionIsSelected = false;

                    GetPermissionOptionofEachParameter(permissionOptionSetForParameter, out isEveryonePermissionIsSelected, out isServiceAndMasterKeyPermissionIsSelected, out isOnlyMasterKeyPermissionIsSelected);

                    listofpermissionvalues.Add(new CustomPermission<string, string, bool, bool,bool>()
                    {
                        PermissionText = permission.PermissionText,
                        PermissionValue = permission.PermissionValue,
                        EveryonePermissionIsSelected = isEveryonePermissionIsSelected,
                        ServiceAndMasterKeyPermissionIsSelected = isServiceAndMasterKeyPermissionIsSelected,
                        OnlyMasterKeyPermissionIsSelected = isOnlyMasterKeyPermissionIsSelected
                    });
                }
            }

            return listofpermissionvalues;
        }

        /// <summary>
        /// Get User permission value based on permission options selected.
        /// </summary>
        /// <param name="permissionsvalueofeachparameter">The permissionsvalueofeachparameter.</param>
        /// <param name="permissionUserValue">The permission user value.</param>
        /// <returns>New User Permission value</returns>
        public long GetPermissionUserValueBasedonPermissionOptionSelectedByUser(List<CustomPermission<string, string, bool, bool,bool>> permissionsvalueofeachparameter, long permissionUserValue)
        {

            string permissionUserValueInBinary = string.Empty;
            permissionUserValueInBinary = ConvertDecimalvalueTo32BitBinaryValue(permissionUserValue);

            // Each parameter overwrites one bit of the user mask: 1 for Everyone, otherwise 0.
            // Bits of parameters not in the list keep their incoming value.
            foreach (CustomPermission<string, string, bool, bool,bool> eachpermission in permissionsvalueofeachparameter)
            {
                // Defaults to '0', so a row with no option selected clears the user bit.
                Char changedBitvalue = '0';
                if (eachpermission.EveryonePermissionIsSelected)
                {
                    changedBitvalue = '1';
                }
                else if (eachpermission.ServiceAndMasterKeyPermissionIsSelected || eachpermission.OnlyMasterKeyPermissionIsSelected)
                {
                    changedBitvalue = '0';
                }

                System.Text.StringBuilder sb = new System.Text.StringBuilder(permissionUserValueInBinary);
                int permissionValue = 0;

                if (int.TryParse(eachpermission.PermissionValue, out permissionValue))
                {
                    // A value above 31 would give a negative index, so it is skipped. A negative
                    // value passes this check and gives an index past the end.
                    if (permissionValue <= 31)//TTC-645 : Added check so that index value is not negative
                    {
                        // Bit n counted from the right: for a 32-char string and PermissionValue
                        // 3, index 32 - 4 = 28.
                        sb[sb.Length - (Convert.ToInt32(eachpermission.PermissionValue) + 1)] = changedBitvalue;
                    }
                    
                }
                // The mask is rebuilt after every parameter so later rows see earlier changes;
                // when two rows share a bit, the last one wins.
                permissionUserValueInBinary = sb.ToString();
            }

            //TTC-552 : Get the Decimal value of the binary value.
            return ApplicationConstants.ConvertBinaryValueToDecimalValue(permissionUserValueInBinary);
        }

        /// <summary>
        /// Get Service permission value based on permission options selected.
        /// </summary>
        /// <param name="permissionsofparameter">The permissionsofparameter.</param>
        /// <param name="permissionServiceValue">The permission service value.</param>
        /// <returns>New Service Permission value</returns>
        public long GetPermissionServiceValueBasedonPermissionOptionSelectedByUser(List<CustomPermission<string, string, bool, bool,bool>> permissionsofparameter, long permissionServiceValue)
        {
            string permissionServiceValueInBinary = string.Empty;
            permissionServiceValueInBinary = ConvertDecimalvalueTo32BitBinaryValue(permissionServiceValue);

            // In the service mask the bit is 1 for Everyone or ServiceAndMaster and 0 for
            // OnlyMaster, so the two masks together encode three options.
            foreach (CustomPermission<string, string, bool, bool,bool> eachpermission in permissionsofparameter)
            {
                // Defaults to '0', so a row with no option selected clears the service bit.
                Char changedBitvalue = '0';
                if (eachpermission.EveryonePermissionIsSelected || eachpermission.ServiceAndMasterKeyPermissionIsSelected)
                {
                    changedBitvalue = '1';
                }
                else if (eachpermission.OnlyMasterKeyPermissionIsSelected)
                {
                    changedBitvalue = '0';
                }



                System.Text.StringBuilder sb = new System.Text.StringBuilder(permissionServiceValueInBinary);
                int permissionValue = 0;

                if (int.TryParse(eachpermission.PermissionValue, out permissionValue))
                {
                    // Same bound as in the user mask: above 31 is skipped, and a negative value is
                    // not caught.
                    if (permissionValue <= 31)//TTC-645 : Added check so that index value is not negative
                    {
                        sb[sb.Length - (Convert.ToInt32(eachpermission.PermissionValue) + 1)] = changedBitvalue;
                    }
                }
                permissionServiceValueInBinary = sb.ToString();
            }

            //TTC-552 : Get the decimal value of the binary value
            return ApplicationConstants.ConvertBinaryValueToDecimalValue(permissionServiceValueInBinary);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Groups the state of the box.
        /// </summary>
        /// <param name="masterKeyValue">The master key value.</param>
        /// <param name="serviceKeyValue">The service key value.</param>
        /// <returns></returns>
        private CustomGroupBoxDM UserRightsGroupValidation(string masterKeyValue, string serviceKeyValue , ref CustomGroupBoxDM userrightsgrpBoxStatus)
        {
            // The checks run in priority order and only the first match is reported: missing
            // master key, missing service key, identical keys, then the two-ECG note.
            if ((string.IsNullOrWhiteSpace(masterKeyValue) && IsMasterKeyOptionIsChecked) || (masterKeyValue == "0x00000000" && IsMasterKeyOptionIsChecked) )
            {
                // Zero or blank counts as missing only while the matching checkbox is ticked.
                userrightsgrpBoxStatus.AlertStatus = AlertStatus.Error;
                userrightsgrpBoxStatus.Tooltip = "Enter valid master key";
            }
            
            else if ((string.IsNullOrWhiteSpace(serviceKeyValue) && IsServiceKeyOptionIsChecked) || (serviceKeyValue == "0x00000000" && IsServiceKeyOptionIsChecked))
            {
                userrightsgrpBoxStatus.AlertStatus = AlertStatus.Error;
                userrightsgrpBoxStatus.Tooltip = "Enter valid service key";
            }
            else if ((!string.IsNullOrWhiteSpace(masterKeyValue) && masterKeyValue != "0x00000000") && (!string.IsNullOrWhiteSpace(serviceKeyValue) && serviceKeyValue != "0x00000000") && (masterKeyValue == serviceKeyValue))//TTC-591
            {
                userrightsgrpBoxStatus.AlertStatus = AlertStatus.Error;
                userrightsgrpBoxStatus.Tooltip = "Master key and Service key shall not be the same";
            }
            else if (masterKeyValue != "0x00000000" && !string.IsNullOrWhiteSpace(masterKeyValue) && IsMasterAndServiceKeySameinBothECGs)//TTC-591
            {
                userrightsgrpBoxStatus.AlertStatus = AlertStatus.Info;//TTC-591
                userrightsgrpBoxStatus.Tooltip = "Master key and Service key shall be the same for both ECGs";//TTC-591
            }
            else
            {
                userrightsgrpBoxStatus.AlertStatus = AlertStatus.None;
                userrightsgrpBoxStatus.Tooltip = string.Empty;
            }

            // The same object is both mutated through ref and returned.
            return userrightsgrpBoxStatus;
        }

        /// <summary>
        /// Convert the Decimal value to 32Bit binary value.
        /// </summary>
        /// <param name="masterorserviceKey">The masterorservice key.</param>
        /// <returns>32 bit binary value</returns>
        private string ConvertDecimalvalueTo32BitBinaryValue(long masterorserviceKey)
        {
            string binaryvalue = ApplicationConstants.ConvertDecimalValueToBinaryValue(masterorserviceKey);

            // Shorter results are zero-padded on the left to 32 characters, e.g. 5 becomes 29
            // zeros then "101". Longer results are returned unchanged, which would shift the bit
            // indexing.
            if (binaryvalue.Length < 32)
            {
                for (int i = binaryvalue.Length; i < 32; i++)
                {
                    binaryvalue = "0" + binaryvalue;
                }
            }

            return binaryvalue;
        }

        /// <summary>
        /// Get permission option based on permission user and service values.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <param name="permissionUser">The permission user value.</param>
        /// <param name="permissionService">The permission service value.</param>
        /// <returns></returns>
        private ApplicationConstants.ConfigurationLockPermissions GetpermissionoptionBasedonPermissionUserAndServiceParameters(PermissionWrite permission, string permissionUser, string permissionService)
        {
            int permissionvalueofparameter = 0;
            // Any unusable input (null permission, blank masks, non-numeric value) falls through
            // to None.
            if (permission != null && !(string.IsNullOrWhiteSpace(permissionUser)) && !(string.IsNullOrWhiteSpace(permissionService)) && int.TryParse(permission.PermissionValue, out permissionvalueofparameter))
            {
                if (permissionvalueofparameter <= 31)//TTC-645 : Added check so that index value is not negative
                {
                    // Index 31 - n reads bit n from the right, and assumes a string exactly 32
                    // chars long.
                    char permissionuserBit = permissionUser[31 - Convert.ToInt32(permission.PermissionValue)];
                    char permissionserviceBit = permissionService[31 - Convert.ToInt32(permission.PermissionValue)];


                    // The mapping is: user 1 and service 1 give Everyone; 0 and 0 give OnlyMaster;
                    // 0 and 1 give ServiceAndMaster. User 1 with service 0 has no option and
                    // returns None.
                    if (permissionuserBit == '1' && permissionserviceBit == '1')
                    {
                        return ApplicationConstants.ConfigurationLockPermissions.Everyone;
                    }
                    else if (permissionuserBit == '0' && permissionserviceBit == '0')
                    {
                        return ApplicationConstants.ConfigurationLockPermissions.OnlyMaster;
                    }
                    else if (permissionuserBit == '0' && permissionserviceBit == '1')
                    {
                        return ApplicationConstants.ConfigurationLockPermissions.ServiceAndMaster;
                    }
                }
            }

            // None is also returned for an out-of-range value or for the user-only bit
            // combination.
            return ApplicationConstants.ConfigurationLockPermissions.None;//TTC-645 : Added Default Permission Value if Permuser,Permservice is Invalid.
        }

        /// <summary>
        /// Get the permission option of an individual parameter.
        /// </summary>
        /// <param name="selectedpermissionoptions">The selectedpermissionoptions.</param>
        /// <param name="everyoneOptionisSelected">if set to <c>true</c> [everyone option is selected].</param>
        /// <param name="serviceAndMasterKeyOptionIsSelected">if set to <c>true</c> [service and master key option is selected].</param>
        /// <param name="onlyMasterKeyOptionIsSelected">if set to <c>true</c> [only master key option is selected].</param>
        private void GetPermissionOptionofEachParameter(ApplicationConstants.ConfigurationLockPermissions selectedpermissionoptions, out bool everyoneOptionisSelected, out bool serviceAndMasterKeyOptionIsSelected, out bool onlyMasterKeyOptionIsSelected)
        {
            // The out flags are cleared first so at most one of them ends up true.
            everyoneOptionisSelected = false;
            serviceAndMasterKeyOptionIsSelected = false;
            onlyMasterKeyOptionIsSelected = false;
            if (selectedpermissionoptions == ApplicationConstants.ConfigurationLockPermissions.Everyone)
            {
                everyoneOptionisSelected = true;
                return;
            }
            if (selectedpermissionoptions == ApplicationConstants.ConfigurationLockPermissions.ServiceAndMaster)
            {
                serviceAndMasterKeyOptionIsSelected = true;
                return;
            }
            if (selectedpermissionoptions == ApplicationConstants.ConfigurationLockPermissions.OnlyMaster)
            {
                onlyMasterKeyOptionIsSelected = true;
                return;
            }
            if (selectedpermissionoptions == ApplicationConstants.ConfigurationLockPermissions.None)
            {
                // None, from invalid masks or the user-only combination, is shown as Everyone.
                everyoneOptionisSelected = true;//TTC-645 : If Permuser, Permservice incase of badly hacked file, set Default Options to Everyone in Summary Tab.
            }


        }

        //TTC-643: Added method to format the Master Key/Service Key to be displayed in Summary
        /// <summary>
        /// Method to format the Master Key/Service Key to be displayed in Summary
        /// </summary>
        /// <param name="masterKeySetValuetobeDisplayed">Name of the master key set value tobe displayed.</param>
        /// <param name="listofMasterKeySetValue">The listof master key set value.</param>
        /// <returns></returns>
        private string FormatMasterorServiceKeyTobeDisplayedinSummary(string masterKeySetValuetobeDisplayed, List<string> listofMasterKeySetValue)
        {
            foreach (string masterkeyvalueordefaultOrServiceKeyValue in listofMasterKeySetValue)
            {
                // Empty parts are not skipped when starting: while the result is still blank the
                // next part replaces it instead of getting a hyphen. Callers pass string.Empty as
                // the seed.
                masterKeySetValuetobeDisplayed = (!string.IsNullOrWhiteSpace(masterKeySetValuetobeDisplayed)) ? masterKeySetValuetobeDisplayed + "-" + masterkeyvalueordefaultOrServiceKeyValue : masterkeyvalueordefaultOrServiceKeyValue;
            }

            return masterKeySetValuetobeDisplayed;
        }

        #endregion
    }
}
