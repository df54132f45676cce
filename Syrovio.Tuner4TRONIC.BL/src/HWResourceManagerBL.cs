using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Keeps, for the selected luminaire, which subdevices use which hardware port and with which
    /// priority. It decides whether a feature may use the port and notifies listeners when another
    /// feature's value must follow.
    /// </summary>
    public class HWResourceManagerBL
    {
        #region Private Members

        /// <summary>
        /// Reused as a working list. Every lookup method reassigns it from the master list before
        /// use.
        /// </summary>
        private List<HWResource> hwresourceList = new List<HWResource>();

        #endregion Private Members

        #region Public Members

        /// <summary>
        /// Instance of HWResourceManagerBL
        /// </summary>
        private static HWResourceManagerBL instance;

        /// <summary>
        /// List to hold the HW resource list for selectedLuminaire
        /// </summary>
        private List<KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>>> hwresourceMasterListForLuminaire = new List<KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>>>();

        /// <summary>
        /// Broadcast the information that HW resource is allocated
        /// </summary>
        public event EventHandler<HWResourceEventArgs> HWPortUsageValueUpdate;

        /// <summary>
        /// Custom Group Box DM that holds the alert status
        /// </summary>
        private CustomGroupBoxDM hwportGroupStatus;

        #endregion Public Members

        #region Constructor

        /// <summary>
        /// HWResourceManagerBL Constructor
        /// </summary>
        public HWResourceManagerBL()
        {
        }

        #endregion Constructor

        #region Property

        /// <summary>
        /// instance for HWResourceManagerBL
        /// </summary>
        public static HWResourceManagerBL Instance
        {
            get
            {
                // Created on first access and reused afterwards. The public constructor still
                // allows separate instances that do not share this state.
                if (instance == null)
                {
                    instance = new HWResourceManagerBL();
                }
                return instance;
            }
        }

        /// <summary>
        /// Holds the list of hwresources of the compelete selected luminaire
        /// </summary>
        public List<KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>>> HWResourceMasterListForLuminaire
        {
            get
            {
                return hwresourceMasterListForLuminaire;
            }
            set
            {
                hwresourceMasterListForLuminaire = value;
            }
        }

        /// <summary>
        /// Property to determine if the selected luminaire supports HW resources
        /// </summary>
        public bool IsHWResourcesSupported
        {
            get
            {
                if (HWResourceMasterListForLuminaire != null)
                {
                    // An entry whose list is empty, with both subdevices present but none
                    // declaring HWResources, does not count as support.
                    if (HWResourceMasterListForLuminaire.Any(x => x.Value.Count > 0))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion Property

        /// <summary>
        /// Extracts HW resource information from sub devices
        /// </summary>
        /// <param name="subdevices"></param>
        /// <param name="ecgMetadata"></param>
        public void ExtractHWResources(List<SubDevice> subdevices, ECGDescriptionMetaData ecgMetadata)
        {
            // A new list instead of Clear, so a list handed out earlier keeps its contents.
            hwresourceList = new List<HWResource>();

            var ecgDecGTINHelper = new ECGDescriptionIdentificationHelperForHWResource();

            // Cleared first, so each extraction leaves at most one entry, keyed by the current
            // device.
            this.HWResourceMasterListForLuminaire.Clear();

            // ZigBee devices are keyed by ModelID instead of GTIN. GTIN-based lookups must pass
            // the same value for such devices.
            if (ecgMetadata.InterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.ZigBee))
            {
                ecgDecGTINHelper.GTIN_NAED = ecgMetadata.ModelID.ToString();
            }
            else
            {
                ecgDecGTINHelper.GTIN_NAED = ecgMetadata.GTIN.ToString();
            }
            if (subdevices != null)
            {
                // Port data is built only when both the ThermProt-2 and OTConfig-2 subdevices
                // exist. Otherwise the master list stays empty and IsHWResourcesSupported is
                // false.
                SubDevice tprotSubDevice = subdevices.Where(x => x.PgmName == "ThermProt-2").FirstOrDefault();

                if (tprotSubDevice != null)
                {
                    SubDevice otPhasesSubDevice = subdevices.Where(x => x.PgmName == "OTConfig-2").FirstOrDefault();
                    if (otPhasesSubDevice != null)
                    {
                        foreach (SubDevice item in subdevices)
                        {
                            // Only subdevices that declare HWResources take part in port sharing.
                            // Subdevices without it are never checked or notified.
                            if (item.HWResources != null)
                            {
                                HWResource hwResource = new HWResource();
                                hwResource.SubdeviceName = item.PgmName;
                                hwResource.Uses = item.HWResources.Uses;
                                hwResource.Priority = item.HWResources.Priority;
                                hwResource.Text = item.HWResources.Text;

                                // Adding Sub device Names, Sub Device Priority and Port Usage Values combinations to the hwresource List
                                hwresourceList.Add(hwResource);
                            }
                        }

                        // Adding Sub device Names, Sub Device Priority and Port Usage Values combinations to MasterList
                        this.HWResourceMasterListForLuminaire.Add(new KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>>(ecgDecGTINHelper, hwresourceList));
                    }
                }
            }
        }

        /// <summary>
        /// Updates the GUID value to hold the featureGUID based on schema
        /// </summary>
        /// <param name="gtin"></param>
        /// <param name="guid"></param>
        public void UpdateGUIDForHWResourceList(object gtin, Guid guid)
        {
            // If no key matches, FirstOrDefault returns a default pair whose Key is null, so
            // nothing is set. The GUID is written onto the stored key object, which makes later
            // GUID lookups find this entry.
            KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>> templist = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.GTIN_NAED == gtin.ToString());
            if (templist.Key != null)
            {
                templist.Key.ECGDescriptionGUID = guid;
            }
        }

        /// <summary>
        /// Updates Port Usage value modified by higher priority boolean in the model
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="featureGuid"></param>
        /// Overload for schema based
        public void UpdatePortUsageModifiedByHigherPriority(string subdeviceName, bool value, Guid featureGuid)
        {
            // An unknown GUID yields a default pair with a null Value, which the check below
            // catches.
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.ECGDescriptionGUID == featureGuid).Value;
            if (hwresourceList != null)
            {
                var hwResource = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);
                hwResource.IsPortUsageValueModifiedbyHigherPriority = value;
            }
        }

        /// <summary>
        /// Non-schema based - Updates Port Usage value modified by higher priority boolean in the model
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="gtin"></param>
        public void UpdatePortUsageModifiedByHigherPriority(string subdeviceName, bool value, string gtin)
        {
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.GTIN_NAED == gtin).Value;
            if (hwresourceList != null)
            {
                var hwResource = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);
                hwResource.IsPortUsageValueModifiedbyHigherPriority = value;
            }
        }

        /// <summary>
        /// Updates Port Usage value based on UI controls value changed event
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="featureGuid"></param>
        /// Overlaod for schema based
        public void UpdateHWPortUsageValueAndNotifyDependentFeatures(string subdeviceName, bool value, Guid featureGuid, bool isValueTobeBroadcast = true)
        {
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.ECGDescriptionGUID == featureGuid).Value;
            UpdateHWPortUsageValue(subdeviceName, value, featureGuid, isValueTobeBroadcast, hwresourceList);
        }

        /// <summary>
        /// non-schema based
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="gtin"></param>
        /// <param name="isValueTobeBroadcast"></param>
        public void UpdateHWPortUsageValueAndNotifyDependentFeatures(string subdeviceName, bool value, string gtin, bool isValueTobeBroadcast = true)
        {
            KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>> templist = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.GTIN_NAED == gtin);
            hwresourceList = templist.Value;
            UpdateHWPortUsageValue(subdeviceName, value, templist.Key != null ? templist.Key.ECGDescriptionGUID : Guid.NewGuid(), isValueTobeBroadcast, hwresourceList);
        }

        /// <summary>
        /// Updates the port usage value and notifies dependent features
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="featureGuid"></param>
        /// <param name="isValueTobeBroadcast"></param>
        /// <param name="hwresourceList"></param>
        private void UpdateHWPortUsageValue(string subdeviceName, bool value, Guid featureGuid, bool isValueTobeBroadcast, List<HWResource> hwresourceList)
        {
            if (!string.IsNullOrEmpty(subdeviceName))
            {
                if (hwresourceList != null && hwresourceList.Count > 0)
                {
                    HWResource featureSubdevice = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);
                    if (featureSubdevice != null)
                    {
                        // The value is stored before the loop below, so the revalidation of the
                        // other features on the port already sees this change.
                        featureSubdevice.PortUsageValue = value;
                    }

                    if (isValueTobeBroadcast && featureSubdevice != null)
                    {
                        // This holds every feature on the same port, not only lower ones. Each
                        // other feature is revalidated against its own current value, and the
                        // result is broadcast even when it is unchanged.
                        List<HWResource> lowerPriorityFeatures = hwresourceList.Where(x => x.Uses == featureSubdevice.Uses).ToList();
                        foreach (var lowerPriorityFeature in lowerPriorityFeatures)
                        {
                            if (lowerPriorityFeature.SubdeviceName != featureSubdevice.SubdeviceName)
                            {
                                bool modifiedValue = ValidateValue(lowerPriorityFeature.SubdeviceName, lowerPriorityFeature.PortUsageValue, hwresourceList);

                                RaiseHWReourceAllocation(lowerPriorityFeature.SubdeviceName, modifiedValue, featureGuid);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Schema based GUID Overload method
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="newValue"></param>
        /// <param name="featureGuid"></param>
        /// <returns></returns>
        public bool ValidateValueBasedOnPortAvailability(string subdeviceName, bool newValue, Guid featureGuid)
        {
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.ECGDescriptionGUID == featureGuid).Value;
            return ValidateValue(subdeviceName, newValue, hwresourceList);
        }

        /// <summary>
        /// Non-schema based GTIN overload method
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="newValue"></param>
        /// <param name="gtin"></param>
        /// <returns></returns>
        public bool ValidateValueBasedOnPortAvailability(string subdeviceName, bool newValue, string gtin)
        {
            KeyValuePair<ECGDescriptionIdentificationHelperForHWResource, List<HWResource>> templist = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.GTIN_NAED == gtin);

            if (templist.Value != null)
            {
                hwresourceList = templist.Value;
            }

            return ValidateValue(subdeviceName, newValue, hwresourceList);
        }

        /// <summary>
        /// Validate and send new value
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="newValue"></param>
        /// <param name="hwresourceList"></param>
        /// <returns></returns>
        private bool ValidateValue(string subdeviceName, bool newValue, List<HWResource> hwresourceList)
        {
            // An empty name or an empty or missing list imposes no restriction, and the requested
            // value is returned unchanged.
            if (!string.IsNullOrEmpty(subdeviceName))
            {
                if (hwresourceList != null && hwresourceList.Count > 0)
                {
                    var featureSubdevice = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);

                    //If subdevice has any higher priority features enabled then current change will not be considered, it will revert back to original value
                    if (hwresourceList.Where(x => x.Uses == featureSubdevice.Uses).ToList().Where(x => x.Priority < featureSubdevice.Priority).ToList().Any(x => x.PortUsageValue))
                    {
                        return false;
                    }
                    else
                    {
                        return newValue;
                    }
                }
                else
                {
                    return newValue;
                }
            }
            else
            {
                return newValue;
            }
        }

        /// <summary>
        /// Performs the checking If subdevice has any higher priority features enabled then current change will not be considered, it will revert back to original value
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="value"></param>
        /// <param name="featureGuid"></param>
        /// <returns></returns>
        public bool ValidateValueToEnableDisableFeatureBasedOnPortAvailability(string subdeviceName, bool value, Guid featureGuid)
        {
            // This answers whether the feature may be enabled, not which value results. An empty
            // name or no list for the GUID always gives true.
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.ECGDescriptionGUID == featureGuid).Value;

            if (!string.IsNullOrEmpty(subdeviceName))
            {
                if (hwresourceList != null && hwresourceList.Count > 0)
                {
                    var featureSubdevice = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);

                    //fetching the current features as per the hw port usage
                    List<HWResource> hwusesfeatures = hwresourceList.Where(x => x.Uses == featureSubdevice.Uses).ToList();

                    //If subdevice has any higher priority features enabled then current change will not be considered, it will revert back to original value

                    //if the current feature port priority is high compared to all othe features then we  can enable the current features
                    if (featureSubdevice.Priority == 1)
                    {
                        return true;
                    }
                    if (hwusesfeatures.Where(x => x.Priority < featureSubdevice.Priority).ToList().Any(x => x.PortUsageValue))
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Method to get the alert status based on the hw port usage value and other dependent priority feature
        /// </summary>
        /// <param name="subdeviceName"></param>
        /// <param name="featureGuid"></param>
        /// <returns></returns>
        public CustomGroupBoxDM GetAlertStatus(string subdeviceName, Guid featureGuid)
        {
            // A new object per call, so a status returned earlier does not change. An empty name
            // or a missing list returns it untouched.
            hwportGroupStatus = new CustomGroupBoxDM();
            hwresourceList = HWResourceMasterListForLuminaire.FirstOrDefault(x => x.Key.ECGDescriptionGUID == featureGuid).Value;

            if (!string.IsNullOrEmpty(subdeviceName))
            {
                if (hwresourceList != null && hwresourceList.Count > 0)
                {
                    var featureSubdevice = hwresourceList.FirstOrDefault(x => x.SubdeviceName == subdeviceName);
                    var hwusesfeatures = hwresourceList.Where(x => x.Uses == featureSubdevice.Uses).ToList();
                    // Grouping by Priority counts the distinct priorities on this port. If two
                    // features share a priority the count falls short, e.g. priorities 1, 2, 2
                    // give 2 against 3 features, and the port is flagged as an Error.
                    var count = hwusesfeatures.GroupBy(x => x.Priority).Distinct().Count();
                    var hasLowerPriorityFeatures = hwusesfeatures.Where(x => x.Priority > featureSubdevice.Priority).ToList();

                    if (hwusesfeatures.Count != count)
                    {
                        hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Error;
                        hwportGroupStatus.Tooltip = Resources.Properties.Resources.IDS_DuplicateHWPort;
                    }
                    else
                    {
                        // A top-priority feature that is off warns only when a lower feature on
                        // its port is on, because enabling it would disable that feature. The
                        // tooltip names the first such feature.
                        if (featureSubdevice.Priority == 1)
                        {
                            if (featureSubdevice.PortUsageValue == false)
                            {
                                //if the current feature has more priority than the others and the port usage value is 0 the  group status should not blink
                                if (hasLowerPriorityFeatures.Any(x => x.PortUsageValue))
                                {

                                    hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Warning;
                                    hwportGroupStatus.Tooltip = string.Format(Resources.Properties.Resources.IDS_EnablingHWPortDisableLowerPriorityFeature, featureSubdevice.Text, hasLowerPriorityFeatures.FirstOrDefault(x => x.PortUsageValue).Text);
                                }
                                else
                                {
                                    hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Normal;
                                    hwportGroupStatus.Tooltip = string.Empty;
                                }
                            }
                            else
                            {
                                hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Normal;
                                hwportGroupStatus.Tooltip = string.Empty;
                            }
                        }
                        else
                        {
                            // Each pass overwrites the status, so the last higher-priority feature
                            // in list order decides the result. With no higher-priority feature on
                            // the port, the status stays as a fresh CustomGroupBoxDM sets it.
                            foreach (var hwportFeature in hwresourceList.Where(x => x.Uses == featureSubdevice.Uses && x.Priority < featureSubdevice.Priority).ToList())
                            {
                                if (hwportFeature.PortUsageValue)
                                {
                                    // The flag is set through
                                    // UpdatePortUsageModifiedByHigherPriority. Info means a
                                    // higher-priority feature already switched this one off.
                                    // Warning means the user is trying to enable it against an
                                    // active higher-priority feature.
                                    if (featureSubdevice.IsPortUsageValueModifiedbyHigherPriority)
                                    {
                                        hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Info;
                                        hwportGroupStatus.Tooltip = string.Format(Resources.Properties.Resources.IDS_DisableLowerPriorityFeature, featureSubdevice.Text, hwportFeature.Text);
                                    }
                                    else
                                    {
                                        hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Warning;
                                        hwportGroupStatus.Tooltip = string.Format(Resources.Properties.Resources.IDS_DoNotEnableLowerPriorityFeature, featureSubdevice.Text, hwportFeature.Text);
                                    }
                                }
                                else
                                {
                                    //If current feature HW port usage is disabled(0) based on the higher priority we need to disable the tooltip wherein icon blinks
                                    hwportGroupStatus.AlertStatus = DataModel.AlertStatus.Normal;
                                    hwportGroupStatus.Tooltip = string.Empty;
                                }
                            }

                        }
                    }
                }
            }
            return hwportGroupStatus;
        }

        /// <summary>
        /// To Raise event when HW resource is allocated
        /// </summary>
        /// <param name="subDeviceName"></param>
        /// <param name="portUsageValue"></param>
        private void RaiseHWReourceAllocation(string subDeviceName, bool portUsageValue, Guid featureGuid)
        {
            // With no subscribers, no event is raised and the change stays only in the model.
            if (HWPortUsageValueUpdate != null)
            {
                HWPortUsageValueUpdate(this, new HWResourceEventArgs(subDeviceName, portUsageValue, featureGuid));
            }
        }
    }
}
