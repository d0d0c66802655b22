using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prinebex.Annotations;

namespace Prinebex.Features.Data
{
    public class OcenaKontroliZarzadczejKategoria : INotifyPropertyChanged
    {
        private decimal _sredniPoziomStandardu;

        public int Lp { get; set; }
        public string CeleKontoliZarzadczej { get; set; } = string.Empty;
        public string StandardyKontoliZarzadczej { get; set; } = string.Empty;
        /// <summary>
        /// The collection is observable, so bound lists update when indicators are added to or
        /// removed from a category.
        /// </summary>
        public ObservableCollection<OcenaKontroliZarzadczej> OcenyKontrolizarzadczej { get; set; } = new ObservableCollection<OcenaKontroliZarzadczej>();

        /// <summary>
        /// This holds the average level computed for the standard. Notification fires only when the
        /// value actually changes, because the setter returns early when it is equal.
        /// </summary>
        public decimal SredniPoziomStandardu
        {
            get => _sredniPoziomStandardu;
            set
            {
                if (value == _sredniPoziomStandardu)
                    return;
                _sredniPoziomStandardu = value;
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
