/*
 * Carries the newly added Xhtml item to event handlers as event data.
 */
using System;
using XhtmlToTiff.Model;

namespace XhtmlToTiff.DataAccess
{
    public class XhtmlAddedEventArgs : EventArgs 
    {
        public XhtmlAddedEventArgs(Xhtml newXhtml)
        {
            NewXhtml = newXhtml;
        }

        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public Xhtml NewXhtml { get; private set; }
    }
}
