/*
 * Wraps a collection-change notification so that the new items and old items are always typed,
 * read-only lists and never null. There are three constructors. The one taking event args copies
 * the items and the action. The one taking a single item reports a Replace with that item alone.
 * The one taking two untyped sequences infers Remove or Add from them. The event-args constructor
 * chains to the two-sequence one and then replaces the action that was inferred.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Prinebex.Features.Helpers
{
    /// <summary>
    /// Simple class adapting <see cref="NotifyCollectionChangedEventArgs"/> to a more convenient to use data structure.
    /// Given any scenario (addition, removal, replacement, move) this version always makes available via IReadOnly collections
    /// new and old items.
    /// </summary>
    public sealed class CollectionChangedData<T>
    {
        /// <summary>
        /// A shared empty array backs every empty list. No caller can add to it through the
        /// read-only wrapper, so sharing it is harmless.
        /// </summary>
        private static readonly T[] _empty = new T[0];

        private readonly NotifyCollectionChangedAction _action;
        private readonly ReadOnlyCollection<T> _newItems;
        private readonly ReadOnlyCollection<T> _oldItems;

        public CollectionChangedData(NotifyCollectionChangedEventArgs collectionChangedEventArgs)
            : this(
                  collectionChangedEventArgs.OldItems, 
                  collectionChangedEventArgs.NewItems)
        {
            // This runs after the chained constructor, so Replace, Move and Reset from the event
            // args survive instead of collapsing to Remove or Add.
            _action = collectionChangedEventArgs.Action;
        }

        /// <summary>
        /// The item counts as new and nothing counts as old, with the action fixed at Replace.
        /// </summary>
        public CollectionChangedData(T changedItem)
        {
            _action = NotifyCollectionChangedAction.Replace;
            _newItems = new ReadOnlyCollection<T>(new[] { changedItem });
            _oldItems = new ReadOnlyCollection<T>(_empty);
        }

        public CollectionChangedData(IEnumerable oldItems, IEnumerable newItems)
        {
            _newItems = newItems == null 
                ? new ReadOnlyCollection<T>(_empty) 
                : new ReadOnlyCollection<T>(newItems.Cast<T>().ToList());
            _oldItems = oldItems == null 
                ? new ReadOnlyCollection<T>(_empty) 
                : new ReadOnlyCollection<T>(oldItems.Cast<T>().ToList());

            // Only the new items decide the action. Old [a] with new [] gives Remove, and old [a]
            // with new [b] gives Add rather than Replace.
            _action = _newItems.Count == 0
                ? NotifyCollectionChangedAction.Remove
                : NotifyCollectionChangedAction.Add;
        }

        public NotifyCollectionChangedAction Action
        {
            get { return _action; }
        }

        public ReadOnlyCollection<T> NewItems
        {
            get { return _newItems; }
        }

        public ReadOnlyCollection<T> OldItems
        {
            get { return _oldItems; }
        }
    }
}
