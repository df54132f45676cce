/*
 * Checks how enum members map to their XML text. PWDProtected members set under one name are
 * expected to be written as the file text and read back under another name of the same value.
 * TWLEDModuleType is expected to be shown and stored as a single letter. The SetValue of a TWLED
 * module property is expected to depend on its action.
 */
using System.IO;
using System.Xml.Serialization;
using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.DataModel.Tests
{
    public class EnumNameTests
    {
        /// <summary>
        /// Assert.Equal compares enum values, so the read column passes only because each pair
        /// shares one underlying value. The written column fixes the exact attribute text in the
        /// XML.
        /// </summary>
        [Theory]
        [InlineData(PWDProtected.NoProtected, PWDProtected.None, "PwdClass=\"\"")]
        [InlineData(PWDProtected.ThreeDim7, PWDProtected.OTPageWithPD, "PwdClass=\"OTConfig-0\"")]
        [InlineData(PWDProtected.Password1, PWDProtected.PWDProtectedYes, "PwdClass=\"Pwd1-1\"")]
        [InlineData(PWDProtected.Password3, PWDProtected.Open, "PwdClass=\"Pwd2-1\"")]
        public void PasswordClassSetUnderOneNameIsWrittenAsTheFileTextAndReadUnderTheOther(PWDProtected set, PWDProtected read, string written)
        {
            var serializer = new XmlSerializer(typeof(SubDevice));
            var text = new StringWriter();
            serializer.Serialize(text, new SubDevice { PgmName = "SD-0", PWDProtected = set });

            Assert.Contains(written, text.ToString());
            Assert.Equal(read, ((SubDevice)serializer.Deserialize(new StringReader(text.ToString()))).PWDProtected);
        }

        [Theory]
        [InlineData(TWLEDModuleType.Basic, "B")]
        [InlineData(TWLEDModuleType.Advanced, "A")]
        [InlineData(TWLEDModuleType.Advanced_Premium, "P")]
        public void LedModuleTypeOfAnotherNameShowsAndStoresTheFileLetter(TWLEDModuleType type, string letter)
        {
            // The display value and the stored Type attribute are the same letter, and
            // deserializing that letter gives back the original member.
            Assert.Equal(letter, new TWLEDModule { LEDModuleType = type }.LEDModuleTypeDisplayValue);

            var serializer = new XmlSerializer(typeof(TWLEDModule));
            var text = new StringWriter();
            serializer.Serialize(text, new TWLEDModule { LEDModuleType = type });
            Assert.Contains("Type=\"" + letter + "\"", text.ToString());
            Assert.Equal(type, ((TWLEDModule)serializer.Deserialize(new StringReader(text.ToString()))).LEDModuleType);
        }

        [Fact]
        public void DeleteActionKeepsTheSetValueAndNoneLeavesItOut()
        {
            // With the Delete action, SetValue reports the Default "350". With None it is expected
            // to be null.
            var property = new MPCTWLEDModuleProperty { Default = "350", TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.Delete };
            Assert.Equal("350", property.SetValue);

            property.TWLEDParameterAction = MPCTWLEDModuleProperty.TWLEDModulePropertyActionType.None;
            Assert.Null(property.SetValue);
        }
    }
}
