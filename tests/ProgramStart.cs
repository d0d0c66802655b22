using System;
using System.Globalization;
using System.IO;
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using Prinebex.Features.Services;
using Prinebex.Features.Settings;
using Xunit;

// The tests share the program's folders, as one running program does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Prinebex.Tests
{
    internal static class ProgramStart
    {
        internal static readonly string ConfigurationDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration);
        internal static readonly string ResultDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);

        /// <summary>
        /// Sets pl-PL, for which the program is made, and creates the program's folders as the start does.
        /// </summary>
        internal static void Run()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
            Directory.CreateDirectory(ConfigurationDirectory);
            Directory.CreateDirectory(ResultDirectory);
            FormService.CreateIfNotExists();
        }

        /// <summary>
        /// The default form of a year, answered at level 3 as the standards pages take the answers, and
        /// computed as the pages compute it.
        /// </summary>
        internal static NarzedzieOcenyEfektywnejKontroliZarzadczej ComputedForm(FormService formService, string name, string year)
        {
            var form = formService.Form = formService.GetForm(year);
            form.NazwaJednostkiOrganizacyjnej = name;
            form.Rok = year;
            foreach (var category in form.CeleiStandardy)
            {
                foreach (var indicator in category.OcenyKontrolizarzadczej)
                {
                    switch (indicator.TypWskaznika)
                    {
                        case TypWskaznika.Procenty:
                            indicator.WartoscLicznik = "9";
                            indicator.WartoscMianownik = "10";
                            break;
                        case TypWskaznika.Liczba:
                            indicator.WartoscWskaznika = "0";
                            break;
                        default:
                            indicator.WartoscWskaznika = indicator.PoziomWskaznika3;
                            break;
                    }
                }
                Calculator.Calculate(category);
            }
            Calculator.Calculate(form);
            return form;
        }
    }
}
