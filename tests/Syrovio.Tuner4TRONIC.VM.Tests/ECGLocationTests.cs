/*
 * Checks that an ECGLocation reports the 4-dim type only when it is made from a 4-dim astro-dim
 * feature, with the same view model name given for both.
 */
using System;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class ECGLocationTests
    {
        [Fact]
        public void EachLocationKeepsTheDeviceTypeItWasMadeFor()
        {
            var location4Dim = new ECGLocation(new FeatureAstroDim4Dim(), "AstroDimVM", Guid.NewGuid());
            var location3Dim = new ECGLocation(new FeatureAstroDim3Dim(), "AstroDimVM", Guid.NewGuid());

            Assert.True(location4Dim.Is4DimType);
            Assert.False(location3Dim.Is4DimType);
        }
    }
}
