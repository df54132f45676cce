/*
 * Holds one LED module of the tunable white advanced feature: its identity, the file it is saved
 * in, an edit flag, and a long set of operating parameters, each wrapped in its own PropertyBase.
 * The ID, module type and custom flag are passed to the constructor and have private setters,
 * while the name, file name, edit flag and every parameter property have public setters. The kind
 * of ID is not stored; it is worked out again on each read from the ID and the custom flag.
 * Nothing in this class sets IsDataModified, so whoever edits the parameters must set and clear
 * it.
 */
namespace Syrovio.Tuner4TRONIC.DataModel
{
    using System;

    /// <summary>
    /// An LED module of the tunable white advanced feature with its operating parameters.
    /// </summary>
    [Serializable]
    public class TWLEDModuleBaseType
    {
        /// <summary>
        /// Initializes a new instance of the TWLEDModuleBaseType class.
        /// </summary>
        /// <param name="ledModuleName">Name of the LED module.</param>
        /// <param name="ledModuleID">ID of the LED module.</param>
        /// <param name="ledModuleType">Type of the LED module.</param>
        /// <param name="isCustomType">Whether the module was defined by the user.</param>
        public TWLEDModuleBaseType(string ledModuleName, int ledModuleID, TWLEDModuleType ledModuleType, bool isCustomType)
        {
            // The name is the only identity value that stays editable after construction, through
            // its public setter.
            this.LEDModuleName = ledModuleName;
            // The ID has a private setter and no other code in this class assigns it, so it is
            // fixed once the module is created.
            this.LEDModuleID = ledModuleID;
            // The module type is fixed in the same way as the ID. Code that needs a different type
            // must create a new module.
            this.LEDModuleType = ledModuleType;
            // This flag is fixed here as well. It matters beyond display because LEDModuleIDType
            // passes it to the helper together with the ID.
            this.IsCustomType = isCustomType;
        }

        /// <summary>
        /// Gets or sets the name of the LED module.
        /// </summary>
        public string LEDModuleName { get; set; }

        /// <summary>
        /// Gets the ID of the LED module.
        /// </summary>
        public int LEDModuleID { get; private set; }

        /// <summary>
        /// Gets the type of the LED module.
        /// </summary>
        public TWLEDModuleType LEDModuleType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the module was defined by the user.
        /// </summary>
        public bool IsCustomType { get; private set; }

        /// <summary>
        /// Gets the kind of ID the module has.
        /// </summary>
        public TWLEDModuleID LEDModuleIDType
        {
            // The ID kind is computed through the shared DataModelHelper instance on every read
            // and never cached. Both inputs are fixed after construction, so the inputs never
            // change, but the result still depends on what the helper returns at the time of the
            // read.
            get { return DataModelHelper.Instance.GetTWLEDModuleIDType(this.LEDModuleID, this.IsCustomType); }
        }

        /// <summary>
        /// Gets or sets the file the module is saved in.
        /// </summary>
        public string LEDModuleFileName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the parameters were edited.
        /// </summary>
        public bool IsDataModified { get; set; }

