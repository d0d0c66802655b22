/*
 * Checks the PDF declaration: ReportService writes it into the results folder before opening it,
 * and the test reads the saved file's text with PdfPig. A second test checks which of the three
 * bands GetReportData marks for a given overall rating.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using Prinebex.Features.Data;
using Prinebex.Features.Services;
using UglyToad.PdfPig;
using Xunit;

namespace Prinebex.Tests
{
    public class ReportServiceTests
    {
        public ReportServiceTests() => ProgramStart.Run();

        [Fact]
        public void DeclarationIsSavedAsPdfBeforeTheViewerFailsToOpen()
        {
            // The name contains a slash and Polish letters. The file name replaces the slash with
            // an underscore, while the report text keeps both.
            var form = ProgramStart.ComputedForm(new FormService(), "Urząd Gminy Łęczna/Referat Finansowy", "2039");
            form.Oswiadczenie.Imie = "Żaneta";
            form.Oswiadczenie.Nazwisko = "Wójcik";
            form.Oswiadczenie.Stanowisko = "Wójt Gminy";
            form.Oswiadczenie.D2 = true;
            form.Oswiadczenie.D7 = true;
            form.Oswiadczenie.D7Inne = "skarg mieszkańców";
            form.Oswiadczenie.Dzial21 = "Brak zastrzeżeń.";
            form.Oswiadczenie.Dzial32 = "Szkolenie kadry kierowniczej.";

            // There is no viewer here: the error of opening the saved file reaches the caller, as written.
            Assert.Throws<Win32Exception>(() => ReportService.GenerateReport(form));

            // The file is found by a pattern because its name ends in a varying part, and it is
            // deleted right after reading so that later runs find one match.
            var report = Assert.Single(Directory.GetFiles(ProgramStart.ResultDirectory, "Urząd Gminy Łęczna_Referat Finansowy_2039_*.pdf"));
            string text;
            using (var pdf = PdfDocument.Open(report))
                text = string.Join("\n", pdf.GetPages().Select(page => page.Text));
            File.Delete(report);

            foreach (var expected in new[] { "Urząd Gminy Łęczna/Referat Finansowy", "za rok 2039", "Żaneta Wójcik", "Wójt Gminy", "skarg mieszkańców", "Brak zastrzeżeń.", "Szkolenie kadry kierowniczej." })
                Assert.Contains(expected, text);
            // Only band A, D2 and D7 are ticked, so exactly three capital X appear. Any other
            // capital X in the declaration text would break this count.
            Assert.Contains("[X] A. w wystarczającym", text);
            Assert.Contains("[X] samooceny", text);
            Assert.Contains("[X] innych źródeł", text);
            Assert.Equal(3, text.Split('X').Length - 1);
        }

        [Fact]
        public void OverallRatingMarksItsBand()
        {
            // Only the overall rating is set on an otherwise empty form, so the marks depend on
            // that value alone.
            string Band(decimal wartosc)
            {
                var form = new NarzedzieOcenyEfektywnejKontroliZarzadczej();
                form.OcenaLaczna.OcenaSystemuKontroli = new OcenaSystemuKontroli { Wartosc = wartosc };
                var data = ReportService.GetReportData(form);
                return (data.A == ReportData.Mark ? "A" : "") + (data.B == ReportData.Mark ? "B" : "") + (data.C == ReportData.Mark ? "C" : "");
            }

            // 0 and 1.5 still mark C, 2.5 still marks B, 2.51 and 3 mark A, and above 3 no band is
            // marked.
            Assert.Equal("C", Band(0m));
            Assert.Equal("C", Band(1.5m));
            Assert.Equal("B", Band(2.5m));
            Assert.Equal("A", Band(2.51m));
            Assert.Equal("A", Band(3m));
            Assert.Equal("", Band(3.01m));
        }
    }
}
