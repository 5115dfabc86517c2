/*
 * Validates Content as XML on demand and reports the result three ways: IsValid, the
 * IDataErrorInfo Error and the indexer for XhtmlContent. Nothing is cached; each read parses the
 * content again.
 */
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace XhtmlToTiff.Model
{
    /// <summary>
    /// An xhtml document; valid when its content, if any, is well-formed XML.
    /// </summary>
    public class Xhtml : IDataErrorInfo
    {
        public string Content { get; set; }

        public bool XhtmlParseCompleted { get; set; }

        public bool IsValid
        {
            get { return Validate() == null; }
        }

        string IDataErrorInfo.Error
        {
            get { return Validate(); }
        }

        // The view binds Content as XhtmlContent.
        string IDataErrorInfo.this[string propertyName]
        {
            get { return propertyName == "XhtmlContent" ? Validate() : null; }
        }

        string Validate()
        {
            // Null content counts as valid, while an empty string fails because XML needs a root
            // element.
            if (Content == null) { return null; }

            try
            {
                // A DOCTYPE is accepted and its DTD isn't read.
                var reader = XmlReader.Create(new StringReader(Content), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
                // Reading to the end surfaces any well-formedness error as an XmlException.
                while (reader.Read()) { }
                return null;
            }
            catch (XmlException ex)
            {
                return "Xhtml is not well-formed: " + ex.Message;
            }
        }
    }
}
