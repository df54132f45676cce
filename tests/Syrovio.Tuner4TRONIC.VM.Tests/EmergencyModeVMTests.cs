/*
 * Checks EmergencyModeVM's display of the DALI level, the per-instance binding of the
 * multi-instance master, and the selection notice sent on the ECG's GUID.
 */
using System;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class EmergencyModeVMTests
    {
        /// <summary>
        /// With curve 1 the percent is linear in the level: 1 of 254 is about 0.39, shown as 0.4 %,
        /// and 127 is 50 %; with curve 0, level 1 gives 0.1 %, 254 gives 100 % and 255 shows OFF.
        /// </summary>
        [Theory]
        [InlineData(254, 0, "100 %")]
        [InlineData(255, 0, "OFF")]
        [InlineData(1, 0, "0.1 %")]
        [InlineData(1, 1, "0.4 %")]
        [InlineData(127, 1, "50 %")]
        public void DaliLevelIsShownAsOutputOfTheDimmingCurve(int daliLevel, int dimmingCurve, string expected)
        {
            var feature = new FeatureEmergencyMode { Dalilevel = new PropertyBase<int> { MinValue = 1, MaxValue = 255, Value = daliLevel } };
            var daliSettings = new FeatureDaliSettings { DimmingCurve = new PropertyBase<int> { MaxValue = 1, Value = dimmingCurve } };

            var vm = new EmergencyModeVM(feature, daliSettings, Guid.NewGuid());

            Assert.Equal(expected, vm.MaxLevelOutputValue);
        }

        [Fact]
        public void EmergencyChannelWithoutDaliSettingsIsBoundToItsOwnInstance()
        {
            var emergency = new FeatureEmergencyModeForMultipleInstance
            {
                FeatureEmergencyModeValuesofAllInstance = new List<FeatureEmergencyMode>
                {
                    new FeatureEmergencyMode { Dalilevel = new PropertyBase<int> { MinValue = 1, MaxValue = 255, Value = 100 } },
                    new FeatureEmergencyMode { Dalilevel = new PropertyBase<int> { MinValue = 1, MaxValue = 255, Value = 200 } },
                },
            };
            // Only one DALI settings instance is given for two emergency instances, so the second
            // view model's level of 200 comes from its own emergency instance, not from a matching
            // DALI settings entry.
            var daliSettings = new FeatureDaliSettingsForMultipleInstance { FeatureDaliSettingsValuesofAllInstance = new List<FeatureDaliSettings> { new FeatureDaliSettings() } };

            var vm = new EmergencyModeMasterVM(emergency, daliSettings, Guid.NewGuid());

            Assert.Equal(200, vm.ListOfSupportedEmergencyModeInstances[1].DaliLevel);
        }

        [Fact]
        public void SelectionTakenFromDaliSettingsIsBroadcastToTheEcgOfTheGuid()
        {
            Guid guid = Guid.NewGuid();
            // The listener is made on the same GUID before the view model, since the notice goes
            // out while the constructor runs; the |= keeps a hit even if other property names
            // follow.
            var listener = new DuplexCommunicator(guid, string.Empty);
            bool selectedReceived = false;
            listener.NotifyChanged += (sender, e) => selectedReceived |= e.PropertiesName[0] == "Selected";
            var feature = new FeatureEmergencyMode { Dalilevel = new PropertyBase<int> { MinValue = 1, MaxValue = 255, Value = 100 } };

            new EmergencyModeVM(feature, new FeatureDaliSettings { Programming = true }, guid);

            Assert.True(selectedReceived);
        }
    }
}
