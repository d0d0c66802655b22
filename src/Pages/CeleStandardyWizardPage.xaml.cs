/*
 * Edits the OcenyKontrolizarzadczej rows of one OcenaKontroliZarzadczejKategoria inside a wizard
 * and keeps its calculated results current. Entering the page runs Calculator.Calculate once and
 * subscribes to row and collection changes; each change feeds a throttled recalculation on the UI
 * thread, and leaving the page disposes those subscriptions. Rows are added and edited through a
 * modal AddWindow, and an edit works on a clone whose selected fields are copied back only on OK.
 * Unchecking inclusion of a Wymagany row asks for confirmation and re-checks the row on a negative
 * answer.
 */
using Prinebex.Features.Calculation;
using Prinebex.Features.Data;
using Prinebex.Features.Helpers;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Xceed.Wpf.Toolkit;
using static System.Environment;

namespace Prinebex.Features.Pages
{
    public partial class CeleStandardyWizardPage : WizardPage
    {
        /// <summary>
        /// Backing store for IsEditMode so XAML can bind to it; it defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsEditModeProperty = DependencyProperty.Register("IsEditMode", typeof(bool), typeof(CeleStandardyWizardPage), new PropertyMetadata(false));

        /// <summary>
        /// Holds the five subscriptions made in OnEnter until OnLeave disposes them.
        /// </summary>
        private readonly List<IDisposable> _subscriptions = new List<IDisposable>(5);

        public CeleStandardyWizardPage(MetroWindow owner, OcenaKontroliZarzadczejKategoria data)
        {
            Owner = owner;
            this.Data = data;
            InitializeComponent();
            Enter += OnEnter;
            Leave += OnLeave;
        }

        /// <summary>
        /// Hides the base Owner with the MetroWindow given to the constructor; it owns the
        /// AddWindow dialogs and hosts the confirmation message in the unchecked handler.
        /// </summary>
        public new MetroWindow Owner { get; }

        public OcenaKontroliZarzadczejKategoria Data { get; }

        public bool IsEditMode
        {
            get { return (bool)GetValue(IsEditModeProperty); }
            set { SetValue(IsEditModeProperty, value); }
        }

        private void OnEnter(object sender, RoutedEventArgs e)
        {
            // Runs one calculation on entry so the results are current before any change arrives
            // through the subscriptions below.
            Calculation.Calculator.Calculate(this.Data);
            // Sample emits at most the latest change per interval, so rapid typing triggers one
            // recalculation rather than one per keystroke. Each recalculation is handed to the UI
            // thread, so none runs beside another or beside an edit of the rows.
            _subscriptions.Add(Data.OcenyKontrolizarzadczej.CollectionItemsChange(p => p.WartoscLicznik)
                .Sample(TimeSpan.FromMilliseconds(350))
                .ObserveOnDispatcher()
                .Subscribe(args => Calculation.Calculator.Calculate(Data)));
            // Same throttled recalculation, triggered by WartoscMianownik changes in any row.
            _subscriptions.Add(Data.OcenyKontrolizarzadczej.CollectionItemsChange(p => p.WartoscMianownik)
                .Sample(TimeSpan.FromMilliseconds(350))
                .ObserveOnDispatcher()
                .Subscribe(args => Calculation.Calculator.Calculate(Data)));
            // Changes to WartoscWskaznika and to UwzglednijPrzyObliczeniach use a longer 550 ms
            // window.
            _subscriptions.Add(Data.OcenyKontrolizarzadczej.CollectionItemsChange(p => p.WartoscWskaznika)
                .Sample(TimeSpan.FromMilliseconds(550))
                .ObserveOnDispatcher()
                .Subscribe(args => Calculation.Calculator.Calculate(Data)));
            _subscriptions.Add(Data.OcenyKontrolizarzadczej
                .CollectionItemsChange(p => p.UwzglednijPrzyObliczeniach)
                .Sample(TimeSpan.FromMilliseconds(550))
                .ObserveOnDispatcher()
                .Subscribe(args => Calculation.Calculator.Calculate(Data)));
            // Changes reported by CollectionChanges, rather than by a single row property, also
            // lead to a recalculation.
            _subscriptions.Add(Data.OcenyKontrolizarzadczej
                .CollectionChanges()
                .Sample(TimeSpan.FromMilliseconds(550))
                .ObserveOnDispatcher()
                .Subscribe(args => Calculation.Calculator.Calculate(Data)));
        }
        private void OnLeave(object sender, RoutedEventArgs routedEventArgs)
        {
            // Disposing the composite disposes every subscription in the list, so edits no longer
            // trigger calculations until OnEnter subscribes again.
            new System.Reactive.Disposables.CompositeDisposable(_subscriptions).Dispose();
        }
        private void OnAddClick(object sender, RoutedEventArgs e)
        {
            // A fresh row is edited in the dialog and joins the collection only when the dialog
            // returns true; closing or cancelling the dialog discards it.
            var window = new AddWindow(Owner, new OcenaKontroliZarzadczej());
            bool? result = window.ShowDialog();
            if (result != null && result.Value)
            {
                // SetTypWskaznika runs before the row is added, so the row's TypWskaznika is
                // already set when it first appears in the collection.
                window.Data.SetTypWskaznika();
                this.Data.OcenyKontrolizarzadczej.Add(window.Data);
            }
        }

