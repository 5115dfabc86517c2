/*
 * Converts html and compares a compact shape string of the resulting xaml, so one assertion covers
 * structure, attributes and text.
 */
using System.Linq;
using System.Xml.Linq;
using HTMLConverter;
using Xunit;

namespace XhtmlToTiff.Tests
{
    public class HtmlToXamlConverterTests
    {
        // Name[attribute values](children); a Run as its quoted text.
        static string Shape(XElement e)
        {
            return e.Name.LocalName == "Run" ? "'" + (string)e.Attribute("Text") + "'" : e.Name.LocalName
                + string.Concat(e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => "[" + a.Value + "]"))
                + "(" + string.Join(",", e.Elements().Select(Shape)) + ")";
        }

        static string Convert(string html, bool asFlowDocument)
        {
            var xaml = XElement.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(html, asFlowDocument));
            // Every element, including those parsed from Tags, must come out in the presentation
            // namespace.
            Assert.Equal("http://schemas.microsoft.com/winfx/2006/xaml/presentation", xaml.Name.NamespaceName);
            return Shape(xaml);
        }

        [Fact]
        public void PageConvertsToFlowDocument()
        {
            // Whitespace between blocks adds nothing, "A  &amp;\n " becomes "A & ", h1 gives size
            // 24, and href entities are decoded.
            Assert.Equal("FlowDocument(Paragraph[Bold][24]('Title'),Paragraph('A & ',Bold('b'),Italic('i'),Hyperlink[x?a=1&b=2]('l'),LineBreak(),'c'),"
                + "List[Disc](ListItem(Paragraph('1')),ListItem(Paragraph('2'))),Table(TableRowGroup(TableRow(TableCell(Paragraph('a')),"
                + "TableCell(Paragraph('b'))),TableRow(TableCell(Paragraph('c')),TableCell(Paragraph('d'))))))",
                Convert("<html><body>\n<h1>Title</h1>\n<p>A  &amp;\n <b>b</b><i>i</i>"
                    + "<a href=\"x?a=1&amp;b=2\">l</a><br/>c</p>\n<ul>\n <li>1</li>\n <li>2</li>\n</ul>\n"
                    + "<table>\n <tr><td>a</td><td>b</td></tr>\n <tr><td>c</td><td>d</td></tr>\n</table>\n</body></html>", true));
        }

        /// <summary>
        /// The first case covers an implicitly ended p, misnested b and i, an ignored img,
        /// implicitly ended li and a stray &lt;/span&gt;. The second covers skipped title and
        /// script text, an ignored comment, and decoded entities under a Section root.
        /// </summary>
        [Theory]
        [InlineData(true, "<p>1<P>2<b>3<i>4</b>5</i><br>6<img src=x><ol><li>a<li>b</ol></span>7",
            "FlowDocument(Paragraph('1'),Paragraph('2',Bold('3',Italic('4')),'5',LineBreak(),'6'),List[Decimal](ListItem(Paragraph('a')),"
            + "ListItem(Paragraph('b'))),Paragraph('7'))")]
        [InlineData(false, "<head><title>T</title></head><!-- <p> --><script>if (a<b) x();</script><script src=\"s.js\"/>bare&nbsp;&lt;&#169;&#x263A; <b>text</b>",
            "Section(Paragraph('bare\u00a0<\u00a9\u263a ',Bold('text')))")]
        public void HtmlAsPeopleWriteItConverts(bool asFlowDocument, string html, string xaml)
        {
            Assert.Equal(xaml, Convert(html, asFlowDocument));
        }
    }
}
