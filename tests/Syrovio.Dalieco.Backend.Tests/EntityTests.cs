/*
 * Checks Entity<T>, a value with a range and an optional ignore value. The tests cover how
 * XmlSerializer writes it as attributes and reads it back, when IsValid holds, and that an entity
 * given without a range spans its whole type.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Syrovio.Tools;

namespace Syrovio.Dalieco.Backend.Tests
{
    public class EntityTests
    {
        [Fact]
        public void XmlHoldsRangeValueAndIgnoreAsAttributesAndReadsBack()
        {
            // The arguments are min 1, max 255, value 40 and ignore 255, in the order of the
            // attributes checked below.
            var entity = new Entity<byte>(1, 255, 40, 255);

            XElement xml = Serialize(entity);

            Assert.Equal(new[] { "1", "255", "40", "255" }, new[] { "Min", "Max", "Value", "Ignore" }.Select(name => (string)xml.Attribute(name)));
            // The value read back must equal the original, so this relies on Entity<T> comparing
            // by content.
            Assert.Equal(entity, Deserialize<byte>(xml));
        }

        [Fact]
        public void UnsetValueIsWrittenEmptyAndReadsBackInvalid()
        {
            // A null value is written as an empty Value attribute, and with no ignore value given
            // no Ignore attribute is written at all.
            XElement xml = Serialize(new Entity<byte>(32, 240, null));

            Assert.Equal(string.Empty, (string)xml.Attribute("Value"));
            Assert.Null(xml.Attribute("Ignore"));
            Assert.False(Deserialize<byte>(xml).IsValid);
        }

        /// <summary>
        /// Both ends of the range count as valid: 1 and 180 pass, 0 and 181 fail.
        /// </summary>
        [Theory]
        [InlineData(1, 180, 1, true)]
        [InlineData(1, 180, 180, true)]
        [InlineData(1, 180, 0, false)]
        [InlineData(1, 180, 181, false)]
        public void ValueIsValidOnlyInsideRange(byte min, byte max, byte value, bool valid)
        {
            Assert.Equal(valid, new Entity<byte>(min, max, value).IsValid);
        }

        [Fact]
        public void ValueOnlyEntityRangesOverTheWholeType()
        {
            // With a null second argument, Min and Max take the type's limits, 0 and 255 for byte;
            // for bool, Max is true.
            var configByte = new Entity<byte>(247, null);
            var coupling = new Entity<bool>(true, null);

            Assert.Equal(new byte[] { 0, 255 }, new[] { configByte.Min, configByte.Max });
            Assert.True(configByte.IsValid);
            Assert.True(coupling.IsValid && coupling.Value && coupling.Max);
        }

        /// <summary>
        /// Parses the serializer's output into an element so that attributes can be checked by
        /// name.
        /// </summary>
        private static XElement Serialize<T>(Entity<T> entity) where T : struct
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(Entity<T>)).Serialize(writer, entity);
            return XElement.Parse(writer.ToString());
        }

        private static Entity<T> Deserialize<T>(XElement xml) where T : struct
        {
            return (Entity<T>)new XmlSerializer(typeof(Entity<T>)).Deserialize(xml.CreateReader());
        }
    }
}
