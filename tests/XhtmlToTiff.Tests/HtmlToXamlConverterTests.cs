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
            return e.Name.LocalName == "Run" ? "'" + (string)e.Attribute("Text") + "'" : e.Name.LocalName
                + string.Concat(e.Attributes().Where(a => !a.IsNamespaceDeclaration).Select(a => "[" + a.Value + "]"))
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
            Assert.Equal("FlowDocument(Paragraph[Bold][24]('Title'),Paragraph('A ',Bold('b'),Italic('i'),Hyperlink[x.html]('l'),LineBreak(),'c'),"
                + "List[Disc](ListItem(Paragraph('1')),ListItem(Paragraph('2'))),Table(TableRowGroup(TableRow(TableCell(Paragraph('a')),"
                + "TableCell(Paragraph('b'))),TableRow(TableCell(Paragraph('c')),TableCell(Paragraph('d'))))))",
                Convert("<html><body>\n<h1>Title</h1>\n<p>A <b>b</b><i>i</i><a href=\"x.html\">l</a><br/>c</p>\n<ul>\n <li>1</li>\n <li>2</li>\n</ul>\n"
                    + "<table>\n <tr><td>a</td><td>b</td></tr>\n <tr><td>c</td><td>d</td></tr>\n</table>\n</body></html>"));
        }

        [Fact]
        public void LenientHtmlIsClosedAsABrowserWould()
        {
            Assert.Equal("FlowDocument(Paragraph('1'),Paragraph('2',Bold('3',Italic('4')),'5',LineBreak(),'6'),List[Decimal](ListItem("
                + "Paragraph('a')),ListItem(Paragraph('b'))),Table(TableRowGroup(TableRow(TableCell(Paragraph('c')),TableCell[Bold]("
                + "Paragraph('d'))),TableRow(TableCell(Section(Paragraph('e')))))),Paragraph('7','8'))",
                Convert("<p>1<P>2<b>3<i>4</b>5</i><br>6<img src=x><ol><li>a<li>b</ol><table><tr><td>c<th>d<tr><td><div>e</table></span>7<font>8</font>"));
        }

        [Fact]
        public void EntitiesAreDecodedAndWhiteSpaceFolds()
        {
            Assert.Equal("FlowDocument(Paragraph('a & b\u00a0<\u00a9\u263a ',Hyperlink[?x=1&y=2]('c')),Paragraph('d'))",
                Convert("\n <p>  a  &amp;\n\t b&nbsp;&lt;&#169;&#x263A; <a href='?x=1&amp;y=2'>c</a></p>\n  <p>d</p> "));
        }

        [Fact]
        public void HeadAndScriptAreDroppedAndBareTextGoesIntoAParagraph()
        {
            Assert.Equal("Section(Paragraph('bare ',Bold('text')))", Convert("<!DOCTYPE html><head><title>T</title><style>p {}</style></head>"
                + "<!-- <p> --><script>if (a<b) x();</script><script src=\"s.js\"/>bare <b>text</b>", false));
        }
    }
}
