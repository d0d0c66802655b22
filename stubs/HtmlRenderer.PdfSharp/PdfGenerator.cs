// Stand-in for HtmlRenderer.PdfSharp's PdfGenerator, which no package registry here serves. It is not an
// HTML renderer: it keeps no layout or styles. It drops the tags, decodes the entities, turns block ends and
// <br /> into line breaks, and writes the text with PDFsharp, wrapped onto pages of the given size.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace TheArtOfDev.HtmlRenderer.PdfSharp
{
    public static class PdfGenerator
    {
        private const double Margin = 50;

        static PdfGenerator()
        {
            // PDFsharp finds no fonts on Linux by itself. The fallback is asked only for a font that the
            // system does not have, so Windows keeps its own fonts.
            GlobalFontSettings.FallbackFontResolver = new global::PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public static PdfDocument GeneratePdf(string html, PageSize pageSize)
        {
            var document = new PdfDocument();
            var font = new XFont("Arial", 11);
            PdfPage page = null;
            XGraphics gfx = null;
            double y = 0;

            foreach (var paragraph in ToText(html).Split('\n'))
            {
                foreach (var line in Wrap(paragraph.Trim(), font, pageSize))
                {
                    if (page == null || y + font.GetHeight() > page.Height.Point - Margin)
                    {
                        gfx?.Dispose();
                        page = document.AddPage();
                        page.Size = pageSize;
                        gfx = XGraphics.FromPdfPage(page);
                        y = Margin;
                    }

                    gfx.DrawString(line, font, XBrushes.Black, new XPoint(Margin, y + font.GetHeight() * 0.8));
                    y += font.GetHeight();
                }
            }

            gfx?.Dispose();
            return document;
        }

        private static string ToText(string html)
        {
            var text = Regex.Replace(html, @"<(head|style|script)\b.*?</\1\s*>", string.Empty,
                RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|h[1-6]|tr|li|table|ul|ol)\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", " ", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return WebUtility.HtmlDecode(text);
        }

        private static IEnumerable<string> Wrap(string paragraph, XFont font, PageSize pageSize)
        {
            var width = PageSizeConverter.ToSize(pageSize).Width - 2 * Margin;
            var measure = XGraphics.CreateMeasureContext(new XSize(width, width), XGraphicsUnit.Point, XPageDirection.Downwards);
            var line = string.Empty;
            foreach (var word in paragraph.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                var candidate = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && measure.MeasureString(candidate, font).Width > width)
                {
                    yield return line;
                    candidate = word;
                }
                line = candidate;
            }
            yield return line;
        }
    }
}
