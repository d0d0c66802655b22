/*
 * Holds one assessed item: the standard text, the measure, three level descriptions, and the
 * numerator, denominator and indicator value kept as text, plus the chosen level and the indicator
 * type. Every property except Lp and Wymagany raises PropertyChanged through OnPropertyChanged, so
 * bound controls refresh when it is edited. The indicator type is not recomputed by any setter, so
 * SetTypWskaznika must be called after PoziomWskaznika1 changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prinebex.Annotations;

namespace Prinebex.Features.Data
{
    public class OcenaKontroliZarzadczej : INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Defaults to true, so a new item starts with the flag set.
        /// </summary>
        private bool _uwzglednijPrzyObliczeniach = true;

        /// <summary>
        /// Only the first of the three level descriptions feeds SetTypWskaznika; all three start as
        /// empty strings, not null.
        /// </summary>
        private string _poziomWskaznika1 = string.Empty;
        private string _poziomWskaznika2 = string.Empty;
        private string _poziomWskaznika3 = string.Empty;

        private string _standardyKontoliZarzadczej = string.Empty;
        private string _miernik = string.Empty;

        /// <summary>
        /// These are stored as the entered text rather than as numbers, so an empty string is a
        /// valid state.
        /// </summary>
        private string _wartoscLicznik = string.Empty;
        private string _wartoscMianownik = string.Empty;
        private string _wartoscWskaznika = string.Empty;
        private int _ustalonyPoziomWskaznika;
        private TypWskaznika _typWskaznika;

        /// <summary>
        /// Lp and Wymagany are plain auto-properties with no change notification, so a bound view
        /// does not see later changes to them.
        /// </summary>
        public int Lp { get; set; }
        public bool Wymagany { get; set; }

        public bool UwzglednijPrzyObliczeniach
        {
            get => _uwzglednijPrzyObliczeniach;
            set
            {
                // This setter has no equality check, so assigning the current value still raises
                // PropertyChanged.
                _uwzglednijPrzyObliczeniach = value;
                OnPropertyChanged();
            }
        }

        public string StandardyKontoliZarzadczej
        {
            get => _standardyKontoliZarzadczej;
            set
            {
                // The setters skip unchanged values; string == is ordinal, so a change of letter
                // case still counts as a change.
                if (value == _standardyKontoliZarzadczej)
                    return;
                _standardyKontoliZarzadczej = value;
                OnPropertyChanged();
            }
        }

        public string Miernik
        {
            get => _miernik;
            set
            {
                if (value == _miernik)
                    return;
                _miernik = value;
                OnPropertyChanged();
            }
        }


        public string PoziomWskaznika1
        {
            get => _poziomWskaznika1;
            set
            {
                if (value == _poziomWskaznika1)
                    return;
                _poziomWskaznika1 = value;
                OnPropertyChanged();
            }
        }

        public string PoziomWskaznika2
        {
            get => _poziomWskaznika2;
            set
            {
                if (value == _poziomWskaznika2)
                    return;
                _poziomWskaznika2 = value;
                OnPropertyChanged();
            }
        }

        public string PoziomWskaznika3
        {
            get => _poziomWskaznika3;
            set
            {
                if (value == _poziomWskaznika3)
                    return;
                _poziomWskaznika3 = value;
                OnPropertyChanged();
            }
        }


        public TypWskaznika TypWskaznika
        {
            get => _typWskaznika;
            set
            {
                if (value == _typWskaznika)
                    return;
                _typWskaznika = value;
                OnPropertyChanged();
            }
        }


        public string WartoscLicznik
        {
            get => _wartoscLicznik;
            set
            {
                if (value == _wartoscLicznik)
                    return;
                _wartoscLicznik = value;
                OnPropertyChanged();
            }
        }

        public string WartoscMianownik
        {
            get => _wartoscMianownik;
            set
            {
                if (value == _wartoscMianownik)
                    return;
                _wartoscMianownik = value;
                OnPropertyChanged();
            }
        }

        public string WartoscWskaznika
        {
            get => _wartoscWskaznika;
            set
            {
                if (value == _wartoscWskaznika)
                    return;
                _wartoscWskaznika = value;
                OnPropertyChanged();
            }
        }

        public int UstalonyPoziomWskaznika
        {
            get => _ustalonyPoziomWskaznika;
            set
            {
                if (value == _ustalonyPoziomWskaznika)
                    return;
                _ustalonyPoziomWskaznika = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The type is derived from PoziomWskaznika1 only: "50%" gives Procenty, "12" gives Liczba,
        /// "min. 10" gives Tekst and an empty string gives Nieokreslony. The TypWskaznika setter
        /// then notifies only if the result differs.
        /// </summary>
        public void SetTypWskaznika()
        {
            TypWskaznika = PoziomWskaznika1.ToTypWskaznika();
        }


        /// <summary>
        /// MemberwiseClone copies strings, numbers, a bool and an enum, so a property set on the
        /// copy leaves the original as it was. The PropertyChanged delegate is copied too, so the
        /// clone starts with the same subscribers.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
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
            // The null-conditional call does nothing when there are no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
