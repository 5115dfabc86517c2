using System;
using static HTMLConverter.HtmlTokenType;

namespace HTMLConverter
{
    /// <summary>
    /// Reads html, as leniently as a browser does, as HtmlTokenType tokens.
    /// </summary>
    internal class HtmlLexicalAnalyzer
    {
        readonly string _input;
        int _position;
        bool _inTag;

        internal HtmlLexicalAnalyzer(string input)
        {
            _input = input;
        }

        internal HtmlTokenType TokenType { get; private set; }

        /// <summary>
        /// The token's text; a name lower-cased, an atom without its quotes.
        /// </summary>
        internal string Value { get; private set; }

        internal void GetNextToken()
        {
            while (_inTag && _position < _input.Length && char.IsWhiteSpace(_input[_position])) { _position++; }
            int p = _position, end;
            if (p == _input.Length)
            {
                Take(EOF, p, p, p);
            }
            else if (!_inTag && IsMarkup(p) && (_input[p + 1] == '!' || _input[p + 1] == '?'))
            {
                var close = At(p, "<!--") ? "-->" : ">";
                var start = p + close.Length + 1;
                end = Find(close, start);
                Take(Comment, start, end, end + close.Length);
            }
            else if (!_inTag && IsMarkup(p))
            {
                _inTag = true;
                var closing = _input[p + 1] == '/';
                Take(closing ? ClosingTagStart : OpeningTagStart, p, p, closing ? p + 2 : p + 1);
            }
            else if (!_inTag)
            {
                for (end = p + 1; end < _input.Length && !IsMarkup(end); end++) { }
                Take(Text, p, end, end);
            }
            else if (_input[p] == '>' || At(p, "/>"))
            {
                _inTag = false;
                Take(_input[p] == '>' ? TagEnd : EmptyTagEnd, p, p, _input[p] == '>' ? p + 1 : p + 2);
            }
            else if (_input[p] == '=')
            {
                Take(EqualSign, p, p, p + 1);
            }
            else if (TokenType == EqualSign && (_input[p] == '"' || _input[p] == '\''))
            {
                end = Find(_input[p].ToString(), p + 1);
                Take(Atom, p + 1, end, end + 1);
            }
            else
            {
                // An unquoted value ends at white space or >, a name also at = or /.
                var atom = TokenType == EqualSign;
                for (end = p + 1; end < _input.Length && !char.IsWhiteSpace(_input[end]) && _input[end] != '>'
                    && (atom || _input[end] != '=' && _input[end] != '/'); end++) { }
                Take(atom ? Atom : Name, p, end, end);
                Value = atom ? Value : Value.ToLowerInvariant();
            }
        }

        /// <summary>
        /// Moves past the raw text of a script, style or title, up to its end tag.
        /// </summary>
        internal void SkipRawText(string name)
        {
            _position = Find("</" + name, _position);
        }

        void Take(HtmlTokenType tokenType, int start, int end, int next)
        {
            TokenType = tokenType;
            Value = _input.Substring(start, end - start);
            _position = Math.Min(next, _input.Length);
        }

        bool At(int position, string text)
        {
            return string.Compare(_input, position, text, 0, text.Length, StringComparison.OrdinalIgnoreCase) == 0;
        }

        int Find(string text, int start)
        {
            var position = _input.IndexOf(text, start, StringComparison.OrdinalIgnoreCase);
            return position < 0 ? _input.Length : position;
        }

        // A < that starts a tag, an end tag, a comment or a declaration; any other < is text.
        bool IsMarkup(int position)
        {
            var next = position + 1 < _input.Length ? _input[position + 1] : ' ';
            return _input[position] == '<' && (char.IsLetter(next) || next == '!' || next == '?'
                || next == '/' && position + 2 < _input.Length && char.IsLetter(_input[position + 2]));
        }
    }
}
