// Stand-in for Prism's page navigation service (Prism 6.3 behaviour as this app relies on it), written from this app's callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Common;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// Navigates Xamarin.Forms pages from <see cref="Page"/> (its own page; the application's
    /// service has none and starts from Application.MainPage). Modal pages live on the
    /// application's modal stack (Application.MainPage.Navigation.ModalStack).
    /// </summary>
    internal class PageNavigationService : INavigationService, IPageAware
    {
        private readonly global::Unity.IUnityContainer container;

        public PageNavigationService(global::Unity.IUnityContainer container)
        {
            this.container = container;
        }

        public Page Page { get; set; }

        private static Application App => Application.Current;

        public async Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            var segments = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (segments.Length == 0) throw new ArgumentException("No page to navigate to.", nameof(name));
            foreach (var segment in segments) GetPageType(segment);

            var current = Page ?? App.MainPage;
            var first = CreateParameters(segments[0], parameters, NavigationMode.New);
            if (current != null && !await CanNavigateAsync(current, first)) return;

            if (name.StartsWith("/") || current == null)
                await NavigateFromRootAsync(current, segments, parameters, first, useModalNavigation, animated);
            else
                await NavigateSegmentsAsync(current, segments, 0, parameters, first, useModalNavigation, animated);
        }

        public async Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            var page = Page ?? App.MainPage;
            if (page == null) return false;
            var navigationPage = page as NavigationPage ?? page.Parent as NavigationPage;
            var modalStack = App.MainPage?.Navigation.ModalStack ?? new List<Page>();
            var modal = useModalNavigation ?? !(navigationPage != null && navigationPage.Navigation.NavigationStack.Count > 1);

            Page popped, target;
            if (modal)
            {
                if (modalStack.Count == 0) return false;
                popped = modalStack[modalStack.Count - 1];
                target = modalStack.Count > 1 ? modalStack[modalStack.Count - 2] : App.MainPage;
            }
            else
            {
                var stack = navigationPage?.Navigation.NavigationStack;
                if (stack == null || stack.Count < 2) return false;
                popped = stack[stack.Count - 1];
                target = stack[stack.Count - 2];
            }

            var left = Shown(popped);
            target = Shown(target);
            var backParameters = CreateParameters(null, parameters, NavigationMode.Back);
            if (!await CanNavigateAsync(left, backParameters)) return false;

            OnNavigatingTo(target, backParameters);
            if (modal) await App.MainPage.Navigation.PopModalAsync(animated);
            else await navigationPage.PopAsync(animated);
            OnNavigatedFrom(left, backParameters);
            OnNavigatedTo(target, backParameters);
            Destroy(popped);
            return true;
        }

        /// <summary>Absolute navigation: the first segment's page becomes Application.MainPage.</summary>
        private async Task NavigateFromRootAsync(Page left, string[] segments, NavigationParameters parameters, NavigationParameters first, bool? useModalNavigation, bool animated)
        {
            var root = CreatePage(segments[0]);
            OnNavigatingTo(root, first);

            var oldMainPage = App.MainPage;
            var oldModals = oldMainPage?.Navigation.ModalStack.ToList() ?? new List<Page>();
            for (var i = 0; i < oldModals.Count; i++) await oldMainPage.Navigation.PopModalAsync(false);
            App.MainPage = root;

            if (left != null) OnNavigatedFrom(left, first);
            OnNavigatedTo(root, first);
            for (var i = oldModals.Count - 1; i >= 0; i--) Destroy(oldModals[i]);
            if (oldMainPage != null) Destroy(oldMainPage);

            await NavigateSegmentsAsync(root, segments, 1, parameters, null, useModalNavigation, animated);
        }

        /// <summary>
        /// Each segment from <paramref name="start"/> on is shown from the page before it: inside a
        /// NavigationPage (reusing its current page when that has the segment's type), as the
        /// TabbedPage child of that type, pushed on the NavigationPage that holds the page, or modally.
        /// </summary>
        private async Task NavigateSegmentsAsync(Page current, string[] segments, int start, NavigationParameters parameters, NavigationParameters first, bool? useModalNavigation, bool animated)
        {
            for (var i = start; i < segments.Length; i++)
            {
                var segmentParameters = i == start && first != null ? first : CreateParameters(segments[i], parameters, NavigationMode.New);
                var pageType = GetPageType(segments[i]);
                Page next;
                Page covered = null;
                if (current is NavigationPage navigationPage && !(i == 0 && useModalNavigation == true))
                {
                    if (navigationPage.CurrentPage != null && navigationPage.CurrentPage.GetType() == pageType)
                    {
                        next = navigationPage.CurrentPage;
                        OnNavigatingTo(next, segmentParameters);
                    }
                    else
                    {
                        next = CreatePage(segments[i]);
                        covered = navigationPage.CurrentPage;
                        OnNavigatingTo(next, segmentParameters);
                        await navigationPage.PushAsync(next, animated && covered != null);
                    }
                }
                else if (current is TabbedPage tabbedPage && tabbedPage.Children.FirstOrDefault(c => c.GetType() == pageType) is Page tab)
                {
                    next = tab;
                    OnNavigatingTo(next, segmentParameters);
                    tabbedPage.CurrentPage = tab;
                }
                else
                {
                    next = CreatePage(segments[i]);
                    covered = current;
                    OnNavigatingTo(next, segmentParameters);
                    if (useModalNavigation != true && current.Parent is NavigationPage parent)
                        await parent.PushAsync(next, animated);
                    else
                        await App.MainPage.Navigation.PushModalAsync(next, animated);
                }

                if (covered != null) OnNavigatedFrom(covered, segmentParameters);
                OnNavigatedTo(next, segmentParameters);
                current = next;
            }
        }

        private static string SegmentName(string segment)
        {
            var query = segment.IndexOf('?');
            return query < 0 ? segment : segment.Substring(0, query);
        }

        private static Type GetPageType(string segment)
        {
            var name = SegmentName(segment);
            return PageNavigationRegistry.GetPageType(name)
                ?? throw new InvalidOperationException($"No page is registered for navigation under the name '{name}'.");
        }

        /// <summary>The segment's query (string values), then the caller's parameters, then "__NavigationMode".</summary>
        private static NavigationParameters CreateParameters(string segment, NavigationParameters parameters, NavigationMode mode)
        {
            var query = segment?.IndexOf('?') ?? -1;
            var result = query < 0 ? new NavigationParameters() : new NavigationParameters(segment.Substring(query + 1));
            if (parameters != null)
                foreach (var entry in parameters) result.Add(entry.Key, entry.Value);
            result.Add(KnownNavigationParameters.NavigationMode, mode);
            return result;
        }

        /// <summary>Builds the page through the container; a view model registered for it becomes its BindingContext.</summary>
        private Page CreatePage(string segment)
        {
            var page = (Page)container.Resolve(typeof(object), SegmentName(segment));
            if (!page.IsSet(BindableObject.BindingContextProperty))
                ViewModelLocationProvider.AutoWireViewModel(page, false);
            return page;
        }

        /// <summary>The page the user sees in place of <paramref name="page"/>: a NavigationPage's or TabbedPage's current page, in depth.</summary>
        private static Page Shown(Page page)
        {
            while (((page as NavigationPage)?.CurrentPage ?? (page as TabbedPage)?.CurrentPage) is Page inner) page = inner;
            return page;
        }

        /// <summary>The page and its own (not inherited) BindingContext.</summary>
        private static IEnumerable<object> PageAndViewModel(Page page)
        {
            yield return page;
            if (page.IsSet(BindableObject.BindingContextProperty) && page.BindingContext != null && !ReferenceEquals(page.BindingContext, page))
                yield return page.BindingContext;
        }

        private static async Task<bool> CanNavigateAsync(Page page, NavigationParameters parameters)
        {
            foreach (var target in PageAndViewModel(page).ToList())
            {
                if (target is IConfirmNavigation confirm && !confirm.CanNavigate(parameters)) return false;
                if (target is IConfirmNavigationAsync confirmAsync && !await confirmAsync.CanNavigateAsync(parameters)) return false;
            }
            return true;
        }

        private static void OnNavigatingTo(Page page, NavigationParameters parameters)
        {
            foreach (var target in PageAndViewModel(page).OfType<INavigatingAware>().ToList()) target.OnNavigatingTo(parameters);
        }

        private static void OnNavigatedFrom(Page page, NavigationParameters parameters)
        {
            foreach (var target in PageAndViewModel(page).OfType<INavigatedAware>().ToList()) target.OnNavigatedFrom(parameters);
        }

        private static void OnNavigatedTo(Page page, NavigationParameters parameters)
        {
            foreach (var target in PageAndViewModel(page).OfType<INavigatedAware>().ToList()) target.OnNavigatedTo(parameters);
        }

        /// <summary>Destroys the pages a NavigationPage or TabbedPage holds, then the page and its view model.</summary>
        private static void Destroy(Page page)
        {
            if (page is NavigationPage navigationPage)
                foreach (var child in navigationPage.Navigation.NavigationStack.Reverse().ToList()) Destroy(child);
            else if (page is TabbedPage tabbedPage)
                foreach (var child in tabbedPage.Children.ToList()) Destroy(child);
            foreach (var target in PageAndViewModel(page).OfType<IDestructible>().ToList()) target.Destroy();
        }
    }
}
