/*
 * Drives the customer app through PhoneFixture's text phone. Phone.Do sends a command such as tap,
 * type, pick, item, answer or scroll and returns the rendered screen as text, which the tests
 * search for labelled lines. Expected values come from the same sources the pages use, such as the
 * app's data service, its navigation configuration and the view models, so seed changes do not
 * break the counts. The stub server's Store is shared and mutable. Tests that change it (dropping
 * sessions, adding or removing claims) do so under Store.Sync and restore it in finally blocks, so
 * later tests in the "App" collection still see the seed data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.StubServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Prism.Events;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>J9 home, J11 search, J12 quick links, J13 claim choice, J14 benefits list, J15 remove a saved application.</summary>
    [Collection("App")]
    public class HomeTests : PhoneTests
    {
        /// <summary>A seed user with three saved-for-later applications and nothing else; only these tests use it.</summary>
        private const string SavedOnly = "saved.only@example.com";

        public HomeTests(PhoneFixture fixture) : base(fixture)
        {
        }

        [Theory]
        [InlineData("jane.doe@example.com", "Add an Absence")]
        [InlineData(SavedOnly, "Resume a Benefit")]
        public void J9HomeShowsTheCountsAndTheCallToActionOfTheClaimList(string user, string callToAction)
        {
            // Each case logs in as its own user before anything is shown.
            fixture.LogIn(user);

            var screen = Phone.Do("tap homeButton");
            var home = Assert.IsType<HomePageViewModel>(Assert.IsType<HomePage>(Phone.TopPage).BindingContext);
            HttpResponse<ClaimListResponse> list = null;
            // Reads the claim list again through the app's data service on the phone's thread. The
            // expected counts then come from the same reply shape the home page used.
            Phone.Run(async () => list = await fixture.Resolve<IAppDataService>().GetClaimList(false));
            Assert.Contains($"ctaButton: button \"{callToAction}\"", screen);
            Assert.Equal(list.Content.BenefitsWithTodoItems.Count, home.TodoItemCount);
            Assert.Equal(list.Content.BenefitsWithPayments.Count, home.BenefitsWithPaymentsCount);
            // jane.doe has to-do items and the saved-only user has none. The badge label must
            // appear exactly when the count is above zero.
            Assert.Equal(user != SavedOnly, home.TodoItemCount > 0);
            Assert.Equal(home.TodoItemCount > 0, screen.Contains($"todoBadgeLabel: label \"{home.TodoItemCount}\""));
            Assert.False(home.IsInErrorState);
        }

        [Fact]
        public void J9ResumeWithSeveralSavedApplicationsOpensTheChosenOne()
        {
            // This user has more than one saved application, so the call to action opens the
            // claim-context picker instead of resuming one directly.
            fixture.LogIn(SavedOnly);
            Phone.Do("tap homeButton");

            var screen = Phone.Do("tap ctaButton");
            Assert.IsType<ClaimContextPage>(Phone.TopPage);
            Assert.Contains("continueButton: button \"Continue\" (disabled)", screen);
            // The picker index is looked up by its description, so the test does not depend on the
            // order of the list.
            Phone.Do("pick pickerBenefit " + Assert.IsType<ClaimContextPageViewModel>(Phone.TopPage.BindingContext).ClaimContextListDescriptions.IndexOf("Family Medical Leave (Not yet assigned)"));
            Phone.Do("tap continueButton");

            var resume = Assert.IsType<NewClaimPageViewModel>(Assert.IsType<NewClaimPage>(Phone.TopPage).BindingContext);
            // EV690001 is the event identifier of the seed application described as Family Medical
            // Leave (Not yet assigned).
            Assert.Equal("EV690001", resume.ClaimContext.ClaimEventIdentifier);
        }

        /// <summary>The server forgets the session (as on its restart) while the list must be read again: the "Oops" view; Refresh reads again.</summary>
        [Fact]
        public void J9ServerFailureShowsTheErrorStateAndRefreshRecovers()
        {
            fixture.LogIn();
            Phone.Do("tap benefitsButton");
            List<KeyValuePair<string, Session>> sessions;
            // Removing jane.doe's sessions under the lock makes the server reject her next
            // request. The removed pairs are kept so they can be put back.
            lock (Store.Sync)
            {
                sessions = Store.Sessions.Where(s => s.Value.User.Email == "jane.doe@example.com").ToList();
                sessions.ForEach(s => Store.Sessions.Remove(s.Key));
            }

            try
            {
                // Publishing the event marks the claim list as needing a fresh read, so tapping
                // Home reaches the server without a session and lands in the error state.
                Phone.Run(() => fixture.Resolve<IEventAggregator>().GetEvent<OutstandingItemSubmittedEvent>().Publish());
                var screen = Phone.Do("tap homeButton");
                var home = Assert.IsType<HomePageViewModel>(Phone.TopPage.BindingContext);
                Assert.True(home.IsInErrorState);
                Assert.Equal(0, home.TodoItemCount);
                Assert.Contains("refreshButton: button \"Refresh\"", screen);
                Assert.DoesNotContain("ctaButton", screen);
            }
            finally
            {
                // Sessions go back in finally, so a failed assertion still leaves the store as
                // found. The Refresh tap below must then succeed with the same login.
                lock (Store.Sync) sessions.ForEach(s => Store.Sessions[s.Key] = s.Value);
            }

            var refreshed = Phone.Do("tap refreshButton");
            Assert.False(((HomePageViewModel)Phone.TopPage.BindingContext).IsInErrorState);
            Assert.Contains("ctaButton: button \"Add an Absence\"", refreshed);
        }

        [Fact]
        public void J11SearchFiltersByDescriptionAndTagAndRemembersTheResultOpened()
        {
            fixture.LogIn();
            Phone.Do("tap homeButton");
            Phone.Do("tap searchButton");

            // "PAY" is expected to match both a description and a tag regardless of case, giving
            // Direct Deposit and Payments. Replace strips carriage returns so the multi-line
            // expectation matches with either line ending.
            var screen = Phone.Do("type searchBoxEntry PAY");
            Assert.Contains("resultList: list (2 items)\n    - Direct Deposit\n    - Payments", screen.Replace("\r", ""));
            // A term with no results shows the suggestNewTerm label, and tapping it opens the
            // Suggest a Term dialog.
            screen = Phone.Do("type searchBoxEntry zzzz");
            Assert.Contains("suggestNewTerm: label", screen);
            Phone.Do("tap suggestNewTerm");
            Assert.Equal("Suggest a Term", Phone.Dialogs.Single().Title);
            Phone.Do("answer OK");

            screen = Phone.Do("type searchBoxEntry message");
            // Result rows are the lines that start with four spaces and a dash. "item resultList"
            // takes a position among those rows.
            var rows = screen.Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            Phone.Do("item resultList " + rows.FindIndex(l => l.Contains("Communication Preferences")));

            Assert.IsType<CommunicationPreferencesPage>(Phone.TopPage);
            // The recent list is stored as JSON navigation keys, newest first.
            var recent = JsonConvert.DeserializeObject<List<string>>(fixture.Resolve<ISimpleStorage>().GetValue(PersistentStringStorageKeys.RecentlySearchedItems));
            Assert.Equal("CommunicationPreferencesPage", recent.First());
        }

        [Fact]
        public void J11RecentSearchesKeepAtMostFour()
        {
            fixture.LogIn();
            var storage = fixture.Resolve<ISimpleStorage>();
            // Four older entries are seeded before the search.
            var older = new[] { "AddAbsencePage", "SendAMessagePage", "NewEBSPage", "MyPaymentsPage" };
            Phone.Run(() => storage.SetValueAsync(PersistentStringStorageKeys.RecentlySearchedItems, JsonConvert.SerializeObject(older)));
            Phone.Do("tap homeButton");
            Phone.Do("tap searchButton");

            var screen = Phone.Do("type searchBoxEntry preferences");
            Phone.Do("item resultList " + screen.Split('\n').Where(l => l.StartsWith("    - ")).ToList().FindIndex(l => l.Contains("Communication Preferences")));

            var recent = JsonConvert.DeserializeObject<List<string>>(storage.GetValue(PersistentStringStorageKeys.RecentlySearchedItems));
            // After one more result is opened, the list holds the new key first and only three of
            // the older ones. The fourth, MyPaymentsPage, drops off, so the list never exceeds
            // four.
            Assert.Equal(new[] { "CommunicationPreferencesPage" }.Concat(older.Take(3)), recent);
        }

        [Theory]
        [InlineData("jane.doe@example.com", "ClaimsAndLeaves")]
        [InlineData(SavedOnly, "NoActive")]
        public void J12QuickLinksFollowTheClaimMix(string user, string mix)
        {
            fixture.LogIn(user);
            Phone.Do("tap homeButton");

            var screen = Phone.Do("tap quicklinksTile");

            // jane.doe has claims and leaves, while the saved-only user has no active claims, so
            // each gets a different quick-link list.
            var expected = mix == "NoActive" ? AppNavigationConfiguration.QuickLinkListNoActive : AppNavigationConfiguration.QuickLinkListClaimsAndLeaves;
            // Takes the lines after the "  wrapLayout:" header while they are item rows and cuts
            // the six-character "    - " prefix. Each row is expected to show CardDescription when
            // it is set, and Description otherwise.
            var rows = screen.Split('\n').SkipWhile(l => !l.StartsWith("  wrapLayout:")).Skip(1).TakeWhile(l => l.StartsWith("    - ")).Select(l => l.Substring(6)).ToList();
            Assert.Equal(expected.Select(i => i.CardDescription ?? i.Description), rows);

            Phone.Do("item wrapLayout " + rows.IndexOf("Communication Preferences"));
            Assert.IsType<CommunicationPreferencesPage>(Phone.TopPage);
        }

        [Fact]
        public void J13ChosenClaimIsCarriedToTheActionAndOneMatchingClaimIsChosenAlone()
        {
            fixture.LogIn();
            Phone.Do("tap homeButton");
            Phone.Do("tap searchButton");
            var screen = Phone.Do("type searchBoxEntry message history");
            // Requests are counted first, so the check below sees only those made after the result
            // was opened, which must include a ClaimList fetch.
            var requests = fixture.Requests.Count;
            screen = Phone.Do("item resultList 0");
            var picker = Assert.IsType<ClaimContextPageViewModel>(Phone.TopPage.BindingContext);
            Assert.Contains(fixture.Requests.Skip(requests), r => r.EndsWith("/ClaimList"));
            // Submit cannot run until a claim is picked.
            Assert.False(picker.SubmitCommand.CanExecute());
            Phone.Do("pick pickerBenefit " + picker.ClaimContextListDescriptions.IndexOf("My knee (C200002)"));
            Phone.Do("tap continueButton");

            var history = Assert.IsType<MessageHistoryPageViewModel>(Assert.IsType<MessageHistoryPage>(Phone.TopPage).BindingContext);
            Assert.Equal("C200002", history.ClaimContext.ClaimId);

            // Only the ADA request matches an ADA action: the picker submits it by itself.
            Phone.Do("tap homeButton");
            Phone.Do("tap searchButton");
            var item = AppNavigationConfiguration.List.Single(i => i.NavigationKey == "ADARequestPage");
            // Runs the search command directly with the ADA item. With only one matching claim,
            // A300001 must be carried without any pick once navigation settles.
            Phone.Run(() => ((System.Windows.Input.ICommand)((SearchPageViewModel)Phone.TopPage.BindingContext).NavigateToResultSearchItemCommand).Execute(item));
            Phone.Do("wait 1");
            Assert.Equal("A300001", Assert.IsAssignableFrom<PageViewModelBase>(Phone.TopPage.BindingContext).ClaimContext.ClaimId);

            // The same action opened from Quick Links and then from Search carries the claim chosen each time.
            Phone.Do("tap homeButton");
            screen = Phone.Do("tap quicklinksTile");
            Phone.Do("item wrapLayout " + screen.Split('\n').SkipWhile(l => !l.StartsWith("  wrapLayout:")).Skip(1).ToList().FindIndex(l => l.Contains("Recent Activity")));
            // The same Recent Activity action is opened with index 0 from Quick Links and later
            // with index 1 from Search. Different claim ids show that each path carries the claim
            // chosen that time.
            Phone.Do("pick pickerBenefit 0");
            Phone.Do("tap continueButton");
            var first = Assert.IsAssignableFrom<PageViewModelBase>(Phone.TopPage.BindingContext).ClaimContext.ClaimId;
            Phone.Do("tap homeButton");
            Phone.Do("tap searchButton");
            screen = Phone.Do("type searchBoxEntry recent activity");
            Phone.Do("item resultList " + screen.Split('\n').Where(l => l.StartsWith("    - ")).ToList().FindIndex(l => l.Contains("Recent Activity")));
            Phone.Do("pick pickerBenefit 1");
            Phone.Do("tap continueButton");
            Assert.IsType<RecentActivityPage>(Phone.TopPage);
            Assert.NotEqual(first, Assert.IsAssignableFrom<PageViewModelBase>(Phone.TopPage.BindingContext).ClaimContext.ClaimId);
        }

        [Fact]
        public void J14BenefitsAreGroupedCollapsibleAndRefreshFromTheServer()
        {
            fixture.LogIn(SavedOnly);
            var screen = Phone.Do("tap benefitsButton");
            // Saved for Later is group #0. Tapping its header once empties the rows, and tapping
            // it again brings back the same number.
            Assert.Contains("    #0 Saved for Later", screen);
            var rows = Rows(screen).Count;

            screen = Phone.Do("item benefitsListView #0");
            Assert.Empty(Rows(screen));
            screen = Phone.Do("item benefitsListView #0");
            Assert.Equal(rows, Rows(screen).Count);

            var user = Store.FindUser(SavedOnly);
            // Clones the first seed claim with a new SessionItemId and event date and adds it at
            // the server under the lock. The Remove in finally detaches exactly this object again.
            var added = (JObject)user.Claims.OfType<JObject>().First().DeepClone();
            added["SessionItemId"] = "S590009";
            added["EventDate"] = "2020-01-31T08:00:00";
            lock (Store.Sync) user.Claims.Add(added);
            try
            {
                // Scrolling must read the list from the server again, showing one more row with
                // the new start date.
                screen = Phone.Do("scroll benefitsListView");
                Assert.Equal(rows + 1, Rows(screen).Count);
                Assert.Contains(Rows(screen), r => r.Contains("Started 01/31/2020"));
            }
            finally
            {
                lock (Store.Sync) added.Remove();
            }
        }

        [Fact]
        public void J15RemovingASavedApplicationAsksThenRemovesItOnTheServerAndInTheList()
        {
            fixture.LogIn(SavedOnly);
            var user = Store.FindUser(SavedOnly);
            // kept is the live server object for the application dated six days ago.
            // ReferenceEquals then tells whether the server still holds that very entry.
            var kept = (JObject)user.Claims.OfType<JObject>().Single(c => (string)c["SessionItemId"] == "S590002");
            var screen = Phone.Do("tap benefitsButton");
            var index = Rows(screen).FindIndex(r => r.Contains(DateTime.Today.AddDays(-6).ToString("MM/dd/yyyy")));

            Phone.Do($"item benefitsListView {index} removeIcon");
            Assert.Equal("Delete Saved Benefit", Phone.Dialogs.Single().Title);
            // Answering No must leave the application at the server.
            Phone.Do("answer No");
            Assert.Contains(user.Claims, c => ReferenceEquals(c, kept));

            screen = Phone.Do($"item benefitsListView {index} removeIcon");
            // Answering Yes must post RemoveSaveForLater, drop the entry at the server and drop
            // its row from the list.
            screen = Phone.Do("answer Yes");
            try
            {
                Assert.DoesNotContain(user.Claims, c => ReferenceEquals(c, kept));
                Assert.Contains("POST /MobileServices/v1/Home/RemoveSaveForLater", fixture.Requests);
                Assert.DoesNotContain(Rows(screen), r => r.Contains(DateTime.Today.AddDays(-6).ToString("MM/dd/yyyy")));
            }
            finally
            {
                // The entry is re-added only when it is detached (Parent is null), so a failure
                // before the removal does not add it twice.
                lock (Store.Sync) if (kept.Parent == null) user.Claims.Add(kept);
            }
        }

        /// <summary>
        /// Item rows are the lines starting with "    - ", with any trailing carriage return
        /// trimmed so comparisons work with either line ending.
        /// </summary>
        private static List<string> Rows(string screen) => screen.Split('\n').Where(l => l.StartsWith("    - ")).Select(l => l.TrimEnd('\r')).ToList();
    }
}
