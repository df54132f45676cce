using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using System;

namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    /// <summary>
    /// Defines the <see cref="LuminiaireInfoTypeBaseVM" />
    /// </summary>
    public abstract class LuminiaireInfoTypeBaseVM : BaseVM
    {
        /// <summary>
        /// The BindDataModelToUI
        /// </summary>
        public abstract void BindDataModelToUI();

        /// <summary>
        /// Represents an action to get the latest data from generic view model.
        /// </summary>
        public abstract void GetLatest();

        /// <summary>
        /// The GetFeatureState
        /// </summary>
        /// <returns>The <see cref="AlertStatus"/></returns>
        public abstract AlertStatus GetFeatureState();

        /// <summary>
        /// The Sets the value of VendorSpecific content.
        /// </summary>
        public event Action UpdateluminiaireInfoDataModelProperties;

        /// <summary>
        /// Refesh the luminaire info UI.
        /// </summary>
        public abstract void RefreshUI();

        /// <summary>
        ///  Gets a value indicating whether luminaire info can be reset.
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public abstract bool CanShowResetWarning();

        /// <summary>
        /// Reset all the luminaire info parameters.
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        public abstract bool ResettoDefaultValue();

        /// <summary>
        /// Event triggered to refresh the main view.
        /// </summary>
        public event Action RefreshUIMainView;

        /// <summary>
        /// Busies the status_ notify changed.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="FeatureEventArgs"/></param>
        public abstract void BusyStatus_NotifyChanged(object sender, FeatureEventArgs e);

        #region Get Values

        /// <summary>
        /// Set the value to property based on enabled option.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{string}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="string"/></returns>
        protected string GetValueToBeDisplayedInUIBasedOnIsEnabledOption(PropertyBase<string> dataModelProperty, bool optionIsEnabledInUI)
        {
            // A null property yields an empty string, so the field shows blank rather than
            // failing.
            if (dataModelProperty != null)
            {
                // An unchecked option always shows blank here; unlike the int overload, the Off
                // value is never displayed as text.
                if (optionIsEnabledInUI)
                {
                    // if default value is off, get the initial or min value based on IsInitialValueSupported property
                    //otherwise get the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        // When the default equals Off, showing the default would display the Off
                        // value for an enabled option. So a real value is used instead, either
                        // Initial or MinValue.
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            // Without initial value support, MinValue is the only non-Off value
                            // this property offers.
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        // A default that differs from Off is already a usable value for an enabled
                        // option.
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    // if option is unchecked, display empty string
                    return string.Empty;
                }
            }

            // Reached only for a null property.
            return string.Empty;
        }

        /// <summary>
        /// Set the value to property based on enabled option.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{long}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="string"/></returns>
        protected string GetValueToBeDisplayedInUIBasedOnIsEnabledOption(PropertyBase<long> dataModelProperty, bool optionIsEnabledInUI)
        {
            // Same rules as the string overload. The value comes back as text so a blank can stand
            // for an unchecked option.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, get the initial or min value based on IsInitialValueSupported property
                    //otherwise get the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        // Example: DefaultValue 0 equal to Off 0, no initial support and MinValue
                        // 10 shows "10".
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue.ToString();
                        }
                        return dataModelProperty.Initial.ToString();
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue.ToString();
                    }
                }
                else
                {
                    // if option is unchecked, display empty string
                    return string.Empty;
                }
            }

            // Reached only for a null property.
            return string.Empty;
        }

        /// <summary>
        /// Set the value to property based on enabled option.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{ulong}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="string"/></returns>
        protected string GetValueToBeDisplayedInUIBasedOnIsEnabledOption(PropertyBase<ulong> dataModelProperty, bool optionIsEnabledInUI)
        {
            // Same rules as the string and long overloads, for unsigned values.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, get the initial or min value based on IsInitialValueSupported property
                    //otherwise get the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue.ToString();
                        }
                        return dataModelProperty.Initial.ToString();
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue.ToString();
                    }
                }
                else
                {
                    // if option is unchecked, display empty string
                    return string.Empty;
                }
            }

            // Reached only for a null property.
            return string.Empty;
        }

        /// <summary>
        /// Set the value to property based on enabled option.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{int}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="int"/></returns>
        protected int GetValueToBeDisplayedInUIBasedOnIsEnabledOption(PropertyBase<int> dataModelProperty, bool optionIsEnabledInUI)
        {
            // This overload returns an int, so it cannot show blank. An unchecked option gives Off
            // or DefaultValue, and a null property gives 0.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // When the default equals Off, it cannot stand for an enabled option, so
                    // Initial or MinValue is used instead.
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    // If the property cannot be Off, the default is the nearest value meaning the
                    // option is not active.
                    if (!dataModelProperty.IsOffSupported)
                    {
                        return dataModelProperty.DefaultValue;
                    }

                    return dataModelProperty.Off;
                }
            }

            // Null property: 0 is returned. No check shows that 0 is a valid value for the
            // property.
            return 0;
        }

        #endregion Get Values

        #region Set Values

        /// <summary>
        /// Set the value to data model based on component enabled or disabled status.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{string}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="string"/></returns>
        protected string GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(PropertyBase<string> dataModelProperty, bool optionIsEnabledInUI)
        {
            // This picks the value written back to the data model when the checkbox changes. The
            // enabled branch follows the same rules as the display overloads.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, set the initial or min value based on IsInitialValueSupported property
                    //otherwise set the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        // Writing the default here would store Off for an option the user just
                        // enabled, and the checkbox would then read back as unchecked.
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    // Disabling writes Off only when the property supports it, otherwise the
                    // default. The unchecked state therefore never writes an unsupported Off.
                    if (!dataModelProperty.IsOffSupported)
                    {
                        return dataModelProperty.DefaultValue;
                    }

                    return dataModelProperty.Off;
                }
            }

            // A null property gives an empty string, not a value from any property.
            return string.Empty;
        }

        /// <summary>
        /// Set the value to data model based on component enabled or disabled status.
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{int}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="int"/></returns>
        protected int GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(PropertyBase<int> dataModelProperty, bool optionIsEnabledInUI)
        {
            // The same enable and disable rules as the string overload, for int properties.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, set the initial or min value based on IsInitialValueSupported property
                    //otherwise set the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    if (!dataModelProperty.IsOffSupported)
                    {
                        return dataModelProperty.DefaultValue;
                    }

                    return dataModelProperty.Off;
                }
            }

            // Null property: 0 is returned.
            return 0;
        }

        /// <summary>
        /// The GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{long}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="long"/></returns>
        protected long GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(PropertyBase<long> dataModelProperty, bool optionIsEnabledInUI)
        {
            // The same enable and disable rules as the string overload, for long properties.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, set the initial or min value based on IsInitialValueSupported property
                    //otherwise set the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    if (!dataModelProperty.IsOffSupported)
                    {
                        return dataModelProperty.DefaultValue;
                    }

                    return dataModelProperty.Off;
                }
            }

            // Null property: 0 is returned.
            return 0;
        }

        /// <summary>
        /// The GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{ulong}"/></param>
        /// <param name="optionIsEnabledInUI">The optionIsEnabledInUI<see cref="bool"/></param>
        /// <returns>The <see cref="ulong"/></returns>
        protected ulong GetValueToBeUpdatedInDataModelBasedOnIsEnabledOrNot(PropertyBase<ulong> dataModelProperty, bool optionIsEnabledInUI)
        {
            // The same enable and disable rules as the string overload, for ulong properties.
            if (dataModelProperty != null)
            {
                if (optionIsEnabledInUI)
                {
                    // if default value is off, set the initial or min value based on IsInitialValueSupported property
                    //otherwise set the default value
                    if (dataModelProperty.DefaultValue == dataModelProperty.Off)
                    {
                        if (!dataModelProperty.IsInitialValueSupported)
                        {
                            return dataModelProperty.MinValue;
                        }

                        return dataModelProperty.Initial;
                    }
                    else
                    {
                        return dataModelProperty.DefaultValue;
                    }
                }
                else
                {
                    if (!dataModelProperty.IsOffSupported)
                    {
                        return dataModelProperty.DefaultValue;
                    }

                    return dataModelProperty.Off;
                }
            }

            // Null property: 0 is returned.
            return 0;
        }

        #endregion Set Values

        #region UI Updates Check

        /// <summary>
        /// The GetUICheckBoxOptionValueBasedonDataModelProperty
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{long}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected bool GetUICheckBoxOptionValueBasedonDataModelProperty(PropertyBase<long> dataModelProperty)
        {
            // The checkbox is cleared only when the value is Off and Off is supported. A property
            // that cannot be Off always reads as checked, even if its value equals Off.
            if (dataModelProperty != null)
            {
                // if property value is equals to off and IsOffSupported, then check box option will be false
                // else option will be true
                if (dataModelProperty.Value == dataModelProperty.Off && dataModelProperty.IsOffSupported)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // A null property reads as unchecked.
            return false;
        }

        /// <summary>
        /// The GetUICheckBoxOptionValueBasedonDataModelProperty
        /// </summary>
        /// <param name="dataModelProperty">The dataModelProperty<see cref="PropertyBase{int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected bool GetUICheckBoxOptionValueBasedonDataModelProperty(PropertyBase<int> dataModelProperty)
        {
            // Same rule as the long overload, for int properties.
            if (dataModelProperty != null)
            {
                // if property value is equals to off and IsOffSupported, then check box option will be false
                // else option will be true
                if (dataModelProperty.Value == dataModelProperty.Off && dataModelProperty.IsOffSupported)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            // A null property reads as unchecked.
            return false;
        }

        /// <summary>
        /// The GetUICheckBoxOptionBasedOnMultipleDataModelProperties
        /// </summary>
        /// <param name="primaryDataModelProperty">The primaryDataModelProperty<see cref="PropertyBase{int}"/></param>
        /// <param name="secondaryDataModelProperty">The secondaryDataModelProperty<see cref="PropertyBase{int}"/></param>
        /// <returns>The <see cref="bool"/></returns>
        protected bool GetUICheckBoxOptionBasedOnMultipleDataModelProperties(PropertyBase<int> primaryDataModelProperty, PropertyBase<int> secondaryDataModelProperty)
        {
            // If either property is null, the checkbox reads as unchecked.
            if (primaryDataModelProperty != null && secondaryDataModelProperty != null)
            {
                // if primary data model property, secondary data model property value is equals to off and both primary, secondary data model property IsOffSupported,
                // then check box option will be false
                // else option will be true
                if ((primaryDataModelProperty.Value == primaryDataModelProperty.Off && primaryDataModelProperty.IsOffSupported) &&
                   (secondaryDataModelProperty.Value == secondaryDataModelProperty.Off && secondaryDataModelProperty.IsOffSupported))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

            return false;
        }
        #endregion UI Updates Check

        /// <summary>
        /// The RaiseUpdateVendorSpecificContent
        /// </summary>
        protected void RaiseUpdateVendorSpecificContent()
        {
            // The null check avoids a NullReferenceException when no handler is attached.
            if (UpdateluminiaireInfoDataModelProperties != null)
            {
                UpdateluminiaireInfoDataModelProperties();
            }
        }

        /// <summary>
        /// Publish the refresh main view event.
        /// </summary>
        protected void RaiseRefreshMainView()
        {
            // The null check avoids a NullReferenceException when no handler is attached.
            if (RefreshUIMainView != null)
            {
                RefreshUIMainView();
            }
        }
    }
}
