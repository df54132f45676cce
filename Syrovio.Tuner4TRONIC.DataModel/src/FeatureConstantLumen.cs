/*
 * Holds a constant-lumen schedule: index-aligned lists of operating times and output levels, plus
 * an enable flag. The UI edits steps through ValidateOperatingTime and ValidateOperatingLevel,
 * which re-sort or clamp values so times rise strictly and levels do not fall. GetPropertyState,
 * GetGroupState and GetGroupStateList report per-field colours and a group alert status built by
 * OutputLevelGroupValidation. ToSummary and SavingCalculation read the same lists, and entries
 * equal to 255 are skipped there. The customgrpCLM field is shared: each group validation replaces
 * it, and other property names return whatever it currently holds.
 */
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.Common.Helpers;
using Syrovio.Tuner4TRONIC.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Media;

namespace Syrovio.Tuner4TRONIC.DataModel
{
	[Serializable]
	public class FeatureConstantLumen : FeatureBase
	{
		/// <summary>
		/// NonSerialized, so binary serialization does not carry it. OutputLevelForeground and the
		/// per-step group validation check it for null before reading Value.
		/// </summary>
		[NonSerialized]
		private PropertyBase<int> constLumenEnabled;

		private bool is2DimDeviceSameAs4Dim;

		/// <summary>
		/// Set only by the two-argument constructor. With the parameterless constructor it stays
		/// null, so the group-name prefix is null and multi-channel reads false.
		/// </summary>
		private FeatureDimmingMode featureDimmingMode;

		private int channelinstanceValue;

		/// <summary>
		/// Shared result object. OutputLevelGroupValidation replaces it with a fresh instance for
		/// every step, then stamps the aggregate status onto the last one.
		/// </summary>
		private CustomGroupBoxDM customgrpCLM = new CustomGroupBoxDM();

		public bool Is2DimDeviceSameAs4Dim
		{
			get
			{
				return is2DimDeviceSameAs4Dim;
			}
			set
			{
				is2DimDeviceSameAs4Dim = value;
			}
		}

		public override string GroupNameToBeDisplayedForEachInstance
		{
			get
			{
				// Without a dimming mode there is no per-instance name, and ToSummary then falls
				// back to unprefixed labels.
				if (featureDimmingMode != null)
				{
					return DataModelHelper.Instance.GetGroupNameToBeDisplayedBasedonInstance(featureDimmingMode, channelinstanceValue);
				}
				return null;
			}
		}

		[ProgrammableDLLParameter]
		[Resetable(true)]
		public PropertyBase<int> ConstLumenEnabled
		{
			get
			{
				return constLumenEnabled;
			}
			set
			{
				constLumenEnabled = value;
				// The expression form lets the base class take the property name from the lambda
				// for change notification.
				RaisePropertyChanged(() => ConstLumenEnabled);
			}
		}

		public override bool DisplayInSummary
		{
			get
			{
				return true;
			}
		}

		public override int FeatureOrder
		{
			get
			{
				return 8;
			}
		}

		public override bool IsMultipleChannelModeEnabledForSelectedOperatingMode
		{
			get
			{
				if (featureDimmingMode != null)
				{
					// Decides in ToSummary and ConstLumenScheduleGroups whether labels get the
					// instance group name prefix.
					return DataModelHelper.Instance.CheckIfFeatureSupportsMultipleInstanceBasedonSelectedOperatingMode(featureDimmingMode);
				}
				return false;
			}
		}

		public bool IsAvailableOTLPairEight { get; set; }

		public bool IsAvailableOTLPairFive { get; set; }

		public bool IsAvailableOTLPairFour { get; set; }

		public bool IsAvailableOTLPairOne { get; set; }

		public bool IsAvailableOTLPairSeven { get; set; }

		public bool IsAvailableOTLPairSix { get; set; }

		public bool IsAvailableOTLPairThree { get; set; }

		public bool IsAvailableOTLPairTwo { get; set; }

		/// <summary>
		/// OperatingTime and OutputLevel pair by index: step i is OperatingTime[i] with
		/// OutputLevel[i]. Most methods index both lists with the same i.
		/// </summary>
		[ProgrammableDLLParameter]
		[Resetable(true)]
		public List<PropertyBase<int>> OperatingTime { get; set; }

