/*
 * Checks TaxHelper's INN and KPP validation. Both methods return an empty string when the value is
 * valid.
 */
using MelveLin.util;
using Xunit;

namespace MelveLin.Tests
{
    public class TaxHelperTests
    {
        [Theory]
        [InlineData("7707083893", true)]
        [InlineData("7707083894", false)]
        [InlineData("500100732259", true)]
        [InlineData("500100732258", false)]
        [InlineData("770708389", false)]
        public void InnChecksums(string inn, bool valid)
        {
            // Each valid INN, one of 10 digits and one of 12, fails once its last digit changes. A
            // 9-digit value fails too.
            Assert.Equal(valid, TaxHelper.checkINN(inn) == "");
        }

        [Fact]
        public void KppFormat()
        {
            // A 9-character KPP with letters in its fifth and sixth places passes, and an
            // 8-character one fails. An empty KPP fails unless the second argument is true.
            Assert.Equal("", TaxHelper.checkKPP("7736AB001", false));
            Assert.NotEqual("", TaxHelper.checkKPP("77360100", false));
            Assert.NotEqual("", TaxHelper.checkKPP("", false));
            Assert.Equal("", TaxHelper.checkKPP("", true));
        }
    }
}
