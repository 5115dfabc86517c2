/*
 * Keeps added documents in a list, duplicates included, and raises XhtmlAdded after each add, so
 * handlers already see ContainsXhtml true. Xhtml doesn't override Equals, so membership is by
 * reference.
 */
using System;
using System.Collections.Generic;
using XhtmlToTiff.Model;

namespace XhtmlToTiff.DataAccess
{
    /// <summary>
    /// Keeps xhtml documents in memory.
    /// </summary>
    public class XhtmlRepository
    {
        readonly List<Xhtml> _xhtmls = new List<Xhtml>();

        public event EventHandler<XhtmlAddedEventArgs> XhtmlAdded;

        public void AddXhtml(Xhtml xhtml)
        {
            _xhtmls.Add(xhtml);
            XhtmlAdded?.Invoke(this, new XhtmlAddedEventArgs(xhtml));
        }

        public bool ContainsXhtml(Xhtml xhtml)
        {
            return _xhtmls.Contains(xhtml);
        }
    }
}