		[ProgrammableDLLParameter]
		[Resetable(true)]
		public List<PropertyBase<int>> OutputLevel { get; set; }

		[Resetable(true)]
		public List<PropertyBase<System.Windows.Visibility>> IsVertexVisible { get; set; }

		[Resetable(true)]
		public List<PropertyBase<bool>> IsEditable { get; set; }

		public FeatureConstantLumen()
		{
		}

		public FeatureConstantLumen(FeatureDimmingMode featureDimmingMode, int channelinstanceValue)
		{
			this.featureDimmingMode = featureDimmingMode;
			this.channelinstanceValue = channelinstanceValue;
		}

		public override PropertyStates GetPropertyState<T>(Expression<Func<T>> action)
		{
			string propertyName = string.Empty;
			// Only a plain member access yields a name. Any other lambda body leaves it empty and
			// falls to the Black default.
			if (action.Body is MemberExpression)
			{
				propertyName = ((MemberExpression)action.Body).Member.Name;
			}
			switch (propertyName)
			{
			// OperatingLevelOne to Eight map to OutputLevel[0] to [7], so the list must hold that
			// index. For example, () => OperatingLevelThree reads OutputLevel[2].
			case "OperatingLevelOne":
				return OutputLevelForeground(OutputLevel[0].Value);
			case "OperatingLevelTwo":
				return OutputLevelForeground(OutputLevel[1].Value);
			case "OperatingLevelThree":
				return OutputLevelForeground(OutputLevel[2].Value);
			case "OperatingLevelFour":
				return OutputLevelForeground(OutputLevel[3].Value);
			case "OperatingLevelFive":
				return OutputLevelForeground(OutputLevel[4].Value);
			case "OperatingLevelSix":
				return OutputLevelForeground(OutputLevel[5].Value);
			case "OperatingLevelSeven":
				return OutputLevelForeground(OutputLevel[6].Value);
			case "OperatingLevelEight":
				return OutputLevelForeground(OutputLevel[7].Value);
			default:
				return PropertyStates.Black;
			}
		}

		public override CustomGroupBoxDM GetGroupState<T>(Expression<Func<T>> action)
		{
			string propertyName = string.Empty;
			if (action.Body is MemberExpression)
			{
				propertyName = ((MemberExpression)action.Body).Member.Name;
			}
			// Name extraction matches GetPropertyState; the string overload does the lookup.
			return (CustomGroupBoxDM)GetGroupState(propertyName);
		}

		public object GetGroupState(string propertyName)
		{
			// Any of the eight level names re-runs validation over every step, not just the named
			// one. Other names return the current shared object unchanged.
			switch (propertyName)
			{
			case "OperatingLevelOne":
				return OutputLevelGroupValidation();
			case "OperatingLevelTwo":
				return OutputLevelGroupValidation();
			case "OperatingLevelThree":
				return OutputLevelGroupValidation();
			case "OperatingLevelFour":
				return OutputLevelGroupValidation();
			case "OperatingLevelFive":
				return OutputLevelGroupValidation();
			case "OperatingLevelSix":
				return OutputLevelGroupValidation();
			case "OperatingLevelSeven":
				return OutputLevelGroupValidation();
			case "OperatingLevelEight":
				return OutputLevelGroupValidation();
			default:
				return customgrpCLM;
			}
		}

		/// <summary>
		/// Lazy iterator: each state is computed only when the caller enumerates it. Level names
		/// yield a new object each time, while other names yield whatever customgrpCLM holds at
		/// that moment.
		/// </summary>
		public override IEnumerable<CustomGroupBoxDM> GetGroupStateList(List<string> propertyList)
		{
			foreach (string property in propertyList)
			{
				yield return (CustomGroupBoxDM)GetGroupState(property);
			}
		}

