/*
 * Builds a shared lookup table that ties named device properties to one command number under the
 * Configuration group and usually another under the Query group. Some entries are also tagged with
 * a gear device type. InitClass fills the static list once, and GetItem searches it by name and
 * command group. The list starts empty, so InitClass must run before GetItem can return anything
 * but null. Most names appear in both groups, so the group is part of the key and the name alone
 * would not pick a single entry.
 */
using System.Collections.Generic;
using System.Linq;

namespace Syrovio.Tuner4TRONIC.Communication
{
    /// <summary>
    /// Every member is static, so all callers share one table and no instance state exists.
    /// </summary>
    public class DaliCommandsContainer
    {
        /// <summary>
        /// Filled only by InitClass and never cleared here, so entries live for the rest of the
        /// process.
        /// </summary>
        private static readonly List<DaliDescriptionItem> DaliDescriptionItemList = new List<DaliDescriptionItem>();
        /// <summary>
        /// Walks the list in insertion order and returns the first entry whose IdText equals the
        /// given name and whose TypeCmdGroup matches, or null when none does. For example, the
        /// "MaxLevel" entry with Configuration carries Cmd_42, while the "MaxLevel" entry with
        /// Query carries Cmd_161.
        /// </summary>
        public static DaliDescriptionItem GetItem(string dalipropertyPgmName, TypeCmdGroup cmdGroup)
        {
            return DaliDescriptionItemList.FirstOrDefault(x => x.IdText == dalipropertyPgmName && x.TypeCmdGroup == cmdGroup);
        }

        public static void InitClass()
        {
        #region DALIPropertyCommand
            // Adding only to an empty list keeps repeated calls from registering duplicates; a
            // second call leaves the table unchanged.
            if (DaliDescriptionItemList.Count == 0)
            {
                #region Level
                // The entries in this block belong to the Configuration group; those given no
                // device type use the overload that takes only name, command and group.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("PowerOnLevel", TypeCmdNr.Cmd_45, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("SystemFailureLevel", TypeCmdNr.Cmd_44, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("MaxLevel", TypeCmdNr.Cmd_42, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("MinLevel", TypeCmdNr.Cmd_43, TypeCmdGroup.Configuration));
                // DimmingCurve and FastFadeTime are tagged GearDeviceType.LED, unlike the level
                // and fade entries around them.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("DimmingCurve", TypeCmdNr.Cmd_227, GearDeviceType.LED, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FadeRate", TypeCmdNr.Cmd_47, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FadeTime", TypeCmdNr.Cmd_46, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FastFadeTime", TypeCmdNr.Cmd_228, GearDeviceType.LED, TypeCmdGroup.Configuration));
                // All three extended fade time names map to SetExtendedFadeTime, so a lookup for
                // any of them yields the same command number.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTime", TypeCmdNr.SetExtendedFadeTime, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTimeBase", TypeCmdNr.SetExtendedFadeTime, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTimeMultiplier", TypeCmdNr.SetExtendedFadeTime, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("OperatingMode", TypeCmdNr.SetOperatingMode, TypeCmdGroup.Configuration));

                // These six colour names all share Cmd_231 and GearDeviceType.Color, so only the
                // name tells them apart.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtPhysCoolest", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtPhysWarmest", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtCoolest", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtWarmest", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("SysFailureColour", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("PowerOnColour", TypeCmdNr.Cmd_231, GearDeviceType.Color, TypeCmdGroup.Configuration));

                // Registered only under Configuration, so a Query lookup for this name returns
                // null.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("STORECOLOURTEMPERATURETcLIMIT", TypeCmdNr.Cmd_242, GearDeviceType.Color, TypeCmdGroup.Configuration));
              
                #endregion Level

                #region Configuration

                // Reuses the names above under the Query group, each with its own command, e.g.
                // PowerOnLevel has Cmd_45 under Configuration but Cmd_163 here.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("PowerOnLevel", TypeCmdNr.Cmd_163, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("SystemFailureLevel", TypeCmdNr.Cmd_164, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("MaxLevel", TypeCmdNr.Cmd_161, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("MinLevel", TypeCmdNr.Cmd_162, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("DimmingCurve", TypeCmdNr.Cmd_238, GearDeviceType.LED, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FadeRate", TypeCmdNr.Cmd_165, TypeCmdGroup.Query));
                // FadeRate and FadeTime both map to Cmd_165 in this group, while their
                // Configuration entries use different commands (Cmd_47 and Cmd_46).
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FadeTime", TypeCmdNr.Cmd_165, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("FastFadeTime", TypeCmdNr.Cmd_253, GearDeviceType.LED, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTime", TypeCmdNr.GetExtendedFadetTime, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTimeBase", TypeCmdNr.GetExtendedFadetTime, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("ExtendedFadeTimeMultiplier", TypeCmdNr.GetExtendedFadetTime, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("OperatingMode", TypeCmdNr.GetOperatingMode, TypeCmdGroup.Query));

                // As with Cmd_231 above, these six colour names share a single query command,
                // Cmd_250.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtPhysCoolest", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtPhysWarmest", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtCoolest", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("CtWarmest", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("SysFailureColour", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("PowerOnColour", TypeCmdNr.Cmd_250, GearDeviceType.Color, TypeCmdGroup.Query));
                
                #endregion Configuration

                #region Query
                // These four names exist only in the Query group and carry GearDeviceType.All, so
                // a Configuration lookup for them returns null.
                DaliDescriptionItemList.Add(new DaliDescriptionItem("QUERYCONTROLGEAR", TypeCmdNr.Cmd_145, GearDeviceType.All, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("QUERYCONTENTDTR", TypeCmdNr.Cmd_152, GearDeviceType.All, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("QUERYCONTENTDTR1", TypeCmdNr.Cmd_156, GearDeviceType.All, TypeCmdGroup.Query));
                DaliDescriptionItemList.Add(new DaliDescriptionItem("QUERYCONTENTDTR2", TypeCmdNr.Cmd_157, GearDeviceType.All, TypeCmdGroup.Query));

                #endregion Query
            }

        #endregion
        }
    }
}
