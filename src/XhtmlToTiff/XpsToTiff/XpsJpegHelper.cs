/*
 * Renders chosen pages of an xps file to one tiff each, named prefix plus the zero-based page
 * number, and reads them back in page order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;

namespace XhtmlToTiff.XpsToTiff
{
    /// <summary>
    /// Saves xps pages as tiff images named by page number, and loads them back.
    /// </summary>
    public static class XpsJpegHelper
    {
        public static void SaveXpsPageToTiff(string xpsFileName, string prefix, int[] pageNumbers)
        {
            using (var xpsDocument = new XpsDocument(xpsFileName, FileAccess.Read))
            {
                var paginator = xpsDocument.GetFixedDocumentSequence().DocumentPaginator;
                foreach (var pageNumber in pageNumbers)
                {
                    var page = paginator.GetPage(pageNumber);
                    // Page size in device-independent units at 96 dpi maps one unit to one pixel,
                    // truncated: a letter page of 816 by 1056 gives an 816 by 1056 bitmap.
                    var bitmap = new RenderTargetBitmap((int)page.Size.Width, (int)page.Size.Height, 96, 96, PixelFormats.Pbgra32);
                    bitmap.Render(page.Visual);
                    var encoder = new TiffBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(bitmap));
                    // With prefix "out/page", page 2 goes to "out/page2.tiff".
                    using (var stream = File.Create(prefix + pageNumber + ".tiff")) { encoder.Save(stream); }
                }
            }
        }

        public static List<BitmapImage> LoadImages(string prefix)
        {
            var images = new List<BitmapImage>();
            // Loading starts at page 0 and stops at the first missing number, so any page after a
            // gap is never loaded.
            for (var pageNumber = 0; File.Exists(prefix + pageNumber + ".tiff"); pageNumber++)
            {
                var image = new BitmapImage();
                image.BeginInit();
                // OnLoad decodes the image at EndInit, so the file isn't held open afterwards. The
                // uri needs an absolute prefix.
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(prefix + pageNumber + ".tiff");
                image.EndInit();
                images.Add(image);
            }
            return images;
        }
    }
}
