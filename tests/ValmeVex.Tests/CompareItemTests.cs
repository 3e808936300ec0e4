using WpfFormsLib.classes.editor;
using Xunit;

namespace ValmeVex.Tests
{
    /// <summary>
    /// A control rule of a Rosstat form compares cell by cell through CompareItem (RsControlHelper3, PartOrConditionFiltr).
    /// </summary>
    public class CompareItemTests
    {
        /// <summary>
        /// An empty cell compared with a blank value: both stay empty, which compare1 takes as two empty strings (a "0"
        /// against "" made it throw).
        /// </summary>
        [Fact]
        public void AnEmptyCellAndABlankValueBothStayEmpty()
        {
            var c = new CompareItem(null, null, "=", 0);
            string s1;
            object s2;
            c.normalizeStrings("", " ", out s1, out s2);
            Assert.Equal("", s1);
            Assert.Equal("", s2);
        }
    }
}
