using System.Reflection;
using System.Runtime.CompilerServices;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class AstroDimVMTests
    {
        [Fact]
        public void Levels4And5Of3DimDeviceWithoutFixedPMLAreReadFromTheDataModel()
        {
            // The device's operating current feature gives the PML, so the 3-dim PML is not fixed.
            var feature = new FeatureAstroDim3Dim(new FeatureOperatingCurrent { IsPMLFixed = true, PhysicalMinLevel2DIM = 3 })
            {
                DimLevel1_lanviDor = new PropertyBase<double> { Value = 254 },
                PowerOnLevel = new PropertyBase<double> { Value = 254 },
            };
            // The constructors draw the day chart, which needs WPF; the level getters do not.
            var vm = (AstroDimVM)RuntimeHelpers.GetUninitializedObject(typeof(AstroDimVM));
            typeof(AstroDimVM).GetField("objfeatureAstroDim3Dim", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(vm, feature);

            Assert.Equal(100, vm.RSOutputLevel4);
            Assert.Equal(3, vm.NominalLevel);
            Assert.Equal(100, vm.RSOutputLevel5);
        }
    }
}
