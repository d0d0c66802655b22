/*
 * Holds one entry of the combined rating's goal list: its name, two five-element integer arrays,
 * the point total and the completion indicator, each raising PropertyChanged when replaced.
 * Nothing here computes the total or the indicator; both are assigned from outside, and the arrays
 * notify only when a whole new array is assigned.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prinebex.Annotations;

namespace Prinebex.Features.Data
{
    public class RealizacjaCelowKontroli : INotifyPropertyChanged
    {
        private string _nazwaCeluKontroli = string.Empty;
        /// <summary>
        /// Both arrays start with five zeros; nothing here enforces that length on arrays assigned
        /// later.
        /// </summary>
        private int[] _cele = new int[5];
        private int[] _punkty = new int[5];
        private int _sumaPunktowCelu ;
        /// <summary>
        /// The default indicator comes from the parameterless constructor, so its Tekst is null and
        /// its Wartosc is 0 until a computed one is assigned.
        /// </summary>
        private WskaznikRealizacjiCelu _wskaznikRealizacjiCelu = new WskaznikRealizacjiCelu();

        public string NazwaCeluKontroli
        {
            get => _nazwaCeluKontroli;
            set
            {
                if (value == _nazwaCeluKontroli)
                    return;
                _nazwaCeluKontroli = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 5 standards score
        /// </summary>
        public int[] Cele
        {
            get => _cele;
            set
            {
                // Equals on arrays compares references, so assigning a different array with the
                // same contents still notifies, while writing into an element of the current array
                // raises nothing.
                if (Equals(value, _cele))
                    return;
                _cele = value;
                OnPropertyChanged();
            }
        }

        public int[] Punkty
        {
            get => _punkty;
            set
            {
                if (Equals(value, _punkty))
                    return;
                _punkty = value;
                OnPropertyChanged();
            }
        }

        public int SumaPunktowCelu
        {
            get => _sumaPunktowCelu;
            set
            {
                if (value == _sumaPunktowCelu)
                    return;
                _sumaPunktowCelu = value;
                OnPropertyChanged();
            }
        }

        public WskaznikRealizacjiCelu WskaznikRealizacjiCelu
        {
            get => _wskaznikRealizacjiCelu;
            set
            {
                if (ReferenceEquals(value, _wskaznikRealizacjiCelu))
                    return;
                _wskaznikRealizacjiCelu = value;
                OnPropertyChanged();
            }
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
    }
}
