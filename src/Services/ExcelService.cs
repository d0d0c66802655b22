/*
 * Reads a management-control assessment workbook into the data model, saves that model as indented
 * JSON, and writes a two-sheet report workbook. Parse walks the "cele i standardy" sheet from row
 * 4 down, grouping rows into categories with their standards. It then reads the "ocena łączna"
 * sheet into goal rows of five integers. SaveFormFile is Parse followed by Json.NET serialization.
 * GenerateReport builds a file name from the unit name, year and current minute, fills the summary
 * and total-rating sheets, saves, and then tries to open the file and the results folder.
 */
using Newtonsoft.Json;
using Prinebex.Features.Data;
using Prinebex.Features.Settings;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Drawing;

namespace Prinebex.Features.Services
{
    public class ExcelService
    {
        /// <summary>
        /// Katalog zapisu testu
        /// </summary>
        static readonly string ResultDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);

        /// <summary>
        /// Parsowanie pliku Excel standardów narzędzia oceny efektywności kontroli zarządczej
        /// </summary>
        public static NarzedzieOcenyEfektywnejKontroliZarzadczej Parse(string excelFile)
        {
            // If neither sheet exists, the object is returned just as it was constructed.
            var result = new NarzedzieOcenyEfektywnejKontroliZarzadczej();
            using (var package = new ExcelPackage(new FileInfo(excelFile)))
            {
                // A missing sheet is skipped silently, and the matching part of the result stays
                // unfilled.
                var worksheet = package.Workbook.Worksheets["cele i standardy"];
                if (worksheet != null)
                {
                    // d counts rows from row 4, so rows 1 to 3 are treated as headers.
                    int d = 0;
                    OcenaKontroliZarzadczejKategoria category = null;

                    // Parsing ends at the first row whose column 2 is empty, so a blank row
                    // mid-sheet cuts off everything below it.
                    while (null != worksheet.Cells[4 + d, 2].Value)
                    {
                        // An empty column 3 (no measure) marks a category header row. Any other
                        // row is a standard belonging to the current category.
                        if (worksheet.Cells[4 + d, 3].Value == null)
                        {
                            // The previous category is added only when the next header appears.
                            // The last one is added after the loop.
                            if (category != null)
                            {
                                result.CeleiStandardy.Add(category);
                            }

                            // Header rows must have column 1 filled, because ToString is called on
                            // its value.
                            category = new OcenaKontroliZarzadczejKategoria
                            {
                                CeleKontoliZarzadczej = worksheet.Cells[4 + d, 1].Value.ToString(),
                                StandardyKontoliZarzadczej = worksheet.Cells[4 + d, 2].Value.ToString()
                            };
                            // The category number is the first dot-separated part of its name, so
                            // "3. Name" gives 3.
                            category.Lp = GetNumber(category.StandardyKontoliZarzadczej);
                        }
                        else
                        {
                            // Standard rows need columns 3 to 6 filled. A bold font in column 2
                            // sets Wymagany.
                            var ocena = new OcenaKontroliZarzadczej
                            {
                                StandardyKontoliZarzadczej = worksheet.Cells[4 + d, 2].Value.ToString(),
                                Wymagany = worksheet.Cells[4 + d, 2].Style.Font.Bold,
                                Miernik = worksheet.Cells[4 + d, 3].Value.ToString(),
                                PoziomWskaznika1 = worksheet.Cells[4 + d, 4].Value.ToString(),
                                PoziomWskaznika2 = worksheet.Cells[4 + d, 5].Value.ToString(),
                                PoziomWskaznika3 = worksheet.Cells[4 + d, 6].Value.ToString()
                            };
                            ocena.TypWskaznika = TypWskaznikaParser.ToTypWskaznika(ocena.PoziomWskaznika1);
                            // The standard number is the second dot-separated part, so "3.2. Name"
                            // splits into "3", "2" and " Name", which gives 2.
                            ocena.Lp = GetNumber(ocena.StandardyKontoliZarzadczej, 2);
                            // A standard row that appears before any header row leaves category
                            // null here, so the sheet's first data row must be a header.
                            category.OcenyKontrolizarzadczej.Add(ocena);
                        }
                        d++;
                    }

                    if (category != null)
                    {
                        result.CeleiStandardy.Add(category);
                    }
                }

                worksheet = package.Workbook.Worksheets["ocena łączna"];
                if (worksheet != null)
                {
                    int d = 0;

                    // The loop runs while column 3 has a value. A goal is recorded only on rows
                    // that also carry a name in column 2, and other rows are passed over.
                    while (null != worksheet.Cells[4 + d, 3].Value)
                    {
                        if (worksheet.Cells[4 + d, 2].Value != null)
                        {
                            // Convert.ToInt32 turns an empty cell into 0 and rounds doubles to the
                            // nearest even integer, so 2.5 gives 2. Text that isn't a number
                            // throws FormatException.
                            var realizacja = new RealizacjaCelowKontroli
                            {
                                NazwaCeluKontroli = worksheet.Cells[4 + d, 2].Value.ToString(),
                                Cele = new[]
                                {
                                    Convert.ToInt32(worksheet.Cells[4 + d, 4].Value),
                                    Convert.ToInt32(worksheet.Cells[4 + d, 5].Value),
                                    Convert.ToInt32(worksheet.Cells[4 + d, 6].Value),
                                    Convert.ToInt32(worksheet.Cells[4 + d, 7].Value),
                                    Convert.ToInt32(worksheet.Cells[4 + d, 8].Value)
                                }
                            };
                            result.OcenaLaczna.RealizacjaCelowKontroli.Add(realizacja);
                        }
                        d++;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Zapisuje plik Excel jako formularz na dysku
        /// </summary>
        public static void SaveFormFile(string excelFile, string formFile)
        {
            // Any exception from Parse propagates, and nothing is written. WriteAllText replaces
            // an existing file at formFile.
            NarzedzieOcenyEfektywnejKontroliZarzadczej data = Parse(excelFile);

            File.WriteAllText(formFile, JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        /// <summary>
        /// Generowanie raportu
        /// </summary>
        public static void GenerateReport(NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            // The name carries the time only to the minute, so two reports in one minute get the
            // same path. Characters of the unit name that a file name cannot hold become underscores.
            String fileName = string.Format("{0}_{1}_{2:yyyyMMdd_HHmm}.xlsx", string.Join("_", data.NazwaJednostkiOrganizacyjnej.Split(Path.GetInvalidFileNameChars())), data.Rok, DateTime.Now);
            // Two reports for one unit and year within the same minute resolve to this same path.
            var fullPath = Path.Combine(ResultDirectory, fileName);
            // When the file already exists, EPPlus loads it. GetWorkSheet then reuses its sheets,
            // so new values are written over the old content instead of adding duplicate sheets.
            using (var package = new ExcelPackage(new FileInfo(fullPath)))
            {
                // In a new workbook, the sheets are added in this order, so the summary sheet
                // comes first.
                CreateSummaryWorksheet(GetWorkSheet(package.Workbook.Worksheets, "Podsumowanie"), data);
                TotalRatingWorksheet(GetWorkSheet(package.Workbook.Worksheets, "Ocena Łączna"), data);
                package.Save();
            }

            try
            {
                // Opening the saved file is best effort. A failure, for example with no program
                // associated with .xlsx, is swallowed, and the report is still counted as
                // generated.
                Process.Start(fullPath);
            }
            catch
            {
                // ignored
            }
            try
            {
                // Opening the results folder is also best effort, for the same reason.
                Process.Start(ResultDirectory);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Pobranie worksheet o podanej nazwie. Jeżeli worksheet nie zostanie znaleziony, zostanie utworznony nowy pod podaną nazwą.
        /// </summary>
        /// <param name="worksheets">Worksheets, w których nastąpi poszukiwanie</param>
        /// <param name="name">Nazwa szukanego worksheet</param>
        private static ExcelWorksheet GetWorkSheet(ExcelWorksheets worksheets, string name)
        {
            // Names are compared case-insensitively in the current culture, so "Ocena Łączna" also
            // matches an existing "ocena łączna". When nothing matches, a sheet with this name is
            // added.
            return worksheets.FirstOrDefault(x => String.Equals(name, x.Name, StringComparison.CurrentCultureIgnoreCase)) ?? worksheets.Add(name);
        }

        /// <summary>
        /// Tworzy worksheet z wynikami standardów kontroli zarządczej
        /// </summary>
        /// <param name="worksheet">Worksheet do wypełnienie informacji</param>
        /// <param name="data">Aktywna wersja aplikacji</param>
        private static void CreateSummaryWorksheet(ExcelWorksheet worksheet, NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            worksheet.Cells[1, 1].Value = "Podsumowanie - standardy kontroli zarządczej";
            // The title spans columns A and B, the width of the table below.
            worksheet.Cells[1, 1, 1, 2].Merge = true;
            worksheet.Cells[2, 1].Value = "Standardy kontroli zarządczej";
            worksheet.Cells[2, 2].Value = "Średni poziom standardów";

            SetBackgroundColor(worksheet.Cells[2, 1, 2, 2], Color.DarkGray);

            // Each category takes two rows: the bold standard name, with the goal text under it.
            // Column B holds the average, merged down both rows. Three categories fill rows 3 to
            // 8.
            int currentRow = 3;
            foreach (var item in data.CeleiStandardy)
            {
                worksheet.Cells[currentRow, 1].Value = item.StandardyKontoliZarzadczej;
                worksheet.Cells[currentRow, 1].Style.Font.Bold = true;
                worksheet.Cells[currentRow + 1, 1].Value = item.CeleKontoliZarzadczej;
                worksheet.Cells[currentRow, 2].Value = item.SredniPoziomStandardu;
                worksheet.Cells[currentRow, 2].Style.Font.Bold = true;

                worksheet.Cells[currentRow, 2, currentRow + 1, 2].Merge = true;
                currentRow += 2;
            }

            // The bound is i < 3, so only columns 1 and 2 are auto-fitted.
            for (int i = 1; i < 3; i++)
            {
                worksheet.Column(i).AutoFit();
            }
        }

        /// <summary>
        /// Tworzy worksheet przedstawiający realizację celów
        /// </summary>
        /// <param name="worksheet">Worksheet do wypełnienie informacji</param>
        /// <param name="data">Aktywna wersja aplikacji</param>
        private static void TotalRatingWorksheet(ExcelWorksheet worksheet, NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            worksheet.Cells[1, 1].Value = "Ocena Łączna";
            worksheet.Cells[1, 1, 1, 2].Merge = true;
            worksheet.Cells[2, 1].Value = "Nazwa celu kontroli zarządczej";
            worksheet.Cells[2, 1].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[2, 1].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[2, 2].Value = "Standardy kontroli zarządczej";
            worksheet.Cells[2, 2].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[2, 2].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            // The "Standardy" header is merged over columns 2 to 7. That is the label column plus
            // five value columns, matching the five integers Parse reads per goal.
            worksheet.Cells[2, 2, 2, 7].Merge = true;
            worksheet.Cells[2, 8].Value = "Suma punktów dla celu";
            worksheet.Cells[2, 8].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[2, 8].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[2, 8].Style.WrapText = true;
            worksheet.Cells[2, 9].Value = "Wyliczenie wskaźnika realizacji celu KZ (średnia ze standardów)";
            worksheet.Cells[2, 9].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[2, 9].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[2, 9].Style.WrapText = true;
            // The legend lives in the header itself, and wrapping lets its line breaks show.
            worksheet.Cells[2, 10].Value = "Realizacja celów kontroli zarządczej\r\n(≤1, 5) cel nie został zrealizowany\r\n(> 1, 5 - 2,5) cel został częściowo zrealizowany\r\n(> 2, 5 - 3) cel został zrealizowany";
            worksheet.Cells[2, 10].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[2, 10].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[2, 10].Style.WrapText = true;

            // Only the header row, columns 1 to 10, gets the grey fill.
            SetBackgroundColor(worksheet.Cells[2, 1, 2, 10], Color.DarkGray);

            int currentRow = 3;
            // Each goal takes two rows. The name is merged over both rows in column 1, and the
            // "Nr-A1" and "Poziom" labels sit in column 2.
            foreach (var item in data.OcenaLaczna.RealizacjaCelowKontroli)
            {
                worksheet.Cells[currentRow, 1].Value = item.NazwaCeluKontroli;
                worksheet.Cells[currentRow, 1].Style.WrapText = true;
                worksheet.Cells[currentRow, 1, currentRow + 1, 1].Merge = true;
                worksheet.Cells[currentRow, 2].Value = "Nr-A1";
                worksheet.Cells[currentRow + 1, 2].Value = "Poziom";
                int currentColumn = 3;
                // Values start at column 3. With five Cele they fill columns 3 to 7, which leaves
                // the sum in 8, the indicator in 9 and the text in 10, in line with the headers. A
                // different length shifts those cells away from their headers.
                for (int i = 0; i < item.Cele.Length; i++)
                {
                    worksheet.Cells[currentRow, currentColumn].Value = item.Cele[i];
                    // Punkty is read at the same index as Cele, so it must hold at least as many
                    // elements.
                    worksheet.Cells[currentRow + 1, currentColumn].Value = item.Punkty[i];
                    currentColumn++;
                }

                worksheet.Cells[currentRow, currentColumn].Value = item.SumaPunktowCelu;
                worksheet.Cells[currentRow, currentColumn].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                worksheet.Cells[currentRow, currentColumn].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                // The sum, indicator value and indicator text are each merged over the goal's two
                // rows, so they read as one cell per goal.
                worksheet.Cells[currentRow, currentColumn, currentRow + 1, currentColumn].Merge = true;
                currentColumn++;
                worksheet.Cells[currentRow, currentColumn].Value = item.WskaznikRealizacjiCelu.Wartosc;
                worksheet.Cells[currentRow, currentColumn].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                worksheet.Cells[currentRow, currentColumn].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                worksheet.Cells[currentRow, currentColumn, currentRow + 1, currentColumn].Merge = true;
                currentColumn++;
                worksheet.Cells[currentRow, currentColumn].Value = item.WskaznikRealizacjiCelu.Tekst;
                worksheet.Cells[currentRow, currentColumn].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                worksheet.Cells[currentRow, currentColumn].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                worksheet.Cells[currentRow, currentColumn].Style.WrapText = true;
                worksheet.Cells[currentRow, currentColumn, currentRow + 1, currentColumn].Merge = true;

                // After the loop, currentRow is the first free row. With two goals, rows 3 to 6
                // are used and the total lands on row 7.
                currentRow += 2;
            }
            worksheet.Cells[currentRow, 1].Value = "OCENA SYSTEMU KONTROLI ZARZĄDCZEJ";
            worksheet.Cells[currentRow, 1].Style.HorizontalAlignment = ExcelHorizontalAlignment.Right;
            worksheet.Cells[currentRow, 1].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            // The label spans columns 1 to 8, which leaves columns 9 and 10 aligned with the
            // indicator value and text columns above.
            worksheet.Cells[currentRow, 1, currentRow, 8].Merge = true;
            worksheet.Cells[currentRow, 9].Value = data.OcenaLaczna.OcenaSystemuKontroli.Wartosc;
            worksheet.Cells[currentRow, 9].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[currentRow, 9].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[currentRow, 10].Value = data.OcenaLaczna.OcenaSystemuKontroli.Tekst;
            worksheet.Cells[currentRow, 10].Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            worksheet.Cells[currentRow, 10].Style.VerticalAlignment = ExcelVerticalAlignment.Center;
            worksheet.Cells[currentRow, 10].Style.WrapText = true;

            // The grey fill of the total row matches the header row.
            SetBackgroundColor(worksheet.Cells[currentRow, 1, currentRow, 10], Color.DarkGray);

            worksheet.Column(1).Width = 40;   // Nazwa celu kontroli zarządczej
            worksheet.Column(8).Width = 15;   // Suma punktów dla celu
            worksheet.Column(9).Width = 20;   // Wyliczenie wskaźnika realizacji celu KZ
            worksheet.Column(10).Width = 50;  // Realizacja celów kontroli zarządczej
        }


        /// <summary>
        /// Ustawianie koloru tła dla obszaru
        /// </summary>
        /// <param name="range">Obszar</param>
        /// <param name="color">Kolor tła</param>
        internal static void SetBackgroundColor(ExcelRange range, Color color)
        {
            // The fill is made solid first. EPPlus applies the background colour to a patterned
            // fill, not to one with no pattern.
            range.Style.Fill.PatternType = ExcelFillStyle.Solid;
            range.Style.Fill.BackgroundColor.SetColor(color);
        }

        /// <summary>
        /// Zwraca liczbę z nazwy
        /// </summary>
        /// <param name="nameWithNumber">Nazwa zawierająca liczbę</param>
        /// <param name="deep">Głębokość szukania</param>
        /// <returns>Liczba znaleziona</returns>
        private static int GetNumber(string nameWithNumber, int deep = 1)
        {
            // The name is split on dots with empty parts dropped, and the part at position deep is
            // parsed. The result is 0 when there are too few parts or that part is not an integer:
            // "Name" with deep 1 gives 0, and "4." with deep 2 gives 0.
            int result = 0;

            var parts = nameWithNumber.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length >= deep)
            {
                // TryParse allows surrounding spaces, so " 2" parses to 2. On failure it leaves
                // result at 0.
                int.TryParse(parts[deep - 1], out result);

                return result;
            }

            return result;
        }
    }
}
