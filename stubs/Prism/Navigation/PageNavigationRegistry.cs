// Stand-in for Prism's Prism.Navigation.PageNavigationRegistry (Prism 6.3 shape), written from this app's callers.
using System;
using System.Collections.Generic;

namespace Prism.Navigation
{
    /// <summary>Names given to RegisterTypeForNavigation and the page types they stand for.</summary>
    public static class PageNavigationRegistry
    {
        private static readonly Dictionary<string, Type> pages = new Dictionary<string, Type>();

        internal static void Register(string name, Type pageType)
        {
            lock (pages) pages[name] = pageType;
        }

        /// <summary>The page type registered under <paramref name="name"/>, or null.</summary>
        public static Type GetPageType(string name)
        {
            lock (pages) return name != null && pages.TryGetValue(name, out var type) ? type : null;
        }
    }
}
