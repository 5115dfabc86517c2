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
        const string Blocks = " Paragraph Section List Table ";
        const string Inlines = " Run Span Bold Italic Underline Hyperlink LineBreak ";
        static readonly XNamespace _xaml = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        // What each xaml element may hold; the others hold inlines.
        static readonly Dictionary<string, string> _children = new Dictionary<string, string>
        {
            { "FlowDocument", Blocks }, { "Section", Blocks }, { "ListItem", Blocks }, { "TableCell", Blocks },
            { "List", " ListItem " }, { "Table", " TableRowGroup " }, { "TableRowGroup", " TableRow " }, { "TableRow", " TableCell " }
        };

        // The xaml element and attributes of each html tag; other tags give only their content.
        static readonly Dictionary<string, string> _tags = new Dictionary<string, string>
        {
            { "p", "Paragraph" }, { "div", "Section" }, { "ul", "List MarkerStyle=Disc" }, { "ol", "List MarkerStyle=Decimal" },
            { "li", "ListItem" }, { "table", "Table" }, { "thead", "TableRowGroup" }, { "tbody", "TableRowGroup" },
            { "tfoot", "TableRowGroup" }, { "tr", "TableRow" }, { "td", "TableCell" }, { "th", "TableCell FontWeight=Bold" },
            { "b", "Bold" }, { "strong", "Bold" }, { "i", "Italic" }, { "em", "Italic" }, { "u", "Underline" },
            { "a", "Hyperlink" }, { "br", "LineBreak" }, { "span", "Span" }
        };

        public static string ConvertHtmlToXaml(string htmlString, bool asFlowDocument)
        {
            var open = new Stack<XElement>();
            open.Push(new XElement(_xaml + (asFlowDocument ? "FlowDocument" : "Section")));
            var lexer = new HtmlLexicalAnalyzer(htmlString);
            for (lexer.GetNextToken(); lexer.TokenType != EOF; lexer.GetNextToken())
            {
                if (lexer.TokenType == Text)
                {
                    // White space folds as a browser shows it; none starts a paragraph.
                    var text = Regex.Replace(lexer.Value, "[ \t\r\n\f]+", " ");
                    var top = open.Peek();
                    text = Children(top.Name.LocalName) != Inlines || top.Name.LocalName == "Paragraph" && !top.HasElements ? text.TrimStart(' ') : text;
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
            return open.Last().ToString(SaveOptions.DisableFormatting);
        }

        static void AddTag(Stack<XElement> open, HtmlLexicalAnalyzer lexer)
        {
            var closing = lexer.TokenType == ClosingTagStart;
            lexer.GetNextToken();
            string tag = lexer.Value, attribute = null, href = null, xaml;
            while (lexer.TokenType != TagEnd && lexer.TokenType != EmptyTagEnd && lexer.TokenType != EOF)
            {
                lexer.GetNextToken();
                attribute = lexer.TokenType == Name ? lexer.Value : attribute;
                href = lexer.TokenType == Atom && attribute == "href" ? WebUtility.HtmlDecode(lexer.Value) : href;
            }

            if (closing)
            {
                // Closes what is still open inside the element; with none open, it is ignored.
                var element = open.FirstOrDefault(e => e.Annotation<string>() == tag);
                while (element != null && open.Pop() != element) { }
            }
            else if (lexer.TokenType == TagEnd && (tag == "script" || tag == "style" || tag == "title"))
            {
                lexer.SkipRawText(tag);
            }
            else if (_tags.TryGetValue(tag, out xaml) || Regex.IsMatch(tag, "^h[1-6]$"))
            {
                var parts = (xaml ?? "Paragraph FontWeight=Bold FontSize=" + (26 - 2 * (tag[1] - '0'))).Split(' ', '=');
                var element = new XElement(_xaml + parts[0]);
                for (var i = 1; i < parts.Length; i += 2)
                {
                    element.SetAttributeValue(parts[i], parts[i + 1]);
                }
                element.SetAttributeValue("NavigateUri", tag == "a" ? href : null);
                Add(open, element);
                if (lexer.TokenType == TagEnd && tag != "br")
                {
                    element.AddAnnotation(tag);
                    open.Push(element);
                }
            }
        }

        /// <summary>
        /// Adds the element where xaml allows it: ends the paragraph or inline elements that can't
        /// hold it, as a browser ends an open p, and makes the parents it lacks.
        /// </summary>
        static void Add(Stack<XElement> open, XElement element)
        {
            var name = element.Name.LocalName;
            for (var top = open.Peek().Name.LocalName; !Children(top).Contains(" " + name + " "); top = open.Peek().Name.LocalName)
            {
                // A list item or table part also ends the one of its kind, or a deeper part, left open.
                if (Children(top) == Inlines || top == name && name == "ListItem" || Rank(name) >= 0 && Rank(top) >= Rank(name))
                {
                    open.Pop();
                }
                else
                {
                    var parent = new XElement(_xaml + (Children(top) != Blocks ? Children(top).Trim()
                        : Inlines.Contains(" " + name + " ") ? "Paragraph" : name == "ListItem" ? "List" : "Table"));
                    open.Peek().Add(parent);
                    open.Push(parent);
                }
            }
            open.Peek().Add(element);
        }

        static string Children(string name)
        {
            string children;
            return _children.TryGetValue(name, out children) ? children : Inlines;
        }

        static int Rank(string name)
        {
            return " TableRowGroup TableRow TableCell ".IndexOf(" " + name + " ");
        }
    }
}
