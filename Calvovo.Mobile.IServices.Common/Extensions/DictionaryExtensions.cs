/*
 * Adds bulk-insert and default-on-missing lookups to any IDictionary.
 */
using System.Collections.Generic;

namespace Calvovo.Mobile.IServices.Common.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Adds every pair; a key already present throws, as Dictionary.Add does.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // Pairs added before a duplicate key throws stay in the dictionary; nothing is rolled
            // back.
            foreach (var item in items)
            {
                dictionary.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// A missing key yields defaultValue, which is default(TValue) when omitted. For a
        /// Dictionary, a null key throws instead.
        /// </summary>
        public static TValue GetValueOrDefaultExtension<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue = default(TValue))
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
