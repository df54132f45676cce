/*
 * Checks that the reset of TunableWhiteAdvancedDimmingVM puts the analog dimming threshold back to
 * the property's default in both the data model and the view model.
 */
using System;
using System.Reflection;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class TunableWhiteAdvancedDimmingVMTests
    {
        [Fact]
        public void ResetBringsTheAnalogThresholdBackToItsDefault()
        {
            var feature = new FeaturePWMDimming
            {
                PWMThreshold = new PropertyBase<int> { MinValue = 0, MaxValue = 1, DefaultValue = 0, Value = 0 },
                PWMDimmingThreshold = new PropertyBase<int> { MinValue = 0, MaxValue = 500, DefaultValue = 100, Value = 100 },
            };
            var vm = new TunableWhiteAdvancedDimmingVM(feature, Guid.NewGuid());
            // Moving the threshold off its default of 100 first makes the reset visible; 250 lies
            // inside the property's range of 0 to 500.
            vm.AnalogDimmingThresholdValue = 250;

            // ResettoDefaultValue is internal; the reset dialog of the configuration screen calls it.
            typeof(TunableWhiteAdvancedDimmingVM).GetMethod("ResettoDefaultValue", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(vm, null);

            Assert.Equal(100, feature.PWMDimmingThreshold.Value);
            Assert.Equal(100, vm.AnalogDimmingThresholdValue);
        }
    }
}
