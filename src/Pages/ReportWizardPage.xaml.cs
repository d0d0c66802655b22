/*
 * Final wizard page for producing reports from a NarzedzieOcenyEfektywnejKontroliZarzadczej.
 * Entering it enables Finish, and its two buttons pass Data to ReportService for a PDF or to
 * ExcelService for a workbook.
 */
using Prinebex.Annotations;
using Prinebex.Features.Data;
using Prinebex.Features.Services;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Xceed.Wpf.Toolkit;

namespace Prinebex.Features.Pages
{
    public partial class ReportWizardPage : WizardPage, System.ComponentModel.INotifyPropertyChanged
    {
        #region ctor

        /// <summary>
        /// Leaves Owner and Data null and attaches no Enter handler, so entering the page does not
        /// switch CanFinish on.
        /// </summary>
        public ReportWizardPage()
        {
            InitializeComponent();
        }

        public ReportWizardPage(Window owner, NarzedzieOcenyEfektywnejKontroliZarzadczej data)
        {
            this.Owner = owner;
            this.Data = data;
            InitializeComponent();
            // Setting CanFinish on each entry lets the wizard finish from this page.
            this.Enter += (s, e) => { CanFinish = true; };
        }

        #endregion ctor

        #region Properties

        public new Window Owner { get; }

        public NarzedzieOcenyEfektywnejKontroliZarzadczej Data { get; }

        #endregion Properties

        #region Events

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion Events

        #region Methods

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private void OnReportPdfClik(object sender, RoutedEventArgs e)
        {
            // Exceptions from PDF generation are not caught here and leave the click handler.
            ReportService.GenerateReport(this.Data);
        }

        private void OnReportExcelClick(object sender, RoutedEventArgs e)
        {
            try
            {
                ExcelService.GenerateReport(this.Data);
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, is shown rather than only its
                // message.
                System.Windows.MessageBox.Show($"{ex}", "Błąd", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        #endregion Methods
    }
}
