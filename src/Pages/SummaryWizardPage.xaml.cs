/*
 * Summary step of the wizard, holding the shared form and its owner window.
 */
using System.Windows;
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using Xceed.Wpf.Toolkit;

namespace Prinebex.Features.Pages
{
    public partial class SummaryWizardPage : WizardPage
    {
        public SummaryWizardPage(Window owner, NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            Owner = owner;
            Data = data;
            InitializeComponent();
            Enter += OnEnter;
        }

        public Window Owner { get; }

        public NarzedzieOcenyEfektywnejKontroliZarzadczej Data { get; }

        /// <summary>
        /// This recalculates on every entry rather than once at construction, so the calculation
        /// sees the form as it stands when the page opens.
        /// </summary>
        private void OnEnter(object sender, RoutedEventArgs e)
        {
            Calculation.Calculator.Calculate(Data);
        }
    }
}
