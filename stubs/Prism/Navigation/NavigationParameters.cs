// Stand-in for Prism's Prism.Navigation.NavigationParameters (Prism 6.3 shape), written from this app's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Navigation
{
    /// <summary>
    /// Ordered key/value list: Add keeps duplicate keys and the first match wins on reads. Values
    /// from a query string are strings; TryGetValue converts them (e.g. "True" to bool, names to enums).
    /// </summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>();

        public NavigationParameters()
        {
        }

        /// <summary>Reads "a=1&amp;b=two" (a leading '?' is allowed); keys and values are unescaped.</summary>
        public NavigationParameters(string query)
        {
            if (string.IsNullOrWhiteSpace(query)) return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var at = pair.IndexOf('=');
                var key = at < 0 ? pair : pair.Substring(0, at);
                var value = at < 0 ? string.Empty : pair.Substring(at + 1);
                Add(Uri.UnescapeDataString(key), Uri.UnescapeDataString(value));
            }
        }

        public object this[string key]
        {
            get
            {
                foreach (var entry in entries)
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal)) return entry.Value;
                return null;
            }
        }

        public void Add(string key, object value) => entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => entries.Any(e => string.Equals(e.Key, key, StringComparison.Ordinal));

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in entries)
            {
                if (!string.Equals(entry.Key, key, StringComparison.Ordinal)) continue;
                if (TryConvert(entry.Value, out value)) return true;
                break;
            }
            value = default(T);
            return false;
        }

        private static bool TryConvert<T>(object stored, out T value)
        {
            value = default(T);
            if (stored == null) return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            if (stored is T typed)
            {
                value = typed;
                return true;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.IsEnum)
                {
                    value = (T)(stored is string name ? Enum.Parse(target, name, true) : Enum.ToObject(target, stored));
                    return true;
                }
                if (stored is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    value = (T)Convert.ChangeType(stored, target, System.Globalization.CultureInfo.InvariantCulture);
                    return true;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is ArgumentException || e is OverflowException)
            {
            }
            return false;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class NavigationParametersExtensions
    {
        /// <summary>The "__NavigationMode" every navigation adds; throws when it is absent.</summary>
        public static NavigationMode GetNavigationMode(this NavigationParameters parameters)
        {
            if (parameters != null && parameters.TryGetValue(KnownNavigationParameters.NavigationMode, out NavigationMode mode))
                return mode;
            throw new ArgumentException("The parameters carry no " + KnownNavigationParameters.NavigationMode + ".", nameof(parameters));
        }
    }
}
