using Syrovio.Tools.Logging;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// Used to map DataModel.MPCProperty as respective DataModel.PropertyBase
    /// </summary>
    public static class MPCPropertyMapper
    {
        /// <summary>
        /// To get specified DALI Property from Property List
        /// </summary>
        /// <param name="daliProperties">list of MPCProperty</param>
        /// <param name="propertyName">PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that MPCProperty Else return NULL</returns>
        public static MPCProperty GetDALIProperty(List<MPCProperty> daliProperties, string propertyName)
        {
            // Any scans the list and FirstOrDefault scans it again. With duplicate PgmNames, the
            // first match in list order is returned.
            if (daliProperties != null && daliProperties.Any(prop => prop.PgmName == propertyName))
            {
                return daliProperties.FirstOrDefault(prop => prop.PgmName == propertyName);
            }
            return null;
        }

        /// <summary>
        /// To get specified Property from subdevice Property List
        /// </summary>
        /// <param name="subDevice">subdevice</param>
        /// <param name="propertyName">PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that MPCProperty Else return NULL</returns>
        public static MPCProperty GetProperty(SubDevice subDevice, string propertyName)
        {
            try
            {
                // Returns the first property whose PgmName matches. A null subdevice or null list
                // is logged as a warning and gives null rather than throwing.
                if (subDevice != null && subDevice.PropertyList != null && subDevice.PropertyList.Any(prop => prop.PgmName == propertyName))
                {
                    return subDevice.PropertyList.FirstOrDefault(prop => prop.PgmName == propertyName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property exists.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// To resolve MPCProperty Of DALIProperties
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="daliProperties">list of MPCProperty</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that Property</returns>
        public static PropertyBase<T> GetScaleResolvedDALIProperty<T>(List<MPCProperty> daliProperties, string propertyName)
        {
            try
            {
                if (daliProperties != null && daliProperties.Any(prop => prop.PgmName == propertyName))
                {
                    MPCProperty tmpDALIProperty = daliProperties.FirstOrDefault(prop => prop.PgmName == propertyName);
                    if (tmpDALIProperty != null)
                    {
                        // The adjustment mutates tmpDALIProperty in place. The subdevice name
                        // passed to ResolveScale is the property's own PgmName, because a DALI
                        // property has no subdevice.
                        IDaliSettings setDaliProperty = new MPCDaliSettings();
                        SetOffValueForDALISettingsProperty(tmpDALIProperty, setDaliProperty);
                        return MPCFormatResolver.ResolveScale<T>(tmpDALIProperty.Format.Scale, tmpDALIProperty.PgmName, tmpDALIProperty.PgmName);
                    }
                    return null;
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No DALI property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// To resolve MPCProperty 
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="subDevice">subdevice</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that Property</returns>
        public static PropertyBase<T> GetScaleResolvedProperty<T>(SubDevice subDevice, string propertyName)
        {
            try
            {
                MPCProperty mpcProp = GetProperty(subDevice, propertyName);
                // A property without a Scale format is treated like a missing property: it is
                // logged and null is returned.
                if (mpcProp != null && mpcProp.Format.Scale != null)
                {
                    // The MPCBaseDeviceTypeDT6 instance only supplies the DALI setting names to
                    // compare against. Both off-value adjustments mutate mpcProp.Format.Scale
                    // before ResolveScale reads it back by subdevice and property name.
                    IDaliSettings multiplierSettings = new MPCBaseDeviceTypeDT6();
                    SetOffValueForDALISettingsProperty(mpcProp, multiplierSettings);
                    SetOffValueofSubDeviceMPCProperty(mpcProp);
                    return MPCFormatResolver.ResolveScale<T>(mpcProp.Format.Scale, subDevice.PgmName, mpcProp.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }


        /// <summary>
        /// To resolve MPCProperty With Multiplier
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="subDevice">subdevice</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that Property</returns>
        public static PropertyBase<T> GetScaleResolvedPropertyWithMultiplier<T>(SubDevice subDevice, string propertyName)
        {
            try
            {
                MPCProperty mpcProp = GetProperty(subDevice, propertyName);
                if (mpcProp != null && mpcProp.Format.Scale != null)
                {
                    // Unlike GetScaleResolvedProperty, only the DALI power-on and failure levels
                    // are adjusted here. The touchDIM level adjustments are not applied before
                    // resolving with the multiplier.
                    IDaliSettings multiplierSettings = new MPCBaseDeviceTypeDT6();
                    SetOffValueForDALISettingsProperty(mpcProp, multiplierSettings);
                    return MPCFormatResolver.ResolveScaleWithMultiplier<T>(mpcProp.Format.Scale, subDevice.PgmName, mpcProp.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// To resolve MPCProperty
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="subDevice">subdevice</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <returns>If property with same propertyName exist then return that Property</returns>
        public static PropertyBase<T> GetHexBytesResolvedProperty<T>(SubDevice subDevice, string propertyName)
        {
            try
            {
                MPCProperty mpcProp = GetProperty(subDevice, propertyName);
                // Only properties carrying a HexBytes format resolve. Otherwise null is returned.
                if (mpcProp != null && mpcProp.Format.HexBytes != null)
                {
                    return MPCFormatResolver.ResolveString<T>(mpcProp.Format.HexBytes, subDevice.PgmName, mpcProp.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// To resolve MPCProperty With Multiplier
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="propertyName">property to resolve</param>
        /// <param name="subDevicePgmName">PgmName of subdevice</param>
        /// <returns>If property exists then return that Property</returns>
        public static PropertyBase<T> GetScaleResolvedPropertyWithMultiplier<T>(MPCProperty propertyName, string subDevicePgmName)
        {
            try
            {
                // Format is not checked here. A null Format or Scale throws, is logged by the
                // catch and gives null.
                if (propertyName != null)
                {
                    return MPCFormatResolver.ResolveScaleWithMultiplier<T>(propertyName.Format.Scale, subDevicePgmName, propertyName.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// To resolve MPCProperty
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="propertyName">property to resolve</param>
        /// <param name="subDevicePgmName">PgmName of subdevice</param>
        /// <returns>If property exists then return that Property</returns>
        public static PropertyBase<T> GetHexBytesResolvedProperty<T>(MPCProperty propertyName, string subDevicePgmName)
        {
            try
            {
                // A null Format throws and is caught. A null HexBytes is passed straight on to
                // ResolveString.
                if (propertyName != null)
                {
                    return MPCFormatResolver.ResolveString<T>(propertyName.Format.HexBytes, subDevicePgmName, propertyName.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// To resolve MPCProperty
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="mpcProp">property to resolve</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <param name="subdeviceName">PgmName of subdevice</param>
        /// <returns>If property exists then return that Property</returns>
        public static PropertyBase<T> GetScaleResolvedProperty<T>(MPCProperty mpcProp, string propertyName, string subdeviceName)
        {
            try
            {
                // The propertyName argument is unused. The property's own PgmName is what gets
                // resolved.
                if (mpcProp != null)
                {
                    return MPCFormatResolver.ResolveScale<T>(mpcProp.Format.Scale, subdeviceName, mpcProp.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// To resolve TWLED module property
        /// </summary>
        /// <typeparam name="T">ValueType of Property</typeparam>
        /// <param name="mpcProp">TWLED module property to resolve</param>
        /// <param name="propertyName">propertyName PgmName of property</param>
        /// <param name="subdeviceName">PgmName of subdevice</param>
        /// <returns>If property exists then return that Property</returns>
        public static PropertyBase<T> GetTWLEDModuleResolvedProperty<T>(MPCTWLEDModuleProperty mpcProp, string propertyName, string subdeviceName)
        {
            try
            {
                if (mpcProp != null)
                {
                    // The whole TWLED module property is handed over, not just a format section.
                    // The propertyName argument is ignored.
                    return MPCFormatResolver.ResolveTWLEDModule<T>(mpcProp, subdeviceName, mpcProp.PgmName);
                }
                LogBook.Add(LogCategory.None, LogType.Warning, "No property gets resolved.");
                return null;
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }
        ///<summary>
        ///To retrieve a MPC property by considering both the daliProperty and subdevice property
        ///</summary>
        public static MPCProperty GetTWMPCProperty(DaliProperties daliProperties, string propertyName, SubDevice subdevice)
        {
            MPCProperty mpcDaliProperty = null;
            if (daliProperties != null && daliProperties.PropertyList != null)
            {
                mpcDaliProperty = GetDALIProperty(daliProperties.PropertyList, propertyName);
            }
            // The DALI property wins over a subdevice property with the same PgmName. An empty or
            // null DALI list falls through to the subdevice lookup.
            if (mpcDaliProperty != null)
            {
                return mpcDaliProperty;
            }
            return GetProperty(subdevice, propertyName);
        }

        /// <summary>
        /// To fetch a MPC property with scale resolved by considering both the daliProperty and subdevice property
        /// </summary>
        public static PropertyBase<T> GetScaleResolvedTWProperty<T>(DaliProperties daliProperties, string propertyName, SubDevice subDevice)
        {
            try
            {
                PropertyBase<T> mpcDaliprop = null;
                // A null or empty PropertyList skips the DALI lookup and falls through to the
                // subdevice lookup.
                if (daliProperties != null && daliProperties.PropertyList != null && daliProperties.PropertyList.Any())
                {
                    mpcDaliprop = GetScaleResolvedDALIProperty<T>(daliProperties.PropertyList, propertyName);
                }
                // The DALI list takes precedence. The subdevice property is used only when the
                // DALI lookup yields nothing or fails.
                if (mpcDaliprop != null)
                {
                    return mpcDaliprop;
                }
                return GetScaleResolvedProperty<T>(subDevice, propertyName);
            }
            catch (Exception ex)
            {
                LogBook.Add(LogCategory.None, LogType.Warning, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// Set Off Value For DALISettings Property
        /// </summary>
        private static void SetOffValueForDALISettingsProperty(MPCProperty tmpDALIProperty, IDaliSettings daliSettingsMPCProperties)
        {
            // Only the power-on and system-failure level properties get an off value. The settings
            // object is used only to supply those two names.
            if (tmpDALIProperty.PgmName == daliSettingsMPCProperties.DaliPowerOnLevel || tmpDALIProperty.PgmName == daliSettingsMPCProperties.DaliSystemFailureLevel)
            {
                SetOffValueBasedOnMaxValue(tmpDALIProperty);
            }
        }

        /// <summary>
        /// To Set Off Value based on Max Value
        /// </summary>
        private static void SetOffValueBasedOnMaxValue(MPCProperty tmpProperty)
        {
            // Mutates the shared property in place, so every later read of this Format sees the
            // changed Off and Max. Calling it twice on the same property lowers Max again each
            // time Off still equals the new Max.
            if (tmpProperty != null && tmpProperty.Format != null && tmpProperty.Format.Scale != null)
            {
                // An empty Off on a 0..255 scale is treated as meaning Off = 255, so the top raw
                // value is reserved for "off". Other Max values are left without an Off.
                if (string.IsNullOrWhiteSpace(tmpProperty.Format.Scale.Off) && tmpProperty.Format.Scale.Max == "255")
                {
                    tmpProperty.Format.Scale.Off = tmpProperty.Format.Scale.Max;
                }

                // When Off sits on Max, Max drops by one so the editable range never includes the
                // off code. Example: Max "255", Off "255" becomes Max "254", Off "255". If Max is
                // not an integer string, nothing changes.
                if (tmpProperty.Format.Scale.Off == tmpProperty.Format.Scale.Max)
                {
                    int maxValue = 0;
                    if (int.TryParse(tmpProperty.Format.Scale.Max, out maxValue))
                    {
                        tmpProperty.Format.Scale.Max = (maxValue - 1).ToString();
                    }
                }
            }
        }
        /// <summary>
        /// To Set Initial Value based on Max Value
        /// </summary>
        private static void SetInitialValueBasedOnMaxValue(MPCProperty tmpProperty)
        {
            // Mutates the shared Scale in place. It runs after SetOffValueBasedOnMaxValue, so it
            // sees the already lowered Max: a Max of "255" with Off empty yields Initial "254",
            // not "255".
            if (tmpProperty != null && tmpProperty.Format != null && tmpProperty.Format.Scale != null)
            {
                // An existing Initial is never overwritten; only an empty or whitespace Initial is
                // filled. A non-numeric Max leaves Initial empty.
                if (string.IsNullOrWhiteSpace(tmpProperty.Format.Scale.Initial))
                {
                    int maxValue = 0;
                    if (int.TryParse(tmpProperty.Format.Scale.Max, out maxValue))
                    {
                        tmpProperty.Format.Scale.Initial = maxValue.ToString();
                    }
                }
            }
        }
        /// <summary>
        /// Set Off Value of SubDevice MPCProperty
        /// </summary>
        private static void SetOffValueofSubDeviceMPCProperty(MPCProperty tmpProperty)
        {
            // Only the property names are compared, so the three instances just supply the PgmName
            // strings for channels 0, 1 and 5. The channel 2 and colour names are taken only from
            // the "TDiCorridor-5" instance.
            ITouchDIM touchDIMMPCDefinition = new MPCTouchDIM("TDiCorridor-0");
            ITouchDIM touchDIMMPCDefinition1 = new MPCTouchDIM("TDiCorridor-1");
            ITouchDIM touchDIMMPCDefinition5 = new MPCTouchDIM("TDiCorridor-5");

            if (tmpProperty.PgmName == touchDIMMPCDefinition.TdPowerOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition1.TdPowerOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition5.TdPowerOnLevel
                || tmpProperty.PgmName == touchDIMMPCDefinition.TDSwitchOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition1.TDSwitchOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition5.TDSwitchOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition5.TDCH2PowerOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition5.TDCH2SwitchOnLevel || tmpProperty.PgmName == touchDIMMPCDefinition5.TDPowerONColour || tmpProperty.PgmName == touchDIMMPCDefinition5.TDSwitchOnColour)
            {
                // The order matters: Off and Max are settled first, so Initial defaults to the
                // reduced Max.
                SetOffValueBasedOnMaxValue(tmpProperty);
                SetInitialValueBasedOnMaxValue(tmpProperty);
            }
        }
    }
}
