using Xunit;

namespace SIMULTAN.Tests
{
    public class LangTests
    {
        [Fact]
        public void LookupOfHiddenTextReturnsNull()
        {
            Assert.Null(Lang.CM_COMPONENTRIBBON_CALCULATE);
        }
    }
}
