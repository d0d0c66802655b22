/*
 * Builds the wizard's page list before InitializeComponent, so the collection already holds the
 * introduction page and the first page when the markup loads. The first page gets this window, a
 * new ConfigurationService, the shared form service and the same collection. Finishing the wizard
 * saves the result through that service.
 */
using System.Collections.ObjectModel;
using MahApps.Metro.Controls;
using Prinebex.Features.Pages;
using Prinebex.Features.Services;
using Prinebex.Features.Settings;
using Xceed.Wpf.Toolkit;

namespace Prinebex
{
    public partial class MainWindow : MetroWindow
    {
        /// <summary>
        /// There is one instance for the whole window, so OnFinish saves through the same service
        /// that the first page was given.
        /// </summary>
        private readonly FormService _formService = new FormService();

        /// <summary>
        /// The wizard starts with the introduction and the first page; the first page adds the year's
        /// pages behind them.
        /// </summary>
        public MainWindow()
        {
            Pages.Add(new WizardPage
            {
                PageType = WizardPageType.Exterior,
                Title = "Ocena efektywności kontroli zarządczej",
                Description = "Kreator prowadzi przez ocenę kontroli zarządczej jednostki za wybrany rok: wskaźniki standardów, "
                              + "ich poziomy, ocenę realizacji celów, ocenę łączną oraz oświadczenie o stanie kontroli zarządczej."
            });
            Pages.Add(new FirstWizardPage(this, new ConfigurationService(), _formService, Pages));
            InitializeComponent();
        }

        public ObservableCollection<WizardPage> Pages { get; } = new ObservableCollection<WizardPage>();

        private void OnFinish(object sender, CancelRoutedEventArgs e)
        {
            _formService.SaveResult();
        }
    }
}
