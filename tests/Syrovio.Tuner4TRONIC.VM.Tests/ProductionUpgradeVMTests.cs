/*
 * Checks that ProductionUpgradeVM upgrades a saved production file to the newer device description
 * found in the description folder, once, keeping a backup. Each test gets its own temporary
 * folder, set as XDG_CONFIG_HOME in the constructor and deleted with its contents in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.BL;
using Syrovio.Tuner4TRONIC.Common;
using Syrovio.Tuner4TRONIC.DataModel;
using Syrovio.Tuner4TRONIC.VM.T4TDevelopment;

namespace Syrovio.Tuner4TRONIC.VM.Tests
{
    public class ProductionUpgradeVMTests : IDisposable
    {
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public ProductionUpgradeVMTests()
        {
            // The device description folder is made below this one.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OlderProductionFileIsUpgradedOnceWithABackupBesideIt()
        {
            // The description put in the folder has version 4, while the saved production file and
            // its ECG have version 3; both ECGs share the same GTIN, firmware major and
            // multiplicity.
            using (var stream = File.Create(Path.Combine(ApplicationConstants.ApplicationDDFilesPath, "dd.xml")))
            {
                new XmlSerializer(typeof(ECGDescriptions)).Serialize(stream, new ECGDescriptions { ECGDescriptionsCollection = new ECGDescriptionCollection { Ecg(4) } });
            }

            string file = Path.Combine(folder, "old.osrtup");
            Assert.True(new LuminaireProductionBL().Save(new LuminaireDescription { Version = 3, MetaData = new LuminaireConfigurationMetaData { LuminaireName = "Old", OEM = new OEM() }, ECGDescriptions = new ECGDescriptionCollection { Ecg(3) } }, file, null));

            using (var upgrade = new ProductionUpgradeVM())
            {
                Assert.Equal(ApplicationConstants.ProductionFileUpgradeStatus.Success, upgrade.OpenProductionFile(file));
                // A second open of the same file reports it as already upgraded rather than
                // upgrading it again.
                Assert.Equal(ApplicationConstants.ProductionFileUpgradeStatus.AlreadyUpgraded, upgrade.OpenProductionFile(file));
            }

            string[] extracted = null;
            // Reopening through the production BL shows that the file on disk now has version 4,
            // and the backup is the file name with .backup appended.
            Assert.Equal(4, new LuminaireProductionBL().Open(file, ref extracted, true).Version);
            Assert.True(File.Exists(Path.ChangeExtension(file, ".osrtup.backup")));
        }

        private static ECGDescription Ecg(int version)
        {
            return new ECGDescription
            {
                Version = version,
                MetaData = new ECGDescriptionMetaData { GTIN = 4052899, FW_Major = 2, Multiplicity = "1", ImageFileName = "dd.png" },
                SubDevices = new List<SubDevice>()
            };
        }
    }
}
