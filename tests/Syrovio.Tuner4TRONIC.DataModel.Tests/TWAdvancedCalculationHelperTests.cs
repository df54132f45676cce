/*
 * Checks that TWAdvancedCalculationHelper reports its calculated outputs as invalid when the LED
 * module has no junction thermal resistance.
 */
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.DataModel.Helper;

namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    public class TWAdvancedCalculationHelperTests
    {
        [Fact]
        public void HelperOfAModuleWithoutItsThermalResistanceIsNotValid()
        {
            // Only ThermalResistanceJunction is cleared; the other module values stay as the
            // constructor sets them.
            var module = new TWLEDModuleBaseType("Module", 1, TWLEDModuleType.AdvancedMode, false) { ThermalResistanceJunction = null };

            var helper = new TWAdvancedCalculationHelper(new FeatureTunableWhiteAdvanced(), module);

            Assert.False(helper.CheckIfCalculatedOutParametersValueIsValid());
        }
    }
}
