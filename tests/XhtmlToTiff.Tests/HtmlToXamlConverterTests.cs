using System.Linq;
using System.Xml.Linq;
using HTMLConverter;
using Xunit;

namespace XhtmlToTiff.Tests
{
    public class HtmlToXamlConverterTests
    {
        // The xaml as Name[attribute values](children), a Run as its quoted text.
        static string Shape(XElement e)
        {
            return e.Name.LocalName == "Run" ? "'" + (string)e.Attribute("Text") + "'"
                : e.Name.LocalName + string.Concat(e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => "[" + a.Value + "]"))
                    + "(" + string.Join(",", e.Elements().Select(Shape)) + ")";
        }

        static string Convert(string html, bool asFlowDocument = true)
        {
            var xaml = XElement.Parse(HtmlToXamlConverter.ConvertHtmlToXaml(html, asFlowDocument));
            Assert.Equal("http://schemas.microsoft.com/winfx/2006/xaml/presentation", xaml.Name.NamespaceName);
            return Shape(xaml);
        }

        [Fact]
        public void PageConvertsToFlowDocument()
        {
            Assert.Equal("FlowDocument(Paragraph[Bold][24]('Report'),"
                + "Paragraph('Some ',Bold('bold'),', ',Italic('italic'),' and ',Hyperlink[http://example.com/]('a link'),LineBreak(),'next'),"
                + "List[Disc](ListItem(Paragraph('one')),ListItem(Paragraph('two'))),"
                + "Table(TableRowGroup(TableRow(TableCell(Paragraph('a1')),TableCell(Paragraph('b1'))),"
                + "TableRow(TableCell(Paragraph('a2')),TableCell(Paragraph('b2'))))))",
                Convert("<html xmlns=\"http://www.w3.org/1999/xhtml\"><body>\n<h1>Report</h1>\n"
                    + "<p>Some <b>bold</b>, <i>italic</i> and <a href=\"http://example.com/\">a link</a><br/>next</p>\n"
                    + "<ul>\n <li>one</li>\n <li>two</li>\n</ul>\n"
                    + "<table>\n <tr><td>a1</td><td>b1</td></tr>\n <tr><td>a2</td><td>b2</td></tr>\n</table>\n</body></html>"));
        }

        [Fact]
        public void LenientHtmlIsClosedAsABrowserWould()
        {
            Assert.Equal("FlowDocument(Paragraph('one'),Paragraph('two ',Bold('bold ',Italic('both')),' after',LineBreak(),'line'),"
                + "Section(Paragraph('block')),Paragraph('end','kept'))",
                Convert("<p>one<P>two <b>bold <i>both</b> after</i><br>line<img src=x.png><div>block</div></span>end<font>kept</font>"));
            Assert.Equal("FlowDocument(List[Decimal](ListItem(Paragraph('a')),ListItem(Paragraph('b'))),"
                + "Table(TableRowGroup(TableRow(TableCell(Paragraph('1')),TableCell[Bold](Paragraph('2'))),TableRow(TableCell(Paragraph('3'))))))",
                Convert("<ol><li>a<li>b</ol><table><tr><td>1<th>2<tr><td>3</table>"));
        }

        [Fact]
        public void EntitiesAreDecodedAndWhiteSpaceFolds()
        {
            Assert.Equal("FlowDocument(Paragraph('a & b\u00a0<\u00a9\u263a ',Hyperlink[?x=1&y=2]('c')),Paragraph('d'))",
                Convert("\n <p>  a  &amp;\n\t b&nbsp;&lt;&#169;&#x263A; <a href='?x=1&amp;y=2'>c</a></p>\n  <p>d</p> "));
        }

        [Fact]
        public void HeadScriptAndStyleAreDropped()
        {
            Assert.Equal("FlowDocument(Paragraph('text'))",
                Convert("<!DOCTYPE html><html><head><title>T</title><style>p { color: red }</style></head>"
                    + "<!-- a <p> comment --><body><script>if (a<b) x();</script><script src=\"s.js\"/>text</body></html>"));
        }

        [Fact]
        public void BareTextGoesIntoAParagraphOfTheSection()
        {
            Assert.Equal("Section(Paragraph('bare ',Bold('text')))", Convert("bare <b>text</b>", false));
        }
    }
}