		public Brush GetColorBasedonOutputLevelvalue(int outputlevel)
		{
			int result;
			SolidColorBrush solidColorBrush = new SolidColorBrush();
			// Parsing an int's own string always succeeds, so only the ternary decides. For
			// example, level 120 with the flag at 1 gives red (#FF0000); with the flag at 0, or
			// level 100, it gives black.
			if (int.TryParse(outputlevel.ToString(), out result))
			{
				solidColorBrush = ((result <= 100 || ConstLumenEnabled.Value != 1) ? new SolidColorBrush((Color)ColorConverter.ConvertFromString("#000000")) : new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0000")));
			}
			return solidColorBrush;
		}

		/// <summary>
		/// Treats the schedule as a piecewise-linear level-over-time curve. It compares the
		/// trapezoid area under it with the rectangle of last time times last level, and returns
		/// the percentage by which the curve falls short. For example, times [0,10,20] and levels
		/// [50,75,100] give trapezoids 625 and 875, sum 1500, rectangle 2000, so the result is 25.
		/// </summary>
		public double SavingCalculation(ref bool isInvalid)
		{
			double saving = 0.0;
			// With no time list the result is 0 and isInvalid keeps the caller's value.
			if (OperatingTime != null)
			{
				// Each list is filtered separately for values below 255, then paired by position
				// in the filtered lists.
				List<int> times = (from t in OperatingTime
					where t.Value < 255
					select t into x
					select x.Value).ToList();
				List<int> levels = (from t in OutputLevel
					where t.Value < 255
					select t into x
					select x.Value).ToList();
				if (times.Count == 0 || levels.Count == 0)
				{
					return 0.0;
				}
				// The loop fills Length-1 slots; the last slot stays 0, so it adds nothing to the
				// sum.
				double[] trapezoidAreas = new double[times.Count];
				for (int i = 0; i < trapezoidAreas.Length - 1; i++)
				{
					// The halving is integer division, so odd products truncate: 5*3/2 gives 7.
					trapezoidAreas[i] = Math.Abs((times[i + 1] - times[i]) * (levels[i + 1] + levels[i]) / 2);
				}
				double rectangleArea = times[times.Count - 1] * levels[levels.Count - 1];
				// isInvalid is only ever cleared here. A zero rectangle leaves saving at 0 and the
				// flag as passed in.
				if (rectangleArea != 0.0)
				{
					saving = (rectangleArea - trapezoidAreas.Sum()) / rectangleArea;
					isInvalid = false;
				}
				// Equal first and last times, which includes a single remaining step, override any
				// computed saving. Multiplying double.MaxValue by 100 overflows, so the method
				// returns positive infinity.
				if (times[0] == times[times.Count - 1])
				{
					saving = double.MaxValue;
				}
			}
			return Math.Round(saving * 100.0);
		}

		public bool SortOperatingTime()
		{
			bool result = false;
			// Returns false for an empty list. Otherwise the sorted values are written back by
			// position, so the property objects stay in place and only their values move.
			if (OperatingTime.Count > 0)
			{
				List<int> sortedTimes = (from ot in OperatingTime
					orderby ot.Value
					select ot.Value).ToList();
				for (int i = 0; i < OperatingTime.Count; i++)
				{
					OperatingTime[i].Value = sortedTimes[i];
				}
				result = true;
			}
			return result;
		}

		public bool SortOutputLevel()
		{
			bool result = false;
			// The emptiness test and loop count come from OperatingTime, so OutputLevel is
			// expected to be the same length. Levels are sorted separately from times, so a time
			// keeps its level only if both were already ascending.
			if (OperatingTime.Count > 0)
			{
				List<int> sortedLevels = (from ot in OutputLevel
					orderby ot.Value
					select ot.Value).ToList();
				for (int i = 0; i < OperatingTime.Count; i++)
				{
					OutputLevel[i].Value = sortedLevels[i];
				}
				result = true;
			}
			return result;
		}

		public override FeatureSummary ToSummary()
		{
			FeatureSummary featureSummary = new FeatureSummary(DataModelHelper.Instance.GetFeatureTitle(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_ConstantLumen), DisplayInSummary, Programming, IsFeatureDisplayedInUI);
			FeatureSummaryGroup featureSummaryGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_ConstantLumen"));
			FeatureSummaryGroup scheduleGroup = new FeatureSummaryGroup(LanguageHandler.GetValue("IDS_Schedule"));
			featureSummary.Groups = new List<FeatureSummaryGroup>();
			featureSummary.Groups.Add(featureSummaryGroup);
			featureSummaryGroup.Properties = new List<FeatureSummaryProperty>();
			// The prefix is the instance group name plus a dot, used only when that name is
			// non-empty and multi-channel mode applies.
			string groupDisplayText = ((GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(GroupNameToBeDisplayedForEachInstance)) && IsMultipleChannelModeEnabledForSelectedOperatingMode) ? (GroupNameToBeDisplayedForEachInstance + "." + LanguageHandler.GetValue("IDS_Active")) : LanguageHandler.GetValue("IDS_Active");
			// For the DALI-family interfaces the schedule group appears only when the feature is
			// enabled; all other interfaces always list it. The main group is already first in
			// Groups, so the schedule always follows it.
			if (DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI_4e) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DT8) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DT6) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DT8_Replay))
			{
				if (ConstLumenEnabled.Value == 1)
				{
					ConstLumenScheduleGroups(featureSummary, scheduleGroup);
				}
			}
			else
			{
				ConstLumenScheduleGroups(featureSummary, scheduleGroup);
			}
			// Literal Yes/No strings, not localized text.
			string defaultValue = (ConstLumenEnabled.DefaultValue == 1) ? "Yes" : "No";
			string currentValue = (ConstLumenEnabled.Value == 1) ? "Yes" : "No";
			// ConstLumenEnabled is not one of the OperatingLevel names, so GetPropertyState
			// returns Black for this entry.
			featureSummaryGroup.Properties.Add(new FeatureSummaryProperty(PgmName, DataModelHelper.Instance.GetColorBasedonPropertyState(GetPropertyState(() => ConstLumenEnabled)), DisplayInSummary, groupDisplayText, ConstLumenEnabled.Value, ConstLumenEnabled.DefaultValue, currentValue, defaultValue, ConstLumenEnabled.PropertyPgmName));
			return featureSummary;
		}

		/// <summary>
		/// Clamps the new level between its neighbours' current values and the step's own min and
		/// max, which keeps levels non-decreasing. For example, with levels [40,60,80],
		/// maxValidValues 3, index 1 and value 90, the limits are 40 and 80, so 80 is stored and
		/// true is returned.
		/// </summary>
		public bool ValidateOperatingLevel(int index, int value, int maxValidValues)
		{
			int lowerLimit = 0;
			int upperLimit = 0;
			try
			{
				if (index == 0 && maxValidValues == 1)
				{
					lowerLimit = OutputLevel[0].MinValue;
					upperLimit = OutputLevel[0].MaxValue;
				}
				else if (index > 0 && index == maxValidValues - 1)
				{
					lowerLimit = Math.Max(OutputLevel[index].MinValue, OutputLevel[index - 1].Value);
					upperLimit = OutputLevel[index].MaxValue;
				}
				// This chain overrides the first one for the first step of several and for middle
				// steps. The first chain covers a lone step and the last step.
				if (index == 0 && index < maxValidValues - 1)
				{
					lowerLimit = OutputLevel[index].MinValue;
					upperLimit = Math.Min(OutputLevel[index].MaxValue, OutputLevel[index + 1].Value);
				}
				else if (index == 0 && maxValidValues > 1)
				{
					lowerLimit = Math.Max(OutputLevel[index].MinValue, OutputLevel[index - 1].Value);
					upperLimit = OutputLevel[index].MaxValue;
				}
				else if (index > 0 && index < maxValidValues - 1)
				{
					lowerLimit = Math.Max(OutputLevel[index].MinValue, OutputLevel[index - 1].Value);
					upperLimit = Math.Min(OutputLevel[index].MaxValue, OutputLevel[index + 1].Value);
				}
				// For an index at or beyond maxValidValues no branch sets limits. Both stay 0, so
				// the stored value becomes 0.
				if (value <= upperLimit && value >= lowerLimit)
				{
					OutputLevel[index].Value = value;
					return true;
				}
				if (value > upperLimit)
				{
					OutputLevel[index].Value = upperLimit;
					return true;
				}
				if (value < lowerLimit)
				{
					OutputLevel[index].Value = lowerLimit;
					return true;
				}
				return false;
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Rejects a time already used by another step, returning false with nothing changed.
		/// Otherwise it stores the value and re-sorts all times, so the edited value may land at a
		/// different index while the levels stay put. For example, [10,20,30] with index 0 set to
		/// 25 becomes [20,25,30].
		/// </summary>
		public bool ValidateOperatingTime(int index, int value)
		{
			bool result = false;
			int lastIndex = OperatingTime.Count - 1;
			for (int i = 0; i <= lastIndex; i++)
			{
				if (index != i && OperatingTime[i].Value == value)
				{
					return false;
				}
			}
			OperatingTime[index].Value = value;
			if (OperatingTime.Count > 0)
			{
				List<int> sortedTimes = (from ot in OperatingTime
					orderby ot.Value
					select ot.Value).ToList();
				for (int i = 0; i < OperatingTime.Count; i++)
				{
					OperatingTime[i].Value = sortedTimes[i];
				}
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Checks each step against its predecessor and folds the results: Error outranks Warning,
		/// which outranks None. The returned object is the same instance as the last step's entry.
		/// A null OutputLevel returns the existing shared object.
		/// </summary>
		private CustomGroupBoxDM OutputLevelGroupValidation()
		{
			List<CustomGroupBoxDM> stepGroupBoxes = new List<CustomGroupBoxDM>();
			if (OutputLevel != null)
			{
				for (int i = 0; i < OutputLevel.Count; i++)
				{
					customgrpCLM = new CustomGroupBoxDM();
					if (i == 0)
					{
						// The first step has no predecessor, so the order checks are off and the
						// previous values keep their -1 defaults.
						OutputLevelGroupValidation(OutputLevel[i], OperatingTime[i], ref customgrpCLM, false);
					}
					else
					{
						OutputLevelGroupValidation(OutputLevel[i], OperatingTime[i], ref customgrpCLM, true, OutputLevel[i - 1].Value, OperatingTime[i - 1].Value);
					}
					stepGroupBoxes.Add(customgrpCLM);
				}
				if (stepGroupBoxes.Any((CustomGroupBoxDM x) => x.AlertStatus == AlertStatus.Error))
				{
					customgrpCLM.AlertStatus = AlertStatus.Error;
					customgrpCLM.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
				}
				else if (stepGroupBoxes.Any((CustomGroupBoxDM x) => x.AlertStatus == AlertStatus.Warning))
				{
					customgrpCLM.AlertStatus = AlertStatus.Warning;
					// The 100 inserted into the warning matches the threshold
					// OutputLevelForeground uses to return Red.
					customgrpCLM.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_WarningLedset2Tuning, 100);
				}
				else
				{
					customgrpCLM.AlertStatus = AlertStatus.None;
				}
			}
			return customgrpCLM;
		}

		private void ConstLumenScheduleGroups(FeatureSummary featureSummary, FeatureSummaryGroup constantLumenScheduleGroupMode)
		{
			featureSummary.Groups.Add(constantLumenScheduleGroupMode);
			constantLumenScheduleGroupMode.Properties = new List<FeatureSummaryProperty>();
			int stepNumber = 1;
			// Only steps with time below 255 are listed, and numbering counts listed steps only.
			// For example, times [0,255,40] produce Step 1 and Step 2.
			for (int i = 0; i < OutputLevel.Count; i++)
			{
				if (OperatingTime[i].Value < 255)
				{
					string newValue = $"{OperatingTime[i].Value}kh {OutputLevel[i].Value}%";
					string defaultValue = $"{OperatingTime[i].DefaultValue}kh {OutputLevel[i].DefaultValue}%";
					string groupDisplayText = ((GroupNameToBeDisplayedForEachInstance != null) && (!string.IsNullOrEmpty(GroupNameToBeDisplayedForEachInstance)) && IsMultipleChannelModeEnabledForSelectedOperatingMode) ? (GroupNameToBeDisplayedForEachInstance + ".Step " + stepNumber.ToString()) : ("Step " + stepNumber.ToString());
					constantLumenScheduleGroupMode.Properties.Add(new FeatureSummaryProperty(PgmName, GetColorBasedonOutputLevelvalue(OutputLevel[i].Value), DisplayInSummary, groupDisplayText, newValue, defaultValue, newValue, defaultValue, OutputLevel[i].PropertyPgmName));
					stepNumber++;
				}
			}
		}

		private PropertyStates OutputLevelForeground(int outputlevel)
		{
			// Gray when the flag is missing or not 1. Otherwise Red above 100 and Black at or
			// below it; the parse test always passes for an int.
			if (ConstLumenEnabled != null && ConstLumenEnabled.Value == 1)
			{
				int result;
				if (int.TryParse(outputlevel.ToString(), out result))
				{
					if (outputlevel > 100)
					{
						return PropertyStates.Red;
					}
					return PropertyStates.Black;
				}
				return PropertyStates.Black;
			}
			return PropertyStates.Gray;
		}

		private CustomGroupBoxDM OutputLevelGroupValidation(PropertyBase<int> outputlevel, PropertyBase<int> operatingTime, ref CustomGroupBoxDM custgrpCLM, bool isOrderTObeCecked, int prevOutputLevelValue = -1, int prevOperatingTimeValue = -1)
		{
			// A level outside its min and max, unless it is 255, is an Error whatever the
			// interface or flag.
			if (outputlevel.Value != 255 && (outputlevel.Value < outputlevel.MinValue || outputlevel.Value > outputlevel.MaxValue))
			{
				custgrpCLM.AlertStatus = AlertStatus.Error;
				custgrpCLM.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
				return custgrpCLM;
			}
			// A null interface list counts as non-DALI and gets the full check. DALI-family
			// devices with the feature off report None with an empty tooltip.
			if (DeviceInterfaceTypes != null && (DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI_4e) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DT8) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DALI2_DT6) || DeviceInterfaceTypes.Contains(ApplicationConstants.ProgInterfaceType.DT8_Replay)))
			{
				if (ConstLumenEnabled != null && ConstLumenEnabled.Value == 1)
				{
					return OutputLevelValidation(outputlevel, operatingTime, custgrpCLM, isOrderTObeCecked, prevOutputLevelValue, prevOperatingTimeValue);
				}
				custgrpCLM.AlertStatus = AlertStatus.None;
				custgrpCLM.Tooltip = string.Empty;
				return custgrpCLM;
			}
			return OutputLevelValidation(outputlevel, operatingTime, custgrpCLM, isOrderTObeCecked, prevOutputLevelValue, prevOperatingTimeValue);
		}

		/// <summary>
		/// The first matching rule wins: time out of range; time not strictly above the previous
		/// time; level below the previous level; then a Warning for a level over 100. A step whose
		/// time is 255 skips the range and order rules.
		/// </summary>
		private CustomGroupBoxDM OutputLevelValidation(PropertyBase<int> outputlevel, PropertyBase<int> operatingTime, CustomGroupBoxDM custgrpCLM, bool isOrderTObeCecked, int prevOutputLevelValue, int prevOperatingTimeValue)
		{
			if (operatingTime.Value != 255 && (operatingTime.Value < operatingTime.MinValue || operatingTime.Value > operatingTime.MaxValue))
			{
				custgrpCLM.AlertStatus = AlertStatus.Error;
				custgrpCLM.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
			}
			else if (operatingTime.Value != 255 && isOrderTObeCecked && operatingTime.Value <= prevOperatingTimeValue)
			{
				custgrpCLM.AlertStatus = AlertStatus.Error;
				custgrpCLM.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
			}
			else if (operatingTime.Value != 255 && isOrderTObeCecked && outputlevel.Value < prevOutputLevelValue)
			{
				custgrpCLM.AlertStatus = AlertStatus.Error;
				custgrpCLM.Tooltip = Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_InvalidValueFromFile;
			}
			else if (outputlevel.Value != 255 && OutputLevelForeground(outputlevel.Value) == PropertyStates.Red)
			{
				custgrpCLM.AlertStatus = AlertStatus.Warning;
				custgrpCLM.Tooltip = string.Format(Syrovio.Tuner4TRONIC.Resources.Properties.Resources.IDS_WarningLedset2Tuning, 100);
			}
			else
			{
				custgrpCLM.AlertStatus = AlertStatus.None;
				custgrpCLM.Tooltip = string.Empty;
			}
			return custgrpCLM;
		}
	}
}
