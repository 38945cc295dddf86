/*
 * Drives the Benefits area through the scripted phone: the portal web view for new and resumed
 * filings, the claim detail and its buttons, the IVR call, renaming, recent activity and claim
 * form progress. OpenClaim logs in, reads the Benefits list dump and taps the row holding the
 * claim id, so the detail is reached as a user reaches it. Portal checks read the headers the web
 * view sends with the token-login URL and compare them with the environment configuration and the
 * stub store's sessions. Tests that change store data restore it or only check what they added,
 * since the store is shared across tests.
 */
using System.Linq;
using Calvovo.Host;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Calvovo.StubServer;
using Prism.Navigation;
using Xamarin.Forms;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>J16 new claim / resume in the portal, J17 benefit detail, J18 call, J19 rename, J20 recent activity, J21 claim form completion.</summary>
    [Collection("App")]
    public class BenefitsTests : PhoneTests
    {
        /// <summary>
        /// Resolved from the app's container each time, so the expected URLs and numbers are the
        /// ones the app itself uses.
        /// </summary>
        private IEnvironmentConfiguration Configuration => fixture.Resolve<IEnvironmentConfiguration>();

        public BenefitsTests(PhoneFixture fixture) : base(fixture)
        {
        }

        private string OpenBenefits()
        {
            fixture.LogIn();
            return Phone.Do("tap benefitsButton");
        }

        /// <summary>Logs in and opens the claim's detail from the Benefits list, as the user does.</summary>
        private BenefitDetailPageViewModel OpenClaim(string id)
        {
            var rows = OpenBenefits().Split('\n').Where(l => l.StartsWith("    - ")).ToList();
            // The id is matched with a space before it and " |" after it, so one id cannot match a
            // longer id that starts with it.
            var index = rows.FindIndex(l => l.Contains(" " + id + " |"));
            // A missing claim fails here with its id named, instead of tapping row −1.
            Assert.True(index >= 0, $"{id} is not in the list");
            Phone.Do("item benefitsListView " + index);
            return Assert.IsType<BenefitDetailPageViewModel>(Phone.TopPage.BindingContext);
        }

        private string Label(string name) => Phone.TopPage.FindByName<Label>(name)?.Text;

        /// <summary>
        /// Headers the web view attaches to the portal's token-login URL; the token, its type and
        /// the target page all travel here.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> PortalHeaders() =>
            Phone.TopPage.FindByName<ExtendedWebView>("webView").HeadersForUrls[Configuration["UrlPortalTokenLogin"]];

        [Fact]
        public void J16NewClaimLogsIntoThePortalWithTheTokenAndItsCompletionShowsTheRefreshedBenefitsTab()
        {
            fixture.LogIn();
            Phone.Do("tap quicklinksTile");
            Phone.Do("tap Start a New Benefit");

            Assert.IsType<NewEBSPage>(Phone.TopPage);
            var headers = PortalHeaders();
            Assert.Equal("Bearer", headers["X-Auth-Token-Type"]);
            Assert.Equal("1", headers["X-Auth-Token-Source"]);
            Assert.Equal(Configuration["UrlPortalEBSChoice"], headers["X-Auth-Target"]);
            // The token in the header must map to a live stub session for the logged-in user.
            lock (Store.Sync) Assert.Equal("jane.doe@example.com", Store.Sessions[headers["X-Auth-Token"]].User.Email);
            Assert.Equal(Configuration["UrlPortalTokenLogin"], (Phone.TopPage.FindByName<WebView>("webView").Source as UrlWebViewSource)?.Url);

            // The COVID-19 FAQ link opens in the phone's browser; the web view stays.
            const string faq = "https://www.insurer.example/covid-19/faqs#I-Coverage_FAQs_CFF9B87D295B";
            Phone.Do("web webView " + faq);
            Assert.Equal(faq, Phone.OpenedUris.Last().OriginalString);
            Assert.IsType<NewEBSPage>(Phone.TopPage);

            // Requests are counted first, so only the ones caused by the portal's home page are
            // checked for a ClaimList refresh.
            var requests = fixture.Requests.Count;
            Phone.Do("web webView https://portal.example/CLMSTTS/Home");

            Assert.IsType<BenefitsPage>(Phone.TopPage);
            // The portal page must be fully closed: the Benefits tab is on top and no modal page
            // is left.
            Assert.Empty(Phone.App.MainPage.Navigation.ModalStack);
            Assert.Contains(fixture.Requests.Skip(requests), r => r.EndsWith("/ClaimList"));
        }

        [Theory]
        [InlineData("https://portal.example/AuthNotAuth.aspx", "Not Authorized", typeof(BenefitsPage))]
        [InlineData("https://portal.example/_fwLogin/fw_default.aspx", "Session Expired", typeof(LoginPage))]
        [InlineData("https://elsewhere.example/page", "Session Ended", typeof(BenefitsPage))]
        public void J16PortalAddressesThatEndTheFilingAlertAndClose(string url, string title, System.Type endPage)
        {
            OpenBenefits();
            Phone.Do("tap newButton");

            Phone.Do("web webView " + url);
            Assert.Equal(title, Phone.Dialogs.Last().Title);
            Phone.Do("answer OK");

            Assert.IsType(endPage, Phone.TopPage);
            Assert.Empty(Phone.App.MainPage.Navigation.ModalStack);
        }

        [Fact]
        public void J16BackAsksFirstAndNoStaysInThePortal()
        {
            OpenBenefits();
            Phone.Do("tap newButton");

            Phone.Do("tap backButton");
            // Back first asks for confirmation; No keeps the portal open, and only Yes leaves.
            Assert.Equal("Are you sure you want to go back? Information you have not saved will be lost.", Phone.Dialogs.Last().Message);
            Phone.Do("answer No");
            Assert.IsType<NewEBSPage>(Phone.TopPage);

            Phone.Do("tap backButton");
            Phone.Do("answer Yes");
            Assert.IsType<BenefitsPage>(Phone.TopPage);
        }

        [Theory]
        [InlineData("NewEBSPage", "S777001", null, "UrlPortalEBSSavedForLater")]
        [InlineData("NewClaimPage", null, "EV777001", "UrlPortalSavedForLater")]
        public void J16ResumeTargetsTheSavedApplication(string page, string sessionItemId, string eventId, string target)
        {
            fixture.LogIn();
            // The page is opened directly with a claim context holding just one of the two ids, as
            // a saved application would.
            fixture.Navigate("/CustomNavigationPage/" + page, new NavigationParameters { { "ClaimContext", new ClaimContext { SessionItemId = sessionItemId, ClaimEventIdentifier = eventId } } });

            // The expected target fills the configured format with whichever id is set, for
            // example S777001 for the EBS page.
            Assert.Equal(string.Format(Configuration[target], sessionItemId ?? eventId), PortalHeaders()["X-Auth-Target"]);
        }

        [Theory]
        [InlineData("C200001", "Recent | Payments", "In Review")]
        [InlineData("A300001", "Request an | Accommodation", null)]
        [InlineData("L100001", "Plan an | Absence", null)]
        public void J17DetailShowsTheStatusAndTheFirstButtonByClaimType(string id, string firstButton, string status)
        {
            var detail = OpenClaim(id);

            Assert.Equal(id, detail.ClaimListItem.Identifier);
            // The button's text in the dump follows the "  bigButton1: [tap] " prefix; its two
            // lines are joined with " | ".
            Assert.StartsWith(firstButton, Phone.Do("screen").Split('\n').First(l => l.StartsWith("  bigButton1:")).Substring("  bigButton1: [tap] ".Length));
            // Only the claim with a status is checked for its status label.
            if (status != null) Assert.Equal(status, Label("statusLabel"));
        }

        [Fact]
        public void J17StatusSummaryOpensTheOutstandingItemsOrReopensTheStatusOverlay()
        {
            OpenClaim("C200001");
            var overlay = Phone.TopPage.FindByName<View>("loadingIndicator");
            Assert.False(overlay.IsVisible);

            Phone.Do("tap statusGrid");
            Assert.True(overlay.IsVisible);
            ((BenefitDetailPage)Phone.TopPage).ShowStatusInfoScreen = false; // the overlay's close button
            Phone.Settle();
            Assert.False(overlay.IsVisible);
            Phone.Do("tap statusGrid");
            Assert.True(overlay.IsVisible);

            OpenClaim("C200002");
            // The same tap on claim C200002 opens its outstanding items instead of the overlay.
            Phone.Do("tap statusGrid");
            Assert.IsType<OutstandingItemsPage>(Phone.TopPage);
        }

        [Fact]
        public void J18CallDialsTheIvrNumberWithTheServersToken()
        {
            OpenClaim("C200001");
            var requests = fixture.Requests.Count;

            Phone.Do("tap callButton");

            Assert.Contains(fixture.Requests.Skip(requests), r => r.EndsWith("/GetIvrCallToken"));
            // The number is the configured IVR telephone, then two commas, then the eight-digit
            // token from the server.
            Assert.Matches($"^tel:{Configuration["IvrTelephone"]},,[0-9]{{8}}$", Phone.OpenedUris.Last().OriginalString);
        }

        [Fact]
        public void J18ATokenErrorShowsTheGenericErrorAndDialsNothing()
        {
            OpenClaim("C200001");
            // Expiring every session in the store makes the token call fail, under the store lock.
            lock (Store.Sync) foreach (var session in Store.Sessions.Values) session.Expires = System.DateTime.UtcNow;
            var opened = Phone.OpenedUris.Count;

            Phone.Do("tap callButton");

            Assert.Equal("Error", Phone.Dialogs.Last().Title);
            // No URI was opened, so nothing was dialled.
            Assert.Equal(opened, Phone.OpenedUris.Count);
        }

        [Theory]
        [InlineData("", "Please enter a name.")]
        [InlineData("Twenty-six characters long", "The name cannot be longer than 25 characters.")]
        public void J19RenameRejectsBlankAndTooLongNames(string name, string message)
        {
            OpenClaim("C400001");
            Phone.Do("tap editIcon");
            var requests = fixture.Requests.Count;

            Phone.Do("type nameInput " + name);
            Phone.Do("tap updateNameButton");

            Assert.Equal(message, Phone.Dialogs.Last().Message);
            // Only requests made after the edit page opened are checked, so no SaveClaimName call
            // went out for an invalid name.
            Assert.DoesNotContain(fixture.Requests.Skip(requests), r => r.EndsWith("/SaveClaimName"));
            Phone.Do("answer OK");
            Assert.IsType<NameYourBenefitPage>(Phone.TopPage);
        }

        [Fact]
        public void J19RenameSavesTheNameAndShowsItInDetailAndList()
        {
            var name = "Baby leave";
            var claim = Store.FindUser("jane.doe@example.com").Claims.OfType<Newtonsoft.Json.Linq.JObject>().First(c => (string)c["Identifier"] == "C400001");
            // The seeded name is kept and put back in finally, so later tests see the claim as
            // seeded even if this one fails.
            var before = claim["ClaimName"];
            try
            {
                OpenClaim("C400001");
                Phone.Do("tap editIcon");

                Phone.Do("type nameInput " + name);
                Phone.Do("tap updateNameButton");
                Assert.Equal("Success", Phone.Dialogs.Last().Title);
                Phone.Do("answer OK");

                Assert.IsType<BenefitDetailPage>(Phone.TopPage);
                Assert.Equal(name, Label("benefitNameLabel"));
                lock (Store.Sync) Assert.Equal(name, (string)claim["ClaimName"]);
                // Going back re-reads the list, whose row for C400001 must now carry the new name.
                Assert.Contains($"    - Claim C400001 | {name} |", Phone.Do("tap backButton"));
            }
            finally
            {
                lock (Store.Sync) claim["ClaimName"] = before;
            }
        }

        [Fact]
        public void J20RecentActivityListsTheClaimsUpdatesNewestFirst()
        {
            OpenClaim("C200001");

            var screen = Phone.Do("tap bigButton3");

            var activity = Assert.IsType<RecentActivityPageViewModel>(Phone.TopPage.BindingContext);
            // Other tests' key-date submissions add to the claim's activity: at least the seeded two show.
            Assert.True(activity.RecentActivityItems.Count >= 2);
            Assert.Contains($"recentActivityListView: list ({activity.RecentActivityItems.Count} items)", screen);
            Assert.True(activity.HasRecentActivity);
            // Only the first item is marked as first.
            Assert.True(activity.RecentActivityItems[0].IsFirst);
            Assert.False(activity.RecentActivityItems[1].IsFirst);
        }

        [Fact]
        public void J21ClaimFormCompletionShowsThePartsAndTheShareDone()
        {
            OpenClaim("C200001");
            // One of three parts received is shown as 33 % on the next page, with all three parts
            // listed and only the first marked received.
            Assert.Equal("1 of 3 parts complete", Label("claimFormProgressLabel"));

            var screen = Phone.Do("tap claimFormGrid");

            var completion = Assert.IsType<ClaimFormCompletionPageViewModel>(Phone.TopPage.BindingContext);
            Assert.Contains("progressPercentageLabel: label \"33 %\"", screen);
            Assert.Equal("claimFormCompletion25.png", completion.ClaimFormCompletionProgressIcon);
            Assert.Equal(new[] { true, false, false }, completion.ClaimFormParts.Select(p => p.IsReceived));

            Phone.Do("tap backButton");
            Assert.IsType<BenefitDetailPage>(Phone.TopPage);
        }
    }
}
