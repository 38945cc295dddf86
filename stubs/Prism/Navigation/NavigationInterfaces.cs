// Stand-in for Prism's Prism.Navigation interfaces and enums (Prism 6.3 shape), written from this app's callers.
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigatedAware
    {
        void OnNavigatedFrom(NavigationParameters parameters);

        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigatingAware
    {
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware, INavigatingAware
    {
    }

    public interface IConfirmNavigation
    {
        bool CanNavigate(NavigationParameters parameters);
    }

    public interface IConfirmNavigationAsync
    {
        Task<bool> CanNavigateAsync(NavigationParameters parameters);
    }

    public interface IDestructible
    {
        void Destroy();
    }

    public enum NavigationMode
    {
        Back,
        New,
    }

    public static class KnownNavigationParameters
    {
        public const string NavigationMode = "__NavigationMode";
    }

    public interface INavigationService
    {
        /// <summary>
        /// Navigates along <paramref name="name"/>: "A", "A/B?x=1/C", or absolute "/A/B" (which
        /// replaces Application.MainPage). Throws when a segment names no registered page.
        /// </summary>
        Task NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Pops the current page (or the top modal); false when there was nothing to pop or the page refused.</summary>
        Task<bool> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }
}
