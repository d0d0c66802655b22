/*
 * Turns a NarzedzieOcenyEfektywnejKontroliZarzadczej into a PDF statement and opens it.
 * GenerateReport reads an embedded HTML template and builds a ReportData of display strings from
 * the form. It replaces each {PropertyName} placeholder in the template with the matching
 * ReportData value, renders the HTML to an A4 PDF, saves it in the results directory and hands the
 * path to Process.Start. ReportData holds the placeholder values, and ToHtml turns line breaks in
 * free text into HTML breaks.
 */
using Prinebex.Features.Data;
using Prinebex.Features.Settings;
using PdfSharp;
using PdfSharp.Pdf;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TheArtOfDev.HtmlRenderer.PdfSharp;

namespace Prinebex.Features.Services
{
    public static class ReportService
    {
        private const string ReportEmbededUri = "Prinebex.Resources.OswiadczenieStanieKontroliZarzadczej.htm";
        private static readonly string ResultDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);

        public static void GenerateReport(NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            // The minute-level timestamp keeps earlier reports; two reports in the same minute for
            // one unit and year share a name and the later one replaces the earlier. Characters of
            // the unit name that a file name cannot hold become underscores.
            var reportFile = $"{string.Join("_", data.NazwaJednostkiOrganizacyjnej.Split(Path.GetInvalidFileNameChars()))}_{data.Rok}_{DateTime.Now:yyyyMMdd_HHmm}.pdf";
            var reportFileNameWithPath = Path.Combine(ResultDirectory, reportFile);
            // The steps depend on this order: FillData needs both the template text and the
            // ReportData, and the viewer starts only after the PDF is saved.
            string reportBody = GetReportBodyFromResource(ReportEmbededUri);
            ReportData reportData = GetReportData(data);
            string htmlReport = FillData(reportBody, reportData);
            PdfDocument pdf = PdfGenerator.GeneratePdf(htmlReport, PageSize.A4);
            pdf.Save(reportFileNameWithPath);
            OpenFileinDefaultViewer(reportFileNameWithPath);
        }

