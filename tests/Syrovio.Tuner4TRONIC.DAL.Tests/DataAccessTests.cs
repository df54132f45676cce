/*
 * Exercises the file-access classes end to end on real files. It covers luminaire configuration
 * files with a packed image, production files with programming results, the encrypted cloud
 * configuration XML, the extension check for configuration files, and the Melvera CSV export of
 * DALI sequences. xUnit creates a new instance for every test, so each test writes into its own
 * random temp folder. The field initializer creates that folder and Dispose removes it with
 * everything inside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Syrovio.Tuner4TRONIC.DAL;
using Syrovio.Tuner4TRONIC.DAL.CSVDataAcess;
using Syrovio.Tuner4TRONIC.DAL.XMLDataAccess;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DAL.Tests
{
    public class DataAccessTests : IDisposable
    {
        /// <summary>
        /// GetRandomFileName gives a fresh name, and CreateDirectory returns the info whose full
        /// path is kept.
        /// </summary>
        private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // The delete is recursive, so the files each test wrote are removed along with the
            // folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void LuminaireConfigurationFileKeepsConfigurationAndZippedImage()
        {
            string image = Path.Combine(folder, "lamp.png");
            File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
            var configuration = new LuminaireConfiguration
            {
                Version = 4,
                Author = "tester",
                MetaData = new LuminaireConfigurationMetaData { LuminaireName = "Hall lamp", LuminaireImage = "lamp.png" },
                ECGDescriptions = new ECGDescriptionCollection()
            };
            string file = Path.Combine(folder, "hall.osrtul");
            var dataAccess = new LuminaireConfigurationDataAccess();

            // The image path is passed apart from the configuration. The saved file must carry the
            // image bytes, because the test later reads them back from the extracted files.
            Assert.True(dataAccess.Save(configuration, file, image));
            string[] extracted = null;
            // Open fills the extracted array with the paths of the files it unpacked. The image is
            // picked from them by file name and must hold the same three bytes.
            LuminaireConfiguration read = dataAccess.Open(file, ref extracted);

            Assert.Equal(4, read.Version);
            Assert.Equal("tester", read.Author);
            Assert.Equal("Hall lamp", read.MetaData.LuminaireName);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(extracted.Single(x => Path.GetFileName(x) == "lamp.png")));
            // The configuration entry is stored encrypted, not as plain text.
            Assert.DoesNotContain("Hall lamp", Encoding.UTF8.GetString(File.ReadAllBytes(file)));
        }

        [Fact]
        public void ProductionFileKeepsProgrammingResults()
        {
            var description = new LuminaireDescription
            {
                Version = 4,
                MetaData = new LuminaireConfigurationMetaData { LuminaireName = "Street" },
                ECGDescriptions = new ECGDescriptionCollection(),
                ProgrammingResults = new LuminaireResults
                {
                    MaxValue = 20,
                    ECGMetadataCollection = new List<LuminaireResults.ECGMetadata>
                    {
                        new LuminaireResults.ECGMetadata { GTIN = 4052899, FWMajor = 2, HWMajor = 1, EcgInfo = new List<LuminaireResults.ECG> { new LuminaireResults.ECG { SN = 77, Result = "ProgrammingSuccessful" } } }
                    }
                }
            };
            string file = Path.Combine(folder, "street.osrtup");
            var dataAccess = new LuminaireProductionDataAccess();

            // Save on the production data access takes no image path, unlike the configuration
            // data access.
            Assert.True(dataAccess.Save(description, file));
            string[] extracted = null;
            LuminaireDescription read = dataAccess.Open(file, ref extracted);

            Assert.Equal("Street", read.MetaData.LuminaireName);
            Assert.Equal(20, read.ProgrammingResults.MaxValue);
            LuminaireResults.ECGMetadata group = Assert.Single(read.ProgrammingResults.ECGMetadataCollection);
            // GTIN and SN come back as ulong, so the expected values carry the UL suffix.
            Assert.Equal(4052899UL, group.GTIN);
            Assert.Equal(77UL, Assert.Single(group.EcgInfo).SN);
        }

        [Fact]
        public void EncryptedCloudConfigurationIsReadBackAndWrongExtensionIsRefused()
        {
            var config = new CloudConfig { BetaConfig = new CloudConfigData { DDStoreURL = "http://beta" }, ReleaseConfig = new CloudConfigData { ActivateOnlineServices = true } };
            string file = Path.Combine(folder, "CloudConfiguration.xml");
            var dataAccess = new CloudConfigurationXMLDataAccess();
            string[] extracted = null;

            // Save and the matching Open both get true as their flag, so the file written here is
            // read back with the same setting.
            Assert.True(dataAccess.Save(config, file, true));
            CloudConfig read = dataAccess.Open(file, true, ref extracted);

            Assert.Equal("http://beta", read.BetaConfig.DDStoreURL);
            Assert.True(read.ReleaseConfig.ActivateOnlineServices);
            // The Open overload without the flag must refuse a .txt path with a plain Exception.
            // Assert.Throws checks the exact type, so a derived exception type would fail the
            // test.
            Assert.Throws<Exception>(() => dataAccess.Open(Path.ChangeExtension(file, ".txt"), ref extracted));
        }

        /// <summary>
        /// The check goes by extension only. Case does not matter, the OSRTULTMP extension is
        /// accepted too, and a production extension or an empty name is refused.
        /// </summary>
        [Theory]
        [InlineData("a.osrtul", true)]
        [InlineData("a.OSRTULTMP", true)]
        [InlineData("a.osrtup", false)]
        [InlineData("", false)]
        public void LuminaireConfigurationFormatGoesByExtension(string fileName, bool valid)
        {
            Assert.Equal(valid, new LuminaireConfigurationDataAccess().ValidFileFormat(fileName));
        }

        [Fact]
        public void MelveraFormatWritesSpecialCommandsByTheirNumber()
        {
            var sequence = new DALISequence();
            sequence.DALIStep.Add(new DALIStep { FirstParam = 0xA1, SecondParam = 0, FunctionNr = 2, Comment = "Terminate" });
            sequence.DALIStep.Add(new DALIStep { FirstParam = 0xFF, SecondParam = 0x90, FunctionNr = 1, Comment = "Query" });
            var data = new StringBuilder();

            // The sequence is passed by reference together with the StringBuilder, and the
            // formatted text is appended to data.
            Assert.True(new DaliCommandCSVDataAcessMelvera().GenerateFormattedDaliSequence(sequence, ref data));

            // Three non-empty lines are expected: one ahead of the step lines, then one line per
            // step.
            string[] lines = data.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, lines.Length);
            // The first step is written with the code 951, then 256, then 161, which is 0xA1 in
            // decimal, then 0. The tenth comma-separated field is expected to be "1".
            Assert.StartsWith("951,256,161,0,", lines[1]);
            Assert.Equal("1", lines[1].Split(',')[9]);
            // In the second step line, 0x90 appears as 144 in both the second and fourth fields,
            // with "x" between them.
            Assert.StartsWith("951,144,x,144,", lines[2]);
        }
    }
}
