/*
 * Supplies fixed lookup tables for fade, hold, switch-on and dimming-mode settings, all reached
 * through one shared object returned by Instance. Most tables are built on the first read of their
 * property, kept in a private field and handed out as the same list object afterwards, so a change
 * one caller makes to a returned list is seen by every later caller. DSFadeRate, DSFadeTime and
 * DSFastFadeTime instead build a new list on every call. FillcustomFadeTimeRange merges the last
 * two into one list of CustomFadeTime items. GetFastFedeTime stores the start index it used, so
 * that DSFastFadeTimeList later rebuilds the same range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syrovio.Tuner4TRONIC.Common;

namespace Syrovio.Tuner4TRONIC.BL
{
    /// <summary>
    /// No constructor is declared, so the implicit public one exists: new ConstantValues()
    /// elsewhere gives an object separate from Instance, with its own cached lists and its own
    /// stored fast-fade index.
    /// </summary>
    public class ConstantValues
    {
        #region Variables
        /// <summary>
        /// Backing field for Instance; null until Instance is first read, then it holds the shared
        /// object for the rest of the process.
        /// </summary>
        private static ConstantValues instance;
        /// <summary>
        /// Cache for AstroDimRangeValuesforUpgrade; null until that property is first read.
        /// </summary>
        private List<KeyValuePair<int, int>> returnValue;
        private List<KeyValuePair<int, int>> switchOnFadeTimesforUpgrade;
        private List<KeyValuePair<int, string>> tmpStartFadeTimes;
        private List<KeyValuePair<int, int>> tmpStartFadeTimesForUpgrade;
        private List<KeyValuePair<int, int>> tmpStartFadeTimesForPD;
        private List<KeyValuePair<int, string>> tmpEndFadeTimes;
        private List<KeyValuePair<int, int>> tmpEndFadeTimesForUpgrade;
        private List<KeyValuePair<int, int>> tmpEndFadeTimesForPD;
        private List<KeyValuePair<int, string>> tmpHoldFadeTimes;
        private List<KeyValuePair<int, int>> tmpHoldFadeTimesForUpgrade;
        private List<KeyValuePair<int, int>> tmpHoldFadeTimesForPD;
        private List<KeyValuePair<int, string>> tmpSwitchOnFadeTimes;
        private List<KeyValuePair<int, string>> threeDimDimmingModesCollection;
        private List<KeyValuePair<int, string>> astro0DimmingModesCollection;
        private List<KeyValuePair<int, string>> astro1DimmingModesCollection;
        private List<KeyValuePair<int, string>> oldDimmingModewithValues;
        /// <summary>
        /// Cache for AstroDimSwitchOffRangeValuesForUpgrade; null until that property is first
        /// read.
        /// </summary>
        private List<KeyValuePair<int, int>> astroDimSwitchoffRangeValues;
        /// <summary>
        /// Start index passed to FillcustomFadeTimeRange by DSFastFadeTimeList. It stays at the int
        /// default of 0 until GetFastFedeTime sets it. Because Instance is shared, a value set by
        /// one caller applies to every later read of DSFastFadeTimeList.
        /// </summary>
        private int fastfadetimedefaultvalues;
        #endregion

        #region Constructor
        /// <summary>
        /// Lazily created shared object: the first read creates it and stores it in instance, and
        /// every read after that returns the stored object.
        /// </summary>
        public static ConstantValues Instance
        {
            get
            {
                // The ?? returns the existing object when one is stored and runs the assignment
                // only when instance is still null.
                return instance ?? (instance = new ConstantValues());
            }
        }
        #endregion

        /// <summary>
        /// Keys are seconds and labels are minutes:seconds, so 300 shows as "05:00". Minutes are
        /// not carried into hours, so 3600 shows as "60:00". The keys match the values of
        /// SwitchOnFadeTimesUpgradeMapping.
        /// </summary>
        public List<KeyValuePair<int, string>> SwitchOnFadeTimes
        {
            get
            {
                // The list is filled only on the first read; later reads return this same object,
                // including any entries callers have added or removed.
                if (tmpSwitchOnFadeTimes == null)
                {
                    tmpSwitchOnFadeTimes = new List<KeyValuePair<int, string>>();
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(0, "00:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(15, "00:15"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(30, "00:30"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(45, "00:45"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(60, "01:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(120, "02:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(300, "05:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(600, "10:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(900, "15:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1200, "20:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1500, "25:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(1800, "30:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2100, "35:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2400, "40:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(2700, "45:00"));
                    tmpSwitchOnFadeTimes.Add(new KeyValuePair<int, string>(3600, "60:00"));
                }

                return tmpSwitchOnFadeTimes;
            }
        }

        /// <summary>
        /// Keys are not in list order (0, -1, 1, 3, -2, 2). Code that needs a mode must therefore
        /// find it by key, not by position.
        /// </summary>
        public List<KeyValuePair<int, string>> ThreeDimDimmingModesCollection
        {
            get
            {
                // The two entries with an empty label use the negative keys -1 and -2, which keeps
                // them apart from the mode keys 0 to 3.
                return threeDimDimmingModesCollection ?? (threeDimDimmingModesCollection = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "StepDIM/AstroDIM/DALI (wiring selection)"), new KeyValuePair<int, string>(-1, string.Empty), new KeyValuePair<int, string>(1, "StepDIM (DALI)"), new KeyValuePair<int, string>(3, "StepDIM inverse (DALI)"), new KeyValuePair<int, string>(-2, string.Empty), new KeyValuePair<int, string>(2, "DALI") });
            }
        }

        /// <summary>
        /// The same number names different modes in different collections. Key 2 is "StepDIM
        /// (DALI)" here but "DALI" in ThreeDimDimmingModesCollection, and key 1 is "AstroDIM
        /// (DALI)" here but "StepDIM (DALI)" there.
        /// </summary>
        public List<KeyValuePair<int, string>> Astro0DimmingModesCollection
        {
            get
            {
                // Key order here is 0, -1, 1, -2, 2, 3; the empty-label entries again carry
                // negative keys.
                return astro0DimmingModesCollection ?? (astro0DimmingModesCollection = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "StepDIM/AstroDIM/DALI (wiring selection)"), new KeyValuePair<int, string>(-1, string.Empty), new KeyValuePair<int, string>(1, "AstroDIM (DALI)"), new KeyValuePair<int, string>(-2, string.Empty), new KeyValuePair<int, string>(2, "StepDIM (DALI)"), new KeyValuePair<int, string>(3, "StepDIM inverse (DALI)") });
            }
        }

        /// <summary>
        /// Keys run 0 to 11 with no gaps, and list position equals key.
        /// </summary>
        public List<KeyValuePair<int, string>> Astro1DimmingModesCollection
        {
            get
            {
                // Unlike the two collections above, the empty-label entries here use positive keys
                // (1, 4, 8, 10). A test for key < 0 does not find them; only the empty string
                // marks them.
                return astro1DimmingModesCollection ?? (astro1DimmingModesCollection = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "StepDIM/AstroDIM/DALI (wiring selection)"), new KeyValuePair<int, string>(1, string.Empty), new KeyValuePair<int, string>(2, "AstroDIM (DALI)"), new KeyValuePair<int, string>(3, "AstroDIM - PD (DALI)"), new KeyValuePair<int, string>(4, string.Empty), new KeyValuePair<int, string>(5, "StepDIM (DALI)"), new KeyValuePair<int, string>(6, "StepDIM inverse (DALI)"), new KeyValuePair<int, string>(7, "StepDIM inverse , Autodetect (DALI)"), new KeyValuePair<int, string>(8, string.Empty), new KeyValuePair<int, string>(9, "MainsDIM (DALI)"), new KeyValuePair<int, string>(10, string.Empty), new KeyValuePair<int, string>(11, "DALI") });
            }
        }

        /// <summary>
        /// Holds the eight non-empty labels of Astro1DimmingModesCollection in the same order,
        /// renumbered 0 to 7. For example, "MainsDIM (DALI)" is key 6 here and key 9 in
        /// Astro1DimmingModesCollection.
        /// </summary>
        public List<KeyValuePair<int, string>> OldDimminModeWithValues
        {
            get
            {
                return oldDimmingModewithValues ?? (oldDimmingModewithValues = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(0, "StepDIM/AstroDIM/DALI (wiring selection)"), new KeyValuePair<int, string>(1, "AstroDIM (DALI)"), new KeyValuePair<int, string>(2, "AstroDIM - PD (DALI)"), new KeyValuePair<int, string>(3, "StepDIM (DALI)"), new KeyValuePair<int, string>(4, "StepDIM inverse (DALI)"), new KeyValuePair<int, string>(5, "StepDIM inverse , Autodetect (DALI)"), new KeyValuePair<int, string>(6, "MainsDIM (DALI)"), new KeyValuePair<int, string>(7, "DALI") });
            }
        }

        /// <summary>
        /// Maps an index to a StartFadeTimes key in seconds. Index 12 gives 180, which
        /// StartFadeTimes shows as "03:00", and index 0 gives 0, shown as "OFF".
        /// </summary>
        public List<KeyValuePair<int, int>> AstroDimRangeValuesforUpgrade
        {
            get
            {
                // Cached in the field named returnValue. It holds the same pairs as
                // StartFadeTimesForUpgrade, but the two are separate list objects.
                return returnValue ?? (returnValue = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 2),
                    new KeyValuePair<int, int>(2, 4),
                    new KeyValuePair<int, int>(3, 6),
                    new KeyValuePair<int, int>(4, 8),
                    new KeyValuePair<int, int>(5, 10),
                    new KeyValuePair<int, int>(6, 20),
                    new KeyValuePair<int, int>(7, 30),
                    new KeyValuePair<int, int>(8, 40),
                    new KeyValuePair<int, int>(9, 50),
                    new KeyValuePair<int, int>(10, 60),
                    new KeyValuePair<int, int>(11, 120),
                    new KeyValuePair<int, int>(12, 180),
                    new KeyValuePair<int, int>(13, 240),
                    new KeyValuePair<int, int>(14, 300),
                    new KeyValuePair<int, int>(15, 360),
                    new KeyValuePair<int, int>(16, 480)
                });
            }
        }

        /// <summary>
        /// Index 0 maps to 255, which is not a key of SwitchOnFadeTimes. From index 1 on, each
        /// value is a SwitchOnFadeTimes key one step behind SwitchOnFadeTimesUpgradeMapping: index
        /// 7 gives 300 here but 600 there.
        /// </summary>
        public List<KeyValuePair<int, int>> AstroDimSwitchOffRangeValuesForUpgrade
        {
            get
            {
                // Indexes 1 to 16 cover all sixteen SwitchOnFadeTimes keys, from 0 up to 3600.
                return astroDimSwitchoffRangeValues ?? (astroDimSwitchoffRangeValues = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 255),
                    new KeyValuePair<int, int>(1, 0),
                    new KeyValuePair<int, int>(2, 15),
                    new KeyValuePair<int, int>(3, 30),
                    new KeyValuePair<int, int>(4, 45),
                    new KeyValuePair<int, int>(5, 60),
                    new KeyValuePair<int, int>(6, 120),
                    new KeyValuePair<int, int>(7, 300),
                    new KeyValuePair<int, int>(8, 600),
                    new KeyValuePair<int, int>(9, 900),
                    new KeyValuePair<int, int>(10, 1200),
                    new KeyValuePair<int, int>(11, 1500),
                    new KeyValuePair<int, int>(12, 1800),
                    new KeyValuePair<int, int>(13, 2100),
                    new KeyValuePair<int, int>(14, 2400),
                    new KeyValuePair<int, int>(15, 2700),
                    new KeyValuePair<int, int>(16, 3600)
                });
            }
        }

        /// <summary>
        /// Not cached: every read builds a new list through FillcustomFadeTimeRange, using the
        /// index last stored by GetFastFedeTime.
        /// </summary>
        public List<CustomFadeTime<string, int, string>> DSFastFadeTimeList
        {
            get
            {
                // While fastfadetimedefaultvalues is still 0, all 28 DSFastFadeTime entries pass
                // the Key >= 0 filter. The result then has 1 + 28 + 15 = 44 items.
                return this.FillcustomFadeTimeRange(fastfadetimedefaultvalues);
            }
        }

        /// <summary>
        /// Keys are seconds and labels are minutes:seconds, except key 0, which is labelled "OFF".
        /// For example, 480 shows as "08:00".
        /// </summary>
        public List<KeyValuePair<int, string>> StartFadeTimes
        {
            get
            {
                // Built once and cached, so the display list and the ForUpgrade/ForPD index maps
                // stay consistent only as long as no caller edits them.
                return tmpStartFadeTimes ??
                       (tmpStartFadeTimes = new List<KeyValuePair<int, string>>()
                                                {
                                                    new KeyValuePair<int, string>(0, "OFF"),
                                                    new KeyValuePair<int, string>(2, "00:02"),
                                                    new KeyValuePair<int, string>(4, "00:04"),
                                                    new KeyValuePair<int, string>(6, "00:06"),
                                                    new KeyValuePair<int, string>(8, "00:08"),
                                                    new KeyValuePair<int, string>(10, "00:10"),
                                                    new KeyValuePair<int, string>(20, "00:20"),
                                                    new KeyValuePair<int, string>(30, "00:30"),
                                                    new KeyValuePair<int, string>(40, "00:40"),
                                                    new KeyValuePair<int, string>(50, "00:50"),
                                                    new KeyValuePair<int, string>(60, "01:00"),
                                                    new KeyValuePair<int, string>(120, "02:00"),
                                                    new KeyValuePair<int, string>(180, "03:00"),
                                                    new KeyValuePair<int, string>(240, "04:00"),
                                                    new KeyValuePair<int, string>(300, "05:00"),
                                                    new KeyValuePair<int, string>(360, "06:00"),
                                                    new KeyValuePair<int, string>(480, "08:00"),
                                                });
            }
        }

        /// <summary>
        /// Holds the same seventeen pairs as StartFadeTimes but as a separate list object, so a
        /// change to one does not affect the other.
        /// </summary>
        public List<KeyValuePair<int, string>> EndFadeTimes
        {
            get
            {
                return tmpEndFadeTimes ??
                       (tmpEndFadeTimes = new List<KeyValuePair<int, string>>()
                                              {
                                                  new KeyValuePair<int, string>(0, "OFF"),
                                                  new KeyValuePair<int, string>(2, "00:02"),
                                                  new KeyValuePair<int, string>(4, "00:04"),
                                                  new KeyValuePair<int, string>(6, "00:06"),
                                                  new KeyValuePair<int, string>(8, "00:08"),
                                                  new KeyValuePair<int, string>(10, "00:10"),
                                                  new KeyValuePair<int, string>(20, "00:20"),
                                                  new KeyValuePair<int, string>(30, "00:30"),
                                                  new KeyValuePair<int, string>(40, "00:40"),
                                                  new KeyValuePair<int, string>(50, "00:50"),
                                                  new KeyValuePair<int, string>(60, "01:00"),
                                                  new KeyValuePair<int, string>(120, "02:00"),
                                                  new KeyValuePair<int, string>(180, "03:00"),
                                                  new KeyValuePair<int, string>(240, "04:00"),
                                                  new KeyValuePair<int, string>(300, "05:00"),
                                                  new KeyValuePair<int, string>(360, "06:00"),
                                                  new KeyValuePair<int, string>(480, "08:00"),
                                              });
            }
        }

        /// <summary>
        /// Has the same keys as SwitchOnFadeTimes, but key 0 is labelled "OFF" instead of "00:00".
        /// </summary>
        public List<KeyValuePair<int, string>> HoldTimes
        {
            get
            {
                return tmpHoldFadeTimes ??
                       (tmpHoldFadeTimes = new List<KeyValuePair<int, string>>
                                               {
                                                    new KeyValuePair<int, string>(0, "OFF"),
                                                    new KeyValuePair<int, string>(15, "00:15"),
                                                    new KeyValuePair<int, string>(30, "00:30"),
                                                    new KeyValuePair<int, string>(45, "00:45"),
                                                    new KeyValuePair<int, string>(60, "01:00"),
                                                    new KeyValuePair<int, string>(120, "02:00"),
                                                    new KeyValuePair<int, string>(300, "05:00"),
                                                    new KeyValuePair<int, string>(600, "10:00"),
                                                    new KeyValuePair<int, string>(900, "15:00"),
                                                    new KeyValuePair<int, string>(1200, "20:00"),
                                                    new KeyValuePair<int, string>(1500, "25:00"),
                                                    new KeyValuePair<int, string>(1800, "30:00"),
                                                    new KeyValuePair<int, string>(2100, "35:00"),
                                                    new KeyValuePair<int, string>(2400, "40:00"),
                                                    new KeyValuePair<int, string>(2700, "45:00"),
                                                    new KeyValuePair<int, string>(3600, "60:00"),
                                               });
            }
        }

        /// <summary>
        /// Maps indexes 0 to 15 onto SwitchOnFadeTimes keys in seconds. For example, index 6 gives
        /// 300, which SwitchOnFadeTimes shows as "05:00".
        /// </summary>
        public List<KeyValuePair<int, int>> SwitchOnFadeTimesUpgradeMapping
        {
            get
            {
                // Each value appears exactly once, so the mapping can also be searched in reverse,
                // from seconds back to an index.
                return switchOnFadeTimesforUpgrade ?? (switchOnFadeTimesforUpgrade = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 15),
                    new KeyValuePair<int, int>(2, 30),
                    new KeyValuePair<int, int>(3, 45),
                    new KeyValuePair<int, int>(4, 60),
                    new KeyValuePair<int, int>(5, 120),
                    new KeyValuePair<int, int>(6, 300),
                    new KeyValuePair<int, int>(7, 600),
                    new KeyValuePair<int, int>(8, 900),
                    new KeyValuePair<int, int>(9, 1200),
                    new KeyValuePair<int, int>(10, 1500),
                    new KeyValuePair<int, int>(11, 1800),
                    new KeyValuePair<int, int>(12, 2100),
                    new KeyValuePair<int, int>(13, 2400),
                    new KeyValuePair<int, int>(14, 2700),
                    new KeyValuePair<int, int>(15, 3600)
                });
            }
        }

        /// <summary>
        /// Values are StartFadeTimes keys: index 10 gives 60, shown as "01:00". It holds the same
        /// pairs as AstroDimRangeValuesforUpgrade and StartFadeTimesForPD in its own list.
        /// </summary>
        public List<KeyValuePair<int, int>> StartFadeTimesForUpgrade
        {
            get
            {
                return tmpStartFadeTimesForUpgrade ?? (tmpStartFadeTimesForUpgrade = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 2),
                    new KeyValuePair<int, int>(2, 4),
                    new KeyValuePair<int, int>(3, 6),
                    new KeyValuePair<int, int>(4, 8),
                    new KeyValuePair<int, int>(5, 10),
                    new KeyValuePair<int, int>(6, 20),
                    new KeyValuePair<int, int>(7, 30),
                    new KeyValuePair<int, int>(8, 40),
                    new KeyValuePair<int, int>(9, 50),
                    new KeyValuePair<int, int>(10, 60),
                    new KeyValuePair<int, int>(11, 120),
                    new KeyValuePair<int, int>(12, 180),
                    new KeyValuePair<int, int>(13, 240),
                    new KeyValuePair<int, int>(14, 300),
                    new KeyValuePair<int, int>(15, 360),
                    new KeyValuePair<int, int>(16, 480)
                });
            }
        }

        /// <summary>
        /// Holds the same seventeen pairs as StartFadeTimesForUpgrade: indexes 0 to 16 mapped to
        /// seconds from 0 to 480.
        /// </summary>
        public List<KeyValuePair<int, int>> StartFadeTimesForPD
        {
            get
            {
                return tmpStartFadeTimesForPD ?? (tmpStartFadeTimesForPD = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 2),
                    new KeyValuePair<int, int>(2, 4),
                    new KeyValuePair<int, int>(3, 6),
                    new KeyValuePair<int, int>(4, 8),
                    new KeyValuePair<int, int>(5, 10),
                    new KeyValuePair<int, int>(6, 20),
                    new KeyValuePair<int, int>(7, 30),
                    new KeyValuePair<int, int>(8, 40),
                    new KeyValuePair<int, int>(9, 50),
                    new KeyValuePair<int, int>(10, 60),
                    new KeyValuePair<int, int>(11, 120),
                    new KeyValuePair<int, int>(12, 180),
                    new KeyValuePair<int, int>(13, 240),
                    new KeyValuePair<int, int>(14, 300),
                    new KeyValuePair<int, int>(15, 360),
                    new KeyValuePair<int, int>(16, 480)
                });
            }
        }

        /// <summary>
        /// Values are EndFadeTimes keys. The index keys here reach 17, one higher than the 16 of
        /// EndFadeTimesForPD, so the two maps are not interchangeable for the same index.
        /// </summary>
        public List<KeyValuePair<int, int>> EndFadeTimesForUpgrade
        {
            get
            {
                return tmpEndFadeTimesForUpgrade ?? (tmpEndFadeTimesForUpgrade = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 2),
                    new KeyValuePair<int, int>(3, 4),
                    new KeyValuePair<int, int>(4, 6),
                    new KeyValuePair<int, int>(5, 8),
                    new KeyValuePair<int, int>(6, 10),
                    new KeyValuePair<int, int>(7, 20),
                    new KeyValuePair<int, int>(8, 30),
                    new KeyValuePair<int, int>(9, 40),
                    new KeyValuePair<int, int>(10, 50),
                    new KeyValuePair<int, int>(11, 60),
                    new KeyValuePair<int, int>(12, 120),
                    new KeyValuePair<int, int>(13, 180),
                    new KeyValuePair<int, int>(14, 240),
                    new KeyValuePair<int, int>(15, 300),
                    new KeyValuePair<int, int>(16, 360),
                    new KeyValuePair<int, int>(17, 480)
                });
            }
        }

        /// <summary>
        /// Indexes 0 to 16 map to EndFadeTimes keys. Index 16 gives 480, shown as "08:00".
        /// </summary>
        public List<KeyValuePair<int, int>> EndFadeTimesForPD
        {
            get
            {
                return tmpEndFadeTimesForPD ?? (tmpEndFadeTimesForPD = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 2),
                    new KeyValuePair<int, int>(2, 4),
                    new KeyValuePair<int, int>(3, 6),
                    new KeyValuePair<int, int>(4, 8),
                    new KeyValuePair<int, int>(5, 10),
                    new KeyValuePair<int, int>(6, 20),
                    new KeyValuePair<int, int>(7, 30),
                    new KeyValuePair<int, int>(8, 40),
                    new KeyValuePair<int, int>(9, 50),
                    new KeyValuePair<int, int>(10, 60),
                    new KeyValuePair<int, int>(11, 120),
                    new KeyValuePair<int, int>(12, 180),
                    new KeyValuePair<int, int>(13, 240),
                    new KeyValuePair<int, int>(14, 300),
                    new KeyValuePair<int, int>(15, 360),
                    new KeyValuePair<int, int>(16, 480)
                });
            }
        }

        /// <summary>
        /// Values are HoldTimes keys. The index keys here reach 16, one higher than the 15 of
        /// HoldTimesForPD, so the two maps are not interchangeable for the same index.
        /// </summary>
        public List<KeyValuePair<int, int>> HoldTimesForUpgrade
        {
            get
            {
                return tmpHoldFadeTimesForUpgrade ?? (tmpHoldFadeTimesForUpgrade = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 15),
                    new KeyValuePair<int, int>(2, 30),
                    new KeyValuePair<int, int>(4, 45),
                    new KeyValuePair<int, int>(5, 60),
                    new KeyValuePair<int, int>(6, 120),
                    new KeyValuePair<int, int>(7, 300),
                    new KeyValuePair<int, int>(8, 600),
                    new KeyValuePair<int, int>(9, 900),
                    new KeyValuePair<int, int>(10, 1200),
                    new KeyValuePair<int, int>(11, 1500),
                    new KeyValuePair<int, int>(12, 1800),
                    new KeyValuePair<int, int>(13, 2100),
                    new KeyValuePair<int, int>(14, 2400),
                    new KeyValuePair<int, int>(15, 2700),
                    new KeyValuePair<int, int>(16, 3600)
                });
            }
        }

        /// <summary>
        /// Holds the same pairs as SwitchOnFadeTimesUpgradeMapping. Value 0 here corresponds to the
        /// HoldTimes entry "OFF".
        /// </summary>
        public List<KeyValuePair<int, int>> HoldTimesForPD
        {
            get
            {
                return tmpHoldFadeTimesForPD ?? (tmpHoldFadeTimesForPD = new List<KeyValuePair<int, int>>
                {
                    new KeyValuePair<int, int>(0, 0),
                    new KeyValuePair<int, int>(1, 15),
                    new KeyValuePair<int, int>(2, 30),
                    new KeyValuePair<int, int>(3, 45),
                    new KeyValuePair<int, int>(4, 60),
                    new KeyValuePair<int, int>(5, 120),
                    new KeyValuePair<int, int>(6, 300),
                    new KeyValuePair<int, int>(7, 600),
                    new KeyValuePair<int, int>(8, 900),
                    new KeyValuePair<int, int>(9, 1200),
                    new KeyValuePair<int, int>(10, 1500),
                    new KeyValuePair<int, int>(11, 1800),
                    new KeyValuePair<int, int>(12, 2100),
                    new KeyValuePair<int, int>(13, 2400),
                    new KeyValuePair<int, int>(14, 2700),
                    new KeyValuePair<int, int>(15, 3600)
                });
            }
        }

        #region Methods
        /// <summary>
        /// Converts the LOT in kh to min.
        /// </summary>
        /// <param name="value">The value.</param>
        public int ConvertLOTKhToMin(int value)
        {
            // Multiplies by 60000 (1000 × 60), so an input of 50 returns 3000000. Inputs above
            // 35791 give a product larger than int.MaxValue.
            return value * 60000;
        }

        /// <summary>
        /// Builds a new list on every call. Each value equals 15 minus its key, so key 0 gives 15
        /// and key 14 gives 1; there is no key 15.
        /// </summary>
        public List<KeyValuePair<int, int>> DSFadeRate()
        {
            return new List<KeyValuePair<int, int>> 
                    { 
                        new KeyValuePair<int, int>(0, 15), 
                        new KeyValuePair<int, int>(1, 14), 
                        new KeyValuePair<int, int>(2, 13), 
                        new KeyValuePair<int, int>(3, 12), 
                        new KeyValuePair<int, int>(4, 11), 
                        new KeyValuePair<int, int>(5, 10), 
                        new KeyValuePair<int, int>(6, 9), 
                        new KeyValuePair<int, int>(7, 8), 
                        new KeyValuePair<int, int>(8, 7), 
                        new KeyValuePair<int, int>(9, 6), 
                        new KeyValuePair<int, int>(10, 5), 
                        new KeyValuePair<int, int>(11, 4), 
                        new KeyValuePair<int, int>(12, 3), 
                        new KeyValuePair<int, int>(13, 2), 
                        new KeyValuePair<int, int>(14, 1)
                    };
                
        }

        /// <summary>
        /// Builds a new list on every call. The labels are text, and from key 1 on each one is
        /// about √2 times the one before: four steps multiply by 4, from "1.0" at key 2 to "4.0" at
        /// key 6.
        /// </summary>
        public List<KeyValuePair<int, string>> DSFadeTime()
        {
            // FillcustomFadeTimeRange keeps only keys above 0, so "No Fade" never reaches its
            // output; its own leading "0" item takes that place.
            return new List<KeyValuePair<int, string>> 
                    { 
                        new KeyValuePair<int, string>(0, "No Fade"), 
                        new KeyValuePair<int, string>(1, "0.7"), 
                        new KeyValuePair<int, string>(2, "1.0"), 
                        new KeyValuePair<int, string>(3, "1.4"), 
                        new KeyValuePair<int, string>(4, "2.0"), 
                        new KeyValuePair<int, string>(5, "2.8"), 
                        new KeyValuePair<int, string>(6, "4.0"), 
                        new KeyValuePair<int, string>(7, "5.7"), 
                        new KeyValuePair<int, string>(8, "8.0"), 
                        new KeyValuePair<int, string>(9, "11.3"), 
                        new KeyValuePair<int, string>(10, "16.0"), 
                        new KeyValuePair<int, string>(11, "22.6"), 
                        new KeyValuePair<int, string>(12, "32.0"), 
                        new KeyValuePair<int, string>(13, "45.3"), 
                        new KeyValuePair<int, string>(14, "64.0"), 
                        new KeyValuePair<int, string>(15, "90.5")
                    };
        }

        /// <summary>
        /// Builds a new list of 28 entries with keys 0 to 27. The labels are returned as text and
        /// are not parsed anywhere here. FillcustomFadeTimeRange tags the ones it keeps with "ms".
        /// </summary>
        public List<KeyValuePair<int, string>> DSFastFadeTime()
        {
            return new List<KeyValuePair<int, string>> 
                    { 
                        new KeyValuePair<int, string>(0, "<0.25"), 
                        new KeyValuePair<int, string>(1, "0.25"), 
                        new KeyValuePair<int, string>(2, "0.50"), 
                        new KeyValuePair<int, string>(3, "0.75"), 
                        new KeyValuePair<int, string>(4, "0.100"), 
                        new KeyValuePair<int, string>(5, "0.125"), 
                        new KeyValuePair<int, string>(6, "0.150"), 
                        new KeyValuePair<int, string>(7, "0.175"), 
                        new KeyValuePair<int, string>(8, "0.200"), 
                        new KeyValuePair<int, string>(9, "0.225"), 
                        new KeyValuePair<int, string>(10, "0.250"), 
                        new KeyValuePair<int, string>(11, "0.275"), 
                        new KeyValuePair<int, string>(12, "0.300"), 
                        new KeyValuePair<int, string>(13, "0.325"), 
                        new KeyValuePair<int, string>(14, "0.350"), 
                        new KeyValuePair<int, string>(15, "0.375"), 
                        new KeyValuePair<int, string>(16, "0.400"), 
                        new KeyValuePair<int, string>(17, "0.425"), 
                        new KeyValuePair<int, string>(18, "0.450"), 
                        new KeyValuePair<int, string>(19, "0.475"),
                        new KeyValuePair<int, string>(20, "0.500"), 
                        new KeyValuePair<int, string>(21, "0.525"), 
                        new KeyValuePair<int, string>(22, "0.550"), 
                        new KeyValuePair<int, string>(23, "0.575"), 
                        new KeyValuePair<int, string>(24, "0.600"), 
                        new KeyValuePair<int, string>(25, "0.625"), 
                        new KeyValuePair<int, string>(26, "0.650"), 
                        new KeyValuePair<int, string>(27, "0.675") 
                    };
        }

        /// <summary>
        /// Builds the combined selection list in three parts: a fixed "0" item, the fast-fade
        /// entries whose key is at least index, and the fifteen non-zero DSFadeTime entries. Keys
        /// can repeat across the two sources, so only the "ms" or "s" suffix tells the items apart.
        /// For example, index 25 gives "0", then keys 25 to 27 with "ms", then keys 1 to 15 with
        /// "s", for 19 items in total.
        /// </summary>
        public List<CustomFadeTime<string, int, string>> FillcustomFadeTimeRange(int index)
        {
            // A new list is made on every call, so callers may change the result without affecting
            // anyone else.
            List<CustomFadeTime<string, int, string>> customFadeTimeRange = new List<CustomFadeTime<string, int, string>>();
            // Always present as the first item, with key 0 and suffix "s", whatever index is.
            customFadeTimeRange.Add(new CustomFadeTime<string, int, string>("0",0, "s"));
            // An index of -1 leaves out all fast-fade entries, giving 1 + 15 = 16 items. Any other
            // value, including negative values below -1, acts as a lower bound on the keys.
            if (index != -1)
            {
                // Any index of 0 or less keeps all 28 entries; an index above 27 keeps none. The
                // entries keep the ascending key order of DSFastFadeTime.
                List<KeyValuePair<int, string>> ListofFastFadeTime = DSFastFadeTime().Where(x => x.Key >= index).Select(x => x).ToList();
                // An empty filter result adds nothing, and the list moves straight on to the "s"
                // entries.
                if (ListofFastFadeTime.Count > 0)
                {
                    // Each kept entry becomes a CustomFadeTime built from its label, its key and
                    // "ms".
                    customFadeTimeRange.AddRange(ListofFastFadeTime.Select(value => new CustomFadeTime<string, int, string>(value.Value, value.Key, "ms")));
                }
            }

            // Appended after the fast entries, with keys 1 to 15 in ascending order. Key 1 here
            // can follow a fast entry that also has key 1, which only its "ms" suffix
            // distinguishes.
            customFadeTimeRange.AddRange(DSFadeTime().Where(item => item.Key > 0).Select(item => new CustomFadeTime<string, int, string>(item.Value, item.Key, "s")));
            return customFadeTimeRange;
        }

        /// <summary>
        /// Sets the shared start index from text and returns the matching list. Because the index
        /// is stored, later reads of DSFastFadeTimeList return the same range until this is called
        /// again.
        /// </summary>
        public List<CustomFadeTime<string, int, string>> GetFastFedeTime(string fastfadeTimeDefaultValue)
        {
            // Convert.ToInt32 returns 0 for a null string, which keeps all fast entries. It throws
            // FormatException for text that is not a whole number, and then the stored index is
            // left unchanged.
            this.fastfadetimedefaultvalues = Convert.ToInt32(fastfadeTimeDefaultValue);
            // Passing "-1" drops all fast-fade entries, both from this result and from later
            // DSFastFadeTimeList reads.
            return this.FillcustomFadeTimeRange(this.fastfadetimedefaultvalues);
        }
        #endregion
    }
}
