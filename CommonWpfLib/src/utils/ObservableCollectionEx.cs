/*
 * An ObservableCollection that adds index lookup by predicate and in-place sorting by key. Each
 * sort computes the order with LINQ, then replays it as a series of Move calls, so bound views get
 * move notifications one item at a time rather than a rebuilt list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CommonWpfLib.utils
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public ObservableCollectionEx() : base()
        {

        }

        public ObservableCollectionEx(List<T> l) : base(l)
        {

        }

        public ObservableCollectionEx(IEnumerable<T> l) : base(l)
        {

        }


        public int IndexOf(Func<T, bool> compareFunction)
        {
            // When nothing matches, FirstOrDefault yields default(T), and IndexOf then gives -1.
            // The exception is when default(T) is itself stored: with ints and a 0 at index 3, a
            // failed search returns 3.
            return Items.IndexOf(Items.FirstOrDefault(compareFunction));
        }

        public void Sort<TKey>(Func<T, TKey> keySelector)
        {
            var sortedItems = Items.OrderBy(keySelector);
            InternalSort(sortedItems);
        }

        public void SortDescending<TKey>(Func<T, TKey> keySelector)
        {
            var sortedItems = Items.OrderByDescending(keySelector);
            InternalSort(sortedItems);
        }

        public void Sort<TKey>(Func<T, TKey> keySelector, IComparer<TKey> comparer)
        {
            var sortedItems = Items.OrderBy(keySelector, comparer);
            InternalSort(sortedItems);
        }

        /// <summary>
        /// Moves each item to its sorted position in order, so earlier positions are settled before
        /// later ones; each item is searched for from its target position onward, so duplicates are each placed.
        /// </summary>
        private void InternalSort(IEnumerable<T> sortedItems)
        {
            // The order is materialized before any Move runs, so it is fixed and indexable while
            // Items is being rearranged.
            var sortedItemsList = sortedItems.ToList();

            for (int i = 0; i < sortedItemsList.Count; i++)
            {
                var item = sortedItemsList[i];
                int oldIndex = i;
                // Positions before i already hold their sorted items, so the search starts at i.
                // Example: [c,a,b] sorts to [a,b,c]. At i=0, a is found at 1 and Move(1,0) gives
                // [a,c,b]. At i=1, b is found at 2 and the list becomes [a,b,c]. At i=2, c is
                // already in place.
                while (!EqualityComparer<T>.Default.Equals(Items[oldIndex], item))
                {
                    oldIndex++;
                }
                Move(oldIndex, i);
            }
        }
    }
}
