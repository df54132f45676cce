/*
 * Checks TunableWhiteVM's conversion of mirek values to kelvin, its rejection of values outside a
 * property's range and its warning for a coolest value beyond the physical limits.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class TunableWhiteVMTests
    {
        private static PropertyBase<int> Mirek(int value)
        {
            return new PropertyBase<int> { MinValue = 100, MaxValue = 500, Value = value };
        }

        private static FeatureTunableWhite Feature(int coolest, int warmest)
        {
            return new FeatureTunableWhite
            {
                ColourTemperaturePhysicalCoolest = Mirek(154),
                ColourTemperaturePhysicalWarmest = Mirek(370),
                ColourTemperatureCoolest = Mirek(coolest),
                ColourTemperatureWarmest = Mirek(warmest),
            };
        }

        [Fact]
        public void MirekOfTheDataModelIsShownInKelvin()
        {
            var vm = new TunableWhiteVM(Feature(200, 300), Guid.NewGuid());

            // Kelvin is one million divided by mirek, rounded: 1,000,000 / 154 = 6493.5 gives
            // 6494, / 370 = 2702.7 gives 2703, and / 200 gives 5000.
            Assert.Equal(6494, vm.PhysicalCoolestDisplayValue);
            Assert.Equal(2703, vm.PhysicalWarmestDisplayValue);
            Assert.Equal(5000, vm.CoolestDisplayValue);
        }

        [Fact]
        public void ValueOutsideItsRangeIsNotTaken()
        {
            FeatureTunableWhite feature = Feature(200, 300);
            var vm = new TunableWhiteVM(feature, Guid.NewGuid());

            // 600 is above the property's maximum of 500, so the model keeps 300; 350 is inside
            // the range and is written.
            vm.Warmest = 600;
            Assert.Equal(300, feature.ColourTemperatureWarmest.Value);

            vm.Warmest = 350;
            Assert.Equal(350, feature.ColourTemperatureWarmest.Value);
        }

        /// <summary>
        /// 120 lies inside the property range of 100 to 500 but is cooler than the physical coolest
        /// of 154, so it warns; 200 is within 154 to 370.
        /// </summary>
        [Theory]
        [InlineData(200, AlertStatus.None)]
        [InlineData(120, AlertStatus.Warning)]
        public void CoolestBeyondThePhysicalRangeIsAWarning(int coolest, AlertStatus expected)
        {
            FeatureTunableWhite feature = Feature(200, 300);
            feature.Programming = true;
            var vm = new TunableWhiteVM(feature, Guid.NewGuid());

            vm.Coolest = coolest;

            Assert.Equal(expected, vm.ColourTemperatureGroupStatus.AlertStatus);
        }
    }
}