        #region Operating parameters (integer values)
        /// <summary>
        /// Each property initializer runs before the constructor body, so every parameter already
        /// holds its own fresh PropertyBase&lt;int&gt; when the constructor starts. Two modules
        /// therefore never share a parameter object unless a caller assigns the same instance to
        /// both through a public setter. The CH1 and CH2 suffixes give one property per channel.
        /// </summary>
        public PropertyBase<int> ForwardVoltageMaxCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ForwardVoltageMaxCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ForwardVoltageMedCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ForwardVoltageMedCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ForwardVoltageMinCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ForwardVoltageMinCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> LEDInOneStringperLEDChannelCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> LEDInOneStringperLEDChannelCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> LuminousFluxCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> LuminousFluxCH2 { get; set; } = new PropertyBase<int>();
        /// <summary>
        /// Unlike its neighbours, this temperature has one property for the whole module and no CH1
        /// or CH2 variant.
        /// </summary>
        public PropertyBase<int> ModuleTempMinFlux { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ModuleTempNominalFluxCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ModuleTempNominalFluxCH2 { get; set; } = new PropertyBase<int>();
        /// <summary>
        /// Together with the LEDs-in-one-string pair above, these give a per-channel string layout:
        /// the count of parallel strings and the count of LEDs in each string.
        /// </summary>
        public PropertyBase<int> ParallelLEDstringsperLEDChannelCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> ParallelLEDstringsperLEDChannelCH2 { get; set; } = new PropertyBase<int>();
        /// <summary>
        /// The coolest and warmest values are also module-wide, with one property each rather than
        /// a channel pair.
        /// </summary>
        public PropertyBase<int> PhysicalCoolest { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> PhysicalWarmest { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentLEDCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentLEDCH2 { get; set; } = new PropertyBase<int>();
        /// <summary>
        /// The rated currents come in Max, Med and Min triples for each channel, matching the
        /// forward voltage and temperature triples in this region.
        /// </summary>
        public PropertyBase<int> RatedCurrentOfLedMaxCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentOfLedMaxCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentOfLedMedCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentOfLedMedCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentOfLedMinCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> RatedCurrentOfLedMinCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMaxCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMaxCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMedCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMedCH2 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMinCH1 { get; set; } = new PropertyBase<int>();
        public PropertyBase<int> TemperatureMinCH2 { get; set; } = new PropertyBase<int>();
        /// <summary>
        /// This thermal resistance is the last module-wide integer value, and like the others it
        /// has no channel suffix.
        /// </summary>
        public PropertyBase<int> ThermalResistanceJunction { get; set; } = new PropertyBase<int>();
        #endregion

        #region Operating parameters (decimal values)
        /// <summary>
        /// The decimal parameters follow the same pattern as the integer ones, with one fresh
        /// PropertyBase&lt;double&gt; per property. The colour coordinates come as X and Y pairs,
        /// each with Max, Med and Min variants per channel.
        /// </summary>
        public PropertyBase<double> ColourCoordinateCurrentXMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentXMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentXMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentXMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentXMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentXMinCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateCurrentYMinCH2 { get; set; } = new PropertyBase<double>();
        /// <summary>
        /// This group mirrors the Current coordinate group above, with the same X and Y, Max, Med
        /// and Min, and channel layout, but under Temperature names.
        /// </summary>
        public PropertyBase<double> ColourCoordinateTemperatureXMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureXMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureXMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureXMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureXMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureXMinCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateTemperatureYMinCH2 { get; set; } = new PropertyBase<double>();
        /// <summary>
        /// These X and Y coordinates have only a per-channel value and no Max, Med or Min variants.
        /// </summary>
        public PropertyBase<double> ColourCoordinateXCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateXCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateYCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> ColourCoordinateYCH2 { get; set; } = new PropertyBase<double>();
        /// <summary>
        /// The luminous flux values repeat the Current and Temperature split of the colour
        /// coordinates, each with Max, Med and Min per channel, and are decimal. The plain
        /// LuminousFluxCH1 and CH2 values above are integers.
        /// </summary>
        public PropertyBase<double> LuminousFluxCurrentMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxCurrentMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxCurrentMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxCurrentMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxCurrentMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxCurrentMinCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMaxCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMaxCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMedCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMedCH2 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMinCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> LuminousFluxTemperatureMinCH2 { get; set; } = new PropertyBase<double>();
        /// <summary>
        /// The rated voltage per channel is decimal, while the forward voltage triples in the
        /// integer region hold int values.
        /// </summary>
        public PropertyBase<double> RatedvoltageofLEDCH1 { get; set; } = new PropertyBase<double>();
        public PropertyBase<double> RatedvoltageofLEDCH2 { get; set; } = new PropertyBase<double>();
        #endregion
    }
}
