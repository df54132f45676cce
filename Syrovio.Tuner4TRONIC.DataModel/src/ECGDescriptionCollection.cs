/*
 * Keeps an ordered list of ECG descriptions and exposes it as an IList whose Add runs every entry
 * through AddECG's rules on OT replacement, duplicates, lockable entries and MSK-0 sub-devices.
 * Successful adds, Insert, Remove, RemoveAt and Clear raise a property-change notification for the
 * list. Entries taken out by Remove, RemoveAt or an OT replacement are also reported through the
 * Removed event. Device totals sum each entry's MultiplicityCount and compare it with a cap of 64.
 * The checks on adding a new or dummy device treat the first entry as the master and allow a
 * further entry only while the master stands alone.
 */
#region Using directives

using Newtonsoft.Json.Converters;
using Syrovio.Tuner4TRONIC.Common;
using static Syrovio.Tuner4TRONIC.Common.ApplicationConstants;
using Syrovio.Tuner4TRONIC.Common.Helper;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Colors = System.Windows.Media.Colors;
#endregion
namespace Syrovio.Tuner4TRONIC.DataModel
{
    public class ECGDescriptionCollection : NotificationObject, IList<ECGDescription>
    {
        #region Events
        /// <summary>
        /// Fired with each entry taken out by Remove, RemoveAt or the OT replacement in AddECG;
        /// Clear and the indexer setter do not fire it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly", Justification = "Reviewed and discussed with SYROVIO Quality team and agreed on ignoring")]
        public event Action<ECGDescription> Removed;
        #endregion

        #region Variable

        [Trackable(true)]
        private readonly IList<ECGDescription> list = new List<ECGDescription>();

        #endregion Variable


        #region Constructor
        #endregion Constructor

        #region Properties
        #region TotalAllowedECGs
        /// <summary>
        /// Fixed cap on devices counted by MultiplicityCount, not on list entries;
        /// RemainingAllowedECGs and both add checks compare against it.
        /// </summary>
        public int TotalAllowedECGs { get { return 64; } }
        #endregion

        #region Count
        public int Count
        {
            get { return list.Count; }
        }
        #endregion

        #region IsReadOnly
        public bool IsReadOnly
        {
            // Forwards to the backing List, which as an IList reports false, so the collection
            // stays writable.
            get { return list.IsReadOnly; }
        }
        #endregion IsReadOnly

        #region IsLockable
        public bool IsLockable
        {
            // True as soon as any entry is lockable, false for an empty list; AddECG reads it
            // before the new entry is added.
            get
            {
                if (list != null)
                {
                    if ((list.Any(x => x.IsLockable)))
                    {
                        return true;
                    }
                }
                return false;

            }
        }
        #endregion IsLockable

        #region MultiplicityType
        public MultiplicityType Multiplicity
        {
            get
            {
                // TotalECGs is tested inside the lambda, so an empty list gives Single; otherwise
                // a "*" multiplicity or a total above 1 gives Multiple, e.g. a single entry with
                // MultiplicityCount 2 makes the total 2 and so Multiple.
                if (list.Any(x => (x.MetaData.Multiplicity.Contains("*") || TotalECGs > 1)))
                {
                    return MultiplicityType.Multiple;
                }
                else
                {
                    return MultiplicityType.Single;
                }
            }
        }
        #endregion MultiplicityType

        #region TotalECGs
        public int TotalECGs
        {
            get
            {

                if (list.Any())
                {
                    // Counts devices rather than entries: entries with MultiplicityCount 1 and 3
                    // give 4.
                    return list.Sum(x => x.MetaData.MultiplicityCount);
                }
                return 0;
            }
        }
        #endregion

        #region TotalProgrammableECGs
        public int TotalProgrammableECGs
        {
            get
            {

                if (list.Any())
                {
                    // Same sum over entries flagged IsProgramming only: entries of 1 (programming)
                    // and 3 (not programming) give 1.
                    return list.Where(x => x.IsProgramming).Sum(x => x.MetaData.MultiplicityCount);
                }
                return 0;
            }
        }
        #endregion

        #region RemainingAllowddECGs
        public int RemainingAllowedECGs
        {
            get
            {

                if (list.Any())
                {
                    // With counts 1 and 3 this is 64 - 4 = 60; an empty collection takes the
                    // branch below and returns 0.
                    return TotalAllowedECGs - (list.Sum(x => x.MetaData.MultiplicityCount));
                }
                return 0;
            }
        }
        #endregion

        #region this[int index]
        public ECGDescription this[int index]
        {
            get { return list[index]; }
            // Writes straight to the list: no AddECG rules, no change notification and no Removed
            // event.
            set { list[index] = value; }
        }
        #endregion this[int index]

        #endregion Properties


        #region Methods

        #region AddECG

        /// <summary>
        /// Method to add ECG  
        /// Condition - 1.cannot add a same ECG
        ///             2.cannot add can't have more than one lockable ECG
        ///             3.If ECG is subdevice make sure only subdevice with main device are added and vice versa 
        /// </summary>
        /// <param name="ecgDescription"></param>

