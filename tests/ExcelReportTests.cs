/*
 * Generates the Excel report for a form answered at level 3, then opens the workbook with EPPlus
 * to check the values and texts on the summary sheet and the total sheet.
 */
using System.IO;
using OfficeOpenXml;
using Prinebex.Features.Services;
using Xunit;

namespace Prinebex.Tests
{
    public class ExcelReportTests
    {
        public ExcelReportTests() => ProgramStart.Run();

        [Fact]
        public void ReportCarriesTheAveragesPointsAndRatings()
        {
            // The unit name contains a slash, and the file name holds an underscore in its place,
            // followed by the year and a varying suffix. The pattern finds the file, and exactly
            // one match is required.
            var form = ProgramStart.ComputedForm(new FormService(), "Starostwo Powiatowe/Wydział Finansowy", "2038");

            ExcelService.GenerateReport(form);

            var report = Assert.Single(Directory.GetFiles(ProgramStart.ResultDirectory, "Starostwo Powiatowe_Wydział Finansowy_2038_*.xlsx"));
            using (var package = new ExcelPackage(new FileInfo(report)))
            {
                var summary = package.Workbook.Worksheets["Podsumowanie"];
                // Summary rows start at 3: column 1 names the standard and column 2 holds its
                // average.
                Assert.Equal("1. Przestrzeganie wartości etycznych", summary.Cells[3, 1].Value);
                Assert.Equal(3.00, summary.Cells[3, 2].GetValue<double>());

                var total = package.Workbook.Worksheets["Ocena Łączna"];
                Assert.Equal("Zgodność działalności z przepisami prawa oraz procedurami wewnętrznymi", total.Cells[3, 1].Value);
                // Row 3 is the first goal: column 3 holds 3, and row 4 holds its 6 points. Columns
                // 8 to 10 hold the sum, the rate and the text. Row 17 holds the overall rating in
                // columns 9 and 10.
                Assert.Equal(3, total.Cells[3, 3].GetValue<int>());
                Assert.Equal(6, total.Cells[4, 3].GetValue<int>());
                Assert.Equal(30, total.Cells[3, 8].GetValue<int>());
                Assert.Equal(3.00, total.Cells[3, 9].GetValue<double>());
                Assert.Equal("CEL ZOSTAŁ ZREALIZOWANY", total.Cells[3, 10].Value);
                Assert.Equal(3.00, total.Cells[17, 9].GetValue<double>());
                Assert.StartsWith("W WYSTARCZAJĄCYM STOPNIU", (string)total.Cells[17, 10].Value);
            }
            // The report is deleted so that a later run still finds a single match.
            File.Delete(report);
        }
    }
}
