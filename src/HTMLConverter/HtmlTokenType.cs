using System.Windows;

namespace HTMLConverter
{
    /// <summary>
    /// Each tag arrives as several tokens: a start, then names and equal signs, then TagEnd or
    /// EmptyTagEnd.
    /// </summary>
    internal enum HtmlTokenType
    {
        OpeningTagStart, //  Found < starting an opening tag
        ClosingTagStart, //  Found </ starting a closing tag
        TagEnd, //  Found > 
        EmptyTagEnd, //  Found / > 
        EqualSign, //  Found = between attribute name and value
        Name, //  XML name
        Atom, //  Unparsed sequence of characters, which may include quotted strings, until tag end >  is found
        Text, //  Text between > and <
        Comment, //  Comment text
        EOF //  End of file reached
    }
}
