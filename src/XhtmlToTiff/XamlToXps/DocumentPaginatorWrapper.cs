/*
 * Loads a xaml file whose root supplies a DocumentPaginator, writes its pages to an xps file
 * beside it with the extension changed, and returns the page count.
 */
using System;
using System.IO;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Xps.Packaging;

namespace SDKSample.XamlToXps
{
    /// <summary>
    /// Writes the pages of a xaml file to the xps file of its name.
    /// </summary>
    public static class DocumentPaginatorWrapper
    {
        public static int SaveAsXps(string xamlFileName)
        {
            object document;
            using (var stream = File.OpenRead(xamlFileName))
            {
                // The base uri lets relative references in the xaml resolve from the file; new Uri
                // needs an absolute path.
                document = XamlReader.Load(stream, new ParserContext { BaseUri = new Uri(xamlFileName) });
            }

            // A root that isn't an IDocumentPaginatorSource, such as a FlowDocument, throws
            // InvalidCastException here.
            var paginator = ((IDocumentPaginatorSource)document).DocumentPaginator;
            var xpsFileName = Path.ChangeExtension(xamlFileName, "xps");
            // Removes any earlier output so the package is written fresh; a missing file is no
            // error.
            File.Delete(xpsFileName);
            using (var xpsDocument = new XpsDocument(xpsFileName, FileAccess.ReadWrite))
            {
                XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(paginator);
            }
            return paginator.PageCount;
        }
    }
}
