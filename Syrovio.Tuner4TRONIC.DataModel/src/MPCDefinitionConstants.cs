/*
 * Holds the text keys that name device sub-devices and their properties, grouped one nested class
 * per sub-device variant. Most keys have the form "SubDevice:Property"; some are bare property
 * names and a few are plain values such as "2" or "0". Variants of one feature implement a shared
 * interface, such as IOTConfig, IThermalProtectionInterface, IDaliSettings or IFourDIMInterface,
 * so a caller can pick a variant object and read its keys without knowing the prefix. A member
 * returns string.Empty where that variant has no key, and code reading through an interface has to
 * allow for that. Nearly all keys are compile-time constants: MPCTouchDIM builds its keys from a
 * prefix chosen at construction, and MPCNFC3MemoryBank returns a new collection on each read,
 * built from MPCConstantLumenMemoryBank.
 */
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel.MPC;

namespace Syrovio.Tuner4TRONIC.DataModel
{
    /// <summary>
    /// The outer class is static and has no state of its own. It only groups the nested key
    /// classes, so a key is reached as MPCDefinitionConstants.&lt;Class&gt;.&lt;Member&gt;, either
    /// through a const or through an instance of a nested class.
    /// </summary>
    public static class MPCDefinitionConstants
    {
        /// <summary>
        /// Astro-dim keys under the "Astro-0" sub-device. ThreeDIMMemeoryBank implements the same
        /// I3DIMInterface under "LANVIDOR", so the two classes answer the same members with
        /// different prefixes and, in places, different suffixes.
        /// </summary>
        public class AstroDIM0 : I3DIMInterface
        {
            /// <summary>
            /// The getters below write "Astro-0" out again instead of reading this const. Changing
            /// the const alone would change SubDeviceName but leave every property key under the
            /// old prefix.
            /// </summary>
            public const string SubDevice3DimMemoryBank = "Astro-0";

            public string OpMode
            {
                get
                {
                    // Joins to "Astro-0:ControlStatus-OpMode". ThreeDIMMemeoryBank uses the
                    // shorter "LANVIDOR:OpMode" for the same interface member.
                    return "Astro-0" + ":ControlStatus-OpMode";
                }
            }

            /// <summary>
            /// Neither I3DIMInterface class here has a key for this member; both return
            /// string.Empty.
            /// </summary>
            public string AstroDim3Mode
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Both operands are string literals, so the compiler folds this into the single
            /// constant "Astro-0:DimFadeTime". Each read returns that same interned string and
            /// allocates nothing; the same holds for the other getters in this class.
            /// </summary>
            public string AstroDimingFadeTime
            {
                get
                {
                    return "Astro-0" + ":DimFadeTime";
                }
            }

            /// <summary>
            /// Latitude and longitude keys use the same suffixes as ThreeDIMMemeoryBank and the
            /// 4DIM astro classes; only the sub-device prefix changes between variants.
            /// </summary>
            public string AstroDimLatitude
            {
                get
                {
                    return "Astro-0" + ":Latitude";
                }
            }

            /// <summary>
            /// Length, level and shift keys come in _1/_2 pairs, with an underscore before the
            /// digit. The 4DIM astro classes write DimLevel1 with no underscore, so a key built by
            /// appending an index has to follow the style of the class it targets.
            /// </summary>
            public string AstroDimLength1
            {
                get
                {
                    return "Astro-0" + ":DimLength_1";
                }
            }

            public string AstroDimLength2
            {
                get
                {
                    return "Astro-0" + ":DimLength_2";
                }
            }

            public string AstroDimLevel1
            {
                get
                {
                    return "Astro-0" + ":DimLevel_1";
                }
            }

            public string AstroDimLevel2
            {
                get
                {
                    return "Astro-0" + ":DimLevel_2";
                }
            }

            public string AstroDimLongitude
            {
                get
                {
                    return "Astro-0" + ":Longitude";
                }
            }

            public string AstroDimShift1
            {
                get
                {
                    return "Astro-0" + ":DimShift_1";
                }
            }

            public string AstroDimShift2
            {
                get
                {
                    return "Astro-0" + ":DimShift_2";
                }
            }

            /// <summary>
            /// The device property is named "TimeShiftToGMT" even though the member is called
            /// UTCTimeShift. The 4DIM astro classes use ":UTCTimeShift" as the device name for
            /// their time shift instead.
            /// </summary>
            public string AstroDimUTCTimeShift
            {
                get
                {
                    return "Astro-0" + ":TimeShiftToGMT";
                }
            }

            public string SDInverseBit
            {
                get
                {
                    // Empty here, while ThreeDIMMemeoryBank returns "LANVIDOR:SDInverseBit". Code that
                    // works through I3DIMInterface has to handle both cases.
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns the const SubDevice3DimMemoryBank, so callers holding only I3DIMInterface
            /// can still get the bare sub-device prefix.
            /// </summary>
            public string SubDeviceName
            {
                get
                {
                    return SubDevice3DimMemoryBank;
                }
            }
        }

        /// <summary>
        /// Constant-lumen keys for the "ConstLum-0" sub-device: eight adjustment levels paired with
        /// eight times, an enable key and a lamp operating counter. MPCConstantLumenMemoryBank2DIM
        /// implements the same interface under "ConstLumA-0".
        /// </summary>
        public class MPCConstantLumenMemoryBank : IConstLumenInterface
        {
            /// <summary>
            /// Every getter in this class prefixes its key with this const, except
            /// PropLampOperatingValue.
            /// </summary>
            public const string DeviceConstantLumen = "ConstLum-0";

            /// <summary>
            /// Same text as MPCInfoPageMemoryBank.DeviceLampOperatingTime. The two consts are
            /// declared separately, so changing one does not change the other.
            /// </summary>
            public const string DeviceLampOperatingTime = "Info-0";

            /// <summary>
            /// Levels are numbered 1 to 8, matching Time1 to Time8 below.
            /// MPCNFC3MemoryBank.convertedLevelValues uses these eight keys as its dictionary keys.
            /// </summary>
            public string PropClmAdjustmentLevel1
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel1";
                }
            }

            public string PropClmAdjustmentLevel2
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel2";
                }
            }

