namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    using Resources = Syrovio.Tuner4TRONIC.Resources.Properties.Resources;

    public class ResourcesTests
    {
        [Fact]
        public void StringTableGivesTheTextsAndTheFormatsTheirCallersFill()
        {
            // the designer's comment text
            Assert.Equal("Searching for Connected ECG's....", Resources.IDS_SearchingECGsConnected);
            Assert.Equal("Programming Failed - \"No Response\"", Resources.IDS_ProgrammingFailedDueToNoResponse);
            // words of the key's name
            Assert.Equal("Manual programming start", Resources.IDS_ManualProgrammingStart);
            Assert.Equal("DALI settings", Resources.IDS_DALISettings);
            // placeholders up to the highest index that callers pass, none in texts put into another format
            Assert.Equal("Programming 3/10", string.Format(Resources.IDS_ProgrammingPercentageText, 3, 10));
            Assert.Equal("Model not matching: A, B, C", string.Format(Resources.IDS_ModelNotMatching, "A", "B", "C"));
            Assert.Equal("DS power on level : Value outside DALI range: 1, 254", string.Format(Resources.IDS_DSPowerOnLevel + " : " + Resources.IDS_ValueOutsideDaliRange, 1, 254));
            Assert.Equal("Invalid value from file", string.Format(Resources.IDS_InvalidValueFromFile));
        }
    }
}
