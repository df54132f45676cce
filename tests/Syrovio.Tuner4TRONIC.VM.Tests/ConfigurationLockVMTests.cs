/*
 * Checks that ticking the master-key-only option of ConfigurationLockVM writes zero into both the
 * user and the service permission of the feature.
 */
using System;
using System.Collections.Generic;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.FeaturesTabVM;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class ConfigurationLockVMTests
    {
        [Fact]
        public void SelectAllOnlyMasterKeyWritesThePermissionsToTheDataModel()
        {
            // Both permissions start at 1, so reading 0 afterwards shows the view model wrote
            // through to the data model; one permission entry is given for the view model's
            // parameter list.
            var feature = new FeatureConfigurationLock
            {
                MasterKey = new PropertyBase<string> { Value = "0x01020304" },
                ServiceKey = new PropertyBase<string> { Value = "0x00000000" },
                PermissionUser = new PropertyBase<long> { Value = 1 },
                PermissionService = new PropertyBase<long> { Value = 1 },
                ListofParameterWithPermissionValue = new List<PermissionWrite> { new PermissionWrite { PermissionValue = "0", PermissionText = "Operating current" } },
            };
            var vm = new ConfigurationLockVM(feature, Guid.NewGuid());

            vm.SelectAllOnlyMasterPermissionOptionIsChecked = true;

            Assert.Equal(0, feature.PermissionUser.Value);
            Assert.Equal(0, feature.PermissionService.Value);
        }
    }
}
