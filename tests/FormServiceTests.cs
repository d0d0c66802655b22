/*
 * Checks how FormService seeds the configuration folder and which source GetForm reads for a year.
 * A saved result comes first, then the year's form, then the default form. The tests write into
 * the shared configuration and results folders, so each test uses years of its own.
 */
using System.IO;
using Prinebex.Features.Services;
using Xunit;

namespace Prinebex.Tests
{
    public class FormServiceTests
    {
        public FormServiceTests() => ProgramStart.Run();

        private static string InConfiguration(string file) => Path.Combine(ProgramStart.ConfigurationDirectory, file);

        [Fact]
        public void SeedingWritesTheDefaultFilesAndKeepsTheFormOfADroppedWorkbook()
        {
            // Emptying the folder makes CreateIfNotExists seed from nothing, and it must write the
            // default workbook, the PDF and the form.
            foreach (var file in Directory.GetFiles(ProgramStart.ConfigurationDirectory))
                File.Delete(file);

            FormService.CreateIfNotExists();
            Assert.True(File.Exists(InConfiguration("domyslny.xlsx")));
            Assert.True(File.Exists(InConfiguration("domyslny.pdf")));
            Assert.True(File.Exists(InConfiguration("domyslny.frm")));

            // A workbook added for a year that has no form gets a form whose text equals the
            // default form's.
            File.Copy(InConfiguration("domyslny.xlsx"), InConfiguration("2031.xlsx"));
            FormService.CreateIfNotExists();
            Assert.Equal(File.ReadAllText(InConfiguration("domyslny.frm")), File.ReadAllText(InConfiguration("2031.frm")));

            // Once a year's form exists, seeding again leaves it alone: the hand-written one-field
            // form still reads back with its year.
            File.WriteAllText(InConfiguration("2031.frm"), "{ \"Rok\": \"2031\" }");
            FormService.CreateIfNotExists();
            Assert.Equal("2031", new FormService().GetForm("2031").Rok);
        }

        [Fact]
        public void FormOfAYearIsItsSavedResultElseItsFormElseTheDefaultForm()
        {
            // Both 2032 and 2033 have a form, but 2033 also gets a saved result, which GetForm
            // prefers. 2034 has neither, so it gets the default form, with an empty unit name and
            // seven goal rows.
            File.WriteAllText(InConfiguration("2032.frm"), "{ \"NazwaJednostkiOrganizacyjnej\": \"z formularza\" }");
            File.WriteAllText(InConfiguration("2033.frm"), "{ \"NazwaJednostkiOrganizacyjnej\": \"z formularza\" }");
            new FormService().SaveResult(new Features.Data.NarzedzieOcenyEfektywnejKontroliZarzadczej { NazwaJednostkiOrganizacyjnej = "z wyniku", Rok = "2033" });

            var formService = new FormService();
            Assert.Equal("z wyniku", formService.GetForm("2033").NazwaJednostkiOrganizacyjnej);
            Assert.Equal("z formularza", formService.GetForm("2032").NazwaJednostkiOrganizacyjnej);
            var defaultForm = formService.GetForm("2034");
            Assert.Equal(string.Empty, defaultForm.NazwaJednostkiOrganizacyjnej);
            Assert.Equal(7, defaultForm.OcenaLaczna.RealizacjaCelowKontroli.Count);
        }

        [Fact]
        public void SavedResultIsReadBackWithTheValuesTheNameAndTheDeclaration()
        {
            var formService = new FormService();
            // ComputedForm assigns formService.Form, so SaveResult without an argument writes that
            // form to the results folder as <year>.wynik. A fresh service then reads it back.
            var form = ProgramStart.ComputedForm(formService, "Urząd Miasta", "2035");
            form.Oswiadczenie.Nazwisko = "Kowalska";
            form.Oswiadczenie.D3 = true;

            formService.SaveResult();

            Assert.True(File.Exists(Path.Combine(ProgramStart.ResultDirectory, "2035.wynik")));
            var saved = new FormService().GetForm("2035");
            Assert.Equal("Urząd Miasta", saved.NazwaJednostkiOrganizacyjnej);
            Assert.Equal("Kowalska", saved.Oswiadczenie.Nazwisko);
            Assert.True(saved.Oswiadczenie.D3);
            // '9' is the numerator that ComputedForm gives percentage indicators, so entered
            // values are checked as well as the computed averages.
            Assert.Equal("9", saved.CeleiStandardy[0].OcenyKontrolizarzadczej[0].WartoscLicznik);
            Assert.Equal(3m, saved.CeleiStandardy[0].SredniPoziomStandardu);
            Assert.Equal(3m, saved.OcenaLaczna.OcenaSystemuKontroli.Wartosc);
        }
    }
}