        /// <param name="status"></param>
        /// <returns></returns>
        public bool AddECG(ECGDescription ecgDescription, out AddECGStatus status)
        {
            // Preset so every accepting branch returns true with Success; only the rejecting
            // branches overwrite it.
            status = AddECGStatus.Success;

            if (ecgDescription == null)
            {
                status = AddECGStatus.InvalidECG;
                return false;
            }
            else if (ecgDescription.MetaData.InterfaceTypes != null && ecgDescription.MetaData.InterfaceTypes.Contains(ProgInterfaceType.OT) && list.Count() > 0)
            {
                // ToArray takes a snapshot so entries can be removed while looping; each removal
                // fires Removed before the new entry is added.
                foreach (ECGDescription item in list.ToArray())
                {
                    list.Remove(item);
                    RaiseItemRemoved(item);
                }
                list.Add(ecgDescription);
                RaisePropertyChanged(() => list);
                return true;
            }
            else if (list.Any(x => x.Equals(ecgDescription)))
            {
                status = AddECGStatus.DupicateECG;
                return false;
            }
            else if ((list.Count > 0 && IsLockable) || (list.Any(x => x.SubDevices != null && x.SubDevices.Any(y => y.PgmName == "MSK-0"))))
            {
                // A new entry with an MSK-0 sub-device is refused beside a lockable one, e.g. the
                // list holds one lockable entry and the new one lists MSK-0 among its sub-devices.
                if ((ecgDescription.SubDevices != null && ecgDescription.SubDevices.Any(x => x.PgmName == "MSK-0")) && IsLockable)
                {
                    status = AddECGStatus.MultipleSubDeviceMasterNotSupported;
                    return false;
                }
                else if (list.Any(x => x.SubDevices != null && x.SubDevices.Any(y => y.PgmName == "MSK-0")))
                {
                    if (ecgDescription.SubDevices != null && ecgDescription.SubDevices.Any(x => x.Lockable))
                    {
                        status = AddECGStatus.MultipleSubDeviceMasterNotSupported;
                        return false;
                    }
                }
                list.Add(ecgDescription);
                RaisePropertyChanged(() => list);
                return true;
            }
            else
            {
                // Empty list, or no lockable or MSK-0 entry present: added without further checks.
                list.Add(ecgDescription);
                RaisePropertyChanged(() => list);
                return true;
            }
        }
        #endregion  //AddECG

        #region IsOnlyDALIProgrammingAvailable

        /// <summary>
        /// Only in scenario when Mulitiplicity is 2 has to return true
        /// </summary>
        /// <param name="ecgDescription"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool IsOnlyDALIProgrammingAvailable(ECGDescription ecgDescription, AddECGStatus status)
        {
            // True only when the add succeeded, some entry has DALI, DALI2 or TouchDIM, and the
            // first and last counts below sum to 2.
            if (list != null && status == AddECGStatus.Success)
            {
                var enumerable = list.Where(x => x.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI) || x.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI2) || x.MetaData.InterfaceTypes.Contains(ProgInterfaceType.TouchDIM));
                if (enumerable != null && enumerable.Count() > 0)
                {
                    // first stays 1 when the first entry is not DALI-type, and second stays 0 with
                    // one entry. One DALI entry of count 2 gives 2 + 0 = 2, true; count 1 gives 1,
                    // false; a non-DALI first entry and a DALI last entry of count 1 give 1 + 1 =
                    // 2, true. Entries between first and last are not read.
                    int first = 1;
                    int second = 0;
                    if (list.First().MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI) || list.First().MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI2) || list.First().MetaData.InterfaceTypes.Contains(ProgInterfaceType.TouchDIM))
                    {
                        first = list.First().MetaData.MultiplicityCount;
                    }
                    if (list.Count > 1)
                    {
                        second = list.Last().MetaData.MultiplicityCount;
                    }
                    if ((first + second) == 2)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion //IsOnlyDALIProgrammingAvailable

        #region Generic interface methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        public void Add(ECGDescription item)
        {
            AddECGStatus status;
            // Routes through AddECG so the same rules apply; result and status are dropped, so a
            // refused item is simply not added.
            AddECG(item, out status);
        }