        private void OnEditClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var ocena = button.DataContext as OcenaKontroliZarzadczej;

                if (ocena != null)
                {
                    // The dialog edits a clone, so cancelling leaves the row untouched.
                    var window = new AddWindow(Owner, ocena.Clone() as OcenaKontroliZarzadczej);
                    bool? result = window.ShowDialog();
                    if (result != null && result.Value)
                    {
                        // Only these fields are copied back; anything else on the clone is
                        // discarded.
                        ocena.StandardyKontoliZarzadczej = window.Data.StandardyKontoliZarzadczej;
                        ocena.Miernik = window.Data.Miernik;
                        ocena.PoziomWskaznika1 = window.Data.PoziomWskaznika1;
                        ocena.PoziomWskaznika2 = window.Data.PoziomWskaznika2;
                        ocena.PoziomWskaznika3 = window.Data.PoziomWskaznika3;
                        // TypWskaznika is recomputed on the clone after the copies and then
                        // assigned to the row.
                        window.Data.SetTypWskaznika();
                        ocena.TypWskaznika = window.Data.TypWskaznika;
                    }
                }
            }
        }

        private void OnRemoveClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;
            if (button != null)
            {
                var ocena = button.DataContext as OcenaKontroliZarzadczej;

                if (ocena != null)
                {
                    // A row that is not in the collection gives -1, and nothing is removed.
                    var index = this.Data.OcenyKontrolizarzadczej.IndexOf(ocena);
                    if (index > -1)
                    {
                        this.Data.OcenyKontrolizarzadczej.RemoveAt(index);
                    }
                }
            }
        }

        private void OnPoziomWskaznikaMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var borderSender = sender as FrameworkElement;
            var dataContext = borderSender?.DataContext as OcenaKontroliZarzadczej;
            // Only rows of type Tekst take a value by clicking. The clicked element's Tag text
            // becomes WartoscWskaznika, and the subscription in OnEnter turns that change into a
            // recalculation.
            if (dataContext?.TypWskaznika == TypWskaznika.Tekst)
            {
                dataContext.WartoscWskaznika = borderSender.Tag.ToString();
            }
        }

        /// <summary>
        /// Runs after the checkbox is already cleared. A row that is not Wymagany, or a missing
        /// row, gets no prompt and stays excluded.
        /// </summary>
        private async void OnUwzgledniajPrzyObliczeniachUnchecked(object sender, RoutedEventArgs e)
        {
            var borderSender = sender as FrameworkElement;
            var okz = borderSender?.DataContext as OcenaKontroliZarzadczej;
            if (okz?.Wymagany ?? false)
            {
                var mySettings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = "Tak",
                    NegativeButtonText = "Nie",
                    AnimateShow = true,
                    AnimateHide = false
                };
                var result = await DialogManager.ShowMessageAsync(this.Owner, "Wskaźnik Obligatoryjny !!!", "Chcesz wyłączyć uzwględnianie wskaźnika obligatoryjnego w obliczeniach. Czy jesteś pewien?" + NewLine + "Rezygnacja z obligatoryjnych wskaźników uniemożliwi ewentualne porównywanie wyników między urzędami w formie benchmarkingu.", MessageDialogStyle.AffirmativeAndNegative, mySettings);
                // A negative answer sets the flag back to true; the affirmative answer leaves the
                // row excluded.
                if (result == MessageDialogResult.Negative)
                {
                    okz.UwzglednijPrzyObliczeniach = true;
                }
            }
        }
    }
}
