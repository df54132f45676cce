/*
 * Checks DaliLevel conversions between arc levels and percentages in both directions, including
 * clamping of percentages out of range and level 255, which maps to NaN.
 */
namespace Syrovio.Dali.Utils.Tests
{
    public class DaliLevelTests
    {
        [Theory]
        [InlineData(1, 0.1)]
        [InlineData(170, 10.0)]
        [InlineData(254, 100.0)]
        [InlineData(0, 0.0)]
        public void LevelAndPercentConvertLogarithmically(byte level, double percent)
        {
            // The percent check allows 0.1 of slack, so level 170 may give anything from 9.9 to
            // 10.1 percent; the cast back to a level must hit the level exactly.
            Assert.Equal(percent, (double)(DaliLevel)level, 0.1);
            Assert.Equal(level, (byte)(DaliLevel)percent);
        }

        [Theory]
        [InlineData(150.0, 254)]
        [InlineData(-5.0, 0)]
        [InlineData(0.05, 1)]
        [InlineData(double.NaN, 255)]
        public void PercentIsClampedAndNaNIsTheMask(double percent, byte level)
        {
            Assert.Equal(level, (byte)(DaliLevel)percent);
        }

        [Fact]
        public void MaskLevelHasNoPercent()
        {
            Assert.True(double.IsNaN((DaliLevel)(byte)255));
        }
    }
}