        /// <summary>
        /// 
        /// </summary>
        public void Clear()
        {
            // Empties in one step with a single notification; Removed is not fired for the cleared
            // entries.
            list.Clear();
            RaisePropertyChanged(() => list);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(ECGDescription item)
        {
            return list.Contains(item);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="array"></param>
        /// <param name="arrayIndex"></param>
        public void CopyTo(ECGDescription[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerator<ECGDescription> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        #region ResetNonProgrammingBankToFactoryDefaults  
        /// <summary>
        /// 
        /// </summary>
        /// <param name="resetOperatingModeValue"></param>
        public void ResetNonProgrammingBankToFactoryDefaults(bool resetOperatingModeValue)
        {

            // Enumerates the backing list, so the list must not change during the loop or its
            // enumerator throws; each entry resets itself with the same flag.
            foreach (ECGDescription ecgDescription in this)
            {
                ecgDescription.ResetNonProgrammingBankToFactoryDefaults(resetOperatingModeValue);
            }
        }
        #endregion  //ResetNonProgrammingBankToFactoryDefaults 

        /// <summary>
        /// Non-generic enumeration forwards to the generic enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(ECGDescription item)
        {
            return list.IndexOf(item);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, ECGDescription item)
        {
            // The change is raised after the insert, so listeners read the list holding the new
            // item.
            list.Insert(index, item);
            RaisePropertyChanged(() => list);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Remove(ECGDescription item)
        {
            // Raised after the removal and only when the item was found; Removed is raised too.
            bool removed = list.Remove(item);
            if (removed)
            {
                RaisePropertyChanged(() => list);
                RaiseItemRemoved(item);
            }
            return removed;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // Raises property change and Removed.
            ECGDescription item = list[index];
            // The item is read first so Removed can carry it; an out-of-range index throws on that
            // read before any change or event.
            list.RemoveAt(index);
            RaisePropertyChanged(() => list);
            RaiseItemRemoved(item);
        }
        #endregion Generic interface methods
        #region IsNewOSRAMECGAllowed
        public bool IsNewOSRAMECGAllowed()
        {
            //first card
            if (list.Count == 0)
            {
                return true;
            }
            //if already totalECGs =64 , return false
            if (TotalECGs >= TotalAllowedECGs)
            {
                return false;
            }
            // Past the empty and cap checks, the first entry acts as master: OT anywhere, a sole
            // DALI interface, a sole DALI2 or TouchDIM interface, or SupportedMaxInstance above 1
            // blocks any addition.
            if (list != null && list.Count > 0)
            {
                var masterDevice = list.FirstOrDefault();
                if (masterDevice != null)
                {
                    if (((masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.OT)
                                || ((masterDevice.MetaData.InterfaceTypes.Count() == 1) && (masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI)))))
                        || (((masterDevice.MetaData.InterfaceTypes.Count() == 1) && (masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI2) || masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.TouchDIM))))
                                || (masterDevice.MetaData.SupportedMaxInstance > 1))
                    {
                        return false;
                    }

                }
                // Otherwise a second entry is allowed only beside a lone master, e.g. one entry
                // with DALI plus another interface and SupportedMaxInstance 1 returns true; with
                // two entries present the result is false.
                if (list.Count() == 1) //Add one onlu device
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region IsDummyECGAllowed
        /// <summary>
        /// This method is to check is dummy card allowed to be added.
        /// </summary>
        /// <returns></returns>
        public bool IsDummyECGAllowed()
        {
            if (list.Count == 0) //If no card present, you cant add dummy card
                return false;

            // Same cap as for new devices: a total of 64 counted devices blocks it.
            if (TotalECGs >= TotalAllowedECGs)
            {
                return false;
            }
            if (list != null && list.Count > 0)
            {
                var masterDevice = list.FirstOrDefault();
                if (masterDevice != null)
                {
                    // Stricter than the new-device check: OT, DALI or DALI2 anywhere in the
                    // master's interfaces blocks a dummy, while TouchDIM alone does not.
                    if ((masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.OT) || masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI) || masterDevice.MetaData.InterfaceTypes.Contains(ProgInterfaceType.DALI2)))
                    {
                        return false;
                    }

                }
                // Allowed only next to one SYROVIO master that is not itself a dummy.
                if ((masterDevice != null && list.Count() == 1) && masterDevice.MetaData.VendorType == VendorType.SYROVIO && masterDevice.MetaData.IsDummyDevice == false) //Add one onlu device
                {
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region IsSelectedECGRemoveAllowed
        /// <summary>
        /// Example: with one dummy entry present, selecting an entry whose vendor type is not Other
        /// and which is not a dummy returns false, while selecting the dummy returns true.
        /// </summary>
        public bool IsSelectedECGRemoveAllowed(ECGDescription selectedECG)
        {
            // While any Other-vendor or dummy entry exists, real SYROVIO drivers cannot be
            // removed; the Other and dummy ones can. No null check on selectedECG.
            if (list.Any(x => x.MetaData.VendorType == VendorType.Other || x.MetaData.IsDummyDevice == true) && (selectedECG.MetaData.VendorType != VendorType.Other && selectedECG.MetaData.IsDummyDevice == false))
            {
                return false;
            }
            return true;
        }
        #endregion

        #region RaiseItemRemoved
        private void RaiseItemRemoved(ECGDescription item)
        {
            // Checked against null because the event has no handler until something subscribes.
            if (Removed != null)
                this.Removed(item);
        }
        #endregion
        #endregion Methods
    }
}
