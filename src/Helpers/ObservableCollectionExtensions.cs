using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Prinebex.Features.Helpers
{
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Emits on every change to the collection itself.
        /// </summary>
        public static IObservable<CollectionChangedData<T>> CollectionChanges<T>(this ObservableCollection<T> collection)
        {
            return Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    handler => collection.CollectionChanged += handler,
                    handler => collection.CollectionChanged -= handler)
                .Select(pattern => new CollectionChangedData<T>(pattern.EventArgs));
        }

        /// <summary>
        /// Emits the changed item whenever the given property changes on any item of the collection,
        /// including items added after the subscription. A removed item no longer counts, and
        /// disposing the subscription detaches every handler.
        /// </summary>
        public static IObservable<CollectionChangedData<T>> CollectionItemsChange<T, TValue>(this ObservableCollection<T> collection, Expression<Func<T, TValue>> property)
            where T : INotifyPropertyChanged
        {
            IEqualityComparer<PropertyChangedEventArgs> comparer = NotifyEventComparer.Instance;
            var watched = new PropertyChangedEventArgs(property.GetPropertyInfo().Name);

            return Observable.Create<CollectionChangedData<T>>(observer =>
            {
                var items = new List<T>();
                PropertyChangedEventHandler handler = (sender, args) =>
                {
                    if (comparer.Equals(args, watched))
                        observer.OnNext(new CollectionChangedData<T>((T)sender));
                };

                void Attach(IEnumerable<T> added)
                {
                    foreach (var item in added)
                    {
                        item.PropertyChanged += handler;
                        items.Add(item);
                    }
                }

                void Detach(IEnumerable<T> removed)
                {
                    foreach (var item in removed.ToList())
                    {
                        item.PropertyChanged -= handler;
                        items.Remove(item);
                    }
                }

                Attach(collection);
                var changes = collection.CollectionChanges().Subscribe(change =>
                {
                    // A reset (Clear) names no items, so all are detached and the remaining ones attached.
                    var reset = change.Action == NotifyCollectionChangedAction.Reset;
                    Detach(reset ? items : change.OldItems);
                    Attach(reset ? collection : change.NewItems);
                });

                return Disposable.Create(() =>
                {
                    changes.Dispose();
                    Detach(items);
                });
            });
        }
    }
}
