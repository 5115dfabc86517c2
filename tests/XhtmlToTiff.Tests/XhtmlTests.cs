/*
 * IsValid and the XhtmlContent indexer must agree: a DOCTYPE with an external DTD passes, unclosed
 * tags and empty content fail, and null counts as valid.
 */
using System.ComponentModel;
using XhtmlToTiff.Model;
using Xunit;

namespace XhtmlToTiff.Tests
{
    public class XhtmlTests
    {
        [Theory]
        [InlineData("<!DOCTYPE html SYSTEM \"http://x/x.dtd\"><html/>", true)]
        [InlineData("<html><p>unclosed</html>", false)]
        [InlineData("", false)]
        [InlineData(null, true)]
        public void ContentMustBeWellFormedXml(string content, bool valid)
        {
            var xhtml = new Xhtml { Content = content };
            Assert.Equal(valid, xhtml.IsValid);
            Assert.Equal(valid, ((IDataErrorInfo)xhtml)["XhtmlContent"] == null);
        }
    }
}
