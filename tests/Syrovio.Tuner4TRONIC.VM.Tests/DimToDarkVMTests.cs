/*
 * Checks how DimToDarkVM turns the feature's enable property into the option's editability, its
 * check state and its selection for programming.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class DimToDarkVMTests
    {
        /// <summary>
        /// Builds a feature whose only set property is the enable value with its range.
        /// </summary>
        private static FeatureDimToDark Feature(int min, int max, int value)
        {
            return new FeatureDimToDark { IsDIMToDarkEnabled = new PropertyBase<int> { MinValue = min, MaxValue = max, Value = value } };
        }

        /// <summary>
        /// The option is editable when min and max differ: 1 to 1 locks it, and a value of 5
        /// outside 0 to 1 still leaves it editable.
        /// </summary>
        [Theory]
        [InlineData(0, 1, 0, true)]
        [InlineData(1, 1, 1, false)]
        [InlineData(0, 1, 5, true)]
        public void OptionIsLockedOnlyWhenTheRangeAllowsOneValue(int min, int max, int value, bool editable)
        {
            var vm = new DimToDarkVM(Feature(min, max, value), Guid.NewGuid());

            Assert.Equal(editable, vm.EnableDIMToDarkOptioninUI);
        }

        [Fact]
        public void CheckStateIsReadFromAndWrittenToTheDataModelAsZeroOrOne()
        {
            FeatureDimToDark feature = Feature(0, 1, 1);
            var vm = new DimToDarkVM(feature, Guid.NewGuid());
            Assert.True(vm.IsDIMToDarkEnabledOptionIsChecked);

            vm.IsDIMToDarkEnabledOptionIsChecked = false;

            Assert.Equal(0, feature.IsDIMToDarkEnabled.Value);
        }

        [Fact]
        public void SelectionIsProgrammingOfTheFeatureAndNeedsTheEcgSelected()
        {
            FeatureDimToDark feature = Feature(0, 1, 0);
            var vm = new DimToDarkVM(feature, Guid.NewGuid());

            // Selecting the view model marks the feature for programming; clearing the ECG's own
            // selection then clears the view model's selection.
            vm.Selected = true;
            Assert.True(feature.Programming);
            Assert.True(vm.Selected);

            vm.IsCurrentECGSelectedForProgramming = false;
            Assert.False(vm.Selected);
        }
    }
}
