/*
 * Copies a value from a source MPCProperty into a target MPCProperty, picking the copy rule from
 * the value format the target carries: enum, ListOfEnumValues, ListOfExpValues, ListofHexBytes or
 * ScaleValues. Writable targets pass through each format block in turn. Write-only targets go to a
 * separate routine, and any other access type is left unchanged. Source values are read through
 * GetMPCPropertyValue. Enum values the target does not allow are recorded in the shared
 * AutocorrectedProperties map instead of being copied. Scale values are routed to hold-time,
 * thermal protection or general calculation helpers.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.DAL;
using Syrovio.Tuner4TRONIC.DataModel;
using static Syrovio.Tuner4TRONIC.DataModel.MPCDefinitionConstants;
using Syrovio.Tuner4TRONIC.Common;
using System.Runtime.CompilerServices;

namespace Syrovio.Tuner4TRONIC.BL
{
    public partial class CopyFeaturesBL
    {

        /// <summary>
        /// Copies the property with read write access.
        /// </summary>
        /// <param name="mpcPropertyTarget">The mpc property target.</param>
        /// <param name="mpcPropertySource">The mpc property source.</param>
        /// <param name="subdevice">The subdevice.</param>
        /// <param name="instanceSupportedInTarget">The instance supported in target.</param>
        /// <param name="instanceSupportedInSource">The instance supported in source.</param>
        protected void CopyPropertyValuesWithReadWriteAccess(MPCProperty mpcPropertyTarget, MPCProperty mpcPropertySource, string subdevice, int instanceSupportedInTarget, int instanceSupportedInSource)
        {
            // A null AccessType counts as writable here. The "W" branch below is reached only with
            // a non-null value, and any other access type, such as "R", copies nothing.
            if (mpcPropertyTarget.AccessType == null || mpcPropertyTarget.AccessType.Equals("RW") || mpcPropertyTarget.AccessType.Equals("RWL"))
            {

                #region Enum
                if (mpcPropertyTarget.Format.Enum != null)
                {
                    // The plain enum always takes source instance 0 rather than
                    // instanceSupportedInSource, and it is copied without checking the source's
                    // access type. Byte.Parse throws for values outside 0 to 255, such as "300".
                    mpcPropertyTarget.Format.Enum.SetValue = Byte.Parse((GetMPCPropertyValue(mpcPropertySource, 0)).ToString());
                }
                #endregion Enum
                #region ListOfEnums
                if (mpcPropertyTarget.Format.ListOfEnumValues != null && mpcPropertyTarget.Format.ListOfEnumValues.Count() > 0)
                {
                    // The allowed values come from the target instance, so the source value is
                    // checked against what the target supports, not against what the source
                    // supports.
                    List<int> enumValues = mpcPropertyTarget.Format.ListOfEnumValues[instanceSupportedInTarget].EnumValue.Select(x => x.Value).ToList();
                    if (enumValues.Contains(Convert.ToInt32(GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource))))
                    {
                        // When the source's AccessType lacks 'R', an allowed value is left
                        // uncopied, and unlike the else branch nothing is recorded.
                        if (mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R'))
                        {
                            mpcPropertyTarget.Format.ListOfEnumValues[instanceSupportedInTarget].SetValue = Byte.Parse((GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource)).ToString());
                        }
                    }
                    else
                    {
                        // A disallowed value leaves the target unchanged and marks the property as
                        // autocorrected. The ContainsKey guard keeps the first subdevice reported
                        // for a PgmName, because Add would throw on a duplicate key.
                        if (!AutocorrectedProperties.ContainsKey(mpcPropertyTarget.PgmName))
                        {
                            AutocorrectedProperties.Add(mpcPropertyTarget.PgmName, subdevice);
                        }
                    }
                }
                #endregion ListOfEnums
                #region ListOfExp
                if (mpcPropertyTarget.Format.ListOfExpValues != null && mpcPropertyTarget.Format.ListOfExpValues.Count() > 0)
                {
                    // The copy happens only when the values differ and the source is readable.
                    if (mpcPropertyTarget.Format.ListOfExpValues[instanceSupportedInTarget].SetValue != (GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource)))
                    {
                        if (mpcPropertySource.AccessType == null || mpcPropertySource.AccessType.Contains('R'))
                        {
                            mpcPropertyTarget.Format.ListOfExpValues[instanceSupportedInTarget].SetValue = Byte.Parse((GetMPCPropertyValue(mpcPropertySource, instanceSupportedInSource)).ToString());
                        }
                    }
                }
                #endregion ListOfExp
                #region ListOfHex
                if (mpcPropertyTarget.Format.ListofHexBytes != null && mpcPropertyTarget.Format.ListofHexBytes.Count() > 0)
                {
                    // The branch is chosen by each entry's Length, while the splice below measures
                    // the SetValue strings themselves. The source must also have a ListofHexBytes
                    // entry at instanceSupportedInSource.
                    if (mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].Length != mpcPropertySource.Format.ListofHexBytes[instanceSupportedInSource].Length)
                    {
                        // When the hex lengths differ, the source value overwrites the leading
                        // characters and the target keeps its own tail. For example, a source
                        // "AB12" and a target "00000000" give "AB120000". A source value longer
                        // than the target value is cut to the target's length.
                        int index = Math.Min(mpcPropertySource.Format.ListofHexBytes[instanceSupportedInSource].SetValue.Length, mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].SetValue.Length);
                        string newSetValue = mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].SetValue.Substring(index);
                        newSetValue = mpcPropertySource.Format.ListofHexBytes[instanceSupportedInSource].SetValue.Substring(0, index) + newSetValue;
                        mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].SetValue = newSetValue;
                    }
                    else
                    {
                        // When the lengths match, the source string is copied whole. Hex values
                        // skip the readable-source check that the enum-list and ListOfExp blocks
                        // apply.
                        mpcPropertyTarget.Format.ListofHexBytes[instanceSupportedInTarget].SetValue = mpcPropertySource.Format.ListofHexBytes[instanceSupportedInSource].SetValue;
                    }
                    // ActiveRef follows the source whenever hex bytes are copied, whichever branch
                    // ran above.
                    mpcPropertyTarget.Format.ActiveRef = mpcPropertySource.Format.ActiveRef;
                }
                #endregion ListOfHex
                #region ScaleValues
                if (mpcPropertyTarget.Format.ScaleValues != null && mpcPropertyTarget.Format.ScaleValues.Count() > 0)
                {
                    // The DCLightLevelLock property with a fixed range, where Min equals Max (for
                    // example both "1"), is pinned to that bound instead of taking the source
                    // value, and this path does not copy ActiveRef.
                    if (mpcPropertySource.PgmName == "Emergency-0:ConfigLock-DCLightLevelLock"
                         && !string.IsNullOrWhiteSpace(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min)
                         && !string.IsNullOrWhiteSpace(mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max)
                         && mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min == mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Max)
                    {
                        mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].SetValue = mpcPropertyTarget.Format.ScaleValues[instanceSupportedInTarget].Min;
                    }
                    else
                    {
                        mpcPropertyTarget.Format.ActiveRef = mpcPropertySource.Format.ActiveRef;
                        ITouchDIM targetTouchDIM = new MPCTouchDIM("TDiCorridor-0");
                        ITouchDIM sourceTouchDIM = new MPCTouchDIM("TDiCorridor-1");
                        // This path is taken only when the source is named by the corridor-0
                        // CFHoldTime0 and the target by the corridor-1 CFHoldTime0. It returns
                        // early and skips the thermal and general calculations.
                        if (mpcPropertySource.PgmName == targetTouchDIM.CFHoldTime0 && mpcPropertyTarget.PgmName == sourceTouchDIM.CFHoldTime0)
                        {
                            // The increment below works on the object returned by
                            // CreateCopyofObject, and the later copy reads from that object
                            // instead of from mpcPropertySource.
                            MPCProperty mpcPropertySourceObject = mpcPropertySource.CreateCopyofObject(mpcPropertySource);
                            if (mpcPropertySourceObject != null)
                            {
                                var sourceMPCPropertyValue = GetMPCPropertyValue(mpcPropertySourceObject, instanceSupportedInSource);
                                // The fetched value is only tested for null; a null result leaves
                                // the target unchanged.
                                if (sourceMPCPropertyValue != null)
                                {
                                    if (mpcPropertySourceObject.Format != null && mpcPropertySourceObject.Format.ScaleValues != null && mpcPropertySourceObject.Format.ScaleValues.Any())
                                    {
                                        foreach (MPCScale scale in mpcPropertySourceObject.Format.ScaleValues)
                                        {
                                            // Each scale entry's SetValue goes up by one before
                                            // the copy, so "5" becomes "6". A non-numeric SetValue
                                            // makes Convert.ToInt32 throw.
                                            scale.SetValue = (Convert.ToInt32(scale.SetValue) + 1).ToString();
                                        }
                                    }
                                    this.CopySourceMPCPropertySetValueToTargetMPCPropertySetValue(mpcPropertyTarget, mpcPropertySourceObject, subdevice, instanceSupportedInTarget, instanceSupportedInSource);
                                }
                            }
                            return;
                        }

                        IThermalProtectionInterface thermalProtectionInterface = null;
                        // The subdevice name decides which thermal-protection property names are
                        // compared against. Any other subdevice skips both thermal checks.
                        if (subdevice == "ThermProtA-1")
                        {
                            thermalProtectionInterface = new MPCThermalProtectionDEXAL();
                        }
                        else if (subdevice == "ThermProtA-0")
                        {
                            thermalProtectionInterface = new MPCThermalProtection2DIM();
                        }
                        if (thermalProtectionInterface != null)
                        {
                            if (mpcPropertyTarget.PgmName == thermalProtectionInterface.TpmRbStartDerating || mpcPropertyTarget.PgmName == thermalProtectionInterface.TpmRbEndDerating)
                            {
                                // Start and end derating targets are computed by a dedicated
                                // helper and return before the general calculation. The ref
                                // arguments let the helper rebind only this method's parameters;
                                // the caller passed them by value, so its variables stay
                                // unchanged.
                                CalculateThermalProtectionStartAndEndDeratingTime(ref mpcPropertyTarget, ref instanceSupportedInTarget, ref mpcPropertySource, ref instanceSupportedInSource, subdevice);
                                return;
                            }
                        }
                        if (thermalProtectionInterface != null)
                        {
                            if (mpcPropertyTarget.PgmName == thermalProtectionInterface.TpmRbFinalPercentageLevel)
                            {
                                // The final percentage level has its own calculation and also
                                // bypasses the general path.
                                CalculateThermalProtectionDeratingLevelValue(ref mpcPropertyTarget, ref instanceSupportedInTarget, ref mpcPropertySource, ref instanceSupportedInSource, subdevice);
                                return;
                            }
                        }
                        // Every remaining scale-value target ends here, including each case
                        // without a thermal match.
                        this.CalculationOfSetValueForMPCProperties(ref mpcPropertyTarget, ref instanceSupportedInTarget, ref mpcPropertySource, ref instanceSupportedInSource, subdevice);
                    }
                }
                #endregion ScaleValues
            }
            else if (mpcPropertyTarget.AccessType.Equals("W"))
            {
                // Write-only targets get their value from the target alone; neither the source
                // property nor its instance index is used.
                AssignValuesForMPCPropertiesWithWriteOnlyAccess(ref mpcPropertyTarget, ref instanceSupportedInTarget);
            }
        }
    }
}