            public string PropClmAdjustmentLevel3
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel3";
                }
            }

            public string PropClmAdjustmentLevel4
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel4";
                }
            }

            public string PropClmAdjustmentLevel5
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel5";
                }
            }

            public string PropClmAdjustmentLevel6
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel6";
                }
            }

            public string PropClmAdjustmentLevel7
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel7";
                }
            }

            public string PropClmAdjustmentLevel8
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel8";
                }
            }

            /// <summary>
            /// The constant-lumen enable key is the "Command-ClmEnable" bit in this variant.
            /// MPCConstantLumenMemoryBank2DIM returns plain ":Enable" for the same member.
            /// </summary>
            public string PropClmCmdBit7
            {
                get
                {
                    return DeviceConstantLumen + ":Command-ClmEnable";
                }
            }

            /// <summary>
            /// Time1 to Time8 become the keys of MPCNFC3MemoryBank.convertedOperatingTimeValues.
            /// Renaming a suffix here renames the matching dictionary key too, because that
            /// dictionary reads these getters at run time.
            /// </summary>
            public string PropClmTime1
            {
                get
                {
                    return DeviceConstantLumen + ":Time1";
                }
            }

            public string PropClmTime2
            {
                get
                {
                    return DeviceConstantLumen + ":Time2";
                }
            }

            public string PropClmTime3
            {
                get
                {
                    return DeviceConstantLumen + ":Time3";
                }
            }

            public string PropClmTime4
            {
                get
                {
                    return DeviceConstantLumen + ":Time4";
                }
            }

            public string PropClmTime5
            {
                get
                {
                    return DeviceConstantLumen + ":Time5";
                }
            }

            public string PropClmTime6
            {
                get
                {
                    return DeviceConstantLumen + ":Time6";
                }
            }

            public string PropClmTime7
            {
                get
                {
                    return DeviceConstantLumen + ":Time7";
                }
            }

            public string PropClmTime8
            {
                get
                {
                    return DeviceConstantLumen + ":Time8";
                }
            }

            /// <summary>
            /// A bare name with no sub-device prefix, unlike the other keys here.
            /// MPCInfoPageMemoryBank.PropLampOperatingValue holds the prefixed form
            /// "Info-0:LampOperationCounter", and the 2DIM variant returns string.Empty.
            /// </summary>
            public string PropLampOperatingValue
            {
                get
                {
                    return "LampOperationCounter";
                }
            }
        }

        /// <summary>
        /// NFC3 keys plus three static properties that build a new collection on every read. A
        /// caller can fill or change its copy without affecting later callers; the dictionary keys
        /// come from a shared MPCConstantLumenMemoryBank instance.
        /// </summary>
        public class MPCNFC3MemoryBank
        {
            /// <summary>
            /// Bare sub-device name. Every NFC3 const below except NFC3NominalPwmCycle repeats it
            /// as the "NFC3:" prefix, written out rather than built from this const.
            /// </summary>
            public const string SubDeviceNFC3 = "NFC3";
            public const string NFC3CLOAdjust = "NFC3:CLO-Adjust";
            /// <summary>
            /// The one key in this group without the "NFC3:" prefix, so it names a property outside
            /// the NFC3 sub-device's prefix scheme.
            /// </summary>
            public const string NFC3NominalPwmCycle = "NominalPwmCycle";
            public const string NFC3PWMCycle = "NFC3:PWM-Cycle";
            /// <summary>
            /// CLO1 to CLO8 also make up cloMPPropertiesFromNFCSubDevice, in the same numeric
            /// order.
            /// </summary>
            public const string NFC3CLO1 = "NFC3:CLO1";
            public const string NFC3CLO2 = "NFC3:CLO2";
            public const string NFC3CLO3 = "NFC3:CLO3";
            public const string NFC3CLO4 = "NFC3:CLO4";
            public const string NFC3CLO5 = "NFC3:CLO5";
            public const string NFC3CLO6 = "NFC3:CLO6";
            public const string NFC3CLO7 = "NFC3:CLO7";
            public const string NFC3CLO8 = "NFC3:CLO8";
            public const string NFC3Current = "NFC3:Current";
            public const string NFC3OpsTime = "NFC3:OpsTime";

            /// <summary>
            /// Created once, when MPCNFC3MemoryBank is first used, and shared by every read of the
            /// two dictionary properties. MPCConstantLumenMemoryBank has no fields, so reading
            /// through it only yields its constant "ConstLum-0:" keys.
            /// </summary>
            private static IConstLumenInterface mpcConstantLumenMemoryBank = new MPCDefinitionConstants.MPCConstantLumenMemoryBank();

            /// <summary>
            /// Builds a new eight-entry dictionary on every read, with keys "ConstLum-0:Time1" to
            /// "ConstLum-0:Time8" all mapped to 0. The eight keys are distinct, so the collection
            /// initializer does not throw; if two getters returned the same key, Add would throw
            /// ArgumentException when this property is read. For example,
            /// result["ConstLum-0:Time3"] stays 0 until the caller stores a value.
            /// </summary>
            public static Dictionary<string, ulong> convertedOperatingTimeValues
            {
                get
                {
                    return new Dictionary<string, ulong>()
                    {
                        { mpcConstantLumenMemoryBank.PropClmTime1, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime2, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime3, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime4, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime5, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime6, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime7, 0 },
                        { mpcConstantLumenMemoryBank.PropClmTime8, 0 }
                    };
                }
            }

            /// <summary>
            /// Same pattern with int values, keyed by AdjustmentLevel1 to 8. Two reads give two
            /// independent dictionaries, so a value written into one is not visible through the
            /// other or through a later read.
            /// </summary>
            public static Dictionary<string, int> convertedLevelValues
            {
                get
                {
                    return new Dictionary<string, int>()
                    {
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel1, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel2, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel3, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel4, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel5, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel6, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel7, 0 },
                        { mpcConstantLumenMemoryBank.PropClmAdjustmentLevel8, 0 }
                    };
                }
            }

            /// <summary>
            /// Returns a new list of the eight CLO keys in index order, so position i holds
            /// "NFC3:CLO" followed by i + 1: index 0 is "NFC3:CLO1" and index 7 is "NFC3:CLO8".
            /// Code pairing this list with the level or time dictionaries has to rely on the list
            /// order, because Dictionary enumeration order is not specified.
            /// </summary>
            public static List<string> cloMPPropertiesFromNFCSubDevice
            {
                get
                {
                    return new List<string>()
                    {
                        NFC3CLO1,
                        NFC3CLO2,
                        NFC3CLO3,
                        NFC3CLO4,
                        NFC3CLO5,
                        NFC3CLO6,
                        NFC3CLO7,
                        NFC3CLO8,
                    };
                }
            }
        }

        /// <summary>
        /// DALI setting keys as bare names with no sub-device prefix. MPCBaseDeviceTypeDT6
        /// implements IDaliSettings with the same suffixes prefixed by "DALI-DT6-0:".
        /// </summary>
        public class MPCDaliSettings : IDaliSettings
        {
            /// <summary>
            /// Same text as MPCTunableWhite.SubDeviceIdentificationString. The getters in this
            /// class return literals and do not read it.
            /// </summary>
            public const string SubDeviceIdentificationString = "DALIProperty";

            public string DaliFadeRate
            {
                get
                {
                    return "FadeRate";
                }
            }

            public string DaliFadeTime
            {
                get
                {
                    return "FadeTime";
                }
            }

            public string DaliFastFadeTime
            {
                get
                {
                    return "FastFadeTime";
                }
            }

            public string DaliMaxLevel
            {
                get
                {
                    return "MaxLevel";
                }
            }

            public string DaliMinLevel
            {
                get
                {
                    return "MinLevel";
                }
            }

            public string DaliPowerOnLevel
            {
                get
                {
                    return "PowerOnLevel";
                }
            }

            public string DaliSystemFailureLevel
            {
                get
                {
                    return "SystemFailureLevel";
                }
            }

            public string DimmingCurve
            {
                get
                {
                    return "DimmingCurve";
                }
            }

            public string PhysicalMinLevel
            {
                get
                {
                    return "PhysicalMinLevel";
                }
            }

            /// <summary>
            /// The extended fade time base and multiplier keys come as a pair; the DT6 variant has
            /// both as well, under its prefix.
            /// </summary>
            public string DaliExtendedFadeTimeBase
            {
                get
                {
                    return "ExtendedFadeTimeBase";
                }
            }

            public string DaliExtendedFadeTimeMultiplier
            {
                get
                {
                    return "ExtendedFadeTimeMultiplier";
                }
            }

            public string OperatingMode
            {
                get
                {
                    return "OperatingMode";
                }
            }

            /// <summary>
            /// The clear-short-address member maps to the device property "Address". The DT6
            /// variant returns "DALI-DT6-0:Address".
            /// </summary>
            public string DaliClearShortAddress
            {
                get
                {
                    return "Address";
                }
            }
        }

        /// <summary>
        /// DALI keys for the "DALI-DT6-0" sub-device, built as the const plus ":" plus the name
        /// MPCDaliSettings returns bare. The compiler folds each concatenation into one constant,
        /// so reads do not allocate.
        /// </summary>
        public class MPCBaseDeviceTypeDT6 : IDaliSettings
        {
            /// <summary>
            /// Prefix for all keys in this class; PhysicalMinLevel is the only getter that does not
            /// use it.
            /// </summary>
            public const string SubDevicePgmName = "DALI-DT6-0";

            public string DaliFadeRate
            {
                get
                {
                    return SubDevicePgmName + ":FadeRate";
                }
            }

            public string DaliFadeTime
            {
                get
                {
                    return SubDevicePgmName + ":FadeTime";
                }
            }

            public string DaliFastFadeTime
            {
                get
                {
                    return SubDevicePgmName + ":FastFadeTime";
                }
            }

            public string DaliMaxLevel
            {
                get
                {
                    return SubDevicePgmName + ":MaxLevel";
                }
            }

            public string DaliMinLevel
            {
                get
                {
                    return SubDevicePgmName + ":MinLevel";
                }
            }

            public string DaliPowerOnLevel
            {
                get
                {
                    return SubDevicePgmName + ":PowerOnLevel";
                }
            }

            public string DaliSystemFailureLevel
            {
                get
                {
                    return SubDevicePgmName + ":SystemFailureLevel";
                }
            }

            public string DimmingCurve
            {
                get
                {
                    return SubDevicePgmName + ":DimmingCurve";
                }
            }

            /// <summary>
            /// The only IDaliSettings member with no key in this variant. MPCDaliSettings returns
            /// the bare "PhysicalMinLevel" for it.
            /// </summary>
            public string PhysicalMinLevel
            {
                get
                {
                    return string.Empty;
                }
            }

            public string DaliExtendedFadeTimeBase
            {
                get
                {
                    return SubDevicePgmName + ":ExtendedFadeTimeBase";
                }
            }

            public string DaliExtendedFadeTimeMultiplier
            {
                get
                {
                    return SubDevicePgmName + ":ExtendedFadeTimeMultiplier";
                }
            }

            public string OperatingMode
            {
                get
                {
                    return SubDevicePgmName + ":OperatingMode";
                }
            }

            public string DaliClearShortAddress
            {
                get
                {
                    return SubDevicePgmName + ":Address";
                }
            }
        }

        /// <summary>
        /// Tunable-white colour-temperature keys as bare names. MPCDT8TW gives the same six members
        /// the same suffixes, prefixed with "DALI-DT8TW-0:".
        /// </summary>
        public class MPCTunableWhite : ITunableWhite
        {
            /// <summary>
            /// Same text as MPCDaliSettings.SubDeviceIdentificationString; both classes share this
            /// identifying value.
            /// </summary>
            public const string SubDeviceIdentificationString = "DALIProperty";

            /// <summary>
            /// Physical coolest and warmest use the short device names "CtPhysCoolest" and
            /// "CtPhysWarmest". MPCTunableWhiteAdvanced.PhysicalCoolest and PhysicalWarmest hold
            /// longer names for a similar idea, and the two are not interchangeable.
            /// </summary>
            public string ColourTemperaturePhysicalCoolest
            {
                get
                {
                    return "CtPhysCoolest";
                }
            }

            public string ColourTemperaturePhysicalWarmest
            {
                get
                {
                    return "CtPhysWarmest";
                }
            }

            public string ColourTemperatureWarmest
            {
                get
                {
                    return "CtWarmest";
                }
            }

            public string ColourTemperatureCoolest
            {
                get
                {
                    return "CtCoolest";
                }
            }

            /// <summary>
            /// The power-on and system-failure members map to device names "PowerOnColour" and
            /// "SysFailureColour", which differ in wording from the member names.
            /// </summary>
            public string PowerONColourTemperature
            {
                get
                {
                    return "PowerOnColour";
                }
            }

            public string SystemFailureColourTemperature
            {
                get
                {
                    return "SysFailureColour";
                }
            }
        }

        /// <summary>
        /// DT8 tunable-white variant of ITunableWhite. Each key is TWSubDeviceName plus ":" plus
        /// the bare name MPCTunableWhite returns, folded to a single constant by the compiler.
        /// </summary>
        public class MPCDT8TW : ITunableWhite
        {
            public const string TWSubDeviceName = "DALI-DT8TW-0";

            public string ColourTemperaturePhysicalCoolest
            {
                get
                {
                    return TWSubDeviceName + ":CtPhysCoolest";
                }
            }

            public string ColourTemperaturePhysicalWarmest
            {
                get
                {
                    return TWSubDeviceName + ":CtPhysWarmest";
                }
            }

            public string ColourTemperatureWarmest
            {
                get
                {
                    return TWSubDeviceName + ":CtWarmest";
                }
            }

            public string ColourTemperatureCoolest
            {
                get
                {
                    return TWSubDeviceName + ":CtCoolest";
                }
            }

            public string PowerONColourTemperature
            {
                get
                {
                    return TWSubDeviceName + ":PowerOnColour";
                }
            }

            public string SystemFailureColourTemperature
            {
                get
                {
                    return TWSubDeviceName + ":SysFailureColour";
                }
            }
        }

        /// <summary>
        /// End-of-life keys for "EOL-0". MPCEOL2DIM uses "EOLA-0" and a different enable suffix, so
        /// switching variant changes both the prefix and the enable key.
        /// </summary>
        public class MPCEOL : IEndOfLifeInterface
        {
            public const string SubDeviceEndOfLife = "EOL-0";

            public string EolTimeValue
            {
                get
                {
                    return SubDeviceEndOfLife + ":EOLTime";
                }
            }

            public string EolEnable
            {
                get
                {
                    // In this variant the enable key is the "Command-EOLEnable" bit; in MPCEOL2DIM
                    // it is plain ":Enable". The time key keeps the ":EOLTime" suffix in both.
                    return SubDeviceEndOfLife + ":Command-EOLEnable";
                }
            }
        }

        public class MPCEOL2DIM : IEndOfLifeInterface
        {
            public const string SubDeviceEndOfLife = "EOLA-0";

            public string EolTimeValue
            {
                get
                {
                    return SubDeviceEndOfLife + ":EOLTime";
                }
            }

            public string EolEnable
            {
                get
                {
                    return SubDeviceEndOfLife + ":Enable";
                }
            }
        }

        /// <summary>
        /// 2DIM constant-lumen variant under "ConstLumA-0". It has the same level and time suffixes
        /// as MPCConstantLumenMemoryBank but a plain ":Enable" key and no lamp counter.
        /// </summary>
        public class MPCConstantLumenMemoryBank2DIM : IConstLumenInterface
        {
            /// <summary>
            /// MPCNFC3MemoryBank builds its dictionaries from MPCConstantLumenMemoryBank, not from
            /// this class, so their keys never carry this prefix.
            /// </summary>
            public const string DeviceConstantLumen = "ConstLumA-0";

            public string PropClmAdjustmentLevel1
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel1";
                }
            }

            public string PropClmAdjustmentLevel2
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel2";
                }
            }

            public string PropClmAdjustmentLevel3
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel3";
                }
            }

            public string PropClmAdjustmentLevel4
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel4";
                }
            }

            public string PropClmAdjustmentLevel5
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel5";
                }
            }

            public string PropClmAdjustmentLevel6
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel6";
                }
            }

            public string PropClmAdjustmentLevel7
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel7";
                }
            }

            public string PropClmAdjustmentLevel8
            {
                get
                {
                    return DeviceConstantLumen + ":AdjustmentLevel8";
                }
            }

            public string PropClmCmdBit7
            {
                get
                {
                    return DeviceConstantLumen + ":Enable";
                }
            }

            public string PropClmTime1
            {
                get
                {
                    return DeviceConstantLumen + ":Time1";
                }
            }

            public string PropClmTime2
            {
                get
                {
                    return DeviceConstantLumen + ":Time2";
                }
            }

            public string PropClmTime3
            {
                get
                {
                    return DeviceConstantLumen + ":Time3";
                }
            }

            public string PropClmTime4
            {
                get
                {
                    return DeviceConstantLumen + ":Time4";
                }
            }

            public string PropClmTime5
            {
                get
                {
                    return DeviceConstantLumen + ":Time5";
                }
            }

            public string PropClmTime6
            {
                get
                {
                    return DeviceConstantLumen + ":Time6";
                }
            }

            public string PropClmTime7
            {
                get
                {
                    return DeviceConstantLumen + ":Time7";
                }
            }

            public string PropClmTime8
            {
                get
                {
                    return DeviceConstantLumen + ":Time8";
                }
            }

            /// <summary>
            /// This variant has no lamp operating counter key.
            /// </summary>
            public string PropLampOperatingValue
            {
                get
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Mains-dim keys. Each value is written out in full and none is built from
        /// SubDeviceMainsDIM, so changing that const does not change the others.
        /// </summary>
        public class MPCMainsDIM
        {
            /// <summary>
            /// Same text as FourDimAstro.PropMainsDIMEnabled. They are separate literals and have
            /// to be changed together to stay equal.
            /// </summary>
            public const string MainsDIMEnabled = "MD-0:Control-MDEnable";
            public const string MainsDIMStartLevel = "MD-0:StartLevel";
            public const string MainsDIMStartVoltage = "MD-0:StartVoltage";
            public const string MainsDIMStopLevel = "MD:StopLevel";
            public const string MainsDIMStopVoltage = "MD-0:StopVoltage";
            public const string SubDeviceMainsDIM = "MD-0";
        }

        /// <summary>
        /// Password keys for two password sub-devices, "Pwd1-1" and "Pwd2-1". Each password key is
        /// the device name plus ":Password", written out in full rather than built from DeviceOEM
        /// or DeviceOEM2.
        /// </summary>
        public class MPCOEM
        {
            public const string DeviceOEM = "Pwd1-1";

            public const string DeviceOEM2 = "Pwd2-1";

            public const string Oempassword = "Pwd1-1:Password";

            public const string Oempassword2 = "Pwd2-1:Password";
        }

        /// <summary>
        /// Operating-current configuration keys for "OTConfig-0", one of six IOTConfig classes
        /// here. In all six, CsmInterfaceLEDSet returns string.Empty and CsmInterfaceLEDSet2 the
        /// value "2"; the other members vary by variant between a prefixed key, a bare name and
        /// string.Empty.
        /// </summary>
        public class MPCOTConfig3DIM : IOTConfig
        {
            public const string SubDeviceOTConfig = "OTConfig-0";

            /// <summary>
            /// Here CmdBit0 and CmdBit1 map to "Command-LEDsetEnable" and
            /// "Command-LEDsetProtDisable". OTConfig-1, -2 and -3 use
            /// "ModeSetting-EnableLEDset2Interface" and "ModeSetting-EnableLEDset2Protection" for
            /// the same members.
            /// </summary>
            public string CsmCmdBit0
            {
                get
                {
                    return SubDeviceOTConfig + ":Command-LEDsetEnable";
                }
            }

            public string CsmCmdBit1
            {
                get
                {
                    return SubDeviceOTConfig + ":Command-LEDsetProtDisable";
                }
            }

            public string CsmInterfaceLEDSet
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// Returns the value "2" rather than a "sub-device:property" key, and does so in every
            /// IOTConfig class here.
            /// </summary>
            public string CsmInterfaceLEDSet2
            {
                get
                {
                    return "2";
                }
            }

            /// <summary>
            /// A bare name shared unprefixed by all OTConfig and OpsCur variants. MPCPWMOTConfig
            /// returns the prefixed "PwmConfig-0:DefaultOpCurrent" for this member instead.
            /// </summary>
            public string CsmMinimumNominalCurrent
            {
                get
                {
                    return "RatedNominalCurrent";
                }
            }

            public string CsmMinRatedDimmingLevel
            {
                get
                {
                    return "MinimumRatedDimmingLevel";
                }
            }

            /// <summary>
            /// In this variant the nominal current key is ":NominalLEDCurrent"; OTConfig-1, -2 and
            /// -3 use ":DefaultOpCurrent" and OpsCur-0 uses ":OperatingCurrent".
            /// </summary>
            public string CsmNominalCurrent
            {
                get
                {
                    return SubDeviceOTConfig + ":NominalLEDCurrent";
                }
            }

            /// <summary>
            /// Bare name; MPCOTConfig2DIM keeps this text in a const, CsmRealMinimumOutputCurrent,
            /// but returns string.Empty from its getter.
            /// </summary>
            public string CsmRealMinimumOutputCurrentPgmName
            {
                get
                {
                    return "RealMinimumOutputCurrent";
                }
            }

            public string CsmTuningFactor
            {
                get
                {
                    return string.Empty;
                }
            }

            /// <summary>
            /// The soft switch-off key uses the same suffix in OTConfig-0, OTConfig-1 and OpsCur-0;
            /// the other three IOTConfig classes return string.Empty.
            /// </summary>
            public string CsmSoftSwitchOff
            {
                get
                {
                    return SubDeviceOTConfig + ":ModeSetting-SoftSwitchOff";
                }
            }

            /// <summary>
            /// The only IOTConfig class here with a password key; the other five return
            /// string.Empty for Password.
            /// </summary>
            public string Password
            {
                get
                {
                    return SubDeviceOTConfig + ":ProgToolPassword";
                }
            }

            public string Subdevicename
            {
                get
                {
                    return SubDeviceOTConfig;
                }
            }
        }

        /// <summary>
        /// OTConfig-1 variant. It matches MPCOTConfig24DIM except for the prefix, its
        /// CsmTuningFactor and CsmSoftSwitchOff keys, and the extra ProdNameSubdevice property.
        /// </summary>
        public class MPCOTConfig4DIM : IOTConfig
        {
            public const string SubDeviceOTConfig = "OTConfig-1";

            public string CsmCmdBit0
            {
                get
                {
                    return SubDeviceOTConfig + ":ModeSetting-EnableLEDset2Interface";
                }
            }

            public string CsmCmdBit1
            {
                get
                {
                    return SubDeviceOTConfig + ":ModeSetting-EnableLEDset2Protection";
                }
            }

            public string CsmInterfaceLEDSet
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmInterfaceLEDSet2
            {
                get
                {
                    return "2";
                }
            }

            public string CsmMinimumNominalCurrent
            {
                get
                {
                    return "RatedNominalCurrent";
                }
            }

            public string CsmMinRatedDimmingLevel
            {
                get
                {
                    return "MinimumRatedDimmingLevel";
                }
            }

            public string CsmNominalCurrent
            {
                get
                {
                    return SubDeviceOTConfig + ":DefaultOpCurrent";
                }
            }

            public string CsmRealMinimumOutputCurrentPgmName
            {
                get
                {
                    return "RealMinimumOutputCurrent";
                }
            }

            /// <summary>
            /// The only IOTConfig class here whose CsmTuningFactor has a key; the other five return
            /// string.Empty for it.
            /// </summary>
            public string CsmTuningFactor
            {
                get
                {
                    return SubDeviceOTConfig + ":TuningFactor";
                }
            }

            public string CsmSoftSwitchOff
            {
                get
                {
                    return SubDeviceOTConfig + ":ModeSetting-SoftSwitchOff";
                }
            }

            public string Password
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Subdevicename
            {
                get
                {
                    return SubDeviceOTConfig;
                }
            }

            /// <summary>
            /// Gets the name of the sub device that holds the production settings (OTConfig-1).
            /// </summary>
            public string ProdNameSubdevice
            {
                get
                {
                    return SubDeviceOTConfig;
                }
            }
        }

        /// <summary>
        /// Operating-current variant under "OpsCur-0". It has fewer keys through IOTConfig than the
        /// OTConfig classes: CmdBit1, the minimum rated dimming level and the real minimum output
        /// current name are all string.Empty.
        /// </summary>
        public class MPCOTConfig2DIM : IOTConfig
        {
            public const string SubDeviceOTConfig = "OpsCur-0";
            /// <summary>
            /// These three bare names are not returned by any IOTConfig getter in this class, so
            /// for this variant they are reachable only as consts, such as
            /// MPCOTConfig2DIM.CsmRealMinimumOutputCurrent.
            /// </summary>
            public const string CsmPhysicalMinLevel = "PhysicalMinLevel";
            public const string CsmRealMinimumOutputCurrent = "RealMinimumOutputCurrent";
            public const string CsmMinimumRatedDimmingLevel = "MinimumRatedDimmingLevel";

            public string CsmCmdBit0
            {
                get
                {
                    // A single enable key, ":EnableLEDSetMode", with no second command bit beside
                    // it.
                    return SubDeviceOTConfig + ":EnableLEDSetMode";
                }
            }

            public string CsmCmdBit1
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmInterfaceLEDSet
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmInterfaceLEDSet2
            {
                get
                {
                    return "2";
                }
            }

            public string CsmMinimumNominalCurrent
            {
                get
                {
                    return "RatedNominalCurrent";
                }
            }

            public string CsmMinRatedDimmingLevel
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmNominalCurrent
            {
                get
                {
                    // The nominal current key in this variant is ":OperatingCurrent"; the prefixed
                    // suffix differs from every other IOTConfig class here.
                    return SubDeviceOTConfig + ":OperatingCurrent";
                }
            }

            public string CsmSoftSwitchOff
            {
                get
                {
                    return SubDeviceOTConfig + ":ModeSetting-SoftSwitchOff";
                }
            }

            public string CsmRealMinimumOutputCurrentPgmName
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmTuningFactor
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Password
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Subdevicename
            {
                get
                {
                    return SubDeviceOTConfig;
                }
            }
        }

        /// <summary>
        /// OTConfig-2 variant. Its const is named SubDeviceOTConfig2 while the others use
        /// SubDeviceOTConfig or SubDeviceName, so generic code should use Subdevicename rather than
        /// a const name.
        /// </summary>
        public class MPCOTConfig24DIM : IOTConfig
        {
            public const string SubDeviceOTConfig2 = "OTConfig-2";

            public string CsmCmdBit0
            {
                get
                {
                    return SubDeviceOTConfig2 + ":ModeSetting-EnableLEDset2Interface";
                }
            }

            public string CsmCmdBit1
            {
                get
                {
                    return SubDeviceOTConfig2 + ":ModeSetting-EnableLEDset2Protection";
                }
            }

            public string CsmInterfaceLEDSet
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmInterfaceLEDSet2
            {
                get
                {
                    return "2";
                }
            }

            public string CsmMinimumNominalCurrent
            {
                get
                {
                    return "RatedNominalCurrent";
                }
            }

            public string CsmMinRatedDimmingLevel
            {
                get
                {
                    return "MinimumRatedDimmingLevel";
                }
            }

            public string CsmNominalCurrent
            {
                get
                {
                    return SubDeviceOTConfig2 + ":DefaultOpCurrent";
                }
            }

            public string CsmRealMinimumOutputCurrentPgmName
            {
                get
                {
                    return "RealMinimumOutputCurrent";
                }
            }

            public string CsmTuningFactor
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmSoftSwitchOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Password
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Subdevicename
            {
                get
                {
                    return SubDeviceOTConfig2;
                }
            }
        }

        /// <summary>
        /// OTConfig-3 variant, with the same suffixes and empty members as MPCOTConfig24DIM.
        /// MPCPWMDimmingModesOTConfig uses this same "OTConfig-3" prefix for its PWM threshold.
        /// </summary>
        public class MPCOTConfig34DIM : IOTConfig
        {
            public const string SubDeviceName = "OTConfig-3";

            public string CsmCmdBit0
            {
                get
                {
                    return SubDeviceName + ":ModeSetting-EnableLEDset2Interface";
                }
            }

            public string CsmCmdBit1
            {
                get
                {
                    return SubDeviceName + ":ModeSetting-EnableLEDset2Protection";
                }
            }

            public string CsmInterfaceLEDSet
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmInterfaceLEDSet2
            {
                get
                {
                    return "2";
                }
            }

            public string CsmMinimumNominalCurrent
            {
                get
                {
                    return "RatedNominalCurrent";
                }
            }

            public string CsmMinRatedDimmingLevel
            {
                get
                {
                    return "MinimumRatedDimmingLevel";
                }
            }

            public string CsmNominalCurrent
            {
                get
                {
                    return SubDeviceName + ":DefaultOpCurrent";
                }
            }

            public string CsmRealMinimumOutputCurrentPgmName
            {
                get
                {
                    return "RealMinimumOutputCurrent";
                }
            }

            public string CsmTuningFactor
            {
                get
                {
                    return string.Empty;
                }
            }

            public string CsmSoftSwitchOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Password
            {
                get
                {
                    return string.Empty;
                }
            }

            public string Subdevicename
            {
                get
                {
                    return SubDeviceName;
                }
            }
        }

        /// <summary>
        /// Thermal protection keys for "ThermProt-1". Here the temperature thresholds are prefixed
        /// while the three resistance thresholds and the sensor type are bare names.
        /// </summary>
        public class MPCThermalProtection3DIM : IThermalProtectionInterface
        {
            public const string SubDeviceTemperatureProtection = "ThermProt-1";

            public string TpmFinalPowerReductionLevel
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":FinalPowerReductionLevel";
                }
            }

            /// <summary>
            /// The mode key is "Command-ConstThresholdEnable" here and "Command-TempMeasureEnable"
            /// in ThermProt-2. Both ThermProtA classes return string.Empty for it.
            /// </summary>
            public string TpmMode
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":Command-ConstThresholdEnable";
                }
            }

            public string TpmMultipurposeCenterVersion
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":MultipurposeCenterVersion";
                }
            }

            /// <summary>
            /// The resistance thresholds are bare names in this variant; ThermProt-2 and both
            /// ThermProtA classes prefix theirs with the sub-device name.
            /// </summary>
            public string TpmRbEndDerating
            {
                get
                {
                    return "EndDeratingResistance";
                }
            }

            public string TpmRbFinalPercentageLevel
            {
                get
                {
                    return "FinalPercentageLevel";
                }
            }

            public string TpmRbShutOff
            {
                get
                {
                    return "ShutOffResistance";
                }
            }

            public string TpmRbStartDerating
            {
                get
                {
                    return "StartDeratingResistance";
                }
            }

            /// <summary>
            /// Six sensor-level keys whose suffixes run from 25 to 100 in steps of 15. ThermProt-2
            /// has the same six under its own prefix, and the ThermProtA classes return
            /// string.Empty for all six.
            /// </summary>
            public string TpmSensorLevel100
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel100";
                }
            }

            public string TpmSensorLevel25
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel25";
                }
            }

            public string TpmSensorLevel40
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel40";
                }
            }

            public string TpmSensorLevel55
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel55";
                }
            }

            public string TpmSensorLevel70
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel70";
                }
            }

            public string TpmSensorLevel85
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel85";
                }
            }

            /// <summary>
            /// "SensorType" is bare in both ThermProt classes; the ThermProtA classes have no key
            /// for it.
            /// </summary>
            public string TpmSensorTypeIndex
            {
                get
                {
                    return "SensorType";
                }
            }

            public string TpmTbEndDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":EndTemperature";
                }
            }

            public string TpmTbShutOff
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":ShutDownTemperature";
                }
            }

            public string TpmTbStartDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":StartTemperature";
                }
            }

            /// <summary>
            /// The enable key is ":Command-TPMEnable" in both ThermProt classes and ":EnableNtc" in
            /// both ThermProtA classes.
            /// </summary>
            public string TpmThermProEnable
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":Command-TPMEnable";
                }
            }

            public string SubDeviceName
            {
                get
                {
                    return SubDeviceTemperatureProtection;
                }
            }
        }

        /// <summary>
        /// Thermal protection keys for "ThermProt-2". This is the reverse of the LANVIDOR split: the
        /// resistance keys are prefixed and the three temperature keys are bare names.
        /// </summary>
        public class MPCThermalProtection4DIM : IThermalProtectionInterface
        {
            /// <summary>
            /// Prefix for every prefixed key in this class. The three temperature thresholds below
            /// do not use it.
            /// </summary>
            public const string SubDeviceTemperatureProtection = "ThermProt-2";

            public string TpmFinalPowerReductionLevel
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":FinalPowerReductionLevel";
                }
            }

            /// <summary>
            /// The mode key differs from ThermProt-1, which uses "Command-ConstThresholdEnable".
            /// </summary>
            public string TpmMode
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":Command-TempMeasureEnable";
                }
            }

            public string TpmMultipurposeCenterVersion
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":MultipurposeCenterVersion";
                }
            }

            public string TpmRbEndDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":EndDeratingResistance";
                }
            }

            /// <summary>
            /// ThermProt-2 has no final-percentage key. ThermProt-1 returns the bare
            /// "FinalPercentageLevel", and the ThermProtA classes return a prefixed
            /// ":DeratingLevel".
            /// </summary>
            public string TpmRbFinalPercentageLevel
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmRbShutOff
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":ShutOffResistance";
                }
            }

            public string TpmRbStartDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":StartDeratingResistance";
                }
            }

            public string TpmSensorLevel100
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel100";
                }
            }

            public string TpmSensorLevel25
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel25";
                }
            }

            public string TpmSensorLevel40
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel40";
                }
            }

            public string TpmSensorLevel55
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel55";
                }
            }

            public string TpmSensorLevel70
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel70";
                }
            }

            public string TpmSensorLevel85
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":SensorLevel85";
                }
            }

            public string TpmSensorTypeIndex
            {
                get
                {
                    return "SensorType";
                }
            }

            public string TpmTbEndDerating
            {
                get
                {
                    // This bare name differs from the LANVIDOR key ":EndTemperature".
                    return "PowerReductionEndTemperature";
                }
            }

            public string TpmTbShutOff
            {
                get
                {
                    return "ShutDownTemperature";
                }
            }

            /// <summary>
            /// Bare "PowerReductionStartTemperature", where ThermProt-1 returns the prefixed
            /// ":StartTemperature", so the suffix changes as well as the prefix.
            /// </summary>
            public string TpmTbStartDerating
            {
                get
                {
                    return "PowerReductionStartTemperature";
                }
            }

            public string TpmThermProEnable
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":Command-TPMEnable";
                }
            }

            public string SubDeviceName
            {
                get
                {
                    return SubDeviceTemperatureProtection;
                }
            }
        }

        /// <summary>
        /// Thermal protection for "ThermProtA-0". Through the interface it has four keys, the start
        /// and end derating resistances, the final percentage level (as ":DeratingLevel") and the
        /// enable key, plus SubDeviceName; every other member returns string.Empty.
        /// </summary>
        public class MPCThermalProtection2DIM : IThermalProtectionInterface
        {
            public const string SubDeviceTemperatureProtection = "ThermProtA-0";
            /// <summary>
            /// An over-temperature enable key outside IThermalProtectionInterface, so it is read as
            /// MPCThermalProtection2DIM.TpmOtcFeature. The constant concatenation folds to
            /// "ThermProtA-0:EnableOtp".
            /// </summary>
            public const string TpmOtcFeature = SubDeviceTemperatureProtection + ":EnableOtp";

            public string TpmFinalPowerReductionLevel
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmMode
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmMultipurposeCenterVersion
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmRbEndDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":EndDeratingResistance";
                }
            }

            public string TpmRbFinalPercentageLevel
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":DeratingLevel";
                }
            }

            public string TpmRbShutOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmRbStartDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":StartDeratingResistance";
                }
            }

            public string TpmSensorLevel100
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel25
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel40
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel55
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel70
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel85
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorTypeIndex
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbEndDerating
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbShutOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbStartDerating
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmThermProEnable
            {
                get
                {
                    // The three-part concatenation of constants still folds to the single literal
                    // "ThermProtA-0:EnableNtc".
                    return SubDeviceTemperatureProtection + ":" + "EnableNtc";
                }
            }

            public string SubDeviceName
            {
                get
                {
                    return SubDeviceTemperatureProtection;
                }
            }
        }

        /// <summary>
        /// Same layout as MPCThermalProtection2DIM under "ThermProtA-1", with one more const for an
        /// auxiliary derating level.
        /// </summary>
        public class MPCThermalProtectionDEXAL : IThermalProtectionInterface
        {
            public const string SubDeviceTemperatureProtection = "ThermProtA-1";
            /// <summary>
            /// Folds to "ThermProtA-1:EnableOtp"; like the 2DIM version, it is not part of the
            /// interface.
            /// </summary>
            public const string TpmOtcFeature = SubDeviceTemperatureProtection + ":EnableOtp";
            /// <summary>
            /// Sits beside TpmRbFinalPercentageLevel (":DeratingLevel") and, like TpmOtcFeature,
            /// can be reached only through this class.
            /// </summary>
            public const string TpmRbFinalPercentageLevelAux = SubDeviceTemperatureProtection + ":DeratingLevelAux";
            public string TpmFinalPowerReductionLevel
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmMode
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmMultipurposeCenterVersion
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmRbEndDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":EndDeratingResistance";
                }
            }

            public string TpmRbFinalPercentageLevel
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":DeratingLevel";
                }
            }

            public string TpmRbShutOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmRbStartDerating
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":StartDeratingResistance";
                }
            }

            public string TpmSensorLevel100
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel25
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel40
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel55
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel70
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorLevel85
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmSensorTypeIndex
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbEndDerating
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbShutOff
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmTbStartDerating
            {
                get
                {
                    return string.Empty;
                }
            }

            public string TpmThermProEnable
            {
                get
                {
                    return SubDeviceTemperatureProtection + ":" + "EnableNtc";
                }
            }

            public string SubDeviceName
            {
                get
                {
                    return SubDeviceTemperatureProtection;
                }
            }
        }

        /// <summary>
        /// Touch-dim and corridor keys whose prefix is chosen when the object is built. Unlike the
        /// other classes, the getters join a const suffix to an instance field, so each read
        /// creates a new string at run time.
        /// </summary>
        public class MPCTouchDIM : ITouchDIM
        {
            /// <summary>
            /// The three version prefixes a caller can pass to the constructor. The constructor
            /// does not compare its argument against them, so any string becomes the prefix.
            /// </summary>
            public const string SubDeviceTouchDimV1 = "TDiCorridor-0";
            public const string SubDeviceTouchDimV2 = "TDiCorridor-1";
            public const string SubDeviceTouchDimv5 = "TDiCorridor-5";

            /// <summary>
            /// Prefix used when the parameterless constructor runs. Only the constructors write it,
            /// so every key from one instance shares one prefix for the instance's lifetime.
            /// </summary>
            private string touchDimVersion = SubDeviceTouchDimV1;

            /// <summary>
            /// Stores the argument as the prefix. Passing "TDiCorridor-5" gives CFFadeTime2 =
            /// "TDiCorridor-5:CFFadeTime2"; passing null gives ":CFFadeTime2", because C# string
            /// concatenation treats null as empty.
            /// </summary>
            public MPCTouchDIM(string touchDimVersion)
            {
                this.touchDimVersion = touchDimVersion;
            }

            /// <summary>
            /// Leaves the field at its initializer, "TDiCorridor-0", so new MPCTouchDIM() and new
            /// MPCTouchDIM(SubDeviceTouchDimV1) produce the same keys.
            /// </summary>
            public MPCTouchDIM()
            {
            }

            /// <summary>
            /// Corridor-function keys. Hold times and levels are numbered 0 to 2, while CFFadeTime2
            /// is the only fade-time key this class provides.
            /// </summary>
            public string CFFadeTime2
            {
                get
                {
                    return SubDevicename + ":CFFadeTime2";
                }
            }

            public string CFHoldTime0
            {
                get
                {
                    return SubDevicename + ":CFHoldTime0";
                }
            }

            public string CFHoldTime1
            {
                get
                {
                    return SubDevicename + ":CFHoldTime1";
                }
            }

            public string CFHoldTime2
            {
                get
                {
                    return SubDevicename + ":CFHoldTime2";
                }
            }

            public string CFLevel0
            {
                get
                {
                    return SubDevicename + ":CFLevel0";
                }
            }

            public string CFLevel1
            {
                get
                {
                    return SubDevicename + ":CFLevel1";
                }
            }

            public string CFLevel2
            {
                get
                {
                    return SubDevicename + ":CFLevel2";
                }
            }

            /// <summary>
            /// The TDConfig flag keys below all share the "TDConfig-" segment after the prefix and
            /// end in "Enable".
            /// </summary>
            public string TdConfigAutoDisPSEnabled
            {
                get
                {
                    return SubDevicename + ":TDConfig-AutoDisPSEnable";
                }
            }

            public string TdConfigDoublePush
            {
                get
                {
                    return SubDevicename + ":TDConfig-DoublPushEnable";
                }
            }

            public string TdConfigHolidayEnabled
            {
                get
                {
                    return SubDevicename + ":TDConfig-HolidayEnable";
                }
            }

            public string TdConfigLongpush
            {
                get
                {
                    return SubDevicename + ":TDConfig-LongPushEnable";
                }
            }

            public string TdConfigLSEnabled
            {
                get
                {
                    return SubDevicename + ":TDConfig-LSEnable";
                }
            }

            public string TdConfigPSEnabled
            {
                get
                {
                    return SubDevicename + ":TDConfig-PSEnable";
                }
            }

            public string TdConfigShortpush
            {
                get
                {
                    return SubDevicename + ":TDConfig-ShortPushEnable";
                }
            }

            /// <summary>
            /// The two operate keys sit under "TDControl-", separate from the TDConfig flags above.
            /// </summary>
            public string TdControlCFMode
            {
                get
                {
                    return SubDevicename + ":TDControl-CFOperate";
                }
            }

            public string TdControlTDMode
            {
                get
                {
                    return SubDevicename + ":TDControl-TDOperate";
                }
            }

            /// <summary>
            /// A bare name that ignores the version prefix. It is the same text
            /// MPCDaliSettings.DaliMinLevel returns.
            /// </summary>
            public string TdDaliMinLevel
            {
                get
                {
                    return "MinLevel";
                }
            }

            public string TdFadeDownTime
            {
                get
                {
                    return SubDevicename + ":FadeDownTime";
                }
            }

            public string TdFadeUpTime
            {
                get
                {
                    return SubDevicename + ":FadeUpTime";
                }
            }

            /// <summary>
            /// Also bare and independent of the version chosen at construction.
            /// </summary>
            public string TdFrequency
            {
                get
                {
                    return "MainsFrequency";
                }
            }

            public string TdLSRegulationTimeConst
            {
                get
                {
                    return SubDevicename + ":LSRegulationTimeConst";
                }
            }

            public string TdPDReEnableThreshold
            {
                get
                {
                    return SubDevicename + ":PDReEnableThreshold";
                }
            }

            public string TdPowerOnLevel
            {
                get
                {
                    return SubDevicename + ":TDPowerOnLevel";
                }
            }

            public string TdPSTimeout
            {
                get
                {
                    return SubDevicename + ":PSTimeout";
                }
            }

            public string TdStandByTime
            {
                get
                {
                    return SubDevicename + ":TDStandByTime";
                }
            }

            public string TDSwitchOnLevel
            {
                get
                {
                    return SubDevicename + ":TDSwitchOnLevel";
                }
            }

            /// <summary>
            /// The combined touch-dim and corridor-function enable flag is another TDConfig key,
            /// "TDConfig-TDCFEnable".
            /// </summary>
            public string TdControlOperativeEnabled
            {
                get
                {
                    return SubDevicename + ":TDConfig-TDCFEnable";
                }
            }

            /// <summary>
            /// Short, double and long push keys for CCT control under "Config2-", alongside the
            /// TDConfig push flags.
            /// </summary>
            public string TDCCTControlShortPush
            {
                get
                {
                    return SubDevicename + ":Config2-ShortPushEnable";
                }
            }

            public string TDCCTControlDoublePush
            {
                get
                {
                    return SubDevicename + ":Config2-DoublePushEnable";
                }
            }

            public string TDCCTControlLongPush
            {
                get
                {
                    return SubDevicename + ":Config2-LongPushEnable";
                }
            }

            /// <summary>
            /// The second-channel and colour keys all begin with "TD2", including the two colour
            /// keys whose members are named TDPowerONColour and TDSwitchOnColour.
            /// </summary>
            public string TDCH2PowerOnLevel
            {
                get
                {
                    return SubDevicename + ":TD2PowerOnLevel";
                }
            }

            public string TDCH2SwitchOnLevel
            {
                get
                {
                    return SubDevicename + ":TD2SwitchOnLevel";
                }
            }

            public string TDPowerONColour
            {
                get
                {
                    return SubDevicename + ":TD2PowerOnColour";
                }
            }

            public string TDSwitchOnColour
            {
                get
                {
                    return SubDevicename + ":TD2SwitchOnColour";
                }
            }

            /// <summary>
            /// Every prefixed getter above reads this property, so the version stored at
            /// construction reaches every key this instance returns.
            /// </summary>
            public string SubDevicename
            {
                get
                {
                    return touchDimVersion;
                }
            }
        }

        /// <summary>
        /// Astro keys for the "LANVIDOR" sub-device. AstroDim3Mode is empty, and SDInverseBit has a
        /// real key.
        /// </summary>
        public class ThreeDIMMemeoryBank : I3DIMInterface
        {
            /// <summary>
            /// The only LANVIDOR key also kept as a const. AstroDimLatitude returns it, so changing
            /// this const changes the interface result as well, while the other keys are literals
            /// in their getters.
            /// </summary>
            public const string Prop3DimLatitude = "LANVIDOR:Latitude";
            /// <summary>
            /// Returned by SubDeviceName. The getters spell "LANVIDOR" out and do not read this
            /// const.
            /// </summary>
            public const string SubDevice3DimMemoryBank = "LANVIDOR";

            /// <summary>
            /// "OpMode" is the suffix here; Astro-0 uses "ControlStatus-OpMode" for the same
            /// member.
            /// </summary>
            public string OpMode
            {
                get
                {
                    return "LANVIDOR:OpMode";
                }
            }

            public string AstroDim3Mode
            {
                get
                {
                    return string.Empty;
                }
            }

            public string AstroDimingFadeTime
            {
                get
                {
                    return "LANVIDOR:DimFadeTime";
                }
            }

            public string AstroDimLatitude
            {
                get
                {
                    return Prop3DimLatitude;
                }
            }

            public string AstroDimLength1
            {
                get
                {
                    return "LANVIDOR:DimLength_1";
                }
            }

            public string AstroDimLength2
            {
                get
                {
                    return "LANVIDOR:DimLength_2";
                }
            }

            public string AstroDimLevel1
            {
                get
                {
                    return "LANVIDOR:DimLevel_1";
                }
            }

            public string AstroDimLevel2
            {
                get
                {
                    return "LANVIDOR:DimLevel_2";
                }
            }

            public string AstroDimLongitude
            {
                get
                {
                    return "LANVIDOR:Longitude";
                }
            }

            public string AstroDimShift1
            {
                get
                {
                    return "LANVIDOR:DimShift_1";
                }
            }

            public string AstroDimShift2
            {
                get
                {
                    return "LANVIDOR:DimShift_2";
                }
            }

            public string AstroDimUTCTimeShift
            {
                get
                {
                    return "LANVIDOR:TimeShiftToGMT";
                }
            }

            public string SDInverseBit
            {
                get
                {
                    return "LANVIDOR:SDInverseBit";
                }
            }

            public string SubDeviceName
            {
                get
                {
                    return SubDevice3DimMemoryBank;
                }
            }
        }

        /// <summary>
        /// 4DIM-interface astro keys under "AstroA-0". There is no prefix const in this class; the
        /// text matches MPC2DimAstroDIM.SubDeviceAstroDIM only because both literals are the same.
        /// </summary>
        public class TwoDimAstro : IFourDIMInterface
        {
            /// <summary>
            /// Returns the value "0" rather than a key, while FourDimAstro and AstroDIM2 return a
            /// prefixed control key for the same member.
            /// </summary>
            public string PropAstroDim4Mode
            {
                get
                {
                    return "0";
                }
            }

            public string PropAstroDimFadeTime
            {
                get
                {
                    return "AstroA-0:AstroDIMFadeTime";
                }
            }

            /// <summary>
            /// Switch-off and start-up fade time keys use "SwitchOFFFadeTime" and "StartupFadeTime"
            /// in all three IFourDIMInterface classes; only the prefix differs.
            /// </summary>
            public string PropAstroDimSwitchOffFadeTime
            {
                get
                {
                    return "AstroA-0:SwitchOFFFadeTime";
                }
            }

            public string PropAstroDimSwitchOnFadeTime
            {
                get
                {
                    return "AstroA-0:StartupFadeTime";
                }
            }

            /// <summary>
            /// Four levels and three durations: DimLevel1 to 4 with DimDuration1 to 3, plus a
            /// nominal level and a start time.
            /// </summary>
            public string PropAstroDimLevel1
            {
                get
                {
                    return "AstroA-0:DimLevel1";
                }
            }

            public string PropAstroDimLevel2
            {
                get
                {
                    return "AstroA-0:DimLevel2";
                }
            }

            public string PropAstroDimLevel3
            {
                get
                {
                    return "AstroA-0:DimLevel3";
                }
            }

            public string PropAstroDimLevel4
            {
                get
                {
                    return "AstroA-0:DimLevel4";
                }
            }

            public string PropAstroDim4NominalLevel
            {
                get
                {
                    return "AstroA-0:NominalLevel";
                }
            }

            public string PropAstroDimDuration1
            {
                get
                {
                    return "AstroA-0:DimDuration1";
                }
            }

            public string PropAstroDimDuration2
            {
                get
                {
                    return "AstroA-0:DimDuration2";
                }
            }

            public string PropAstroDimDuration3
            {
                get
                {
                    return "AstroA-0:DimDuration3";
                }
            }

            public string PropAstroDim4DimStartTime
            {
                get
                {
                    return "AstroA-0:DimStartTime";
                }
            }

            public string PropAstro4DimLatitude
            {
                get
                {
                    return "AstroA-0:Latitude";
                }
            }

            public string PropAstro4DimLongitude
            {
                get
                {
                    return "AstroA-0:Longitude";
                }
            }

            public string PropAstroDim4UTCTimeShift
            {
                get
                {
                    return "AstroA-0:UTCTimeShift";
                }
            }

            /// <summary>
            /// No step-dim sub-device for this variant; FourDimAstro returns "SD-0" for the same
            /// member.
            /// </summary>
            public string PropDeviceStepDIM
            {
                get
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 4DIM astro keys under "Astro-1", plus device names and enable keys for the step-dim,
        /// mains-dim and presence sub-devices.
        /// </summary>
        public class FourDimAstro : IFourDIMInterface
        {
            /// <summary>
            /// The getters write "Astro-1" out literally and do not read this const.
            /// </summary>
            public const string SubDevice4DimMemoryBank = "Astro-1";
            /// <summary>
            /// Same text as MPCOTConfig3DIM.SubDeviceOTConfig and AstroDIM2.SubDeviceOTConfig. The
            /// three consts are separate and stay equal only if all are changed together.
            /// </summary>
            public const string SubDeviceOTConfig = "OTConfig-0";

            public string PropAstroDim4Mode
            {
                get
                {
                    // The mode key here is "Control-TimingRef"; AstroDIM2 uses
                    // "Control-AstroDimSubMode" for the same member.
                    return "Astro-1:Control-TimingRef";
                }
            }

            public string PropAstroDimFadeTime
            {
                get
                {
                    return "Astro-1:AstroDIMFadeTime";
                }
            }

            public string PropAstroDimSwitchOffFadeTime
            {
                get
                {
                    return "Astro-1:SwitchOFFFadeTime";
                }
            }

            public string PropAstroDimSwitchOnFadeTime
            {
                get
                {
                    return "Astro-1:StartupFadeTime";
                }
            }

            public string PropAstroDimLevel1
            {
                get
                {
                    return "Astro-1:DimLevel1";
                }
            }

            public string PropAstroDimLevel2
            {
                get
                {
                    return "Astro-1:DimLevel2";
                }
            }

            public string PropAstroDimLevel3
            {
                get
                {
                    return "Astro-1:DimLevel3";
                }
            }

            public string PropAstroDimLevel4
            {
                get
                {
                    return "Astro-1:DimLevel4";
                }
            }

            public string PropAstroDim4NominalLevel
            {
                get
                {
                    return "Astro-1:NominalLevel";
                }
            }

            public string PropAstroDimDuration1
            {
                get
                {
                    return "Astro-1:DimDuration1";
                }
            }

            public string PropAstroDimDuration2
            {
                get
                {
                    return "Astro-1:DimDuration2";
                }
            }

            public string PropAstroDimDuration3
            {
                get
                {
                    return "Astro-1:DimDuration3";
                }
            }

            public string PropAstroDim4DimStartTime
            {
                get
                {
                    return "Astro-1:DimStartTime";
                }
            }

            public string PropAstro4DimLatitude
            {
                get
                {
                    return "Astro-1:Latitude";
                }
            }

            public string PropAstro4DimLongitude
            {
                get
                {
                    return "Astro-1:Longitude";
                }
            }

            public string PropAstroDim4UTCTimeShift
            {
                get
                {
                    return "Astro-1:UTCTimeShift";
                }
            }

            /// <summary>
            /// Device names with no property part: "SD-0", "MD-0" and "PD-0". They have the same
            /// text as MPCStepDim4DimMemoryBank.DeviceStepDIM0, MPCMainsDIM.SubDeviceMainsDIM and
            /// MPCPresenceDetection.SubDevicePresenceDetection.
            /// </summary>
            public string PropDeviceStepDIM
            {
                get
                {
                    return "SD-0";
                }
            }

            public string PropDeviceMainsDIM
            {
                get
                {
                    return "MD-0";
                }
            }

            public string PropDevicePresenceDetection
            {
                get
                {
                    return "PD-0";
                }
            }

            /// <summary>
            /// Same text as MPC4DimAstroDIM.PropAstroEnable. MPC2DimAstroDIM uses ":Enable" for its
            /// astro enable key instead.
            /// </summary>
            public string PropAstroEnable
            {
                get
                {
                    return "Astro-1:Control-AstroEnable";
                }
            }

            /// <summary>
            /// The step-dim, presence and mains-dim enable keys each equal a const elsewhere here:
            /// MPCStepDim4DimMemoryBank.PropSDEnable, MPCPresenceDetection.PresenceDetectionEnable
            /// and MPCMainsDIM.MainsDIMEnabled.
            /// </summary>
            public string PropSDEnable
            {
                get
                {
                    return "SD-0:Control-SDEnable";
                }
            }

            public string PropPDEnable
            {
                get
                {
                    return "PD-0:Control-PDEnable";
                }
            }

            public string PropMainsDIMEnabled
            {
                get
                {
                    return "MD-0:Control-MDEnable";
                }
            }
        }

        /// <summary>
        /// 4DIM-interface astro keys under "Astro-2". Unlike FourDimAstro it has no step-dim,
        /// mains-dim or presence members.
        /// </summary>
        public class AstroDIM2 : IFourDIMInterface
        {
            public const string SubDevicePgmName = "Astro-2";
            public const string SubDeviceOTConfig = "OTConfig-0";
            /// <summary>
            /// Folds at compile time to "Astro-2:Control-AstroEnable". PropAstroEnable returns this
            /// const, while the other getters spell "Astro-2" out.
            /// </summary>
            public const string PropAstro2Enable = SubDevicePgmName + ":Control-AstroEnable";

            public string PropAstroDim4Mode
            {
                get
                {
                    return "Astro-2:Control-AstroDimSubMode";
                }
            }

            public string PropAstroDimFadeTime
            {
                get
                {
                    return "Astro-2:AstroDIMFadeTime";
                }
            }

            public string PropAstroDimSwitchOffFadeTime
            {
                get
                {
                    return "Astro-2:SwitchOFFFadeTime";
                }
            }

            public string PropAstroDimSwitchOnFadeTime
            {
                get
                {
                    return "Astro-2:StartupFadeTime";
                }
            }

            public string PropAstroDimLevel1
            {
                get
                {
                    return "Astro-2:DimLevel1";
                }
            }

            public string PropAstroDimLevel2
            {
                get
                {
                    return "Astro-2:DimLevel2";
                }
            }

            public string PropAstroDimLevel3
            {
                get
                {
                    return "Astro-2:DimLevel3";
                }
            }

            public string PropAstroDimLevel4
            {
                get
                {
                    return "Astro-2:DimLevel4";
                }
            }

            public string PropAstroDim4NominalLevel
            {
                get
                {
                    return "Astro-2:NominalLevel";
                }
            }

            public string PropAstroDimDuration1
            {
                get
                {
                    return "Astro-2:DimDuration1";
                }
            }

            public string PropAstroDimDuration2
            {
                get
                {
                    return "Astro-2:DimDuration2";
                }
            }

            public string PropAstroDimDuration3
            {
                get
                {
                    return "Astro-2:DimDuration3";
                }
            }

            public string PropAstroDim4DimStartTime
            {
                get
                {
                    return "Astro-2:DimStartTime";
                }
            }

            public string PropAstro4DimLatitude
            {
                get
                {
                    return "Astro-2:Latitude";
                }
            }

            public string PropAstro4DimLongitude
            {
                get
                {
                    return "Astro-2:Longitude";
                }
            }

            public string PropAstroDim4UTCTimeShift
            {
                get
                {
                    return "Astro-2:UTCTimeShift";
                }
            }

            public string PropAstroEnable
            {
                get
                {
                    return PropAstro2Enable;
                }
            }
        }

        /// <summary>
        /// Memory bank 1 config ID.
        /// </summary>
        public class Bank1
        {
            public const string Bank1Name = "Bank1";
            /// <summary>
            /// The config ID key for Bank1. ModelInfo keeps a separate "ModelInfo-0:ConfigID".
            /// </summary>
            public const string SubDeviceBank1ConfigID = "Bank1:ConfigID";
            /// <summary>
            /// Same text as ModelInfo.EmptyConfigIDValue. It is held as a string, so any comparison
            /// against it is a text comparison. The two consts are independent and stay equal only
            /// if both are changed.
            /// </summary>
            public const string EmptyConfigIDValue = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";
        }
        /// <summary>
        /// Bank207 keys. The const names and the device property names differ; for example,
        /// PropLumInfo3RatedMedianUsefulLifeofLuminaire maps to "Bank207:ExpectedBallastLifeTime".
        /// </summary>
        public class Bank207
        {
            public const string Bank207Name = "Bank207";
            public const string PropLumInfo3RatedMedianUsefulLifeofLuminaire = "Bank207:ExpectedBallastLifeTime";
            public const string PropLumInfo3InternalControlGearRefernceTemperature = "Bank207:IntDriverRefTemp";
            /// <summary>
            /// The suffix "ExpectedLightSourceLifeTime" also appears under "LuminaireInfo-2", but
            /// with a different prefix, so the two keys are distinct.
            /// </summary>
            public const string PropLumInfo3RatedMedianUsefulLightSourceStarts = "Bank207:ExpectedLightSourceLifeTime";
        }
        /// <summary>
        /// Names of validation-data sub-devices and related keys.
        /// </summary>
        public class ValData
        {
            /// <summary>
            /// "ValData-0" carries an index, while ValData0SubDeviceName below is the bare
            /// "ValData"; the two are different strings.
            /// </summary>
            public const string ValData0Name = "ValData-0";
            /// <summary>
            /// The numbered validation sub-devices take the form "ValData&lt;n&gt;-0", with n
            /// running 202 to 206.
            /// </summary>
            public const string ValData202 = "ValData202-0";
            public const string ValData203 = "ValData203-0";
            public const string ValData204 = "ValData204-0";
            public const string ValData205 = "ValData205-0";
            public const string ValData206 = "ValData206-0";
            public const string ValData0SubDeviceName = "ValData";
            public const string MonitoringDataContentProperty = "MonitoringDataContent";
            /// <summary>
            /// The two overall-failure keys use "Lamp" and "Driver" as prefixes, without the "-n"
            /// index most sub-devices carry.
            /// </summary>
            public const string OverallLampFailureParameter = "Lamp:OverallLampFailure";
            public const string OverallDriverFailureParameter = "Driver:OverallDriverFailure";
        }

        /// <summary>
        /// Model info config ID keys.
        /// </summary>
        public class ModelInfo
        {
            public const string ModelInfoName = "ModelInfo-0";
            /// <summary>
            /// Folds to "ModelInfo-0:ConfigID".
            /// </summary>
            public const string SubDeviceModelInfoMemoryBank = ModelInfoName + ":ConfigID";
            public const string EmptyConfigIDValue = "0xFFFFFFFFFFFFFFFFFFFFFFFFFF";
        }

        /// <summary>
        /// Step-dim keys for "SD-0" as literals. They have the same text as the
        /// MPCStepDim4DimMemoryBank consts, with SDSwitchOnFadeTime matching PropSDStartupFadeTime
        /// and SDHoldFadeTime matching PropSDHoldTime.
        /// </summary>
        public class SD0SubDevice : IStepDIM4DIMInterface
        {
            public string SDNominallevel
            {
                get
                {
                    return "SD-0:Nominallevel";
                }
            }

            public string SDLevel
            {
                get
                {
                    return "SD-0:SDLevel";
                }
            }

            public string SDSwitchOnFadeTime
            {
                get
                {
                    return "SD-0:StartupFadeTime";
                }
            }

            public string SDStartFadeTime
            {
                get
                {
                    return "SD-0:StartFadeTime";
                }
            }

            public string SDEndFadeTime
            {
                get
                {
                    return "SD-0:EndFadeTime";
                }
            }

            /// <summary>
            /// The member is named HoldFadeTime, but the device key is ":HoldTime".
            /// </summary>
            public string SDHoldFadeTime
            {
                get
                {
                    return "SD-0:HoldTime";
                }
            }

            public string SDEnable
            {
                get
                {
                    return "SD-0:Control-SDEnable";
                }
            }
        }

        /// <summary>
        /// Same members and suffixes as SD0SubDevice, with "SD-1" as the prefix.
        /// MPCStepDim4DimMemoryBank.DeviceStepDIM1 holds the bare name.
        /// </summary>
        public class SD1SubDevice : IStepDIM4DIMInterface
        {
            public string SDNominallevel
            {
                get
                {
                    return "SD-1:Nominallevel";
                }
            }

            public string SDLevel
            {
                get
                {
                    return "SD-1:SDLevel";
                }
            }

            public string SDSwitchOnFadeTime
            {
                get
                {
                    return "SD-1:StartupFadeTime";
                }
            }

            public string SDStartFadeTime
            {
                get
                {
                    return "SD-1:StartFadeTime";
                }
            }

            public string SDEndFadeTime
            {
                get
                {
                    return "SD-1:EndFadeTime";
                }
            }

            public string SDHoldFadeTime
            {
                get
                {
                    return "SD-1:HoldTime";
                }
            }

            public string SDEnable
            {
                get
                {
                    return "SD-1:Control-SDEnable";
                }
            }
        }

        /// <summary>
        /// Tuning factor keys under "TF-0". MPCPWMTuningFactor implements the same interface under
        /// "PwmConfig-0", with string.Empty for enable and reference lumen output.
        /// </summary>
        public class MPCTuningFactor : ITuningFactorInterface
        {
            public const string SubDeviceTuningfactor = "TF-0";
            public string TuningFactorEnabled
            {
                get
                {
                    return SubDeviceTuningfactor + ":Enable";
                }
            }

            public string TuningFactorMinimumLimit
            {
                get
                {
                    return SubDeviceTuningfactor + ":MinimumTuningFactor";
                }
            }

            public string TuningfactorMaximumLimit
            {
                get
                {
                    return SubDeviceTuningfactor + ":MaximumTuningFactor";
                }
            }

            public string TuningFactorMPCProperty
            {
                get
                {
                    return SubDeviceTuningfactor + ":TuningFactor";
                }
            }

            public string TuningFactorReferenceLumenOutput
            {
                get
                {
                    return SubDeviceTuningfactor + ":ReferenceLumenOutput";
                }
            }
        }

        /// <summary>
        /// Configuration lock keys under "MSK-0". These getters return full literals rather than
        /// joining SubDeviceConfigurationLock, so changing the const changes only
        /// ConfigurationLockSubdeviceName. MPCPWMConfigurationLock builds its keys from its const.
        /// </summary>
        public class MPCConfigurationLock : IConfigurationLock
        {
            public const string SubDeviceConfigurationLock = "MSK-0";
            public string ConfigurationLockMasterPWD
            {
                get
                {
                    return "MSK-0:MasterPwd";
                }

            }
            public string ConfiguruationLockPermService
            {
                get
                {
                    return "MSK-0:PermService";
                }

            }
            public string ConfiguruationLockPermUser
            {
                get
                {
                    return "MSK-0:PermUser";
                }

            }
            public string ConfiguruationLockServicePwd
            {
                get
                {
                    return "MSK-0:ServicePwd";
                }

            }
            public string ConfigurationLockSubdeviceName
            {
                get
                {
                    return SubDeviceConfigurationLock;
                }

            }
        }

        /// <summary>
        /// Dim-to-dark enable under "D2D-0". MPCDALIConfig also implements IDimToDark, with
        /// "GFM-1:D2DConfig-Enable".
        /// </summary>
        public class MPCDimToDark : IDimToDark
        {
            public const string SubDeviceDimToDark = "D2D-0";
            public string PropD2DConfigEnable
            {
                get
                {
                    return SubDeviceDimToDark + ":Config-Enable";
                }
            }
        }
        /// <summary>
        /// General-feature-module SSO keys under "GFM-0". MPCDALIConfig implements the same
        /// interface with the same three SSO suffixes under "GFM-1".
        /// </summary>
        public class MPCGeneralFeaturesModule : IGeneralFeatureModuleInterface
        {
            public const string SubDeviceGeneralFeaturesModule = "GFM-0";
            public string PropSSOModeAllowed
            {
                get
                {
                    return SubDeviceGeneralFeaturesModule + ":SSOMode-Allowed";
                }
            }
            public string PropSSOModeEnable
            {
                get
                {
                    return SubDeviceGeneralFeaturesModule + ":SSOMode-Enable";
                }
            }
            public string PropSSOModeTime
            {
                get
                {
                    return SubDeviceGeneralFeaturesModule + ":SSOMode-Time";
                }

            }
            public string PropSubDevicePgmName
            {
                get
                {
                    return SubDeviceGeneralFeaturesModule;
                }
            }
        }

        /// <summary>
        /// Advanced tunable-white keys in three groups: "TWA-0:"-prefixed device keys, bare names
        /// that mirror some of them, and bare Min/Med/Max names per channel.
        /// </summary>
        public class MPCTunableWhiteAdvanced
        {
            /// <summary>
            /// TWAdvancedModuleName and SubDeviceTunableWhiteAdvanced hold the same text. The
            /// prefixed consts below are built from the second, so changing the first alone does
            /// not change them.
            /// </summary>
            public const string TWAdvancedModuleName = "TWA-0";
            public const string SubDeviceTunableWhiteAdvanced = "TWA-0";
            /// <summary>
            /// Channel CH1 maps to "Led0" and CH2 to "Led1" in the prefixed keys. For example,
            /// TWRatedCurrentofLEDCH2 folds to "TWA-0:Nominalcurrent-Led1".
            /// </summary>
            public const string TWLEDModuleType = SubDeviceTunableWhiteAdvanced + ":LEDModuleID";
            public const string TWLEDModuleTypeName = SubDeviceTunableWhiteAdvanced + ":LEDModuleName";
            public const string TWRatedCurrentofLEDCH1 = SubDeviceTunableWhiteAdvanced + ":Nominalcurrent-Led0";
            public const string TWRatedCurrentofLEDCH2 = SubDeviceTunableWhiteAdvanced + ":Nominalcurrent-Led1";
            public const string TWLuminousFluxCH1 = SubDeviceTunableWhiteAdvanced + ":Flux-Led0";
            public const string TWLuminousFluxCH2 = SubDeviceTunableWhiteAdvanced + ":Flux-Led1";
            public const string TWColourCoordinateXCH1 = SubDeviceTunableWhiteAdvanced + ":X-Led0";
            public const string TWColourCoordinateXCH2 = SubDeviceTunableWhiteAdvanced + ":X-Led1";
            public const string TWColourCoordinateYCH1 = SubDeviceTunableWhiteAdvanced + ":Y-Led0";
            public const string TWColourCoordinateYCH2 = SubDeviceTunableWhiteAdvanced + ":Y-Led1";
            public const string LED0Strings = SubDeviceTunableWhiteAdvanced + ":LED0 Strings";
            public const string LED1Strings = SubDeviceTunableWhiteAdvanced + ":LED1 Strings";
            /// <summary>
            /// Module temperature keys use "Tmod_Ch0" and "Tmod_Ch1", with zero-based channel
            /// numbers. The minimum-flux key ":Ta" has the same text as TWATa further down.
            /// </summary>
            public const string TWModuleTempNominalFluxCH1 = SubDeviceTunableWhiteAdvanced + ":Tmod_Ch0";
            public const string TWModuleTempNominalFluxCH2 = SubDeviceTunableWhiteAdvanced + ":Tmod_Ch1";
            public const string TWModuleTempMinimumFlux = SubDeviceTunableWhiteAdvanced + ":Ta";

            /// <summary>
            /// Folds to "TWA-0:Enable".
            /// </summary>
            public const string TWEnable = SubDeviceTunableWhiteAdvanced + ":Enable";
            /// <summary>
            /// Bare names from here to ModuleTempMinimumFlux. Several are the suffix of a prefixed
            /// const above: RatedCurrentofLEDCH1 is "Nominalcurrent-Led0", while
            /// TWRatedCurrentofLEDCH1 is "TWA-0:Nominalcurrent-Led0".
            /// </summary>
            public const string MinimumRatedDimmingLevel = "MinimumRatedDimmingLevel";
            public const string RealMinimumOutputCurrent = "RealMinimumOutputCurrent";
            public const string MaxCurent = "MaxJoinedCurrent";
            /// <summary>
            /// Uses "LedModule" as the prefix, with no sub-device index.
            /// </summary>
            public const string TWLEDModuleOperatingModesProperty = "LedModule:Mode";
            public const string RatedCurrentofLEDCH1 = "Nominalcurrent-Led0";
            public const string RatedCurrentofLEDCH2 = "Nominalcurrent-Led1";
            public const string LuminousFluxCH1 = "Flux-Led0";
            public const string LuminousFluxCH2 = "Flux-Led1";
            public const string ColourCoordinateXCH1 = "X-Led0";
            public const string ColourCoordinateXCH2 = "X-Led1";
            public const string ColourCoordinateYCH1 = "Y-Led0";
            public const string ColourCoordinateYCH2 = "Y-Led1";
            public const string ModuleTempNominalFluxCH1 = "Tmod_Ch0";
            public const string ModuleTempNominalFluxCH2 = "Tmod_Ch1";
            public const string ModuleTempMinimumFlux = "Ta";
            public const string TWATWFlags = SubDeviceTunableWhiteAdvanced + ":TWFlags";
            public const string TWACCTcorrection = SubDeviceTunableWhiteAdvanced + ":CCTcorrection";
            /// <summary>
            /// Coefficient keys come in K0, K1 and K2 triples for each LED channel, Led0 and Led1,
            /// and each relation: flux, X and Y against current and against temperature, 36 keys in
            /// all. Each is folded to one constant string at compile time.
            /// </summary>
            public const string TWFluxvscurrentK0Led0 = SubDeviceTunableWhiteAdvanced + ":Flux-vs-current-K0-Led0";
            public const string TWFluxvscurrentK1Led0 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_current_K1_Led0";
            public const string TWFluxvscurrentK2Led0 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_current_K2_Led0";
            public const string TWFluxvscurrentK0Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_current_K0_Led1";
            public const string TWFluxvscurrentK1Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_current_K1_Led1";
            public const string TWFluxvscurrentK2Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_current_K2_Led1";
            public const string TWFluxvstempK0Led0 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K0_Led0";
            public const string TWFluxvstempK1Led0 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K1_Led0";
            public const string TWFluxvstempK2Led0 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K2_Led0";
            public const string TWFluxvstempK0Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K0_Led1";
            public const string TWFluxvstempK1Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K1_Led1";
            public const string TWFluxvstempK2Led1 = SubDeviceTunableWhiteAdvanced + ":Flux_vs_temp_K2_Led1";
            public const string TWXvstempK0Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K0_Led0";
            public const string TWXvstempK1Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K1_Led0";
            public const string TWXvstempK2Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K2_Led0";
            public const string TWYvstempK0Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K0_Led0";
            public const string TWYvstempK1Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K1_Led0";
            public const string TWYvstempK2Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K2_Led0";
            public const string TWXvstempK0Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K0_Led1";
            public const string TWXvstempK1Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K1_Led1";
            public const string TWXvstempK2Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_temp_K2_Led1";
            public const string TWYvstempK0Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K0_Led1";
            public const string TWYvstempK1Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K1_Led1";
            public const string TWYvstempK2Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_temp_K2_Led1";
            public const string TWXvscurrentK0Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K0_Led0";
            public const string TWXvscurrentK1Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K1_Led0";
            public const string TWXvscurrentK2Led0 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K2_Led0";
            public const string TWYvscurrentK0Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K0_Led0";
            public const string TWYvscurrentK1Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K1_Led0";
            public const string TWYvscurrentK2Led0 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K2_Led0";
            public const string TWXvscurrentK0Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K0_Led1";
            public const string TWXvscurrentK1Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K1_Led1";
            public const string TWXvscurrentK2Led1 = SubDeviceTunableWhiteAdvanced + ":X_vs_current_K2_Led1";
            public const string TWYvscurrentK0Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K0_Led1";
            public const string TWYvscurrentK1Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K1_Led1";
            public const string TWYvscurrentK2Led1 = SubDeviceTunableWhiteAdvanced + ":Y_vs_current_K2_Led1";
            /// <summary>
            /// Keys for ambient temperature and two thermal resistances. TWATa and
            /// TWModuleTempMinimumFlux hold the same text, "TWA-0:Ta".
            /// </summary>
            public const string TWATa = SubDeviceTunableWhiteAdvanced + ":Ta";
            public const string TWARthas = SubDeviceTunableWhiteAdvanced + ":Rth_as";
            public const string TWARthjs = SubDeviceTunableWhiteAdvanced + ":Rth_js";

            /// <summary>
            /// Bare names tagged "-CH1"/"-CH2" rather than Led0/Led1, for parallel string count and
            /// LEDs per string on each channel.
            /// </summary>
            public const string ParallelLEDstringsperLEDChannelCH1 = "ParallelLEDstringsperLED-Channel-CH1";
            public const string ParallelLEDstringsperLEDChannelCH2 = "ParallelLEDstringsperLED-Channel-CH2";
            public const string LEDInOneStringperLEDChannelCH1 = "LEDInOneStringperLED-Channel-CH1";
            public const string LEDInOneStringperLEDChannelCH2 = "LEDInOneStringperLED-Channel-CH2";
            public const string ThermalResistanceJunction = "ThermalResistanceJunction";
            /// <summary>
            /// Current-side Min/Med/Max triples per channel for rated current, luminous flux, X and
            /// Y colour coordinates, and forward voltage.
            /// </summary>
            public const string RatedCurrentOfLedMinCH1 = "RatedCurrentOfLedMin-CH1";
            public const string RatedCurrentOfLedMedCH1 = "RatedCurrentOfLedMed-CH1";
            public const string RatedCurrentOfLedMaxCH1 = "RatedCurrentOfLedMax-CH1";
            public const string RatedCurrentOfLedMinCH2 = "RatedCurrentOfLedMin-CH2";
            public const string RatedCurrentOfLedMedCH2 = "RatedCurrentOfLedMed-CH2";
            public const string RatedCurrentOfLedMaxCH2 = "RatedCurrentOfLedMax-CH2";
            public const string LuminousFluxCurrentMinCH1 = "LuminousFlux-Current-Min-CH1";
            public const string LuminousFluxCurrentMedCH1 = "LuminousFlux-Current-Med-CH1";
            public const string LuminousFluxCurrentMaxCH1 = "LuminousFlux-Current-Max-CH1";
            public const string LuminousFluxCurrentMinCH2 = "LuminousFlux-Current-Min-CH2";
            public const string LuminousFluxCurrentMedCH2 = "LuminousFlux-Current-Med-CH2";
            public const string LuminousFluxCurrentMaxCH2 = "LuminousFlux-Current-Max-CH2";
            public const string ColourCoordinateCurrentXMinCH1 = "ColourCoordinate-Current-X-Min-CH1";
            public const string ColourCoordinateCurrentXMedCH1 = "ColourCoordinate-Current-X-Med-CH1";
            public const string ColourCoordinateCurrentXMaxCH1 = "ColourCoordinate-Current-X-Max-CH1";
            public const string ColourCoordinateCurrentXMinCH2 = "ColourCoordinate-Current-X-Min-CH2";
            public const string ColourCoordinateCurrentXMedCH2 = "ColourCoordinate-Current-X-Med-CH2";
            public const string ColourCoordinateCurrentXMaxCH2 = "ColourCoordinate-Current-X-Max-CH2";
            public const string ColourCoordinateCurrentYMinCH1 = "ColourCoordinate-Current-Y-Min-CH1";
            public const string ColourCoordinateCurrentYMedCH1 = "ColourCoordinate-Current-Y-Med-CH1";
            public const string ColourCoordinateCurrentYMaxCH1 = "ColourCoordinate-Current-Y-Max-CH1";
            public const string ColourCoordinateCurrentYMinCH2 = "ColourCoordinate-Current-Y-Min-CH2";
            public const string ColourCoordinateCurrentYMedCH2 = "ColourCoordinate-Current-Y-Med-CH2";
            public const string ColourCoordinateCurrentYMaxCH2 = "ColourCoordinate-Current-Y-Max-CH2";
            public const string ForwardVoltageMinCH1 = "ForwardVoltage-Min-CH1";
            public const string ForwardVoltageMedCH1 = "ForwardVoltage-Med-CH1";
            public const string ForwardVoltageMaxCH1 = "ForwardVoltage-Max-CH1";
            public const string ForwardVoltageMinCH2 = "ForwardVoltage-Min-CH2";
            public const string ForwardVoltageMedCH2 = "ForwardVoltage-Med-CH2";
            public const string ForwardVoltageMaxCH2 = "ForwardVoltage-Max-CH2";

            /// <summary>
            /// The rated voltage names end in "LEDCH1"/"LEDCH2" with no hyphen, unlike the "-CH1"
            /// names around them.
            /// </summary>
            public const string RatedVoltageLEDCH1 = "RatedVoltageLEDCH1";
            public const string RatedVoltageLEDCH2 = "RatedVoltageLEDCH2";


            /// <summary>
            /// Temperature-side Min/Med/Max triples per channel for temperature, luminous flux and
            /// the X and Y colour coordinates.
            /// </summary>
            public const string TemperatureMinCH1 = "Temperature-Min-CH1";
            public const string TemperatureMedCH1 = "Temperature-Med-CH1";
            public const string TemperatureMaxCH1 = "Temperature-Max-CH1";
            public const string TemperatureMinCH2 = "Temperature-Min-CH2";
            public const string TemperatureMedCH2 = "Temperature-Med-CH2";
            public const string TemperatureMaxCH2 = "Temperature-Max-CH2";
            public const string LuminousFluxTemperatureMinCH1 = "LuminousFlux-Temperature-Min-CH1";
            public const string LuminousFluxTemperatureMedCH1 = "LuminousFlux-Temperature-Med-CH1";
            public const string LuminousFluxTemperatureMaxCH1 = "LuminousFlux-Temperature-Max-CH1";
            public const string LuminousFluxTemperatureMinCH2 = "LuminousFlux-Temperature-Min-CH2";
            public const string LuminousFluxTemperatureMedCH2 = "LuminousFlux-Temperature-Med-CH2";
            public const string LuminousFluxTemperatureMaxCH2 = "LuminousFlux-Temperature-Max-CH2";
            public const string ColourCoordinateTemperatureXMinCH1 = "ColourCoordinate-Temperature-X-Min-CH1";
            public const string ColourCoordinateTemperatureXMedCH1 = "ColourCoordinate-Temperature-X-Med-CH1";
            public const string ColourCoordinateTemperatureXMaxCH1 = "ColourCoordinate-Temperature-X-Max-CH1";
            public const string ColourCoordinateTemperatureXMinCH2 = "ColourCoordinate-Temperature-X-Min-CH2";
            public const string ColourCoordinateTemperatureXMedCH2 = "ColourCoordinate-Temperature-X-Med-CH2";
            public const string ColourCoordinateTemperatureXMaxCH2 = "ColourCoordinate-Temperature-X-Max-CH2";
            public const string ColourCoordinateTemperatureYMinCH1 = "ColourCoordinate-Temperature-Y-Min-CH1";
            public const string ColourCoordinateTemperatureYMedCH1 = "ColourCoordinate-Temperature-Y-Med-CH1";
            public const string ColourCoordinateTemperatureYMaxCH1 = "ColourCoordinate-Temperature-Y-Max-CH1";
            public const string ColourCoordinateTemperatureYMinCH2 = "ColourCoordinate-Temperature-Y-Min-CH2";
            public const string ColourCoordinateTemperatureYMedCH2 = "ColourCoordinate-Temperature-Y-Med-CH2";
            public const string ColourCoordinateTemperatureYMaxCH2 = "ColourCoordinate-Temperature-Y-Max-CH2";
            /// <summary>
            /// Bare names; MPCTunableWhite uses the different names "CtPhysCoolest" and
            /// "CtPhysWarmest".
            /// </summary>
            public const string PhysicalCoolest = "PhysicalCoolest";
            public const string PhysicalWarmest = "PhysicalWarmest";
        }

        /// <summary>
        /// Luminaire identification keys in Bank1. SubDeviceLuminaireInfo has the same text as
        /// Bank1.Bank1Name, but the two consts are separate.
        /// </summary>
        public class MPCLuminaireInfo
        {
            public const string SubDeviceLuminaireInfo = "Bank1";
            public const string PropOemGtin = "Bank1:OEMGTIN";
            public const string PropOemIdentification = "Bank1:OEMIdentification";
            public const string PropContentFormatVersion = "Bank1:ContentFormatVersion";
            public const string PropVendorSpecificContent = "Bank1:VendorSpecificContent";
        }
        /// <summary>
        /// Luminaire info sub-devices of types 0 to 3, each with the prefix "LuminaireInfo-n" and
        /// its own property set.
        /// </summary>
        public class MPCLuminaireInfoType0
        {
            public const string PropLumInfo0 = "LuminaireInfo-0";
            /// <summary>
            /// Type 0 holds only the additional-info key.
            /// </summary>
            public const string PropLumInfo0AdditionalLumInfo = "LuminaireInfo-0:AdditionalLuminaireInfo";
        }
        public class MPCLuminaireInfoType1
        {
            public const string PropLumInfo1 = "LuminaireInfo-1";
            public const string PropLumInfo1NominalInputPower = "LuminaireInfo-1:NominalInputPower";
            public const string PropLumInfo1MinimumACMainsVoltage = "LuminaireInfo-1:MinimumACMainsVoltage";
            public const string PropLumInfo1MaximumACMainsVoltage = "LuminaireInfo-1:MaximumACMainsVoltage";
            public const string PropLumInfo1InputErrorNominal = "LuminaireInfo-1:InputErrorNominal";
            public const string PropLumInfo1InputErrorPhysicalMin = "LuminaireInfo-1:InputErrorPhysicalMin";
            /// <summary>
            /// Three dim-level keys named by power factor, PF9, PF8 and PF7.
            /// </summary>
            public const string PropLumInfo1DimAtPF9 = "LuminaireInfo-1:DimAtPF9";
            public const string PropLumInfo1DimAtPF8 = "LuminaireInfo-1:DimAtPF8";
            public const string PropLumInfo1DimAtPF7 = "LuminaireInfo-1:DimAtPF7";
            public const string PropLumInfo1LuminaireConfiguration0 = "LuminaireInfo-1:LuminaireConfiguration0";
            public const string PropLumInfo1LuminaireConfiguration1 = "LuminaireInfo-1:LuminaireConfiguration1";
            public const string PropLumInfo1LuminaireConfigurationReserved = "LuminaireInfo-1:LuminaireConfigurationReserved";
            public const string PropLumInfo1AdditionalLuminaireConfig = "LuminaireInfo-1:AdditionalLuminaireConfig";
            public const string PropLumInfo1LightOutput = "LuminaireInfo-1:LightOutput";
            public const string PropLumInfo1ColorTemperature = "LuminaireInfo-1:ColorTemperature";
            public const string PropLumInfo1DistributionType = "LuminaireInfo-1:DistributionType";
            public const string PropLumInfo1AdditionalLuminaireInfo = "LuminaireInfo-1:AdditionalLuminaireInfo";
            public const string PropLumInfo1Optional = "LuminaireInfo-1:Optional";
        }
        public class MPCLuminaireInfoType2
        {
            /// <summary>
            /// Type 2 shares some suffixes, such as ExpectedBallastLifeTime, with Bank207, but not
            /// its prefix.
            /// </summary>
            public const string PropLumInfo2 = "LuminaireInfo-2";
            public const string PropLumInfo2MaxInputPower = "LuminaireInfo-2:MaxInputPower";
            public const string PropLumInfo2InitialLuminiousFlux = "LuminaireInfo-2:InitialLuminiousFlux";
            public const string PropLumInfo2CorrelatedColorTemp = "LuminaireInfo-2:CorrelatedColorTemp";
            public const string PropLumInfo2ColorRenderingIndex = "LuminaireInfo-2:ColorRenderingIndex";
            public const string PropLumInfo2ExpectedLightSourceLifeTime = "LuminaireInfo-2:ExpectedLightSourceLifeTime";
            public const string PropLumInfo2ExpectedBallastLifeTime = "LuminaireInfo-2:ExpectedBallastLifeTime";
            public const string PropLumInfo2MaxLightSourceSwitchingDimming = "LuminaireInfo-2:MaxLightSourceSwitchingDimming";
            public const string PropLumInfo2InputPowerError = "LuminaireInfo-2:InputPowerError";
            public const string PropLumInfo2MinInputACVoltage = "LuminaireInfo-2:MinInputACVoltage";
            public const string PropLumInfo2MaxInputACVoltage = "LuminaireInfo-2:MaxInputACVoltage";
            public const string PropLumInfo2AdditionalLuminaireInfo = "LuminaireInfo-2:AdditionalLuminaireInfo";
            public const string PropLumInfo2MaxAllowedDriverTemp = "LuminaireInfo-2:MaxAllowedDriverTemp";
            public const string PropLumInfo2Optional = "LuminaireInfo-2:Optional";
        }
        public class MPCLuminaireInfoType3
        {
            public const string PropLumInfo3 = "LuminaireInfo-3";
            /// <summary>
            /// Type 3 splits the manufacture date into separate year and week keys.
            /// </summary>
            public const string PropLumInfo3LuminaireYearOfManufacture = "LuminaireInfo-3:LuminaireYearOfManufacture";
            public const string PropLumInfo3LuminaireWeekOfManufacture = "LuminaireInfo-3:LuminaireWeekOfManufacture";
            public const string PropLumInfo3NominalInputPower = "LuminaireInfo-3:NominalInputPower";
            public const string PropLumInfo3PowerAtMinimumDimLevel = "LuminaireInfo-3:PowerAtMinimumDimLevel";
            public const string PropLumInfo3NominalMinimumAcMainsVoltage = "LuminaireInfo-3:NominalMinimumACMainsVoltage";
            public const string PropLumInfo3NominalMaximumAcMainsVoltage = "LuminaireInfo-3:NominalMaximumACMainsVoltage";
            public const string PropLumInfo3NominalLightOutput = "LuminaireInfo-3:NominalLightOutput";
            public const string PropLumInfo3ColorRenderingIndex = "LuminaireInfo-3:ColorRenderingIndex";
            public const string PropLumInfo3CorrelatedColorTemperature = "LuminaireInfo-3:CorrelatedColorTemperature";
            public const string PropLumInfo3LightDistributionType = "LuminaireInfo-3:LightDistributionType";
            public const string PropLumInfo3LuminaireColor = "LuminaireInfo-3:LuminaireColor";
            public const string PropLumInfo3AdditionalLuminaireInfo = "LuminaireInfo-3:AdditionalLuminaireInfo";
            
        }

        /// <summary>
        /// Dimming keys under "DimmingA-0". The ":DimmingCurve" suffix also appears under
        /// "DALI-DT6-0" in MPCBaseDeviceTypeDT6.
        /// </summary>
        public class MPCDimming
        {
            public const string SubDeviceDimming = "DimmingA-0";
            public const string PropDimmingLevel = "DimmingA-0:MinDimLevel";
            public const string PropDimmingCurve = "DimmingA-0:DimmingCurve";
        }

        /// <summary>
        /// Dexal enable under "DexalA-0". MPCDexal implements the same interface under
        /// "DexalPSU-0".
        /// </summary>
        public class MPCDexalPSU : IDexalPSU
        {
            public const string SubDeviceDexal = "DexalA-0";
            public string PropDexalEnable
            {
                get
                {
                    return SubDeviceDexal + ":Enable";
                }
            }
        }
        /// <summary>
        /// Feature module keys whose prefixes ("Global", "OpsCur2", "DaliSet", "TDCF", "TD") carry
        /// no "-n" index.
        /// </summary>
        public class FeatureModuleInformation
        {
            public const string ModuleNoOfChannelEnabled = "Global:Instances";
            public const string ModuleChannelGroup1Name = "Global:Group1";
            public const string ModuleChannelGroup2Name = "Global:Group2";
            public const string ModuleOpsCurMode = "OpsCur2:Mode";
            public const string ModuleDaliSetMode = "DaliSet:Mode";
            public const string ModuleTDCFMode = "TDCF:Mode";
            public const string ModuleTDMode = "TD:Mode";
        }
        /// <summary>
        /// Implements both IDimToDark and IGeneralFeatureModuleInterface over one "GFM-1"
        /// sub-device, so one instance can serve either interface.
        /// </summary>
        public class MPCDALIConfig : IDimToDark, IGeneralFeatureModuleInterface
        {
            public const string SubDeviceMPCDALIConfig = "GFM-1";
            /// <summary>
            /// Device-config and auto-addressing keys outside both interfaces, reachable only as
            /// consts of this class.
            /// </summary>
            public const string GFMDeviceConfigPropertyName = "GFM-1:DeviceConfig";
            public const string GFMDaliAutoAddressingPropertyName = "GFM-1:DaliAutoAddressing";
            /// <summary>
            /// The enable suffix here is "D2DConfig-Enable"; MPCDimToDark uses "Config-Enable"
            /// under "D2D-0".
            /// </summary>
            public string PropD2DConfigEnable
            {
                get
                {
                    return SubDeviceMPCDALIConfig + ":D2DConfig-Enable";
                }
            }

            public string PropSSOModeAllowed
            {
                get
                {
                    return SubDeviceMPCDALIConfig + ":SSOMode-Allowed";
                }

            }

            public string PropSSOModeEnable
            {
                get
                {
                    return SubDeviceMPCDALIConfig + ":SSOMode-Enable";
                }

            }

            public string PropSSOModeTime
            {
                get
                {
                    return SubDeviceMPCDALIConfig + ":SSOMode-Time";
                }
            }

            public string PropSubDevicePgmName
            {
                get
                {
                    return SubDeviceMPCDALIConfig;
                }
            }
        }

        /// <summary>
        /// PWM output keys under "PwmOut-0", written out in full rather than built from
        /// SubDeviceName.
        /// </summary>
        public class MPCPWMOut
        {
            public const string SubDeviceName = "PwmOut-0";
            public const string PWMPeriod = "PwmOut-0:PwmPeriod";
            public const string PWMPulsWidth = "PwmOut-0:PwmPulsWidth";
            public const string PWMConfig = "PwmOut-0:PwmConfig";
        }

        /// <summary>
        /// Configuration lock under "PwmConfig-0", the same sub-device used by MPCPWMTuningFactor
        /// and MPCPWMOTConfig. Keys are built from the const, so changing it moves all five results
        /// together.
        /// </summary>
        public class MPCPWMConfigurationLock : IConfigurationLock
        {
            public const string SubDeviceConfigurationLock = "PwmConfig-0";
            public string ConfigurationLockMasterPWD
            {
                get { return SubDeviceConfigurationLock + ":MasterPwd"; }

            }
            public string ConfiguruationLockPermService
            {
                get { return SubDeviceConfigurationLock + ":PermService"; }

            }
            public string ConfiguruationLockPermUser
            {
                get { return SubDeviceConfigurationLock + ":PermUser"; }

            }
            public string ConfiguruationLockServicePwd
            {
                get { return SubDeviceConfigurationLock + ":ServicePwd"; }

            }
            public string ConfigurationLockSubdeviceName
            {
                get { return SubDeviceConfigurationLock; }

            }
        }

        /// <summary>
        /// Tuning factor variant with string.Empty for enable and reference lumen output; the limit
        /// and value keys keep the TF-0 suffixes under "PwmConfig-0".
        /// </summary>
        public class MPCPWMTuningFactor : ITuningFactorInterface
        {
            public const string SubDeviceName = "PwmConfig-0";
            public string TuningFactorEnabled
            {
                get { return string.Empty; }

            }
            public string TuningfactorMaximumLimit
            {
                get { return SubDeviceName + ":MaximumTuningFactor"; }
            }

            public string TuningFactorMinimumLimit
            {
                get { return SubDeviceName + ":MinimumTuningFactor"; }
            }

            public string TuningFactorMPCProperty
            {
                get { return SubDeviceName + ":TuningFactor"; }

            }

            public string TuningFactorReferenceLumenOutput
            {
                get { return string.Empty; }

            }
        }

        /// <summary>
        /// PWM operating-current variant. CsmMinimumNominalCurrent and CsmNominalCurrent both
        /// return "PwmConfig-0:DefaultOpCurrent", unlike the other IOTConfig classes, which return
        /// the bare "RatedNominalCurrent" for the first.
        /// </summary>
        public class MPCPWMOTConfig : IOTConfig
        {
            public const string SubDeviceName = "PwmConfig-0";
            public string CsmCmdBit0
            {
                // The enable suffix here is ":EnableLEDset", different from OpsCur-0's
                // ":EnableLEDSetMode".
                get { return SubDeviceName + ":EnableLEDset"; }

            }
            public string CsmCmdBit1
            {
                get { return string.Empty; }

            }
            public string CsmInterfaceLEDSet
            {
                get { return string.Empty; }

            }
            public string CsmInterfaceLEDSet2
            {
                get { return "2"; }

            }
            public string CsmMinimumNominalCurrent
            {
                get { return SubDeviceName + ":DefaultOpCurrent"; }

            }
            public string CsmMinRatedDimmingLevel
            {
                get { return string.Empty; }

            }
            public string CsmNominalCurrent
            {
                get { return SubDeviceName + ":DefaultOpCurrent"; }

            }
            public string CsmRealMinimumOutputCurrentPgmName
            {
                get { return string.Empty; }

            }
            public string CsmSoftSwitchOff
            {
                get { return string.Empty; }

            }
            public string CsmTuningFactor
            {
                get { return string.Empty; }

            }
            public string Password
            {
                get { return string.Empty; }

            }
            public string Subdevicename
            {
                get { return SubDeviceName; }
            }
        }

        /// <summary>
        /// PWM dimming-mode keys for the "TWA-0" sub-device. MPCPWMDimmingModesOTConfig has the
        /// same layout under "OTConfig-3".
        /// </summary>
        public class MPCPWMDimmingModesTW : IPWMDimmingModes
        {
            public const string SubDeviceName = "TWA-0";
            public string AnalogDimmingThreshold
            {
                // A bare name, identical in both IPWMDimmingModes classes, so only PWMThreshold
                // changes between them.
                get { return "PWM-AnalogDimmingThresholdCurrent"; }

            }
            public string PWMThreshold
            {
                // Folds at compile time to "TWA-0:PWM-Threshold".
                get { return SubDeviceName + ":" + "PWM-Threshold"; }
            }
        }

        /// <summary>
        /// The same "OTConfig-3" prefix as MPCOTConfig34DIM.SubDeviceName, kept as a separate
        /// const.
        /// </summary>
        public class MPCPWMDimmingModesOTConfig : IPWMDimmingModes
        {
            public const string SubDeviceName = "OTConfig-3";
            public string AnalogDimmingThreshold
            {
                get { return "PWM-AnalogDimmingThresholdCurrent"; }

            }
            public string PWMThreshold
            {
                get { return SubDeviceName + ":" + "PWM-Threshold"; }
            }
        }

        /// <summary>
        /// The second IDexalPSU class, under "DexalPSU-0".
        /// </summary>
        public class MPCDexal : IDexalPSU
        {
            public const string SubDeviceName = "DexalPSU-0";

            public string PropDexalEnable
            {
                get { return SubDeviceName + ":Enable"; }

            }
        }

        /// <summary>
        /// Dim-to-warm keys: an enable key plus four pairs, DimLevelN with CCTLevelN for N from 0
        /// to 3, each folded to a single constant.
        /// </summary>
        public class MPCDimtoWarm
        {
            public const string SubDeviceName = "D2W-0";
            public const string DimtoWarmEnable = SubDeviceName + ":Enable";
            public const string DimtoWarmDimLevel0 = SubDeviceName + ":DimLevel0";
            public const string DimtoWarmDimLevel1 = SubDeviceName + ":DimLevel1";
            public const string DimtoWarmDimLevel2 = SubDeviceName + ":DimLevel2";
            public const string DimtoWarmDimLevel3 = SubDeviceName + ":DimLevel3";
            public const string DimtoWarmColourTemepratureLevel0 = SubDeviceName + ":CCTLevel0";
            public const string DimtoWarmColourTemepratureLevel1 = SubDeviceName + ":CCTLevel1";
            public const string DimtoWarmColourTemepratureLevel2 = SubDeviceName + ":CCTLevel2";
            public const string DimtoWarmColourTemepratureLevel3 = SubDeviceName + ":CCTLevel3";
        }

        /// <summary>
        /// 2DIM astro keys under "AstroA-0", the same prefix TwoDimAstro writes literally.
        /// </summary>
        public static class MPC2DimAstroDIM
        {
            public const string SubDeviceAstroDIM = "AstroA-0";
            /// <summary>
            /// The 2DIM enable key is ":Enable", while the Astro-1 and Astro-2 enable keys use
            /// ":Control-AstroEnable".
            /// </summary>
            public const string PropAstroEnable = SubDeviceAstroDIM + ":Enable";
            public const string PropSwitchOFFEnable = SubDeviceAstroDIM + ":EnableSwitchOff";
        }

        /// <summary>
        /// 4DIM astro keys as consts. Most equal the text of a FourDimAstro getter, so the two
        /// classes stay in step only if both are edited.
        /// </summary>
        public static class MPC4DimAstroDIM
        {
            public const string SubDeviceAstroDIM = "Astro-1";
            /// <summary>
            /// Bare "OpMode", without the "LANVIDOR:" prefix ThreeDIMMemeoryBank uses.
            /// </summary>
            public const string OpMode = "OpMode";
            public const string PropAstroDimFadeTime = SubDeviceAstroDIM + ":AstroDIMFadeTime";
            /// <summary>
            /// PropAstroDimLevel41 to 44 fold to "Astro-1:DimLevel1" to "Astro-1:DimLevel4"; the
            /// last digit of each const name is the level number.
            /// </summary>
            public const string PropAstroDimLevel41 = SubDeviceAstroDIM + ":DimLevel1";
            public const string PropAstroDimLevel42 = SubDeviceAstroDIM + ":DimLevel2";
            public const string PropAstroDimLevel43 = SubDeviceAstroDIM + ":DimLevel3";
            public const string PropAstroDimLevel44 = SubDeviceAstroDIM + ":DimLevel4";
            /// <summary>
            /// A bare name joined without a colon, so it does not split into a sub-device and a
            /// property like the keys around it.
            /// </summary>
            public const string Prop3DIMDimLevelSwitchOff = "LANVIDORDimLevelSwitchOff";
            public const string PropAstroDimSwitchOffFadeTime = SubDeviceAstroDIM + ":SwitchOFFFadeTime";
            public const string PropAstroDimSwitchOnFadeTime = SubDeviceAstroDIM + ":StartupFadeTime";
            public const string PropAstroEnable = SubDeviceAstroDIM + ":Control-AstroEnable";
        }

        /// <summary>
        /// Auxiliary output voltage key under "Vaux-0".
        /// </summary>
        public static class MPCAuxiliaryOutput
        {
            public const string DeviceAuxiliaryOutput = "Vaux-0";
            public const string PropAuxiliaryOutputVoltage = DeviceAuxiliaryOutput + ":AuxiliaryOutputVoltage";
        }

        /// <summary>
        /// Driver guard keys. The first four repeat the literal "DG-0" instead of reading
        /// SubDeviceDriverGuard, and the last two are bare names.
        /// </summary>
        public static class MPCDriverGuard
        {
            public const string PropDGEnableDriverGuard = "DG-0" + ":Enable";
            public const string PropDGPowerDeratingLevel = "DG-0" + ":PowerDeratingLevel";
            public const string PropDGPrestartDerating = "DG-0" + ":PrestartDerating";
            public const string PropDGDeratingLevel = "DG-0" + ":DeratingLevel";
            public const string PropDGRatedPower = "RatedPower";
            public const string PropDGOverPowerShutDown = "OverPowerShutDown";
            public const string SubDeviceDriverGuard = "DG-0";
        }

        /// <summary>
        /// Emergency keys under "Emergency-0". The three suffixes also appear under "QTiConfig-0"
        /// in MPCQTIConfig.
        /// </summary>
        public static class MPCEmergency
        {
            public const string SubDeviceEmergency = "Emergency-0";
            public const string PropDaliParamLock = SubDeviceEmergency + ":ConfigLock-DaliParamLock";
            public const string PropDCLevelLock = SubDeviceEmergency + ":ConfigLock-DCLightLevelLock";
            public const string PropDCLightLevel = SubDeviceEmergency + ":DCLightLevel";
        }

        /// <summary>
        /// Prefixed lamp counter key. MPCConstantLumenMemoryBank.PropLampOperatingValue returns
        /// only the bare suffix.
        /// </summary>
        public static class MPCInfoPageMemoryBank
        {
            public const string DeviceLampOperatingTime= "Info-0";
            /// <summary>
            /// Folds to "Info-0:LampOperationCounter".
            /// </summary>
            public const string PropLampOperatingValue = DeviceLampOperatingTime + ":LampOperationCounter";
        }

        /// <summary>
        /// Presence detection keys under "PD-0". SubDevicePresenceDetection is declared last, which
        /// C# allows for const fields because they are compile-time constants, so the order of
        /// these lines has no effect on their values.
        /// </summary>
        public static class MPCPresenceDetection
        {
            /// <summary>
            /// PresenceDetectionControl and PresenceDetectionEnable hold the same text,
            /// "PD-0:Control-PDEnable".
            /// </summary>
            public const string PresenceDetectionControl = SubDevicePresenceDetection + ":Control-PDEnable";
            public const string PresenceDetectionEnable = SubDevicePresenceDetection + ":Control-PDEnable";
            public const string PresenceDetectionEndFadeTime = SubDevicePresenceDetection + ":EndFadeTime";
            public const string PresenceDetectionHoldTime = SubDevicePresenceDetection + ":HoldTime";
            public const string PresenceDetectionLevel = SubDevicePresenceDetection + ":PDLevel";
            public const string PresenceDetectionMultipurposeCenter = SubDevicePresenceDetection + ":MultipurposeCenter";
            public const string PresenceDetectionMultipurposeCenterVersion = SubDevicePresenceDetection + ":MultipurposeCenterVersion";
            public const string PresenceDetectionStartFadeTime = SubDevicePresenceDetection + ":StartFadeTime";
            public const string SubDevicePresenceDetection = "PD-0";
            
        }

        /// <summary>
        /// QTI configuration keys. Each joins the prefix, ":" and a name in three parts, still
        /// folded to one constant at compile time.
        /// </summary>
        public static class MPCQTIConfig
        {
            public const string SubDeviceLampEnergySaving = "QTiConfig-0";
            public const string PropActivateBurnin = SubDeviceLampEnergySaving + ":" + "ConfigLock-BurnInFunc";
            public const string PropBurnInTime = SubDeviceLampEnergySaving + ":" + "BurnInTime";
            public const string PropDaliParamLock = SubDeviceLampEnergySaving + ":" + "ConfigLock-DaliParamLock";
            public const string PropDCLevelLock = SubDeviceLampEnergySaving + ":" + "ConfigLock-DCLightLevelLock";
            public const string PropDCLightLevel = SubDeviceLampEnergySaving + ":" + "DCLightLevel";
            public const string PropLampOperatingMode = SubDeviceLampEnergySaving + ":" + "ConfigLock-EnergySaverLamps";
        }

        /// <summary>
        /// Step-dim keys for "SD-0". DeviceStepDIM1 names "SD-1", but this class has no prefixed
        /// keys for it; SD1SubDevice has them as literals.
        /// </summary>
        public static class MPCStepDim4DimMemoryBank
        {
            public const string DeviceStepDIM0 = "SD-0";
            public const string PropSDEnable = DeviceStepDIM0 + ":Control-SDEnable";
            public const string PropSDEndFadeTime = DeviceStepDIM0 + ":EndFadeTime";
            public const string PropSDHoldTime = DeviceStepDIM0 + ":HoldTime";
            public const string PropSDlevel = DeviceStepDIM0 + ":SDLevel";
            public const string PropSDNominallevel = DeviceStepDIM0 + ":Nominallevel";
            public const string PropSDStartFadeTime = DeviceStepDIM0 + ":StartFadeTime";
            public const string PropSDStartupFadeTime = DeviceStepDIM0 + ":StartupFadeTime";
            public const string DeviceStepDIM1 = "SD-1";
        }

        /// <summary>
        /// 0-10 V dimming keys under "ZeroToTen-0". PropZero2TenEnable uses DeviceZero2Ten before
        /// its declaration, which const fields allow because their values are fixed at compile
        /// time.
        /// </summary>
        public static class MPCZero2Ten
        {
            public const string PropZero2TenEnable = DeviceZero2Ten + ":Enable";
            public const string DeviceZero2Ten = "ZeroToTen-0";
            public const string PropZero2TenMinDimmingLevel = DeviceZero2Ten + ":MinDimmingLevel";
            public const string PropZero2TenMaxDimmingVoltage = DeviceZero2Ten + ":MaxDimmingVoltage";
            public const string PropZero2TenMinDimmingVoltage = DeviceZero2Ten + ":MinDimmingVoltage";
            public const string PropZero2TenMaxDimmingLevel = DeviceZero2Ten + ":MaxDimmingLevel";
            public const string PropZero2TenMinDimmingRange = DeviceZero2Ten + ":MinDimmingRange";
        }
    }
}
