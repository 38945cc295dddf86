/*
 * Reads Prism navigation parameters and prunes pages from the current navigation stack.
 * IsBackNavigation and IsNewNavigation read the mode stored under "__NavigationMode" through
 * TryGet. RemoveLastPageWithKeys calls RemoveLastPageWithKey once for each key, in list order.
 */
using Prism.Common;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Extensions
{
    public static class NavigationServiceExtensions
    {
        public static bool IsBackNavigation(this NavigationParameters navigationParameters)
        {
            return navigationParameters.TryGet("__NavigationMode", out NavigationMode navigationMode)
                && navigationMode == NavigationMode.Back;
        }

        public static bool IsNewNavigation(this NavigationParameters navigationParameters)
        {
            return navigationParameters.TryGet("__NavigationMode", out NavigationMode navigationMode)
                && navigationMode == NavigationMode.New;
        }

        public static void RemoveLastPageWithKeys(this INavigationService navigationService, List<string> navigationKeys)
        {
            foreach (var key in navigationKeys)
            {
                navigationService.RemoveLastPageWithKey(key);
            }
        }

        /// <summary>
        /// Maps the key to its registered page type and removes the topmost page of exactly that
        /// type. Subtypes do not match, and nothing happens if no such page is on the stack.
        /// </summary>
        public static void RemoveLastPageWithKey(this INavigationService navigationService, string navigationKey)
        {
            var pageType = PageNavigationRegistry.GetPageType(navigationKey);

            var navigation = (navigationService as IPageAware).Page.Navigation;

            var lastOfType = navigation
                .NavigationStack
                .LastOrDefault(p => p.GetType() == pageType);

            if (lastOfType != null)
            {
                navigation.RemovePage(lastOfType);
            }
        }

        public static bool TryGet<T>(this NavigationParameters navigationParameters, string key, out T value)
        {
            // A null or empty parameter set yields false and the default value without attempting
            // a lookup.
            if (navigationParameters == null || !navigationParameters.Any())
            {
                value = default;
                return false;
            }

            return navigationParameters.TryGetValue(key, out value);
        }
    }
}
