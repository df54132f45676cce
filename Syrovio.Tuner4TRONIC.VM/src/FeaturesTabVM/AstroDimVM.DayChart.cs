/*
 * Turns one AstroSchedules value into the points of the astro dimming day chart. UpdateChartData
 * first lists six schedule entries (sunset, four schedule times, sunrise) with output levels and
 * scaled times. In sub-mode 0 it checks the inner four entries for ordering errors. It then pulls
 * entries inside the switch-on and switch-off fade windows onto sunset or sunrise and builds a
 * twelve-node curve in dayByChartNodes, which it copies into AstroDimChartData with end points
 * that depend on the sub-mode, plus a vertical marker line. UpdateChartForDayBase and
 * UpdateChartDataWithDispatcher drop null schedules and queue the rebuild on the dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Resources;
using Syrovio.Tuner4TRONIC.Communication;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DevelopmentSettings;
using System.Windows;
using Syrovio.Tuner4TRONIC.BL;
using System.IO.MemoryMappedFiles;
using Syrovio.Tuner4TRONIC.ProductionSettings;
using Syrovio.Tuner4TRONIC.T4TCloudServices;
namespace Syrovio.Tuner4TRONIC.VM.FeaturesTabVM
{
    public sealed partial class AstroDimVM : BaseFeatureVM
    {

        /// <summary>
        /// Builds every chart collection from the given schedule and the current fade selections
        /// and sub-mode. Entries are stored by position: 0 sunset, 1 to 4 the schedule times SR2 to
        /// SR5, 5 sunrise. All later index arithmetic depends on that order. Only sub-modes 0, 1
        /// and 2 add entries.
        /// </summary>
        private void UpdateChartData(AstroSchedules selSchedulesValue)
        {
            // The 4-dim feature object takes precedence. The 3-dim one is refreshed only when the
            // 4-dim one is null, and neither is refreshed when both are null.
            if (null != objfeatureAstroDim4Dim)
            {
                GetFeatureState(objfeatureAstroDim4Dim);
            }
            else if (null != objfeatureAstroDim3Dim)
            {
                GetFeatureState(objfeatureAstroDim3Dim);
            }
            // The chart is rebuilt only when none of the three group boxes is in the Error state
            // and all four RS time flags are valid. Otherwise the existing chart collections keep
            // their previous points and only IsChartSectionVisible is raised at the end.
            if (!(grpBoxSchedule.AlertStatus == AlertStatus.Error || grpBoxFadeTiming.AlertStatus == AlertStatus.Error || grpBoxReferenceSchedule.AlertStatus == AlertStatus.Error || (!isValidRSTime2 || !isValidRSTime3 || !isValidRSTime4 || !isValidRSTime5)))
            {
                XAxisLabel = "Time (h)";
                // Fresh list instances are made on each rebuild rather than cleared.
                // SwitchOnTimeSeparator receives points only when the loop below reaches the
                // switch-on fade entry.
                dayByChart = new List<ChartAxisValue>();
                dayByChartNodes = new List<AstroDIMChartData>();
                SwitchOnTimeSeparator = new ObservableCollection<AstroDIMChartData>();

                double pointTime = 0, pointLevel = 0, switchOnFadeDuration = 0, switchOffFadeDuration = 0, astroFadeDuration = 0;
                // onSwitchOnIndex stays 0 when the switch-on fade covers the whole
                // sunset-to-sunrise span. onSwitchoffIndex stays 0 if the backward search below
                // never finds an entry before the switch-off window.
                int onSwitchOnIndex = 0, onSwitchoffIndex = 0;

                SetXAxisValue(0, SelectedAstroDimSubMode);

                // In sub-mode 0, ScaleValueOfTime comes from ADTimeToDouble and IsTodaysValue
                // marks times at hour 12 or later. Sub-modes 1 and 2 use TimeToDouble for the
                // sunset entry and always mark it as today's. Sunset always has output level 0.
                if (SelectedAstroDimSubMode == 0)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleSunSet,
                        OutputLevel = 0,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunSet),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleSunSet),
                        IsTodaysValue = selSchedulesValue.DTScheduleSunSet.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1 || SelectedAstroDimSubMode == 2)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleSunSet,
                        OutputLevel = 0,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunSet),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunSet),
                        IsTodaysValue = true
                    });
                }
                //Schedule start
                if (SelectedAstroDimSubMode == 0)
                {
                    // Entry 1, holding SR2 at SOutputLevel1. Its three sub-mode variants differ
                    // only in how OperatingTime, ScaleValueOfTime and IsTodaysValue are computed.
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR2,
                        OutputLevel = SOutputLevel1,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR2),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleTimeSR2),
                        IsTodaysValue = selSchedulesValue.DTScheduleTimeSR2.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR2,
                        OutputLevel = SOutputLevel1,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR2),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR2),
                        IsTodaysValue = true
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    // Sub-mode 2 derives both time fields of the schedule and sunrise entries from
                    // CalculateScaleValueinSDTriggeredMode, while its sunset entry uses
                    // TimeToDouble.
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR2,
                        OutputLevel = SOutputLevel1,
                        OperatingTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR2),
                        ScaleValueOfTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR2),
                        IsTodaysValue = true
                    });
                }
                // Entry 2, holding SR3 at SOutputLevel2, computed per sub-mode in the same way as
                // entry 1.
                if (SelectedAstroDimSubMode == 0)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR3,
                        OutputLevel = SOutputLevel2,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR3),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleTimeSR3),
                        IsTodaysValue = selSchedulesValue.DTScheduleTimeSR3.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR3,
                        OutputLevel = SOutputLevel2,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR3),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR3),
                        IsTodaysValue = true
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR3,
                        OutputLevel = SOutputLevel2,
                        OperatingTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR3),
                        ScaleValueOfTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR3),
                        IsTodaysValue = true
                    });
                }
                // Entry 3, holding SR4 at SOutputLevel3.
                if (SelectedAstroDimSubMode == 0)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR4,
                        OutputLevel = SOutputLevel3,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR4),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleTimeSR4),
                        IsTodaysValue = selSchedulesValue.DTScheduleTimeSR4.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR4,
                        OutputLevel = SOutputLevel3,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR4),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR4),
                        IsTodaysValue = true
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR4,
                        OutputLevel = SOutputLevel3,
                        OperatingTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR4),
                        ScaleValueOfTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR4),
                        IsTodaysValue = true
                    });
                }
                //schedule stop
                if (SelectedAstroDimSubMode == 0)
                {
                    // Entry 4, holding SR5 at SOutputLevel4, the last inner entry that the error
                    // checks and fade windows act on.
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR5,
                        OutputLevel = SOutputLevel4,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR5),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleTimeSR5),
                        IsTodaysValue = selSchedulesValue.DTScheduleTimeSR5.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR5,
                        OutputLevel = SOutputLevel4,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR5),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleTimeSR5),
                        IsTodaysValue = true
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleTimeSR5,
                        OutputLevel = SOutputLevel4,
                        OperatingTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR5),
                        ScaleValueOfTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleTimeSR5),
                        IsTodaysValue = true
                    });
                }
                // Entry 5 is sunrise, at SOutputLevel5. Its scaled time closes the span that the
                // fades are measured against.
                if (SelectedAstroDimSubMode == 0)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleSunRise,
                        OutputLevel = SOutputLevel5,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunRise),
                        ScaleValueOfTime = Common.Extension.ADTimeToDouble(selSchedulesValue.DTScheduleSunRise),
                        IsTodaysValue = selSchedulesValue.DTScheduleSunRise.Hour >= 12
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleSunRise,
                        OutputLevel = SOutputLevel5,
                        OperatingTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunRise),
                        ScaleValueOfTime = Common.Extension.TimeToDouble(selSchedulesValue.DTScheduleSunRise),
                        IsTodaysValue = true
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    dayByChart.Add(new ChartAxisValue
                    {
                        ErrorId = 0,
                        Value = selSchedulesValue.DTScheduleSunRise,
                        OutputLevel = SOutputLevel5,
                        OperatingTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleSunRise),
                        ScaleValueOfTime = Common.Extension.CalculateScaleValueinSDTriggeredMode(selSchedulesValue.DTScheduleSunRise),
                        IsTodaysValue = true
                    });
                }
                // Raised once the six entries exist. The error codes and the fade snapping below
                // change these same entry objects afterwards.
                RaisePropertyChanged(() => DayByChart);

                // Each fade lookup takes the value paired with the selected key. It gets the
                // type's default when no pair has that key, and AstroFadeTimeToDouble turns the
                // result into a duration on the same axis as ScaleValueOfTime.
                var switchOnFadeTime = SwitchOnFadeTime.Where(x => x.Key == SwitchOnFadeTimeValue).Select(v => v.Value).FirstOrDefault();
                switchOnFadeDuration = AstroFadeTimeToDouble(switchOnFadeTime);

                var switchOffFadeTimeval = SwitchOffFadeTime.Where(x => x.Key == SwitchOffFadeTimeValue).Select(v => v.Value).FirstOrDefault();
                switchOffFadeDuration = AstroFadeTimeToDouble(switchOffFadeTimeval);

                var astroFadeTime = AstroFadeTime.Where(x => x.Key == AstroFadeTimeValue).Select(v => v.Value).FirstOrDefault();
                astroFadeDuration = AstroFadeTimeToDouble(astroFadeTime);
                // reducedTime works as a remaining-time budget. It starts as the sunset-to-sunrise
                // span, loses each fade that fits, and is set to -1 when the switch-on fade takes
                // the whole span. Its sign then selects the node branches below.
                double reducedTime = 0;
                if (dayByChart.Count > 0)
                {
                    reducedTime = dayByChart[dayByChart.Count - 1].ScaleValueOfTime - dayByChart[0].ScaleValueOfTime;
                    // A zero span ends the method at this point. No nodes are built,
                    // AstroDimChartData keeps its previous points and IsChartSectionVisible is not
                    // raised.
                    if (reducedTime == 0) return;
                }

                // Spans under 2 drop the switch-off fade. For example, a span of 1.5 keeps only
                // the switch-on and astro fades.
                if (reducedTime < 2)
                {
                    switchOffFadeDuration = 0;
                }

                if (SelectedAstroDimSubMode == 0)
                {
                    // Only the four inner entries are validated, so i - 1 and i + 1 stay inside
                    // entries 0 to 5. The first rule that matches sets the code, and each entry is
                    // reset to 0 when no rule matches.
                    for (int i = 1; i <= 4; i++)
                    {
                        if (dayByChart[i].IsTodaysValue && dayByChart[i].OperatingTime < 12)
                        {
                            // Code 1: the entry is marked as today's, but its OperatingTime is
                            // under 12.
                            dayByChart[i].ErrorId = 1;
                        }
                        else if (dayByChart[i].IsTodaysValue == dayByChart[0].IsTodaysValue &&
                                dayByChart[i].ScaleValueOfTime <= dayByChart[0].ScaleValueOfTime)
                        {
                            // Code 2: the entry is on the same day side as sunset but not later
                            // than sunset on the scale.
                            dayByChart[i].ErrorId = 2;
                        }
                        else if (!dayByChart[i].IsTodaysValue && dayByChart[i].OperatingTime >= 12)
                        {
                            // Code 3: the entry is not marked as today's, yet its OperatingTime is
                            // 12 or more.
                            dayByChart[i].ErrorId = 3;
                        }
                        else if (dayByChart[i].IsTodaysValue == dayByChart[5].IsTodaysValue &&
                            dayByChart[i].ScaleValueOfTime > dayByChart[5].ScaleValueOfTime)
                        {
                            // Code 4: the entry is on the same day side as sunrise but later than
                            // sunrise on the scale.
                            dayByChart[i].ErrorId = 4;
                        }
                        else if ((dayByChart[i].ScaleValueOfTime < dayByChart[i - 1].ScaleValueOfTime) && (dayByChart[i - 1].OperatingTime > dayByChart[0].OperatingTime))
                        {
                            // Code 5: the entry lies before the previous entry, and that previous
                            // entry's OperatingTime is past sunset's.
                            dayByChart[i].ErrorId = 5;
                        }
                        else if ((dayByChart[i].ScaleValueOfTime > dayByChart[i + 1].ScaleValueOfTime) && (dayByChart[i + 1].OperatingTime < dayByChart[5].OperatingTime))
                        {
                            // Code 6: the entry lies after the next entry, and that next entry's
                            // OperatingTime is before sunrise's.
                            dayByChart[i].ErrorId = 6;
                        }
                        else if (dayByChart[i - 1].IsTodaysValue == dayByChart[i].IsTodaysValue && dayByChart[0].ScaleValueOfTime + switchOnFadeDuration >= dayByChart[i].ScaleValueOfTime)
                        {
                            // Code 7: the entry lies inside the switch-on fade window, which ends
                            // at sunset plus the switch-on fade duration.
                            dayByChart[i].ErrorId = 7;
                        }
                        else if (dayByChart[i].IsTodaysValue == dayByChart[i + 1].IsTodaysValue && dayByChart[i].ScaleValueOfTime >= dayByChart[5].ScaleValueOfTime - switchOffFadeDuration)
                        {
                            // Code 8: the entry lies inside the switch-off fade window before
                            // sunrise.
                            dayByChart[i].ErrorId = 8;
                        }
                        else
                        {
                            dayByChart[i].ErrorId = 0;
                        }
                    }
                }

                // Because ErrorId is assigned through the list indexer, ChartAxisValue is a
                // reference type. The array therefore holds the same six objects, and the
                // ScaleValueOfTime snapping below also changes the entries in dayByChart.
                var arrayChart = new ChartAxisValue[6];

                dayByChart.CopyTo(arrayChart);

                // Worked example: scaled times 0, 0.5, 3, 5, 8, 10 with a switch-on fade of 1 give
                // a window end of 1. Entry 1 is moved to 0, entry 2 at 3 is the first past the
                // window, onSwitchOnIndex becomes 2 and reducedTime drops from 10 to 9. Sunrise is
                // always past the window in this branch, so the loop always breaks.
                if (reducedTime > switchOnFadeDuration)
                {
                    var comarableVal1 = arrayChart[0].ScaleValueOfTime + switchOnFadeDuration;

                    for (int i = 1; i <= 5; i++)
                    {
                        if (arrayChart[i].ScaleValueOfTime <= comarableVal1)
                        {
                            // Entries inside the switch-on window collapse onto sunset, so they
                            // add no separate step to the curve.
                            arrayChart[i].ScaleValueOfTime = arrayChart[0].ScaleValueOfTime;
                        }
                        else
                        {
                            onSwitchOnIndex = i;
                            reducedTime = reducedTime - switchOnFadeDuration;
                            break;
                        }
                    }
                }
                else
                {
                    // When the span is not longer than the switch-on fade, the fade is shortened
                    // to the whole span. reducedTime is set to -1, which routes the node branches
                    // below to the whole-span fade cases.
                    switchOnFadeDuration = reducedTime;
                    reducedTime = -1;

                }

                // Continuing the example with a switch-off fade of 1 and an astro fade of 0.5, the
                // window starts at 8.5. Entry 4 at 8 is before it, so onSwitchoffIndex becomes 5
                // and reducedTime drops from 9 to 8.
                var comarableVal2 = arrayChart[5].ScaleValueOfTime - switchOffFadeDuration - astroFadeDuration;
                for (int i = 5; i >= 1; i--)
                {
                    // The check looks at entry i - 1, so the search goes down to sunset itself.
                    // Every entry at or after the window start is moved onto sunrise's scaled
                    // time.
                    if (arrayChart[i - 1].ScaleValueOfTime >= comarableVal2)
                    {
                        arrayChart[i - 1].ScaleValueOfTime = arrayChart[5].ScaleValueOfTime;
                    }
                    else
                    {
                        onSwitchoffIndex = i;
                        reducedTime = reducedTime - switchOffFadeDuration;
                        break;
                    }
                }

                // The curve always starts at sunset's scaled time at level 0.
                pointTime = arrayChart[0].ScaleValueOfTime;
                pointLevel = 0;
                dayByChartNodes.Add(new AstroDIMChartData()
                {
                    OperatingTime = pointTime,
                    OutputLevel = pointLevel
                });

                // Sub-modes 1 and 2 ignore the switch-off search result and treat sunrise as the
                // switch-off entry.
                if (SelectedAstroDimSubMode == 1 || SelectedAstroDimSubMode == 2)
                {
                    onSwitchoffIndex = 5;
                }

                // Each inner pass appends two nodes, a first and a second point for entry i. With
                // the start and end nodes this gives twelve nodes, indices 0 to 11, which the copy
                // into AstroDimChartData below relies on.
                for (int i = 1; i <= 5; i++)
                {
                    if (i < onSwitchOnIndex)
                    {
                        // Entries before the switch-on index were moved onto sunset, so their
                        // first point sits on the sunset point.
                        pointTime = arrayChart[0].ScaleValueOfTime;
                        pointLevel = arrayChart[0].OutputLevel;
                    }
                    else if (reducedTime < 0 && switchOnFadeDuration > 0)
                    {
                        // Whole-span switch-on fade: the point is placed at the end of the fade at
                        // sunrise's level.
                        pointTime = dayByChartNodes[0].OperatingTime + switchOnFadeDuration;
                        pointLevel = arrayChart[5].OutputLevel;
                    }
                    else if (reducedTime < 0 && switchOffFadeDuration > 0)
                    {
                        // Negative budget with only a switch-off fade left: the point stays at the
                        // start time with the switch-on entry's level.
                        pointTime = dayByChartNodes[0].OperatingTime;
                        pointLevel = arrayChart[onSwitchOnIndex].OutputLevel;
                    }
                    else if (reducedTime > 0 && onSwitchoffIndex < i)
                    {
                        // Entries past the switch-off index repeat the previous node, which leaves
                        // a flat run.
                        pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime;
                        pointLevel = dayByChartNodes[dayByChartNodes.Count - 1].OutputLevel;
                    }
                    else if (reducedTime > 0 || switchOnFadeDuration > 0)
                    {
                        // Only entries strictly after sunset and no later than sunrise get a
                        // computed point. Others fall back to the sunset point.
                        if (arrayChart[i].ScaleValueOfTime > arrayChart[0].ScaleValueOfTime && arrayChart[i].ScaleValueOfTime <= arrayChart[5].ScaleValueOfTime)
                        {
                            if (onSwitchOnIndex >= i)
                            {
                                if (onSwitchOnIndex == i)
                                {
                                    // The first entry past the switch-on window gets its point one
                                    // switch-on fade after the previous node. Its level comes from
                                    // CalculateLevel with mode 1 and the next entry's level, or
                                    // with mode 2 and the combined astro and switch-on fades when
                                    // it is sunrise itself.
                                    pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime + switchOnFadeDuration;

                                    if (onSwitchOnIndex < 5)
                                    {
                                        pointLevel = CalculateLevel(1, arrayChart[onSwitchOnIndex].OutputLevel, arrayChart[onSwitchOnIndex + 1].OutputLevel, switchOnFadeDuration,
                                            arrayChart[i].ScaleValueOfTime - arrayChart[0].ScaleValueOfTime);
                                    }
                                    else
                                    {
                                        pointLevel = CalculateLevel(2, arrayChart[onSwitchOnIndex - 1].OutputLevel, arrayChart[onSwitchOnIndex].OutputLevel, (astroFadeDuration + switchOnFadeDuration),
                                            arrayChart[i].ScaleValueOfTime - arrayChart[0].ScaleValueOfTime);
                                    }

                                    // A vertical separator from level 0 up to the computed level
                                    // is drawn at the point where the switch-on fade ends.
                                    SwitchOnTimeSeparator.Add(new AstroDIMChartData()
                                    {
                                        OperatingTime = pointTime,
                                        OutputLevel = 0
                                    });
                                    SwitchOnTimeSeparator.Add(new AstroDIMChartData()
                                    {
                                        OperatingTime = pointTime,
                                        OutputLevel = pointLevel
                                    });
                                }
                                else
                                {
                                    // Later entries reach their own level one astro fade after the
                                    // previous node.
                                    pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime + astroFadeDuration;
                                    pointLevel = arrayChart[i].OutputLevel;
                                }
                            }
                            else
                            {
                                pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime + astroFadeDuration;
                                pointLevel = arrayChart[i].OutputLevel;
                            }

                        }
                        else
                        {
                            pointTime = arrayChart[0].ScaleValueOfTime;
                            pointLevel = arrayChart[0].OutputLevel;
                        }
                    }
                    else if (arrayChart[i].ScaleValueOfTime == arrayChart[0].ScaleValueOfTime)
                    {
                        // An entry whose scaled time equals sunset's takes the sunset point.
                        pointTime = arrayChart[0].ScaleValueOfTime;
                        pointLevel = arrayChart[0].OutputLevel;
                    }
                    else
                    {
                        // Any remaining entry, moved onto sunrise or outside every branch, takes
                        // the sunrise point.
                        pointTime = arrayChart[5].ScaleValueOfTime;
                        pointLevel = arrayChart[5].OutputLevel;
                    }

                    dayByChartNodes.Add(new AstroDIMChartData()
                    {
                        OperatingTime = pointTime,
                        OutputLevel = pointLevel
                    });
                    //second part

                    if (reducedTime > 0 && i > onSwitchoffIndex)
                    {
                        // The second point of an entry past the switch-off index copies the first
                        // point, so nothing is drawn for it.
                        pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime;
                        pointLevel = dayByChartNodes[dayByChartNodes.Count - 1].OutputLevel;
                    }
                    else if (reducedTime < 0 && switchOffFadeDuration > 0)
                    {
                        // With a negative budget and a switch-off fade still set, the second point
                        // copies the first one.
                        pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime;
                        pointLevel = dayByChartNodes[dayByChartNodes.Count - 1].OutputLevel;
                    }
                    else if (reducedTime > 0 || switchOffFadeDuration > 0)
                    {
                        if (arrayChart[i].ScaleValueOfTime > arrayChart[0].ScaleValueOfTime && arrayChart[i].ScaleValueOfTime <= arrayChart[5].ScaleValueOfTime)
                        {

                            // The switch-off entry's second point starts the final fade. It is
                            // pulled back by the switch-off fade only when the budget plus both
                            // fades exceeds 4, for example 8 + 1 + 1 = 10.
                            if (onSwitchoffIndex == i)
                            {
                                if (reducedTime + switchOnFadeDuration + switchOffFadeDuration > 4)
                                {
                                    pointTime = arrayChart[i].ScaleValueOfTime - switchOffFadeDuration;
                                }
                                else
                                {
                                    pointTime = arrayChart[i].ScaleValueOfTime;
                                }

                                // switchOffFadeDuration is set to zero before CalculateLevel, so only the astro fade
                                // astroFadeDuration reaches it here. Both this call and the one below read switchOffFadeDuration as
                                // zero.
                                switchOffFadeDuration = 0;
                                // The last argument is the time left between the previous node and
                                // sunrise minus the astro fade.
                                pointLevel = CalculateLevel(2, arrayChart[onSwitchoffIndex - 1].OutputLevel, arrayChart[onSwitchoffIndex].OutputLevel, (astroFadeDuration + switchOffFadeDuration), (arrayChart[5].ScaleValueOfTime - (astroFadeDuration + switchOffFadeDuration)) - dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime);

                            }
                            else
                            {
                                // Taking the later of the previous node time and the entry's own
                                // time keeps node times from going backwards.
                                if (dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime > arrayChart[i].ScaleValueOfTime)
                                {
                                    pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime;
                                }
                                else
                                {
                                    pointTime = arrayChart[i].ScaleValueOfTime;
                                }

                                // The second point keeps the level reached by the first point, so
                                // the level holds until the entry's time.
                                pointLevel = dayByChartNodes[dayByChartNodes.Count - 1].OutputLevel;
                            }
                        }
                        else if (arrayChart[i].ScaleValueOfTime == arrayChart[0].ScaleValueOfTime)
                        {
                            pointTime = arrayChart[0].ScaleValueOfTime;
                            pointLevel = arrayChart[0].OutputLevel;
                        }
                        else
                        {
                            pointTime = arrayChart[5].ScaleValueOfTime;
                            pointLevel = arrayChart[5].OutputLevel;
                        }
                    }
                    else
                    {
                        // With no budget and no switch-off fade left, the second point repeats the
                        // last node.
                        pointTime = dayByChartNodes[dayByChartNodes.Count - 1].OperatingTime;
                        pointLevel = dayByChartNodes[dayByChartNodes.Count - 1].OutputLevel;
                    }

                    dayByChartNodes.Add(new AstroDIMChartData()
                    {
                        OperatingTime = pointTime,
                        OutputLevel = pointLevel
                    });
                }

                // Sub-mode 0 closes the curve by dropping to level 0 at sunrise's scaled time.
                if (SelectedAstroDimSubMode == 0)
                {
                    pointTime = arrayChart[5].ScaleValueOfTime;
                    pointLevel = 0;
                    dayByChartNodes.Add(new AstroDIMChartData()
                    {
                        OperatingTime = pointTime,
                        OutputLevel = pointLevel
                    });
                }
                else if (SelectedAstroDimSubMode == 1 || SelectedAstroDimSubMode == 2)
                {
                    // In sub-modes 1 and 2 the curve ends at 25 on the time axis at the sunrise
                    // level. If the switch-on index is 5, pointTime and pointLevel still hold the values from the
                    // loop's last point.
                    if (onSwitchOnIndex != 5)
                    {
                        pointTime = 25;
                        pointLevel = arrayChart[5].OutputLevel;
                    }
                    // This end node is appended in both sub-modes 1 and 2, so every sub-mode ends
                    // with twelve nodes.
                    dayByChartNodes.Add(new AstroDIMChartData()
                    {
                        OperatingTime = pointTime,
                        OutputLevel = pointLevel
                    });
                }

                // The raised name is taken from the dayByChartNodes field in the lambda.
                RaisePropertyChanged(() => dayByChartNodes);

                // The displayed series is rebuilt from scratch. Nodes 0 to 9 are copied in order
                // as fixed, non-editable points with hidden vertices.
                AstroDimChartData.Clear();
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[0].OperatingTime,
                    OutputLevel = dayByChartNodes[0].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[1].OperatingTime,
                    OutputLevel = dayByChartNodes[1].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[2].OperatingTime,
                    OutputLevel = dayByChartNodes[2].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[3].OperatingTime,
                    OutputLevel = dayByChartNodes[3].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[4].OperatingTime,
                    OutputLevel = dayByChartNodes[4].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[5].OperatingTime,
                    OutputLevel = dayByChartNodes[5].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[6].OperatingTime,
                    OutputLevel = dayByChartNodes[6].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[7].OperatingTime,
                    OutputLevel = dayByChartNodes[7].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[8].OperatingTime,
                    OutputLevel = dayByChartNodes[8].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                AstroDimChartData.Add(new AstroDIMChartData()
                {
                    OperatingTime = dayByChartNodes[9].OperatingTime,
                    OutputLevel = dayByChartNodes[9].OutputLevel,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });
                // Sub-mode 0 copies the last two nodes unchanged. Sub-modes 1 and 2 replace them
                // with two points at a fixed time of 25 or 30, both at node 11's level.
                if (SelectedAstroDimSubMode == 0)
                {
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = dayByChartNodes[10].OperatingTime,
                        OutputLevel = dayByChartNodes[10].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });                    
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = dayByChartNodes[11].OperatingTime,
                        OutputLevel = dayByChartNodes[11].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });
                }
                else if (SelectedAstroDimSubMode == 1)
                {
                    // In sub-mode 1 both closing points sit at 25, and node 10 is not shown.
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = 25,
                        OutputLevel = dayByChartNodes[11].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = 25,
                        OutputLevel = dayByChartNodes[11].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });
                }
                else if (SelectedAstroDimSubMode == 2)
                {
                    // In sub-mode 2 both closing points sit at 30, beyond the 25 used for node 11.
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = 30,
                        OutputLevel = dayByChartNodes[11].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });                    
                    AstroDimChartData.Add(new AstroDIMChartData()
                    {
                        OperatingTime = 30,
                        OutputLevel = dayByChartNodes[11].OutputLevel,
                        IsEditable = false,
                        IsVertexVisible = Visibility.Collapsed
                    });
                }
                // The marker is a vertical segment from level 0 to 110 at the midpoint between the
                // first and last chart points. For example, if the first point is at 0 and the
                // last at 25, the segment sits at 12.5.
                DayByChartVerticalLine.Clear();
                DayByChartVerticalLine.Add(new AstroDIMChartData()
                {
                    OperatingTime = (AstroDimChartData[0].OperatingTime + AstroDimChartData[AstroDimChartData.Count - 1].OperatingTime)/2,
                    OutputLevel = 0,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });

                DayByChartVerticalLine.Add(new AstroDIMChartData()
                {
                    OperatingTime = (AstroDimChartData[0].OperatingTime + AstroDimChartData[AstroDimChartData.Count - 1].OperatingTime) / 2,
                    OutputLevel = 110,
                    IsEditable = false,
                    IsVertexVisible = Visibility.Collapsed
                });                
            }
            // Raised on every call that passes the zero-span check, including when group box
            // errors skip the rebuild.
            RaisePropertyChanged(() => IsChartSectionVisible);
        }
        /// <summary>
        /// Queues the rebuild on the view model's Dispatcher and returns without waiting.
        /// </summary>
        private void UpdateChartDataWithDispatcher(AstroSchedules selSchedulesValue)
        {
            // BeginInvoke runs the rebuild later on the dispatcher's thread, where the bound
            // ObservableCollections are changed. Sub-mode and fade selections are read when it
            // runs, not when it is queued.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                this.UpdateChartData(selSchedulesValue);
            }));           
        }
        /// <summary>
        /// Entry point for a day's schedule. A null schedule leaves every chart collection
        /// unchanged and queues nothing.
        /// </summary>
        private void UpdateChartForDayBase(AstroSchedules abscheduleValue) {
            if (abscheduleValue != null)
                UpdateChartDataWithDispatcher(abscheduleValue);
        }
            }
}
