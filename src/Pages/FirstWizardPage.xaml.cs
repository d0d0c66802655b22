/*
 * Drives the wizard's first page, where the unit name and year are chosen. Changing Rok replaces
 * FormService.Form with that year's form and rebuilds every page after the first two on top of it.
 * Leaving the page writes the name and year back into the form, and stores the name in the
 * configuration when none is stored there yet. The download buttons copy a per-year or default
 * template into the results folder once, then open it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using MahApps.Metro.Controls;
using Prinebex.Annotations;
using Prinebex.Features.Data;
using Prinebex.Features.Services;
using Prinebex.Features.Settings;
using Xceed.Wpf.Toolkit;

namespace Prinebex.Features.Pages
{
    public partial class FirstWizardPage : WizardPage, INotifyPropertyChanged
    {
        private readonly FormService _formService;
        private readonly ObservableCollection<WizardPage> _pages;

        private bool _initialized;
        private string _nazwaJednostkiOrganizacyjnej;
        private string _rok;

        /// <summary>
        /// The working constructor chains to this one, so InitializeComponent runs before the
        /// handlers below are attached.
        /// </summary>
        public FirstWizardPage()
        {
            InitializeComponent();
        }

        public FirstWizardPage(MetroWindow owner, ConfigurationService configurationService, FormService formService,
            ObservableCollection<WizardPage> pages) : this()
        {
            Owner = owner;
            _formService = formService;
            _pages = pages;

            Loaded += (s, e) =>
            {
                // Loaded can fire again when the page is shown anew, so the flag stops the
                // defaults from overwriting what the user has already picked.
                if (_initialized)
                    return;

                // The name is set before the year because the Rok setter may replace it with the
                // name saved in that year's form; the default year is the one before the current
                // year.
                NazwaJednostkiOrganizacyjnej = configurationService.Configuration.NazwaJednostkiOrganizacyjnej;

                Rok = DateTime.Now.AddYears(-1).Year.ToString();

                _initialized = true;
            };

            Leave += (s, e) =>
            {
                _formService.Form.NazwaJednostkiOrganizacyjnej = NazwaJednostkiOrganizacyjnej;
                _formService.Form.Rok = Rok;

                // The configuration keeps only the first name entered; once it holds a name, later
                // edits reach the form but not the saved configuration.
                if (string.IsNullOrEmpty(configurationService.Configuration.NazwaJednostkiOrganizacyjnej))
                {
                    configurationService.Configuration.NazwaJednostkiOrganizacyjnej = NazwaJednostkiOrganizacyjnej;
                    configurationService.Save();
                }
            };
        }

        public MetroWindow Owner { get; }

        public string NazwaJednostkiOrganizacyjnej
        {
            get => _nazwaJednostkiOrganizacyjnej;
            set
            {
                _nazwaJednostkiOrganizacyjnej = value;
                OnPropertyChanged();
            }
        }

        public string Rok
        {
            get => _rok;
            set
            {
                // Returning early on an unchanged year avoids reloading the form and rebuilding
                // the pages, which would replace the page objects.
                if (value == _rok)
                    return;

                _formService.Form = _formService.GetForm(value);

                // Only a loaded form whose Rok is non-empty supplies its name; otherwise the name
                // on screen is kept.
                if (!string.IsNullOrEmpty(_formService.Form.Rok))
                    NazwaJednostkiOrganizacyjnej = _formService.Form.NazwaJednostkiOrganizacyjnej;

                GeneratePages(_pages);

                _rok = value;
                OnPropertyChanged();
            }
        }

        private void GeneratePages(ObservableCollection<WizardPage> pages)
        {
            // This keeps the first two pages and removes the rest by deleting index 2 repeatedly:
            // with 7 pages, count is 5 and 2 remain, and with fewer than 2, count is negative and
            // nothing is removed.
            for (int count = pages.Count - 2, i = 0; i < count; i++)
                pages.RemoveAt(2);

            // One page is added per category, then the summary, total rating and report pages, so
            // 3 categories give 2 + 3 + 3 = 8 pages.
            foreach (var celeStandard in _formService.Form.CeleiStandardy)
                pages.Add(new CeleStandardyWizardPage(Owner, celeStandard));

            pages.Add(new SummaryWizardPage(Owner, _formService.Form));
            pages.Add(new TotalRatingWizardPage(Owner, _formService.Form));
            pages.Add(new ReportWizardPage(Owner, _formService.Form));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies listeners that a property value has changed.
        /// </summary>
        /// <param name="propertyName">CallerMemberName is a special attribute that automatically fills in the name of the member 
        /// that called the method.</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void OnSurveyPdfDownloadClick(object sender, RoutedEventArgs e)
        {
            var configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration);
            var resultPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);
            var resultFile = Path.Combine(resultPath, $"Ankieta_{Rok}.pdf");

            // An existing result file is never overwritten, so edits to the copy survive;
            // otherwise the year's template is used if present, else domyslny.pdf, and File.Copy
            // throws if that is missing too.
            if (!File.Exists(resultFile))
            {
                var file = Path.Combine(configPath, "domyslny.pdf");

                var configFile = Path.Combine(configPath, $"{Rok}.pdf");
                if (File.Exists(configFile))
                    file = configFile;

                File.Copy(file, resultFile);
            }

            Process.Start(resultFile);
            Process.Start(resultPath);
        }

        private void OnFormXlsxDownloadClick(object sender, RoutedEventArgs e)
        {
            var configPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Configuration);
            var resultPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ProgramDirectories.Results);
            var resultFile = Path.Combine(resultPath, $"Formularz_{Rok}.xlsx");

            if (!File.Exists(resultFile))
            {
                var file = Path.Combine(configPath, "domyslny.xlsx");

                var configFile = Path.Combine(configPath, $"{Rok}.xlsx");
                if (File.Exists(configFile))
                    file = configFile;

                File.Copy(file, resultFile);
            }

            Process.Start(resultFile);
            Process.Start(resultPath);
        }
    }
}
