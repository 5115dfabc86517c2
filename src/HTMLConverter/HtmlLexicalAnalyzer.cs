using System;
using System.Text.RegularExpressions;
using static HTMLConverter.HtmlTokenType;

namespace HTMLConverter
{
    /// <summary>
    /// Reads html, as leniently as a browser does, as HtmlTokenType tokens.
    /// </summary>
    internal class HtmlLexicalAnalyzer
    {
        // Each group is named after the token it gives; a < that starts no tag is text.
        static readonly Regex _outsideTag = new Regex(@"\G(?:(?<Comment><!--.*?(?:-->|$)|<[!?][^>]*>?)|(?<ClosingTagStart></)(?=[a-zA-Z])"
            + @"|(?<OpeningTagStart><)(?=[a-zA-Z])|(?<Text>(?:[^<]|<(?![a-zA-Z!?]|/[a-zA-Z]))+))", RegexOptions.Singleline);
        static readonly Regex _inTag = new Regex(@"\G\s*(?:(?<TagEnd>>)|(?<EmptyTagEnd>/>)|(?<EqualSign>=)"
            + @"|(?<==\s*)(?:""(?<Atom>[^""]*)""?|'(?<Atom>[^']*)'?|(?<Atom>[^\s>]+))|(?<Name>[^\s=>/]+|/))");

        readonly string _input;
        int _position;

        internal HtmlLexicalAnalyzer(string input)
        {
            _input = input;
            TokenType = EOF;
        }

        internal HtmlTokenType TokenType { get; private set; }

        internal string Value { get; private set; }

        internal void GetNextToken()
        {
            var inTag = TokenType < TagEnd || TokenType > EmptyTagEnd && TokenType < Text;
            var match = (inTag ? _inTag : _outsideTag).Match(_input, _position);
            _position += match.Length;
            TokenType = EOF;
            foreach (HtmlTokenType tokenType in Enum.GetValues(typeof(HtmlTokenType)))
            {
                TokenType = match.Groups[tokenType.ToString()].Success ? tokenType : TokenType;
            }
            Value = match.Groups[TokenType.ToString()].Value;
            Value = TokenType == Name ? Value.ToLowerInvariant() : Value;
        }

        // Moves past the raw text of a script, style or title, up to its end tag.
        internal void SkipRawText(string name)
        {
            var end = _input.IndexOf("</" + name, _position, StringComparison.OrdinalIgnoreCase);
            _position = end < 0 ? _input.Length : end;
        }
    }
}
