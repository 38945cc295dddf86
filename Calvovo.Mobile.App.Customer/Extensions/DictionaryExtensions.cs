using System.Collections.Generic;
using System.Linq;

namespace Calvovo.Mobile.App.Customer.Extensions
{
    internal static class DictionaryExtensions
    {
        /// <remarks>
        /// In true fashion of the builtin GetValueOrDefault(), same term of TKey/TValue parameters
        /// </remarks>
        /// <returns>
        /// The TKey for which TValue was found, or the default TKey
        /// </returns>
        public static TKey GetKeyOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TValue value, TKey defaultValue = default(TKey))
        {
            if (dictionary == null)
            {
                return defaultValue;
            }

            // TValue is typically a string, strings are reference types and can be null
            var foundPairs = dictionary.Where(v => v.Value?.Equals(value) ?? false);

            // If several keys hold the value, the first one in the dictionary's enumeration order
            // wins.
            return foundPairs.Any() ? foundPairs.First().Key : defaultValue;
        }
    }
}
