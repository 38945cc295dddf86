/*
 * Adds a substring test with a chosen comparison mode; it returns false, not an exception, when
 * either string is null.
 */
using System;

namespace Calvovo.Mobile.App.Customer.Extensions
{
    public static class StringExtensions
    {
        public static bool Contains(this string text, string value, StringComparison stringComparison)
        {
            if (text != null && value != null)
            {
                return text.IndexOf(value, stringComparison) >= 0;
            }
            return false;
        }
    }
}