        private static string GetReportBodyFromResource(string reportEmbededUri)
        {
            // The template is decoded as Windows-1250, so it must be stored in that encoding for
            // its text to read correctly.
            using (var stream = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream(reportEmbededUri), Encoding.GetEncoding("Windows-1250")))
            {
                return stream.ReadToEnd();
            }
        }

        /// <summary>
        /// Every readable public property of the runtime type of data is tried, and each occurrence
        /// of {Name} becomes the property's ToString value. For example, with D1 set to Mark, every
        /// {D1} in the template becomes X. Placeholders without a matching property stay in the
        /// text.
        /// </summary>
        private static string FillData(string source, object data)
        {
            // An empty template is rejected the same way as a null one.
            if (string.IsNullOrEmpty(source))
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            string htmlSource = source;
            var dataProperties = data.GetType().GetProperties().Where(x => x.CanRead);
            foreach (var propertyInfo in dataProperties)
            {
                string name = $"{{{propertyInfo.Name}}}";
                string value = propertyInfo.GetValue(data).ToString();
                htmlSource = htmlSource.Replace(name, value);
            }

            return htmlSource;
        }

        private static void OpenFileinDefaultViewer(string fileNameWithPath)
        {
            if (string.IsNullOrEmpty(fileNameWithPath))
            {
                throw new ArgumentNullException(nameof(fileNameWithPath));
            }

            System.Diagnostics.Process.Start(fileNameWithPath);
        }

        /// <summary>
        /// Check marks become Mark or Empty, and D7Inne is filled only when D7 is ticked. Section
        /// texts go through ToHtml so that their line breaks survive in the HTML.
        /// </summary>
        public static ReportData GetReportData(NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            ReportData rd = new ReportData
            {
                Imie = data.Oswiadczenie.Imie,
                Nazwisko = data.Oswiadczenie.Nazwisko,
                Stanowisko = data.Oswiadczenie.Stanowisko,
                Rok = data.Rok,
                NazwaJednostkiOrganizacyjnej = data.NazwaJednostkiOrganizacyjnej,
                D1 = data.Oswiadczenie.D1 ? ReportData.Mark : ReportData.Empty,
                D2 = data.Oswiadczenie.D2 ? ReportData.Mark : ReportData.Empty,
                D3 = data.Oswiadczenie.D3 ? ReportData.Mark : ReportData.Empty,
                D4 = data.Oswiadczenie.D4 ? ReportData.Mark : ReportData.Empty,
                D5 = data.Oswiadczenie.D5 ? ReportData.Mark : ReportData.Empty,
                D6 = data.Oswiadczenie.D6 ? ReportData.Mark : ReportData.Empty,
                D7 = data.Oswiadczenie.D7 ? ReportData.Mark : ReportData.Empty,
                D7Inne = data.Oswiadczenie.D7 ? data.Oswiadczenie.D7Inne.ToHtml() : string.Empty,
                Dzial21 = data.Oswiadczenie.Dzial21.ToHtml(),
                Dzial22 = data.Oswiadczenie.Dzial22.ToHtml(),
                Dzial31 = data.Oswiadczenie.Dzial31.ToHtml(),
                Dzial32 = data.Oswiadczenie.Dzial32.ToHtml()
            };

            // For values up to 3, exactly one of A, B or C is marked: 1.5 gives C, 2.0 gives B and
            // 2.7 gives A. A value above 3 marks none of them, so all three stay Empty.
            if (data.OcenaLaczna.OcenaSystemuKontroli.Wartosc > 1.5m)
            {
                if (data.OcenaLaczna.OcenaSystemuKontroli.Wartosc <= 2.5m)
                {
                    rd.B = ReportData.Mark;
                }
                else if (data.OcenaLaczna.OcenaSystemuKontroli.Wartosc <= 3m)
                {
                    rd.A = ReportData.Mark;
                }
            }
            else
            {
                rd.C = ReportData.Mark;
            }
            return rd;
        }
    }

    /// <summary>
    /// Property names match the template placeholders filled by FillData; renaming a property
    /// leaves its placeholder unreplaced.
    /// </summary>
    public class ReportData
    {
        public string Imie { get; set; } = string.Empty;

        public string Nazwisko { get; set; } = string.Empty;

        public string Stanowisko { get; set; } = string.Empty;

        public string Rok { get; set; } = string.Empty;

        public string NazwaJednostkiOrganizacyjnej { get; set; } = string.Empty;

        /// <summary>
        /// Unmarked boxes default to Empty, two non-breaking space entities, so an empty box still
        /// holds visible space in the rendered HTML.
        /// </summary>
        public string A { get; set; } = Empty;

        public string B { get; set; } = Empty;

        public string C { get; set; } = Empty;

        public string D1 { get; set; } = Empty;

        public string D2 { get; set; } = Empty;

        public string D3 { get; set; } = Empty;

        public string D4 { get; set; } = Empty;

        public string D5 { get; set; } = Empty;

        public string D6 { get; set; } = Empty;

        public string D7 { get; set; } = Empty;

        public string D7Inne { get; set; } = string.Empty;

        public string Dzial21 { get; set; } = Empty;

        public string Dzial22 { get; set; } = Empty;

        public string Dzial31 { get; set; } = Empty;

        public string Dzial32 { get; set; } = Empty;

        public static string Empty = "&#160;&#160;";

        public static string Mark = "X";
    }

    public static class ReportDataHelper
    {
        /// <summary>
        /// Null or empty input gives an empty string. Only CRLF pairs become &lt;br /&gt;, so a
        /// lone \n stays as it is.
        /// </summary>
        public static string ToHtml(this string @string)
        {
            string newString = string.Empty;
            if (!string.IsNullOrEmpty(@string))
            {
                newString = @string.Replace("\r\n", "<br />");
            }

            return newString;
        }
    }
}
