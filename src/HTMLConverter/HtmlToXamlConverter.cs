/*
 * Converts html text to xaml in one pass over HtmlLexicalAnalyzer tokens, keeping a stack of open
 * xaml elements with the root at the bottom. Text becomes Run elements, and AddTag maps each tag
 * to xaml. Add places every new element under the top of the stack, first popping elements that
 * can't hold it or creating the parent it needs, using the Holds rules. Closing tags pop back to
 * the nearest element opened by the same html tag.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using static HTMLConverter.HtmlTokenType;

namespace HTMLConverter
{
    /// <summary>
    /// Converts html, as people write it, to FlowDocument xaml.
    /// </summary>
    public static class HtmlToXamlConverter
    {
        // The xaml of each html tag but h1 to h6; other tags give their content alone.
        const string Tags = "|p:Paragraph|div:Section|ul:List MarkerStyle='Disc'|ol:List MarkerStyle='Decimal'|li:ListItem|table:Table"
            + "|thead:TableRowGroup|tbody:TableRowGroup|tfoot:TableRowGroup|tr:TableRow|td:TableCell|th:TableCell FontWeight='Bold'"
            + "|b:Bold|strong:Bold|i:Italic|em:Italic|u:Underline|a:Hyperlink|br:LineBreak|span:Span|";

        /// <summary>
        /// Parts that Add may create as missing parents; a new one also ends an open sibling, so a
        /// second li pops back to the List instead of nesting.
        /// </summary>
        static readonly string[] Parts = { "ListItem", "TableRowGroup", "TableRow", "TableCell" };
        static readonly XNamespace _xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            var open = new Stack<XElement>();
            open.Push(new XElement(_xaml + (asFlowDocument ? "FlowDocument" : "Section")));
            var lexer = new HtmlLexicalAnalyzer(htmlString);
            for (lexer.GetNextToken(); lexer.TokenType != EOF; lexer.GetNextToken())
            {
                var top = open.Peek();
                if (lexer.TokenType == Text)
                {
                    // Whitespace collapses before entities are decoded, so &nbsp; survives.
                    // Leading space is dropped where text would start a paragraph or come first in
                    // one: the "\n" between block tags becomes " ", then "", and adds nothing.
                    var text = Regex.Replace(lexer.Value, "[ \t\r\n\f]+", " ");
                    text = !Holds(top.Name.LocalName, "Run") || top.Name.LocalName == "Paragraph" && !top.HasElements ? text.TrimStart(' ') : text;
                    if (text.Length > 0)
                    {
                        Add(open, new XElement(_xaml + "Run", new XAttribute("Text", WebUtility.HtmlDecode(text))));
                    }
                }
                else if (lexer.TokenType <= ClosingTagStart)
                {
                    AddTag(open, lexer);
                }
            }
            // Last is the stack's bottom, the root, whatever is still open when input ends.
            return open.Last().ToString(SaveOptions.DisableFormatting);
        }

        static void AddTag(Stack<XElement> open, HtmlLexicalAnalyzer lexer)
        {
            var closing = lexer.TokenType == ClosingTagStart;
            lexer.GetNextToken();
            string tag = lexer.Value, attribute = null, href = null;
            // Reads attribute tokens until TagEnd, EmptyTagEnd or EOF; attribute keeps the latest
            // name, so an Atom after href= sets href.
            while (lexer.TokenType >= EqualSign && lexer.TokenType <= Atom)
            {
                lexer.GetNextToken();
                attribute = lexer.TokenType == Name ? lexer.Value : attribute;
                href = lexer.TokenType == Atom && attribute == "href" ? WebUtility.HtmlDecode(lexer.Value) : href;
            }

            // h1 to h6 become bold paragraphs of size 26 minus twice the level: h1 gives 24, h6
            // gives 14. An unknown tag gives "" and adds nothing.
            var xaml = Regex.IsMatch(tag, "^h[1-6]$") ? "Paragraph FontWeight='Bold' FontSize='" + (26 - 2 * (tag[1] - '0')) + "'"
                : Regex.Match(Tags, "\\|" + Regex.Escape(tag) + ":([^|]+)").Groups[1].Value;
            if (closing)
            {
                // The stack enumerates from the top, so this finds the innermost element opened by
                // this tag and pops down to it; a stray closing tag changes nothing.
                var element = open.FirstOrDefault(e => e.Annotation<string>() == tag);
                while (element != null && open.Pop() != element) { }
            }
            else if (lexer.TokenType == TagEnd && Regex.IsMatch(tag, "^(script|style|title)$"))
            {
                lexer.SkipRawText(tag);
            }
            else if (xaml != "")
            {
                var element = XElement.Parse("<" + xaml + "/>");
                element.Name = _xaml + element.Name.LocalName;
                element.SetAttributeValue("NavigateUri", tag == "a" ? href : null);
                Add(open, element);
                // br and self-closing tags stay empty; others are annotated with the html tag and
                // take what follows.
                if (lexer.TokenType == TagEnd && tag != "br")
                {
                    element.AddAnnotation(tag);
                    open.Push(element);
                }
            }
        }

        // Ends what can't hold the element, as a browser ends an open p, or makes the parent it lacks.
        static XElement Add(Stack<XElement> open, XElement element)
        {
            var name = element.Name.LocalName;
            // Each pass pops the top or pushes a parent until the top can hold the element. Inline
            // containers are popped, and so is anything above an open holder of a new list or
            // table part.
            for (string top; !Holds(top = open.Peek().Name.LocalName, name); )
            {
                if (Holds(top, "Run") || Parts.Contains(name) && open.Any(e => Holds(e.Name.LocalName, name)))
                {
                    open.Pop();
                    continue;
                }
                // Under List, Table or a row group the new parent is the one part it holds. Under
                // a block container it is a Paragraph for inline content, a List for ListItem, or
                // else a Table. A TableCell added to the root creates Table, TableRowGroup and
                // TableRow in turn.
                var parent = !Holds(top, "Paragraph") ? Parts.First(part => Holds(top, part))
                    : Holds("Paragraph", name) ? "Paragraph" : name == "ListItem" ? "List" : "Table";
                open.Push(Add(open, new XElement(_xaml + parent)));
            }
            open.Peek().Add(element);
            return element;
        }

        static bool Holds(string parent, string child)
        {
            // Block containers hold blocks, inline containers hold inlines, and lists and tables
            // hold their parts in order.
            return Regex.IsMatch(parent + ">" + child, "^(FlowDocument|Section|ListItem|TableCell)>(Paragraph|Section|List|Table)$"
                + "|^(Paragraph|Span|Bold|Italic|Underline|Hyperlink)>(Run|Span|Bold|Italic|Underline|Hyperlink|LineBreak)$"
                + "|^(List>ListItem|Table(>TableRowGroup|RowGroup>TableRow|Row>TableCell))$");
        }
    }
}
