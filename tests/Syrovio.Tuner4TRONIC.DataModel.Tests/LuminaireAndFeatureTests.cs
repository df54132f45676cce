/*
 * Covers deep cloning of LuminaireDescription, resetting feature properties to their defaults,
 * range checks and rules on PropertyBase, time-order validation under the German culture, and
 * change tracking from a feature up to the luminaire configuration that holds it. The EndOfLife
 * helper builds each test's feature with both properties away from their defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    public class LuminaireAndFeatureTests
    {
        /// <summary>
        /// Both values differ from their defaults (1 against 0, and 50 against 80), so a fresh
        /// feature can always be reset.
        /// </summary>
        private static FeatureEndOfLife EndOfLife()
        {
            return new FeatureEndOfLife
            {
                EndOfLifeEnabled = new PropertyBase<int> { Value = 1, DefaultValue = 0 },
                LifeTimeValue = new PropertyBase<int> { Value = 50, DefaultValue = 80, MinValue = 10, MaxValue = 100 },
            };
        }

        [Fact]
        public void LuminaireDescriptionCloneKeepsItsDrivers()
        {
            var luminaire = new LuminaireDescription { Author = "me", ECGDescriptions = new ECGDescriptionCollection { EcgDescriptionTests.Ecg() } };

            var clone = (LuminaireDescription)luminaire.Clone();

            Assert.Equal(4, clone.Version);
            Assert.Equal("me", clone.Author);
            Assert.Equal(7, clone.ECGDescriptions[0].Serial);
            // The clone is expected to hold a new driver object with the same Serial, not the
            // original instance.
            Assert.NotSame(luminaire.ECGDescriptions[0], clone.ECGDescriptions[0]);
        }

        [Fact]
        public void ResetDefaultSetsResetablePropertiesBackToTheirDefaults()
        {
            FeatureEndOfLife feature = EndOfLife();
            Assert.True(feature.CanResetToDefault());

            Assert.True(feature.ResetDefault());

            Assert.Equal(80, feature.LifeTimeValue.Value);
            Assert.Equal(0, feature.EndOfLifeEnabled.Value);
            Assert.False(feature.CanResetToDefault());
        }

        /// <summary>
        /// 10 and 100 are exactly MinValue and MaxValue, so both bounds count as inside the range.
        /// </summary>
        [Theory]
        [InlineData(10, AlertStatus.None)]
        [InlineData(100, AlertStatus.None)]
        public void LifeTimeWithinItsRangeRaisesNoAlert(int value, AlertStatus expected)
        {
            FeatureEndOfLife feature = EndOfLife();
            feature.LifeTimeValue.Value = value;

            Assert.Equal(expected, feature.GetGroupState(() => feature.LifeTimeValue).AlertStatus);
        }

        [Theory]
        [InlineData(9, false)]
        [InlineData(10, true)]
        [InlineData(101, false)]
        public void PropertyRulesCheckTheRange(int value, bool valid)
        {
            var property = new PropertyBase<int> { MinValue = 10, MaxValue = 100 };
            // The rule is added by the caller. IsValid is expected to be true when every rule
            // holds, and Validate to yield one message per failed rule: here one message for 9 or
            // 101.
            property.Rules.Add(new Rule<int>(v => v >= property.MinValue && v <= property.MaxValue, "out of range"));

            Assert.Equal(valid, property.IsValid(value));
            Assert.Equal(valid ? 0 : 1, new List<string>(property.Validate(value)).Count);
        }

        [Fact]
        public void AstroDimTimeOrderHoldsUnderTheGermanCulture()
        {
            CultureInfo saved = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(DataModelHelper.Instance.ValidateTimeInIncreasingOrder(new DateTime(2000, 1, 1, 13, 0, 0), new DateTime(2000, 1, 1, 14, 0, 0)));
                Assert.True(DataModelHelper.Instance.ValidateTimeInIncreasingOrder(new DateTime(2000, 1, 1, 14, 0, 0), new DateTime(2000, 1, 1, 13, 0, 0), new DateTime(2000, 1, 1, 15, 0, 0)));
            }
            finally
            {
                CultureInfo.CurrentCulture = saved;
            }
        }

        [Fact]
        public void ChangingATrackedFeatureValueMakesTheConfigurationDirty()
        {
            ECGDescription ecg = EcgDescriptionTests.Ecg();
            FeatureEndOfLife feature = EndOfLife();
            // The feature is attached to the driver's Features before tracking starts, so tracking
            // can see it.
            ecg.Features.Add(feature);
            var configuration = new LuminaireConfiguration { MetaData = new LuminaireConfigurationMetaData(), ECGDescriptions = new ECGDescriptionCollection { ecg } };
            int changes = 0;
            configuration.ChangeDetected += () => changes++;

            // StartTracking takes the current state as clean. The later value change must mark the
            // configuration dirty and raise ChangeDetected at least once.
            configuration.StartTracking();
            Assert.False(configuration.IsDirty());
            feature.LifeTimeValue.Value = 60;

            Assert.True(configuration.IsDirty());
            Assert.True(changes > 0);
            // ResetTracking takes the changed state as the new clean point.
            configuration.ResetTracking();
            Assert.False(configuration.IsDirty());
        }
    }
}
