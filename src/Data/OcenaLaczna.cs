using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prinebex.Annotations;

namespace Prinebex.Features.Data
{
    public class OcenaLaczna : INotifyPropertyChanged
    {
        /// <summary>
        /// The default instance has Wartosc 0. Its Tekst is empty until Create is used.
        /// </summary>
        private OcenaSystemuKontroli _ocenaSystemuKontroli = new OcenaSystemuKontroli();

        public OcenaSystemuKontroli OcenaSystemuKontroli
        {
            get => _ocenaSystemuKontroli;
            set
            {
                // Equals here means reference equality, because OcenaSystemuKontroli does not
                // override Equals. Assigning a new object with the same values still raises
                // notification.
                if (Equals(value, _ocenaSystemuKontroli))
                    return;
                _ocenaSystemuKontroli = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// This is a plain List, so adding or removing entries raises no notification.
        /// </summary>
        public List<RealizacjaCelowKontroli> RealizacjaCelowKontroli { get; set; } = new List<RealizacjaCelowKontroli>();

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
