/*
 * Checks the app's start, its reaction to losing the network and session expiry after sleep. It
 * also opens every page registered for navigation and requires each one to load with no errors.
 * The start test uses the root page, screen and requests the fixture captured at launch. The page
 * sweep collects all failures before asserting once, so one report lists every broken page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>The start on the host's phone: every page loads, J49 start, J50 connectivity, J51 session timeout.</summary>
    [Collection("App")]
    public class StartTests : PhoneTests
    {
        public StartTests(PhoneFixture fixture) : base(fixture)
        {
        }

        /// <summary>
        /// Each page is opened as the app opens it: the user has been logged in and has looked at the
        /// profile (the cached user) and at a claim, whose context the pages get as the app passes it.
        /// </summary>
        [Fact]
        public void EveryRegisteredPageLoads()
        {
            // Visits Profile and opens a claim, so the cached user and a real ClaimContext and
            // ClaimListItem exist to pass to every page.
            fixture.LogIn();
            Phone.Do("tap profileButton");
            var benefits = Phone.Do("tap benefitsButton").Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            Phone.Do("item benefitsListView " + benefits.FindIndex(l => l.StartsWith("    - Claim ")));
            var claim = Assert.IsType<BenefitDetailPageViewModel>(Phone.TopPage.BindingContext);
            var parameters = new NavigationParameters { { "ClaimContext", claim.ClaimContext }, { "ClaimListItem", claim.ClaimListItem } };

            // Named registrations whose registered type is object are taken as the navigable
            // pages.
            var names = fixture.Phone.App.Container.Registrations
                .Where(r => r.RegisteredType == typeof(object) && !string.IsNullOrEmpty(r.Name))
                .Select(r => r.Name)
                .OrderBy(name => name == "LoginPage") // arriving at the login page logs out
                .ToList();
            // Guards the filter itself: if it matched nothing, the loop would pass without testing
            // anything.
            Assert.True(names.Count > 60, $"{names.Count} pages registered");

            // A shorter quiet time keeps the loop quick; an error that comes late is still caught, under the next page's name.
            var failures = new List<string>();
            // Any error raised after the quiet time is still counted under the next page, because
            // errors are counted from Phone.Errors before each navigation.
            Phone.QuietMs = 150;
            foreach (var name in names)
            {
                var type = PageNavigationRegistry.GetPageType(name);
                // Navigation and tabbed pages are opened as the root. Any other page is wrapped in
                // CustomNavigationPage, the same way the other tests reach LoginPage.
                var path = typeof(NavigationPage).IsAssignableFrom(type) || typeof(TabbedPage).IsAssignableFrom(type) ? $"/{name}" : $"/CustomNavigationPage/{name}";
                // Skip(errors) below keeps only the errors raised after this point.
                var errors = Phone.Errors.Count;
                try
                {
                    fixture.Navigate(path, parameters);
                }
                catch (Exception ex)
                {
                    // A page whose navigation throws is recorded, and the loop moves on to the
                    // remaining pages.
                    failures.Add($"{name}: {ex}");
                    continue;
                }

                failures.AddRange(Phone.Errors.Skip(errors).Select(ex => $"{name}: {ex}"));
                var main = Phone.App.MainPage;
                // The page counts as shown if an instance of its type is anywhere in the main
                // page's tree or on the modal stack. Otherwise the first line of the screen dump
                // is reported.
                if (!Pages(main).Concat(main.Navigation.ModalStack.SelectMany(Pages)).Any(type.IsInstanceOfType)) failures.Add($"{name}: not on screen ({Phone.Screen().Split('\n')[0]})");
                while (Phone.Dialogs.Count > 0) Phone.Do("answer " + Phone.Dialogs.Last().Buttons.Last());
            }

            // Puts back the quiet time used by the other tests.
            Phone.QuietMs = 600;
            Assert.True(failures.Count == 0, $"{failures.Count} of {names.Count} pages failed:\n\n" + string.Join("\n\n", failures));
        }

        [Fact]
        public void J49StartShowsTheLoginPageAndChecksTheRemoteConfig()
        {
            Assert.IsType<LoginPage>(fixture.StartRootPage);
            Assert.Matches("^== (LoginPage|WelcomePage)", fixture.StartScreen);
            Assert.Contains(fixture.StartRequests, r => r.EndsWith("/Utility/RemoteConfig"));
        }

        [Fact]
        public void J50NetworkOffOpensTheNoConnectionPageAndNetworkOnClosesIt()
        {
            fixture.ToLoginPage();

            // Losing the network pushes exactly one modal CheckConnectionPage on top of the
            // current page.
            var screen = Phone.Do("network off");

            Assert.IsType<CheckConnectionPage>(Phone.TopPage);
            Assert.Single(Phone.App.MainPage.Navigation.ModalStack);
            Assert.StartsWith("== CheckConnectionPage (modal)", screen);

            // Getting the network back pops the modal, and the login page is on top again.
            Phone.Do("network on");

            Assert.IsType<LoginPage>(Phone.TopPage);
            Assert.Empty(Phone.App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void J51SleepingLongerThanTheLoginExpiryLogsOutAndShorterDoesNot()
        {
            fixture.LogIn();
            Assert.IsType<HomePage>(Phone.TopPage);

            // A sleep with no wait keeps the session.
            Phone.Do("sleep");
            Phone.Do("resume");
            Assert.IsType<HomePage>(Phone.TopPage);

            // LoginExpireSeconds comes from the environment configuration. For example, a value of
            // 60 means waiting 61 seconds, just past expiry.
            var expireSeconds = int.Parse(fixture.Resolve<IEnvironmentConfiguration>()["LoginExpireSeconds"]);
            Phone.Do("sleep");
            Phone.Wait(TimeSpan.FromSeconds(expireSeconds + 1));
            Phone.Do("resume");

            Assert.IsType<LoginPage>(Phone.TopPage);
        }

        /// <summary>
        /// Yields the page and then, depth first, every Page among its logical children, which
        /// covers tabs and navigation stacks inside it.
        /// </summary>
        private static IEnumerable<Page> Pages(Page page)
        {
            yield return page;
            foreach (var child in ((IElementController)page).LogicalChildren.OfType<Page>().SelectMany(Pages)) yield return child;
        }
    }
}
