/*
 * An observable collection with a key, filled from any sequence, for grouped lists. Any reports
 * whether it currently holds items, and First is a flag set by callers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Calvovo.Mobile.App.Customer.Models
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;

            foreach (var item in items)
            {
                // Adding to the inner Items list raises no collection-changed events, which does
                // no harm here because nothing can be subscribed during construction.
                Items.Add(item);
            }
        }

        public bool Any
        {
            get { return Items.Any(); }
        }

        public bool First { get; set; }

        public K Key { get; private set; }
    }
}
