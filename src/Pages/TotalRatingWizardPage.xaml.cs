/*
 * Recalculates the whole NarzedzieOcenyEfektywnejKontroliZarzadczej each time the page is entered,
 * so the totals it displays reflect edits made elsewhere in the wizard.
 */
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Prinebex.Features.Pages
{
    public partial class TotalRatingWizardPage : WizardPage
    {
        public TotalRatingWizardPage(Window owner, NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            this.Owner = owner;
            this.Data = data;
            InitializeComponent();
            this.Enter += OnEnter;
        }

        public new Window Owner { get; }

        public NarzedzieOcenyEfektywnejKontroliZarzadczej Data { get; }

        private void OnEnter(object sender, RoutedEventArgs e)
        {
            Calculation.Calculator.Calculate(this.Data);
        }
    }
}
